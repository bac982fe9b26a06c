/*
 * Serves a front-end index page whose base-URL placeholder is replaced with a relative path back
 * to the reference's root. The part of the decoded request path after the reference's external
 * path sets how many ".." segments are used. The cache fills the placeholder, and the text is
 * returned as a UTF-8 memory stream.
 */
using System.IO;
using System.Text;
using System.Web;
using Garvovex.Sense.Common.Communication.Server;
using Garvovex.Sense.IO;
using Repository.Domain.Model;
using Stream = System.IO.Stream;

namespace Repository.Communication.StaticContent
{
    /// <summary>
    /// Builds a resource string considering that some part of the resource should be replaced depending on the client route
    /// Also Modifies the resource stream.
    /// </summary>
    internal class ClientRouteResourceStreamFactory : IResourceStreamFactory
    {
        private readonly IClientRouteCache _clientRouteCache;

        public ClientRouteResourceStreamFactory(IClientRouteCache clientRouteCache)
        {
            _clientRouteCache = clientRouteCache;
        }

        public Stream GetResourceStream(IStaticContentReferenceBase reference, IHttpListenerRequestWrapper httpRequest, IFileInformation resource)
        {
            string fileName = GetRelativeBaseUrl(HttpUtility.UrlDecode(httpRequest.FindFileName()).Substring(reference.ExternalPath.Length));

            string content = _clientRouteCache.GetIndexFile(resource, fileName);

            return new MemoryStream(Encoding.UTF8.GetBytes(content));
        }

        /// <summary>
        /// Each '/'-separated segment becomes "..", except the first, which becomes ".". For
        /// example, "/a/b" splits into "", "a", "b" and yields "./../../", and an empty sub-path
        /// yields "./".
        /// </summary>
        private static string GetRelativeBaseUrl(string subPath)
        {
            var split = subPath.Split('/');
            for (int i = 0; i < split.Length; i++)
            {
                split[i] = i == 0 ? "." : "..";
            }
            return string.Join("/", split) + "/";
        }
    }
}
