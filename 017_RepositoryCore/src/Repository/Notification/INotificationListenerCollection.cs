/*
 * Holds change-notification listeners: TryAdd hands back a handle Guid and a success flag, Remove
 * takes that handle, and listeners can be fetched by handle, client ID, entity type, type name or
 * listener type.
 */
using System;
using System.Collections.Generic;

namespace Repository.Core.Repository.Notification
{
    public interface INotificationListenerCollection
    {
        /// <summary>
        /// Exposed as a HashSet, so each type appears at most once and callers holding it can
        /// change it directly.
        /// </summary>
        HashSet<Type> Types { get; }

        bool TryAdd(IChangeNotificationListener listener, out Guid handle);
        void Remove(Guid handle);
        IChangeNotificationListener GetListener<TListener>(Guid handle) where TListener : IChangeNotificationListener;
        List<ICallbackChangeNotificationListener> GetListeners(Guid clientId);
        List<IChangeNotificationListener> GetListeners(Type type);
        List<IChangeNotificationListener> GetListeners(string typeName);
        List<TListener> GetListeners<TListener>() where TListener : IChangeNotificationListener;
        Type GetListenerEntityType(Guid handle);
    }
}
