/*
 * Declares Start and Stop for a cloud sync manager.
 */
namespace Repository.Core.Cloud
{
    public interface ITriggerCloudSyncManager
    {
        void Start();
        void Stop();
    }
}
