/*
 * The two actions a change-notification registration can take for an entity type.
 */
namespace Repository.Core.Repository.Notification
{
    /// <summary>
    /// Passed to IChangeMonitor.HandleChangeNotificationRegistration to switch notifications on or
    /// off for one type.
    /// </summary>
    public enum ChangeNotificationActionType
    {
        Register,
        UnRegister
    }
}
