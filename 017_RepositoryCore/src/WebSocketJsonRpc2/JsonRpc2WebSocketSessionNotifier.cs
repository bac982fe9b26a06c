/*
 * Keeps the change listeners of one web socket session and turns their change events into JSON-RPC
 * 2.0 notification text raised through the Notification event. RegisterListener creates a
 * listener, stores it, subscribes to it and registers it with the change notifier.
 * UnregisterListener undoes those steps by handle, and Dispose unregisters every stored listener.
 * The listener list is shared state guarded by one lock.
 */
using Garvovex.Sense.Logging;
using Repository.Core.Repository.Notification;
using Repository.Domain.Model;
using Repository.WebSocketServer.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Repository.Core.WebSocketJsonRpc2
{
    internal class JsonRpc2WebSocketSessionNotifier : IRepositoryWebSocketSessionNotifier, IDisposable
    {
        private readonly object _locker = new object();
        private readonly IQSLog _logger;
        private readonly IChangeNotificationListenerFactory _listenerFactory;
        private readonly IJsonRpc2Converter _jsonRpc2Converter;
        private readonly IChangeNotifier _changeNotifier;
        private readonly List<IWebSocketChangeNotificationListener> _changeNotificationListeners;
        public event EventHandler<string> Notification;

        public JsonRpc2WebSocketSessionNotifier(IQSLogManager logManager, IChangeNotificationListenerFactory listenerFactory, IJsonRpc2Converter jsonRpc2Converter, IChangeNotifier changeNotifier)
        {
            _logger = logManager.GetLogger(Facility.Core, GetType());
            _listenerFactory = listenerFactory;
            _jsonRpc2Converter = jsonRpc2Converter;
            _changeNotifier = changeNotifier;
            _changeNotificationListeners = new List<IWebSocketChangeNotificationListener>();
        }

        public Guid RegisterListener(string typeName, Guid id, Guid sessionId, ChangeType changeType, string filter, string propertyName, string conditionFilter)
        {
            IWebSocketChangeNotificationListener listener = null;
            // Set once the listener is in the list, so the failure path knows whether it has to be
            // removed again.
            var locked = false;
            try
            {
                listener = _listenerFactory.CreateWebSocketListener(typeName, id, sessionId, changeType, filter, propertyName);

                lock (_locker)
                {
                    _changeNotificationListeners.Add(listener);
                    locked = true;
                }

                listener.ChangeNotification += RaiseNotification;
                _changeNotifier.Register(listener, conditionFilter);
            }
            catch (Exception ex)
            {
                _logger.Error($"Unable to RegisterListener for SessionId {sessionId}", ex);
                if (locked)
                {
                    lock (_locker)
                    {
                        // A failure in subscribing or registering leaves the listener in the list,
                        // so it is taken out again, and the method then returns Guid.Empty instead
                        // of a handle.
                        _changeNotificationListeners.RemoveAll(x => x.Handle == listener.Handle);
                    }
                }

                listener = null;
            }

            return listener?.Handle ?? Guid.Empty;
        }

        /// <summary>
        /// Returns false if any step throws, which includes a handle with no stored listener, since
        /// Find then yields null. By that point the change notifier has already been asked to
        /// unregister the handle.
        /// </summary>
        public bool UnregisterListener(Guid handle)
        {
            try
            {
                _changeNotifier.Unregister(handle);
                lock (_locker)
                {
                    _changeNotificationListeners.Find(x => x.Handle == handle).ChangeNotification -= RaiseNotification;
                    _changeNotificationListeners.RemoveAll(x => x.Handle == handle);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        private void RaiseNotification(object sender, ChangeNotificationEventArgs changeNotificationEventArgs)
        {
            var stringResult = string.Empty;
            try
            {
                // The method name is the change type of the first change. If Changes is empty or
                // serialization fails, the error is logged and an empty string is raised instead.
                stringResult =
                    _jsonRpc2Converter.CreateEntityNotificationFrom(changeNotificationEventArgs.Changes,
                        changeNotificationEventArgs.Changes[0].ChangeType.ToString(),
                        true);
            }
            catch (Exception ex)
            {
                _logger.Error("Excpetion encountered when serializing to jsonrpc2 in RaiseNotification", ex);
            }
            // Raised even after a failure, so subscribers can receive an empty message.
            Notification?.Invoke(this, stringResult);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            lock (_locker)
            {
                if(!_changeNotificationListeners.Any())
                    return;

                // The list is copied first because UnregisterListener removes entries from it;
                // calling it while holding the lock works because a C# lock can be re-entered by
                // the same thread.
                _changeNotificationListeners.ToList().ForEach(listener =>
                {
                    UnregisterListener(listener.Handle);
                    return;
                });
            }
        }
    }
}
