using System.Collections.Generic;
using Repository.Domain.Model;

namespace Repository.Core.Licensing.Lef
{
    public interface ILefServerFacade
    {
        // forceFetch: skip online connection test
        ILicenseVaultItem Fetch(License license, bool forceFetch);

        /// <summary>
        /// Tries to add/update the license from the LEF server
        /// </summary>
        /// <param name="license">The License to add/update to/from the LEF server</param>
        /// <param name="control">The encoded string used for adding/updating the LEF license</param>
        /// <param name="checkControl">If the control needs to be validated against the license and its hidden properties</param>
        /// <param name="expectedProductLevels">The expected product levels for the license</param>
        /// <returns>An ILicenseVaultItem newly created from the LEF server data relating to the license</returns>
        ILicenseVaultItem AddOrUpdate(License license, string control, bool checkControl, IEnumerable<LicenseProductLevel> expectedProductLevels, bool checkProductLevels);
    }
}
