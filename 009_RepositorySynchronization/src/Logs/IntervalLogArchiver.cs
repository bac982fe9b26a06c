/*
 * Runs a log archive scan at a fixed interval. Start sets the trigger's interval, registers the
 * scan and enables it. Stop only disables it. On each tick the provider is asked for the entity
 * manager of every service, and each manager scans for new rolled logs.
 */
namespace Repository.Synchronization.Logs
{
    #region Using Directives

    using System;
    using System.Threading;

    using Garvovex.Sense.Communication.Communication;

    using Garvovex.Sense.Common.Logging;
    using Garvovex.Sense.Common.Triggers;

    using Garvovex.Sense.Logging;

    #endregion

    public class IntervalLogArchiver : IIntervalLogArchiver
    {
        private readonly Func<GarvovexSenseService, ILogEntityManager> _logEntityManagerProvider;
        private readonly IntervalTrigger _scanIntervalTrigger;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public IntervalLogArchiver(Func<GarvovexSenseService, ILogEntityManager> logEntityManagerProvider, IQSLogManager logManager)
        {
            _logEntityManagerProvider = logEntityManagerProvider;
            // The trigger is created disabled, so nothing fires before Start has supplied an
            // interval and an action.
            _scanIntervalTrigger = new IntervalTrigger(CancellationToken.None, logManager) { Enabled = false };
        }

        public void Start(TimeSpan interval)
        {
            _scanIntervalTrigger.Interval = interval;
            _scanIntervalTrigger.RegisterAction(ScanForLogsToArchive);
            _scanIntervalTrigger.Enabled = true;
        }

        public void Stop()
        {
            // The interval and the registered action stay on the trigger; only firing is switched
            // off.
            _scanIntervalTrigger.Enabled = false;
        }

        private void ScanForLogsToArchive()
        {
            // Scans every GarvovexSenseService value, not just Repository and Engine.
            foreach (GarvovexSenseService service in Enum.GetValues(typeof(GarvovexSenseService)))
            {
                // The provider is called on every tick, once per service value, and its result is
                // not cached.
                _logEntityManagerProvider(service).ScanForLogs();
            }
        }
    }
}
