/*
 * Declares Fetch and AddOrUpdate, each taking a License and returning an ILicenseVaultItem.
 */
using Repository.Domain.Model;

namespace Repository.Core.Licensing.LicenseServer
{
    public interface ILicenseServerFacade
    {
        ILicenseVaultItem Fetch(License license);
        ILicenseVaultItem AddOrUpdate(License license);
    }
}
