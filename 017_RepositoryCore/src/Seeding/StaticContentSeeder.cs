/*
 * Seeds and upgrades the repository's static content: a fixed set of installed URL-to-file
 * mappings and a default media content library with its default images. Seed branches on the
 * VersionInfo: a new installation adds every default reference, creates the library and copies its
 * default files, while a seed data upgrade runs version-gated repair steps and then reconciles
 * stored installed references against the hard-coded lists. Several steps run through
 * RunInSeparateTransaction, and library lookups treat any exception as the library being absent,
 * so later steps see an empty list instead of failing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Repository.Core.StaticContent.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Core.Repository.Common;
using Repository.Core.Seeding.Support;
using Repository.Core.Security;
using Repository.Core.StaticContent;
using Repository.Core.Util;
using Garvovex.Sense.IO;

namespace Repository.Core.Seeding
{
    /// <summary>
    /// Seeder whose single piece of real work is Seed, which returns whether it changed anything.
    /// </summary>
    public class StaticContentSeeder : ISeeder
    {
        /// <summary>
        /// Two repositories exist for each of StaticContentReference and ContentLibrary;
        /// GenerateReferencesForDefaultLibraryFiles writes through _contentReferenceRepository and
        /// _libraryRepository, while the rest of the class uses _staticContentReferenceRepo and
        /// _contentLibraryRepo.
        /// </summary>
        private readonly IModelRepository<StaticContentReference> _staticContentReferenceRepo;
        private readonly IModelRepository<ContentLibrary> _contentLibraryRepo;
        private readonly IPrivileges _privileges;
        private readonly IFileSystem _fileSystem;
        private readonly IFileDataLocationTranslator _dataLocationTranslator;
        private readonly IModelRepository<StaticContentReference> _contentReferenceRepository;
        private readonly IModelRepository<ContentLibrary> _libraryRepository;
        private readonly IModelRepository<FileExtensionWhiteList> _fileExtensionWhiteListRepo;
        private readonly ITransactionUtility _transactionUtility;
        private readonly IStaticContentFolderUtil _staticContentFolderUtil;
        private readonly ICreationHelper _creationHelper;
        private readonly IStaticContentSeederSupport _staticContentSeederSupport;
        private readonly IRepositoryFolderInformation _repositoryFolderInformation;

        /// <summary>
        /// Used both as the seeded library's Name and as the folder segment scanned on disk and
        /// passed to the folder utility, so changing it moves both.
        /// </summary>
        private const string DEFAULT_LIBRARY_NAME = "Default";

        public StaticContentSeeder(IModelRepository<StaticContentReference> staticContentReferenceRepo,
            IModelRepository<ContentLibrary> contentLibraryRepo,
            IPrivileges privileges,
            IFileSystem fileSystem,
            IFileDataLocationTranslator dataLocationTranslator,
            IModelRepository<StaticContentReference> contentReferenceRepository,
            IModelRepository<ContentLibrary> libraryRepository,
            IStaticContentFolderUtil staticContentFolderUtil,
            ICreationHelper creationHelper,
            IStaticContentSeederSupport staticContentSeederSupport,
            IModelRepository<FileExtensionWhiteList> fileExtensionWhiteListRepo,
            ITransactionUtility transactionUtility,
            IRepositoryFolderInformation repositoryFolderInformation)
        {
            _staticContentReferenceRepo = staticContentReferenceRepo;
            _contentLibraryRepo = contentLibraryRepo;
            _privileges = privileges;
            _fileSystem = fileSystem;
            _dataLocationTranslator = dataLocationTranslator;
            _contentReferenceRepository = contentReferenceRepository;
            _libraryRepository = libraryRepository;
            _fileExtensionWhiteListRepo = fileExtensionWhiteListRepo;
            _transactionUtility = transactionUtility;
            _staticContentFolderUtil = staticContentFolderUtil;
            _creationHelper = creationHelper;
            _staticContentSeederSupport = staticContentSeederSupport;
            _repositoryFolderInformation = repositoryFolderInformation;
        }

        public string Name { get { return "static content"; } }

        public int Priority()
        {
            return 7;
        }

        /// <summary>
        /// Returns false when the VersionInfo is neither an upgrade nor a new installation, because
        /// neither branch runs.
        /// </summary>
        public bool Seed(VersionInfo versionInfo)
        {
            var hasChanges = false;

            // Each version check below compares the previously stored seed version with a stamp,
            // so a step runs only for data seeded before that stamp and is skipped on later
            // upgrades.
            if (versionInfo.IsSeedDataUpgrade)
            {
                if (versionInfo.OldSeedDataVersion < SeedVersionStamps.Version_201405091502)
                {
                    _transactionUtility.RunInSeparateTransaction(
                        GenerateReferencesForDefaultLibraryFiles);
                }

                var hasLibraryChanges = false;
                // Overwrites the white list of every library, not only the default one, with the
                // default white list; hasLibraryChanges becomes true as soon as one library
                // exists, even if its white list was already that value.
                if (versionInfo.OldSeedDataVersion < SeedVersionStamps.Version_201705051107)
                {
                    var defaultWhiteList = _fileExtensionWhiteListRepo.Get(SeedConstants.ContentLibraryDefaultWhiteListId, false);
                    foreach (var library in _contentLibraryRepo.GetAll())
                    {
                        library.WhiteList = defaultWhiteList;
                        _contentLibraryRepo.Update(library);
                        hasLibraryChanges = true;
                    }
                }

                // Half-open range: runs when the old version is at or after Version_201903271052
                // and strictly before Version_202009160852; data older than the lower bound skips
                // this step.
                if (SeedVersionStamps.Version_201903271052 <= versionInfo.OldSeedDataVersion && versionInfo.OldSeedDataVersion < SeedVersionStamps.Version_202009160852)
                {
                    _transactionUtility.RunInSeparateTransaction(EnsureFileSizeIsNotEmpty);
                }

                // Only references marked Installed take part in reconciliation, so user-created
                // references are never deleted or updated here.
                var currentReferencesInRepository = _staticContentReferenceRepo.GetAll().Where(s => s.CreationType == CreationTypeEnum.Installed).ToList();

                // Fetched before reconciliation because installed default-library files are also
                // Installed and would otherwise fall into referencesToDelete; the same list is
                // later handed to the library upgrade step.
                var currentDefaultLibraryReferences = GetCurrentInstalledDefaultContentLibraryFiles();

                // A stored installed reference is deleted when the comparer finds no match for it
                // among the default references or the default library files; with no library
                // present, the second list is empty.
                var referencesToDelete =
                    currentReferencesInRepository
                        .Except(GetDefaultStaticContentReferences().Concat(currentDefaultLibraryReferences), new StaticContentRefComparer()).ToList();

                // GetDefaultStaticContentReferences is an iterator that builds fresh objects on
                // each call, so matching here depends on StaticContentRefComparer and on ID
                // checks, not on object identity.
                var referencesToAdd =
                    GetDefaultStaticContentReferences()
                        .Except(currentReferencesInRepository, new StaticContentRefComparer()).ToList();

                // Each pair holds the stored reference first and the default one second; the inner
                // loop stops at the first ID match, and a match whose six compared fields are all
                // equal adds nothing.
                var referencesToUpdate = new List<Tuple<StaticContentReference, StaticContentReference>>();
                foreach (var defaultRef in GetDefaultStaticContentReferences().ToList())
                {
                    foreach (var currentRef in currentReferencesInRepository)
                    {
                        if (defaultRef.ID == currentRef.ID)
                        {
                            // For example, a stored reference with the same ID and the same fields
                            // except CachePolicy Normal instead of MustRevalidate fails this test
                            // and is queued for update; Size and CreationType are not part of the
                            // comparison.
                            if (defaultRef.DataLocation == currentRef.DataLocation
                                && defaultRef.StaticContentDataType == currentRef.StaticContentDataType
                                && defaultRef.LogicalPath == currentRef.LogicalPath
                                && defaultRef.StaticContentSecurityType == currentRef.StaticContentSecurityType
                                && defaultRef.CachePolicy == currentRef.CachePolicy
                                && defaultRef.ServeOptions == currentRef.ServeOptions)
                            {
                                break;
                            }

                            referencesToUpdate.Add(new Tuple<StaticContentReference, StaticContentReference>(currentRef, defaultRef));
                            break;
                        }
                    }
                }

                bool repositoryUpdated = false;
                // Deletion runs before addition and update, and none of the three runs inside its
                // own separate transaction here.
                if (referencesToDelete.Any() || referencesToAdd.Any() || referencesToUpdate.Any())
                {
                    DeleteReferences(referencesToDelete);
                    AddReferences(referencesToAdd);
                    UpdateReferences(referencesToUpdate);
                    repositoryUpdated = true;
                }

                //Handle Default content library update
                bool defaultContentLibraryChanges = false;
                // The result reaches defaultContentLibraryChanges only through the lambda's
                // captured assignment; if the delegate is not run, the flag stays false.
                _transactionUtility.RunInSeparateTransaction(() => defaultContentLibraryChanges = HandleUpgradeForDefaultContentLibrary(currentDefaultLibraryReferences, versionInfo.OldSeedDataVersion));

                // Non-short-circuit OR over three flags that are already computed, so the order of
                // operands does not matter.
                hasChanges = hasLibraryChanges | repositoryUpdated | defaultContentLibraryChanges;
            }
            else if (versionInfo.IsNewInstallation)
            {
                //Add Static Content
                AddReferences(GetDefaultStaticContentReferences());

                //Add Default Content Library
                _transactionUtility.RunInSeparateTransaction(
                    () => AddDefaultContentLibrary());

                //Add Default Content Library Content
                var defaultContent = GetDefaultContentForDefaultLibrary();
                // Of the seven default library entries, six have AddAsNew set, so six files are
                // copied when the library can be read; the library is looked up again inside
                // AddDefaultContentLibraryContent.
                AddDefaultContentLibraryContent(defaultContent.Where(x => x.AddAsNew), _repositoryFolderInformation.DefaultLibraryDefaultContentFolder);

                hasChanges = true;
            }

            return hasChanges;
        }

        /// <summary>
        /// Creates the default library under elevated privileges, keyed by a fixed ID so a repeated
        /// run finds the same record.
        /// </summary>
        private void AddDefaultContentLibrary()
        {
            using (_privileges.ElevatePrivileges())
            {
                var defaultWhiteList = _fileExtensionWhiteListRepo.Get(SeedConstants.ContentLibraryDefaultWhiteListId, false);

                var library = new ContentLibrary()
                {
                    ID = SeedConstants.DefaultContentLibraryId,
                    Name = DEFAULT_LIBRARY_NAME,
                    Type = "Media",
                    WhiteList = defaultWhiteList
                };

                // When a library with that ID already exists, only Name and Type are overwritten;
                // its white list is left as stored.
                _creationHelper.AddOrUpdateById(library, existingLibrary =>
                {
                    existingLibrary.Name = library.Name;
                    existingLibrary.Type = library.Type;
                });
            }
        }

        /// <summary>
        /// Returns the Installed references of the default library, or an empty list when the
        /// library cannot be fetched, so callers never receive null.
        /// </summary>
        private List<StaticContentReference> GetCurrentInstalledDefaultContentLibraryFiles()
        {
            var currentDefaultLibraryReferences = new List<StaticContentReference>();
            if(TryGetDefaultContentLibrary(out var defaultContentLibrary))
            {
                currentDefaultLibraryReferences = defaultContentLibrary.References.Where(r => r.CreationType == CreationTypeEnum.Installed).ToList();
            }
            return currentDefaultLibraryReferences;
        }

        /// <summary>
        /// Adds each reference by its fixed ID; if that ID already exists, the support helper is
        /// called with the new reference first and the stored one second.
        /// </summary>
        private void AddReferences(IEnumerable<StaticContentReference> referencesToAdd)
        {
            foreach (var newReference in referencesToAdd)
            {
                _creationHelper.AddOrUpdateById(newReference, existingItem =>
                    _staticContentSeederSupport.UpdateReference(newReference, existingItem));
            }
        }

        /// <summary>
        /// Deletes by ID only; the other fields of the passed references are not used.
        /// </summary>
        private void DeleteReferences(IEnumerable<StaticContentReference> referencesToDelete)
        {
            foreach (var referenceToDelete in referencesToDelete)
            {
                _staticContentReferenceRepo.Delete(referenceToDelete.ID);
            }
        }

        /// <summary>
        /// The default reference (Item2) is passed first and the stored one (Item1) second, and
        /// Item1 is what is then saved, so the stored record keeps its identity while taking the
        /// default values.
        /// </summary>
        private void UpdateReferences(IEnumerable<Tuple<StaticContentReference, StaticContentReference>> referencesToUpdate)
        {
            foreach(var updatedReference in referencesToUpdate)
            {
                _staticContentSeederSupport.UpdateReference(updatedReference.Item2, updatedReference.Item1);
                _staticContentReferenceRepo.Update(updatedReference.Item1);
            }
        }

        /// <summary>
        /// Reconciles the default library's installed files with the hard-coded default content and
        /// reports whether anything was deleted or added.
        /// </summary>
        private bool HandleUpgradeForDefaultContentLibrary(List<StaticContentReference> currentContent, long oldVersion)
        {
            var hasChanges = false;

            // Materialised once because the iterator would otherwise build new objects on every
            // pass of the ID lookups below.
            var defaultContent = GetDefaultContentForDefaultLibrary().ToList();

            // Removal checks against every default entry, including ones with AddAsNew false, so
            // such an entry is kept if present but never added.
            var contentToRemove = currentContent.Where(cc => !defaultContent.Select(r => r.ID).Contains(cc.ID)).ToList();

            // An entry is added only when it is marked AddAsNew, its ID is missing, and its
            // SeedVersion is newer than the old version; for example, with an old version below
            // 201406231340L but not below Version_201405221117, only the two entries stamped
            // 201406231340L qualify if missing.
            var contentToAdd = defaultContent.Where(r => r.AddAsNew && 
                                                          !currentContent.Select(cc => cc.ID).Contains(r.ID) && 
                                                          oldVersion < r.SeedVersion)
                                            .ToList();

            if (contentToRemove.Any())
            {
                DeleteReferences(contentToRemove);
                hasChanges = true;
            }
            if (contentToAdd.Any())
            {
                AddDefaultContentLibraryContent(contentToAdd, _repositoryFolderInformation.DefaultLibraryDefaultContentFolder);
                hasChanges = true;
            }

            return hasChanges;
        }

        /// <summary>
        /// Yields ten installed references, mapping logical URL paths to locations under tokens
        /// such as %WebRoot%; three logical paths serve the same client.html file.
        /// </summary>
        public static IEnumerable<StaticContentReference> GetDefaultStaticContentReferences()
        {
            yield return new StaticContentReference()
            {
                ID = Guid.Parse("D32D1BDB-6AFE-4990-8CBD-3FB9F39C988D"),
                DataLocation = Path.Combine("%WebRoot%", "garvora.html"),
                LogicalPath = "/garvora/",
                StaticContentDataType = StaticContentDataTypeEnum.File,
                StaticContentSecurityType = StaticContentSecurityTypeEnum.Open,
                CachePolicy = CachePolicyEnum.MustRevalidate,
                CreationType = CreationTypeEnum.Installed
            };

            // Path.Combine with an empty second part returns the first part unchanged, so this
            // directory mapping points at the %WebRoot% token itself.
            yield return new StaticContentReference()
            {
                ID = Guid.Parse("EAB49E40-4825-4D49-BE59-9C20E41C7A16"),
                DataLocation = Path.Combine("%WebRoot%", ""),
                LogicalPath = "/resources/",
                StaticContentDataType = StaticContentDataTypeEnum.Directory,
                StaticContentSecurityType = StaticContentSecurityTypeEnum.Open,
                CachePolicy = CachePolicyEnum.Normal,
                CreationType = CreationTypeEnum.Installed
            };
            yield return new StaticContentReference()
            {
                ID = Guid.Parse("9B598AD9-3DC1-489F-AD9F-71BC49041A0E"),
                DataLocation = Path.Combine("%WebRoot%", "client.html"),
                LogicalPath = "/sense/",
                StaticContentDataType = StaticContentDataTypeEnum.File,
                StaticContentSecurityType = StaticContentSecurityTypeEnum.Open,
                CachePolicy = CachePolicyEnum.MustRevalidate,
                CreationType = CreationTypeEnum.Installed
            };
            yield return new StaticContentReference()
            {
                ID = Guid.Parse("690E1CE7-5E99-42D8-AAB8-6C97F518BD7C"),
                DataLocation = Path.Combine("%WebRoot%", "hub.html"),
                LogicalPath = "/hub/",
                StaticContentDataType = StaticContentDataTypeEnum.File,
                StaticContentSecurityType = StaticContentSecurityTypeEnum.Open,
                CachePolicy = CachePolicyEnum.MustRevalidate,
                CreationType = CreationTypeEnum.Installed
            };
            yield return new StaticContentReference()
            {
                ID = Guid.Parse("B790E8B8-030F-4EB4-A4DC-A626E21D97E5"),
                DataLocation = Path.Combine("%WebRoot%", "client.html"),
                LogicalPath = "/dataloadeditor/",
                StaticContentDataType = StaticContentDataTypeEnum.File,
                StaticContentSecurityType = StaticContentSecurityTypeEnum.Open,
                CachePolicy = CachePolicyEnum.MustRevalidate,
                CreationType = CreationTypeEnum.Installed
            };
            yield return new StaticContentReference()
            {
                ID = Guid.Parse("6A9DA2EF-3518-4E4B-939B-1131DBC6E0A7"),
                DataLocation = Path.Combine("%WebRoot%", "client.html"),
                LogicalPath = "/datamodelviewer/",
                StaticContentDataType = StaticContentDataTypeEnum.File,
                StaticContentSecurityType = StaticContentSecurityTypeEnum.Open,
                CachePolicy = CachePolicyEnum.MustRevalidate,
                CreationType = CreationTypeEnum.Installed
            };
            yield return new StaticContentReference()
            {
                ID = Guid.Parse("B26F83B7-BC91-46E2-A672-C3CB80BD77FB"),
                DataLocation = Path.Combine("%WebRoot%", "dev-hub.html"),
                LogicalPath = "/dev-hub/",
                StaticContentDataType = StaticContentDataTypeEnum.File,
                StaticContentSecurityType = StaticContentSecurityTypeEnum.Open,
                CachePolicy = CachePolicyEnum.MustRevalidate,
                CreationType = CreationTypeEnum.Installed
            };
            yield return new StaticContentReference()
            {
                ID = Guid.Parse("6FF2F20A-A121-48A5-9D7F-18BABA992734"),
                DataLocation = Path.Combine("%WebRoot%", "single.html"),
                LogicalPath = "/single/",
                StaticContentDataType = StaticContentDataTypeEnum.File,
                StaticContentSecurityType = StaticContentSecurityTypeEnum.Open,
                CachePolicy = CachePolicyEnum.MustRevalidate,
                CreationType = CreationTypeEnum.Installed
            };

            //Custom Data Connectors x32
            yield return new StaticContentReference()
            {
                ID = Guid.Parse("E05521F9-0922-4C18-A3C4-C5AB25C9261F"),
                DataLocation = Path.Combine(DataLocationTokens.CUSTOM_CONNECTORS_32_ROOT, ""),
                LogicalPath = "/customdata/32/",
                StaticContentDataType = StaticContentDataTypeEnum.Directory,
                StaticContentSecurityType = StaticContentSecurityTypeEnum.Open,
                CachePolicy = CachePolicyEnum.MustRevalidate,
                CreationType = CreationTypeEnum.Installed
            };

            //Custom Data Connectors x64
            yield return new StaticContentReference()
            {
                ID = Guid.Parse("A273A37D-200C-4B33-9A5C-26CA91915F31"),
                DataLocation = Path.Combine(DataLocationTokens.CUSTOM_CONNECTORS_64_ROOT, ""),
                LogicalPath = "/customdata/64/",
                StaticContentDataType = StaticContentDataTypeEnum.Directory,
                StaticContentSecurityType = StaticContentSecurityTypeEnum.Open,
                CachePolicy = CachePolicyEnum.MustRevalidate,
                CreationType = CreationTypeEnum.Installed
            };
        }

        /// <summary>
        /// Each entry carries an ID, a file name, the seed version that introduced it and the
        /// AddAsNew flag; HandleUpgradeForDefaultContentLibrary keys on the ID and the version.
        /// </summary>
        public static IEnumerable<SeededDefaultContent> GetDefaultContentForDefaultLibrary()
        {
            yield return new SeededDefaultContent(Guid.Parse("3B058F7F-0965-460B-835D-0E93DAB4EA1C"),
                "Garvovex_default_flower.png",
                SeedVersionStamps.Version_201405221117,
                true);

            yield return new SeededDefaultContent(Guid.Parse("6E2874C4-0550-4C59-8B7B-8D856A859755"),
                "Garvovex_default_feathers.png",
                SeedVersionStamps.Version_201405221117,
                true);

            yield return new SeededDefaultContent(Guid.Parse("79E7DB6A-D70B-4078-A93A-2DD32C14D039"),
                "Garvovex_default_leaf.png",
                SeedVersionStamps.Version_201405221117,
                true);

            yield return new SeededDefaultContent(Guid.Parse("94A31984-67ED-46A8-B283-16CC15D42879"),
                "Garvovex_default_plant.png",
                SeedVersionStamps.Version_201405221117,
                true);

            // AddAsNew is false here, so this entry is never copied by either branch of Seed but
            // is still kept from removal during upgrades.
            yield return new SeededDefaultContent(Guid.Parse("0E38B643-BB40-4639-84CB-D90633BD5FD2"),
                "Garvovex_default_qlikcircles.png",
                SeedVersionStamps.Version_201405221117,
                false);

            //green and orange files
            yield return new SeededDefaultContent(Guid.Parse("5CA8699F-7E0C-4738-9995-8D59CFC77307"),
                "Garvovex_default_green.png",
                201406231340L,
                true);

            yield return new SeededDefaultContent(Guid.Parse("47541E73-C323-484A-934E-9A1F85D65CBA"),
                "Garvovex_default_orange.png",
                201406231340L,
                true);
        }

        /// <summary>
        /// Returns without doing anything when the library cannot be fetched, so no files are
        /// copied and no error reaches the caller.
        /// </summary>
        private void AddDefaultContentLibraryContent(IEnumerable<SeededDefaultContent> contentToAdd, string sourceFolder)
        {
            //gets the latest version of the content in the repository, since the content may have been modified during the initial installation
            if (!TryGetDefaultContentLibrary(out var defaultContentLibrary))
            {
                return;
            }

            // The library is made mutable before its References list is extended and the library
            // is saved.
            defaultContentLibrary = defaultContentLibrary.ToMutable();

            // The support helper copies the given files from sourceFolder into the library's
            // storage and returns the references it created, which are appended to the library's
            // existing list.
            var addedContent = _staticContentSeederSupport.CopyAndCreateContent(defaultContentLibrary.Name, contentToAdd, sourceFolder);

            defaultContentLibrary.References.AddRange(addedContent);

            _contentLibraryRepo.Update(defaultContentLibrary);
        }

        /// <summary>
        /// Any exception from Get, not only a missing record, is reported as false with a null
        /// library.
        /// </summary>
        private bool TryGetDefaultContentLibrary(out ContentLibrary defaultLibrary)
        {
            try
            {
                defaultLibrary = _contentLibraryRepo.Get(SeedConstants.DefaultContentLibraryId);
                return true;
            }
            catch (Exception)
            {
                defaultLibrary = null;
                return false;
            }
        }

        /// <summary>
        /// For libraries seeded before Version_201405091502, creates a reference for each file
        /// already in the default library folder on disk; it returns silently if the library cannot
        /// be fetched.
        /// </summary>
        private void GenerateReferencesForDefaultLibraryFiles()
        {
            ContentLibrary defaultLibrary;
            try
            {
                defaultLibrary = _contentLibraryRepo.Get(SeedConstants.DefaultContentLibraryId);
            }
            catch (Exception)
            {
                return;
            }

            defaultLibrary = defaultLibrary.ToMutable();

            // The logical location is built from tokens and translated to a disk path, which is
            // also the prefix stripped from every enumerated file.
            var logicalLocation = Path.Combine("%StaticContentRoot%", "Content", DEFAULT_LIBRARY_NAME);
            var dataLocation = _dataLocationTranslator.GetDataLocationOnDisk(logicalLocation);

            if (_fileSystem.DirectoryExists(dataLocation))
            {
                // Recursively lists all files and keeps their paths relative to the library
                // folder; for example, D:\data\Default\sub\a.png under D:\data\Default becomes
                // sub\a.png after the prefix and the leading separator are removed.
                var filesOnDiskPath = _fileSystem
                    .EnumerateFiles(dataLocation, "*", SearchOption.AllDirectories)
                    .Select(f => f.Substring(dataLocation.Length).TrimStart('/', '\\')).ToList();

                if (filesOnDiskPath.Any())
                {
                    // Elevation covers both the reference inserts and the library update, and it
                    // ends when the using block is disposed.
                    using (_privileges.ElevatePrivileges())
                    {
                        var addedRefs = new List<StaticContentReference>();
                        foreach (var path in filesOnDiskPath)
                        {
                            var referenceToAdd = new StaticContentReference()
                            {
                                DataLocation = _staticContentFolderUtil.GetContentLibraryDataLocationFilePath(DEFAULT_LIBRARY_NAME, path),
                                LogicalPath = _staticContentFolderUtil.GetContentLibraryLogicalPath(DEFAULT_LIBRARY_NAME, path),
                                StaticContentDataType = StaticContentDataTypeEnum.File,
                                StaticContentSecurityType = StaticContentSecurityTypeEnum.Open,
                                CachePolicy = CachePolicyEnum.MustRevalidate
                            };

                            // Size is set only when the helper can calculate it; otherwise the
                            // reference keeps its default Size.
                            if (_staticContentSeederSupport.TryCalculateFileSize(referenceToAdd.DataLocation, out long size)) {
                                referenceToAdd.Size = size;
                            }

                            // A file is skipped when the library already has a reference whose
                            // ExternalPath matches case-insensitively; the check covers only the
                            // references the library held before this loop.
                            if ( defaultLibrary.References.All(r => !r.ExternalPath.Equals(referenceToAdd.ExternalPath, StringComparison.OrdinalIgnoreCase)))
                            {
                                // The initializer sets no ID, so Identify runs on the reference
                                // before it is added.
                                _contentReferenceRepository.Identify(referenceToAdd);
                                _contentReferenceRepository.Add(referenceToAdd);
                                addedRefs.Add(referenceToAdd);
                            }
                        }

                        // New references are saved individually first and then attached to the
                        // library, which is saved once through _libraryRepository.
                        defaultLibrary.References.AddRange(addedRefs);

                        _libraryRepository.Update(defaultLibrary);
                    }
                }
                else
                {
                    // An existing folder with no files in any subfolder is deleted recursively
                    // instead of being left empty.
                    _fileSystem.DirectoryDelete(dataLocation, true, true);
                }
            }
        }

        /// <summary>
        /// Recalculates the size of installed default library files whose stored Size is negative;
        /// zero or positive sizes are kept.
        /// </summary>
        private void EnsureFileSizeIsNotEmpty()
        {
            var updatedReference = new List<StaticContentReference>();

            foreach (var reference in GetCurrentInstalledDefaultContentLibraryFiles())
            {
                if (reference.Size < 0
                    && _staticContentSeederSupport.TryCalculateFileSize(reference.DataLocation, out long size))
                {
                    reference.Size = size;
                }
                // Every installed reference is collected whether or not its size changed, so
                // UpdateMany writes all of them back, and a negative size that cannot be
                // calculated is saved unchanged.
                updatedReference.Add(reference);
            }

            if (updatedReference.Any())
            {
                _staticContentReferenceRepo.UpdateMany(updatedReference);
            }
        }
    }
}
