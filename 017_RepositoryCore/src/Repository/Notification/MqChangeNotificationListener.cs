/*
 * Acts as a change notification listener built from a stored MqChangeNotificationRegistration,
 * forwarding entity changes to a message queue. The constructor copies the registration into this
 * instance. The listener properties then expose its type name, entity ID, change type and property
 * name, and leave the expression filter, ID-from-filter and related app ID unset. On notification,
 * each ExternalChangeInfo becomes an MqMessage with a camel-cased JSON payload, and the message is
 * enqueued only when the node is central. The nested comparer defines registration identity, which
 * the manager uses to reconcile stored registrations with live listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using Garvovex.Sense.Common.Serialization;
using Garvovex.Sense.Common.Serialization.Converters;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Core.Database;
using Repository.Domain.Model;

namespace Repository.Core.Repository.Notification
{
    public class MqChangeNotificationListener : MqChangeNotificationRegistration, IMqChangeNotificationListener, IChangeNotificationListener, IEquatable<IChangeNotificationListener>
    {
        /// <summary>
        /// In the payload JSON, default-valued members are omitted, names are camel-cased and enums
        /// are written as strings. Dates use seven fractional digits plus the K offset specifier.
        /// </summary>
        private static readonly JsonSerializerSettings _serializerSettings = new JsonSerializerSettings
        {
            DefaultValueHandling = DefaultValueHandling.Ignore, 
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            Converters = new JsonConverter[]
            {
                new StringEnumConverter(),
                new UtcDateTimeConverter { DateTimeFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss.ffffffK" }
            }
        };

        private readonly INodeConfig _nodeConfig;
        private readonly ISystemInformation _systemInformation;
        private readonly IMqManager _mqManager;

        public MqChangeNotificationListener(INodeConfig nodeConfig, ISystemInformation systemInformation, IMqManager mqManager, MqChangeNotificationRegistration registration)
        {
            _nodeConfig = nodeConfig;
            _systemInformation = systemInformation;
            _mqManager = mqManager;
            // Because the listener derives from the registration, copying its state also carries
            // over the registration ID that Handle exposes.
            CopyFrom(registration, true, false);
        }

        public string TypeName => EntityTypeName;
        public Guid Id => FilterEntityId;
        /// <summary>
        /// A null expression, together with the empty IdFromFilter and RelatedAppIdFromFilter
        /// below, makes the shared filter extensions skip those steps. Only the entity ID, change
        /// type and property name criteria apply.
        /// </summary>
        public Expression FilterExpression => null;
        /// <summary>
        /// The handle is the registration's ID, which the manager passes to Unregister when the
        /// registration disappears.
        /// </summary>
        public Guid Handle => ID;
        public ChangeType ChangeType => FilterChangeType;
        public string PropertyName => FilterChangedPropertyName;
        public Guid IdFromFilter => Guid.Empty;
        public Guid RelatedAppIdFromFilter => Guid.Empty;

        public string RegistrationDoneMessage => Format.AsInvariant($"MQ registration done for service '{ServiceName}', topic '{Topic}' and entity type {EntityTypeName}");
        public void OnChangeNotification(List<ExternalChangeInfo> changes)
        {
            // Only publish to MQ if the local node is central
            if (_systemInformation.LocalNode.IsCentral || _nodeConfig.IsCentral.Value)
            {
                // Select is lazy, so each message is built just before it is enqueued.
                var messageList = changes.Select(CreateMessage);
                foreach (var message in messageList)
                {
                    _mqManager.Enqueue(message);
                }
            }
        }

        public bool RegistrationValidation()
        {
            // No extra checks are applied, so registration is always accepted.
            return true;
        }

        public Func<T, bool> GetCompiledFilter<T>()
        {
            // A null filter makes FilterByFilter return the changes unchanged.
            return null;
        }

        private MqMessage CreateMessage(ExternalChangeInfo changeInfo)
        {
            // Expiry comes from app config. The change's ChangeID becomes the MessageId, and the
            // registration's ServiceName and Topic address the message.
            var message = new MqMessage(_nodeConfig.AppConfig.MqMessageExpiryTime)
            {
                MessageId = changeInfo.ChangeID,
                MessageType = MqMessageData.ChangeInfo.V1.MessageType,
                Target = ServiceName,
                Topic = Topic,
                Data = Serialize(new MqMessageData.ChangeInfo.V1
                {
                    ChangeType = changeInfo.ChangeType,
                    EntityType = changeInfo.ObjectType,
                    EntityId = changeInfo.ObjectID,
                    EntityCreatedDate = changeInfo.CreatedDate,
                    EntityModifiedDate = changeInfo.ModifiedDate,
                    EntityChangedProperties = changeInfo.ChangedProperties,
                })
            };
            return message;
        }

        private static string Serialize<T>(T obj)
        {
            return ContentTypeSerializers.JSON.Serialize(obj, _serializerSettings);
        }

        public bool Equals(IChangeNotificationListener other)
        {
            // Any listener that is not an MqChangeNotificationListener becomes null through the
            // cast and therefore compares unequal.
            return EqualityComparer.Instance.Equals(this, other as MqChangeNotificationListener);
        }

        public class EqualityComparer : System.Collections.Generic.EqualityComparer<MqChangeNotificationRegistration>
        {
            public static IEqualityComparer<MqChangeNotificationRegistration> Instance { get; } = new EqualityComparer();

            /// <summary>
            /// This builds the same identity test as Equals, but as an expression tree that can be
            /// used in repository queries. It compares the change type through its int value.
            /// </summary>
            public static Expression<Func<MqChangeNotificationRegistration, bool>> GetEqualsExpression(MqChangeNotificationRegistration registration)
            {
                return x => x.ServiceName == registration.ServiceName &&
                            x.Topic == registration.Topic &&
                            x.EntityTypeName == registration.EntityTypeName &&
                            (int)x.FilterChangeType == (int)registration.FilterChangeType &&
                            x.FilterEntityId == registration.FilterEntityId &&
                            x.FilterChangedPropertyName == registration.FilterChangedPropertyName;
            }

            public override bool Equals(MqChangeNotificationRegistration x, MqChangeNotificationRegistration y)
            {
                // Two null registrations compare as unequal here, because either null makes the
                // result false.
                return x != null && y != null
                                 && x.ServiceName == y.ServiceName &&
                                 x.Topic == y.Topic &&
                                 x.EntityTypeName == y.EntityTypeName &&
                                 x.FilterChangeType == y.FilterChangeType &&
                                 x.FilterEntityId == y.FilterEntityId &&
                                 x.FilterChangedPropertyName == y.FilterChangedPropertyName;
            }

            public override int GetHashCode(MqChangeNotificationRegistration obj)
            {
                // Hashes one string built from the same six fields that Equals compares, so equal
                // registrations always hash alike.
                return obj != null ? (obj.ServiceName + obj.Topic + obj.EntityTypeName + obj.FilterChangeType + obj.FilterEntityId + obj.FilterChangedPropertyName).GetHashCode() : 0;
            }
        }
    }
}
