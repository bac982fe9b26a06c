/*
 * Listener variant tied to a client ID and a start time; IChangeNotifier.GetListeners returns this
 * type when asked per client ID.
 */
using System;

namespace Repository.Core.Repository.Notification
{
    public interface ICallbackChangeNotificationListener : IChangeNotificationListener, IEquatable<IChangeNotificationListener>
    {
        Guid ClientId { get; }
        DateTime StartTime { get; }
    }
}
