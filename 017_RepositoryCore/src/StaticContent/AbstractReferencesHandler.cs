/*
 * Handles static content references for a library: uploading files or blobs and deleting content
 * by logical path, with subclasses supplying the lock, messages, quota rules and library access.
 * An upload first validates and resolves every item without writing anything. Then, under
 * UpdateLock, it checks quota and conflicts, deletes references being overwritten, creates the new
 * references and queues their file copies in one transaction, and hands them to AddReferences. If
 * that transaction throws, files of the references already created are removed before the
 * exception is rethrown. Each successful upload is written to the audit log afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Security;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Core.StaticContent.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.StaticContent
{
    /// <summary>
    /// Subclasses fill in the abstract members below; the upload and delete flow in this class
    /// calls them at fixed points.
    /// </summary>
    public abstract class AbstractReferencesHandler
    {
        /// <summary>
        /// Receives one entry per uploaded file; _systemLog only receives detected path traversal
        /// attempts.
        /// </summary>
        private readonly IQSLog _auditLog;
        protected readonly IFileSystem _fileSystem;
        protected readonly INodeConfig _nodeConfig;
        private readonly IPathTraversalChecker _pathTraversalChecker;
        protected readonly IPrivileges _privileges;
        private readonly IModelRepository<StaticContentReference> _referenceRepository;
        private readonly IQSLog _systemLog;
        private readonly ITransactionUtility _transactionUtility;
        private readonly IUserContext _userContext;
        protected readonly IFileDataLocationTranslator _fileDataLocationTranslator;

        /// <summary>
        /// Guards each check-then-write sequence: the quota and conflict checks with the writes
        /// that follow, and the lookup-and-delete of references, so two uploads to the same library
        /// cannot both pass the checks first.
        /// </summary>
        protected abstract object UpdateLock { get; }
        /// <summary>
        /// These expressions are wrapped in LocalizedResource together with the file name or
        /// logical path, and the wrapped message goes into the thrown exception.
        /// </summary>
        protected abstract Expression<Func<string>> ErrorMessagePathTooLong { get; }
        protected abstract Expression<Func<string>> ErrorMessageFileNotFound { get; }
        protected abstract Expression<Func<string>> ErrorMessageFileCouldNotBeAdded { get; }
        protected abstract Expression<Func<string>> ErrorMessageDestinationDirectoryInvalid { get; }
        protected abstract Expression<Func<string>> ErrorMessageReferenceAlreadyExists { get; }
        protected abstract Expression<Func<string>> ErrorMessagePathTraversal { get; }
        protected abstract Expression<Func<string>> ErrorMessageEntityNotFound { get; }
        /// <summary>
        /// Inserted into log messages right after the library name, such as "uploaded to {entity}
        /// '{libname}'".
        /// </summary>
        protected abstract string LogMessageEntityName { get; }
        /// <summary>
        /// Combined with %StaticContentRoot% in DeleteEmptyDir, giving the highest folder that
        /// cleanup may reach but never delete.
        /// </summary>
        protected abstract string GetRootFolderName { get; }

        /// <summary>
        /// Called under UpdateLock before anything is written, with the library root already
        /// translated to disk and the references that exist now, so an exception from it stops the
        /// upload.
        /// </summary>
        protected abstract void CheckQuota(List<UploadReferenceInfo> referenceInfos, string libraryRoot, bool overwrite, IEnumerable<StaticContentReference> currentReferences);
        protected abstract bool LibraryExists(string libname);
        protected abstract FileExtensionWhiteList GetWhiteList(string libname);
        /// <summary>
        /// Receives the new references, whether to create the library, the caller's callback and
        /// the IDs of references deleted for overwrite; UploadReferences returns its result.
        /// </summary>
        protected abstract object AddReferences(IEnumerable<StaticContentReference> references, string libname, bool createLib, Action<object> propertyToSetAction, IList<Guid> deletedReferenceIDList);
        /// <summary>
        /// Can throw EntityNotFoundException for a missing library; only the quota path turns that
        /// into an empty list, and other callers let it propagate.
        /// </summary>
        protected abstract IEnumerable<StaticContentReference> GetReferences(string libname);

        protected AbstractReferencesHandler(IModelRepository<StaticContentReference> referenceRepository,
                                            IPathTraversalChecker pathTraversalChecker,
                                            IFileDataLocationTranslator fileDataLocationTranslator,
                                            ITransactionUtility transactionUtility,
                                            IPrivileges privileges,
                                            IFileSystem fileSystem,
                                            INodeConfig nodeConfig,
                                            IUserContext userContext,
                                            IQSLog systemLog,
                                            IQSLog auditLog)
        {
            _referenceRepository = referenceRepository;
            _pathTraversalChecker = pathTraversalChecker;
            _fileDataLocationTranslator = fileDataLocationTranslator;
            _transactionUtility = transactionUtility;
            _privileges = privileges;
            _fileSystem = fileSystem;
            _nodeConfig = nodeConfig;
            _userContext = userContext;
            _systemLog = systemLog;
            _auditLog = auditLog;
        }

        /// <summary>
        /// FileInformation is set only when there is no UploadBlob, so the null-forgiving access
        /// holds for file uploads; blob uploads take the blob's own size.
        /// </summary>
        protected long GetUploadFileSize(UploadReferenceInfo uploadReferenceInfo)
        {
            return uploadReferenceInfo.UploadReferenceParameters.UploadBlob?.Size ?? uploadReferenceInfo.FileInformation!.Length;
        }

        /// <summary>
        /// Both paths are translated to disk before the traversal check, so a data location outside
        /// the library root throws SecurityException before any reference is deleted.
        /// </summary>
        public virtual void DeleteContent(string libname, string logicalPath, string dataLocation, string libraryRoot)
        {
            var dataLocationOnDisk = _fileDataLocationTranslator.GetDataLocationOnDisk(dataLocation);
            var rootLocationOnDisk = _fileDataLocationTranslator.GetDataLocationOnDisk(libraryRoot);
            CheckPathTraversalDeleteContent(libname, rootLocationOnDisk, dataLocationOnDisk);
            DeleteReferencesWithLogicalPath(libname, logicalPath, dataLocation);
        }

        // this method is used by both content library and app content
        protected virtual object UploadReferences(List<UploadReferenceParameters> uploadReferenceParameters,
                                                string libname,
                                                string libraryRoot,
                                                bool overwrite,
                                                bool createLibraryIfNeeded,
                                                bool keepSourceFile,
                                                bool skipFileExtensionValidation,
                                                Action<object> propertyToSetAction)
        {
            // Assigned only inside the transaction, so it holds AddReferences' result only once
            // that transaction has finished without throwing.
            object library = null;
            var libraryRootOnDisk = _fileDataLocationTranslator.GetDataLocationOnDisk(libraryRoot);
            var uploadReferenceInfos = new List<UploadReferenceInfo>();

            // First pass, outside the lock: any failed extension, path or traversal check throws
            // before anything is stored, so a bad item rejects the whole batch.
            uploadReferenceParameters.ForEach(parameters =>
            {
                if (!skipFileExtensionValidation)
                {
                    ValidateFileExtension(libname, parameters.LogicalPath);
                }

                var uploadReferenceInfo = new UploadReferenceInfo
                {
                    UploadReferenceParameters = parameters
                };

                var dataLocationOnDisk = _fileDataLocationTranslator.GetDataLocationOnDisk(parameters.DataLocation);
                // The folder part is kept apart because AddFile creates it and the rollback
                // cleanup starts deleting empty folders from it.
                uploadReferenceInfo.DataLocationPathOnDisk = GetDataLocationPathOnDisk(dataLocationOnDisk);
                uploadReferenceInfo.DataLocationOnDisk = dataLocationOnDisk;

                CheckPathTraversalUploadFile(libname, libraryRootOnDisk, dataLocationOnDisk);

                // For a blob upload FileInformation stays null; AddFile then copies nothing and
                // the size comes from the blob.
                if (parameters.UploadBlob == null)
                {
                    uploadReferenceInfo.FileInformation = _fileSystem.GetFileInfo(parameters.UploadFilePath);
                }

                // The stored file name comes from the data location, not from the logical path.
                uploadReferenceInfo.FileName = Path.GetFileName(parameters.DataLocation);

                uploadReferenceInfos.Add(uploadReferenceInfo);
            });

            lock (UpdateLock)
            {
                // Quota is checked against the current references; a library that does not exist
                // yet counts as having none.
                CheckQuota(uploadReferenceInfos, libraryRootOnDisk, overwrite, GetCurrentReferences(libname));

                // When the library is about to be created no reference can exist, so the conflict
                // check is skipped and every ContentExists stays false.
                var createNewLibrary = createLibraryIfNeeded && !LibraryExists(libname);
                if (!createNewLibrary)
                {
                    uploadReferenceInfos.ToList().ForEach(fi =>
                    {
                        // Logical paths match ignoring case, so "/a/Logo.PNG" counts as existing
                        // when "/a/logo.png" is stored.
                        var refExist = TryGetReference(libname, fi.UploadReferenceParameters) != null;
                        if (refExist && !overwrite)
                        {
                            // Thrown before the transaction starts, so a conflict leaves the
                            // library unchanged.
                            throw  BackendException.Conflict(new LocalizedResource(ErrorMessageReferenceAlreadyExists, fi.UploadReferenceParameters.LogicalPath), null );
                        }

                        // Marks the item for deletion of the old reference and adds the
                        // "overwritten" note to its audit entry.
                        fi.ContentExists = refExist;
                    });
                }

                _transactionUtility.RunInTransaction(() =>
                {
                    try
                    {
                        var deletedRefIdList = new List<Guid>();
                        // Old references go first and their IDs are collected for AddReferences;
                        // DeleteReferencesWithLogicalPath takes UpdateLock again, which C# lock
                        // allows on the thread that already holds it.
                        uploadReferenceInfos.Where(ri => ri.ContentExists).ToList().ForEach(fi => deletedRefIdList.AddRange(DeleteReferencesWithLogicalPath(libname, fi.UploadReferenceParameters.LogicalPath, fi.UploadReferenceParameters.DataLocation)));
                        // AddedReference is set one item at a time, so if a later item throws, the
                        // catch below sees exactly which references were created.
                        uploadReferenceInfos.ForEach(fi => { fi.AddedReference = CreateReference(fi, keepSourceFile); });
                        library = AddReferences(uploadReferenceInfos.Select(fi => fi.AddedReference), libname, createNewLibrary, propertyToSetAction, deletedRefIdList);
                    }
                    catch (Exception)
                    {
                        // Removes destination files and any folders left empty for the references
                        // created so far, then rethrows so the caller still gets the original
                        // error.
                        uploadReferenceInfos.Where(fi => fi.AddedReference != null).ToList().ForEach(DeleteFileAndDirIfEmpty);

                        throw;
                    }
                });
            }

            // Reached only when the transaction did not throw; logging happens after the lock is
            // released.
            uploadReferenceInfos.ForEach(fi => { LogUploadResult(libname, fi); });

            return library;
        }

        /// <summary>
        /// Turns a missing library into an empty list so the quota check works for a library that
        /// is about to be created.
        /// </summary>
        private IEnumerable<StaticContentReference> GetCurrentReferences(string libname)
        {
            try
            {
                return GetReferences(libname);
            }
            catch (EntityNotFoundException)
            {
                return Enumerable.Empty<StaticContentReference>();
            }
        }

        /// <summary>
        /// Creates the reference with fixed defaults (type OTHER, LINK security, 30-minute cache)
        /// and queues its file. Guid.Empty as BlobId marks a file upload, which LogUploadResult
        /// uses to pick its message.
        /// </summary>
        private StaticContentReference CreateReference(UploadReferenceInfo uploadReferenceInfo, bool keepSourceFile)
        {
            var fileSize = GetUploadFileSize(uploadReferenceInfo);
            StaticContentReference addedReference;
            // The repository writes and AddFile both run inside the DisableSecurity scope.
            using (_privileges.DisableSecurity())
            {
                addedReference = new StaticContentReference
                {
                    Size = fileSize,
                    BlobId = uploadReferenceInfo.UploadReferenceParameters.UploadBlob?.Id ?? Guid.Empty,
                    FileName = uploadReferenceInfo.FileName,
                    DataLocation = uploadReferenceInfo.UploadReferenceParameters.DataLocation,
                    LogicalPath = uploadReferenceInfo.UploadReferenceParameters.LogicalPath,
                    StaticContentDataType = StaticContentDataTypeEnum.OTHER,
                    StaticContentSecurityType = StaticContentSecurityTypeEnum.LINK,
                    CachePolicy = CachePolicyEnum.MINUTE_30
                };

                _referenceRepository.Identify(addedReference);
                _referenceRepository.Add(addedReference);

                AddFile(uploadReferenceInfo, keepSourceFile, addedReference);
            }

            return addedReference;
        }

        /// <summary>
        /// Returns null when no reference in the library has the same logical path, ignoring case.
        /// </summary>
        private StaticContentReference TryGetReference(string libname, UploadReferenceParameters uploadReferenceParameters)
        {
            return GetReferences(libname).FirstOrDefault(r => r.LogicalPath.Equals(uploadReferenceParameters.LogicalPath, StringComparison.OrdinalIgnoreCase));
        }

        private void ValidateFileExtension(string libname, string filename)
        {
            // Extension without its dot, so "photo.PNG" gives "PNG", which matches a whitelist
            // entry "png"; a name with no extension gives an empty string.
            var extension = Path.GetExtension(filename)?.TrimStart('.');

            var whiteList = GetWhiteList(libname);
            if (!whiteList.FileExtensions.Any(fileExtension => fileExtension.Name.Equals(extension, StringComparison.OrdinalIgnoreCase)))
            {
                throw StaticContentException.UnsupportedMediaType();
            }
        }

        /// <summary>
        /// Logs the attempt with the real user's name before CheckPathTraversal throws.
        /// </summary>
        private void CheckPathTraversalUploadFile(string libname, string libraryRootOnDisk, string dataLocationOnDisk)
        {
            CheckPathTraversal(libraryRootOnDisk, dataLocationOnDisk,
                               () => _systemLog.InfoFormat(new QrsLogData(_userContext),
                                                           "Attempt to upload file '{0}' outside of '{1}' {2} location by user '{3}' detected",
                                                           dataLocationOnDisk, libname, LogMessageEntityName,
                                                           _userContext.CurrentRealUser().UserName()));
        }

        private void CheckPathTraversalDeleteContent(string libname, string libraryRootOnDisk, string dataLocationOnDisk)
        {
            CheckPathTraversal(libraryRootOnDisk, dataLocationOnDisk,
                () => _systemLog.InfoFormat(new QrsLogData(_userContext),
                    "Attempt to delete content '{0}' outside of '{1}' {2} location by user '{3}' detected",
                    dataLocationOnDisk, libname, LogMessageEntityName,
                    _userContext.CurrentRealUser().UserName()));
        }

        /// <summary>
        /// A false result from the checker runs the callback and throws SecurityException; only
        /// PathTooLongException is caught here, so that SecurityException reaches the caller
        /// unchanged.
        /// </summary>
        private void CheckPathTraversal(string libraryRootOnDisk, string dataLocationOnDisk,
                                        Action onPathTraversalDetected)
        {
            try
            {
                if (!_pathTraversalChecker.CheckPath(libraryRootOnDisk, dataLocationOnDisk))
                {
                    onPathTraversalDetected();
                    throw new SecurityException(ErrorMessagePathTraversal);
                }
            }
            catch (PathTooLongException)
            {
                // An over-long path is reported by file name as a persistence failure, not as a
                // security failure.
                throw new PersistenceFailedException(new LocalizedResource(ErrorMessagePathTooLong, Path.GetFileName(dataLocationOnDisk)));
            }
        }

        private string GetDataLocationPathOnDisk(string dataLocationOnDisk)
        {
            string dataLocationPathOnDisk;
            try
            {
                // Splits off the folder; a root path such as "C:\" has no parent, and
                // Path.GetDirectoryName returns null for it.
                dataLocationPathOnDisk = Path.GetDirectoryName(dataLocationOnDisk);
            }
            catch (PathTooLongException)
            {
                throw new PersistenceFailedException(new LocalizedResource(ErrorMessagePathTooLong, Path.GetFileName(dataLocationOnDisk)));
            }

            if (dataLocationPathOnDisk == null)
            {
                throw new PersistenceFailedException(new LocalizedResource(ErrorMessageDestinationDirectoryInvalid, Path.GetFileName(dataLocationOnDisk)));
            }
            return dataLocationPathOnDisk;
        }

        // Returns list of deleted IDs
        private IList<Guid> DeleteReferencesWithLogicalPath(string libname, string logicalPath, string dataLocation)
        {
            // Deletes matching references and returns their IDs; for a folder path it also removes
            // the folder on disk.
            List<StaticContentReference> allRefsToDelete;
            var isDirectory = false;
            Func<StaticContentReference, bool> predicate;

            //if the path ends with a slash we're deleteing a whole folder so delte all the references that start with this logical path
            if (logicalPath.EndsWith("/", StringComparison.OrdinalIgnoreCase))
            {
                isDirectory = true;
                // Prefix match, so "/content/lib/img/" also catches "/content/lib/img/sub/b.png".
                predicate = r => r.LogicalPath.StartsWith(logicalPath, StringComparison.OrdinalIgnoreCase);
            }
            else
            {
                //else just delete the specific one
                predicate = r => r.LogicalPath.Equals(logicalPath, StringComparison.OrdinalIgnoreCase);
            }

            lock (UpdateLock)
            {
                // Lookup and delete both run under the lock, so an upload cannot add a matching
                // reference between them.
                allRefsToDelete = GetReferences(libname).Where(predicate).ToList();

                _transactionUtility.RunInTransaction(() =>
                {
                    allRefsToDelete.ForEach(r => { _referenceRepository.Delete(r.ID); });
                });
            }


            // The folder is deleted after the reference deletes have run, outside both the lock
            // and the transaction, and recursively with all its files.
            if (isDirectory)
            {
                var fileDataLocation = _fileDataLocationTranslator.GetDataLocationOnDisk(dataLocation);
                if (_fileSystem.DirectoryExists(fileDataLocation))
                {
                    _fileSystem.DirectoryDelete(fileDataLocation, true);
                }
            }

            return allRefsToDelete.Select(r => r.ID).ToList();
        }

        private void AddFile(UploadReferenceInfo uploadReferenceInfo,
                             bool keepSourceFile,
                             StaticContentReference associatedObject)
        {
            // Null for blob uploads, which have nothing to copy.
            var source = uploadReferenceInfo.FileInformation;
            var destinationPath = uploadReferenceInfo.DataLocationPathOnDisk;
            var destination = uploadReferenceInfo.DataLocationOnDisk;

            // A blob upload has no file to copy; its reference carries the blob id.
            if (source == null)
            {
                return;
            }

            try
            {
                // The folder is created before the source is checked, so a missing source can
                // leave an empty folder behind; the rollback cleanup removes such folders.
                if (!_fileSystem.DirectoryExists(destinationPath))
                {
                    _fileSystem.CreateDirectory(destinationPath);
                }

                if (!source.Exists)
                {
                    throw new PersistenceFailedException(new LocalizedResource(ErrorMessageFileNotFound, source.Name));
                }
            }
            catch (PathTooLongException)
            {
                throw new PersistenceFailedException(new LocalizedResource(ErrorMessagePathTooLong, source.Name));
            }
            catch (DirectoryNotFoundException)
            {
                throw new PersistenceFailedException(new LocalizedResource(ErrorMessageFileNotFound, source.Name));
            }
            catch (IOException)
            {
                throw new PersistenceFailedException(new LocalizedResource(ErrorMessageFileCouldNotBeAdded, source.Name));
            }

            // The copy is queued on the transaction utility rather than done here, together with
            // keepSourceFile and the reference it belongs to.
            _transactionUtility.QueueFileSystemRequests(FileSystemRequest.UploadFileRequest(source, destinationPath,
                                                                                            destination,
                                                                                            keepSourceFile,
                                                                                            associatedObject, _userContext));
        } 
        
        

        /// <summary>
        /// Walks upward from path, stopping at the first folder that still holds files anywhere
        /// below it, then deletes the highest empty folder found. With root R and path R\lib\a\b,
        /// if a holds only b and lib holds another file, R\lib\a is deleted.
        /// </summary>
        private void DeleteEmptyDir(string path)
        {
            // No directory to delete above the "root" directory for this content type (content library or app content)
            var staticContentRoot = _fileDataLocationTranslator.GetDataLocationOnDisk(Path.Combine("%StaticContentRoot%", GetRootFolderName));
            // A path outside this content type's root is left alone, and the loop stops at the
            // root, so the root folder itself is never deleted.
            if (_fileSystem.DirectoryExists(path) && path.StartsWith(staticContentRoot, StringComparison.OrdinalIgnoreCase))
            {
                string deletedPath = null;
                while (!path.Equals(staticContentRoot))
                {
                    if (_fileSystem.DirectoryGetFiles(path, "*.*", SearchOption.AllDirectories).Length != 0)
                    {
                        break;
                    }

                    deletedPath = path;
                    // Covers both "\" and the platform's own separator when stepping up one level.
                    var lastIndexOf = path.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
                    path = path.Substring(0, lastIndexOf);
                }

                if (deletedPath != null)
                {
                    _fileSystem.DirectoryDelete(deletedPath, true);
                }
            }
        }

        /// <summary>
        /// Rollback cleanup for one created reference: removes its file if it exists, then any
        /// folders it left empty.
        /// </summary>
        private void DeleteFileAndDirIfEmpty(UploadReferenceInfo uploadReferenceInfo)
        {
            var destination = uploadReferenceInfo.DataLocationOnDisk;
            var destinationPath = uploadReferenceInfo.DataLocationPathOnDisk;

            try
            {
                if (_fileSystem.FileExists(destination))
                {
                    _fileSystem.FileDelete(destination);
                }

                DeleteEmptyDir(destinationPath);
            }
            catch (PathTooLongException)
            {
                throw new PersistenceFailedException(new LocalizedResource(ErrorMessagePathTooLong, Path.GetFileName(destination)));
            }
        }

        /// <summary>
        /// Blob uploads are logged with the blob id and file uploads with the data location;
        /// overwrites get a suffix, and each entry carries the new reference's ID.
        /// </summary>
        private void LogUploadResult(string libname, UploadReferenceInfo uploadReferenceInfo)
        {
            string logMsg;
            if (uploadReferenceInfo.AddedReference.BlobId != Guid.Empty)
            {
                logMsg = string.Format(CultureInfo.InvariantCulture,
                                       "File with path '{0}' and blob id '{1}' uploaded to {2} '{3}'",
                                       uploadReferenceInfo.UploadReferenceParameters.LogicalPath,
                                       uploadReferenceInfo.AddedReference.BlobId,
                                       LogMessageEntityName, libname);
            }
            else
            {
                logMsg = string.Format(CultureInfo.InvariantCulture,
                                       "File with path '{0}' and data location '{1}' uploaded to {2} '{3}'", 
                                       uploadReferenceInfo.UploadReferenceParameters.LogicalPath,
                                       uploadReferenceInfo.UploadReferenceParameters.DataLocation,
                                       LogMessageEntityName, libname);
            }

            logMsg = uploadReferenceInfo.ContentExists
              ? logMsg + ". Previous existing content overwritten"
          : logMsg;

            _auditLog.Info(new AuditLogData(AuditLogData.UserAction.Add, _userContext, uploadReferenceInfo.AddedReference.ID), logMsg);
        }
        /// <summary>
        /// Holds one item's state across the validation pass, the locked checks, the transaction
        /// and logging.
        /// </summary>
        protected class UploadReferenceInfo
        {
            public UploadReferenceParameters UploadReferenceParameters { get; set; }
            public IFileInformation FileInformation { get; set; }
            public string DataLocationOnDisk { get; set; }
            public string DataLocationPathOnDisk { get; set; }
            public StaticContentReference AddedReference { get; set; }
            /// <summary>
            /// Stays false unless the conflict check ran and found a stored reference with the same
            /// logical path.
            /// </summary>
            public bool ContentExists { get; set; }
            public string FileName { get; set; }
        }
    }
}
