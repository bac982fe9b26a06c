using System;

namespace Repository.Core.Database
{
    /// <summary>
    /// Data Transfer Object that is used to pass data between different services.
    /// </summary>
    public class MqMessage
    {
        /// <summary>
        /// Service names used as Source and Target values.
        /// </summary>
        public const string MQ_MESSAGE_SERVICE_REPOSITORY = "Repository";
        public const string MQ_MESSAGE_SERVICE_LICENSES = "Licenses";
        public const string MQ_MESSAGE_SERVICE_NOTIFIER = "Notifier";

        /// <summary>
        /// Leaves Id, dates and Source at their defaults.
        /// </summary>
        public MqMessage()
        {
        }

        public MqMessage(TimeSpan expiryTime)
        {
            // One timestamp is used for both dates, so the expiry is exact: expiryTime 00:00:30
            // gives ExpiryDate = CreatedDate + 30 s, both in UTC.
            var now = Now;

            Id = Guid.NewGuid();
            CreatedDate = now;
            ExpiryDate = now.Add(expiryTime);
            Source = MQ_MESSAGE_SERVICE_REPOSITORY;
        }

        public static DateTime Now => DateTime.UtcNow;

        /// <summary>
        /// Communication id, to be used in response.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The ID of the original message, used in responses to match response with originator message.
        /// </summary>
        public Guid MessageId { get; set; }

        public MqMessageType MessageType { get; set; }
        
        public DateTime CreatedDate { get; set; }
        public DateTime ExpiryDate { get; set; }
        public string Source { get; set; }
        public string Target { get; set; }
        public string Topic { get; set; }
        public string Data { get; set; }

        public static class LicenseService
        {
            public const string TOPIC_ASSIGNMENT_CHANGE = "AssignmentChange";
            public const string TOPIC_FULL_SYNC = "FullSync";
        }

        public static class SystemNotification
        {
            public const string TOPIC_TRIGGER = "Trigger";
        }
    }
}
