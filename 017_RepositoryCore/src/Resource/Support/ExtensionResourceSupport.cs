/*
 * Installs, creates and deletes extensions in the repository from files on disk. Add unzips an
 * upload into a fresh temporary folder and turns every .qext file found under it into one
 * extension. CreateEmptyExtensionWithSchema copies a single schema file into such a folder, after
 * first checking that the name cannot escape it. Both paths lead into CreateExtension, which
 * rejects duplicate names, uploads every file of the source folder through the references handler
 * inside a transaction, and then re-reads the stored extension. The temporary folder is deleted in
 * a finally block whether or not installation succeeds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Repository.Common;
using Repository.Core.StaticContent;
using Repository.Domain.Model;
using Garvovex.Sense.IO;
using Repository.Domain.Repository.Common;
using Repository.Localization;
using Path = System.IO.Path;
using SearchOption = System.IO.SearchOption;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Security;
using Garvovex.Sense.Common.Exceptions;

namespace Repository.Core.Resource.Support
{
    internal class ExtensionResourceSupport : IExtensionResourceSupport
    {
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
        private readonly IModelRepository<Extension> _repository;
        private readonly IExtensionReferencesHandler _extensionReferencesHandler;
        private readonly ITransactionUtility _transactionUtility;
        private readonly ISystemInformation _systemInformation;
        private readonly IZipUtil _zipUtil;
        private readonly IFileSystem _fileSystem;
        private readonly IQSLog _log;
        private readonly IPathTraversalChecker _pathTraversalChecker;
        private readonly ILogMaster _logMaster;
        private readonly IQSLogManager _logManager;
        private readonly IExtensionSchemaCache _extensionSchemaCache;

        public ExtensionResourceSupport(
            IModelRepository<Extension> repository,
            IExtensionReferencesHandler extensionReferencesHandler,
            ITransactionUtility transactionUtility,
            ISystemInformation systemInformation,
            IZipUtil zipUtil,
            IFileSystem fileSystem,
            IQSLogManager logManager,
            IPathTraversalChecker pathTraversalChecker,
            ILogMaster logMaster,
            IExtensionSchemaCache extensionSchemaCache)
        {
            _repository = repository;
            _extensionReferencesHandler = extensionReferencesHandler;
            _transactionUtility = transactionUtility;
            _systemInformation = systemInformation;
            _zipUtil = zipUtil;
            _fileSystem = fileSystem;
            _log = logManager.GetLogger(Facility.Repository, _declaringType);
            _pathTraversalChecker = pathTraversalChecker;
            _logMaster = logMaster;
            _logManager = logManager;
            _extensionSchemaCache = extensionSchemaCache;
        }

        public Dictionary<string, object> GetSchemas()
        {
            // Loads every extension with no filter and returns the schema cache's dictionary for
            // them.
            IEnumerable<Extension> extensions = _repository.GetAll(null, false, 4294967295L);

            return _extensionSchemaCache.GetSchemas(extensions);
        }

        public List<Extension> Add(string path, string password = null, bool appendPrivileges = false)
        {
            string extractedDirectoryPath = GetTemporaryFolderPath();

            List<Extension> installedExtensions = new List<Extension>();

            try
            {
                _zipUtil.UnzipFile(path, extractedDirectoryPath, password: password, deleteZipFile: true);

                // Enumerate all files of za zip and find directories which has in it qext file
                IEnumerable<string> filesInDirectory = _fileSystem.EnumerateFiles(extractedDirectoryPath, "*.qext", SearchOption.AllDirectories);

                // Each .qext file yields one extension named after the file and built from every
                // file in its directory. For example, x/Chart/Chart.qext gives an extension named
                // Chart whose source is x/Chart. Each call runs its own transaction, so extensions
                // created before a later failure are not undone by this method. A second .qext
                // with the same name in the same zip fails the duplicate check.
                foreach (var filePath in filesInDirectory)
                {
                    //Extension directory
                    var pureDirectory = Path.GetDirectoryName(filePath);
                    //Extension name - maybe bigger than one
                    var extensionName = Path.GetFileNameWithoutExtension(filePath);
                    //Create an extension
                    CreateExtension(extensionName, appendPrivileges, installedExtensions, pureDirectory,
                        sourceIsZip: true);
                }
            }
            catch (Exception ex)
            {
                _log.Info("Failed to add extension ", ex);
                // The exception is only logged and rethrown unchanged, and the finally block still
                // removes the extraction folder.
                throw;
            }
            finally
            {
                if (_fileSystem.DirectoryExists(extractedDirectoryPath))
                    _fileSystem.DirectoryDelete(extractedDirectoryPath, true, true);
            }

            return installedExtensions;
        }

        public void DeleteByName(string extensionName)
        {
            // The name must match exactly. If no extension has this name, a
            // PersistenceFailedException is thrown instead of returning silently.
            var extension = _repository.GetOrDefault(f => f.Name == extensionName, false, 4294967295L);

            if (extension == null)
                throw new PersistenceFailedException(() => QRS.repository_core_extension_files_not_found, extensionName);

            _repository.Delete(extension.ID);
        }

        private string GetTemporaryFolderPath()
        {
            // A new Guid per call gives each upload its own folder under the system temp
            // directory, so concurrent uploads cannot overwrite each other's files.
            return Path.Combine(_systemInformation.GetTemporaryFolder(), Guid.NewGuid().ToString());
        }

        public Extension CreateEmptyExtensionWithSchema(string extensionName, string content, bool appendPrivileges = false)
        {
            List<Extension> installedExtensions = new List<Extension>();

            string extractedDirectoryPath = GetTemporaryFolderPath();
            string folder = Path.Combine(extractedDirectoryPath, extensionName);

            //Path traversal verification, verify that extension name is not passed with some ../../../ string
            if (!_pathTraversalChecker.CheckPath(extractedDirectoryPath, folder))
            {
                string logMessage = string.Format(CultureInfo.InvariantCulture, "Attempt to upload an extension outside common temp folder (possibly a path traversal attempt)");
                // A name such as ../other resolves outside the temp folder. The attempt is
                // audit-logged with status 403 and the extension name, and the SecurityException
                // is thrown before anything is written to disk.
                _logMaster.AddAuditActivityLogging(
                _logManager,
                GetType(),
                null,
                string.Empty, extensionName,
                "/qrs/extension/name/{extension}?privileges={appendPrivileges}",
                UseCase.UploadExtension,
                403,
                "Possible path traversal",
                logMessage,
                null,
                true);
                throw new SecurityException(() => QRS.repository_core_staticcontent_contentlibrary_path_traversal);
            }

            try
            {

                // The .qext copy goes directly into the temp folder, not into the name subfolder,
                // so that folder alone becomes the source for CreateExtension and the schema file
                // is the only file uploaded.
                _fileSystem.FileCopy(content, Path.Combine(extractedDirectoryPath, extensionName + ".qext"));

                // Create an extension
                CreateExtension(extensionName, appendPrivileges, installedExtensions, extractedDirectoryPath);
            }
            catch (Exception ex)
            {
                _log.Info("Failed to create empty extension with schema", ex);
                throw;
            }
            finally
            {
                if (_fileSystem.DirectoryExists(extractedDirectoryPath))
                    _fileSystem.DirectoryDelete(extractedDirectoryPath, true, true);
            }

            // Holds exactly one extension when CreateExtension succeeded, because any failure
            // throws before this line.
            return installedExtensions.FirstOrDefault();
        }

        public void CreateExtension(
            string extensionName,
            bool appendPrivileges,
            List<Extension> installedExtensions, string sourceDirectory,
            bool sourceIsZip = false,
            Guid extensionId = default(Guid))
        {
            Extension extensionFile = null;

            // The duplicate check and the upload share one transaction, while the re-read below
            // runs after it, outside the transaction.
            _transactionUtility.RunInTransaction(() =>
            {
                // Names are checked against both stored extensions and those already installed in
                // this batch, so duplicates within one zip are refused too.
                if (_repository.GetAll(f => f.Name == extensionName, false, 4294967295L).Any() || installedExtensions.Any(f => f.Name == extensionName))
                    throw new PersistenceFailedException(new LocalizedResource(() => QRS.repository_core_extension_already_exists, extensionName));

                // Relative names come from cutting off the source folder prefix and any leading
                // slash. For example, with source /tmp/a/Chart, the file /tmp/a/Chart/img/x.png
                // becomes img/x.png.
                var uploadFilesInfo = _fileSystem.DirectoryGetFiles(sourceDirectory, "*.*", SearchOption.AllDirectories)
                    .Select(sourceFile => new UploadFileInfo(sourceFile, sourceFile.Substring(sourceDirectory.Length).TrimStart('/'), null));

                extensionFile = _extensionReferencesHandler.UploadFiles(uploadFilesInfo, extensionName, true,
                    true, sourceIsZip, (ext) =>
                           {
                               // The callback overrides the new extension's id only when the
                               // caller supplied a non-empty one; otherwise the id set by the
                               // handler is kept.
                               if (extensionId != default(Guid))
                               {
                                   ext.ID = extensionId;
                               }
                           });                
            });
            // Re-reads the saved extension so the returned object reflects stored state and
            // carries privileges when appendPrivileges is set.
            installedExtensions.Add(_repository.Get(extensionFile.ID, appendPrivileges, 4294967295L));
        }
    }
}
