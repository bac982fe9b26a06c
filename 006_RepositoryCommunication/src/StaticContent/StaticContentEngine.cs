/*
 * Hosts the static content HTTPS listener on a configured port and dispatches every request to a
 * handler resolved per request. Activate builds a connection handler with a single route for "/"
 * and starts it; Deactivate stops and disposes it. Each request resolves
 * IStaticContentRequestHandler from its own child lifetime scope.
 */
using System.Collections.Generic;
using Autofac;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication;
using Garvovex.Sense.Common.Communication.Server;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Core.Communication;

namespace Repository.Communication.StaticContent
{
    public class StaticContentEngine : IStaticContentEngine
    {
        private const int THREADING_FACTOR_PER_CORE = 2;
        private readonly ILifetimeScope _lifetimeScope;
        private readonly IHttpConnectionHandlerFactory _httpConnectionHandlerFactory;
        private readonly string _connectionName;

        private readonly int _listenerPort;
        private IHttpConnectionHandler _connectionHandler;

        public StaticContentEngine(ILifetimeScope lifetimeScope, IHttpConnectionHandlerFactory httpConnectionHandlerFactory, int port, string connectionName)
        {
            // Ports outside 1–65535 are rejected at construction, before any listener exists.
            if (port < 1 || port > 65535)
            {
                throw new InvalidPortNumberException();
            }

            _lifetimeScope = lifetimeScope;
            _httpConnectionHandlerFactory = httpConnectionHandlerFactory;
            _listenerPort = port;
            _connectionName = connectionName;
        }

        public void Activate()
        {
            _connectionHandler = _httpConnectionHandlerFactory.Create(
                _connectionName,
                "StaticContent",
                "https://+:" + _listenerPort.AsInvariant() + "/",
                new Dictionary<string, IRequestHandler>
                {
                    {"/",new RequestHandler(HandleRequest)}
                },
                THREADING_FACTOR_PER_CORE);

            _connectionHandler.Start();
        }

        private void HandleRequest(IHttpListenerRequestWrapper httpRequest, IHttpListenerResponseWrapper httpResponse, IHttpRecording httpRecording)
        {
            // The scope is disposed after each request, so components resolved for one request do
            // not outlive it.
            using (var scope = _lifetimeScope.BeginLifetimeScope())
            {
                scope.Resolve<IStaticContentRequestHandler>().HandleRequest(httpRequest, httpResponse, httpRecording);
            }
        }

        public void Deactivate()
        {
            // Does nothing when Activate was never called, and clearing the field turns a repeated
            // call into a no-op.
            _connectionHandler?.Stop();
            _connectionHandler?.Dispose();
            _connectionHandler = null;
        }
    }
}
