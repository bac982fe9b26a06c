/*
 * Contract with one member that refreshes the MQ change-notification listeners.
 */
namespace Repository.Core.Repository.Notification
{
    public interface IMqChangeNotificationManager
    {
        void RefreshListenersAsync();
    }
}
