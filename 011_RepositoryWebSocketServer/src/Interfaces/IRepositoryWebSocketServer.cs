/*
 * Starts the websocket server on a port and stops it.
 */
namespace Repository.WebSocketServer.Interfaces
{
    public interface IRepositoryWebSocketServer
    {
        void Start(int port, bool dualMode);
        void Stop();
    }
}
