using Garvovex.Sense.Common.Communication.Server;
using Repository.Domain.Model;

namespace Repository.Communication.StaticContent
{
    /// <summary>
    /// Interface for handling request from clients with If-Modified-Since, if-None-Match headers and provide 
    /// 304-responses (Not modified) if appropriate.
    /// </summary>
    public interface ICacheControlHandler
    {
        /// <summary>
        /// Determines if a resource has got modified since the provided date.
        /// </summary>
        /// <param name="lastMod">The date to compare against (usually provided by client in the If-Modified-Since header).</param>
        /// <param name="httpRequest">The request with which the client asks for the resource.</param>
        /// <param name="httpResponse">The response with which to serve the resource.</param>
        /// <param name="cachePolicy">The cache policy of the file.</param>
        /// <returns>False if the resource has been modified, otherwise true (and a 304 (Not modified) will be returned to the client).</returns>
        bool ResourceModified(System.DateTime lastMod, IHttpListenerRequestWrapper httpRequest, IHttpListenerResponseWrapper httpResponse, CachePolicyEnum cachePolicy);
    }
}
