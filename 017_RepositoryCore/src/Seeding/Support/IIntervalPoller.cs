
/*
 * Declares a poller that can be started, stopped and disposed.
 */
namespace Repository.Core.Seeding.Support
{
    public interface IIntervalPoller
    {
        void Dispose();
        void Start(bool startWithCallback);
        void Stop();
    }
}
