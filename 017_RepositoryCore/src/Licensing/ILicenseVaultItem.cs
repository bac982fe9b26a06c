/*
 * Extends ILicenseContainer with Copy, an update of create and modify properties from a License,
 * and the LicenseOverview and LicenseDefinition it carries.
 */
using Repository.Core.Licensing.LicenseServer;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;

namespace Repository.Core.Licensing
{
    public interface ILicenseVaultItem : ILicenseContainer
    {
        ILicenseVaultItem Copy();
        void UpdateCreateAndModifyProperties(License license);

        LicenseOverview LicenseOverview { get; }
        LicenseDefinition LicenseDefinition { get; }
    }
}
