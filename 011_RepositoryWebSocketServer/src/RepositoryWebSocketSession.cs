/*
 * Serves one websocket connection: SessionEstablished starts receiving and forwards notifier
 * events to the client. Each received message runs in its own nested scope with a fresh handler
 * and a call context built from the socket's headers. The receive callback blocks until that
 * handler finishes, and a non-empty reply is sent back. Handling errors close the session;
 * CloseSession acts once and raises SessionClosed so the server can remove and dispose it.
 */
using System;
using System.Net.WebSockets;
using System.Runtime.CompilerServices;
using Autofac;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Communication.Server;
using Garvovex.Sense.Logging;
using Repository.WebSocketServer.EventArgs;
using Repository.WebSocketServer.Exceptions;
using Repository.WebSocketServer.Helpers;
using Repository.WebSocketServer.Interfaces;
using System.Threading;
using System.Threading.Tasks;

using static Garvovex.Sense.ExtendedFramework.Extensions.EventExtensions;
using static Garvovex.Sense.ExtendedFramework.Extensions.Format;
using static Garvovex.Sense.ExtendedFramework.Extensions.TaskExtensions;

namespace Repository.WebSocketServer
{
    public class RepositoryWebSocketSession : IRepositoryWebSocketSession, IDisposable
    {
        private readonly IWebSocketContextFacade _webSocketContext;
        private readonly ILifetimeScope _sessionLifetimeScope;
        private readonly ILifetimeScopeResolver _lifetimeScopeResolver;
        private readonly IRepositoryWebSocketSessionNotifier _repositoryWebSocketNotifier;
        private readonly IQSLog _systemLog;
        private readonly IQSLog _auditLog;

        /// <summary>
        /// Set when CloseSession first runs; after that, messages, listener errors and further
        /// close calls are ignored, and send errors are logged only at Debug.
        /// </summary>
        private bool _closed;

        public RepositoryWebSocketSession(IWebSocketContextFacade webSocketContext, IQSLogManager logManager, ILifetimeScope sessionLifetimeScope,
                                            ILifetimeScopeResolver lifetimeScopeResolver, IRepositoryWebSocketSessionNotifier repositoryWebSocketNotifier)
        {
            _webSocketContext = webSocketContext;
            _sessionLifetimeScope = sessionLifetimeScope;
            _lifetimeScopeResolver = lifetimeScopeResolver;
            _repositoryWebSocketNotifier = repositoryWebSocketNotifier;

            _systemLog = logManager.GetLogger(Facility.Repository, GetType());
            _auditLog  = logManager.GetLogger(Facility.Audit, GetType());

            // Stays empty until SessionEstablished assigns the id the server chose.
            SessionId = Guid.Empty;
        }

        public event EventHandler<SessionClosedEventArgs> SessionClosed;

        public Guid SessionId { get; private set; }

        public void SessionEstablished(Guid sessionId)
        {
            _closed = false;
            SessionId = sessionId;

            // Notifier events are pushed to the client via SendAsync until Dispose removes this
            // subscription.
            _repositoryWebSocketNotifier.Notification += OnNotification;
            // Messages go to MessageReceived, a close is handled by CloseSession with its reason
            // string, and listener faults go to WebSocketListenerExceptionReceived.
            _webSocketContext.ReceiveAsync(MessageReceived, CloseSession, WebSocketListenerExceptionReceived);

            _systemLog.Debug(AsInvariant($"WebSocketSession {SessionId} established"));
        }

