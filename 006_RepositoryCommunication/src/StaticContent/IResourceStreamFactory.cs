using Garvovex.Sense.Common.Communication.Server;
using Garvovex.Sense.IO;
using Repository.Communication.StaticContent;
using Repository.Domain.Model;
using Stream = System.IO.Stream;
using System.IO;

namespace Repository.Communication.StaticContent
{
    /// <summary>
    /// Provides a stream for a resource to serve to client.
    /// </summary>
    public interface IResourceStreamFactory
    {
        /// <summary>
        /// Gets the stream of a resource.
        /// </summary>
        /// <param name="reference">The reference to handle.</param>
        /// <param name="httpRequest">The request object.</param>
        /// <param name="resource">The file information object.</param>
        /// <returns>Returns a resource stream.</returns>
        Stream GetResourceStream(IStaticContentReferenceBase reference, IHttpListenerRequestWrapper httpRequest, IFileInformation resource = null);
    }
}
