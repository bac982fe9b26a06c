/*
 * Carries out queued file system requests one at a time, sending each to an upload or delete
 * routine according to its RequestType. Any exception inside those routines is caught and written
 * to the system log rather than thrown, so a failing request does not stop the ones after it.
 * Deletes also write an audit entry naming the user and the associated object. Error and audit
 * texts are built from the request. The associated object's type comes from the type resolver and
 * is compared against a few domain types to choose more specific wording.
 */
using System;
using System.Globalization;
using System.IO;
using Garvovex.RulesEngine;
using Garvovex.Sense.Common;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Repository.Core.Logging;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Repository.Common
{
    public class FileSystemRequestManager : IFileSystemRequestManager
    {
        private readonly IFileSystem _fileSystem;
        private readonly IQSLog _auditLog;
        private readonly IQSLog _systemLog;
        private readonly ITypeResolver _typeResolver;

        /// <summary>
        /// Two loggers are taken from the log manager: the audit facility for delete records and
        /// the repository data facility for failures.
        /// </summary>
        public FileSystemRequestManager(IFileSystem fileSystem, IQSLogManager logManager, ITypeResolver typeResolver)
        {
            _fileSystem = fileSystem;
            _auditLog = logManager.GetLogger(Facility.Audit, typeof(FileSystemRequestManager));
            _systemLog = logManager.GetLogger(Facility.RepositoryData, typeof(FileSystemRequestManager));
            _typeResolver = typeResolver;
        }

        /// <summary>
        /// Requests run in enumeration order; a RequestType outside Upload and Delete is ignored.
        /// </summary>
        public void Execute(System.Collections.Generic.IEnumerable<FileSystemRequest> requests)
        {
            foreach (FileSystemRequest request in requests)
            {
                switch (request.RequestType)
                {
                    case FileSystemRequest.RequestTypeEnum.Upload:
                        ExecuteUpload(request);
                        break;
                    case FileSystemRequest.RequestTypeEnum.Delete:
                        ExecuteDelete(request);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// A target that does not exist is skipped without error, and directories are removed
        /// together with their contents.
        /// </summary>
        private void ExecuteDelete(FileSystemRequest request)
        {
            try
            {
                switch (request.TargetType)
                {
                    case FileSystemRequest.TargetTypeEnum.Directory:
                        if (_fileSystem.DirectoryExists(request.Location))
                            _fileSystem.DirectoryDelete(request.Location, recursive: true, throwOnError: true);
                        break;
                    case FileSystemRequest.TargetTypeEnum.File:
                        if (_fileSystem.FileExists(request.Location))
                        {
                            // In case the file is read only
                            _fileSystem.FileSetAttributes(request.Location, FileAttributes.Normal);
                            _fileSystem.FileDelete(request.Location, false);
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                LogException(request, e);
            }

            // The audit entry is written after the try block, so it is recorded both when the
            // delete succeeds and when it fails and has been logged.
            LogAuditMessage(request);

        }

        /// <summary>
        /// Makes sure the target directory exists, removes any file already at FilePath, then
        /// copies or moves FileToUpload there. Deleting first lets MoveTo, which gets no overwrite
        /// flag here, place the file where an older one was.
        /// </summary>
        private void ExecuteUpload(FileSystemRequest request)
        {
            try
            {
                if (!_fileSystem.DirectoryExists(request.Location))
                {
                    _fileSystem.CreateDirectory(request.Location);
                }

                // overwrite anyway
                if (_fileSystem.FileExists(request.FilePath))
                {
                    _fileSystem.FileDelete(request.FilePath, false);
                }

                if (request.KeepSourceFile)
                    request.FileToUpload.CopyTo(request.FilePath, overwrite: true);
                else
                    request.FileToUpload.MoveTo(request.FilePath);
            }
            catch (Exception e)
            {
                LogException(request, e);
            }
        }

        /// <summary>
        /// Builds a message only for delete requests; any other request type gets an empty message
        /// but is still logged with the Delete action. Without an associated object the entry
        /// carries Guid.Empty as its ID.
        /// </summary>
        private void LogAuditMessage(FileSystemRequest request)
        {
            string auditMessage = string.Empty;
            Type typeOfAssociatedObject = request.AssociatedObject == null ? null : _typeResolver.GetType(request.AssociatedObject.GetType());
            if (request.RequestType == FileSystemRequest.RequestTypeEnum.Delete)
            {
                if (request.TargetType == FileSystemRequest.TargetTypeEnum.File)
                {
                    // Static content references are reported by their logical path and data
                    // location instead of the request's Location.
                    if (typeOfAssociatedObject == typeof(StaticContentReference))
                    {
                        // Static content has a logical path and a data location i.e. we should have TWO imports registered in the logs until Events fetches the imports based on logical path
                        StaticContentReference staticContentReference = (StaticContentReference)request.AssociatedObject;
                        auditMessage = string.Format(CultureInfo.InvariantCulture, "File with path '{0}' and data location '{1}' deleted", staticContentReference.LogicalPath, staticContentReference.DataLocation);
                    }
                    else
                    {
                        // With no associated object the type name and ID are null and format as
                        // empty text, e.g. "File with path 'x' for   deleted".
                        auditMessage = string.Format(CultureInfo.InvariantCulture, "File with path '{0}' for {1} {2} deleted", request.Location, typeOfAssociatedObject?.Name, request.AssociatedObject?.ID);
                    }
                }
                else
                {
                    auditMessage = string.Format(CultureInfo.InvariantCulture, "Directory with path '{0}' for {1} {2} deleted", request.Location, typeOfAssociatedObject?.Name, request.AssociatedObject?.ID);
                }
            }

            _auditLog.Info(new AuditLogData(AuditLogData.UserAction.Delete, request.UserContext, request.AssociatedObject?.ID ?? Guid.Empty), auditMessage);
        }

        /// <summary>
        /// The message has three parts: what failed, an optional " associated with Type:ID" suffix
        /// when a type was resolved, and a reason from GetErrorMessage. For example: "Failed to
        /// delete Directory d associated with T:id due to error ...". Delete failures are logged as
        /// warnings and upload failures as errors.
        /// </summary>
        private void LogException(FileSystemRequest request, Exception exception)
        {
            string message = string.Empty;
            Type typeOfAssociatedObject = request.AssociatedObject == null ? null : _typeResolver.GetType(request.AssociatedObject.GetType());
            if (request.RequestType == FileSystemRequest.RequestTypeEnum.Delete)
            {
                message = string.Format(CultureInfo.InvariantCulture, "Failed to delete {0} {1}", request.TargetType, request.Location);
            }
            else
            {
                // For uploads this reads FileToUpload.FullName, so the request must have a file
                // set.
                message = string.Format(CultureInfo.InvariantCulture, "Failed to upload {0}", request.FileToUpload.FullName);
            }

            if (typeOfAssociatedObject != null)
            {
                message += string.Format(CultureInfo.InvariantCulture, " associated with {0}:{1}", typeOfAssociatedObject.Name, request.AssociatedObject.ID);
            }

            message += " due to error " + GetErrorMessage(request, exception);

            if (request.RequestType == FileSystemRequest.RequestTypeEnum.Delete)
            {
                _systemLog.Warn(message, exception);
                return;
            }

            _systemLog.Error(message, exception);
        }

        /// <summary>
        /// Chooses a reason by the exception's exact runtime type, so a subclass matches only its
        /// own branch. A FileNotFoundException reaches the not-found branch, not the IOException
        /// one, and any type not listed falls through to the exception's own Message.
        /// </summary>
        private string GetErrorMessage(FileSystemRequest request, Exception exception)
        {
            string specificExceptionErrorMessage = string.Empty;
            if (exception.GetType() == typeof(PathTooLongException))
            {
                // Default wording; the checks below replace it when the associated object is one
                // of four domain types, and because those types differ, at most one check applies.
                // The text reports request.Location, which for uploads is the directory, not
                // FilePath.
                specificExceptionErrorMessage = "The destination path is too long: {0}";

                Type typeOfAssociatedObject = request.AssociatedObject == null ? null : _typeResolver.GetType(request.AssociatedObject.GetType());
                if (typeOfAssociatedObject != null)
                {
                    if (typeOfAssociatedObject == typeof(StaticContentReference))
                    {
                        specificExceptionErrorMessage = "The destination path (filepath including library name) is too long: {0}";
                    }
                    if (typeOfAssociatedObject == typeof(SharedContent))
                    {
                        specificExceptionErrorMessage = "The destination path for the shared content is too long: {0}";
                    }
                    if (typeOfAssociatedObject == typeof(Extension))
                    {
                        specificExceptionErrorMessage = "The destination path (file path including extension name) is too long for the following file: {0}";
                    }
                    if (typeOfAssociatedObject == typeof(AppContent))
                    {
                        specificExceptionErrorMessage = "The destination path for the app content library for the following app is too long: {0}";
                    }
                }
                return string.Format(CultureInfo.InvariantCulture, specificExceptionErrorMessage, request.Location);
            }
            else if (exception.GetType() == typeof(FileNotFoundException) || exception.GetType() == typeof(DirectoryNotFoundException))
            {
                // SourceFile is the upload's file name or the deleted file's path, and empty for
                // directory deletes.
                return string.Format(CultureInfo.InvariantCulture, "Cannot find the following file: {0}", request.SourceFile);
            }
            else if (exception.GetType() == typeof(IOException))
            {
                return string.Format(CultureInfo.InvariantCulture, "Cannot add the following file: {0}. There might be a problem accessing it.", request.SourceFile);
            }
            return exception.Message;
        }
    }
}
