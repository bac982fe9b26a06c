/*
 * Moves rolled log files into a per-host archive folder and records each one as a log
 * FileReference. GetNewRolledLogFiles finds timestamped files whose archive location is not yet in
 * the database. CopyToArchiveRepository then copies each file, hashes the copies, and inserts
 * their references in one transaction. It deletes the originals only when every copied file
 * received a reference. Archive locations are stored relative to the archive root, so the lookup
 * and the inserts must use the same ConvertToFileLocation form.
 */
namespace Repository.Synchronization.Logs
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Text.RegularExpressions;

    using Garvovex.Sense.ExtendedFramework.Extensions;

    using Core;
    using Core.IO;
    using Core.Repository.Common;
    using Core.Synchronization;
    using Core.Util;

    using Garvovex.Sense.IO;
    using Garvovex.Sense.Logging;

    using Repository.Domain.Model;
    using Repository.Domain.Repository.Common;

    using File = System.IO.File;
    using Path = System.IO.Path;

    #endregion

    internal class LogEntityManagerWorker : IRepositoryLogEntityManagerWorker
    {
        private readonly ISystemInformation _systemInformation;
        private readonly ISecurityAwareRepository _repository;
        private readonly IFileSystem _fileSystem;
        private readonly IStreamValidator _streamValidator;
        private readonly IQSLog _logger;
        private readonly string _logFileRoot;
        private readonly string _archivedLogfileRoot;
        private readonly IRepositoryFolderInformation _repositoryFolderInformation;
        private readonly IDirectorySystem _directorySystem;
        /// <summary>
        /// Matches a timestamp of the form yyyy-MM-ddTHH.mm.ssZ anywhere in a path. Only rolled
        /// files carry this stamp, so files without it are ignored.
        /// </summary>
        private static readonly Regex _timeStampRegex = new Regex(@"\d{4}-\d{2}-\d{2}T\d{2}\.\d{2}\.\d{2}Z");

        public LogEntityManagerWorker(
            IQSLogManager logManager,
            ISystemInformation systemInformation,
            ISecurityAwareRepository repository,
            IFileSystem fileSystem,
            IStreamValidator streamValidator,
            IRepositoryFolderInformation repositoryFolderInformation,
            IDirectorySystem directorySystem)
        {
            _systemInformation = systemInformation;
            _repository = repository;
            _fileSystem = fileSystem;
            _streamValidator = streamValidator;
            _logger = logManager.GetLogger(Facility.RepositoryCoreLogArchiver, GetType());
            _repositoryFolderInformation = repositoryFolderInformation;
            // GetFilenameForArchive strips this root by length, so every log path passed in must
            // start with it.
            _logFileRoot = _repositoryFolderInformation.LogFolder;
            _archivedLogfileRoot = _repositoryFolderInformation.ArchivedLogsRootFolder;
            _directorySystem = directorySystem;
        }

        public string[] GetNewRolledLogFiles(string logFilesPath)
        {
            // Each match is paired with the archive location it will have, so the database can be
            // checked before anything is copied.
            var allLogTimestampedLogFiles = _directorySystem.EnumerateFiles(logFilesPath, DirectorySearchOption.AllDirectories)
                .Where(filename => _timeStampRegex.IsMatch(filename))
                .Select(file => new Tuple<string, string>(file, ConvertToFileLocation(GetFilenameForArchive(file))))
                .ToList();

            // Returning early when nothing matches avoids a database query with an empty location
            // list.
            if (!allLogTimestampedLogFiles.Any())
            {
                return new string[0];
            }

            try
            {
                var toArchiveFiles = allLogTimestampedLogFiles.Select(pair => pair.Item2).ToList();
                // The query fetches only log references whose location is among the candidates,
                // not every log reference.
                var filesInDb = _repository.GetAllWithElevatedOrNoSecurity<FileReference>(fileReference => fileReference.FileType == FileTypeEnum.Log && toArchiveFiles.Contains(fileReference.Location), false).Select(fileReference => fileReference.Location).ToList();
                // Returns the original paths whose archive location has no reference yet. A file
                // that was archived before but not deleted is therefore skipped.
                return allLogTimestampedLogFiles.Where(pair => !filesInDb.Contains(pair.Item2)).Select(pair => pair.Item1).ToArray();
            }
            catch (Exception ex)
            {
                // On a database error the method returns an empty array, so nothing is copied now
                // and the next scan tries again.
                _logger.Warn("Error while reading file references from database, will try again later.", ex);
            }

            return new string[0];
        }

        public void CopyToArchive(params string[] newRolledLogFiles)
        {
            CopyToArchiveRepository(newRolledLogFiles);
        }

        /// <summary>
        /// Returns the added references keyed by archive location. The map is empty if the
        /// transaction failed. Because locations become dictionary keys, the input paths must be
        /// distinct.
        /// </summary>
        public Dictionary<string, Guid> CopyToArchiveRepository(params string[] newRolledLogFiles)
        {
            _logger.Debug(() => string.Format(CultureInfo.InvariantCulture, "Preparing files for archiving ({0})", newRolledLogFiles.AsCommaSeparatedString()));
            // Copy the new logfiles to the archive
            IList<string> successfullyArchivedLogFiles = new List<string>();
            // A file whose copy fails is left out of both lists. The counts still match for the
            // rest, and the failed original stays on disk for a later scan.
            var newArchivedLogFiles = PrepareFilesForArchiving(newRolledLogFiles, successfullyArchivedLogFiles);

            _logger.Debug(() => string.Format(CultureInfo.InvariantCulture, "Adding logs to Db {0} ({1})", newArchivedLogFiles.AsCommaSeparatedString(), newRolledLogFiles.AsCommaSeparatedString()));
            // Keys are the archive locations, so files with the same name in different subfolders
            // stay distinct.
            var fileNamesAndReferenceIds = AddLogsToDb(newArchivedLogFiles.Select(ConvertToFileReference).ToDictionary(kvp => kvp.Value.Location, kvp => kvp.Value));

            _logger.Debug(() => string.Format(CultureInfo.InvariantCulture, "Removing rolled log files '{0}' ({1})", fileNamesAndReferenceIds.AsCommaSeparatedString(), newRolledLogFiles.AsCommaSeparatedString()));
            // Deletion happens only when the database holds a reference for every copied file.
            // After a rollback the count is zero, so the originals are kept and picked up again
            // later.
            if (fileNamesAndReferenceIds.Count == newArchivedLogFiles.Count())
            {
                RemoveRolledLogFiles(successfullyArchivedLogFiles);
            }

            return fileNamesAndReferenceIds;
        }

        private IEnumerable<string> PrepareFilesForArchiving(IEnumerable<string> newRolledLogFiles, IList<string> successfullyArchivedLogFiles)
        {
            var newArchivedLogFiles = new List<string>();
            foreach (var newRolledLogFile in newRolledLogFiles)
            {
                _logger.Debug(() => string.Format(CultureInfo.InvariantCulture, "Copy log file to archive ({0})", newRolledLogFile));
                CopyLogfileToArchive(newRolledLogFile, newArchivedLogFiles, successfullyArchivedLogFiles);
            }

            return newArchivedLogFiles;
        }

        /// <summary>
        /// The two lists are filled in step, so an archived path and its source are added only when
        /// the copy succeeded.
        /// </summary>
        private void CopyLogfileToArchive(string newRolledLogFile, IList<string> newArchivedLogFiles, IList<string> successfullyArchivedLogFiles)
        {
            try
            {
                var fileNameForArchive = GetFilenameForArchive(newRolledLogFile);

                // Copying with overwrite lets a retry replace a copy left behind by an earlier run
                // that failed before the database insert.
                _fileSystem.FileCopy(newRolledLogFile, fileNameForArchive, true);
                successfullyArchivedLogFiles.Add(newRolledLogFile);
                newArchivedLogFiles.Add(fileNameForArchive);
            }
            catch (Exception ex)
            {
                _logger.Error(string.Format(CultureInfo.InvariantCulture, "Error when preparing log file '{0}' for archiving", newRolledLogFile), ex);
            }
        }

        private void RemoveRolledLogFiles(IEnumerable<string> successfullyArchivedLogFiles)
        {
            foreach (var file in successfullyArchivedLogFiles)
            {
                // Each deletion is caught on its own, so one failed delete does not stop the
                // others. The file is already archived and recorded at this point.
                try
                {
                    _logger.Debug(() => string.Format(CultureInfo.InvariantCulture, "Deleting rolled log file ({0})", file));
                    _fileSystem.FileDelete(file, false);
                }
                catch (Exception ex)
                {
                    _logger.Error(string.Format(CultureInfo.InvariantCulture, "Failed to delete log file '{0}' after archiving it.", file), ex);
                }
            }
        }

        public string GetFilenameForArchive(string logFileName)
        {

            // Strips the root by length, not by comparing text. For example, with root C:\Logs,
            // the path C:\Logs\Engine\a.log gives \Engine\a.log, which is trimmed to Engine\a.log.
            // A path shorter than the root makes Substring throw.
            var pathRelativeToLogFileRoot = RemoveLeadingSlash(logFileName.Substring(_logFileRoot.Length));
            // The host name sits between the archive root and the relative path, so logs from
            // different hosts do not collide.
            return Path.Combine(_archivedLogfileRoot, _systemInformation.HostName, pathRelativeToLogFileRoot);

        }

        private string RemoveLeadingSlash(string substring)
        {
            return substring.TrimStart('\\', '/');
        }

        private KeyValuePair<string, FileReference> ConvertToFileReference(string filePath)
        {
            var fileInfo = _fileSystem.GetFileInfo(filePath);
            // Size and hash are read from the archived copy, not from the rolled original.
            var fileReference = new FileReference
            {
                Location = ConvertToFileLocation(filePath),
                Size = fileInfo.Length,
                Hash = _streamValidator.ComputeHash(filePath),
                FileType = FileTypeEnum.Log,
                SyncDirection = SyncDirectionEnum.RimToCentral
            };
            return new KeyValuePair<string, FileReference>(fileInfo.Name, fileReference);
        }

        public string ConvertToFileLocation(string filePath)
        {
            var logArchivePath = _repositoryFolderInformation.ArchivedLogsRootFolder;
            var startIndex = 0;
            // The match ignores case. The extra 1 skips the separator after the root. For example,
            // D:\Archive\HOST\a.log becomes HOST\a.log.
            if (filePath.StartsWith(logArchivePath, StringComparison.OrdinalIgnoreCase))
            {
                startIndex = logArchivePath.Length + 1;
            }

            // A path that is the root itself, or the root plus one character, would leave nothing
            // after stripping, so it is returned unchanged.
            if (filePath.Length <= startIndex)
            {
                return filePath;
            }

            // A path outside the archive root keeps startIndex 0 and comes back whole.
            return filePath.Substring(startIndex);
        }

        private Dictionary<string, Guid> AddLogsToDb(Dictionary<string, FileReference> logs)
        {
            var fileNamesAndReferenceIds = new Dictionary<string, Guid>();
            // All inserts share one transaction. An exception is logged and passed on so the
            // transaction is rolled back, and the returned map is then empty, so no original is
            // deleted.
            try
            {
                _repository.RunWithElevatedOrNoSecurityInTransaction(() =>
                {
                    try
                    {
                        var fileReferenceRepository = _repository.Factory.GetModelRepository<FileReference>();
                        foreach (var log in logs)
                        {
                            var newReferenceId = AddLogfile(log.Value, fileReferenceRepository);
                            fileNamesAndReferenceIds.Add(log.Key, newReferenceId);
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.Warn("Failed to add loggs to database.", ex);
                        throw;
                    }
                });
            }
            catch (Exception)
            {
                // The transaction was not committed, so none of the ids are stored.
                fileNamesAndReferenceIds.Clear();
            }


            return fileNamesAndReferenceIds;
        }

        private static Guid AddLogfile(FileReference log, IModelRepository<FileReference> fileReferenceRepository)
        {
            // An ID is assigned before the add if the entity has none yet, so the returned ID is
            // the one that is stored.
            if (!log.IdentifiedInternally)
            {
                log.Identify();
            }

            fileReferenceRepository.Add(log, false, uint.MaxValue);
            return log.ID;
        }
    }
}
