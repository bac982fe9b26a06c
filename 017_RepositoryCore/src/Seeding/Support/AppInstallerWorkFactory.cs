/*
 * Works out which default apps to install, update or drop by comparing the supplied default apps
 * with the stored seed records not marked legacy. A default app whose SeedId already has a record
 * at the current product version needs no work. Otherwise it is paired with an outdated record for
 * the same SeedId when that record has an app, or else gets a fresh install. Outdated records left
 * unpaired become work with no app. For example, with defaults A and B, records A@v1 (with app)
 * and C@v1, and current version v2, the result is (A, A@v1), (B, null), (null, C@v1).
 */
using System.Collections.Generic;
using System.Linq;
using Repository.Domain.Repository.Common;
using Repository.Domain.Model;

namespace Repository.Core.Seeding.Support
{
    public class AppInstallerWorkFactory : IAppInstallerWorkFactory
    {
        private readonly IModelRepository<AppSeedInfo> _appSeedInfoRepository;
        public AppInstallerWorkFactory(IModelRepository<AppSeedInfo> appSeedInfoRepository)
        {
            _appSeedInfoRepository = appSeedInfoRepository;
        }

        public IEnumerable<AppSeedInfo> GetNonLegacyMarkedSeedInfos()
        {
            return _appSeedInfoRepository.GetAll(si => si.Legacy == false);
        }

        public List<AppInstallerWork> GetAppInstallerWork(IEnumerable<AppToInstall> defaultApps, string currentProductVersion)
        {
            var work = new List<AppInstallerWork>();
            var nonLegacyMarkedSeedInfos = GetNonLegacyMarkedSeedInfos().ToList();
            // Despite its name, this holds the non-legacy records whose ProductVersion differs
            // from the current one, compared case-sensitively here.
            var legacyMarkedSeedInfosToBeSeeded = nonLegacyMarkedSeedInfos.Where(si => si.ProductVersion != currentProductVersion).ToList();

            // Skips a default app when a record with its SeedId already matches the current
            // version, compared ignoring case.
            foreach (var defaultApp in defaultApps.Where(defaultApp => !nonLegacyMarkedSeedInfos.Any(si => si.SeedId.Equals(defaultApp.SeedId) && si.ProductVersion.Equals(currentProductVersion, System.StringComparison.OrdinalIgnoreCase))).ToList())
            {
                var seedInfoForUpdate = legacyMarkedSeedInfosToBeSeeded.FirstOrDefault(si => si.SeedId.Equals(defaultApp.SeedId));
                if (seedInfoForUpdate != null && seedInfoForUpdate.App != null)
                {
                    work.Add(new AppInstallerWork(defaultApp, seedInfoForUpdate));
                    // Removing the paired record keeps it out of the leftover pass below.
                    legacyMarkedSeedInfosToBeSeeded.Remove(seedInfoForUpdate);
                }
                else
                {
                    work.Add(new AppInstallerWork(defaultApp, null));
                }
            }

            // Each outdated record no default app claimed becomes work with a null app.
            legacyMarkedSeedInfosToBeSeeded.ForEach(legacySeedInfo => work.Add(new AppInstallerWork(null, legacySeedInfo)));
            return work;
        }
    }
}
