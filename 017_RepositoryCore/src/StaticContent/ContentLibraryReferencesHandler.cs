/*
 * Stores uploaded files in named content libraries by plugging library-specific behaviour into
 * AbstractReferencesHandler, with the library name itself serving as the key. Libraries are found
 * by a case-insensitive name match, and with no stored whitelist the default Static whitelist
 * applies. Upload and delete calls turn relative paths into data-location and logical paths
 * through IStaticContentFolderUtil, then hand off to the inherited UploadReferences and
 * DeleteContent. No quota is enforced, source files are not kept, and extension validation is
 * never skipped.
 */
using System.Collections.Generic;
using System.Linq;
using Repository.Core.Exceptions;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Core.StaticContent.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Security;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using System;
using System.Linq.Expressions;
using Repository.Localization;
using System.Reflection;
using System.Globalization;

namespace Repository.Core.StaticContent
{
    public class ContentLibraryReferencesHandler : AbstractReferencesHandler, IContentLibraryReferencesHandler
    {
        /// <summary>
        /// Static, so all instances of this handler share one lock object, which is separate from
        /// the app content handler's lock.
        /// </summary>
        private static readonly object _updateLock = new object();
        /// <summary>
        /// Static so it can be passed into the base(...) call for logger creation, and it is reused
        /// for audit logging.
        /// </summary>
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
        private readonly IModelRepository<ContentLibrary> _repository;
        private readonly IDefaultFileExtensionWhiteListCache _defaultFileExtensionWhiteListCache;
        private readonly IStaticContentFolderUtil _staticContentFolderUtil;
        private readonly ILogMaster _logMaster;
        private readonly IQSLogManager _logManager;
        private readonly IUserContext _userContext;

        /// <summary>
        /// Like the app content handler, except that no App or quota repository is needed.
        /// </summary>
        public ContentLibraryReferencesHandler(
            IModelRepository<ContentLibrary> repository,
            IModelRepository<StaticContentReference> referenceRepository,
            IDefaultFileExtensionWhiteListCache defaultFileExtensionWhiteListCache,
            IPathTraversalChecker pathTraversalChecker,
            IFileDataLocationTranslator fileDataLocationTranslator,
            ITransactionUtility transactionUtility,
            IPrivileges privileges,
            IFileSystem fileSystem,
            INodeConfig nodeConfig,
            IQSLogManager logManager,
            IUserContext userContext,
            IStaticContentFolderUtil staticContentFolderUtil,
            ILogMaster logMaster)
            : base(referenceRepository, pathTraversalChecker, fileDataLocationTranslator, transactionUtility, privileges, fileSystem, nodeConfig, userContext, logManager.GetLogger(Facility.Repository, _declaringType), logManager.GetLogger(Facility.Default, _declaringType))
        {
            _repository = repository;
            _defaultFileExtensionWhiteListCache = defaultFileExtensionWhiteListCache;
            _staticContentFolderUtil = staticContentFolderUtil;
            _logMaster = logMaster;
            _logManager = logManager;
            _userContext = userContext;
        }

        protected override object UpdateLock
        {
            get { return _updateLock; }
        }

        protected override Expression<Func<string>> ErrorMessagePathTooLong
        {
            get { return () => QRS.repository_core_staticcontent_contentlibrary_destination_path_too_long; }
        }

        protected override Expression<Func<string>> ErrorMessageFileNotFound
        {
            get { return () => QRS.repository_core_staticcontent_contentlibrary_file_not_found; }
        }

        protected override Expression<Func<string>> ErrorMessageFileCouldNotBeAdded
        {
            get { return () => QRS.repository_core_staticcontent_contentlibrary_file_could_not_be_added; }
        }

        protected override Expression<Func<string>> ErrorMessageDestinationDirectoryInvalid
        {
            get { return () => QRS.repository_core_staticcontent_contentlibrary_destination_directory_invalid; }
        }

        protected override Expression<Func<string>> ErrorMessageReferenceAlreadyExists
        {
            get { return () => QRS.repository_core_staticcontent_contentlibrary_file_reference_already_exists; }
        }

        protected override Expression<Func<string>> ErrorMessagePathTraversal
        {
            get { return () => QRS.repository_core_staticcontent_contentlibrary_path_traversal; }
        }

        protected override Expression<Func<string>> ErrorMessageEntityNotFound
        {
            get
            {
                // GetContentLibrary formats this resource with the library name that was not
                // found.
                return () => QRS.repository_core_staticcontent_contentlibrary_not_found;
            }
        }

        protected override string LogMessageEntityName
        {
            get { return "content library"; }
        }

        /// <summary>
        /// Names the root folder for content libraries; the app content handler uses "AppContent".
        /// </summary>
        protected override string GetRootFolderName
        {
            get
            {
                return "Content";
            }
        }

        protected override void CheckQuota(List<UploadReferenceInfo> referenceInfos, string libraryRoot, bool overwrite, IEnumerable<StaticContentReference> currentReferences)
        {
        } // No quota checks for content libraries

