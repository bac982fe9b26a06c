/*
 * Names stream sync states; Waiting shares Queued's value, so the two cannot be told apart.
 */
namespace Repository.Domain.Model
{
    public enum SyncStreamStatusEnum
    {
        NeverSynced,
        Queued,
        Ongoing,
        Success,
        Fail,
        Waiting = Queued
    }
}
