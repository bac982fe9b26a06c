/*
 * Stores and removes the files of a named extension library: it turns each relative path into
 * data-location and logical paths through the static content folder utility and passes the work to
 * the inherited reference-handling methods. The protected overrides supply the extension-specific
 * parts, which are reference lookup, the existence check, whitelist choice and persisting added
 * references. Extensions are found by case-insensitive name. Schema files ending in .qext follow
 * extra rules: an uploaded one must be named after its extension, and none may be deleted. No
 * quota is enforced for extensions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;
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
    public class ExtensionReferencesHandler : AbstractReferencesHandler, IExtensionReferencesHandler
    {
        /// <summary>
        /// Static, so every handler instance returns the same lock object through UpdateLock and
        /// updates are serialized across all instances.
        /// </summary>
        private static readonly object _updateLock = new object();
        /// <summary>
        /// Static because the constructor passes it to the base initializer, where instance members
        /// cannot be referenced; it names this type for both loggers.
        /// </summary>
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
        private readonly IModelRepository<Extension> _repository;
        private readonly IDefaultFileExtensionWhiteListCache _defaultFileExtensionWhiteListCache;
        private readonly IStaticContentFolderUtil _staticContentFolderUtil;

        public ExtensionReferencesHandler(
            IModelRepository<Extension> repository,
            IModelRepository<StaticContentReference> referenceRepository,
            IDefaultFileExtensionWhiteListCache defaultFileExtensionWhiteListCache,
            IPathTraversalChecker pathTraversalChecker,
            IStaticContentFolderUtil staticContentFolderUtil,
            IFileDataLocationTranslator fileDataLocationTranslator,
            ITransactionUtility transactionUtility,
            IPrivileges privileges,
            IFileSystem fileSystem,
            INodeConfig nodeConfig,
            IQSLogManager logManager,
            IUserContext userContext)
            : base(
                referenceRepository,
                pathTraversalChecker,
                fileDataLocationTranslator,
                transactionUtility,
                privileges,
                fileSystem,
                nodeConfig,
                userContext,
                logManager.GetLogger(Facility.Interaction, _declaringType),
                logManager.GetLogger(Facility.Core, _declaringType))
        {
            this._repository = repository;
            this._defaultFileExtensionWhiteListCache = defaultFileExtensionWhiteListCache;
            this._staticContentFolderUtil = staticContentFolderUtil;
        }

        protected override object UpdateLock => _updateLock;
        /// <summary>
        /// Messages are given as expressions over localization properties rather than as resolved
        /// strings.
        /// </summary>
        protected override Expression<Func<string>> ErrorMessagePathTooLong => () => QRS.repository_core_staticcontent_extension_destination_path_too_long;
        protected override Expression<Func<string>> ErrorMessageFileNotFound => () => QRS.repository_core_staticcontent_contentlibrary_file_not_found;
        protected override Expression<Func<string>> ErrorMessageFileCouldNotBeAdded => () => QRS.repository_core_staticcontent_contentlibrary_file_could_not_be_added;
        protected override Expression<Func<string>> ErrorMessageDestinationDirectoryInvalid => () => QRS.repository_core_staticcontent_contentlibrary_destination_directory_invalid;
        protected override Expression<Func<string>> ErrorMessageReferenceAlreadyExists => () => QRS.repository_core_staticcontent_contentlibrary_file_reference_already_exists;
        protected override Expression<Func<string>> ErrorMessagePathTraversal => () => QRS.repository_core_staticcontent_contentlibrary_path_traversal;
        protected override Expression<Func<string>> ErrorMessageEntityNotFound => () => QRS.repository_core_staticcontent_extension_not_found;
        protected virtual Expression<Func<string>> ErrorMessageInvalidSchemaName => () => QRS.repository_core_staticcontent_extension_invalid_schema_name;
        protected virtual Expression<Func<string>> ErrorMessageNotAllowedToDeleteSchema => () => QRS.repository_core_staticcontent_extension_not_allowed_to_delete_schema;

        protected override string LogMessageEntityName => "extension";

        /// <summary>
        /// The empty body means uploads to extensions are never rejected for size or count.
        /// </summary>
        protected override void CheckQuota(List<UploadReferenceInfo> referenceInfos, string libraryRoot, bool overwrite, IEnumerable<StaticContentReference> currentReferences)
        {
        }

        protected override string GetRootFolderName => "Extensions";

        protected override IEnumerable<StaticContentReference> GetReferences(string libname)
        {
            // Throws EntityNotFoundException when no extension has this name, and otherwise yields
            // a mutable copy of each stored reference.
            return this.GetExtension(libname).References.Select(x => x.ToMutable());
        }

        protected override object AddReferences(IEnumerable<StaticContentReference> references, string libname, bool createLib, Action<object> propertyToSetAction, IList<Guid> deletedReferenceIDList)
        {
            // When createLib is true, a new extension is built holding only the given references;
            // otherwise the references are merged into the stored one.
            if (createLib)
            {
                var extension = new Extension
                {
                    Name = libname,
                    References = references.ToList()
                };
                propertyToSetAction(extension);
                // Identify runs only after the callback has set its properties and before the
                // entity is added.
                extension.Identify();
                return this._repository.Add(extension);
            }
            // Throws if the library does not exist, so the update path needs an existing
            // extension.
            var mutableExtension = this.GetExtension(libname).ToMutable();
            mutableExtension.References.AddRange(references);
            // The filter runs after AddRange, so it also drops a newly added reference whose ID
            // appears in deletedReferenceIDList; with existing IDs {A, B}, added {C} and deleted
            // {B}, the result is {A, C}.
            mutableExtension.References = mutableExtension.References.Where(r => !deletedReferenceIDList.Contains(r.ID)).ToList();
            propertyToSetAction(mutableExtension);
            return this._repository.Update(mutableExtension);
        }

        /// <summary>
        ///     Returns the Extension if it exists; throws if it does not and throwIfNotFound is true.
        /// </summary>
        /// <exception cref="EntityNotFoundException"></exception>
        private Extension GetExtension(string libname, bool throwIfNotFound = true)
        {
            // Both sides are lower-cased, so "ChartExt" matches a stored "chartext"; the first
            // match is returned, or null when none exists.
            var extension = this._repository.GetOrDefault(x => x.Name.ToLower() == libname.ToLower());
            if (extension == null && throwIfNotFound)
                throw new EntityNotFoundException(new LocalizedResource(ErrorMessageEntityNotFound, new object[] { libname }));
            return extension;
        }

        /// <summary>
        ///     Checks if Extension exists.
        /// </summary>
        protected override bool LibraryExists(string libname)
        {
            return this.GetExtension(libname, false) != null;
        }

        /// <summary>
        ///     Returns the WhiteList
        /// </summary>
        protected override FileExtensionWhiteList GetWhiteList(string libname)
        {
            // Uses the extension's own whitelist, and falls back to the cached default for the
            // Extension library type when the extension is missing or has no whitelist.
            return this.GetExtension(libname, false)?.WhiteList ?? this._defaultFileExtensionWhiteListCache.Get(ContentLibraryType.Extension);
        }

        public string UploadFile(UploadFileInfo info, string libname, bool overwrite)
        {
            // The schema-name check runs before anything is written, so a bad .qext name stops the
            // upload completely.
            ValidateUploadingFile(info, libname);

            // Single file into an existing library: createLib and sourceIsZip are false, and the
            // property callback does nothing.
            UploadFiles(new[] { info }.ToList(), libname, overwrite, false, false, obj => { });

            // The returned external path is computed from the relative path alone.
            return this._staticContentFolderUtil.GetExternalPath(info.RelativePath);
        }

        private void ValidateUploadingFile(UploadFileInfo info, string extension)
        {
            // With extension "chart", "chart.qext" passes and "other.qext" is rejected;
            // "script.js" is not a schema file and is never checked.
            if (IsSchemaFile(info.RelativePath) && !NamedAfterExtension(info.RelativePath, extension))
            {
                throw BackendException.BadRequest(new LocalizedResource(this.ErrorMessageInvalidSchemaName));
            }
        }

        public Extension UploadFiles(IEnumerable<UploadFileInfo> infos, string libname, bool overwrite, bool createLib, bool sourceIsZip, Action<Extension> propertySetDuringCreation)
        {
            // Materialized once so the projection below does not enumerate the caller's sequence
            // again.
            var filesToUpload = infos as IList<UploadFileInfo> ?? infos.ToList();

            // Each file yields its physical destination, its logical path inside the library, and
            // the source it is copied from.
            var parameters = filesToUpload.Select(path => new UploadReferenceParameters
            {
                DataLocation = this._staticContentFolderUtil.GetExtensionDataLocationFilePath(libname, path.RelativePath),
                LogicalPath = this._staticContentFolderUtil.GetExtensionLogicalPath(libname, path.RelativePath),
                UploadFilePath = path.SourceFilePath
            }).ToList();

            // The object-typed callback and result are cast to Extension, because AddReferences in
            // this class only ever produces Extension instances.
            return (Extension)UploadReferences(parameters, libname, this._staticContentFolderUtil.GetExtensionDataLocationFolder(libname), overwrite, createLib, false, sourceIsZip, obj => propertySetDuringCreation((Extension)obj));
        }

        public void DeleteContent(string libname, string relativePath)
        {
            // Refused before any paths are computed, so a .qext file can never be removed through
            // this method.
            if(IsSchemaFile(relativePath))
            {
                throw BackendException.BadRequest(new LocalizedResource(ErrorMessageNotAllowedToDeleteSchema));
            }

            // The same three path mappings as in UploadFiles are used, so a deletion targets
            // exactly what an upload of that relative path created.
            var logicalPath = this._staticContentFolderUtil.GetExtensionLogicalPath(libname, relativePath);
            var dataLocationPath = this._staticContentFolderUtil.GetExtensionDataLocationFilePath(libname, relativePath);
            var rootDirectoryPath = this._staticContentFolderUtil.GetExtensionDataLocationFolder(libname);

            base.DeleteContent(libname, logicalPath, dataLocationPath, rootDirectoryPath);
        }

        private bool IsSchemaFile(string path)
        {
            // A path with no dot in its last segment, such as "folder/qext", is not a schema file.
            if(!Path.HasExtension(path))
            {
                return false;
            }
            // The comparison ignores case, so "Chart.QEXT" counts as a schema file.
            return Path.GetExtension(path).Equals(".qext", StringComparison.OrdinalIgnoreCase);
        }

        private bool NamedAfterExtension(string path, string extensionName)
        {
            // A null or blank path is never considered named after the extension.
            if(string.IsNullOrWhiteSpace(path))
            {
                return false;
            }

            // Only the file name without its extension is compared, ignoring directories and case,
            // so "sub/Chart.qext" matches the extension name "chart".
            return Path.GetFileNameWithoutExtension(path).Equals(extensionName, StringComparison.OrdinalIgnoreCase);
        }
    }
}
