/*
 * Upgrades stored app content data when the seed data version changes or on a new installation.
 * Seed compares the old seed version with fixed version thresholds and runs one or both migration
 * steps. The first step builds an AppContent record for each app, linking the static content
 * references under that app's content path and a file extension whitelist. The second gives each
 * AppContent lacking a whitelist a whitelist record built from the default AppContent whitelist.
 * Both steps run inside elevated privileges, and Seed reports whether either of them ran.
 */
using System.Collections.Generic;
using System.Linq;
using Repository.Core.Security;
using Repository.Core.StaticContent;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Seeding
{
    internal class AppContentSeeder : ISeeder
    {
        private readonly IModelRepository<App> _appRepository;
        private readonly IModelRepository<AppContent> _appContentRepository;
        private readonly IModelRepository<StaticContentReference> _staticContentReferenceRepository;        
        private readonly IModelRepository<FileExtensionWhiteList> _fileExtensionWhiteListRepo;
        private readonly IStaticContentFolderUtil _staticContentFolderUtil;
        private readonly IPrivileges _privileges;

        public AppContentSeeder(IModelRepository<App> appRepository, 
                                IModelRepository<AppContent> appContentRepository, 
                                IModelRepository<StaticContentReference> staticContentReferenceRepository, 
                                IModelRepository<FileExtensionWhiteList> fileExtensionWhiteListRepo,
                                IStaticContentFolderUtil staticContentFolderUtil,
                                IPrivileges privileges)
        {
            _appRepository = appRepository;
            _appContentRepository = appContentRepository;
            _staticContentReferenceRepository = staticContentReferenceRepository;
            _fileExtensionWhiteListRepo = fileExtensionWhiteListRepo;
            _staticContentFolderUtil = staticContentFolderUtil;
            _privileges = privileges;
        }

        public string Name
        {
            get
            {
                return "app content";
            }
        }
        
        public int Priority()
        {
            return 7;
        }

        /// <summary>
        /// The thresholds are checked independently, so an old seed version below both runs both
        /// steps in order. For example, old version 201601010000 skips GenerateAppContents because
        /// it is not below 201510211238, but still gets whitelists because it is below
        /// 201705051107. A new installation (old version 0) only gets the whitelist step, and any
        /// other case returns false with nothing done.
        /// </summary>
        public bool Seed(VersionInfo versionInfo)
        {
            bool seedPerformed = false;

            if (versionInfo.IsSeedDataUpgrade)
            {
                if (versionInfo.OldSeedDataVersion < 201510211238L)
                {
                    GenerateAppContents();
                    seedPerformed = true;
                }
                if (versionInfo.OldSeedDataVersion < 201705051107L)
                {
                    AddFileExtensionWhiteListToAppContents();
                    seedPerformed = true;
                }
            }
            else if (versionInfo.IsNewInstallation) {
                AddFileExtensionWhiteListToAppContents();
                seedPerformed = true;
            }
            return seedPerformed;
        }

        private void GenerateAppContents()
        {
            using (_privileges.ElevatePrivileges())
            {
                IEnumerable<App> apps = _appRepository.GetAll();
                var defaultAppWhitelist = _fileExtensionWhiteListRepo.Get(SeedConstants.AppContentDefaultWhiteListId);
                // IsDefault is set to false on the fetched default whitelist before it is added as
                // each app's whitelist below.
                defaultAppWhitelist.IsDefault = false;

                foreach (App app in apps)
                {
                    string appLogicalPath = _staticContentFolderUtil.GetAppContentLogicalPath(app.ID, string.Empty);
                    List<StaticContentReference> appStaticContentReferences = new List<StaticContentReference>();
                    // The app's logical content path is built with an empty file part, and every
                    // reference whose lower-cased logical path starts with it is attached to the
                    // app.
                    appStaticContentReferences.AddRange(_staticContentReferenceRepository.GetAll(scr => scr.LogicalPath.ToLower().StartsWith(appLogicalPath)));

                    defaultAppWhitelist.ID = new System.Guid();
                    defaultAppWhitelist.Identify();
                    _fileExtensionWhiteListRepo.Add(defaultAppWhitelist);

                    // The AppContent ties together the app, its collected references and the
                    // whitelist just added, and it is identified before being stored.
                    AppContent appContent = new AppContent()
                    {
                        App = app,
                        References = appStaticContentReferences,
                        WhiteList = defaultAppWhitelist
                    };
                    appContent.Identify();
                    _appContentRepository.Add(appContent);
                }
            }
        }

        /// <summary>
        /// Every AppContent whose WhiteList is null gets a new non-default whitelist of the
        /// AppContent library type, taking its FileExtensions from the default AppContent
        /// whitelist. Records are collected first and written in two batches, with the whitelists
        /// stored before the app contents that point to them are updated. When no app content lacks
        /// a whitelist, both batches are empty.
        /// </summary>
        private void AddFileExtensionWhiteListToAppContents () {
            using (_privileges.ElevatePrivileges()) {
                var appContentDefaultWhiteList = _fileExtensionWhiteListRepo.Get(SeedConstants.AppContentDefaultWhiteListId);
                List<FileExtensionWhiteList> fileExtensionWhiteListsToAdd = new List<FileExtensionWhiteList>();
                List<AppContent> appContentsToUpdate = new List<AppContent>();

                _appContentRepository.GetAll(appContent => appContent.WhiteList == null).ToList()
                    .ForEach(appContent => {
                        FileExtensionWhiteList fileExtensionWhiteList = new FileExtensionWhiteList {
                            LibraryType = ContentLibraryType.AppContent,
                            IsDefault = false,
                            FileExtensions = appContentDefaultWhiteList.FileExtensions
                        };
                        fileExtensionWhiteList.Identify();
                        fileExtensionWhiteListsToAdd.Add(fileExtensionWhiteList);
                        appContent.WhiteList = fileExtensionWhiteList;
                        appContentsToUpdate.Add(appContent);
                    });
                _fileExtensionWhiteListRepo.AddMany(fileExtensionWhiteListsToAdd);
                _appContentRepository.UpdateMany(appContentsToUpdate);
            }
        }
    }
}
