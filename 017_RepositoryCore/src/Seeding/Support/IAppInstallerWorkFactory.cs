/*
 * Declares how app installer work is built from the default apps to install and a product version,
 * plus a query for non-legacy seed infos.
 */
using System.Collections.Generic;
using System.Linq;
using Repository.Domain.Repository.Common;
using Repository.Domain.Model;

namespace Repository.Core.Seeding.Support
{
    public interface IAppInstallerWorkFactory
    {
        IEnumerable<AppSeedInfo> GetNonLegacyMarkedSeedInfos();
        List<AppInstallerWork> GetAppInstallerWork(IEnumerable<AppToInstall> defaultApps, string currentProductVersion);
    }
}
