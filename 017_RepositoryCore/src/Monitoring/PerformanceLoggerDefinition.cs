/*
 * Registers PerformanceLogger as prioritized, periodic background work, with its enabled flag and
 * interval read from the node's application configuration.
 */
using Garvovex.Sense.Common.Configuration;
using Repository.Core.BackgroundWork;

namespace Repository.Core.Monitoring
{
    public class PerformanceLoggerDefinition : BackgroundWorkDefinition
    {
        public PerformanceLoggerDefinition(PerformanceLogger work, INodeConfig nodeConfiguration)
        {
            Enabled = nodeConfiguration.AppConfig.PerformanceLoggerEnabled;
            Priority = BackgroundWorkPriority.Prioritized;
            Schedule = BackgroundWorkSchedule.Periodic(nodeConfiguration.AppConfig.PerformanceLoggerInterval);
            Work = work;
        }
    }
}
