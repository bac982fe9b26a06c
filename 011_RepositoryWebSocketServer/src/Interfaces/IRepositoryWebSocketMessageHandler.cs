/*
 * Per-message handler contract: once activated with a session id, notifier and call context, it
 * turns an incoming message into a reply string asynchronously.
 */
using System;
using System.Threading.Tasks;
using Garvovex.Sense.Common.Communication.REST.Server;

namespace Repository.WebSocketServer.Interfaces
{
    public interface IRepositoryWebSocketMessageHandler : IDisposable
    {
        Guid SessionId { get; }
        Task<string> ProcessMessageAsync(string messageToProcess);
        void ActivateForSession(Guid sessionId, IRepositoryWebSocketSessionNotifier repositoryWebSocketSessionNotifier, ICallContext callContext);
    }
}
