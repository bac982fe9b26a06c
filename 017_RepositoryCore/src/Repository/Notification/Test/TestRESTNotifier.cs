using Repository.Domain.Model;
using Garvovex.Sense.Common.Communication.REST.Client;
using Garvovex.Sense.Common.Triggers;
using Garvovex.Sense.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace Repository.Core.Repository.Notification.Test
{
    /// <summary>
    /// Collects test-mode notifications per type and posts each batch to every callback URI
    /// registered for that type, about 50 ms after the first notification of the batch arrives.
    /// </summary>
    public class TestRESTNotifier : ITestRESTNotifier
    {
        private readonly INodeStaticInfo _nodeInfo;
        private readonly IBaseRESTClientFactory _restClientFactory;
        private readonly IQSLog _logger;
        private readonly object _listenerlock = new object();

        private readonly ConcurrentDictionary<TestNotificationType, List<TestRESTNotificationListener>> _listeners;
        private readonly ConcurrentDictionary<TestNotificationType, List<TestNotificationInfo>> _pendingNotifications;
        private readonly object _pendingNotificationsLock = new object();

        public TestRESTNotifier(INodeStaticInfo nodeInfo, IBaseRESTClientFactory restClientFactory, IQSLogManager logManager)
        {
            _nodeInfo = nodeInfo;
            _restClientFactory = restClientFactory;
            _logger = logManager.GetLogger((Facility)12, GetType());

            _listeners = new ConcurrentDictionary<TestNotificationType, List<TestRESTNotificationListener>>();
            _pendingNotifications = new ConcurrentDictionary<TestNotificationType, List<TestNotificationInfo>>();
        }

        public Guid Register(TestNotificationSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentException("Value cannot be null", "settings");
            }

            if (!_nodeInfo.InTestMode)
            {
                throw new InvalidOperationException("Can only register to this notifier when in test mode");
            }

            var uri = new Uri(settings.Uri);
            TestRESTNotificationListener listener;

            // A URI already registered for any type reuses its listener, so the caller gets the
            // same handle back, and a type that already holds that URI does not get it twice.
            lock (_listenerlock)
            {
                // Find a registration with the same url or create a new one
                listener = _listeners.SelectMany(x => x.Value).FirstOrDefault(x => x.Uri.Equals(uri)) ?? new TestRESTNotificationListener(uri);

                // Add this listener to all types that the client registered for
                foreach (var type in settings.Types.Select(type => _listeners.GetOrAdd(type, _ => new List<TestRESTNotificationListener>()))
                               .Where(listeners => listeners.All(x => !x.Uri.Equals(uri))))
                {
                    type.Add(listener);
                }
            }

            _logger.Debug(() => String.Format(CultureInfo.InvariantCulture, "Registered url {0} for type {1}", uri, String.Join(", ", settings.Types)));
            return listener.Handle;
        }

        public void Unregister(Guid handle)
        {
            if (!_nodeInfo.InTestMode)
            {
                throw new InvalidOperationException("Can only unregister from this notifier when in test mode");
            }

            // The listener is removed from every type at once because one handle covers all types
            // for a URI. Emptied lists stay in the dictionary.
            lock (_listenerlock)
            {
                // Remove all registrations that has a certain handle
                _listeners.Values.ToList().ForEach(x => x.RemoveAll(t => t.Handle.Equals(handle)));
            }
        }

        /// <summary>
        /// Only the notification that creates a type's list starts a trigger. Later notifications
        /// of that type join the same list until the trigger removes it.
        /// </summary>
        private void AddPendingNotification(TestNotificationInfo notificationInfo)
        {
            var createTrigger = false;
            // Inside the lock the factory can run for only one caller per new list, so exactly one
            // trigger is started per batch.
            lock (_pendingNotificationsLock)
            {
                _pendingNotifications.GetOrAdd(notificationInfo.Type, _ =>
                {
                    createTrigger = true;
                    return new List<TestNotificationInfo>();
                }).Add(notificationInfo);
            }

            if (!createTrigger)
            {
                return;
            }

            // The trigger is declared before it is assigned so the callback can dispose its own
            // trigger once it fires.
            DelayedTrigger trigger = null;
            trigger = new DelayedTrigger(CancellationToken.None, TimeSpan.FromMilliseconds(50), () =>
            {
                trigger.Dispose();
                TriggerNotification(notificationInfo.Type);
            });
            trigger.Trig();
        }

        private void TriggerNotification(TestNotificationType type)
        {
            // Remove the notifications before we try to use them, if the trigger fires while we're notifying we will start a new trigger
            List<TestNotificationInfo> pendingNotifications = _pendingNotifications.TryRemove(type, out pendingNotifications) ? pendingNotifications : null;
            if (pendingNotifications == null)
            {
                return; // We don't have any notifications of that type
            }

            // With no listeners for the type, the batch already removed above is dropped.
            List<TestRESTNotificationListener> listeners = _listeners.TryGetValue(type, out listeners) ? listeners : null;
            if (listeners == null)
            {
                return; // We don't have any listeners for this type
            }

            // Holding the listener lock stops Register and Unregister from changing this list
            // while it is being iterated.
            lock (_listenerlock)
            {
                foreach (var l in listeners)
                {
                    // Maintain a reference to the listeners, otherwise they could have been deleted in the meantime, if they are no longer there when we notify then we just discard the message silently
                    try
                    {
                        _restClientFactory.Create(l.Uri).PostAsync(
                            String.Empty,
                            pendingNotifications,
                            result => { },
                            ex => { /* Ignore errors because we don't want to retry this callback */ });
                    }
                    catch
                    {
                        //Ignore bogus callbacks
                    }
                }
            }
        }

        /// <summary>
        /// One instance per distinct callback URI, with a new Guid as the handle returned to the
        /// client.
        /// </summary>
        private class TestRESTNotificationListener
        {
            public Guid Handle { get; private set; }
            public Uri Uri { get; private set; }

            public TestRESTNotificationListener(Uri uri)
            {
                Handle = Guid.NewGuid();
                Uri = uri;
            }
        }
    }
}
