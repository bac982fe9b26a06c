/*
 * Two data sources, EntityCache (0, the default) and EntityFrameWork (1).
 */
namespace Repository.Core.Repository.Common
{
    public enum TransactionDataSource
    {
        EntityCache,
        EntityFrameWork
    }
}