        /// <summary>
        /// On create, a ContentLibrary is named with libname exactly as given, so its casing is
        /// kept. Otherwise the new references are appended to the existing library, those whose ID
        /// is in deletedReferenceIDList are removed (new ones included), and the library is
        /// updated.
        /// </summary>
        protected override object AddReferences(IEnumerable<StaticContentReference> references, string libname, bool createLib, Action<object> propertyToSetAction, IList<Guid> deletedReferenceIDList)
        {
            if (createLib == true)
            {
                var contentLibrary = new ContentLibrary
                {
                    Name = libname,
                    References = references.ToList(),
                };

                // The callback runs before Identify and Add, so anything it sets is stored with
                // the new library.
                propertyToSetAction(contentLibrary);
                contentLibrary.Identify();

                return _repository.Add(contentLibrary);
            }

            var mutableContentLibrary = GetContentLibrary(libname).ToMutable();
            
            mutableContentLibrary.References.AddRange(references);
            mutableContentLibrary.References = mutableContentLibrary.References.Where(r => !deletedReferenceIDList.Contains(r.ID)).ToList();
            propertyToSetAction(mutableContentLibrary);

            return _repository.Update(mutableContentLibrary);
        }

        protected override IEnumerable<StaticContentReference> GetReferences(string libname)
        {
            // Throws EntityNotFoundException when no library matches the name.
            return GetContentLibrary(libname).References;
        }

        private ContentLibrary GetContentLibrary(string libname, bool throwIfNotFound = true)
        {
            // Both sides are lower-cased, so "Docs" and "docs" find the same library.
            var contentLibrary = _repository.GetOrDefault(x => x.Name.ToLower() == libname.ToLower());

            if (contentLibrary == null && throwIfNotFound)
            {
                throw new EntityNotFoundException(new LocalizedResource(ErrorMessageEntityNotFound, libname));
            }

            return contentLibrary;
        }

        protected override bool LibraryExists(string libname)
        {
            return GetContentLibrary(libname, false) != null;
        }

        protected override FileExtensionWhiteList GetWhiteList(string libname)
        {
            // Falls back to the default Static whitelist when the library is missing or has no
            // WhiteList.
            return GetContentLibrary(libname, false)?.WhiteList ?? _defaultFileExtensionWhiteListCache.Get(ContentLibraryType.Static);
        }

        /// <summary>
        /// Single-file wrapper that passes false for createLib and a no-op callback; the external
        /// path is built from the relative path alone.
        /// </summary>
        public string UploadFile(UploadFileInfo info, string libname, bool overwrite)
        {
            UploadFiles(new List<UploadFileInfo> { info }, libname, overwrite, false, obj => { });
            return _staticContentFolderUtil.GetExternalPath(info.RelativePath);
        }

        /// <summary>
        /// Only SourceFilePath is mapped as a source, so UploadBlob stays null. The call passes
        /// false for keeping source files and false for skipping extension validation, so every
        /// upload is validated.
        /// </summary>
        public ContentLibrary UploadFiles(IEnumerable<UploadFileInfo> infos, string libname, bool overwrite, bool createLib, Action<ContentLibrary> propertySetDuringCreation)
        {
            // Reuses a given list, or materializes a lazy sequence once so logging and mapping see
            // the same items.
            var uploadFileInfos = infos as IList<UploadFileInfo> ?? infos.ToList();
            LogUpload(uploadFileInfos, libname);

            return (ContentLibrary)UploadReferences(
                uploadFileInfos.Select(path => new UploadReferenceParameters
                {
                    DataLocation = _staticContentFolderUtil.GetContentLibraryDataLocationFilePath(libname, path.RelativePath),
                    LogicalPath = _staticContentFolderUtil.GetContentLibraryLogicalPath(libname, path.RelativePath),
                    UploadFilePath = path.SourceFilePath
                }).ToList(),
                libname,
                _staticContentFolderUtil.GetContentLibraryDataLocationFolder(libname),
                overwrite, 
                createLib,
                false,
                false,
                obj => propertySetDuringCreation((ContentLibrary)obj));
        }

        /// <summary>
        /// Writes one audit entry per file with the library name as the target, always naming the
        /// source file path.
        /// </summary>
        private void LogUpload(IEnumerable<UploadFileInfo> uploadFileInfos, string libname)
        {
            foreach (var fileInfo in uploadFileInfos)
            {
                // Written before the upload runs, with the fixed status 0 "Success" and the
                // content library upload route.
                _logMaster.AddAuditActivityLogging(_logManager, _declaringType, _userContext, "0", libname, "/qrs/contentlibrary/upload", UseCase.StaticContent_Upload, 0, "Success", string.Format(CultureInfo.InvariantCulture, "Content library content with name '{0}', relative path '{1}', source file path '{2}' will be uploaded", libname, fileInfo.RelativePath, fileInfo.SourceFilePath), null);
            }
        }

        /// <summary>
        /// Builds the logical path, data location and library folder from the same name and
        /// relative path before delegating to the base DeleteContent.
        /// </summary>
        public void DeleteContent(string libname, string relativePath)
        {
            var logicalPath = _staticContentFolderUtil.GetContentLibraryLogicalPath(libname, relativePath);
            var dataLocationPath = _staticContentFolderUtil.GetContentLibraryDataLocationFilePath(libname, relativePath);
            var dataLocationFolder = _staticContentFolderUtil.GetContentLibraryDataLocationFolder(libname);

            DeleteContent(libname, logicalPath, dataLocationPath, dataLocationFolder);
        }
    }
}
