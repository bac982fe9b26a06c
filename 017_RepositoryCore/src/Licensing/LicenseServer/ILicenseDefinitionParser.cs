/*
 * Declares Parse, returning an ILicenseVaultItem from a License entity plus its LicenseDefinition
 * and LicenseOverview.
 */
using Repository.Domain.Model;

namespace Repository.Core.Licensing.LicenseServer
{
    public interface ILicenseDefinitionParser
    {
        ILicenseVaultItem Parse(License licenseEntity, LicenseDefinition licenseDefinition, LicenseOverview licenseOverview);
    }
}
