/*
 * Registers log files from a node's log folder in the archive, skipping files that are missing,
 * lie outside the chosen subfolder or are already recorded. A request names a subfolder, which
 * must parse as LogRootSubFolder. Each file name is placed under that subfolder and filtered by
 * containment and existence, then against stored LogFile references. The rest go to the log entity
 * worker, whose result maps archive location to id. Errors after the subfolder check are logged
 * and swallowed, which leaves a null result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using Newtonsoft.Json;

using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.IO;

using Repository.Core.Repository.Common;
using Repository.Core.Synchronization;
using Repository.Core.Util;
using Repository.Domain.Model;

namespace Repository.Core.Resource.Logs
{
    internal class LogArchivingResource : ILogArchivingResource
    {
        private readonly ISecurityAwareRepository _securityAwareRepository;
        private readonly IFileSystem _fileSystem;
        private readonly IRepositoryLogEntityManagerWorker _repositoryLogEntityManagerWorker;
        private readonly Garvovex.Sense.Logging.IQSLog _log;
        /// <summary>
        /// Log root taken from the repository folder information; each subfolder is resolved
        /// beneath it.
        /// </summary>
        private readonly string _logFilesRootFolder;

        public LogArchivingResource(ISecurityAwareRepository securityAwareRepository,
            IFileSystem fileSystem,
            Garvovex.Sense.Logging.IQSLogManager logManager,
            IRepositoryLogEntityManagerWorker repositoryLogEntityManagerWorker,
            IRepositoryFolderInformation repositoryFolderInformation)
        {
            _securityAwareRepository = securityAwareRepository;
            _fileSystem = fileSystem;
            _repositoryLogEntityManagerWorker = repositoryLogEntityManagerWorker;
            _logFilesRootFolder = repositoryFolderInformation.LogFolder;
            _log = logManager.GetLogger(Garvovex.Sense.Logging.Facility.FileArchival, GetType());
        }

        [RESTMethodLogging(ManualLogging = true, Service = GarvovexService.Repository)]
        public Guid ArchiveLogFile(string file, string logrootsubfolder)
        {
            // The result is keyed by archive location, so its single entry is this file's id.
            // A null result after a swallowed error throws here.
            return ArchiveLogFiles(logrootsubfolder, new List<string> { file }).Values.Single();

        }

        [RESTMethodLogging(ManualLogging = true, Service = GarvovexService.Repository)]
        public void AddRolledLogfiles(List<string> files, string logrootsubfolder)
        {
            // The returned map is discarded, so a failure here shows only in the log.
            ArchiveLogFiles(logrootsubfolder, files);
        }

        private Dictionary<string, Guid> ArchiveLogFiles(string logrootsubfolder, IEnumerable<string> files)
        {
            // Stays null when archiving throws, since the catch below only logs.
            Dictionary<string, Guid> archivedFiles = null;
            _log.Debug(() => string.Format(CultureInfo.InvariantCulture, "Archiving log files for '{0}' ({1})", logrootsubfolder, files.AsCommaSeparatedString()));

            LogRootSubFolder logSubFolderToArchive;
            // Parsing ignores case, so "proxy" selects Proxy; numeric text also parses, for
            // example "3" gives Engine.
            if (!Enum.TryParse(logrootsubfolder, true, out logSubFolderToArchive))
            {
                // Thrown before the try block, so an invalid subfolder reaches the caller instead
                // of being logged and swallowed.
                throw new RESTException(string.Format(CultureInfo.InvariantCulture, "'{0}' is not a valid subfolder to logroot", logrootsubfolder));
            }
            try
            {
                _log.Debug(() => string.Format(CultureInfo.InvariantCulture, "Getting files that exists for '{0}' ({1})", logrootsubfolder, files.AsCommaSeparatedString()));
                // These filters are lazy queries; the existence and registration checks actually
                // run when ToArray materializes them below.
                IEnumerable<string> existingFiles = GetFilesThatExistWithPath(files, logSubFolderToArchive);

                _log.Debug(() => string.Format(CultureInfo.InvariantCulture, "Removing already registered files for '{0}' ({1})", logrootsubfolder, files.AsCommaSeparatedString()));
                existingFiles = RemoveAlreadyRegisteredFiles(existingFiles);

                _log.Debug(() => string.Format(CultureInfo.InvariantCulture, "Archiving already files for '{0}' ({1})", logrootsubfolder, files.AsCommaSeparatedString()));
                archivedFiles = _repositoryLogEntityManagerWorker.CopyToArchiveRepository(existingFiles.ToArray());
            }
            catch (Exception ae)
            {
                _log.Error(string.Format(CultureInfo.InvariantCulture, "Error when rolling log files for '{0}' ({1})", logrootsubfolder, files.AsCommaSeparatedString()), ae);
            }
            _log.Debug(() => string.Format(CultureInfo.InvariantCulture, "Done archiving log files for '{0}' ({1})", logrootsubfolder, files.AsCommaSeparatedString()));
            return archivedFiles;
        }

        private IEnumerable<string> RemoveAlreadyRegisteredFiles(IEnumerable<string> incomingFiles)
        {
            _log.Debug(() => string.Format(CultureInfo.InvariantCulture, "Getting archived logs ({0})", incomingFiles.AsCommaSeparatedString()));
            IEnumerable<string> filesInDb = GetArchivedLogFilenames(incomingFiles);

            _log.Debug(() => string.Format(CultureInfo.InvariantCulture, "Filtering archived logs for file name ({0})", incomingFiles.AsCommaSeparatedString()));
            // A file is dropped when any stored archive location has the same last path segment,
            // ignoring case, whatever folder either one is in.
            return incomingFiles.Where(incomingFile => !filesInDb.Any(dbFile => HaveSameFilename(dbFile, incomingFile)));
        }

        private IEnumerable<string> GetArchivedLogFilenames(IEnumerable<string> incomingFiles)
        {
            // Each incoming path is turned into its archive location by the worker and lowercased,
            // to match the lowercased stored locations in the query below.
            List<string> archiveFileLocations = incomingFiles.Select(file => _repositoryLogEntityManagerWorker.ConvertToFileLocation(_repositoryLogEntityManagerWorker.GetFilenameForArchive(file)).ToLowerInvariant()).ToList();
            // Only LogFile references are searched, and only their file names are kept for the
            // name comparison.
            IEnumerable<string> filesInDb = _securityAwareRepository.GetAllWithElevatedOrNoSecurity<FileReference>(reference => reference.FileType == FileTypeEnum.LogFile && archiveFileLocations.Contains(reference.Location.ToLower()), false).Select(fileReference => Path.GetFileName(fileReference.Location));
            return filesInDb;
        }

        private static bool HaveSameFilename(string dbFile, string incomingFile)
        {
            return String.Equals(Path.GetFileName(dbFile), Path.GetFileName(incomingFile), StringComparison.OrdinalIgnoreCase);
        }


        private IEnumerable<string> GetFilesThatExistWithPath(IEnumerable<string> files, LogRootSubFolder logRootSubFolder)
        {
            string subFolder = Path.Combine(_logFilesRootFolder, logRootSubFolder.ToString());
            // Leading backslashes are trimmed because Path.Combine returns the second path
            // unchanged when it is rooted, so "\System\a.log" becomes
            // root\Repository\System\a.log. A name that resolves elsewhere, such as "..\..\x.log",
            // is dropped before the file system is asked.
            return files.Select(s => Path.Combine(subFolder, RemoveLeadingSlash(s))).Where(s => IsInsideFolder(s, subFolder) && _fileSystem.FileExists(s));
        }

        private static bool IsInsideFolder(string path, string folder)
        {
            // GetFullPath resolves ".." first, and the trailing separator stops a sibling folder
            // with a longer name from matching. With folder Logs\Proxy, Logs\ProxyOld\a.log fails
            // while Logs\Proxy\a.log passes.
            string fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }

        private string RemoveLeadingSlash(string s)
        {
            return s.TrimStart('\\');
        }

        /// <summary>
        /// Member names double as the subfolder names under the log root, through ToString.
        /// </summary>
        private enum LogRootSubFolder
        {
            Repository = 0,
            Proxy = 1,
            Scheduler = 2,
            Engine = 3,
            AppMigration = 4,
            Script = 5,
            Printing = 6
        }
    }
}
