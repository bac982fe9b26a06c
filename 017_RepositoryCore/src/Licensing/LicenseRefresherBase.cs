/*
 * Shared background-work base for license refreshers. On any node that is not the license
 * maintenance node, PerformExecution only marks itself complete. Elsewhere it resolves a license
 * vault, privileges and user context in a work scope and disables security. It then asks the
 * subclass's RunCondition whether to proceed and, if so, refreshes the vault. Refresh failures are
 * audit-logged and written to the class log, and IsComplete is set on every path.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.BackgroundWork;
using Repository.Core.Exceptions;
using Repository.Core.Licensing;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Domain.Model;
using System;

namespace Repository.Core.Licensing
{
    public abstract class LicenseRefresherBase : BackgroundWorkBase
    {
        private readonly IQSLogManager _logManager;
        private readonly IWorkScope _workScope;
        private readonly ILogMaster _logMaster;
        private readonly ISystemInformation _systemInformation;
        /// <summary>
        /// Created from GetType(), so log entries carry the concrete refresher's type and not this
        /// base class.
        /// </summary>
        private readonly IQSLog _log;

        protected LicenseRefresherBase(IQSLogManager logManager, IWorkScope workScope, ILogMaster logMaster, ISystemInformation systemInformation, string name) : base(name)
        {
            _logManager = logManager;
            _workScope = workScope;
            _logMaster = logMaster;
            _systemInformation = systemInformation;
            _log = logManager.GetLogger(Facility.License, GetType());
        }

        protected internal override void PerformExecution()
        {
            // Marking the run complete before returning lets it end normally on nodes that do no
            // license maintenance.
            if (!_systemInformation.IsLicenseMaintenanceNode()) {
                IsComplete = true;
                return;
            }

            _workScope.Work<ILicenseVault, IPrivileges, IUserContext>(
                (licenseVault, privileges, userContext) => {
                    // RunCondition and Refresh both run inside this scope, which is disposed when
                    // the using block ends.
                    using (privileges.DisableSecurity()) {
                        if (!RunCondition(licenseVault, userContext)) {
                            IsComplete = true;
                            return;
                        }

                        try {
                            licenseVault.Refresh(userContext);
                        } catch (ServiceUnavailableException serviceUnavailableException) {
                            _logMaster.AddAuditSecurityLogging(_logManager, GetType(), userContext, SecurityClass.Plugin, string.Empty, "0", null, "/qrs/licensemaintenance", UseCase.Create, 0, serviceUnavailableException.Message, Format.AsInvariant($"The license backend service was unavailable when trying to refresh the license. Type: {serviceUnavailableException.GetType().Name}. Message: {serviceUnavailableException.Message}"),
                                                                                        serviceUnavailableException, true, QSLogLevel.Info);
                            _log.Info("The license backend service was unavailable when trying to refresh the license", serviceUnavailableException);
                        } catch (Exception exception) {
                            _logMaster.AddAuditSecurityLogging(_logManager, GetType(), userContext, SecurityClass.Plugin, string.Empty, "0", null, "/qrs/licensemaintenance", UseCase.Create, exception.HResult, exception.Message, Format.AsInvariant($"There was an error trying to refresh the license. Type: {exception.GetType().Name}. Message: {exception.Message}"),
                                                                                        exception, true, QSLogLevel.Error);
                            _log.Error("There was an error trying to refresh the license", exception);
                        } finally {
                            // Completion is marked whether Refresh succeeds or throws.
                            IsComplete = true;
                        }
                    }
                });
        }

        /// <summary>
        /// Evaluated on each run inside the security-disabled scope; when it returns false, the run
        /// completes without refreshing.
        /// </summary>
        protected abstract Func<ILicenseVault, IUserContext, bool> RunCondition { get; }
    }
}
