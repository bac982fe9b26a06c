/*
 * Names four app sync states: never synced, ongoing, success and fail.
 */
namespace Repository.Domain.Model
{
    public enum SyncAppStatusEnum
    {
        NeverSynced,
        Ongoing,
        Success,
        Fail
    }
}
