/*
 * Seeds and upgrades the stored MIME types and their file extensions from versioned default
 * tables. Each seeding pass first merges duplicate MIME types and duplicate extensions already
 * stored. It then matches default entries against existing MIME types by mime string, binary flag
 * and additional headers, with null headers treated as empty, and adds the types that are missing.
 * Extension names not yet linked to the matched type are gathered into a name-to-ID map and
 * written as new FileExtension rows. A new installation applies the union of all tables; an
 * existing one applies each later table whose key exceeds its old seed data version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Repository.Core.Repository.Common;
using Repository.Core.Seeding.MimeTypes;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Garvovex.Sense.Logging;

namespace Repository.Core.Seeding
{
    public class MimeTypeSeeder : ISeeder
    {
        /// <summary>
        /// Key of the second default table; an existing installation whose old seed data version is
        /// below this value gets that table applied on upgrade.
        /// </summary>
        public const long MAP_LESS_SCSS_SEED_VERSION = 201805070753;

        private readonly IQSLog _systemLog;
        private readonly ITransactionUtility _transactionUtility;

        private readonly IModelRepository<MimeType> _mimeTypeRepository;
        private readonly IModelRepository<FileExtension> _fileExtensionRepository;
        private readonly IModelRepository<FileExtensionWhiteList> _fileExtensionWhiteListRepository;

        /// <summary>
        /// Tables keyed by seed version, each mapping an extension key, which may hold several
        /// comma-separated names, to a MimeType. The long.MinValue entry is the base table and is
        /// applied only on new installations, because the upgrade path skips the first entry.
        /// </summary>
        public static readonly IDictionary<long, Dictionary<string, MimeType>> _defaultMimeTypes = new Dictionary<long, Dictionary<string, MimeType>>
            {
                { long.MinValue, new DefaultMimeTypes_12_392_0().GetMimeTypes() },
                { MAP_LESS_SCSS_SEED_VERSION, new DefaultMimeTypes_12_567_0().GetMimeTypes() },
            };

        public MimeTypeSeeder(IQSLogManager logManager, ITransactionUtility transactionUtility, IModelRepository<MimeType> mimeTypeRepository, IModelRepository<FileExtension> fileExtensionRepository, IModelRepository<FileExtensionWhiteList> fileExtensionWhiteListRepository)
        {
            _systemLog = logManager.GetLogger(Facility.Services, typeof(MimeTypeSeeder));
            _transactionUtility = transactionUtility;
            _mimeTypeRepository = mimeTypeRepository;
            _fileExtensionRepository = fileExtensionRepository;
            _fileExtensionWhiteListRepository = fileExtensionWhiteListRepository;
        }

        public string Name => "mime types and file extensions";

        public int Priority() => 9;

        /// <summary>
        /// Returns true on every new installation; otherwise returns true only if at least one
        /// table was newer than the old seed data version.
        /// </summary>
        public bool Seed(VersionInfo versionInfo)
        {
            var hasSeeded = false;
            if (versionInfo.IsNewInstallation)
            {
                _systemLog.InfoFormat("Seeding of {0} starting. This might take several minutes.", Name);

                // Deduplicating first lets FirstOrDefault below find the single surviving row for
                // each definition.
                AssureUniqueConstraints();
                var existingMimeTypes = _mimeTypeRepository.GetAll().ToList();
                IDictionary<string, Guid> mimeTypeIdByExtensions = new Dictionary<string, Guid>();
                var defaultMimeTypes = GetAggregatedDefaultMimeTypes();

                // Grouping by the matching triple stores one row per definition. The first entry's
                // object becomes that row. For example, keys "jpg,jpeg" and "jpe" with the same
                // mime, binary flag and headers give one MIME type carrying three extensions.
                foreach (var mimeTypeGroup in defaultMimeTypes.GroupBy(item => new {item.Value.Mime, item.Value.Binary, item.Value.AdditionalHeaders}))
                {
                    var groupFirst = mimeTypeGroup.First();
                    var newMimeType = groupFirst.Value;

                    var mimeType = existingMimeTypes.FirstOrDefault(mime => mime.Mime == newMimeType.Mime
                                                                            && mime.Binary == newMimeType.Binary
                                                                            && (mime.AdditionalHeaders ?? string.Empty) == (newMimeType.AdditionalHeaders ?? string.Empty));
                    if (mimeType == null)
                    {
                        mimeType = newMimeType;
                        mimeType.Identify();
                        mimeType = _mimeTypeRepository.Add(mimeType);
                    }

                    // Each key is split on commas, and names already linked to the matched type
                    // are dropped. Because Dictionary.Add throws on a repeated key, an extension
                    // name that appears in two groups raises ArgumentException.
                    var extensionsToAdd = mimeTypeGroup.SelectMany(x => x.Key.Split(',').Except(mimeType.FileExtensions.Select(y => y.Name)));
                    foreach (var extension in extensionsToAdd)
                    {
                        mimeTypeIdByExtensions.Add(extension, mimeType.ID);
                    }
                }
                SeedFileExtensions(mimeTypeIdByExtensions);
                hasSeeded = true;
            }
            else
            {
                // Skip(1) leaves out the base table. For each newer table, deduplication and the
                // reload run again, so rows added by the previous table are matched rather than
                // added twice.
                foreach (var mimeTypeSeedMap in _defaultMimeTypes.Skip(1))
                {
                    if (versionInfo.OldSeedDataVersion < mimeTypeSeedMap.Key)
                    {
                        _systemLog.InfoFormat("Upgrading of {0} to seed version {1}. This might take several minutes.", Name, mimeTypeSeedMap.Key);
                        AssureUniqueConstraints();
                        var existingMimeTypes = _mimeTypeRepository.GetAll().ToList();
                        IDictionary<string, Guid> mimeTypeIdByExtensions = new Dictionary<string, Guid>();
                        foreach (var currentMimeTypeMapping in mimeTypeSeedMap.Value)
                        {
                            var mimeType = existingMimeTypes.FirstOrDefault(mime => mime.Mime == currentMimeTypeMapping.Value.Mime
                                                                                    && mime.Binary == currentMimeTypeMapping.Value.Binary
                                                                                    && (mime.AdditionalHeaders ?? string.Empty) == (currentMimeTypeMapping.Value.AdditionalHeaders ?? string.Empty));
                            var extension = currentMimeTypeMapping.Key;
                            if (mimeType == null)
                            {
                                // This is the same instance as currentMimeTypeMapping.Value, so
                                // the table's own object is stored and gets its ID.
                                mimeType = mimeTypeSeedMap.Value[extension];
                                mimeType.Identify();
                                mimeType = _mimeTypeRepository.Add(mimeType);
                            }

                            var extensionsToAdd = extension.Split(',').Except(mimeType.FileExtensions.Select(x => x.Name));
                            foreach (var extensionToAdd in extensionsToAdd)
                            {
                                // Same duplicate rule as the install path: one extension name
                                // under two keys of a table makes Add throw.
                                mimeTypeIdByExtensions.Add(extensionToAdd, mimeType.ID);
                            }
                        }
                        SeedFileExtensions(mimeTypeIdByExtensions);
                        hasSeeded = true;
                    }
                }

            }
            return hasSeeded;
        }

        /// <summary>
        /// Concat followed by ToDictionary builds the union of all tables. A key present in more
        /// than one table throws ArgumentException instead of one entry overriding the other.
        /// </summary>
        public static Dictionary<string, MimeType> GetAggregatedDefaultMimeTypes()
        {
            var defaultMimeTypes = new Dictionary<string, MimeType>();

            return _defaultMimeTypes.Aggregate(defaultMimeTypes, (current, entry) => current.Concat(entry.Value).ToDictionary(kvp => kvp.Key, kvp => kvp.Value));
        }

        /// <summary>
        /// Works in two passes. The first pass groups MIME types by mime, binary flag and raw
        /// headers, so null and empty headers form separate groups here. It keeps the first row of
        /// each group, moves the extensions of the other rows onto it and deletes those rows. The
        /// second pass does the same for extensions sharing a name and MIME type ID, carrying their
        /// whitelist memberships over to the kept extension.
        /// </summary>
        private void AssureUniqueConstraints()
        {
            var mimeTypesToBeDeleted = new List<MimeType>();
            var fileExtensionsToBeUpdated = new List<FileExtension>();

            var grouped = _mimeTypeRepository.GetAll().GroupBy(mimeType => new { mimeType.Mime, mimeType.Binary, mimeType.AdditionalHeaders }).Where(mimeTypes => mimeTypes.Count() > 1);
            foreach (var mimeTypes in grouped)
            {
                var fileExtensions = new List<FileExtension>();
                var firstMimeType = mimeTypes.First();
                foreach (var mimeType in mimeTypes.Skip(1))
                {
                    fileExtensions.AddRange(mimeType.FileExtensions);
                    // The extensions were copied to the local list first, so clearing the
                    // collection only detaches them from the row that will be deleted.
                    mimeType.FileExtensions.Clear();
                    mimeTypesToBeDeleted.Add(mimeType);
                }
                fileExtensions.ForEach(fileExtension => { fileExtension.MimeType = firstMimeType; });
                fileExtensionsToBeUpdated.AddRange(fileExtensions);
            }
            // Extensions are repointed before their old MIME types are deleted, and each step runs
            // in its own transaction.
            _transactionUtility.RunInSeparateTransaction(() => _fileExtensionRepository.UpdateMany(fileExtensionsToBeUpdated));
            _transactionUtility.RunInSeparateTransaction(() => _mimeTypeRepository.DeleteMany(mimeTypesToBeDeleted));

            var duplicateFileExtensions = new List<FileExtension>();
            var whiteListsToBeUpdated = new List<FileExtensionWhiteList>();

            // Memberships are taken from these freshly loaded whitelist objects. A whitelist ID
            // that is missing from this map is skipped.
            var whitelists = _fileExtensionWhiteListRepository.GetAll().ToDictionary(f => f.ID, f => f);

            foreach (var fileExtensionsInGroups in _fileExtensionRepository.GetAll().GroupBy(fileExtension => new { fileExtension.Name, MimeType = fileExtension.MimeType.ID }).Where(fileExtensions => fileExtensions.Count() > 1))
            {
                var whiteListsToBeAddedToFirstInstance = new List<FileExtensionWhiteList>();

                var fileExtensionToUse = fileExtensionsInGroups.First();
                foreach (var duplicatedFileExtension in fileExtensionsInGroups.Skip(1))
                {
                    foreach (var affectedWhiteList in duplicatedFileExtension.FileExtensionWhiteLists)
                    {
                        // The Exists check stops a whitelist shared by several duplicates from
                        // being collected twice for one group.
                        if (!whiteListsToBeAddedToFirstInstance.Exists(w => w.ID == affectedWhiteList.ID) && whitelists.ContainsKey(affectedWhiteList.ID))
                        {
                            whiteListsToBeAddedToFirstInstance.Add(whitelists[affectedWhiteList.ID]);
                        }
                    }
                    duplicatedFileExtension.FileExtensionWhiteLists.Clear();
                    duplicateFileExtensions.Add(duplicatedFileExtension);
                }
                foreach (var fileExtensionWhiteList in whiteListsToBeAddedToFirstInstance)
                {
                    // This check stops the kept extension from being added to a whitelist that
                    // already lists it.
                    if (!fileExtensionWhiteList.FileExtensions.Exists(f => f.ID == fileExtensionToUse.ID))
                    {
                        fileExtensionWhiteList.FileExtensions.Add(fileExtensionToUse);
                    }
                }
                whiteListsToBeUpdated.AddRange(whiteListsToBeAddedToFirstInstance);
            }
            duplicateFileExtensions.ForEach(fileExtension => _systemLog.WarnFormat("Removing duplicate file extension {0} associated with mime type {1} ({2})", fileExtension.Name, fileExtension.MimeType.ID, fileExtension.MimeType.Mime));

            // Whitelists are saved with the kept extension before the duplicates are deleted, so
            // each membership moves before its old extension row disappears.
            _transactionUtility.RunInSeparateTransaction(() => _fileExtensionWhiteListRepository.UpdateMany(whiteListsToBeUpdated));
            _transactionUtility.RunInSeparateTransaction(() => _fileExtensionRepository.DeleteMany(duplicateFileExtensions));
        }

        /// <summary>
        /// Adds one FileExtension for each map key. The MIME type is referenced through a stub that
        /// has only its ID set. These adds are not wrapped in separate transactions, unlike the
        /// writes in AssureUniqueConstraints.
        /// </summary>
        private void SeedFileExtensions(IDictionary<string, Guid> fileExtensions)
        {
            foreach (var extension in fileExtensions.Keys)
            {
                var fileExtension = new FileExtension
                {
                    Name = extension,
                    MimeType = new MimeType { ID = fileExtensions[extension] }
                };
                fileExtension.Identify();
                _fileExtensionRepository.Add(fileExtension);
            }
        }
    }
}
