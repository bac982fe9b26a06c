/*
 * Message payload classes for the MQ, grouped by message kind and version. Each payload class has
 * a static MessageType naming its MqMessageType member, and its instance properties form the
 * message body.
 */
using System;
using System.Collections.Generic;
using Repository.Domain.Model;

namespace Repository.Core.Database
{
    public static class MqMessageData
    {
        public static class ChangeInfo
        {
            public class V1
            {
                /// <summary>
                /// Static, so it is read from the type rather than from a message instance.
                /// </summary>
                public static MqMessageType MessageType
                {
                    get { return MqMessageType.ChangeNotificationV1; }
                }

                public ChangeType ChangeType { get; set; }

                public string EntityType { get; set; }

                public Guid EntityId { get; set; }

                public DateTime EntityCreatedDate { get; set; }

                public DateTime EntityModifiedDate { get; set; }

                public string[] EntityChangedProperties { get; set; }
            }
        }

        public static class AssignmentChange
        {
            public class V1
            {
                public static MqMessageType MessageType
                {
                    get { return MqMessageType.AssignmentChangeV1; }
                }

                public ChangeType ChangeType { get; set; }

                public string Subject { get; set; }

                public string Type { get; set; }

                public bool Excess { get; set; }
            }
        }

        public static class AssignmentList
        {
            /// <summary>
            /// The payload is itself a list: the class derives from List of Assignment, so an
            /// instance is the collection of assignments rather than an object holding one.
            /// </summary>
            public class V1 : List<V1.Assignment>
            {
                public static MqMessageType MessageType
                {
                    get { return MqMessageType.AssignmentListV1; }
                }

                /// <summary>
                /// Carries the same Subject, Type and Excess fields as AssignmentChange.V1, but has
                /// no ChangeType.
                /// </summary>
                public class Assignment
                {
                    public string Subject { get; set; }

                    public string Type { get; set; }

                    public bool Excess { get; set; }
                }
            }
        }

        public static class SystemNotification
        {
            public class V1
            {
                public static MqMessageType MessageType
                {
                    get { return MqMessageType.SystemNotificationV1; }
                }

                public Guid Id { get; set; }

                public string Title { get; set; }

                public string Message { get; set; }

                public string Url { get; set; }

                /// <summary>
                /// Free-form named values of any type, typed as an interface so callers choose the
                /// dictionary implementation.
                /// </summary>
                public IDictionary<string, object> Variables { get; set; }
            }
        }
    }
}
