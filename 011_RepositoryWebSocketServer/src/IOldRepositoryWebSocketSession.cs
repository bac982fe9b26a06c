using System;
using Repository.WebSocketServer.Interfaces;

namespace Repository.WebSocketServer
{
    /// <summary>
    /// One client connection of the old websocket server.
    /// </summary>
    public interface IOldRepositoryWebSocketSession : IRepositoryWebSocketSession, IDisposable
    {
    }
}
