/*
 * Records licence add, update and delete events, and a failed AnalyzerTimeAccessType add. Each
 * event writes a licence log entry through the inherited LogManager and an audit security entry
 * through the injected ILogMaster. Add and update also check the licence's expired, blacklisted
 * and invalid flags one by one. Each flag that is set writes a further pair with status 403, so a
 * licence with several flags yields several pairs.
 */
using System;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.Logging;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Model;
using Repository.Core.Logging;
using Repository.Core.Security.UserManagement;

namespace Repository.Core.Licensing
{
    public class LicenseLogger : Loggable, ILicenseLogger
	{
        private readonly ILogMaster _logMaster;
        /// <summary>
        /// The base class receives the licence facility and the log manager, and exposes it as
        /// LogManager for every method here.
        /// </summary>
        public LicenseLogger(IQSLogManager logManager, ILogMaster logMaster) : base(Facility.Licence, logManager)
        {
            _logMaster = logMaster;
        }

        public void LogUpdateLicense(IUserContext userContext, ILicenseContainer previousLicense, ILicenseContainer updatedLicense)
	    {
	        // The real user and the proxy session are read once and reused in every LicenseLogData
	        // built below.
	        var currentUser = userContext.CurrentRealUser();
	        var proxySession = userContext.ProxySession;
	        License updatedLicenseEntity = updatedLicense.LicenseEntity;
            // The message includes the new token count only when TotalTokens differs from the
            // previous container. Otherwise it is the bare "License Updated".
            LogManager.LogLicenseData(GetType(), QSLogLevel.Info, new LicenseLogData(updatedLicenseEntity.ID, AccessTypeEnum.ReadWrite, LicenseLogData.OperationType.Update, currentUser, proxySession), updatedLicense.TotalTokens != previousLicense.TotalTokens ? Format.AsInvariant($"License Updated, Count: {updatedLicense.TotalTokens}") : $"License Updated");

            // The success audit entry uses status 0 and the last flag false. The flagged-state
            // entries below use 403 and true.
            _logMaster.AddAuditSecurityLogging(LogManager, GetType(), userContext, SecurityClass.RepositoryRequest, null,
                updatedLicenseEntity.ID.ToString(), updatedLicenseEntity.Name,
                "/qrs/licenseupdate", UseCase.LicenseUpdate,
                0, "Success", Format.AsInvariant($"License with name '{updatedLicenseEntity.Name}' updated, {CreatePropertyString(updatedLicense)}, OperationType: 'Update'"), null, false);


            // Expired, blacklisted and invalid are separate ifs rather than else-ifs, so each set
            // flag logs on its own.
            if (updatedLicenseEntity.IsExpired)
            {
                LogManager.LogLicenseData(GetType(), QSLogLevel.Info,
                    new LicenseLogData(updatedLicenseEntity.ID, AccessTypeEnum.ReadWrite, LicenseLogData.OperationType.Update,
                        currentUser, proxySession), Format.AsInvariant($"License expired, Reason: {updatedLicenseEntity.ExpiredReason}"));

                // Unlike the add path, this message also names the organisation along with product
                // and expiry reason.
                _logMaster.AddAuditSecurityLogging(LogManager, GetType(), userContext, SecurityClass.RepositoryRequest,
                    null, updatedLicenseEntity.ID.ToString(), updatedLicenseEntity.Name,
                    "/qrs/licenseupdate",
                    UseCase.LicenseUpdate, 403, "License expired",
                    Format.AsInvariant($"License with name '{updatedLicenseEntity.Name}' expired for organisation: '{updatedLicenseEntity.Organization}', Product: '{updatedLicenseEntity.Product}', Reason '{ updatedLicenseEntity.ExpiredReason }', OperationType: 'Update'"), null, true);
            }

            if (updatedLicenseEntity.IsBlacklisted)
            {
                LogManager.LogLicenseData(GetType(), QSLogLevel.Info,
                    new LicenseLogData(updatedLicenseEntity.ID, AccessTypeEnum.ReadWrite, LicenseLogData.OperationType.Update,
                        currentUser, proxySession), "License Blacklisted");

                _logMaster.AddAuditSecurityLogging(LogManager, GetType(), userContext, SecurityClass.RepositoryRequest,
                   null, updatedLicenseEntity.ID.ToString(), updatedLicenseEntity.Name,
                   "/qrs/licenseupdate",
                   UseCase.LicenseUpdate, 403, "License Blacklisted",
                   Format.AsInvariant($"License with name '{updatedLicenseEntity.Name}' blacklisted for organisation: '{updatedLicenseEntity.Organization}'. Product: '{updatedLicenseEntity.Product}', OperationType: 'Update'"), null, true);
            }

            if (updatedLicenseEntity.IsInvalid)
            {
                LogManager.LogLicenseData(GetType(), QSLogLevel.Info,
                    new LicenseLogData(updatedLicenseEntity.ID, AccessTypeEnum.ReadWrite, LicenseLogData.OperationType.Update,
                        currentUser, proxySession), "License Invalid");
                _logMaster.AddAuditSecurityLogging(LogManager, GetType(), userContext, SecurityClass.RepositoryRequest,
                    null, updatedLicenseEntity.ID.ToString(), updatedLicenseEntity.Name,
                    "/qrs/licenseupdate",
                    UseCase.LicenseUpdate, 403, "License Invalid",
                    Format.AsInvariant($"License with name '{updatedLicenseEntity.Name}' is invalid', OperationType: 'Update'"), null, true);
            }
        }

