/*
 * Registers the deleted entity log maintenance as background-priority work, enabled by
 * configuration. It runs on a clock-relative schedule that begins at the configured start point
 * and repeats at the configured interval.
 */
using Garvovex.Sense.Common;
using Repository.Core.BackgroundWork;

namespace Repository.Core.Maintenance.DeletedEntityLog
{
    internal class DeletedEntityLogMaintenanceDefinition : BackgroundWorkDefinition
    {
        public DeletedEntityLogMaintenanceDefinition(DeletedEntityLogMaintenance work, IDateTimeProvider dateTimeProvider, INodeConfig
            nodeConfiguration)
        {
            Enabled = nodeConfiguration.AppConfig.DeletedEntityLogMaintenanceEnabled;

            Priority = BackgroundWorkPriority.Background;

            Schedule = BackgroundWorkSchedule.RelativeToClock(
                dateTimeProvider,
                nodeConfiguration.AppConfig.DeletedEntityLogMaintenanceStartAt,
                nodeConfiguration.AppConfig.DeletedEntityLogMaintenanceInterval
            );

            Work = work;
        }
    }
}
