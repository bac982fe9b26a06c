/*
 * Registers RepositoryServiceStartedReporter as prioritised background work that is scheduled to
 * run a single time.
 */
using Repository.Core.BackgroundWork;

namespace Repository.Core.Status
{
    public class RepositoryServiceStartedReporterDefinition : BackgroundWorkDefinition
    {
        public RepositoryServiceStartedReporterDefinition(RepositoryServiceStartedReporter work)
        {
            Priority = BackgroundWorkPriority.Prioritized;
            Schedule = BackgroundWorkSchedule.RunOnce();
            Work = work;
        }
    }
}
