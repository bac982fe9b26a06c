/*
 * Wraps another static content request handler with per-request call context setup. Initialization
 * runs first. A SecurityException from it is written to the response with its status and localized
 * message, then rethrown. Otherwise a fresh GUID is stored as the call context's repository trace
 * value before the inner handler runs.
 */
using System;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Localization;
using Garvovex.Sense.Common.Communication;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Communication.Server;

namespace Repository.Communication.StaticContent
{
    public class InitializingStaticContentRequestHandler : IStaticContentRequestHandler
    {
        private readonly ICallContextInitializer _initializer;
        private readonly IStaticContentRequestHandler _innerHandler;
        /// <summary>
        /// Lazy, so the call context is only obtained after Initialize has succeeded.
        /// </summary>
        private readonly Lazy<ICallContext> _callContext;

        public InitializingStaticContentRequestHandler(
            ICallContextInitializer initializer,
            IStaticContentRequestHandler innerHandler,
            Lazy<ICallContext> callContext
            )
        {
            _initializer = initializer;
            _innerHandler = innerHandler;
            _callContext = callContext;
        }

        public void HandleRequest(IHttpListenerRequestWrapper httpRequest, IHttpListenerResponseWrapper httpResponse, IHttpRecording httpRecording)
        {
            try
            {
                _initializer.Initialize(httpRequest);
            }
            catch (SecurityException ex)
            {
                HandleException(httpRequest, httpResponse, ex, httpRecording);
                // Rethrown after the reply is written, so callers still see the failure.
                throw;
            }

            _callContext.Value.TraceValue.Repository = Guid.NewGuid().ToString();

            _innerHandler.HandleRequest(httpRequest, httpResponse, httpRecording);
        }

        /// <summary>
        /// A SecurityException arrives here as a BackendException, whose status code and localized
        /// message form the reply.
        /// </summary>
        private static void HandleException(IHttpListenerRequestWrapper httpRequest, IHttpListenerResponseWrapper httpResponse, BackendException ex, IHttpRecording httpRecording)
        {
            httpResponse.StatusCode = (int)ex.StatusCode;
            HttpConnectionHandler.WriteResponse(httpRequest, httpResponse, httpRecording, ex.GetLocalizedMessage(httpRequest.GetCultureInfo()));
        }
    }
}
