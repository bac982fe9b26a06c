/*
 * Schedules MqChangeNotificationRegistrationMaintenance as periodic, background-priority work,
 * with its on/off switch taken from app config and its interval from node configuration.
 */
using Repository.Core.BackgroundWork;

namespace Repository.Core.Repository.Notification
{
    public class MqChangeNotificationRegistrationMaintenanceDefinition : BackgroundWorkDefinition
    {
        public MqChangeNotificationRegistrationMaintenanceDefinition(INodeConfig nodeConfiguration, MqChangeNotificationRegistrationMaintenance work)
        {
            Enabled = nodeConfiguration.AppConfig.MqChangeNotificationRegistrationMaintenanceEnabled;
            Priority = BackgroundWorkPriority.Background;
            Schedule = BackgroundWorkSchedule.Periodic(nodeConfiguration.MqChangeNotificationRegistrationMaintenanceInterval);
            Work = work;
        }
    }
}
