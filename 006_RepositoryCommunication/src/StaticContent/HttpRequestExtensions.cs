/*
 * Gives the request URL's absolute path, which excludes the query string, trimmed of surrounding
 * whitespace.
 */
using Garvovex.Sense.Common.Communication.Server;

namespace Repository.Communication.StaticContent
{
    public static class HttpRequestExtensions
    {
       public static string FindFileName(this IHttpListenerRequestWrapper httpRequest)
        {
            return httpRequest.Url.AbsolutePath.Trim();
        }
    }
}
