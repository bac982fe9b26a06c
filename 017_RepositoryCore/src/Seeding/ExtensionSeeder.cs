/*
 * Migrates stored extensions during seed data upgrades. Seed checks the old seed version against
 * two thresholds. Below the first, each extension's static content references are replaced by
 * converted file-type references and the default extension whitelist is attached. Below the
 * second, every extension still without a whitelist gets the default one. Both steps run under
 * elevated privileges, and Seed returns true if either ran and false on new installations or when
 * no threshold applies.
 */
using System.Collections.Generic;
using System.Linq;
using Repository.Core.Security;
using Repository.Core.Seeding.Support;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Seeding
{
    internal class ExtensionSeeder : ISeeder
    {
        private readonly IModelRepository<StaticContentReference> _referenceRepository;
        private readonly IModelRepository<Extension> _extensionRepository;
        private readonly IModelRepository<FileExtensionWhiteList> _fileExtensionWhiteListRepo;
        private readonly IPrivileges _privileges;
        private readonly IExtensionSeedingSupport _extensionSeedingSupport;

        public ExtensionSeeder(IModelRepository<StaticContentReference> referenceRepository,
                               IModelRepository<Extension> extensionRepository,
                               IModelRepository<FileExtensionWhiteList> fileExtensionWhiteListRepo,
                               IPrivileges privileges,
                               IExtensionSeedingSupport extensionSeedingSupport)
        {
            _referenceRepository = referenceRepository;
            _extensionRepository = extensionRepository;
            _fileExtensionWhiteListRepo = fileExtensionWhiteListRepo;
            _privileges = privileges;
            _extensionSeedingSupport = extensionSeedingSupport;
        }

        public string Name
        {
            get
            {
                return "extension";
            }
        }
        
        public int Priority()
        {
            return 7;
        }

        public bool Seed(VersionInfo versionInfo)
        {
            bool seedPerformed = false;
            if (versionInfo.IsSeedDataUpgrade)
            {
                // For example, old version 201501010000 is past this first threshold, so only the
                // whitelist step below runs.
                if (versionInfo.OldSeedDataVersion < 201409051149L)
                {
                    ConvertExtensionsStaticContentRefsToFileType();
                    seedPerformed = true;
                }
                if (versionInfo.OldSeedDataVersion < 201705051107L)
                {
                    AddDefaultFileExtensionWhiteListToExtensions();
                    seedPerformed = true;
                }
            }
            return seedPerformed;
        }

        private void ConvertExtensionsStaticContentRefsToFileType()
        {
            using (_privileges.ElevatePrivileges())
            {
                var extensions = _extensionRepository.GetAll();
                var defaultWhiteList = _fileExtensionWhiteListRepo.Get(SeedConstants.ExtensionLibraryDefaultWhiteListId);

                foreach (var extension in extensions)
                {
                    // Conversion reads the extension's current references before any of them are
                    // deleted, so the old list is still intact when it is passed in.
                    var convertedRefs = _extensionSeedingSupport.ExtensionStaticContentRefsDirToFile(extension.References);

                    foreach (var oldRef in extension.References)
                    {
                        // Old references are deleted by ID before the converted ones are
                        // identified and added, and the extension is then updated to point at the
                        // new list and the default whitelist.
                        _referenceRepository.Delete(oldRef.ID);
                    }
                    foreach (var newRef in convertedRefs)
                    {
                        _referenceRepository.Identify(newRef);
                        _referenceRepository.Add(newRef);
                    }
                    extension.References = convertedRefs;
                    extension.WhiteList = defaultWhiteList;

                    _extensionRepository.Update(extension);
                }
            }
        }

        private void AddDefaultFileExtensionWhiteListToExtensions()
        {
            using (_privileges.ElevatePrivileges())
            {
                // When the default extension whitelist is missing, nothing is changed. Otherwise
                // each extension without a whitelist is pointed at that one shared whitelist
                // record and updated individually, unlike app contents, which each receive their
                // own whitelist record.
                var extensionsDefaultWhiteList = _fileExtensionWhiteListRepo.Get(SeedConstants.ExtensionLibraryDefaultWhiteListId);
                if (extensionsDefaultWhiteList != null)
                {
                    _extensionRepository.GetAll(ex => ex.WhiteList == null)
                        .ToList()
                        .ForEach(extension => {
                            extension.WhiteList = extensionsDefaultWhiteList;
                            _extensionRepository.Update(extension);
                        });
                }

            }
        }
    }
}
