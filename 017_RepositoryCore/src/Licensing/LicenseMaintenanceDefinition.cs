/*
 * Registers LicenseMaintenance as prioritized periodic background work that repeats every hour,
 * with TimeSpan.Zero as the first schedule argument.
 */
using Repository.Core.BackgroundWork;
using System;

namespace Repository.Core.Licensing
{
    public class LicenseMaintenanceDefinition : BackgroundWorkDefinition
    {
        public LicenseMaintenanceDefinition(LicenseMaintenance work)
        {
            Priority = BackgroundWorkPriority.Prioritized;
            Schedule = BackgroundWorkSchedule.Periodic(TimeSpan.Zero, TimeSpan.FromHours(1));
            Work = work;
        }
    }
}
