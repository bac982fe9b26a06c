/*
 * Exposes license operations as thin calls into the license support layer: read, add, update,
 * delete, refresh and key lookup. Add and Update fix the product level the same way Get does, and
 * GetKey turns a missing key into a not-found error.
 */
using System;
using System.Linq.Expressions;
using JetBrains.Annotations;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Resource.Support;
using Repository.Domain.Model;
using Repository.Localization;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Every call works at the Garvovex product level; only the support layer knows of other levels.
    /// </summary>
    internal class LicenseResource : ILicenseResource
    {
        private readonly ILicenseResourceSupport _licenseResourceSupport;

        public LicenseResource(ILicenseResourceSupport licenseResourceSupport)
        {
            _licenseResourceSupport = licenseResourceSupport;
        }
        
        public License Get(bool appendPrivileges = false)
        {
            // Only the Garvovex product level license is read here.
            return _licenseResourceSupport.Get(LicenseProductLevel.Garvovex, appendPrivileges);
        }
        
        [RESTMethodLogging(AuditSecurityLog = true, SecurityClassType = SecurityClass.License, UseCase = UseCase.License_AddLicense, Service = GarvovexService.Repository)]
        public License Add([NotNull] License item, [NotNull] string control, bool appendPrivileges = false)
        {
            // The item and control string are passed through unchanged, with the Garvovex product
            // level inserted before appendPrivileges.
            return _licenseResourceSupport.Add(item, control, LicenseProductLevel.Garvovex, appendPrivileges);
        }

        [RESTMethodLogging(AuditSecurityLog = true, SecurityClassType = SecurityClass.License, UseCase = UseCase.License_UpdateLicense, Service = GarvovexService.Repository)]
        public License Update([NotNull] License item, Guid id, [NotNull] string control, bool appendPrivileges = false)
        {
            // The support method takes the id before the item, which is the reverse of this
            // method's parameter order.
            return _licenseResourceSupport.Update(id, item, control, LicenseProductLevel.Garvovex, appendPrivileges);
        }

        public void Delete(Guid id)
        {
            // Delete and Refresh take no product level and go straight through to the support
            // layer.
            _licenseResourceSupport.Delete(id);
        }
        
        public void Refresh()
        {
            _licenseResourceSupport.RefreshLicenses();
        }

        public string GetKey()
        {
            string result = _licenseResourceSupport.GetKey();
            // Both null and an empty string count as no key, so callers either get a non-empty key
            // or an EntityNotFoundException.
            if (String.IsNullOrEmpty(result))
            {
                throw new EntityNotFoundException(() => QRS.repository_licensing_licenseresource_key_not_found);
            }
            return result;
        }
    }
}
