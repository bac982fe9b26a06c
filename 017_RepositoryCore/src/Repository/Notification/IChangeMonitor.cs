/*
 * Contract for a change monitor with database-ready and reconnect events: Config prepares it,
 * registration calls switch notifications per entity type, handlers subscribe for a set of types,
 * and the Signal methods report a batch of ChangeInfo or readiness.
 */
using System;
using System.Collections.Generic;

namespace Repository.Core.Repository.Notification
{
    public interface IChangeMonitor
    {
        void Config();
        event EventHandler<EventArgs> DatabaseReady;
        event EventHandler<EventArgs> DatabaseReconnect;

        void HandleChangeNotificationRegistration(Type type, ChangeNotificationActionType actionType);
        void RegisterEntityChangedEventHandler(IEnumerable<Type> types, EventHandler<EntityChangedEventArgs> handler);
        void UnRegisterEntityChangedEventHandler(IEnumerable<Type> types, EventHandler<EntityChangedEventArgs> handler);
        void SignalEntityChanged(IEnumerable<ChangeInfo> changeInfos);
        void SignalDatabaseReady();
    }
}
