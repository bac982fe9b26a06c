/*
 * Schedules the size-based deleted-entity-log cleanup. Its enabled flag, start time and interval
 * come from the node's app configuration. It runs at background priority, and its runs are placed
 * relative to the clock through the date-time provider.
 */
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Configuration;

using Repository.Core.BackgroundWork;
using Repository.Core.Util;
using Repository.Domain.Model;

namespace Repository.Core.Maintenance.DeletedEntityLog;

internal class DeletedEntityLogMaintenanceBySizeDefinition
        : BackgroundWorkDefinition
{
    public DeletedEntityLogMaintenanceBySizeDefinition(
        DeletedEntityLogMaintenanceBySize work,
        IDateTimeProvider dateTimeProvider,
        INodeConfig nodeConfiguration
    )
    {
        Enabled = nodeConfiguration.AppConfig.DeletedEntityLogMaintenanceBySizeEnabled;
        Priority = BackgroundWorkPriority.Background;
        // Uses the BySize start time and interval, which are configured separately from the
        // by-date job.
        Schedule =
            BackgroundWorkSchedule.RelativeToClock(dateTimeProvider,
                nodeConfiguration.AppConfig.DeletedEntityLogMaintenanceBySizeStartAt,
                nodeConfiguration.AppConfig.DeletedEntityLogMaintenanceBySizeInterval);
        Work = work;
    }
}
