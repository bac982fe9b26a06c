/*
 * Contract for an MQ message monitor: Config sets it up, and message-added handlers are registered
 * with any number of MqMessageMonitor.Parameters and unregistered by handler alone.
 */
using System;

namespace Repository.Core.Repository.Notification
{
    public interface IMqMessageMonitor
    {
        void Config();

        void RegisterMqMessageAddedEventHandler(
            EventHandler<MqMessageAddedEventArgs> handler,
            params MqMessageMonitor.Parameters[] parameters);

        void UnRegisterMqMessageAddedEventHandler(EventHandler<MqMessageAddedEventArgs> handler);
    }
}
