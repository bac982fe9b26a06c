using Garvovex.Sense.Common.Communication.Server;

namespace Repository.Communication.StaticContent
{
    /// <summary>
    /// Handles requests for static content.
    /// </summary>
    public interface IStaticContentRequestHandler
    {
        /// <summary>
        /// Handle the request and send the appropriate response.
        /// </summary>
        /// <param name="httpRequest">The client request.</param>
        /// <param name="httpResponse">The client response.</param>
        /// <param name="httpRecording">The HttpRecording instance.</param>
        void HandleRequest(IHttpListenerRequestWrapper httpRequest, IHttpListenerResponseWrapper httpResponse, IHttpRecording httpRecording);
    }
}
