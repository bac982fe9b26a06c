/*
 * Sends a system notification of one of two kinds: repository started or database reconnected.
 */
namespace Repository.Core.Repository.Notification
{
    public interface ISystemNotificationSender
    {
        void Send(SystemNotificationType systemNotificationType);
    }

    public enum SystemNotificationType
    {
        RepositoryStarted,
        DatabaseReconnected
    }
}
