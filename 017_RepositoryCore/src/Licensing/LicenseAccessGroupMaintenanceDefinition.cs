/*
 * Registers the license access group maintenance work as a low-priority periodic job. Both its
 * enabled flag and its interval come from the node's application configuration.
 */
using Repository.Core.BackgroundWork;

namespace Repository.Core.Licensing
{
    internal class LicenseAccessGroupMaintenanceDefinition : BackgroundWorkDefinition
    {
        public LicenseAccessGroupMaintenanceDefinition(INodeConfig nodeConfig, LicenseAccessGroupMaintenance work)
        {
            Enabled = nodeConfig.AppConfig.LicenseAccessGroupMaintenanceEnabled;

            Priority = BackgroundWorkPriority.Background;
            Schedule = BackgroundWorkSchedule.Periodic(nodeConfig.AppConfig.LicenseAccessGroupMaintenanceInterval);
            Work = work;
        }
    }
}
