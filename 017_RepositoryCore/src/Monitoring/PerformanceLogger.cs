/*
 * Background work that writes one snapshot of all repository performance counters to the
 * performance log on each run. If reading a counter value fails, it logs the failure to the
 * general log instead.
 */
using JetBrains.Annotations;

using Garvovex.Sense.Logging;
using Repository.Core.BackgroundWork;
using Repository.Core.Exceptions;

namespace Repository.Core.Monitoring
{
    [UsedImplicitly]
    public class PerformanceLogger : BackgroundWorkBase
    {
        public PerformanceLogger(IQSLogManager logManager, IPerformanceInfo performanceInfo) : base("Performance Logger")
        {
            _performanceInfo = performanceInfo;
            // Two loggers are used: snapshots go to the Performance facility and failures go to
            // the Unknown facility.
            _performanceLog = logManager.GetLogger(Facility.Performance, GetType());
            _systemLog = logManager.GetLogger(Facility.Unknown, GetType());
        }

        protected internal override void PerformExecution()
        {
            try
            {
                _performanceLog.Info(new PerformanceLogData(_performanceInfo), "Repository performance counters");
            }
            catch (PerformanceValueException e)
            {
                _systemLog.Error("Failed to log performance data", e);
            }

            // The run counts as complete even when the snapshot could not be logged.
            IsComplete = true;
        }

        private readonly IPerformanceInfo _performanceInfo;
        private readonly IQSLog _performanceLog;
        private readonly IQSLog _systemLog;
    }
}
