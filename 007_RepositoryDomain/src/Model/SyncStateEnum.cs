/*
 * Sync states; Undefined is 0, then Ongoing, Succeeded and Failed.
 */
namespace Repository.Domain.Model
{
    public enum SyncStateEnum
    {
        Undefined,
        Ongoing,
        Succeeded,
        Failed
    }
}
