/*
 * Declares a status poller contract controlled only through Start and Stop.
 */
namespace Repository.Core.Status
{
    public interface IServiceStatusPoller
    {
        void Start();

        void Stop();
    }
}
