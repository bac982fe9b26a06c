/*
 * Schedules the by-date deleted-entity-log cleanup. Its enabled flag, start time and interval all
 * come from the node's app configuration, it runs at background priority, and its runs are placed
 * relative to the clock through the date-time provider.
 */
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Configuration;

using Repository.Core.BackgroundWork;
using Repository.Core.Util;
using Repository.Domain.Model;

namespace Repository.Core.Maintenance.DeletedEntityLog;

internal class DeletedEntityLogMaintenanceByDateDefinition
        : BackgroundWorkDefinition
{
    public DeletedEntityLogMaintenanceByDateDefinition(
        DeletedEntityLogMaintenanceByDate work,
        IDateTimeProvider dateTimeProvider,
        INodeConfig nodeConfiguration
        )
    {
        Enabled = nodeConfiguration.AppConfig.DeletedEntityLogMaintenanceByDateEnabled;
        Priority = BackgroundWorkPriority.Background;
        // The configured start time anchors the schedule to the clock, and the interval sets the
        // spacing between runs after it.
        Schedule =
            BackgroundWorkSchedule.RelativeToClock(dateTimeProvider,
                nodeConfiguration.AppConfig.DeletedEntityLogMaintenanceByDateStartAt,
                nodeConfiguration.AppConfig.DeletedEntityLogMaintenanceByDateInterval);
        Work = work;
    }
}
