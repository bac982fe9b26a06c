
namespace Repository.Core.DataCollection
{
    public interface IDataCollectionSender
    {
    }
}
