/*
 * Registers ExecutionResultDetailsMaintenance as background work with a configured enabled flag.
 * It runs at background priority on a periodic schedule that uses the configured interval, without
 * a start time tied to the clock.
 */
using Garvovex.Sense.Common.Configuration;

using Repository.Core.BackgroundWork;

namespace Repository.Core.Maintenance.ExecutionResults;
public class ExecutionResultDetailsMaintenanceDefinition
    : BackgroundWorkDefinition
{
    public ExecutionResultDetailsMaintenanceDefinition(
        INodeConfig nodeConfiguration,
        ExecutionResultDetailsMaintenance work
    )
    {
        Enabled = nodeConfiguration.AppConfig.ExecutionResultMaintenanceEnabled;
        Priority = BackgroundWorkPriority.Background;
        Schedule = BackgroundWorkSchedule.Periodic(nodeConfiguration.AppConfig.ExecutionResultMaintenanceInterval);
        Work = work;
    }
}
