/*
 * Handles license reads and writes for the current user by delegating to the license vault. Get
 * fetches the current license for a product level with security turned off, then applies the
 * security filter itself, so a caller without rights gets an exception rather than the license.
 * Add and Update first normalise the serial and key. After the vault call, they record the
 * object's id, name and a success message in the user context's additional info.
 */
using System;
using Repository.Core.Licensing;
using Repository.Core.Resource.Common;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Localization;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.ExtendedFramework.Extensions;
using System.Text.RegularExpressions;

namespace Repository.Core.Resource.Support
{
    internal class LicenseResourceSupport : ILicenseResourceSupport
    {
        private readonly ILicenseVault _licenseVault;
        private readonly IUserContext _userContext;
        private readonly IPrivileges _privileges;
        private readonly ISecurityFilter _securityFilter;

        public LicenseResourceSupport(
            ILicenseVault licenseVault,
            IUserContext userContext,
            IPrivileges privileges,
            ISecurityFilter securityFilter)
        {
            _licenseVault = licenseVault;
            _userContext = userContext;
            _privileges = privileges;
            _securityFilter = securityFilter;
        }

        public License Get(LicenseProductLevel level, bool appendPrivileges)
        {
            ILicenseContainer container;
            // The using block restores security as soon as the vault read returns, before the
            // filter check below.
            using (_privileges.DisableSecurity())
            {
                container = _licenseVault.GetCurrentLicenseWithoutSecurity(level, _userContext);
            }

            if (container == null)
            {
                return null;
            }

            // A null result from the filter means the user may not see this license. That case is
            // reported as forbidden, unlike a missing license, which returns null.
            if (_securityFilter.FilterSingle(container.LicenseEntity, appendPrivileges, 4294967295L) == null)
            {
                throw new SecurityException(() => QRS.repository_core_repository_common_modelrepository_forbidden);
            }

            return container.LicenseEntity;
        }

        public License Add(License item, string control, LicenseProductLevel level, bool appendPrivileges)
        {
            TrimLicense(item);
            item = _licenseVault.Add(item, _userContext, new[] { level }, control, true, appendPrivileges).LicenseEntity;
            _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = item.ID.ToString();
            _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = item.Name;
            _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = $"License with name '{item.Name}' was added in QRS database by '{_userContext.CurrentRealUser().UserName()}'".AsInvariant();
            return item;
        }

        public License Update(Guid id, License item, string control, LicenseProductLevel level, bool appendPrivileges)
        {
            TrimLicense(item);
            // Runs after trimming, so it sees the normalised serial and key.
            ResourceInputValidation.ValidateUpdate(id, item);

            var container = _licenseVault.Get(id, _userContext);
            // The single level is wrapped in a one-element array, the same way Add passes it.
            item = _licenseVault.Update(container, item, _userContext, new[] {level}, control, true, appendPrivileges).LicenseEntity;
            _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = item.ID.ToString();
            _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = item.Name;
            _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = $"License with name '{item.Name}' was updated in Repository by '{_userContext.CurrentRealUser().UserName()}'".AsInvariant();
            return item;
        }

        public void Delete(Guid id)
        {
            var container = _licenseVault.Get(id, _userContext);
            _licenseVault.Delete(container, _userContext);
        }

        public void RefreshLicenses()
        {
            _licenseVault.Refresh(_userContext);
        }

        public string GetKey()
        {
            return _licenseVault.GetKey(_userContext);
        }

        private static void TrimLicense(License item)
        {
            // A null serial or key stays null; only non-null values are normalised.
            item.Serial = item.Serial == null ? null : TrimSerial(item.Serial);
            item.Key = item.Key == null ? null : TrimKey(item.Key);
        }

        private static string TrimKey(string key)
        {
            // Removes spaces, tabs, carriage returns and line feeds anywhere in the key while
            // keeping other characters. For example, "AB C\r\nD" becomes "ABCD".
            return Regex.Replace(key, "( |\t|\r|\n)", string.Empty);
        }

        private static string TrimSerial(string serial)
        {
            string result = serial.Trim();
            // Walks backwards so removing a character never shifts the indexes still to be
            // visited. Every non-digit is removed: for example, " 1234-5678 " trims to "1234-5678"
            // and ends as "12345678".
            for (int i = result.Length - 1; i >= 0; i--)
            {
                if (!char.IsDigit(result, i))
                {
                    result = result.Remove(i, 1);
                }
            }

            return result;
        }
    }
}
