/*
 * Adapts the shared reference-handling base class to shared content entities, which are identified
 * by GUID and hold a list of StaticContentReference items. This class supplies the base with its
 * update lock, error messages, root folder name and hooks for reading, checking and updating the
 * SharedContent entity. The public upload and delete methods turn a shared content ID and relative
 * path into data-location and logical paths through the folder utility. They then call the base
 * UploadReferences or DeleteContent with the ID string as the library name. Uploads write one
 * audit entry per file before the base call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using JetBrains.Annotations;

using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Security;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Core.StaticContent.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Localization;

namespace Repository.Core.StaticContent
{
    [UsedImplicitly]
    public class SharedContentReferencesHandler : AbstractReferencesHandler, ISharedContentReferencesHandler
    {
        public SharedContentReferencesHandler(IModelRepository<SharedContent> repository,
                                              IModelRepository<StaticContentReference> referenceRepository, IDefaultFileExtensionWhiteListCache defaultFileExtensionWhiteListCache, IPathTraversalChecker pathTraversalChecker, IFileDataLocationTranslator fileDataLocationTranslator, ITransactionUtility transactionUtility, IPrivileges privileges, IFileSystem fileSystem, INodeConfig nodeConfig, IQSLogManager logManager, IUserContext userContext, IStaticContentFolderUtil staticContentFolderUtil, ILogMaster logMaster)
            : base(referenceRepository, pathTraversalChecker, fileDataLocationTranslator, transactionUtility, privileges, fileSystem, nodeConfig, userContext, logManager.GetLogger(Facility.Unknown, _declaringType), logManager.GetLogger(Facility.Audit, _declaringType))
        {
            _repository = repository;
            _defaultFileExtensionWhiteListCache = defaultFileExtensionWhiteListCache;
            _staticContentFolderUtil = staticContentFolderUtil;
            _logMaster = logMaster;
            _logManager = logManager;
            _userContext = userContext;
        }

        /// <summary>
        /// The lock is static, so every instance of this handler serialises its updates on the same
        /// object.
        /// </summary>
        protected override object UpdateLock => _updateLock;

        /// <summary>
        /// Messages are lambdas over resource properties, the form that LocalizedResource takes
        /// below. Only this message and the entity-not-found message use shared-content resources;
        /// the rest reuse content library ones.
        /// </summary>
        protected override Expression<Func<string>> ErrorMessagePathTooLong => () => QRS.repository_core_staticcontent_sharedcontent_destination_path_too_long;

        protected override Expression<Func<string>> ErrorMessageFileNotFound => () => QRS.repository_core_staticcontent_contentlibrary_file_not_found;
        
        protected override Expression<Func<string>> ErrorMessageFileCouldNotBeAdded => () => QRS.repository_core_staticcontent_contentlibrary_file_could_not_be_added;
        
        protected override Expression<Func<string>> ErrorMessageDestinationDirectoryInvalid => () => QRS.repository_core_staticcontent_contentlibrary_destination_directory_invalid;

        protected override Expression<Func<string>> ErrorMessageReferenceAlreadyExists => () => QRS.repository_core_staticcontent_contentlibrary_file_reference_already_exists;

        protected override Expression<Func<string>> ErrorMessagePathTraversal => () => QRS.repository_core_staticcontent_contentlibrary_path_traversal;

        protected override Expression<Func<string>> ErrorMessageEntityNotFound => () => QRS.repository_core_staticcontent_sharedcontent_not_found;

        protected override string LogMessageEntityName => "shared content";

        protected override string GetRootFolderName => "SharedContent";

        protected override void CheckQuota(List<UploadReferenceInfo> fileInfoes, string libraryRoot, bool overwrite, IEnumerable<StaticContentReference> currentReferences)
        {
            // Do nothing. Quota not implemented for shared content yet
        }

        /// <summary>
        /// Loads the entity, throwing if it is missing, and works on a mutable copy. It appends the
        /// new references, then drops every reference whose ID is in the deleted list. The filter
        /// runs after the append, so a new reference whose ID is on that list is dropped too. The
        /// callback runs on the copy before Update, so its changes are saved in the same update.
        /// </summary>
        protected override object AddReferences(IEnumerable<StaticContentReference> references, string libname, bool createLib, Action<object> propertyToSetAction, IList<Guid> deletedReferenceIDList)
        {
            var sharedContent = GetSharedContent(libname).ToMutable();

            sharedContent.References.AddRange(references);

            sharedContent.References = sharedContent.References.Where(r => !deletedReferenceIDList.Contains(r.ID)).ToList();
            
            propertyToSetAction(sharedContent);

            return _repository.Update(sharedContent);
        }

        protected override IEnumerable<StaticContentReference> GetReferences(string libname)
        {
            return GetSharedContent(libname).References;
        }

        /// <summary>
        /// A missing entity gives false here instead of EntityNotFoundException.
        /// </summary>
        protected override bool LibraryExists(string libname)
        {
            return GetSharedContent(libname, throwIfNotFound: false) != null;
        }

        protected override FileExtensionWhiteList GetWhiteList(string libname)
        {
            // Uses the entity's own whitelist when it has one. A missing entity or a null
            // whitelist falls back to the cached shared-content default.
            return GetSharedContent(libname, throwIfNotFound: false)?.WhiteList ?? _defaultFileExtensionWhiteListCache.Get(ContentLibraryType.SharedContent);
        }

        /// <summary>
        /// A single-file wrapper with a no-op callback. The returned external path is built from
        /// the relative path alone, not from the shared content ID.
        /// </summary>
        public string UploadFile(UploadFileInfo info, Guid sharedContentId, bool overwrite)
        {
            UploadFiles(new[] {info}, sharedContentId, overwrite, obj => { });

            return _staticContentFolderUtil.GetExternalPath(info.RelativePath);
        }

        public SharedContent UploadFiles(IEnumerable<UploadFileInfo> infos, Guid sharedContentId, bool overwrite, Action<SharedContent> propertySetDuringCreation)
        {
            // The sequence is materialised once because both LogUpload and the Select below
            // enumerate it.
            var fileInfoes = infos as IList<UploadFileInfo> ?? infos.ToList();

            // Audit entries are written before the upload, so they record intended uploads even if
            // the upload then fails.
            LogUpload(fileInfoes, sharedContentId);

            // Each file is mapped to a data-location path and a logical path under this shared
            // content ID. The callback wrapper casts the base's object back to SharedContent
            // before invoking the caller's action.
            return (SharedContent)UploadReferences(fileInfoes.Select(path => new UploadReferenceParameters
            {
                DataLocation = _staticContentFolderUtil.GetSharedContentDataLocationFilePath(sharedContentId, path.RelativePath), 
                LogicalPath = _staticContentFolderUtil.GetSharedContentLogicalPath(sharedContentId, path.RelativePath), 
                UploadFilePath = path.SourceFilePath 
            }).ToList(), sharedContentId.ToString(), _staticContentFolderUtil.GetSharedContentDataLocationFolder(sharedContentId), overwrite, false, false, skipFileExtensionValidation: false, propertyToSetAction: sharedContent => propertySetDuringCreation((SharedContent)sharedContent));
        }

        private void LogUpload(IEnumerable<UploadFileInfo> uploadFileInfos, Guid sharedContentId)
        {
            foreach (var uploadFileInfo in uploadFileInfos)
            {
                // One audit entry per file, logged at Debug level with the fixed values "0" and
                // "Success" and a message describing the pending upload.
                _logMaster.AddAuditActivityLogging(
                    _logManager,
                    _declaringType,
                    _userContext,
                    "0",
                    sharedContentId.ToString(),
                    "/qrs/sharedcontent/upload",
                    UseCase.SharedContentFileUpload,
                    0,
                    "Success",
                    string.Format(CultureInfo.InvariantCulture, "Shared content with id '{0}', relative path '{1}', source file path '{2}' will be uploaded", sharedContentId, uploadFileInfo.RelativePath, uploadFileInfo.SourceFilePath),
                    null, false, QSLogLevel.Debug);
            }
        }

        public void DeleteContent(Guid sharedContentId, string relativePath)
        {
            var logicalPath = _staticContentFolderUtil.GetSharedContentLogicalPath(sharedContentId, relativePath);
            var fileDataLocation = _staticContentFolderUtil.GetSharedContentDataLocationFilePath(sharedContentId, relativePath);
            var dataLocationFolder = _staticContentFolderUtil.GetSharedContentDataLocationFolder(sharedContentId);

            // The ID string is passed as the library name, matching the library name used for
            // uploads.
            base.DeleteContent(sharedContentId.ToString(), logicalPath, fileDataLocation, dataLocationFolder);
        }

        private SharedContent GetSharedContent(string libname, bool throwIfNotFound = true)
        {
            // Guid.Parse throws FormatException on a library name that is not a GUID, even when
            // throwIfNotFound is false.
            return GetSharedContent(Guid.Parse(libname), throwIfNotFound);
        }

        private SharedContent GetSharedContent(Guid sharedContentId, bool throwIfNotFound = true)
        {
            var sharedContent = _repository.GetOrDefault(sharedContentId);
            // When throwing is not requested, a missing entity is returned as null for the caller
            // to handle.
            if (sharedContent == null && throwIfNotFound)
            {
                throw new EntityNotFoundException(new LocalizedResource(ErrorMessageEntityNotFound, sharedContentId));
            }

            return sharedContent;
        }

        private readonly IModelRepository<SharedContent> _repository;
        private readonly IDefaultFileExtensionWhiteListCache _defaultFileExtensionWhiteListCache;
        private readonly IStaticContentFolderUtil _staticContentFolderUtil;
        private readonly ILogMaster _logMaster;
        private readonly IQSLogManager _logManager;
        private readonly IUserContext _userContext;

        
        
        private static readonly object _updateLock = new object();
        /// <summary>
        /// Must be static because the constructor passes it to the base constructor call, before
        /// instance fields exist. It is resolved once through reflection.
        /// </summary>
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
    }
}
