/*
 * Callback listener tied to a web-socket session, raising a ChangeNotification event that carries
 * ChangeNotificationEventArgs.
 */
using System;

namespace Repository.Core.Repository.Notification
{
    public interface IWebSocketChangeNotificationListener : ICallbackChangeNotificationListener, IChangeNotificationListener, IEquatable<IChangeNotificationListener>
    {
        event EventHandler<ChangeNotificationEventArgs> ChangeNotification;
        Guid SessionId { get; }
    }
}
