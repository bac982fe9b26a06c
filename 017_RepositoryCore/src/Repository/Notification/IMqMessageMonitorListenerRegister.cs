/*
 * Stores message-added handlers with their parameters, removes them by handler, and returns the
 * handlers that match a target and topic pair.
 */
using System;
using System.Collections.Generic;

namespace Repository.Core.Repository.Notification
{
    public interface IMqMessageMonitorListenerRegister
    {
        void Register(EventHandler<MqMessageAddedEventArgs> eventHandler, params MqMessageMonitor.Parameters[] parameters);
        void UnRegister(EventHandler<MqMessageAddedEventArgs> eventHandler);
        List<EventHandler<MqMessageAddedEventArgs>> GetEventHandlers(string target, string topic);
    }
}
