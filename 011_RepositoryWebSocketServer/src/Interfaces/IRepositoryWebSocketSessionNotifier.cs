/*
 * Registers and unregisters change listeners by Guid handle, and raises Notification events whose
 * strings are pushed to the session's client.
 */
using System;
using ChangeType = Repository.Domain.Model.ChangeType;

namespace Repository.WebSocketServer.Interfaces
{
    public interface IRepositoryWebSocketSessionNotifier : IDisposable
    {
        event EventHandler<string> Notification;
        Guid RegisterListener(string typeName, Guid id, Guid sessionId, ChangeType changeType, string filter, string propertyName, string conditionFilter);
        bool UnregisterListener(Guid handle);
    }
}
