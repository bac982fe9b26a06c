/*
 * Routes license fetch and add-or-update calls to one of two backends, chosen by whether the
 * license is a LEF license. LEF licenses go to the LEF server facade and all other licenses go to
 * the license server facade.
 */
using Repository.Core.Licensing.Extensions;
using Repository.Core.Licensing.Lef;
using Repository.Core.Licensing.LicenseServer;
using Repository.Domain.Model;
using System.Collections.Generic;

namespace Repository.Core.Licensing
{
    public class LicenseBackend : ILicenseBackend
    {
        private readonly ILicenseServerFacade _licenseServerFacade;
        private readonly ILefServerFacade _lefServerFacade;
        public LicenseBackend(ILicenseServerFacade licenseServerFacade, ILefServerFacade lefServerFacade)
        {
            _licenseServerFacade = licenseServerFacade;
            _lefServerFacade = lefServerFacade;
        }

        public ILicenseVaultItem Fetch(License license, bool forceFetch = false)
        {
            // For non-LEF licenses, forceFetch is ignored, because the license server facade takes
            // only the license.
            if (!license.IsLefLicense())
            {
                return _licenseServerFacade.Fetch(license);
            }

            return _lefServerFacade.Fetch(license, forceFetch);
        }

        public ILicenseVaultItem AddOrUpdate(License license, string control, bool checkControl, IEnumerable<LicenseProductLevel> expectedProductLevels, bool checkProductLevels)
        {
            // The control string, the expected product levels and both check flags are used only
            // on the LEF path.
            if (!license.IsLefLicense())
            {
                return _licenseServerFacade.AddOrUpdate(license);
            }

            return _lefServerFacade.AddOrUpdate(license, control, checkControl, expectedProductLevels, checkProductLevels);
        }
    }
}
