/*
 * Starts and stops log collection using the same start steps as Synchronizer, but with no sync
 * trigger. Enable runs its work on a pool thread in a fixed order: a one-off scan of the Engine
 * and Repository log folders, then the Repository rolled-file listener, then a 10-minute interval
 * archiver. Only after all of these does it set the flag. Disable changes only the flag and the
 * interval archiver. Both entity managers come from a provider keyed by service.
 */
namespace Repository.Synchronization
{
    using Garvovex.Sense.ExtendedFramework.Extensions;

    #region Using Directives

    using System;
    using System.Threading.Tasks;

    using Garvovex.Sense.Communication.Communication;

    using Garvovex.Sense.Common.Logging;

    using Core.Synchronization;

    using Garvovex.Sense.Logging;

    using Repository.Synchronization.Logs;

    #endregion

    /// <summary>
    /// Log Synchronizer
    /// </summary>
    internal class LogSynchronizer : ILogSynchronizer
    {
        #region Fields

        private readonly IQSLog _logger;

        private readonly ILogEntityManager _repositoryLogEntityManager;

        private readonly ILogEntityManager _engineLogEntityManager;

        private readonly IIntervalLogArchiver _intervalLogArchiver;

        #endregion

        #region Constructor

        public LogSynchronizer(
            IQSLogManager logManager,
            Func<GarvovexSenseService, ILogEntityManager> logEntityManagerProvider,
            IIntervalLogArchiver intervalLogArchiver)
        {
            // Stays false until every step of the background start sequence in Enable has
            // finished.
            IsEnabled = false;
            _logger = logManager.GetLogger(Facility.RepositoryCoreSynchronizer, GetType());

            _repositoryLogEntityManager = logEntityManagerProvider(GarvovexSenseService.Repository);
            _engineLogEntityManager = logEntityManagerProvider(GarvovexSenseService.Engine);
            _intervalLogArchiver = intervalLogArchiver;
        }

        #endregion

        #region Properties

        public bool IsEnabled { get; private set; }

        #endregion

        #region PublicMethods

        public void Enable()
        {
            if (IsEnabled)
            {
                throw new InvalidOperationException("LogSynchronizer cannot be enabled when it is already enabled");
            }

            // The scan runs before the listener starts. Rolled-file events raised during the scan
            // are cached by the Repository manager and archived when StartLogListener replays the
            // cache.
            Task.Run(() =>
            {
                _logger.Info("Collecting rolled logs");
                _engineLogEntityManager.ScanForLogs();
                _repositoryLogEntityManager.ScanForLogs();
                _logger.Info("Log collection done. Setting up listener for future rolled logs");
                _repositoryLogEntityManager.StartLogListener();

                _logger.Info("Starting log synchronizer..");

                _intervalLogArchiver.Start(TimeSpan.FromMinutes(10));

                // This line is reached only if no earlier step threw. If one did, the Catch
                // handler logs the exception and the flag stays false.
                IsEnabled = true;
            })
            .Catch<Exception>(ex => _logger.Error("Failed to enable log synchronization", ex))
            .FailOnFaulted();
        }

        public void Disable()
        {
            if (!IsEnabled)
            {
                throw new InvalidOperationException("LogSynchronizer needs to be enabled in order to be disabled");
            }

            IsEnabled = false;
            _intervalLogArchiver.Stop();
        }

        #endregion
    }
}
