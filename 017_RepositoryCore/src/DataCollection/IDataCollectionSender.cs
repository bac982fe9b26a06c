
/*
 * Marks a data collection sender as background work, adding no members.
 */
using Repository.Core.BackgroundWork;

namespace Repository.Core.DataCollection
{
    public interface IDataCollectionSender : IBackgroundWork
    {
    }
}