        private void MessageReceived(string message)
        {
            if (_closed)
                return;

            _auditLog.Debug(AsInvariant($"Received websocket message for WebSocketSession={SessionId}, message='{message}'"));

            // Each message gets a nested scope, so the handler, the call context and their
            // dependencies are disposed once that message is done.
            using (var messageScope = _sessionLifetimeScope.BeginLifetimeScope())
            {
                var repositoryWebSocketMessageHandler =
                    _lifetimeScopeResolver.Resolve<IRepositoryWebSocketMessageHandler>(messageScope);
                var callContext = InitializeMessageContext(messageScope);

                repositoryWebSocketMessageHandler.ActivateForSession(SessionId, _repositoryWebSocketNotifier, callContext);

                using (var resetEvent = new ManualResetEventSlim(false))
                {
                    // The reply goes to SendAsync, which drops null or empty replies; each failure
                    // handler logs and closes the session, and a SessionCloseException supplies
                    // its own message as the reason.
                    repositoryWebSocketMessageHandler.ProcessMessageAsync(message)
                        .Then(SendAsync)
                        .Catch((ThreadAbortException ex) =>
                        {
                            _systemLog.Error("Thread abort exception when receiving message from websocket", ex);
                            CloseSession("ThreadAbortException");
                        })
                        .Catch((SessionCloseException ex) =>
                        {
                            _systemLog.Error("Session close exception received from message handler", ex);
                            CloseSession(ex.Message);
                        })
                        .Catch((Exception ex) =>
                        {
                            _systemLog.Error("Unexpected exception caught in MessageReceived", ex);
                            CloseSession(ex.Message);
                        })
                        .Finally(() => resetEvent.Set())
                        .FailOnFaulted();

                    // Blocks this receive callback until Finally sets the event, so the using
                    // blocks do not dispose the event or the message scope while the handler still
                    // runs.
                    resetEvent.Wait();
                }
            }
        }

        private void WebSocketListenerExceptionReceived(Exception exception)
        {
            if (_closed)
            {
                _systemLog.Debug("Unexpected exception received for web-socket listener. Session already closed.", exception);
                return;
            }

            // Only a WebSocketException closes the session, using its error code name as the
            // reason; other exceptions are logged as warnings and the session stays open.
            var webSocketException = exception as WebSocketException;
            if (webSocketException == null)
                _systemLog.Warn("Unexpected exception received for web-socket listener", exception);

            if (webSocketException != null)
                CloseSession(webSocketException.WebSocketErrorCode.ToString());
        }

        private void SendAsyncExceptionReceived(Exception exception)
        {
            var webSocketException = exception as WebSocketException;

            // Send failures never close the session; a WebSocketException or a failure after
            // closing is logged at Debug, and anything else as a warning.
            if (_closed || webSocketException != null)
            {
                _systemLog.Debug("Exception received when sending over websocket", exception);
                return;
            }

            _systemLog.Warn("Exception received when sending over websocket.", exception);
        }

        private void OnNotification(object sender, string notification)
        {
            SendAsync(notification);
        }

        private void SendAsync(string message)
        {
            if (string.IsNullOrEmpty(message))
                return;

            _webSocketContext.SendAsync(message, () => { }, SendAsyncExceptionReceived);
        }

        public void CloseSession(string reason)
        {
            if (_closed)
                return;

            // Set before raising the event, so any CloseSession reached while handlers run returns
            // at once. The server's handler disposes this session during the raise, so only
            // SessionId and reason are used afterwards.
            _closed = true;

            RaiseSessionClosedEvent(new SessionClosedEventArgs(SessionId, reason));

            _systemLog.Debug(AsInvariant($"WebSocketSession {SessionId} closed due to {reason}"));
        }

        private void RaiseSessionClosedEvent(SessionClosedEventArgs e)
        {
            SessionClosed.SafeInvoke(this, e);
        }

        private ICallContext InitializeMessageContext(ILifetimeScope messageScope)
        {
            // The call context is initialised from the websocket's request headers and then
            // resolved from the same message scope.
            _lifetimeScopeResolver.Resolve<ICallContextInitializer>(messageScope)
                .Initialize(_webSocketContext.Headers);

            var callContext = _lifetimeScopeResolver.Resolve<ICallContext>(messageScope);
            // Each message gets a new Guid string as its repository trace value.
            callContext.TraceValue.Repository = Guid.NewGuid().ToString();

            return callContext;
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            // Unsubscribing before disposing means the notifier no longer holds OnNotification.
            if (_repositoryWebSocketNotifier != null)
            {
                _repositoryWebSocketNotifier.Notification -= OnNotification;
                _repositoryWebSocketNotifier.Dispose();
            }

            // This is the per-session child scope the server began, so disposing it releases
            // everything resolved for the session.
            _sessionLifetimeScope?.Dispose();
        }
    }
}
