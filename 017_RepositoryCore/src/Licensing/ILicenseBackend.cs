/*
 * Fetches and stores license vault items. AddOrUpdate can check a control string and the expected
 * product levels, each behind its own flag.
 */
using Repository.Domain.Model;
using System.Collections.Generic;

namespace Repository.Core.Licensing
{
    public interface ILicenseBackend
    {
        ILicenseVaultItem Fetch(License license, bool forceFetch = false);
        ILicenseVaultItem AddOrUpdate(License item, string control, bool checkControl, IEnumerable<LicenseProductLevel> expectedProductLevels, bool checkProductLevels);
    }
}
