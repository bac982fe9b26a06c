/*
 * Registers HeartbeatUpdater as prioritised periodic background work that starts with no delay and
 * repeats at the configured heartbeat update interval.
 */
using Repository.Core.BackgroundWork;

namespace Repository.Core.Status
{
    public class HeartbeatUpdaterDefinition : BackgroundWorkDefinition
    {
        public HeartbeatUpdaterDefinition(INodeConfig nodeConfiguration, HeartbeatUpdater work)
        {
            Priority = BackgroundWorkPriority.Prioritized;
            Schedule = BackgroundWorkSchedule.Periodic(System.TimeSpan.Zero, nodeConfiguration.AppConfig.HeartbeatUpdateInterval);
            Work = work;
        }
    }
}
