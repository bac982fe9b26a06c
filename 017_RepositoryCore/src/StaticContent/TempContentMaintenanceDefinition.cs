/*
 * Registers TempContentMaintenance as periodic background work at background priority. Whether it
 * is enabled and how often it runs both come from the node's app configuration.
 */
using System;
using JetBrains.Annotations;
using Repository.Core.BackgroundWork;

namespace Repository.Core.StaticContent
{
    [UsedImplicitly]
    public class TempContentMaintenanceDefinition: BackgroundWorkDefinition
    {
        public TempContentMaintenanceDefinition(
            TempContentMaintenance work, INodeConfig nodeConfiguration)
        {
            Enabled = nodeConfiguration.AppConfig.TempContentMaintenanceEnabled;
            Priority = BackgroundWorkPriority.Background;
            Schedule = BackgroundWorkSchedule.Periodic(TimeSpan.Zero, nodeConfiguration.AppConfig.TempContentMaintenanceInterval);
            Work = work;
        }
    }
}
