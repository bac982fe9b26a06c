/*
 * Registers ServiceStatusPoller as prioritised periodic work at the configured poll interval;
 * unlike the heartbeat definitions, it passes no zero initial delay.
 */
using Repository.Core.BackgroundWork;

namespace Repository.Core.Status
{
    public class ServiceStatusPollerDefinition : BackgroundWorkDefinition
    {
        public ServiceStatusPollerDefinition(INodeConfig nodeConfiguration, ServiceStatusPoller work)
        {
            Priority = BackgroundWorkPriority.Prioritized;
            Schedule = BackgroundWorkSchedule.Periodic(nodeConfiguration.AppConfig.ServiceStatusPollInterval);
            Work = work;
        }
    }
}
