/*
 * Sends system notifications to the message queue as JSON messages with target "Notifier" and
 * topic "Trigger". Each message carries the notification's fields plus caller variables, and a
 * triggerTime variable is always appended. After enqueueing, the LastTriggeredDate of every
 * notification that reached the queue is set to that same time in one bulk update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EntityFramework.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Serialization.Converters;
using Repository.Core.Database;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource.Support
{
    public class SystemNotificationTrigger : ISystemNotificationTrigger
    {
        /// <summary>
        /// These settings are static and shared. Default values such as a null Url are left out of
        /// the payload, property names become camelCase, enums are written as names, and dates use
        /// six fractional second digits plus the offset.
        /// </summary>
        private static readonly JsonSerializerSettings _serializerSettings = new JsonSerializerSettings
        {
            DefaultValueHandling = DefaultValueHandling.Ignore,
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            Converters = new JsonConverter[]
            {
                new StringEnumConverter(),
                new UtcDateTimeConverter
                {
                    DateTimeFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss.ffffffK"
                }
            }
        };

        /// <summary>
        /// This tag becomes a dictionary key in CreateMessage. If a caller also passes a variable
        /// with this tag, ToDictionary throws on the duplicate key.
        /// </summary>
        public const string VARIABLE_TAG_TRIGGER_TIME = "triggerTime";

        private readonly INodeConfig _nodeConfig;
        private readonly IMqManager _mqManager;
        private readonly IModelRepository<SystemNotification> _systemNotificationRepository;
        private readonly IDateTimeProvider _dateTimeProvider;

        public SystemNotificationTrigger(INodeConfig nodeConfig, IMqManager mqManager, IModelRepository<SystemNotification> systemNotificationRepository, IDateTimeProvider dateTimeProvider)
        {
            _nodeConfig = nodeConfig;
            _mqManager = mqManager;
            _systemNotificationRepository = systemNotificationRepository;
            _dateTimeProvider = dateTimeProvider;
        }

        public void Enqueue(IEnumerable<SystemNotification> systemNotifications, params Variable[] variables)
        {
            var updated = new List<SystemNotification>();
            // One timestamp serves both as the triggerTime variable and as LastTriggeredDate, so
            // the two always match.
            var now = _dateTimeProvider.UtcNow();
            // The ref parameter lets the params array be replaced by a longer copy, so the
            // caller's array is not modified.
            AppendStandardVariables(ref variables, now);

            try
            {
                foreach (SystemNotification systemNotification in systemNotifications)
                {
                    // A notification is added to the list only after its enqueue returns. If one
                    // throws, earlier notifications are still stamped in the finally block, but
                    // the failing one and any later ones are not, and the exception then
                    // propagates.
                    _mqManager.Enqueue(CreateMessage(systemNotification, variables));
                    updated.Add(systemNotification);
                }
            }
            finally
            {
                // Update LastTriggeredDate regardless if the trigger succeeds or not.
                _systemNotificationRepository.UpdateMany(updated, new List<PropertyChange>
                {
                    new PropertyChange(PropertyInfoCache.GetProperty<SystemNotification>("LastTriggeredDate", BindingFlags.Instance | BindingFlags.Public | BindingFlags.Static), now)
                });
            }
        }

        private static void AppendStandardVariables(ref Variable[] variables, DateTime triggerTime)
        {
            variables = variables
                .Concat(new[]
                {
                    new Variable(VARIABLE_TAG_TRIGGER_TIME, triggerTime)
                })
                .ToArray();
        }

        private MqMessage CreateMessage(SystemNotification systemNotification, IEnumerable<Variable> variables)
        {
            // Each message gets a new Guid, and its expiry comes from the node's app
            // configuration.
            return new MqMessage(_nodeConfig.AppConfig.MqMessageExpiryTime)
            {
                MessageId = Guid.NewGuid(),
                MessageType = MqMessageData.SystemNotification.V1.MessageType,
                Target = "Notifier",
                Topic = "Trigger",
                Data = Serialize(new MqMessageData.SystemNotification.V1
                {
                    Id = systemNotification.ID,
                    Title = systemNotification.Title,
                    Message = systemNotification.Message,
                    Url = systemNotification.Url,
                    Variables = variables.ToDictionary(x => x.Tag, x => x.Value)
                })
            };
        }

        private static string Serialize<T>(T obj) => JsonConvert.SerializeObject(obj, _serializerSettings);

        /// <summary>
        /// A Value is serialized with the settings above, so a DateTime value, such as the trigger
        /// time, goes through UtcDateTimeConverter.
        /// </summary>
        public class Variable
        {
            public Variable(string tag, object value)
            {
                Tag = tag;
                Value = value;
            }

            public string Tag { get; set; }
            public object Value { get; set; }
        }
    }
}
