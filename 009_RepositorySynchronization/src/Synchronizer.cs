/*
 * Controls the sync trigger together with log collection. Enable runs on a pool thread: it scans
 * the Engine and Repository logs, starts the Repository rolled-file listener and a 10-minute
 * interval archiver, sets the enabled flag, and then starts sync. The trigger runs only while
 * IsEnabled is true and IsPaused is false. StartSync checks both flags, so Enable, Resume and
 * Reset can all call it. Disable and Pause switch the trigger off; Pause and Resume leave log
 * collection running.
 */
namespace Repository.Synchronization
{
    #region Using Directives

    using System;
    using System.Threading.Tasks;

    using Garvovex.Sense.Communication.Communication;

    using Garvovex.Sense.Common.Logging;
    using Garvovex.Sense.Common.Triggers;

    using Core.Synchronization;

    using Garvovex.Sense.ExtendedFramework.Extensions;
    using Garvovex.Sense.Logging;

    using Repository.Synchronization.Logs;

    #endregion

    /// <summary>
    /// Synchronizer
    /// </summary>
    internal class Synchronizer : ISynchronizer
    {
        #region Fields

        private readonly IQSLog _logger;

        private readonly ITrigger _syncTrigger;

        private readonly ILogEntityManager _repositoryLogEntityManager;

        private readonly ILogEntityManager _engineLogEntityManager;

        private readonly IIntervalLogArchiver _intervalLogArchiver;

        #endregion

        #region Constructor

        public Synchronizer(
            ITrigger syncTrigger, 
            IQSLogManager logManager,
            Func<GarvovexSenseService, ILogEntityManager> logEntityManagerProvider,
            IIntervalLogArchiver intervalLogArchiver)
        {
            IsEnabled = false;
            IsPaused = false;

            _syncTrigger = syncTrigger;
            _logger = logManager.GetLogger(Facility.RepositoryCoreSynchronizer, GetType());

            _repositoryLogEntityManager = logEntityManagerProvider(GarvovexSenseService.Repository);
            _engineLogEntityManager = logEntityManagerProvider(GarvovexSenseService.Engine);
            _intervalLogArchiver = intervalLogArchiver;

            // The trigger starts off, so no sync runs before Enable has finished its start
            // sequence.
            _syncTrigger.Enabled = false;
        }

        #endregion

        #region Events

        /// <summary>
        /// Notify when first mark is sent
        /// </summary>
        public event EventHandler MinimumRequirementsMarkReceived;

        /// <summary>
        /// Indicated a Message to disable Node is sent 
        /// </summary>
        public event EventHandler NodeDisabled;
        #endregion


        #region Properties

        /// <summary>
        ///     Gets a value indicating whether the synchronizer is enabled
        /// </summary>
        public bool IsEnabled { get; private set; }

        /// <summary>
        ///     Returns true if the synchronization is paused; false otherwise
        /// </summary>
        public bool IsPaused { get; private set; }

        #endregion

        #region PublicMethods

        public void RaiseMinimumRequirementsMarkReceivedEvent()
        {
            // The null-conditional call makes raising safe when there are no subscribers. The
            // Raise methods exist so other components can fire these events on the synchronizer's
            // behalf.
            MinimumRequirementsMarkReceived?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseNodeDisabledEvent()
        {
            NodeDisabled?.Invoke(this, EventArgs.Empty);
        }

        public void Enable()
        {
            if (IsEnabled)
            {
                throw new InvalidOperationException("Synchronizer cannot be enabled when it is already enabled");
            }

            // Runs the start sequence off the caller's thread. If a step throws, the exception is
            // logged, IsEnabled stays false and the trigger stays off.
            Task.Run(() =>
            {
                _logger.Info("Collecting rolled logs");
                _engineLogEntityManager.ScanForLogs();
                _repositoryLogEntityManager.ScanForLogs();
                _logger.Info("Log collection done. Setting up listener for future rolled logs");
                _repositoryLogEntityManager.StartLogListener();

                _logger.Info("Starting Synchronizer..");
                _intervalLogArchiver.Start(TimeSpan.FromMinutes(10));

                // The flag must be set before StartSync, because StartSync returns early while it
                // is false.
                IsEnabled = true;
                StartSync();
            })
            .Catch<Exception>(ex => _logger.Error("Failed to enable synchronization", ex))
            .FailOnFaulted();
        }

        public void Disable()
        {
            if (!IsEnabled)
            {
                throw new InvalidOperationException("Synchronizer needs to be enabled in order to be disabled");
            }

            // Clearing the flag first keeps a concurrent Resume or Reset from switching the
            // trigger back on.
            IsEnabled = false;
            StopSync();
            _intervalLogArchiver.Stop();
        }

        /// <summary>
        ///     Pauses the synchronization if it is running
        /// </summary>
        public void Pause()
        {
            // Pause may be called while the synchronizer is disabled. The flag then stops a later
            // Enable from starting the trigger until Resume is called.
            if (IsPaused)
            {
                return;
            }

            IsPaused = true;
            StopSync();

            _logger.Info("Client paused");
        }

        /// <summary>
        ///     Resumes the synchronization if it paused
        /// </summary>
        public void Resume()
        {
            if (!IsPaused)
            {
                return;

            }

            _logger.Info("Client resumed");
            IsPaused = false;
            // A resume while disabled only clears the pause; the trigger is started later by
            // Enable.
            if (IsEnabled)
                StartSync();
        }

        public void Reset(ResetReason reason)
        {
            _logger.Info("Orchestrating transaction log reset, reason: " + reason);

            // The stop is synchronous and the restart runs on a new task. StartSync's guard means
            // a paused or disabled synchronizer stays off after a reset.
            StopSync();
            Task.Factory.StartNew(StartSync).IgnoreException().FailOnFaulted();
        }

        private void StartSync()
        {
            if (IsPaused || !IsEnabled)
            {
                return;
            }

            _logger.Info("Executing..");
            _syncTrigger.Enabled = true;
        }

        private void StopSync()
        {
            _syncTrigger.Enabled = false;
        }


        #endregion
    }
}
