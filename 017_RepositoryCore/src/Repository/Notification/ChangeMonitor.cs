/*
 * Carries entity changes between this node and other nodes over two PostgreSQL notification
 * channels, and raises them as local events. Local changes and database state signals go into one
 * queue. RaiseEvents drains it through the trigger, raises EntityChanged, then forwards changes
 * that are not yet stamped with a sender. Notifications received from other nodes are URL-decoded,
 * deserialized and queued the same way. Messages carrying this instance's Id are dropped. A second
 * channel shares per-type listener counts, so each node forwards a type when any node listens to
 * it. Config must run before anything is sent or received, because it creates the sender and the
 * serializers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using Devart.Data.PostgreSql;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Serialization;
using Garvovex.Sense.Common.Serialization.Converters;
using Garvovex.Sense.Common.Triggers;
using Garvovex.Sense.Logging;
using Repository.Core.Database;
using Repository.Core.Database.Information;
using Repository.Core.Logging;
using Repository.Domain;
using Repository.Domain.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Repository.Domain.Logging;
using Garvovex.Sense.ExtendedFramework.Extensions;
using QRS = Repository.Localization.QRS;

namespace Repository.Core.Repository.Notification
{
    public class ChangeMonitor : IChangeMonitor
    {
        /// <summary>
        /// Private, so handlers are added only through RegisterEntityChangedEventHandler and
        /// removed through UnRegisterEntityChangedEventHandler.
        /// </summary>
        private event EventHandler<EntityChangedEventArgs> EntityChanged;

        public event EventHandler<EventArgs> DatabaseReady;
        public event EventHandler<EventArgs> DatabaseReconnect;

        private enum EventType
        {
            EntityChanged,
            DatabaseReady,
            DatabaseReconnect
        }

        /// <summary>
        /// Queue item pairing an event kind with its payload; Value is a ChangeInfo for
        /// EntityChanged and null for the two database signals.
        /// </summary>
        private class QueuedEvent
        {
            public QueuedEvent(EventType eventType, object value = null)
            {
                EventType = eventType;
                Value = value;
            }

            public EventType EventType { get; }
            public object Value { get; }
        }

        public const string PG_ENTITY_CHANGE_ALERT_CHANNEL = "EntityChangeChannel";
        public const string PG_NOTIFICATION_SUBSCRIPTION_ALERT_CHANNEL = "NotifierSubscriptionChannel";

        /// <summary>
        /// Filled by callers and by the database receiver callbacks, and emptied only in
        /// RaiseEvents, so all events reach handlers in the order they were queued.
        /// </summary>
        private readonly ConcurrentQueue<QueuedEvent> _eventQueue = new ConcurrentQueue<QueuedEvent>();

        /// <summary>
        /// Listener count per entity type, covering local registrations and subscriptions received
        /// from other nodes; a type is dropped once its count reaches zero or below.
        /// </summary>
        private readonly ConcurrentDictionary<Type, int> _listenedTypes = new ConcurrentDictionary<Type, int>();
        private readonly object _listenedTypeLock = new object();
        private readonly IExplicitTrigger _trigger;

        private readonly ITraceLogger<TraceLogFacility> _traceLogger;
        private readonly IQSLog _syncLog;
        private readonly IQSLog _systemLog;
        private readonly IRepositoryDatabaseInformation _databaseInformation;
        private readonly Func<ISenseDatabaseInformation, IQSLog, IDatabaseChannelSender> _databaseChannelSenderProvider;
        private readonly Func<ISenseDatabaseInformation, string, IQSLog, Action<string>, IDatabaseChannelReceiver> _databaseChannelReceiverProvider;

        private IDatabaseChannelSender _channelSender;

        private ISerializer Serializer { get; set; }

        private JsonSerializerSettings SerializerSettings { get; set; }

        /// <summary>
        /// Fresh per instance; written as SenderID on outgoing messages so this instance can
        /// recognise and skip its own notifications.
        /// </summary>
        private Guid Id { get; }

        public ChangeMonitor(
            IExplicitTrigger trigger,
            IQSLogManager logManager,
            ITraceLogger<TraceLogFacility> traceLogger,
            IRepositoryDatabaseInformation databaseInformation,
            Func<ISenseDatabaseInformation, IQSLog, IDatabaseChannelSender> databaseChannelSenderProvider,
            Func<ISenseDatabaseInformation, string, IQSLog, Action<string>, IDatabaseChannelReceiver> databaseChannelReceiverProvider
        )
        {
            _trigger = trigger;
            _traceLogger = traceLogger;
            _databaseInformation = databaseInformation;
            _databaseChannelSenderProvider = databaseChannelSenderProvider;
            _databaseChannelReceiverProvider = databaseChannelReceiverProvider;
            // RaiseEvents is registered here and removed in Close; the Trig calls after each
            // enqueue are how the queue gets drained.
            _trigger.RegisterAction(RaiseEvents);
            _syncLog = logManager.GetLogger(Facility.Synchronizer, GetType());
            _systemLog = logManager.GetLogger(Facility.System, GetType());
            Id = Guid.NewGuid();
        }

        public void Config()
        {
            // Two receivers are created: one for entity changes and one for subscription changes.
            // Both are handed SignalDatabaseReconnect, so reconnects reach listeners through the
            // same queue.
            _databaseChannelReceiverProvider.Invoke(_databaseInformation, PG_ENTITY_CHANGE_ALERT_CHANNEL, _syncLog, HandleChangeNotification).Start(SignalDatabaseReconnect);
            _databaseChannelReceiverProvider.Invoke(_databaseInformation, PG_NOTIFICATION_SUBSCRIPTION_ALERT_CHANNEL, _syncLog, HandleSubscriptionNotification).Start(SignalDatabaseReconnect);
            _channelSender = _databaseChannelSenderProvider.Invoke(_databaseInformation, _syncLog);
            _channelSender.Start();
            Serializer = new JSONSerializer();
            // Null values are written out, and reference loops are skipped instead of throwing.
            // ChangeInfo gets its own converter.
            SerializerSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Include, ReferenceLoopHandling = ReferenceLoopHandling.Ignore, ContractResolver = new DefaultContractResolver() };
            SerializerSettings.Converters.Add(new ChangeInfoJsonConverter());
            // Dates use seven fractional-second digits plus the K offset specifier.
            SerializerSettings.Converters.Add(new UtcDateTimeConverter { DateTimeFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss.fffffffK" });
            _syncLog.Info($"Instantiated Change Monitor with Id  {Id} with Database notification On");
        }

        /// <summary>
        /// A null type, as produced by an unknown name in a subscription message, is ignored.
        /// </summary>
        private void RegisterType(Type type)
        {
            if (type == null)
            {
                return;
            }

            lock (_listenedTypeLock)
            {
                // Inserts 1 for a new type or adds one to the count; this runs under the same lock
                // as the decrement-and-remove in UnRegisterType, so the two are not interleaved.
                _listenedTypes.AddOrUpdate(type, 1, (t, cnt) => cnt + 1);
            }
            _syncLog.Debug($"Successfully registered listener on Entity Type {type.Name}");
            // The message lambda, including the stack walk in GetCaller, runs only when PostgreSQL
            // notification tracing is active.
            TraceLog(() => $"Registered type {type.Name} (now {(_listenedTypes.TryGetValue(type, out var listenerCount) ? listenerCount : 0)} listeners); caller: {GetCaller()}");
        }

        private void UnRegisterType(Type type)
        {
            if (type == null)
            {
                return;
            }

            // Unregistering a type that was never registered adds it with 0, and the lock block
            // then removes it. The decrement and the check-and-remove both happen under the lock.
            lock (_listenedTypeLock)
            {
                _listenedTypes.AddOrUpdate(type, 0, (t, cnt) => cnt - 1);

                if (_listenedTypes.TryGetValue(type, out var listenerCount) && listenerCount <= 0)
                {
                    _listenedTypes.TryRemove(type, out listenerCount);
                }
            }

            _syncLog.Debug($"Successfully unregistered listener on Entity Type {type.Name}");
            TraceLog(() => $"Unregistered type {type.Name} (now {(_listenedTypes.TryGetValue(type, out var listenerCount) ? listenerCount : 0)} listeners); caller: {GetCaller()}");
        }

        /// <summary>
        /// Walks the stack past frames whose type is in this class's namespace and returns the
        /// first outside method as type full name followed directly by the method name, with no
        /// separator.
        /// </summary>
        private static string GetCaller()
        {
            var trace = new StackTrace().GetFrames();
            if (trace == null)
            {
                return null;
            }

            return trace.Select(x => x.GetMethod())
                        .SkipWhile(x => x.DeclaringType?.Namespace == typeof(ChangeMonitor).Namespace)
                        .Select(x => x.DeclaringType?.FullName + x.Name)
                        .FirstOrDefault();
        }

        /// <summary>
        /// Mirrors another node's subscription into the local counts. The type is found by simple
        /// name among ModelRegistry.ModelClasses. An unknown name yields null, which the register
        /// methods ignore, and two classes sharing the name make SingleOrDefault throw.
        /// </summary>
        private void HandleSubscriptionNotification(string payload)
        {
            var subscription = Serializer.Deserialize<ChangeNotificationSubscription>(payload);
            if (subscription.SenderID != Id)
            {
                TraceLog(() => $"Received change notification subscription over PostgreSQL {PG_NOTIFICATION_SUBSCRIPTION_ALERT_CHANNEL}; payload: {payload}");

                var type = ModelRegistry.ModelClasses.SingleOrDefault(t => t.Name == subscription.TypeName);
                // Any action type other than Register counts as an unsubscribe.
                if (subscription.ActionType == ChangeNotificationActionType.Register)
                {
                    RegisterType(type);
                }
                else
                {
                    UnRegisterType(type);
                }
            }
        }

        /// <summary>
        /// Type counts and the handler are independent: a null types list or a null handler is
        /// simply skipped, and one handler can be added with several types.
        /// </summary>
        public void RegisterEntityChangedEventHandler(IEnumerable<Type> types, EventHandler<EntityChangedEventArgs> handler)
        {
            if (types != null)
            {
                foreach (var type in types)
                {
                    RegisterType(type);
                }
            }

            if (handler != null)
            {

                EntityChanged += handler;
            }
        }

        /// <summary>
        /// Reverses RegisterEntityChangedEventHandler; each listed type loses one count.
        /// </summary>
        public void UnRegisterEntityChangedEventHandler(IEnumerable<Type> types, EventHandler<EntityChangedEventArgs> handler)
        {
            if (types != null)
            {
                foreach (var type in types)
                {
                    UnRegisterType(type);
                }
            }

            if (handler != null)
            {

                EntityChanged -= handler;
            }
        }

        /// <summary>
        /// Updates the local count first, then broadcasts the same action so other nodes adjust
        /// theirs; the sender and serializer come from Config.
        /// </summary>
        public void HandleChangeNotificationRegistration(Type type, ChangeNotificationActionType actionType)
        {
            if (type == null)
            {
                return;
            }

            if (actionType == ChangeNotificationActionType.Register)
            {
                RegisterType(type);
            }
            else
            {
                UnRegisterType(type);
            }

            var payload = Serializer.Serialize(new ChangeNotificationSubscription { ActionType = actionType, SenderID = Id, TypeName = type.Name });
            TraceLog(() => $"Sending change notification subscription over PostgreSQL {PG_NOTIFICATION_SUBSCRIPTION_ALERT_CHANNEL}; payload: {payload}");
            _channelSender.SendNotification(payload, PG_NOTIFICATION_SUBSCRIPTION_ALERT_CHANNEL);
        }

        private void HandleChangeNotification(string payload)
        {
            ChangeInfo changeInfo;
            // The sending side URL-encodes the JSON, so it is decoded before parsing.
            var urlDecodedPayload = System.Web.HttpUtility.UrlDecode(payload);

            try
            {
                changeInfo = Serializer.Deserialize<ChangeInfo>(urlDecodedPayload, SerializerSettings);
                _syncLog.Debug($"Received alert for PostgreSQL for {changeInfo.ChangeType} {changeInfo.TypeName}:{changeInfo.EntityID}");
            }
            catch (Exception e)
            {
                // A payload that cannot be parsed is logged and dropped without being queued.
                _syncLog.Error($"Failed to deserialize ChangeInfo; payload: {urlDecodedPayload}", e);
                return;
            }

            // only handle alerts that originate from a different node
            if (changeInfo.SenderID != Id)
            {
                var handledType = IsHandledType(changeInfo);
                TraceLog(() => $"{(!handledType ? "[SKIPPED] " : string.Empty)}Received change notification over PostgreSQL {PG_ENTITY_CHANGE_ALERT_CHANNEL}; [{changeInfo.ChangeType}] {changeInfo.TypeName}, impactSecurityAccess: {changeInfo.EntityImpactSecurityAccess}, isHandledType: {handledType}, payload: {urlDecodedPayload}");

                if (handledType)
                {
                    _syncLog.Debug($"Received and queueing alert for PostgreSQL for {changeInfo.ChangeType} {changeInfo.TypeName}:{changeInfo.EntityID}");
                    // The queued change keeps the other node's SenderID, so after local handlers
                    // run, SendChangeNotification does not forward it again.
                    _eventQueue.Enqueue(new QueuedEvent(EventType.EntityChanged, changeInfo));
                    _trigger.Trig();
                }
            }
        }

        /// <summary>
        /// Only changes with no sender yet are forwarded, which limits forwarding to changes made
        /// on this node.
        /// </summary>
        private void SendChangeNotification(ChangeInfo changeInfo)
        {
            if (changeInfo.SenderID == Guid.Empty)
            {
                var handledType = IsHandledType(changeInfo);
                // Skips serialization when nothing will be sent or traced; with tracing on,
                // unhandled changes are still serialized so the trace shows them as skipped.
                if (!handledType && !_traceLogger.IsActive(TraceLogFacility.PostgreSqlNotification))
                {
                    return;
                }

                // add this node id as the sender id (used to ignore locally generated events)
                changeInfo.SenderID = Id;

                // The payload is serialized after SenderID is set, so receivers see this
                // instance's Id.
                var serializedPayload = Serializer.Serialize(changeInfo, SerializerSettings);

                TraceLog(() => $"{(!handledType ? "[SKIPPED] " : string.Empty)}Sending change notification over PostgreSQL {PG_ENTITY_CHANGE_ALERT_CHANNEL}; [{changeInfo.ChangeType}] {changeInfo.TypeName}, impactSecurityAccess: {changeInfo.EntityImpactSecurityAccess}, isHandledType: {handledType}, payload: {serializedPayload}");

                if (handledType)
                {
                    // The JSON is URL-encoded before it goes on the channel, and
                    // HandleChangeNotification decodes it.
                    _channelSender.SendNotification(System.Web.HttpUtility.UrlEncode(serializedPayload), PG_ENTITY_CHANGE_ALERT_CHANNEL);
                }
            }
        }

        private bool IsHandledType(ChangeInfo changeInfo)
        {
            return _listenedTypes.ContainsKey(changeInfo.EntityType)
                || changeInfo.EntityImpactSecurityAccess; //always send security related changes (rules and security roles) since any listener can be impacted (which we weed out when they receive the change notification)
        }

        /// <summary>
        /// Loops until the queue is empty. A failed TryDequeue just re-checks emptiness, so events
        /// queued while draining are handled in the same pass.
        /// </summary>
        private void RaiseEvents()
        {
            while (!_eventQueue.IsEmpty)
            {
                if (_eventQueue.TryDequeue(out var queuedEvent))
                {
                    switch (queuedEvent.EventType)
                    {
                        case EventType.EntityChanged:
                            // An EntityChanged item whose value is not a ChangeInfo is dropped.
                            if (!(queuedEvent.Value is ChangeInfo changeInfo))
                            {
                                continue;
                            }

                            // Local handlers are invoked before the change is forwarded to other
                            // nodes.
                            OnEntityChanged(new EntityChangedEventArgs(changeInfo));

                            SendChangeNotification(changeInfo);

                            break;

                        case EventType.DatabaseReady:
                            OnDatabaseReady(EventArgs.Empty);
                            break;

                        case EventType.DatabaseReconnect:
                            OnDatabaseReconnect(EventArgs.Empty);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Queues the whole batch, then calls Trig once for it; a null sequence throws in the
        /// foreach.
        /// </summary>
        public void SignalEntityChanged(IEnumerable<ChangeInfo> changeInfos)
        {
            foreach (var changeInfo in changeInfos)
            {
                _eventQueue.Enqueue(new QueuedEvent(EventType.EntityChanged, changeInfo));
            }
            _trigger.Trig();
        }


        public void SignalDatabaseReady()
        {
            _eventQueue.Enqueue(new QueuedEvent(EventType.DatabaseReady));
            _trigger.Trig();
        }

        public void SignalDatabaseReconnect()
        {
            _eventQueue.Enqueue(new QueuedEvent(EventType.DatabaseReconnect));
            _trigger.Trig();
        }

        protected virtual void OnEntityChanged(EntityChangedEventArgs e)
        {
            // Each raise goes through SafeInvokeAsync with _syncLog.Error as the error callback.
            EntityChanged?.SafeInvokeAsync(this, e, _syncLog.Error);
        }

        protected virtual void OnDatabaseReady(EventArgs e)
        {
            DatabaseReady?.SafeInvokeAsync(this, e, _syncLog.Error);
        }
        protected virtual void OnDatabaseReconnect(EventArgs e)
        {
            DatabaseReconnect?.SafeInvokeAsync(this, e, _syncLog.Error);
        }

        /// <summary>
        /// Closes the change monitor.
        /// </summary>
        public void Close()
        {
            // Only detaches RaiseEvents from the trigger; after this, Trig calls no longer lead
            // here.
            _trigger.UnregisterAction(RaiseEvents);
        }

        /// <summary>
        /// Takes a delegate so the message string is built only when tracing is active.
        /// </summary>
        private void TraceLog(Func<string> messageProvider)
        {
            if (_traceLogger.IsActive(TraceLogFacility.PostgreSqlNotification))
            {
                _traceLogger.Info(_systemLog, TraceLogFacility.PostgreSqlNotification, messageProvider());
            }
        }
    }
}
