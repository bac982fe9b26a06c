/*
 * Declares a heartbeat manager contract exposing only Start and Stop.
 */
namespace Repository.Core.Status
{
    public interface IHeartbeatManager
    {
        void Start();
        void Stop();
    }
}
