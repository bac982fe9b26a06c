/*
 * Registers LicenseServiceRefresher as prioritized periodic background work that repeats every 10
 * minutes, with TimeSpan.Zero as the first schedule argument.
 */
using Repository.Core.BackgroundWork;
using System;

namespace Repository.Core.Licensing
{
    public class LicenseServiceRefresherDefinition : BackgroundWorkDefinition
    {
        public LicenseServiceRefresherDefinition(LicenseServiceRefresher work)
        {
            Priority = BackgroundWorkPriority.Prioritized;
            Schedule = BackgroundWorkSchedule.Periodic(TimeSpan.Zero, TimeSpan.FromMinutes(10));
            Work = work;
        }
    }
}
