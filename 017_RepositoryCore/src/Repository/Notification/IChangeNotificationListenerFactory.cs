/*
 * Builds the three listener kinds: web-socket listeners bound to a session, REST listeners bound
 * to a URI string, and MQ listeners built from one registration object.
 */
using System;
using Repository.Domain.Model;

namespace Repository.Core.Repository.Notification
{
    public interface IChangeNotificationListenerFactory
    {
        /// <summary>
        /// Change type, filter, property name and client ID are optional; an omitted client ID is
        /// Guid.Empty and an omitted change type is the enum's zero value.
        /// </summary>
        IWebSocketChangeNotificationListener CreateWebSocketListener(string typeName, Guid id, Guid sessionId,
            ChangeType changeType = default(ChangeType), string filter = null, string propertyName = null, Guid clientId = new Guid());

        IRestChangeNotificationListener CreateRestListener(string typeName, Guid id, string uri,
            ChangeType changeType = default(ChangeType), string filter = null, string propertyName = null, Guid clientId = new Guid());

        IMqChangeNotificationListener CreateMqListener(MqChangeNotificationRegistration registration);
    }
}
