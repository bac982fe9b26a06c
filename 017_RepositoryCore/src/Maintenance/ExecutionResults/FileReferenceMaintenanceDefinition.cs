/*
 * Schedules the injected FileReferenceMaintenance work to run periodically at background priority,
 * enabled and spaced by the ExecutionResultMaintenanceEnabled and
 * ExecutionResultMaintenanceInterval settings.
 */
using Repository.Core.BackgroundWork;

// ReSharper disable once CheckNamespace
namespace Repository.Core.Maintenance.ExecutionResults
{
    public class FileReferenceMaintenanceDefinition : BackgroundWorkDefinition
    {
        public FileReferenceMaintenanceDefinition(INodeConfig nodeConfiguration, FileReferenceMaintenance work)
        {
            Enabled = nodeConfiguration.AppConfig.ExecutionResultMaintenanceEnabled;
            Priority = BackgroundWorkPriority.Background;
            Schedule = BackgroundWorkSchedule.Periodic(nodeConfiguration.AppConfig.ExecutionResultMaintenanceInterval);
            Work = work;
        }
    }
}
