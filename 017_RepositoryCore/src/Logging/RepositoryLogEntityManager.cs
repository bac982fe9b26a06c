/*
 * Passes rolled log files of one service to a worker that archives them. Rolled-file events that
 * arrive before StartLogListener or after StopLogListener are queued in a list guarded by its own
 * lock. StartLogListener drains that queue and switches to archiving each event directly.
 * ScanForLogs instead searches the service's log folder for rolled files not yet stored in the
 * repository.
 */
namespace Repository.Core.Logging
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    using Garvovex.Sense.Common.Ioc;
    using Garvovex.Sense.Common.Logging;
    using Garvovex.Sense.Communication.Communication;
    using Garvovex.Sense.IO;
    using Garvovex.Sense.Logging;
    using Garvovex.Sense.Logging.Wrappers;

    using global::Repository.Core.Util;

    internal class RepositoryLogEntityManager : ILogEntityManager
    {
        private readonly IQSLog _logger;

        private readonly IDirectorySystem _directorySystem;

        private readonly string _logFilesPath;

        private readonly IWorkScope _workScope;

        /// <summary>
        /// Holds file names from events received while listening is off; it is also the lock object
        /// for _isLogListenerEnabled.
        /// </summary>
        private readonly IList<string> _rolledFileEventCache;

        private bool _isLogListenerEnabled;

        public RepositoryLogEntityManager(
            IQSLogManager logManager,
            IDirectorySystem directorySystem,
            IWorkScope workScope,
            GarvovexSenseService service,
            IRepositoryFolderInformation repositoryFolderInformation)
        {
            _logger = logManager.GetLogger(Facility.LogEntityListener, GetType());
            _directorySystem = directorySystem;
            _workScope = workScope;

            // Each service logs into its own subfolder of the log folder, which is created here if
            // missing.
            _logFilesPath = Path.Combine(repositoryFolderInformation.LogFolder, service.ToString());
            EnsurePathExists(_logFilesPath);

            _rolledFileEventCache = new List<string>();
            // The event is static, so this instance receives rolled-file events from construction
            // on, before any listener is started.
            RolledFileEventWrapper.FileRolled += RolledFileEventWrapper_FileRolled;
        }

        public void ScanForLogs()
        {
            // Finding and copying run in one worker call, so the files found are archived in the
            // same unit of work.
            _workScope.Work<IRepositoryLogEntityManagerWorker>(
                worker => worker.CopyToArchive(worker.GetNewRolledLogFiles(_logFilesPath)));
        }

        public void StartLogListener()
        {
            IList<string> cachedItems;
            lock (_rolledFileEventCache)
            {
                // Copying and clearing the queue and setting the flag in one locked step means
                // each queued name is archived once and later events go straight to archiving; the
                // copies are archived outside the lock.
                cachedItems = new List<string>(_rolledFileEventCache);
                _rolledFileEventCache.Clear();
                _isLogListenerEnabled = true;
            }

            foreach (var entry in cachedItems)
            {
                ArchiveRolledFile(entry);
            }
        }

        public void StopLogListener()
        {
            lock (_rolledFileEventCache)
            {
                _isLogListenerEnabled = false;
            }
        }

        private void EnsurePathExists(string path)
        {
            if (!_directorySystem.Exists(path))
            {
                _directorySystem.Create(path);
            }
        }

        private void RolledFileEventWrapper_FileRolled(
            object sender,
            RolledFileEventArgs rolledFileEventArgs)
        {
            lock (_rolledFileEventCache)
            {
                // Only the flag check and enqueue are locked; archiving runs outside the lock so a
                // slow copy does not hold up other events.
                if (!_isLogListenerEnabled)
                {
                    _rolledFileEventCache.Add(rolledFileEventArgs.Filename);
                    return;
                }
            }

            ArchiveRolledFile(rolledFileEventArgs.Filename);
        }

        private void ArchiveRolledFile(string filename)
        {
            try
            {
                // A rolled file that no longer exists is skipped without an error. Exceptions from
                // the worker are logged and not rethrown, so they do not reach the code that
                // raised the event.
                if (System.IO.File.Exists(filename))
                {
                    _logger.Debug(() => string.Format(CultureInfo.InvariantCulture, "Log file was rolled: {0}", filename));
                    _workScope.Work<ILogEntityManagerWorker>(worker => worker.CopyToArchive(filename));
                }
            }
            catch (Exception e)
            {
                _logger.Error(string.Format(CultureInfo.InvariantCulture, "Error when handling rolled log file ('{0}')", filename), e);
            }
        }
    }
}
