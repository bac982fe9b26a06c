/*
 * Data collection monitor controlled by a Start and Stop pair.
 */
namespace Repository.Core.DataCollection
{
    public interface IDataCollectionOtpInMonitor
    {
        void Start();
        void Stop();
    }
}
