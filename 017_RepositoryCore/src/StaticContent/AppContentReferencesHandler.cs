/*
 * Stores uploaded files as content belonging to an app by plugging app-specific behaviour into
 * AbstractReferencesHandler. The library name passed through the base class is the app's ID in
 * string form, and it is parsed back with Guid.Parse whenever the AppContent or App entity is
 * needed. The public methods turn app-relative paths into data-location and logical paths through
 * IStaticContentFolderUtil, then hand the real work to the inherited UploadReferences and
 * DeleteContent. Size limits come from a single AppContentQuota record, which CheckQuota applies
 * before files are stored. BlobInfo, UploadFileInfo and UploadReferenceParameters carry an
 * upload's source and target between these calls.
 */
using System.Collections.Generic;
using System.Globalization;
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

namespace Repository.Core.StaticContent
{
    public class AppContentReferencesHandler : AbstractReferencesHandler, IAppContentReferencesHandler
    {
        /// <summary>
        /// Static, so every instance of this handler returns the same object from UpdateLock; the
        /// content library handler keeps its own separate static lock.
        /// </summary>
        private static readonly object _updateLock = new object();
        /// <summary>
        /// Static because static initializers run before the constructor, which lets the value be
        /// passed into the base(...) call to name both loggers; it is also reused for audit
        /// logging.
        /// </summary>
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
        private readonly IModelRepository<AppContent> _repository;
        private readonly IModelRepository<App> _appRepository;
        private readonly IModelRepository<AppContentQuota> _appContentQuotaRepository;
        private readonly IDefaultFileExtensionWhiteListCache _defaultFileExtensionWhiteListCache;
        private readonly IStaticContentFolderUtil _staticContentFolderUtil;
        private readonly ILogMaster _logMaster;
        private readonly IQSLogManager _logManager;
        private readonly IUserContext _userContext;

        /// <summary>
        /// Shared collaborators go to the base class along with two loggers for this type, one on
        /// the Repository facility and one on the Default facility; only the app-specific ones are
        /// kept here.
        /// </summary>
        public AppContentReferencesHandler(
            IModelRepository<AppContent> repository,
            IModelRepository<App> appRepository,
            IModelRepository<StaticContentReference> referenceRepository,
            IModelRepository<AppContentQuota> appContentQuotaRepository,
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
            _appRepository = appRepository;
            _appContentQuotaRepository = appContentQuotaRepository;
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
            // Only this message is app-content specific; the other overrides reuse the content
            // library resources, while the not-found ones use their own keys.
            get { return () => QRS.repository_core_staticcontent_appcontent_destination_path_too_long; }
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
                // GetAppContent formats this resource with the app ID that had no AppContent.
                return () => QRS.repository_core_staticcontent_appcontent_not_found;
            }
        }

        /// <summary>
        /// Separate from ErrorMessageEntityNotFound: GetApp uses it when the App entity itself is
        /// missing, not just its content.
        /// </summary>
        private static Expression<Func<string>> ErrorMessageAppNotFound
        {
            get { return () => QRS.repository_core_staticcontent_appcontent_app_not_found; }
        }

        protected override string LogMessageEntityName
        {
            get { return "app content"; }
        }

        /// <summary>
        /// When createLib is set, a new AppContent is built and linked to the App (GetApp throws if
        /// there is none). Otherwise the existing content is copied to a mutable form, the new
        /// references are appended, and those whose ID is in deletedReferenceIDList are removed.
        /// Because appending comes before filtering, with existing A and B, new C and deleted [B],
        /// the stored list is A, C.
        /// </summary>
        protected override object AddReferences(IEnumerable<StaticContentReference> references, string libname, bool createLib, Action<object> propertyToSetAction, IList<Guid> deletedReferenceIDList)
        {
            if (createLib == true)
            {
                var app = GetApp(libname);

                var appContent = new AppContent
                {
                    References = references.ToList(),
                    App = app,
                };

                // The callback runs before Identify and Add, so anything it sets is part of the
                // entity that is stored.
                propertyToSetAction(appContent);
                appContent.Identify();

                return _repository.Add(appContent);
            }

            var mutableAppContent = GetAppContent(libname).ToMutable();

            mutableAppContent.References.AddRange(references);
            mutableAppContent.References = mutableAppContent.References.Where(r => !deletedReferenceIDList.Contains(r.ID)).ToList();
            propertyToSetAction(mutableAppContent);

            return _repository.Update(mutableAppContent);
        }

