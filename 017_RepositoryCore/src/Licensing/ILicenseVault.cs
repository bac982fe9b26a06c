using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;

namespace Repository.Core.Licensing
{
    /// <summary>
    /// Retrieves licenses from DB and converts them to ILicenseContainer instances.
    /// </summary>
    public interface ILicenseVault
    {
        /// <summary>
        /// Gets the current license for a product level
        /// </summary>
        ILicenseContainer GetCurrentLicense(LicenseProductLevel productLevel, IUserContext userContext, bool appendPrivileges = false);

        /// <summary>
        /// Gets the current license for a product level. Provides ability to check if an error occurred
        /// </summary>
        ILicenseContainer GetCurrentLicense(LicenseProductLevel productLevel, IUserContext userContext, out bool errorOccured, bool appendPrivileges = false);

        /// <summary>
        /// Gets the current license for a product level. Does no security checks. Should be used by LEF server monitoring only.
        /// </summary>
        ILicenseContainer GetCurrentLicenseWithoutSecurity(LicenseProductLevel productLevel, IUserContext userContext, bool appendPrivileges = false);

        /// <summary>
        /// Returns the license.
        /// </summary>
        ILicenseContainer Get(Guid id, IUserContext userContext, bool appendPrivileges = false);

        /// <summary>
        /// Adds the license and associated product levels.
        /// </summary>
        ILicenseContainer Add(License license, IUserContext userContext, IEnumerable<LicenseProductLevel> licenseProductLevels, string control, bool checkControl, bool appendPrivileges = false);

        /// <summary>
        /// Updates current license to the one passed in. Also updates product levels if available, or removes them.
        /// </summary>
        ILicenseContainer Update(ILicenseContainer currentLicense, License newLicense, IUserContext userContext, IEnumerable<LicenseProductLevel> licenseProductLevels, string control, bool checkControl, bool appendPrivileges = false);

        /// <summary>
        /// Deletes license with the given id.
        /// </summary>
        void Delete(ILicenseContainer licenseContainer, IUserContext userContext);

        /// <summary>
        /// Gets all licenses by given selection.
        /// </summary>
        List<ILicenseContainer> GetAllBySelection(Guid id, Expression expression, IUserContext userContext);

        /// <summary>
        /// Refreshes the vault, clearing all licenses, and retrieving them from the DB.
        /// </summary>
        void Refresh(IUserContext userContext);

        /// <summary>
        /// Returns the key of the current license as seen by the given user context.
        /// </summary>
        string GetKey(IUserContext userContext);
    }
}
