/*
 * Contract for one websocket session: begun with an id, closed with a reason, and raising
 * SessionClosed so its owner can release it.
 */
using System;
using Repository.WebSocketServer.EventArgs;

namespace Repository.WebSocketServer.Interfaces
{
    public interface IRepositoryWebSocketSession
    {
        Guid SessionId { get; }
        event EventHandler<SessionClosedEventArgs> SessionClosed;
        void SessionEstablished(Guid sessionId);
        void CloseSession(string reason);
        void Dispose();
    }
}