        /// <summary>
        /// Mirrors LogUpdateLicense for a new licence. The info entry always carries the property
        /// string, and the audit entries use the add route and UseCase.LicenseAdd.
        /// </summary>
        public void LogAddLicense(IUserContext userContext, ILicenseContainer item)
        {
            var currentUser = userContext.CurrentRealUser();
            var proxySession = userContext.ProxySession;
            License newLicenseContainerEntity = item.LicenseEntity;

            LogManager.LogLicenseData(GetType(), QSLogLevel.Info, new LicenseLogData(newLicenseContainerEntity.ID, AccessTypeEnum.ReadWrite, LicenseLogData.OperationType.Add, currentUser, proxySession), $"License Added, {CreatePropertyString(item)}");
            // Here the fifth argument is string.Empty, while the other audit calls in this class
            // pass null.
            _logMaster.AddAuditSecurityLogging(LogManager, GetType(), userContext, SecurityClass.RepositoryRequest, string.Empty,
                newLicenseContainerEntity.ID.ToString(), newLicenseContainerEntity.Name,
                "/qrs/licenseadd", UseCase.LicenseAdd,
                0, "Success", Format.AsInvariant($"License with name '{newLicenseContainerEntity.Name}' added for organisation '{ newLicenseContainerEntity.Organization }', { CreatePropertyString(item) }, OperationType: 'Add' added"), null, false);

            // Each flag check is again independent, so a new licence that is both expired and
            // invalid produces two extra log and audit pairs.
            if (newLicenseContainerEntity.IsExpired)
            {

                LogManager.LogLicenseData(GetType(), QSLogLevel.Info,
                    new LicenseLogData(newLicenseContainerEntity.ID, AccessTypeEnum.ReadWrite, LicenseLogData.OperationType.Add, currentUser, proxySession), Format.AsInvariant($"License expired, Reason: {newLicenseContainerEntity.ExpiredReason}"));

                _logMaster.AddAuditSecurityLogging(LogManager, GetType(), userContext, SecurityClass.RepositoryRequest,
                    null, newLicenseContainerEntity.ID.ToString(), newLicenseContainerEntity.Name,
                    "/qrs/licenseadd",
                    UseCase.LicenseAdd, 403, "License expired",
                    Format.AsInvariant($"License with name '{newLicenseContainerEntity.Name}' expired, Reason: '{newLicenseContainerEntity.ExpiredReason}', Product: '{newLicenseContainerEntity.Product}', OperationType: 'Add'"), null, true);
            }

            if (newLicenseContainerEntity.IsBlacklisted)
            {
                LogManager.LogLicenseData(GetType(), QSLogLevel.Info,
                    new LicenseLogData(newLicenseContainerEntity.ID, AccessTypeEnum.ReadWrite, LicenseLogData.OperationType.Add,
                        currentUser, proxySession), "License Blacklisted");

                _logMaster.AddAuditSecurityLogging(LogManager, GetType(), userContext, SecurityClass.RepositoryRequest,
                    null, newLicenseContainerEntity.ID.ToString(), newLicenseContainerEntity.Name,
                    "/qrs/licenseadd",
                    UseCase.LicenseAdd, 403, "License Blacklisted",
                    Format.AsInvariant($"License with name '{newLicenseContainerEntity.Name}' belonging to organisation '{ newLicenseContainerEntity.Organization }' is blacklisted. Product: '{ newLicenseContainerEntity.Product }', OperationType: 'Add'"), null, true);
            }

            if (newLicenseContainerEntity.IsInvalid)
            {
                LogManager.LogLicenseData(GetType(), QSLogLevel.Info,
                    new LicenseLogData(newLicenseContainerEntity.ID, AccessTypeEnum.ReadWrite, LicenseLogData.OperationType.Add,
                        currentUser, proxySession), "License Invalid");

                _logMaster.AddAuditSecurityLogging(LogManager, GetType(), userContext, SecurityClass.RepositoryRequest,
                    null, newLicenseContainerEntity.ID.ToString(), newLicenseContainerEntity.Name,
                    "/qrs/licenseadd",
                    UseCase.LicenseAdd, 403, "License Invalid",
                    Format.AsInvariant($"License with name '{newLicenseContainerEntity.Name}' is invalid, OperationType: 'Add'"), null, true);
            }

        }

