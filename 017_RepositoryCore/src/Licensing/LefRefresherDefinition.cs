/*
 * Registers LefRefresher as prioritized periodic background work that repeats every 24 hours, with
 * TimeSpan.Zero as the first schedule argument.
 */
using Repository.Core.BackgroundWork;
using System;

namespace Repository.Core.Licensing
{
    public class LefRefresherDefinition : BackgroundWorkDefinition
    {
        public LefRefresherDefinition(LefRefresher work)
        {
            Priority = BackgroundWorkPriority.Prioritized;
            Schedule = BackgroundWorkSchedule.Periodic(TimeSpan.Zero, TimeSpan.FromHours(24));
            Work = work;
        }
    }
}
