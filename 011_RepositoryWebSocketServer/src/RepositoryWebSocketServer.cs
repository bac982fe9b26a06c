/*
 * Runs an HTTPS websocket listener and keeps live sessions in a concurrent dictionary keyed by
 * session id. Start installs the certificate for the port, starts the listener and hands
 * SessionEstablished to the socket factory as the connect callback. Each connection gets its own
 * child Autofac scope, and its session is built from that scope, stored and subscribed to. The
 * session's SessionClosed event removes and disposes it. Stop closes all open sessions in
 * parallel, then stops and disposes the listener.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Autofac;
using Garvovex.Sense.Common.Communication.Server;
using Garvovex.Sense.Logging;
using Repository.WebSocketServer.EventArgs;
using Repository.WebSocketServer.Helpers;
using Repository.WebSocketServer.Interfaces;
using Garvovex.Sense.Communication.Security;

using static Garvovex.Sense.ExtendedFramework.Extensions.DisposableExtensions;
using static Garvovex.Sense.ExtendedFramework.Extensions.Format;

namespace Repository.WebSocketServer
{
    public class RepositoryWebSocketServer : IRepositoryWebSocketServer
    {
        private readonly IRepositoryWebSocketFactory _webSocketFactory;
        private readonly ILifetimeScopeResolver _lifetimeScopeResolver;
        private readonly IQSLog _systemLog;
        /// <summary>
        /// Live sessions by id; entries are added on connect and removed by the SessionClosed
        /// handler, possibly from several threads at once during Stop.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, IRepositoryWebSocketSession> _webSocketServerSessions;
        private readonly ILifetimeScope _repositoryWebSocketServerLifetimeScope;

        private IHttpListenerWrapper _httpListener;
        private readonly ICertSetup _certSetup;

        public RepositoryWebSocketServer(IHttpListenerWrapper httpListener, IRepositoryWebSocketFactory webSocketFactory,
            ILifetimeScopeResolver lifetimeScopeResolver, IQSLogManager logManager,
            ILifetimeScope repositoryWebSocketServerLifetimeScope,
            ICertSetup certSetup)
        {
            _httpListener = httpListener;

            _webSocketFactory = webSocketFactory;
            _lifetimeScopeResolver = lifetimeScopeResolver;

            _systemLog = logManager.GetLogger(Facility.Repository, GetType());
            _webSocketServerSessions = new ConcurrentDictionary<Guid, IRepositoryWebSocketSession>();

            _repositoryWebSocketServerLifetimeScope = repositoryWebSocketServerLifetimeScope;
            _certSetup = certSetup;

            // The certificate is set up for this fixed port here; Start also sets it up for the
            // port passed to it.
            var curentPort = 4239;
            certSetup.InstallSSLIfNotPresent(curentPort);
        }

        public void Start(int port, bool dualMode)
        {
            _certSetup.InstallSSLIfNotPresent(port);
            _httpListener.Prefixes.Add($"https://+:{port}/");
            _httpListener.Start();

            // The factory reports connections by calling SessionEstablished with a Guid and a
            // socket context; the returned task is not awaited, so Start returns right away.
            _webSocketFactory.SetupListenerToAcceptWebSocketAsync(_httpListener, SessionEstablished);
            _systemLog.Info(AsInvariant($"Started Repository WebSocket Server (.NET WebSocket) listening on port {port}"));
        }

        private void SessionEstablished(Guid sessionId, IWebSocketContextFacade webSocketContextFacade)
        {
            // The session is resolved inside this child scope, so Autofac injects the scope as the
            // session's ILifetimeScope and the session's Dispose later releases it.
            var sessionLifetimeScope = _repositoryWebSocketServerLifetimeScope.BeginLifetimeScope();

            var repositoryWebSocketSession =
                _lifetimeScopeResolver.Resolve<IWebSocketContextFacade, IRepositoryWebSocketSession>(sessionLifetimeScope,
                    webSocketContextFacade);

            // TryAdd fails only when the id is already present; in that case the session is
            // neither subscribed nor started.
            if (!_webSocketServerSessions.TryAdd(sessionId, repositoryWebSocketSession))
            {
                _systemLog.Error("Could not establish session, failed to add it to dictionary");
                return;
            }

            // Subscribing before SessionEstablished means that a close raised while the session
            // starts still reaches SessionClosed.
            repositoryWebSocketSession.SessionClosed += SessionClosed;
            repositoryWebSocketSession.SessionEstablished(sessionId);
        }

        public void Stop()
        {
            _systemLog.Debug("Stop listening for websocket sessions");

            // Each CloseSession raises SessionClosed, which removes entries while ForEach
            // enumerates them; ConcurrentDictionary enumeration tolerates this.
            if (_webSocketServerSessions.Count > 0)
                Parallel.ForEach(_webSocketServerSessions,
                    kvp => kvp.Value.CloseSession("Repository websocket server stopped"));

            _httpListener?.Stop();
            _httpListener.SafeDispose();
            _httpListener = null;
        }

        private void SessionClosed(object sender, SessionClosedEventArgs e)
        {
            // Fails if the id was never added or was already removed; in that case nothing is
            // unsubscribed or disposed.
            if (!_webSocketServerSessions.TryRemove(e.SessionId, out var repositoryWebSocketSession))
            {
                _systemLog.Error("Failed to remove session from dictionary");
                return;
            }

            // Unsubscribing first, then Dispose releases the session's notifier and its child
            // scope.
            repositoryWebSocketSession.SessionClosed -= SessionClosed;
            repositoryWebSocketSession.Dispose();
        }
    }
}
