/*
 * Listens for WebSocket upgrades on a TCP port, checks each upgrade's proxy and user headers, and
 * keeps each accepted connection as a repository session in a concurrent dictionary under a fresh
 * Guid. Start must run first. It builds the listener and gives the factory its callbacks:
 * ValidateIncomingSession for the handshake, SessionEstablished for each accepted socket,
 * ExceptionReceived for listener errors, and a trace log action. Each session reports its own
 * closing through SessionClosed, whose handler removes it from the dictionary and disposes it.
 * Stop closes all sessions this way and then releases the listener.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Autofac;
using Garvovex.Sense.Communication.Communication;
using Garvovex.Sense.Communication.Communication.Header;
using Garvovex.Sense.Communication.Communication.Security;
using Garvovex.Sense.Communication.Communication.WebSocketProtocol;
using Garvovex.Sense.Logging;
using Repository.Domain.Logging;
using Repository.WebSocketServer.Interfaces;

namespace Repository.WebSocketServer
{
    public class OldRepositoryWebSocketServer : IOldRepositoryWebSocketServer
    {
        private readonly IWebSocketFactory _webSocketFactory;
        private readonly ISecurityConfigurator _securityConfigurator;
        private readonly IQSLog _systemLogger;
        /// <summary>
        /// Live sessions keyed by the Guid made in SessionEstablished; the same Guid is handed to
        /// the session, so the SessionId in its SessionClosedEventArgs finds the entry again.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, IRepositoryWebSocketSession> _webSocketServerSessions;
        /// <summary>
        /// Parent scope; every session is resolved from its own child scope begun from this one.
        /// </summary>
        private readonly ILifetimeScope _repositoryWebSocketServerLifetimeScope;
        private readonly Garvovex.Sense.Common.Logging.ITraceLogger<TraceLogFacility> _traceLogger;

        /// <summary>
        /// Null before Start and after Stop; ExceptionReceived uses that to tell a stopped server
        /// from a failing one.
        /// </summary>
        private TcpListener _tcpListener;

        public OldRepositoryWebSocketServer(
            IWebSocketFactory webSocketFactory, IQSLogManager logManager, ILifetimeScope repositoryWebSocketServerLifetimeScope, Garvovex.Sense.Common.Logging.ITraceLogger<TraceLogFacility> traceLogger)
        {
            _webSocketFactory = webSocketFactory;
            _securityConfigurator = _webSocketFactory.SecurityConfigurator;
            _systemLogger = logManager.GetLogger(Facility.Repository, GetType());
            _webSocketServerSessions = new ConcurrentDictionary<Guid, IRepositoryWebSocketSession>();
            _repositoryWebSocketServerLifetimeScope = repositoryWebSocketServerLifetimeScope;
            _traceLogger = traceLogger;
        }

        public void Start(int port, bool dualMode)
        {
            Action<string, string> logAction = (loc, message) =>
            {
                _traceLogger.InfoFormat(_systemLogger, TraceLogFacility.SameFacility, "[{0}] {1}", loc, message);
            };

            // In dual mode the IPv6 wildcard, together with Socket.DualMode below, also accepts
            // IPv4 clients as IPv4-mapped addresses; otherwise only IPv4 is bound.
            var address = dualMode ? IPAddress.IPv6Any : IPAddress.Any;
            _tcpListener = new TcpListener(address, port);

            if (dualMode)
            {
                // DualMode has to be set before Start binds the socket.
                _tcpListener.Server.DualMode = true;
            }
            _tcpListener.Start();

            // Overwrites any value assigned before Start; each session reads SessionTimeout when
            // it is built, so a later assignment affects only sessions created afterwards.
            SessionTimeout = TimeSpan.FromMinutes(30);
            _webSocketFactory.SetupListenerToAcceptWebSocketAsync(
                _tcpListener,
                _securityConfigurator.ReceiveFromService(),
                SessionEstablished,
                ExceptionReceived,
                ValidateIncomingSession,
                logAction);
            
            _systemLogger.InfoFormat("Started Repository WebSocket Server listening on port {0}", port);
        }

        public TimeSpan SessionTimeout { get; set; }

        private void SessionEstablished(IServerWebSocketSession serverWebSocketSession)
        {
            // An Autofac delegate factory passes in the accepted socket and the current
            // SessionTimeout, while the session's other dependencies come from a new child scope.
            var repositoryWebSocketSession = _repositoryWebSocketServerLifetimeScope
                                                .BeginLifetimeScope()
                                                .Resolve<Func<IServerWebSocketSession, TimeSpan, IOldRepositoryWebSocketSession>>()(
                                                    serverWebSocketSession, SessionTimeout);

            var sessionId = Guid.NewGuid();
            // If the add fails, the session is never started: no close handler is attached and
            // SessionEstablished is not called on it.
            if (!_webSocketServerSessions.TryAdd(sessionId, repositoryWebSocketSession))
            {
                _systemLogger.Error("Could not establish session, failed to add it to dictionary");
                return;
            }

            // The session is registered and its close handler attached before SessionEstablished
            // starts its subscriptions, so a close raised immediately finds it and disposes it.
            repositoryWebSocketSession.SessionClosed += WebSocketServer_SessionClosed;
            repositoryWebSocketSession.SessionEstablished(sessionId);
        }

        private void ExceptionReceived(Exception exception)
        {
            if (_tcpListener != null) // To avoid receiving false error logs on stop, when running LoadTest
            {
                _systemLogger.Error("Exception received from websocket listener", exception);
            }
        }

        /// <summary>
        /// Both headers must parse for Ok. Otherwise each failing header adds a line, ended by
        /// &lt;br&gt;, to the 400 response text and adds a name to the log. With both missing, the
        /// log reads "Rejecting incoming websocket with faulty proxy header, user header".
        /// </summary>
        private WebSocketUpgradeValidatorResult ValidateIncomingSession(IHttpRequestHeaders requestHeaders)
        {
            Guid proxyId;
            string proxyPrefix;
            string username;
            string userdirectory;

            var validProxyHeader = HttpConstants.ParseProxyHeaderValue(requestHeaders["X-Garvovex-ProxyId"], out proxyId, out proxyPrefix);
            var validUserHeader = HttpConstants.ParseUserHeaderValue(requestHeaders["X-Garvovex-User"], out username, out userdirectory);
            if (validProxyHeader && validUserHeader)
            {
                return new WebSocketUpgradeValidatorResult { Ok = true };
            }

            var errorMessage = string.Empty;
            var faultyHeaders = new List<string>();
            if (!validProxyHeader)
            {
                errorMessage += "Invalid or missing proxy header: X-Garvovex-ProxyId<br>";
                faultyHeaders.Add("proxy header");
            }

            if (!validUserHeader)
            {
                errorMessage += "Invalid or missing user header:X-Garvovex-User<br>";
                faultyHeaders.Add("user header");
            }

            _systemLogger.Info("Rejecting incoming websocket with faulty " + string.Join(", ", faultyHeaders));
            return new WebSocketUpgradeValidatorResult { Ok = false, ErrorMessage = errorMessage, StatusCode = 400 };
        }

        public void Stop()
        {
            _systemLogger.Debug("Stop listening for websocket sessions");

            if (_webSocketServerSessions.Count > 0)
            {
                // Each CloseSession raises SessionClosed, whose handler removes the entry and
                // disposes the session while this loop is still enumerating; ConcurrentDictionary
                // enumeration tolerates removals made during it.
                Parallel.ForEach(_webSocketServerSessions, kvp => { kvp.Value.CloseSession("Repository websocket server stopped"); });
            }

            // Nulling the field afterwards silences ExceptionReceived for errors raised by the
            // stopping listener.
            _tcpListener?.Stop();
            _tcpListener = null;
        }

        private void WebSocketServer_SessionClosed(object sender, EventArgs.SessionClosedEventArgs e)
        {
            IRepositoryWebSocketSession repositoryWebSocketSession;
            // If the Guid is not present, nothing is detached or disposed.
            if (!_webSocketServerSessions.TryRemove(e.SessionId, out repositoryWebSocketSession))
            {
                _systemLogger.Error("Failed to remove session from dictionary");
                return;
            }
            
            // Detaching before Dispose leaves this server holding no reference to the disposed
            // session.
            repositoryWebSocketSession.SessionClosed -= WebSocketServer_SessionClosed;
            repositoryWebSocketSession.Dispose();
        }
    }
}
