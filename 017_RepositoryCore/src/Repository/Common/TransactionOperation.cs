/*
 * Seven operations; Insert is 0 and the default, and CleanRef is last.
 */
namespace Repository.Core.Repository.Common
{
    public enum TransactionOperation
    {
        Insert,
        BatchInsert,
        Update,
        BatchUpdate,
        Delete,
        BatchDelete,
        CleanRef
    }
}
