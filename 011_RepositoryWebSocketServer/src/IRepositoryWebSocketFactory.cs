/*
 * Contract for wiring an HTTP listener to accept websockets, reporting connections through a
 * callback with a Guid and a socket context.
 */
using System;
using System.Threading.Tasks;
using Garvovex.Sense.Common.Communication.Server;

namespace Repository.WebSocketServer
{
    public interface IRepositoryWebSocketFactory
    {
        Task SetupListenerToAcceptWebSocketAsync(IHttpListenerWrapper listener, Action<Guid, IWebSocketContextFacade> onConnect);
    }
}
