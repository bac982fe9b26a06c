/*
 * Describes one pending file system operation, either uploading a file or deleting a file or
 * directory, together with the repository object and user it concerns. The static factories set
 * only the properties their kind of request needs. Upload requests carry FileToUpload and
 * FilePath, while delete requests leave both null. SourceFile derives a display name from
 * whichever properties are set and is used when failures are reported.
 */
using Garvovex.RulesEngine;
using Garvovex.Sense.IO;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Repository.Common
{
    /// <summary>
    /// Class representing a file system request that should be executed
    /// </summary>
    public class FileSystemRequest
    {
        public enum RequestTypeEnum
        {
            Upload, Delete
        };

        public enum TargetTypeEnum
        {
            File, Directory
        };

        public RequestTypeEnum RequestType { get; set; }
        public IRepositoryObject AssociatedObject { get; set; }
        public IUserContext UserContext { get; set; }
        public TargetTypeEnum TargetType { get; set; }
        /// <summary>
        /// For deletes this is the file or directory to remove; for uploads it is the directory
        /// that will contain FilePath.
        /// </summary>
        public string Location { get; set; }
        public IFileInformation FileToUpload { get; set; }
        public string FilePath { get; set; }
        /// <summary>
        /// When true the upload copies FileToUpload and leaves it in place; when false it moves it
        /// to FilePath.
        /// </summary>
        public bool KeepSourceFile { get; set; }

        /// <summary>
        /// Produces a delete request for either a file or a directory; FileToUpload, FilePath and
        /// KeepSourceFile stay at their defaults.
        /// </summary>
        public static FileSystemRequest DeleteRequest(string location, TargetTypeEnum targetType, IRepositoryObject associatedObject, IUserContext userContext)
        {
            return new FileSystemRequest
            {
                RequestType = RequestTypeEnum.Delete,
                TargetType = targetType,
                Location = location,
                AssociatedObject = associatedObject,
                UserContext = userContext
            };
        }

        public static FileSystemRequest DirectoryDeleteRequest(string directoryLocation, IRepositoryObject associatedObject, IUserContext userContext)
        {
            return DeleteRequest(directoryLocation, TargetTypeEnum.Directory, associatedObject, userContext);
        }

        public static FileSystemRequest UploadFileRequest(IFileInformation fileToUpload, string directoryLocation, string filePath, bool keepSourceFile, IRepositoryObject associatedObject, IUserContext userContext)
        {
            return new FileSystemRequest
            {
                RequestType = RequestTypeEnum.Upload,
                TargetType = TargetTypeEnum.File,
                FileToUpload = fileToUpload,
                Location = directoryLocation,
                FilePath = filePath,
                KeepSourceFile = keepSourceFile,
                AssociatedObject = associatedObject,
                UserContext = userContext
            };
        }

        /// <summary>
        /// Upload gives FileToUpload.Name, a file delete gives Location, and a directory delete or
        /// any other combination gives an empty string. For an Upload request, FileToUpload must be
        /// set before this is read.
        /// </summary>
        public string SourceFile
        {
            get
            {
                switch (RequestType)
                {
                    case RequestTypeEnum.Upload:
                        return FileToUpload.Name;
                    case RequestTypeEnum.Delete:
                        switch (TargetType)
                        {
                            case TargetTypeEnum.Directory:
                                return string.Empty;
                            case TargetTypeEnum.File:
                                return Location;
                        }
                        break;
                }
                return string.Empty;
            }
        }
    }
}