        /// <summary>
        /// Throws EntityNotFoundException when the app has no AppContent yet.
        /// </summary>
        protected override IEnumerable<StaticContentReference> GetReferences(string libname)
        {
            return GetAppContent(libname).References;
        }

        /// <summary>
        /// libname must be a GUID string; Guid.Parse throws on any other text, even when
        /// throwIfNotFound is false.
        /// </summary>
        private AppContent GetAppContent(string libname, bool throwIfNotFound = true)
        {
            return GetAppContent(Guid.Parse(libname), throwIfNotFound);
        }

        private AppContent GetAppContent(Guid appId, bool throwIfNotFound = true)
        {
            // Looks up by the owning App's ID, not by the AppContent's own ID.
            var appContent = _repository.GetOrDefault(x => x.App.ID == appId);

            if (appContent == null && throwIfNotFound)
            {
                throw new EntityNotFoundException(new LocalizedResource(ErrorMessageEntityNotFound, appId));
            }

            return appContent;
        }

        protected override bool LibraryExists(string libname)
        {
            return GetAppContent(libname, false) != null;
        }

        protected override FileExtensionWhiteList GetWhiteList(string libname)
        {
            // Falls back to the default Dynamic whitelist when the app has no AppContent yet or
            // its WhiteList is null.
            return GetAppContent(libname, false)?.WhiteList ?? _defaultFileExtensionWhiteListCache.Get(ContentLibraryType.Dynamic);
        }

        /// <summary>
        /// Single-file wrapper with a no-op creation callback; the returned external path is built
        /// from the relative path alone, without the app ID.
        /// </summary>
        public string UploadFile(UploadFileInfo paths, Guid appId, bool overwrite, bool keepSourceFile, bool skipFileExtensionValidation = false)
        {
            UploadFiles(new List<UploadFileInfo> { paths }, appId, overwrite, keepSourceFile, obj => { }, skipFileExtensionValidation);
            return _staticContentFolderUtil.GetExternalPath(paths.RelativePath);
        }

        private AppContentQuota GetAppContentQuota()
        {
            AppContentQuota appContentQuota;
            // The privilege elevation covers only the quota read and is disposed before the method
            // returns.
            using (_privileges.ElevatePrivileges())
            {
                appContentQuota = _appContentQuotaRepository.GetOrDefault();
            }
            // Default value of quota is unlimited
            if (appContentQuota == null)
            {
                // With no stored quota record, -1 in both limits means no limit at all.
                appContentQuota = new AppContentQuota();
                appContentQuota.MaxFileSize = -1L;
                appContentQuota.MaxLibrarySize = -1L;
            }

            return appContentQuota;
        }

        protected override string GetRootFolderName
        {
            get
            {
                return "AppContent";
            }
        }

        /// <summary>
        /// Each limit is independent, and -1 disables it. Example with MaxLibrarySize 100, 90 bytes
        /// on disk and one 20-byte upload: 110 is over the limit, so a non-overwrite upload throws.
        /// With overwrite, if a 20-byte file already sits at the target, 20 - 20 is added, leaving
        /// 90, so the upload passes.
        /// </summary>
        protected override void CheckQuota(List<UploadReferenceInfo> referenceInfos, string libraryRoot, bool overwrite, IEnumerable<StaticContentReference> currentReferences)
        {
            var quota = GetAppContentQuota();

            // Unlimited quota
            if (quota.MaxFileSize == -1L && quota.MaxLibrarySize == -1L)
            {
                return;
            }

            // A single file strictly larger than MaxFileSize rejects the whole batch before any
            // library size is measured.
            if(quota.MaxFileSize > -1L && referenceInfos.Any(f => GetUploadFileSize(f) > quota.MaxFileSize))
            {
                throw new QuotaExceededException(() => QRS.repository_core_staticcontent_appcontent_file_too_large);
            }

            // This first estimate treats every upload as a new file.
            var totalBytesToAdd = referenceInfos.Sum(f => GetUploadFileSize(f));

            var currentSize = 0L;
            try
            {
                // The library folder does not exist before the first upload, so its size counts as
                // zero.
                currentSize = _fileSystem.DirectorySize(libraryRoot);
            }
            catch (System.IO.DirectoryNotFoundException) { }

            // Reaching the limit exactly is allowed.
            if (quota.MaxLibrarySize == -1L || totalBytesToAdd + currentSize <= quota.MaxLibrarySize)
            {
                return;
            }

            // If we are going to overwrite an existing file with new file with same size, quota should handle it.
            if(!overwrite)
            {
                throw new QuotaExceededException(() => QRS.repository_core_staticcontent_appcontent_quota_exceeded);
            }

            // This second pass starts again from the on-disk size and, per target, adds only the
            // difference from any existing file, using FileInformation.Length rather than
            // GetUploadFileSize.
            foreach (var refInfo in referenceInfos)
            {
                if (_fileSystem.FileExists(refInfo.DataLocationOnDisk))
                {
                    currentSize += refInfo.FileInformation.Length - _fileSystem.GetFileInfo(refInfo.DataLocationOnDisk).Length;
                }
                else
                {
                    currentSize += refInfo.FileInformation.Length;
                }
            }

            // Strictly greater fails, so ending exactly at MaxLibrarySize passes.
            if(currentSize > quota.MaxLibrarySize)
            {
                throw new QuotaExceededException(() => QRS.repository_core_staticcontent_appcontent_quota_exceeded);
            }
        }

