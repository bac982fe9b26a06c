/*
 * Archives rolled log files for one service's folder, which is LogFolder joined with the service
 * name. ScanForLogs has a worker find unrecorded timestamped files there and archive them.
 * Rolled-file events arrive from a static event. Until StartLogListener is called, they are only
 * cached. After that call, the cache is replayed and each new event is archived at once, until
 * StopLogListener switches back to caching. One lock guards both the cache and the listener flag.
 */
namespace Repository.Synchronization.Logs
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    using Core.Synchronization;
    using Core.Util;

    using Garvovex.Sense.Common.Ioc;
    using Garvovex.Sense.ExtendedFramework.Extensions;
    using Garvovex.Sense.IO;
    using Garvovex.Sense.Logging;
    using Garvovex.Sense.Logging.Wrappers;

    using Garvovex.Sense.Common.Logging;

    using Garvovex.Sense.Communication.Communication;

    #endregion

    internal class RepositoryLogEntityManager : ILogEntityManager
    {
        #region Fields

        private readonly IQSLog _logger;

        private readonly IDirectorySystem _directorySystem;

        private readonly string _logFilesPath;

        private readonly IWorkScope _workScope;

        /// <summary>
        /// Filenames from events raised while the listener is off. The list doubles as the lock
        /// object for the listener flag.
        /// </summary>
        private readonly IList<string> _rolledFileEventCache;

        private bool _isLogListenerEnabled;

        #endregion
        public RepositoryLogEntityManager(
            IQSLogManager logManager,
            IDirectorySystem directorySystem,
            IWorkScope workScope,
            GarvovexSenseService service,
            IRepositoryFolderInformation repositoryFolderInformation)
        {
            _logger = logManager.GetLogger(Facility.RepositoryCoreSynchronizer, GetType());

            _directorySystem = directorySystem;
            _workScope = workScope;

            // For example, LogFolder\Engine for the Engine service. The folder is created if
            // missing, so later scans can enumerate it.
            _logFilesPath = Path.Combine(repositoryFolderInformation.LogFolder, service.ToString());
            EnsurePathExists(_logFilesPath);
            _rolledFileEventCache = new List<string>();
            // The handler is subscribed in the constructor, so events are cached from the moment
            // the object is built, before any listener start.
            RolledFileEventWrapper.FileRolled += RolledFileEventWrapper_FileRolled;
        }

        public void ScanForLogs()
        {
            // Each scan runs through the work scope, which supplies the worker. A file already
            // recorded in the database is not copied again.
            _workScope.Work<IRepositoryLogEntityManagerWorker>(worker =>
            {
                // This will convert the paths into repository logs and sync will pick them up.
                worker.CopyToArchive(worker.GetNewRolledLogFiles(_logFilesPath));
            });
        }

        public void StartLogListener()
        {
            IList<string> cachedFiles;
            // Copying and clearing the cache and setting the flag happen under one lock. An event
            // therefore either lands in this copy or is archived directly; it is never lost or
            // handled twice.
            lock (_rolledFileEventCache)
            {
                cachedFiles = new List<string>(_rolledFileEventCache);
                _rolledFileEventCache.Clear();

                // Only start listen for log files after we have put them in the cache.
                _isLogListenerEnabled = true;
            }

            // Archive the cached log files from events that occurred before the listener was started
            foreach (var cachedFile in cachedFiles)
            {
                ArchiveRolledFile(cachedFile);
            }
        }

        public void StopLogListener()
        {
            lock (_rolledFileEventCache)
            {
                _isLogListenerEnabled = false;
            }
        }

        #region Private Helper Methods

        private void EnsurePathExists(string path)
        {
            if (!_directorySystem.Exists(path))
            {
                _directorySystem.Create(path);
            }
        }

        private void RolledFileEventWrapper_FileRolled(object sender, RolledFileEventArgs rolledFileEventArgs)
        {
            lock (_rolledFileEventCache)
            {
                // Under the lock, a disabled listener adds the file to the cache and returns.
                if (!_isLogListenerEnabled)
                {
                    _rolledFileEventCache.Add(rolledFileEventArgs.Filename);
                    return;
                }
            }
            // Archiving runs outside the lock, so a slow copy does not block other event handlers
            // or StartLogListener.
            ArchiveRolledFile(rolledFileEventArgs.Filename);
        }

        private void ArchiveRolledFile(string filename)
        {
            try
            {
                // A file that no longer exists, for example one already archived and deleted by a
                // scan, is skipped.
                if (!File.Exists(filename))
                {
                    return;
                }

                _logger.Debug(() => string.Format(CultureInfo.InvariantCulture, "Log file was rolled: {0}", filename));
                // This path copies the single file straight away, without the database check that
                // ScanForLogs does. Any error is logged and not passed to the event raiser.
                _workScope.Work<ILogEntityManagerWorker>(worker => worker.CopyToArchive(filename));
            }
            // ReSharper disable once CatchAllClause
            catch (Exception ex)
            {
                _logger.Error(string.Format(CultureInfo.InvariantCulture, "Error when handling rolled log file ('{0}')", filename), ex);
            }
        }
        #endregion
    }
}
