/*
 * Sync status values Idle (0), ExternalFetch (1) and DBStore (2).
 */
namespace Repository.Domain.Model
{
    public enum SyncStatusEnum
    {
        Idle,
        ExternalFetch,
        DBStore,
    }
}
