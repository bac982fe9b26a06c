/*
 * Registers HeartbeatMonitor as prioritised periodic background work that starts with no delay and
 * repeats at the configured heartbeat monitoring interval.
 */
using Repository.Core.BackgroundWork;

namespace Repository.Core.Status
{
    public class HeartbeatMonitorDefinition : BackgroundWorkDefinition
    {
        public HeartbeatMonitorDefinition(INodeConfig nodeConfig, HeartbeatMonitor work)
        {
            Priority = BackgroundWorkPriority.Prioritized;
            Schedule = BackgroundWorkSchedule.Periodic(System.TimeSpan.Zero, nodeConfig.AppConfig.HeartbeatMonitoringInterval);
            Work = work;
        }
    }
}
