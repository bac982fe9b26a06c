/*
 * Registers SelectionMaintenance as periodic background work at background priority, switched on
 * and spaced by the node's SelectionMaintenanceEnabled and SelectionMaintenanceInterval settings.
 */
using Repository.Core.BackgroundWork;

// ReSharper disable once CheckNamespace
namespace Repository.Core.Maintenance.Selection
{
    public class SelectionMaintenanceDefinition : BackgroundWorkDefinition
    {
        public SelectionMaintenanceDefinition(SelectionMaintenance work, INodeConfig nodeConfiguration)
        {
            Enabled = nodeConfiguration.AppConfig.SelectionMaintenanceEnabled;
            Schedule = BackgroundWorkSchedule.Periodic(nodeConfiguration.AppConfig.SelectionMaintenanceInterval);
            Priority = BackgroundWorkPriority.Background;
            Work = work;
        }
    }
}
