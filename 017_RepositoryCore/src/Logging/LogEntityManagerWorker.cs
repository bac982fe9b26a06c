/*
 * Finds rolled log files in a folder by the timestamp in their names and drops those whose Log
 * file reference already exists in the repository. It copies the rest into a per-host archive
 * folder and records each copy as a FileReference, all in one transaction. The originals are
 * deleted only when every copied file was registered. An archive path is the rolled path with the
 * log root swapped for the archive root plus host name. The stored Location is that archive path
 * made relative to the archive root, and the lookup for already-archived files compares against
 * the same Location.
 */
using Repository.Domain.Repository.Common;
namespace Repository.Core.Logging
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Text.RegularExpressions;

    using Garvovex.Sense.Common.Logging;
    using Garvovex.Sense.ExtendedFramework.Extensions;
    using Garvovex.Sense.IO;
    using Garvovex.Sense.Logging;

    using global::Repository.Core.IO;
    using global::Repository.Core.Repository.Common;
    using global::Repository.Core.Util;
    using global::Repository.Domain.Model;

    internal class LogEntityManagerWorker : IRepositoryLogEntityManagerWorker
    {
        private readonly ISystemInformation _systemInformation;

        private readonly ISecurityAwareRepository _repository;

        private readonly IFileSystem _fileSystem;

        private readonly IStreamValidator _streamValidator;

        private readonly IQSLog _logger;

        /// <summary>
        /// GetFilenameForArchive cuts this many characters off the front of each rolled path, so
        /// rolled files are expected to lie under this folder.
        /// </summary>
        private readonly string _logFileRoot;

        private readonly string _archivedLogfileRoot;

        private readonly IRepositoryFolderInformation _repositoryFolderInformation;

        private readonly IDirectorySystem _directorySystem;

        /// <summary>
        /// Matches a timestamp of the form yyyy-MM-ddTHH.mm.ssZ, with dots between the time parts,
        /// anywhere in the name; a file counts as rolled only if its name holds one.
        /// </summary>
        private static readonly Regex _timeStampRegex = new Regex(
            @"\d{4}-\d{2}-\d{2}T\d{2}\.\d{2}\.\d{2}Z");

        public LogEntityManagerWorker(
            IQSLogManager logManager,
            ISystemInformation systemInformation,
            ISecurityAwareRepository repository,
            IFileSystem fileSystem,
            IStreamValidator streamValidator,
            IRepositoryFolderInformation repositoryFolderInformation, IDirectorySystem directorySystem)
        {
            _systemInformation = systemInformation;
            _repository = repository;
            _fileSystem = fileSystem;
            _streamValidator = streamValidator;
            _logger = logManager.GetLogger(Facility.LogEntityManagement, GetType());

            _repositoryFolderInformation = repositoryFolderInformation;
            _logFileRoot = _repositoryFolderInformation.LogFolder;
            _archivedLogfileRoot = _repositoryFolderInformation.ArchivedLogsRootFolder;

            _directorySystem = directorySystem;
        }

        public string[] GetNewRolledLogFiles(string logFilesPath)
        {
            // Pairs each matching file with the Location it will get once archived, computed as
            // ConvertToFileReference computes it, so the database lookup can match stored
            // references.
            var newRolledFilesAndFilePaths = _directorySystem.EnumerateFiles(logFilesPath, DirectorySearchOption.TopDirectoryOnly)
                .Where(
                    filename => _timeStampRegex.IsMatch(filename))
                .Select(
                    file => new Tuple<string, string>(file, ConvertToFileLocation(GetFilenameForArchive(file)))).ToList();

            // With no candidates the database is not queried and the method returns an empty
            // array.
            if (newRolledFilesAndFilePaths.Any())
            {
                try
                {
                    var toArchiveFiles = newRolledFilesAndFilePaths.Select(pair => pair.Item2).ToList();
                    // Fetches only the Log references whose Location is one of the candidates,
                    // through the elevated-or-no-security query.
                    var filesInDb = _repository.GetAllWithElevatedOrNoSecurity<FileReference>(
                            fileReference => fileReference.FileType == FileTypeEnum.Log && toArchiveFiles.Contains(fileReference.Location))
                        .Select(fileReference => fileReference.Location)
                        .ToList();
                    // Keeps the rolled paths whose Location is not yet stored; a file archived
                    // before but still present, for example because its deletion failed, is
                    // skipped here rather than archived again.
                    var result = newRolledFilesAndFilePaths.Where(pair => !filesInDb.Contains(pair.Item2))
                        .Select(pair => pair.Item1)
                        .ToArray();
                    return result;
                }
                catch (Exception e)
                {
                    // After the warning the method falls through to the empty array, so nothing is
                    // archived in this pass and the files wait for the next scan.
                    _logger.Warn("Error while reading file references from database, will try again later.", e);
                }
            }
            return new string[0];
        }

        /// <summary>
        /// Drops the returned map; callers that need the reference ids use CopyToArchiveRepository.
        /// </summary>
        public void CopyToArchive(params string[] newRolledLogFiles)
        {
            CopyToArchiveRepository(newRolledLogFiles);
        }

        /// <summary>
        /// The steps run in order: copy, register, delete. Only files whose copy succeeded are
        /// deleted. A failed database insert is logged inside AddLogsToDb and rolls back the
        /// registration, and then no rolled file is deleted, so the files stay for the next scan.
        /// </summary>
        public Dictionary<string, Guid> CopyToArchiveRepository(params string[] newRolledLogFiles)
        {
            _logger.Debug(() => string.Format(CultureInfo.InvariantCulture, "Preparing files for archiving ({0})", newRolledLogFiles.AsCommaSeparatedString()));
            IList<string> successfullyArchivedLogFiles = new List<string>();
            // successfullyArchivedLogFiles is filled as a side effect with the rolled source
            // paths, while the return value holds the matching archive paths in the same order.
            var newArchivedLogFiles = PrepareFilesForArchiving(newRolledLogFiles, successfullyArchivedLogFiles);

            _logger.Debug(() => string.Format(CultureInfo.InvariantCulture, "Adding logs to Db {0} ({1})", newArchivedLogFiles.AsCommaSeparatedString(), newRolledLogFiles.AsCommaSeparatedString()));
            // Keys are the archive locations, so files with the same name in different subfolders
            // stay distinct.
            var fileNamesAndReferenceIds = AddLogsToDb(newArchivedLogFiles.Select(ConvertToFileReference).ToDictionary(kvp => kvp.Value.Location, kvp => kvp.Value));

            _logger.Debug(() => string.Format(CultureInfo.InvariantCulture, "Removing rolled log files '{0}' ({1})", fileNamesAndReferenceIds.AsCommaSeparatedString(), newRolledLogFiles.AsCommaSeparatedString()));
            // Every copied file must have got an id. AddLogsToDb returns an empty map on failure,
            // so with one or more copies a failure skips deletion. With zero copies 0 equals 0 and
            // the delete loop runs over an empty list.
            if (fileNamesAndReferenceIds.Count == newArchivedLogFiles.Count())
            {
                RemoveRolledLogFiles(successfullyArchivedLogFiles);
            }

            return fileNamesAndReferenceIds;
        }

        /// <summary>
        /// Each file is copied on its own; a failed copy is logged in CopyLogfileToArchive and
        /// leaves that file out of both lists, so the other files still go ahead.
        /// </summary>
        private IEnumerable<string> PrepareFilesForArchiving(
            IEnumerable<string> newRolledLogFiles,
            IList<string> successfullyArchivedLogFiles)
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
        /// Both lists are appended only after FileCopy returns, so they stay aligned: the n-th
        /// archive path belongs to the n-th rolled path.
        /// </summary>
        private void CopyLogfileToArchive(
            string newRolledLogFile,
            IList<string> newArchivedLogFiles,
            IList<string> successfullyArchivedLogFiles)
        {
            try
            {
                var filenameForArchive = GetFilenameForArchive(newRolledLogFile);
                _fileSystem.FileCopy(newRolledLogFile, filenameForArchive, true);
                successfullyArchivedLogFiles.Add(newRolledLogFile);
                newArchivedLogFiles.Add(filenameForArchive);
            }
            catch (Exception e)
            {
                _logger.Error(string.Format(CultureInfo.InvariantCulture, "Error when preparing log file '{0}' for archiving", newRolledLogFile), e);
            }
        }

        /// <summary>
        /// Each delete is tried separately; a failure is logged and the loop goes on. A file left
        /// behind keeps its registered Location, so later scans skip it.
        /// </summary>
        private void RemoveRolledLogFiles(IEnumerable<string> successfullyArchivedLogFiles)
        {
            foreach (var file in successfullyArchivedLogFiles)
            {
                try
                {
                    _logger.Debug(() => string.Format(CultureInfo.InvariantCulture, "Deleting rolled log file ({0})", file));
                    _fileSystem.FileDelete(file);
                }
                catch (Exception e)
                {
                    _logger.Error(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Failed to delete log file '{0}' after archiving it.",
                            file),
                        e);
                }
            }
        }

        /// <summary>
        /// Cuts the log root by length, trims leading backslashes, then rebuilds the path under the
        /// archive root and host name. For example, root C:\Logs, archive root D:\Archive and host
        /// H1 turn C:\Logs\Engine\x.log into D:\Archive\H1\Engine\x.log. The prefix itself is not
        /// checked, and a path shorter than the root makes Substring throw.
        /// </summary>
        public string GetFilenameForArchive(string logFileName)
        {
            var relativeLogFileName = RemoveLeadingSlash(logFileName.Substring(_logFileRoot.Length));
            return System.IO.Path.Combine(_archivedLogfileRoot, _systemInformation.HostName, relativeLogFileName);
        }

        /// <summary>
        /// A part that starts with a separator counts as rooted, and Path.Combine would then drop
        /// the archive root and host name; only backslashes are trimmed.
        /// </summary>
        private string RemoveLeadingSlash(string substring)
        {
            return substring.TrimStart('\\');
        }

        /// <summary>
        /// Returns the file's bare name as key, which the caller replaces with Location. Size and
        /// hash are read from the archived copy, not from the rolled source.
        /// </summary>
        private KeyValuePair<string, FileReference> ConvertToFileReference(string filePath)
        {
            var finfo = _fileSystem.GetFileInfo(filePath);
            var result = new FileReference
            {
                Location = ConvertToFileLocation(filePath),
                Size = finfo.Length,
                Hash = _streamValidator.ComputeHash(filePath),
                FileType = FileTypeEnum.Log,
                SyncDirection = SyncDirectionEnum.LogToRepository
            };
            return new KeyValuePair<string, FileReference>(finfo.Name, result);
        }

        /// <summary>
        /// When the path starts with the archive root, compared case-insensitively, it is made
        /// relative by skipping the root plus one separator character. For example,
        /// D:\Archive\H1\Engine\x.log becomes H1\Engine\x.log. Any other path comes back unchanged,
        /// and so does the root itself or the root plus one character, since nothing would be left.
        /// </summary>
        public string ConvertToFileLocation(string filePath)
        {
            var archiveRoot = _repositoryFolderInformation.ArchivedLogsRootFolder;
            var index = 0;
            if (filePath.StartsWith(archiveRoot, StringComparison.OrdinalIgnoreCase))
            {
                index = archiveRoot.Length + 1;
            }
            if (filePath.Length <= index)
            {
                return filePath;
            }
            var fileLocation = filePath.Substring(index);
            return fileLocation;
        }

        private Dictionary<string, Guid> AddLogsToDb(Dictionary<string, FileReference> logs)
        {
            var fileNamesAndReferenceIds = new Dictionary<string, Guid>();
            // All inserts share one transaction. An exception is logged and passed on so the
            // transaction is rolled back, and the returned map is then empty.
            try
            {
                _repository.RunWithElevatedOrNoSecurityInTransaction(
                    () =>
                    {
                        try
                        {
                            var fileReferenceRepository = _repository.Factory.GetModelRepository<FileReference>();
                            foreach (var log in logs)
                            {
                                var referenceId = AddLogfile(log.Value, fileReferenceRepository);
                                // Keys come from a dictionary, so they are distinct and Add does
                                // not meet a repeated key here.
                                fileNamesAndReferenceIds.Add(log.Key, referenceId);
                            }
                        }
                        catch (Exception e)
                        {
                            _logger.Warn("Failed to add loggs to database.", e);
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

        /// <summary>
        /// Calls Identify only when IdentifiedInternally is false, so the ID read after Add is the
        /// one the entity carried when it was added.
        /// </summary>
        private static Guid AddLogfile(FileReference log, IModelRepository<FileReference> fileReferenceRepository)
        {
            if (!log.IdentifiedInternally)
            {
                log.Identify();
            }
            fileReferenceRepository.Add(log);
            return log.ID;
        }
    }
}
