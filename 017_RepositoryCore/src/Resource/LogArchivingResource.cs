/*
 * Archives log files from one subfolder of the configured log root into the repository as file
 * references. All three public entry points go through ArchiveLogFiles. It parses the subfolder
 * name and resolves each requested name to a full path under that subfolder. It keeps only paths
 * that stay inside the subfolder and exist on disk, drops any whose file name already belongs to a
 * registered log FileReference, and hands the rest to the entity manager worker to copy. The
 * worker returns a map from each copied path to a Guid, which ArchiveLog uses to load the stored
 * FileReference.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Synchronization;
using Repository.Core.Util;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    internal class LogArchivingResource : ILogArchivingResource
    {
        private readonly ISecurityAwareRepository _securityAwareRepository;
        private readonly IFileSystem _fileSystem;
        private readonly IRepositoryLogEntityManagerWorker _repositoryLogEntityManagerWorker;
        private readonly IModelRepository<FileReference> _fileReferenceRepository;
        private readonly IQSLog _log;
        /// <summary>
        /// Read once from the folder information at construction; every path resolved below is
        /// rooted here.
        /// </summary>
        private readonly string _logFilesRootFolder;

        public LogArchivingResource(ISecurityAwareRepository securityAwareRepository, IFileSystem fileSystem,
            IQSLogManager logManager, IRepositoryLogEntityManagerWorker repositoryLogEntityManagerWorker, IRepositoryFolderInformation repositoryFolderInformation,
            IModelRepository<FileReference> fileReferenceRepository)
        {
            _securityAwareRepository = securityAwareRepository;
            _fileSystem = fileSystem;
            _repositoryLogEntityManagerWorker = repositoryLogEntityManagerWorker;
            _fileReferenceRepository = fileReferenceRepository;
            _logFilesRootFolder = repositoryFolderInformation.LogFolder;
            _log = logManager.GetLogger(Facility.Repository, GetType());
        }

        [RESTMethodLogging(ManualLogging = true, Service = GarvovexService.Repository)]
        public Guid ArchiveLogFile(string file, string logrootsubfolder)
        {
            // Only the id of the stored reference is returned; its location and size are dropped.
            return ArchiveLog(file, logrootsubfolder).Id;
        }

        [RESTMethodLogging(ManualLogging = true, Service = GarvovexService.Repository)]
        public void AddRolledLogfiles(List<string> files, string logrootsubfolder)
        {
            // The path-to-id map produced for the rolled files is discarded.
            ArchiveLogFiles(logrootsubfolder, files);
        }

        [RESTMethodLogging(ManualLogging = true, Service = GarvovexService.Repository)]
        public ArchivedLog ArchiveLog(string file, string logfolder)
        {
            // Only one file is passed in, so the single entry in the result is its archive id.
            var archivedFiles = ArchiveLogFiles(logfolder, new [] { file });

            // The Guid from the copy is used as a FileReference id, so Location and Size come from
            // the stored repository record, not from the local file.
            var fileReference = _fileReferenceRepository.Get(archivedFiles.Values.Single());

            return new ArchivedLog
            {
                Id = fileReference.ID,
                Location = fileReference.Location,
                Size = fileReference.Size
            };
        }

        private Dictionary<string, Guid> ArchiveLogFiles(string logrootsubfolder, IEnumerable<string> files)
        {
            Dictionary<string, Guid> archivedFiles = null;

            _log.Debug(() => string.Format(CultureInfo.InvariantCulture, "Archiving log files for '{0}' ({1})", logrootsubfolder,
                files.AsCommaSeparatedString()));

            LogRootSubFolder folder;
            // Parsing ignores case, so 'engine' maps to Engine, and the enum's own name is then
            // used to build the folder path. Enum.TryParse also accepts numeric text, so '1' maps
            // to Proxy.
            if (!Enum.TryParse(logrootsubfolder, true, out folder))
            {
                // Thrown before the try block, so an unknown subfolder reaches the caller instead
                // of being logged and swallowed.
                throw new ValidationFailedException(new Garvovex.Sense.Common.LocalizedResource(() => "'{0}' is not a valid subfolder to logroot", logrootsubfolder));
            }

            try
            {
                _log.Debug(() => string.Format(CultureInfo.InvariantCulture, "Getting files that exists for '{0}' ({1})", logrootsubfolder,
                files.AsCommaSeparatedString()));
                // The sequences built here are lazy. Nothing touches the disk or the database
                // until ToArray at the copy step, so all of that work runs inside the try.
                var existingFiles = GetFilesThatExistWithPath(files, folder);

                _log.Debug(() => string.Format(CultureInfo.InvariantCulture, "Removing already registered files for '{0}' ({1})", logrootsubfolder,
                files.AsCommaSeparatedString()));
                existingFiles = RemoveAlreadyRegisteredFiles(existingFiles);

                _log.Debug(() => string.Format(CultureInfo.InvariantCulture, "Archiving already files for '{0}' ({1})", logrootsubfolder,
                files.AsCommaSeparatedString()));
                archivedFiles = _repositoryLogEntityManagerWorker.CopyToArchiveRepository(existingFiles.ToArray());
            }
            catch (Exception exception)
            {
                // A failure while resolving, filtering or copying is logged and not rethrown, so
                // the method then returns null instead of a map.
                _log.Error(
                    string.Format(CultureInfo.InvariantCulture, "Error when rolling log files for '{0}' ({1})", logrootsubfolder,
                        files.AsCommaSeparatedString()), exception);
            }
            _log.Debug(() => string.Format(CultureInfo.InvariantCulture, "Done archiving log files for '{0}' ({1})", logrootsubfolder,
                files.AsCommaSeparatedString()));
            return archivedFiles;
        }


        private IEnumerable<string> RemoveAlreadyRegisteredFiles(IEnumerable<string> incomingFiles)
        {
            _log.Debug(() => string.Format(CultureInfo.InvariantCulture, "Getting archived logs ({0})",
                incomingFiles.AsCommaSeparatedString()));
            var filesInDb = GetArchivedLogFilenames(incomingFiles);
            _log.Debug(() => string.Format(CultureInfo.InvariantCulture, "Filtering archived logs for file name ({0})",
                incomingFiles.AsCommaSeparatedString()));
            // A file is skipped when any registered log has the same file name, compared without
            // its path and ignoring case; an incoming path ending in trace.log matches a stored
            // location ending in TRACE.LOG.
            return incomingFiles.Where(incomingFile => !filesInDb.Any(dbFile => HaveSameFilename(dbFile, incomingFile)));
        }

        private IEnumerable<string> GetArchivedLogFilenames(IEnumerable<string> incomingFiles)
        {
            // Each incoming path is converted to the form used for archive locations and
            // lowercased, so it can be compared with the lowercased stored locations.
            var archiveFileLocations = incomingFiles.Select(file => _repositoryLogEntityManagerWorker.ConvertToFileLocation(
                    _repositoryLogEntityManagerWorker.GetFilenameForArchive(file)
                )
                .ToLowerInvariant()).ToList();

            // Only FileReferences of type Log whose lowercased location is in the converted list
            // are loaded, and only their file names are returned for the name comparison.
            return _securityAwareRepository.GetAllWithElevatedOrNoSecurity<FileReference>(reference
                    => reference.FileType == FileTypeEnum.Log && archiveFileLocations.Contains(reference.Location.ToLower()), false)
                .Select(fileReference => Path.GetFileName(fileReference.Location));
        }

        private static bool HaveSameFilename(string dbFile, string incomingFile)
        {
            return String.Equals(Path.GetFileName(dbFile), Path.GetFileName(incomingFile), StringComparison.OrdinalIgnoreCase);
        }

        private IEnumerable<string> GetFilesThatExistWithPath(IEnumerable<string> files, LogRootSubFolder logRootSubFolder)
        {
            var folder = Path.Combine(_logFilesRootFolder, logRootSubFolder.ToString());
            // Leading backslashes are stripped before joining because Path.Combine treats a rooted
            // name such as '\a.log' as absolute and discards the root and subfolder. Paths that
            // leave the folder are dropped before FileExists is called.
            return files.Select(s => Path.Combine(_logFilesRootFolder, logRootSubFolder.ToString(),  RemoveLeadingSlash(s)))
                .Where(s => IsInsideFolder(s, folder) && _fileSystem.FileExists(s));
        }

        private static bool IsInsideFolder(string path, string folder)
        {
            // Appending one separator makes the prefix test match whole folder names: for folder
            // C:\Logs\Proxy the prefix is C:\Logs\Proxy\, so C:\Logs\ProxyOld\a.log is rejected.
            var fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath resolves '..' segments first, so C:\Logs\Proxy\..\Engine\a.log becomes
            // C:\Logs\Engine\a.log and fails the prefix test.
            var fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }

        private string RemoveLeadingSlash(string s)
        {
            return s.TrimStart('\\');
        }

        /// <summary>
        /// Subfolder names accepted under the log root; the parsed member's name becomes the folder
        /// segment on disk.
        /// </summary>
        private enum LogRootSubFolder
        {
            Repository,
            Proxy,
            Scheduler,
            Engine,
            AppMigration,
            Script,
            Printing,
            AppDistributionService,
            HybridDeploymentService
        }
    }
}