        /// <summary>
        /// Logs a deletion with no flag checks. The audit entry identifies the licence by ID and
        /// passes null for the name.
        /// </summary>
        public void LogDeleteLicense(IUserContext userContext, ILicenseContainer item)
        {
            License license = item.LicenseEntity;
            LogManager.LogLicenseData(GetType(), QSLogLevel.Info, new LicenseLogData(license.ID, AccessTypeEnum.ReadWrite, LicenseLogData.OperationType.Delete, userContext.CurrentRealUser(), userContext.ProxySession), $"License Deleted, {CreatePropertyString(item)}");
            _logMaster.AddAuditSecurityLogging(LogManager, GetType(), userContext, SecurityClass.RepositoryRequest, null, license.ID.ToString(), null,
                "/qrs/licensedelete", UseCase.LicenseDelete,
                0, "Success", Format.AsInvariant($"License with id '{ license.ID }' was deleted, {CreatePropertyString(item)}, OperationType: 'Delete'"), null, false);
        }

        /// <summary>
        /// Logs at info level under the Add operation, and passes the caught exception into the
        /// audit entry with status 200 and an explicit info level.
        /// </summary>
        public void LogAnalyzerTimeAccessTypeError(ILicenseContainer license, IUserContext userContext, Exception ex)
        {
            LogManager.LogLicenseData(GetType(), QSLogLevel.Info, new LicenseLogData(license.LicenseEntity.ID, AccessTypeEnum.ReadWrite, LicenseLogData.OperationType.Add, userContext.CurrentRealUser(), userContext.ProxySession), "Could not add AnalyzerTimeAccessType");
            _logMaster.AddAuditSecurityLogging(LogManager, GetType(), userContext, SecurityClass.RepositoryRequest, null, license.LicenseEntity.ID.ToString(), license.LicenseEntity.Name,
                "/qrs/licenseadd", UseCase.LicenseAdd,
                200, "AnalyzerTimeAccessType error", "Could not add AnalyzerTimeAccessType", ex, false, QSLogLevel.Info);
        }

        /// <summary>
        /// Builds the product, token count and core count text shared by the add, update and delete
        /// messages, formatted with the invariant culture.
        /// </summary>
        private static string CreatePropertyString(ILicenseContainer item)
        {
            var container = item.LicenseEntity;
            return Format.AsInvariant($"Product: '{container.Product}', Count: '{item.TotalTokens}', PlatformNoOfCores: '{container.NumberOfCores}'");
        }
	}
}