        /// <summary>
        /// Maps each file under the app's folder and passes the app ID string as libname, always
        /// true for createLib, and the caller's keep and skip flags. The base result is cast back
        /// to AppContent.
        /// </summary>
        public AppContent UploadFiles(IEnumerable<UploadFileInfo> infos, Guid appId, bool overwrite, bool keepSourceFiles, Action<AppContent> propertySetDuringCreation, bool skipFileExtensionValidation = false)
        {
            // Reuses the list if one was given; otherwise a lazy sequence is materialized once, so
            // logging and mapping see the same items.
            var uploadFileInfos = infos as IList<UploadFileInfo> ?? infos.ToList();
            // Audit entries are written before the upload runs, so they are recorded even if the
            // upload then throws.
            LogUpload(uploadFileInfos, appId);

            return(AppContent)UploadReferences(
                uploadFileInfos.Select(path => new UploadReferenceParameters
                {
                    DataLocation = _staticContentFolderUtil.GetAppContentDataLocationFilePath(appId, path.RelativePath),
                    LogicalPath = _staticContentFolderUtil.GetAppContentLogicalPath(appId, path.RelativePath),
                    UploadFilePath = path.SourceFilePath,
                    UploadBlob = path.SourceBlob,
                }).ToList(),
                appId.ToString(),
                _staticContentFolderUtil.GetAppContentDataLocationFolder(appId),
                overwrite, 
                true,
                keepSourceFiles,
                skipFileExtensionValidation,
                obj => propertySetDuringCreation((AppContent)obj));
        }

        /// <summary>
        /// Builds the logical path, file data location and library folder from the same app ID and
        /// relative path so the base class can remove both the reference and the file.
        /// </summary>
        public void DeleteContent(Guid appId, string relativePath)
        {
            var logicalPath = _staticContentFolderUtil.GetAppContentLogicalPath(appId, relativePath);
            var dataLocationPath = _staticContentFolderUtil.GetAppContentDataLocationFilePath(appId, relativePath);
            var dataLocationFolder = _staticContentFolderUtil.GetAppContentDataLocationFolder(appId);

            DeleteContent(appId.ToString(), logicalPath, dataLocationPath, dataLocationFolder);
        }

        /// <summary>
        /// Re-uploads every reference of the source app into the destination app. Each on-disk file
        /// is kept because keepSourceFiles is true, and extension validation is skipped. A blob is
        /// attached only when the reference has a non-empty BlobId.
        /// </summary>
        public AppContent CopyAllContent(Guid srcAppId, Guid dstAppId, bool overwrite = false)
        {
            try
            {
                _userContext.UserActions.Set(UserActions.CopyAllAppContent);
                // Select is lazy, but UploadFiles materializes it inside the try, so the source
                // references are read while the CopyAllAppContent action is still set.
                var fileInfos = GetAppContent(srcAppId).References.Select(reference => new UploadFileInfo(_fileDataLocationTranslator.GetDataLocationOnDisk(reference.DataLocation), GetRelativeFromLogicalPath(srcAppId, reference.LogicalPath),
                    reference.BlobId != Guid.Empty ? new BlobInfo(reference.BlobId, reference.Size, reference.FileName) : null));

                return UploadFiles(fileInfos, dstAppId, overwrite, true, obj => { }, true);
            }
            finally
            {
                // Runs on success and on failure, so the user action flag never stays set after
                // the copy.
                _userContext.UserActions.Unset(UserActions.CopyAllAppContent);
            }
        }

