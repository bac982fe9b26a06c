/*
 * Listener variant for message-queue delivery, naming a service and topic; instances come from
 * IChangeNotificationListenerFactory.CreateMqListener.
 */
using System;
using Repository.Domain.Model;

namespace Repository.Core.Repository.Notification
{
    public interface IMqChangeNotificationListener : IChangeNotificationListener, IEquatable<IChangeNotificationListener>
    {
        string ServiceName { get; }
        string Topic { get; }
    }
}
