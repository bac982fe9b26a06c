/*
 * Wraps one accepted server WebSocket as a repository session. Incoming text messages are
 * processed by a message handler resolved per message, and both replies and notifier pushes are
 * sent back over the same socket. Nothing flows until SessionEstablished gives the session its id
 * and subscribes it to the socket and the notifier. The _closed flag stops new work once
 * CloseSession has run. CloseSession raises SessionClosed once, and OldRepositoryWebSocketServer
 * answers by calling Dispose, which detaches the notifier and disposes the socket and the session
 * scope.
 */
using System;
using System.Globalization;
using System.Threading;
using Autofac;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Communication.Communication;
using Garvovex.Sense.Communication.Communication.Header;
using Garvovex.Sense.Communication.Communication.WebSocketProtocol;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.WebSocketServer.EventArgs;
using Repository.WebSocketServer.Exceptions;
using Repository.WebSocketServer.Interfaces;

namespace Repository.WebSocketServer
{
    public class OldRepositoryWebSocketSession : IOldRepositoryWebSocketSession
    {
        private readonly IServerWebSocketSession _serverWebSocketSession;
        private readonly ILifetimeScope _sessionLifetimeScope;
        private readonly IRepositoryWebSocketSessionNotifier _repositoryWebSocketNotifier;
        private readonly IQSLog _logger;
        /// <summary>
        /// Set by CloseSession and cleared by SessionEstablished. MessageReceived and both
        /// exception callbacks check it, so that after closing no message is processed and no
        /// exception closes the session again.
        /// </summary>
        private bool _closed;

        public OldRepositoryWebSocketSession(IServerWebSocketSession serverWebSocketSession, IQSLogManager logManager, ILifetimeScope sessionLifetimeScope, IRepositoryWebSocketSessionNotifier repositoryWebSocketNotifier)
        {
            _serverWebSocketSession = serverWebSocketSession;
            _sessionLifetimeScope = sessionLifetimeScope;
            _repositoryWebSocketNotifier = repositoryWebSocketNotifier;
            _logger = logManager.GetLogger(Facility.Repository, GetType());

            // Guid.Empty marks a session that is not yet established.
            SessionId = Guid.Empty;
        }

        public event EventHandler<SessionClosedEventArgs> SessionClosed;

        public Guid SessionId { get; private set; }

        public void SessionEstablished(Guid sessionId)
        {
            _closed = false;
            SessionId = sessionId;
            // Subscriptions start only after SessionId is set, so handler activation and close
            // events carry the real id.
            _serverWebSocketSession.SetupSubscription(MessageReceived, WebSocketListenerExceptionReceived);
            _repositoryWebSocketNotifier.Notification += OnNotification;
            _logger.Debug(() => string.Format(CultureInfo.InvariantCulture, "WebSocketSession {0} established", SessionId));
        }

        private void MessageReceived(string message)
        {
            if (_closed) return;

            // A fresh child scope per message gives the handler and the ICallContext their own
            // instances, which are disposed when the message is done.
            using (var messageScope = _sessionLifetimeScope.BeginLifetimeScope())
            {
                var repositoryWebSocketMessageHandler = messageScope.Resolve<IRepositoryWebSocketMessageHandler>();
                var messageContext = InitializeMessageContext(messageScope);
                repositoryWebSocketMessageHandler.ActivateForSession(SessionId, _repositoryWebSocketNotifier, messageContext);
                // The wait below blocks the receiving thread until the async processing and its
                // continuations finish, so messageScope is not disposed while the handler is still
                // using it.
                using (var resetEvent = new ManualResetEventSlim(false))
                {
                    // A non-empty response is sent back. If processing throws, the session is
                    // logged and closed; the reason is the exception message, except for
                    // ThreadAbortException.
                    repositoryWebSocketMessageHandler.ProcessMessageAsync(message)
                        .Then(response => { SendAsync(response); })
                        .Catch<ThreadAbortException>(ex =>
                        {
                            _logger.Error("Thread abort exception when receiving message from websocket", ex);
                            CloseSession("ThreadAbortException");
                        })
                        .Catch<SessionCloseException>(ex =>
                        {
                            _logger.Error("Session close exception received from message handler", ex);
                            CloseSession(ex.Message);
                        })
                        .Catch<Exception>(ex =>
                        {
                            _logger.Error("Unexpected exception caught in MessageReceived", ex);
                            CloseSession(ex.Message);
                        })
                        .Finally(resetEvent.Set)
                        .FailOnFaulted();

                    resetEvent.Wait();
                }
            }
        }

