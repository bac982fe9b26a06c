/*
 * Reads, adds, updates and deletes a License at a product level, with a control string on writes.
 * It also refreshes licenses and returns a key string.
 */
using System;
using Repository.Domain.Model;

namespace Repository.Core.Resource.Support
{
    public interface ILicenseResourceSupport
    {
        License Get(LicenseProductLevel level, bool appendPrivileges);

        License Add(License item, string control, LicenseProductLevel level, bool appendPrivileges);

        License Update(Guid id, License item, string control, LicenseProductLevel level, bool appendPrivileges);

        void Delete(Guid id);

        void RefreshLicenses();

        string GetKey();
    }
}
