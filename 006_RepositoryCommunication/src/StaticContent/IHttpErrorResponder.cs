using Garvovex.Sense.Common.Communication.Server;
using System;
using System.Net;

namespace Repository.Communication.StaticContent
{
    /// <summary>
    /// Handles sending error responses to clients.
    /// </summary>
    public interface IHttpErrorResponder
    {
        /// <summary>
        /// Sends an error response to the client.
        /// </summary>
        /// <param name="httpRequest">The client request to the server.</param>
        /// <param name="httpResponse">The response to send error to.</param>
        /// <param name="httpRecording">The http recording instance.</param>
        /// <param name="exception">An exception that might be thrown while handling the request.</param>
        /// <param name="httpStatusCode">The http status code to respond to the client.</param>
        void SendErrorResponse(IHttpListenerRequestWrapper httpRequest, IHttpListenerResponseWrapper httpResponse, IHttpRecording httpRecording, Exception exception, HttpStatusCode httpStatusCode);
    }
}
