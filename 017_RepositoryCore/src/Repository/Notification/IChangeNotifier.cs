/*
 * Registry of change-notification listeners: Register returns a handle Guid, Unregister takes that
 * handle and returns a bool, and lookups go by handle, by client ID or by listener type.
 */
using System;
using System.Collections.Generic;

namespace Repository.Core.Repository.Notification
{
    public interface IChangeNotifier
    {
        Guid Register(IChangeNotificationListener changeNotificationListener, string conditionFilter = null);
        bool Unregister(Guid handle);
        IChangeNotificationListener GetListener<TListener>(Guid handle) where TListener : IChangeNotificationListener;
        List<ICallbackChangeNotificationListener> GetListeners(Guid clientId);
        List<TListener> GetListeners<TListener>() where TListener : IChangeNotificationListener;
    }
}