        /// <summary>
        /// Only a GeneralCommunicationException closes the session; any other exception is logged
        /// as a warning and the session stays open. After close, every exception is only logged at
        /// debug level.
        /// </summary>
        private void WebSocketListenerExceptionReceived(Exception exception)
        {
            var loggerAction = string.Empty;
            if (_closed)
            {
                loggerAction = "Unexpected exception received for web-socket listener. Session already closed.";
                _logger.Debug(() => loggerAction, exception);
                return;
            }

            if (!(exception is GeneralCommunicationException))
            {
                loggerAction = "Unexpected exception received for web-socket listener";
                _logger.Warn(loggerAction, exception);
            }

            if (exception is GeneralCommunicationException)
            {
                CloseSession(exception.Message);
            }
        }

        /// <summary>
        /// Works the opposite way from the listener handler: a GeneralCommunicationException here
        /// is logged at debug level and ignored, while any other send failure on an open session
        /// closes it.
        /// </summary>
        private void SendAsyncExceptionReceived(Exception exception)
        {
            var generalCommunicationException = exception as GeneralCommunicationException;
            if (_closed || generalCommunicationException != null)
            {
                _logger.Debug(() => "Exception received when sending over websocket", exception);
                return;
            }

            _logger.Warn("Exception received when sending over websocket. Closing session", exception);
            CloseSession(exception.Message);
        }

        private void OnNotification(object sender, string notification)
        {
            // Pushes are forwarded until Dispose detaches this handler.
            SendAsync(notification);
        }

        /// <summary>
        /// Fire and forget
        /// </summary>
        private void SendAsync(string message)
        {
            // Null or empty messages are never sent.
            if (string.IsNullOrEmpty(message)) return;

            // The success callback does nothing; failures go to SendAsyncExceptionReceived.
            _serverWebSocketSession.SendAsync(message, ()=>{}, SendAsyncExceptionReceived);
        }

        public void CloseSession(string reason)
        {
            // The flag is set before the event is raised, so a second close, even one triggered
            // from an event handler, returns here.
            if (_closed) return;
            _closed = true;
            // The server's handler for this event disposes the session, so the log line below can
            // run after Dispose.
            RaiseSessionClosedEvent(new SessionClosedEventArgs(SessionId, reason));
            _logger.Debug(String.Format(CultureInfo.InvariantCulture, "WebSocketSession {0} closed due to {1}", SessionId, reason));
        }

        private void RaiseSessionClosedEvent(SessionClosedEventArgs e)
        {
            SessionClosed.SafeInvoke(this, e);
        }

        private ICallContext InitializeMessageContext(ILifetimeScope messageScope)
        {
            // Seeds the per-message call context from the headers of the original upgrade request,
            // which are the same for every message of this session.
            messageScope.Resolve<ICallContextInitializer>().Initialize(_serverWebSocketSession.RequestHeaders.GetNameValueCollection());

            var context = messageScope.Resolve<ICallContext>();
            // Each message gets a new trace value, so two messages on one session are traced
            // separately.
            context.TraceValue.Repository = Guid.NewGuid().ToString();
            return context;
        }

        #region IDisposable implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path releases anything.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }
            
            if (_repositoryWebSocketNotifier != null)
            {
                // Unsubscribing first keeps a notification that arrives during disposal from being
                // forwarded to a socket about to be disposed.
                _repositoryWebSocketNotifier.Notification -= OnNotification;
                _repositoryWebSocketNotifier.Dispose();
            }

            _serverWebSocketSession?.Dispose();
            // The session scope is the parent of every per-message scope, so it is disposed last.
            _sessionLifetimeScope?.Dispose();
        }

        #endregion
    }
}
