/*
 * Runs data collection setup through a single Run call.
 */
namespace Repository.Core.DataCollection
{
    public interface IDataCollectionSetup
    {
        void Run();
    }
}
