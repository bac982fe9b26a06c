/*
 * Copies seeded default files into a content library on disk and records a StaticContentReference
 * for each one through the creation helper. For each item, CopyAndCreateContent resolves the
 * source file and takes a name not yet used in the library from CreateUniqueFileName. From that
 * name it builds the logical path and data location, copies the file into the library folder,
 * reads back its size with TryCalculateFileSize, and stores the reference with AddOrUpdateById.
 * UpdateReference copies the content-describing fields from one reference onto another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Repository.Core.StaticContent;
using Repository.Core.StaticContent.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Seeding.Support
{
    public class StaticContentSeederSupport : IStaticContentSeederSupport
    {
        private readonly IFileDataLocationTranslator _dataLocationTranslator;
        private readonly IStaticContentFolderUtil _staticContentFolderUtil;
        private readonly IFileSystem _fileSystem;
        private readonly ICreationHelper _creationHelper;
        private readonly IModelRepository<StaticContentReference> _staticContentReferenceRepo;
        private readonly IQSLog _auditLog;

        public StaticContentSeederSupport(
            IFileDataLocationTranslator dataLocationTranslator,
            IStaticContentFolderUtil staticContentFolderUtil,
            IFileSystem fileSystem,
            ICreationHelper creationHelper,
            IModelRepository<StaticContentReference> staticContentReferenceRepo, 
            IQSLogManager logManager)
        {
            _dataLocationTranslator = dataLocationTranslator;
            _staticContentFolderUtil = staticContentFolderUtil;
            _fileSystem = fileSystem;
            _creationHelper = creationHelper;
            _staticContentReferenceRepo = staticContentReferenceRepo;
            _auditLog = logManager.GetLogger(Facility.StaticContent, GetType());
        }

        /// <summary>
        /// Copies location, type, security, caching, serving, blob, size and file name; ID and
        /// CreationType are not copied, so existingItem keeps its identity and origin.
        /// </summary>
        public void UpdateReference(StaticContentReference newItem, StaticContentReference existingItem)
        {

            existingItem.DataLocation = newItem.DataLocation;
            existingItem.StaticContentDataType = newItem.StaticContentDataType;
            existingItem.LogicalPath = newItem.LogicalPath;
            existingItem.StaticContentSecurityType = newItem.StaticContentSecurityType;
            existingItem.CachePolicy = newItem.CachePolicy;
            existingItem.ServeOptions = newItem.ServeOptions;
            existingItem.BlobId = newItem.BlobId;
            existingItem.Size = newItem.Size;
            existingItem.FileName = newItem.FileName;
        }

        /// <summary>
        /// The returned list holds only items whose source file existed and whose processing threw
        /// nothing. Missing files and exceptions are logged at Info and skipped, so one bad item
        /// does not stop the rest.
        /// </summary>
        public IList<StaticContentReference> CopyAndCreateContent(string contentLibraryName, IEnumerable<SeededDefaultContent> contentToAdd, string sourceFolder)
        {
            IList<StaticContentReference> newlyCreatedRefs = new List<StaticContentReference>();
            foreach (var defaultContent in contentToAdd)
            {
                // The reference reuses the seeded item's ID, so the AddOrUpdateById call below
                // keeps an already stored reference with that ID instead of adding another.
                var contentId = defaultContent.ID;
                var fileName = defaultContent.FileName;
                try
                {
                    var originalfile = Path.Combine(sourceFolder, fileName);
                    if (_fileSystem.FileExists(originalfile))
                    {
                        // The unique name feeds both the logical path and the on-disk data
                        // location, so the copied file and the reference point to the same name.
                        var name = CreateUniqueFileName(fileName, contentLibraryName);

                        var staticContentReference = new StaticContentReference
                        {
                            ID = contentId,
                            LogicalPath = _staticContentFolderUtil.GetContentLibraryLogicalPath(contentLibraryName, name),
                            StaticContentDataType = StaticContentDataTypeEnum.File,
                            StaticContentSecurityType = StaticContentSecurityTypeEnum.Open,
                            CachePolicy = CachePolicyEnum.Normal,
                            CreationType = CreationTypeEnum.Installed,
                        };

                        // folderUNC is the physical folder that the library's data location maps
                        // to; the copy target is that folder joined with the unique name.
                        var folderUNC = _dataLocationTranslator.GetDataLocationOnDisk(
                            _staticContentFolderUtil.GetContentLibraryDataLocationFolder(contentLibraryName));

                        staticContentReference.DataLocation =
                             _staticContentFolderUtil.GetContentLibraryDataLocationFilePath(contentLibraryName, name);

                        // The overwrite flag is true, so a file of that name already in the folder
                        // is replaced.
                        _fileSystem.FileCopy(originalfile, Path.Combine(folderUNC, name), true);

                        long length;
                        // The size is read back from the copied file through its data location; if
                        // that fails, Size is left unset rather than set to -1.
                        if (TryCalculateFileSize(staticContentReference.DataLocation, out length))
                        {
                            staticContentReference.Size = length;
                        }
                            
                        _creationHelper.AddOrUpdateById(staticContentReference, null);
                        newlyCreatedRefs.Add(staticContentReference);
                    }
                    else
                    {
                        _auditLog.Info("Content " + originalfile + " that should be added to content library: " +
                                       contentLibraryName + " was not found on disk");
                    }
                }
                catch (Exception e)
                {
                    _auditLog.Info("Failed to add " + fileName + " that should be added to content library: " +
                        contentLibraryName,
                        e);
                }
            }
            return newlyCreatedRefs;
        }

        /// <summary>
        /// Returns a bare file name, not a path. Example: if the library already has logical paths
        /// for logo.png and logo1.png, the loop tries logo.png, then logo1.png, and returns
        /// logo2.png.
        /// </summary>
        public string CreateUniqueFileName(string originalFilename, string contentLibraryName)
        {
            var nameQueue = originalFilename;
            var count = 0;
            var fileName = Path.GetFileNameWithoutExtension(originalFilename);
            var extension = Path.GetExtension(originalFilename);
            // For a null originalFilename, both name parts are null, so no lookup is made and null
            // is returned.
            if (fileName != null)
            {
                var logicalPath = _staticContentFolderUtil.GetContentLibraryLogicalPath(contentLibraryName, fileName);

                // Loads only stored logical paths that start with the path built from the
                // extension-less name, compared case-insensitively; the exact match is checked in
                // the loop below.
                var libraryContent = _staticContentReferenceRepo.GetAll()
                    .Where(existingRef => existingRef.LogicalPath.StartsWith(logicalPath,
                        StringComparison.OrdinalIgnoreCase))
                    .Select(existRef => existRef.LogicalPath).ToList();

                var newLogicalPath = _staticContentFolderUtil.GetContentLibraryLogicalPath(contentLibraryName, nameQueue);
                // The comparison ignores case, so Logo.PNG counts as taken when logo.png exists.
                while (libraryContent.Any(s => s.Equals(newLogicalPath, StringComparison.OrdinalIgnoreCase)))
                {
                    count++;
                    // The counter goes between the base name and the extension, giving names such
                    // as report3.pdf.
                    nameQueue = fileName + count.AsInvariant() + extension;
                    newLogicalPath = _staticContentFolderUtil.GetContentLibraryLogicalPath(contentLibraryName, nameQueue);
                }
            }
            return nameQueue;
        }

        /// <summary>
        /// Any exception, including one from translating the location, returns false with size set
        /// to -1.
        /// </summary>
        public bool TryCalculateFileSize(string dataLocation, out long size)
        {
            try
            {
                size = _fileSystem.GetFileInfo(_dataLocationTranslator.GetDataLocationOnDisk(dataLocation)).Length;
                return true;
            }
            catch
            {
                size = -1;
                return false;
            }
        }
    }
}
