using System;
using Repository.WebSocketServer.Interfaces;

namespace Repository.WebSocketServer
{
    /// <summary>
    /// The websocket endpoint on a raw TCP listener, used where .NET websockets are not enabled.
    /// </summary>
    public interface IOldRepositoryWebSocketServer : IRepositoryWebSocketServer
    {
        TimeSpan SessionTimeout { get; set; }
    }
}
