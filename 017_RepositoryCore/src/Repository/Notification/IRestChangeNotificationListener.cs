/*
 * Callback listener delivered over REST, holding the target Uri; the factory takes that address as
 * a string.
 */
using System;

namespace Repository.Core.Repository.Notification
{
    public interface IRestChangeNotificationListener : ICallbackChangeNotificationListener, IChangeNotificationListener, IEquatable<IChangeNotificationListener>
    {
        Uri Uri { get; }
    }
}
