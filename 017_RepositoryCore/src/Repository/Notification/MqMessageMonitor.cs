/*
 * Turns database channel notifications about added queue messages into in-process events for
 * registered handlers. Config creates the JSON serializer and then starts a channel receiver whose
 * callback is HandleMessageAdded. Each payload is deserialized into a target and topic, and the
 * listener register supplies the matching handlers. One queue entry per handler is added before
 * the trigger fires. The trigger, wired to RaiseEvents in the constructor, drains the shared
 * concurrent queue and starts each handler, so the receiving callback does not run handler code
 * itself.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Serialization;
using Garvovex.Sense.Common.Triggers;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Database;
using Repository.Core.Database.Information;
using Repository.Domain.Logging;

namespace Repository.Core.Repository.Notification
{
    public class MqMessageMonitor : IMqMessageMonitor
    {
        /// <summary>
        /// Name of the database channel the receiver is started on.
        /// </summary>
        private const string PG_MESSAGE_ADDED_ALERT_CHANNEL = "messageadded";

        private readonly IExplicitTrigger _trigger;
        private readonly ITraceLogger<TraceLogFacility> _traceLogger;
        private readonly IMqDatabaseInformation _databaseInformation;
        private readonly IMqMessageMonitorListenerRegister _mqMessageMonitorListenerRegister;
        private readonly Func<ISenseDatabaseInformation, string, IQSLog, Action<string>, IDatabaseChannelReceiver> _databaseChannelReceiverProvider;
        private readonly IQSLog _systemLog;
        /// <summary>
        /// Handler and payload pairs pass from the receiver callback to RaiseEvents through this
        /// thread-safe queue.
        /// </summary>
        private readonly ConcurrentQueue<Tuple<EventHandler<MqMessageAddedEventArgs>, MessageAddedPayload>> _eventQueue = new ConcurrentQueue<Tuple<EventHandler<MqMessageAddedEventArgs>, MessageAddedPayload>>();


        public MqMessageMonitor(IExplicitTrigger trigger, IQSLogManager logManager, ITraceLogger<TraceLogFacility> traceLogger, IMqDatabaseInformation databaseInformation, IMqMessageMonitorListenerRegister mqMessageMonitorListenerRegister, Func<ISenseDatabaseInformation, string, IQSLog, Action<string>, IDatabaseChannelReceiver> databaseChannelReceiverProvider)
        {
            _trigger = trigger;
            _traceLogger = traceLogger;
            _databaseInformation = databaseInformation;
            _mqMessageMonitorListenerRegister = mqMessageMonitorListenerRegister;
            _databaseChannelReceiverProvider = databaseChannelReceiverProvider;
            _systemLog = logManager.GetLogger(Facility.Repository, GetType());

            // Wired up before Config, so RaiseEvents is reachable as soon as the first
            // notification queues work.
            _trigger.RegisterAction(RaiseEvents);
        }

        private ISerializer Serializer { get; set; }

        private JsonSerializerSettings SerializerSettings { get; set; }

        public void Config()
        {
            // Serializer and settings are assigned before ConnectDb starts the receiver, so the
            // callback does not find them null.
            Serializer = new JSONSerializer();
            SerializerSettings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
                ContractResolver = new DefaultContractResolver(),
            };

            ConnectDb();
        }

        private void ConnectDb()
        {
            var databaseChannelReceiver = _databaseChannelReceiverProvider(_databaseInformation, PG_MESSAGE_ADDED_ALERT_CHANNEL, _systemLog, HandleMessageAdded);
            // The receiver reopens its own connection and channel after a drop, so no reconnect
            // action is passed: ConnectDb there would add a second listener on every reconnect.
            databaseChannelReceiver.Start();
        }

        /// <summary>
        /// Delegates to the register, which throws InvalidOperationException for a handler that is
        /// already registered.
        /// </summary>
        public void RegisterMqMessageAddedEventHandler(EventHandler<MqMessageAddedEventArgs> handler, params Parameters[] parameters)
        {
            _mqMessageMonitorListenerRegister.Register(handler, parameters);
        }

        public void UnRegisterMqMessageAddedEventHandler(EventHandler<MqMessageAddedEventArgs> handler)
        {
            _mqMessageMonitorListenerRegister.UnRegister(handler);
        }

        /// <summary>
        /// Any failure in parsing, lookup or queueing is caught and logged, so it does not
        /// propagate into the receiver.
        /// </summary>
        private void HandleMessageAdded(string payload)
        {
            try
            {
                var message = Serializer.Deserialize<MessageAddedPayload>(payload, SerializerSettings);

                // The register returns a new list, so registrations changed later do not alter
                // this delivery.
                var eventHandlers = _mqMessageMonitorListenerRegister.GetEventHandlers(message.Target, message.Topic);

                // With no matching handlers, nothing is queued and the trigger is not fired.
                if(!eventHandlers.Any())
                {
                    return;
                }

                _traceLogger.Info(_systemLog, TraceLogFacility.MqMessageMonitor, Format.AsInvariant($"Notifying {eventHandlers.Count} internal event handlers about '{PG_MESSAGE_ADDED_ALERT_CHANNEL}' channel notification: {payload}"));

                // One entry per handler: if two handlers match, the same payload is queued twice,
                // once for each.
                eventHandlers.ForEach(eventHandler => _eventQueue.Enqueue(new Tuple<EventHandler<MqMessageAddedEventArgs>, MessageAddedPayload>(eventHandler, message)));

                _trigger.Trig();
            }
            catch (Exception ex)
            {
                _systemLog.Error("Unexpected error reading incoming notification", ex);
            }
        }

        /// <summary>
        /// Loops until the queue is empty, so entries added during the drain are also raised in
        /// this call.
        /// </summary>
        private void RaiseEvents()
        {
            while(!_eventQueue.IsEmpty)
            {
                // A failed TryDequeue simply leads back to the emptiness check.
                if(_eventQueue.TryDequeue(out var item))
                {
                    var eventHandler = item.Item1;

                    if(eventHandler == null)
                    {
                        continue;
                    }

                    // The system log's Error method is passed as the callback for handler
                    // failures.
                    eventHandler.SafeInvokeAsync(this, new MqMessageAddedEventArgs(item.Item2.Target, item.Item2.Topic), _systemLog.Error);
                }
            }
        }

        /// <summary>
        /// Payload shape of the channel notification, with JSON members named target and topic.
        /// </summary>
        private class MessageAddedPayload
        {
            [JsonProperty(PropertyName = "target")]
            public string Target { get; set; }

            [JsonProperty(PropertyName = "topic")]
            public string Topic { get; set; }
        }

        /// <summary>
        /// One registration entry: a target and the topics under it that a handler listens to.
        /// </summary>
        public class Parameters
        {
            public string Target { get; set; }

            public IEnumerable<string> Topics { get; set; }
        }
    }
}
