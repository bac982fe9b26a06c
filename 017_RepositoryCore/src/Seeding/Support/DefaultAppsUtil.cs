/*
 * Finds the stored apps that came from seeding. It reads the non-legacy seed records inside an
 * elevated-privilege scope, then looks up the apps they point to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Seeding.Support
{
    public class DefaultAppsUtil : IDefaultAppsUtil
    {
        private readonly IAppInstallerWorkFactory _appInstallerWorkFactory;
        private readonly IPrivileges _privileges;
        private readonly IModelRepository<App> _appRepository;

        public DefaultAppsUtil(IAppInstallerWorkFactory appInstallerWorkFactory, IPrivileges privileges, IModelRepository<App> appRepository)
        {
            _appInstallerWorkFactory = appInstallerWorkFactory;
            _privileges = privileges;
            _appRepository = appRepository;
        }

        public IEnumerable<App> GetDefaultApps()
        {
            IEnumerable<Guid> seededAppIds;
            using (_privileges.ElevatePrivileges())
            {
                // Records with no App are filtered out first, so si.App.ID is never read through a
                // null App.
                seededAppIds = _appInstallerWorkFactory.GetNonLegacyMarkedSeedInfos().Where(si => si.App != null).Select(si => si.App.ID);
            }
            // Returns each stored app whose ID is among the seeded IDs.
            return _appRepository.GetAll(app => seededAppIds.Contains(app.ID));
        }
    }
}
