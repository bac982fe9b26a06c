/*
 * Names six binary-sync notifications: queued, started, completed, cancelled, failed and chunk
 * completed.
 */
namespace Repository.Domain.Model
{
    public enum TestNotificationType
    {
        BinarySyncQueued,
        BinarySyncStarted,
        BinarySyncCompleted,
        BinarySyncCancelled,
        BinarySyncFailed,
        BinarySyncChunkCompleted,
    }
}
