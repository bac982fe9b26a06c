using Garvovex.Sense.Common.Communication.Server;
using Repository.Domain.Model;

namespace Repository.Communication.StaticContent
{
    /// <summary>
    /// Handles serving a single reference.
    /// </summary>
    public interface IReferenceServer
    {
        /// <summary>
        /// Serve a single reference.
        /// </summary>
        /// <param name="reference">The reference to serve.</param>
        /// <param name="httpRequest">The client request.</param>
        /// <param name="httpResponse">The response to write to.</param>
        /// <param name="httpRecording">The HttpRecording instance.</param>
        bool ServeReference(IStaticContentReferenceBase reference, IHttpListenerRequestWrapper httpRequest, IHttpListenerResponseWrapper httpResponse, IHttpRecording httpRecording);
    }
}
