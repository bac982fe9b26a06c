/*
 * Collects rolled log files. Start runs a background task that scans the engine and repository log
 * entity managers once, starts a listener on the repository manager, and then enables an interval
 * trigger. Every 10 minutes that trigger rescans through a manager obtained from the provider for
 * each GarvovexSenseService value. The trigger is built disabled in the constructor, gets its
 * interval and action in Start, and is disabled again by Stop. _isStarted gates both Start and
 * Stop, and only the background task sets it.
 */
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Triggers;
using Garvovex.Sense.Communication.Communication;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;

using System.Diagnostics.CodeAnalysis;
using System;
using System.Threading.Tasks;
using System.Threading;

namespace Repository.Core.Logging;

internal class LogCollector : ILogCollector
{
    private readonly IQSLog _logger;
    private readonly ILogEntityManager _repositoryLogEntityManager;
    private readonly ILogEntityManager _engineLogEntityManager;
    private readonly IntervalTrigger _scanIntervalTrigger;
    private readonly Func<GarvovexSenseService, ILogEntityManager> _logEntityManagerProvider;
    /// <summary>
    /// Becomes true only after the background setup in Start has completed, so a Stop made before
    /// then returns without doing anything.
    /// </summary>
    private bool _isStarted;

    public LogCollector(
        IQSLogManager logManager,
        Func<GarvovexSenseService, ILogEntityManager> logEntityManagerProvider)
    {
        _isStarted = false;
        _logEntityManagerProvider = logEntityManagerProvider;
        _logger = logManager.GetLogger(Facility.Logging, GetType());
        // GarvovexSenseService.Unknown is the manager used here for the repository's own logs.
        _repositoryLogEntityManager = logEntityManagerProvider.Invoke(GarvovexSenseService.Unknown);
        _engineLogEntityManager = logEntityManagerProvider.Invoke(GarvovexSenseService.Engine);
        _scanIntervalTrigger = GetIntervalTrigger(logManager);
    }

    [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
    private IntervalTrigger GetIntervalTrigger(IQSLogManager logManager)
    {
        // The trigger is created disabled, so no scan can run before Start has set its interval
        // and registered the scan action.
        return new IntervalTrigger(CancellationToken.None, logManager) { Enabled = false };
    }

    private void StartIntervalTrigger(TimeSpan interval)
    {
        // The interval and action are set before Enabled is switched on, so the first tick already
        // uses the 10-minute interval.
        _scanIntervalTrigger.Interval = interval;
        _ = _scanIntervalTrigger.RegisterAction(ScanForLogsToArchive);
        _scanIntervalTrigger.Enabled = true;
    }

    private void StopIntervalTrigger()
    {
        _scanIntervalTrigger.Enabled = false;
    }

    private void ScanForLogsToArchive()
    {
        // Scans every GarvovexSenseService value, including Unknown, not only the two managers held in
        // fields.
        foreach (GarvovexSenseService service in Enum.GetValues(typeof(GarvovexSenseService)))
        {
            // The provider is invoked on every tick and for every enum value.
            _logEntityManagerProvider.Invoke(service).ScanForLogs();
        }
    }

    public void Start()
    {
        if (_isStarted)
        {
            _logger.Warn("LogCollector.Enable() called when already enabled");
            return;
        }

        // The work runs on a task, so Start returns at once. Exceptions are logged through Catch
        // and are not thrown to the caller.
        Task.Run(() =>
        {
            _logger.Info("Collecting rolled logs");
            _engineLogEntityManager.ScanForLogs();
            _repositoryLogEntityManager.ScanForLogs();

            _logger.Info("Log collection done. Setting up listener for future rolled logs");
            // Only the repository manager gets a listener, and only after both initial scans have
            // finished.
            _repositoryLogEntityManager.StartLogListener();

            _logger.Info("Starting LogCollector..");
            StartIntervalTrigger(TimeSpan.FromMinutes(10));
            _isStarted = true;
        }).Catch<Exception>(ex => _logger.Error("Failed to enable LogCollector", ex))
        .FailOnFaulted();
    }

    public void Stop()
    {
        if (!_isStarted)
        {
            return;
        }
        // Only the trigger is disabled here. The registered action and the repository listener are
        // left as they are.
        _isStarted = false;
        StopIntervalTrigger();
    }
}
