using System;
using Repository.Core.Security;
using Repository.Core.StaticContent;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Seeding
{
    /// <summary>
    /// This seeder is used for inserting new seed infos when seed version changes
    /// </summary>
    internal class AppSeedInfoSeeder : ISeeder
    {
        /// <summary>
        /// Seed data versions are long numbers compared with &lt;, so an older repository has a
        /// smaller value.
        /// </summary>
        private const long DEFAULT_APPS_UPGRADE_SUPPORT_VERSION = 201504200822L;
        /// <summary>
        /// The product version of the deleted default app seed infos
        /// </summary>
        private const string PRE_DEFAULT_APPS_UPGRADE_VERSION = "1.0.0.0";

        public static Guid OldLicenseMonitorId = Guid.Parse("3A1BE6FA-99B4-422C-94A8-DE031C94A7F3");
        public static Guid OldOperationsMonitorId = Guid.Parse("0D69CCDF-7BC4-44A4-A6E2-B0F5CC4F9033");

        private readonly IPrivileges _privileges;

        private readonly IModelRepository<AppSeedInfo> _seedInfoRepository;
        private readonly IModelRepository<App> _appRepository;

        public AppSeedInfoSeeder(IPrivileges privileges, 
                                 IModelRepository<AppSeedInfo> seedInfoRepository,
                                 IModelRepository<App> appRepository)
        {
            _privileges = privileges;

            _seedInfoRepository = seedInfoRepository;
            _appRepository = appRepository;
        }

        public string Name
        {
            get
            {
                return "appseedinfos";
            }
        }

        public int Priority()
        {
            return 9;
        }

        /// <summary>
        /// Always returns true. Seed infos are inserted only when upgrading from a seed version
        /// older than the threshold, under elevated privileges.
        /// </summary>
        public bool Seed(VersionInfo versionInfo)
        {
            if (versionInfo.IsSeedDataUpgrade)
            {
                if (versionInfo.OldSeedDataVersion < DEFAULT_APPS_UPGRADE_SUPPORT_VERSION)
                {
                    // Inserts seed infos with the new seed Ids for the default apps.
                    using (_privileges.ElevatePrivileges())
                    {
                        UpdateDefaultApp(OldLicenseMonitorId, SeedConstants.SeedIdLicenseMonitor, PRE_DEFAULT_APPS_UPGRADE_VERSION);
                        UpdateDefaultApp(OldOperationsMonitorId, SeedConstants.SeedIdOperationsMonitor, PRE_DEFAULT_APPS_UPGRADE_VERSION);
                    }
                }
                return true;
            }

            return true;
        }

        /// <summary>
        /// Check whether the app is available in the repo, otherwise skips the app.
        /// Then proceeds to insert inital seed info record.
        /// </summary>
        private void UpdateDefaultApp(Guid defaultAppId, Guid newSeedId, String productVersion)
        {
            // Uses GetOrDefault so that a deleted or never-present default app is skipped and does
            // not fail.
            App appToUpdate = _appRepository.GetOrDefault(defaultAppId);

            if (appToUpdate == null) {
                // App is not available, do not attempt to update seed info
                return;
            }

            AppSeedInfo newSeedInfo = new AppSeedInfo
            {
                App = appToUpdate,
                SeedId = newSeedId,
                ProductVersion = productVersion,   // This is the product version of the deleted previous default app seed info records
                Legacy = false
            };
            newSeedInfo.Identify();
            _seedInfoRepository.Add(newSeedInfo);
        }
    }
}