        /// <summary>
        /// Writes one audit entry per file, naming the blob ID when a blob is the source and
        /// otherwise the source file path.
        /// </summary>
        private void LogUpload(IEnumerable<UploadFileInfo> uploadFileInfos, Guid appId)
        {
            foreach (var fileInfo in uploadFileInfos)
            {
                var msg = string.Format(CultureInfo.InvariantCulture, "App Content for app with id '{0}', relative path '{1}'", appId, fileInfo.RelativePath);
                if(fileInfo.SourceBlob != null)
                {
                    msg += string.Format(CultureInfo.InvariantCulture, ", blob id '{0}' will be uploaded", fileInfo.SourceBlob.Id);
                }
                else
                {
                    msg += string.Format(CultureInfo.InvariantCulture, ", source file path '{0}' will be uploaded", fileInfo.SourceFilePath);
                }
                
                // Every entry uses the fixed upload route, use case and status 0 "Success", with
                // the app ID as the target.
                _logMaster.AddAuditActivityLogging(_logManager, _declaringType, _userContext, "0", appId.ToString(), "/qrs/appcontent/upload", UseCase.AppContent_Upload, 0, "Success", msg, null);
            }
        }

        private App GetApp(string libname)
        {
            return GetApp(Guid.Parse(libname));
        }

        private App GetApp(Guid appId)
        {
            // A missing app throws here, so an AppContent can never be created for an unknown app
            // ID.
            var app = _appRepository.GetOrDefault(appId);
            if (app == null)
            {
                throw new EntityNotFoundException(new LocalizedResource(ErrorMessageAppNotFound, appId));
            }

            return app;
        }

        /// <summary>
        /// Returns the logical path unchanged if the referenced file is not in the app's content folder, ie it is in a content library folder.
        /// </summary>
        private string GetRelativeFromLogicalPath(Guid appId, string logicalPath)
        {
            // An empty relative path yields the app's logical root to strip. If the root is R and
            // logicalPath is R + "img/a.png", the result is "img/a.png".
            var appContentRoot = _staticContentFolderUtil.GetAppContentLogicalPath(appId, string.Empty);

            // The prefix check ignores case.
            if (!logicalPath.StartsWith(appContentRoot, StringComparison.OrdinalIgnoreCase))
            {
                return logicalPath;
            }

            return logicalPath.Substring(appContentRoot.Length);
        }
    }

    /// <summary>
    /// Identifies a stored blob by ID together with its size and file name; the values are fixed at
    /// construction.
    /// </summary>
    public class BlobInfo
    {
        public Guid Id { get; private set; }
        public long Size { get; private set; }
        public string FileName { get; private set; }

        public BlobInfo(Guid id, long size, string fileName)
        {
            Id = id;
            Size = size;
            FileName = fileName;
        }
    }

    /// <summary>
    /// The constructor takes sourceFilePath before relativePath; both are strings, so swapped
    /// arguments still compile.
    /// </summary>
    public class UploadFileInfo
    {
        public string RelativePath { get; private set; }
        public string SourceFilePath { get; private set; }

        /// <summary>
        /// If SourceBlob is missing the data in the filesystem will be used as source.
        /// </summary>
        public BlobInfo SourceBlob { get; private set; }

        public UploadFileInfo(string sourceFilePath, string relativePath, BlobInfo sourceBlob = null)
        {
            RelativePath = relativePath;
            SourceFilePath = sourceFilePath;
            SourceBlob = sourceBlob;
        }
    }

    /// <summary>
    /// A mutable carrier for one upload; only the app content path sets UploadBlob, so it stays
    /// null for content libraries.
    /// </summary>
    public class UploadReferenceParameters
    {
        public string UploadFilePath { get; set; }
        public BlobInfo UploadBlob { get; set; }
        public string DataLocation { get; set; }
        public string LogicalPath { get; set; }

        public UploadReferenceParameters()
        {
        }
    }
}
