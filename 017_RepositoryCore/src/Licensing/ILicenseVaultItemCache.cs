/*
 * Declares a cache of ILicenseVaultItem looked up by LicenseProductLevel or by Guid id, with
 * single and batch add-or-update and delete, Flush, and GetAll.
 */
using System;
using System.Collections.Generic;
using Repository.Domain.Model;

namespace Repository.Core.Licensing
{
    public interface ILicenseVaultItemCache
    {
        void AddOrUpdateMany(List<ILicenseVaultItem> items);
        void AddOrUpdate(ILicenseVaultItem item);
        bool TryGet(LicenseProductLevel level, out ILicenseVaultItem item);
        bool TryGet(Guid id, out ILicenseVaultItem item);
        void Delete(Guid id);
        void DeleteMany(List<Guid> ids);
        void Flush();
        List<ILicenseVaultItem> GetAll();
    }
}
