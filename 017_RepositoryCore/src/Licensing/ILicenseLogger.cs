/*
 * Declares license logging, each call taking the IUserContext: update with both previous and
 * updated containers, add, delete, and an analyzer-time access type error carrying the Exception.
 */
using System;
using Repository.Core.Security.UserManagement;

namespace Repository.Core.Licensing
{
    public interface ILicenseLogger
    {
        void LogUpdateLicense(
            IUserContext userContext,
            ILicenseContainer previousLicense,
            ILicenseContainer updatedLicense);
        void LogAddLicense(IUserContext userContext, ILicenseContainer item);

        void LogDeleteLicense(IUserContext userContext, ILicenseContainer item);

        void LogAnalyzerTimeAccessTypeError(ILicenseContainer license, IUserContext userContext, Exception ex);
    }
}
