/*
 * Runs as a background job that deletes stale licence usage records and, on a licence-maintenance
 * node, clears access types that have stayed in quarantine past a timeout. PerformExecution opens
 * a work scope, flags the user context with the licence-maintenance operation, elevates
 * privileges, and stops early unless a usable base licence is found. It then runs five deletion
 * passes over analyzer-time, login, user, professional and analyzer usages, mostly limited to rows
 * of the local server node, followed by three quarantine passes gated by licence features. Each
 * pass deletes through the inherited TryDeleteMany and logs only rows missing from the
 * remaining-ID list it fills. IsComplete is set when the scoped work ends, on success, early exit
 * or a caught exception.
 */
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.BackgroundWork;
using Repository.Core.Exceptions;
using Repository.Core.Logging;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;

namespace Repository.Core.Licensing
{
    /// <summary>
    /// Background job built on DeleteEntitiesBackgroundWork, which supplies TryDeleteMany and the
    /// IsComplete flag; the job name and log manager are handed to the base constructor.
    /// </summary>
    public class LicenseMaintenance : DeleteEntitiesBackgroundWork
    {
        /// <summary>
        /// Used three ways: passed to the base class, used to create _log, and passed into every
        /// _logMaster and LogLicenseData call as the sink for licence and audit entries.
        /// </summary>
        private readonly IQSLogManager _logManager;
        private readonly IWorkScope _workScope;
        /// <summary>
        /// Writes the service and audit-security entries; every call here passes the same
        /// licence-maintenance path and a licence-maintenance use case, so these entries can be
        /// filtered together.
        /// </summary>
        private readonly ILogMaster _logMaster;
        /// <summary>
        /// Supplies the local node ID that limits each usage query, and the
        /// IsLicenseMaintenanceNode check that gates both node-less usage cleanup and the
        /// quarantine passes.
        /// </summary>
        private readonly ISystemInformation _systemInformation;
        /// <summary>
        /// Constructor-injected context used only for logging; it is separate from the userContext
        /// the work scope passes into the lambda, which receives the operation flag and the licence
        /// lookup.
        /// </summary>
        private readonly IUserContext _userContext;
        /// <summary>
        /// Plain text logger for warnings, errors and debug skips; licence-specific records go
        /// through _logManager.LogLicenseData instead.
        /// </summary>
        private readonly IQSLog _log;

        /// <summary>
        /// Only stores the dependencies and builds the logger; no scope is opened and no repository
        /// is touched until PerformExecution runs.
        /// </summary>
        public LicenseMaintenance(IQSLogManager logManager,
            IWorkScope workScope,
            ILogMaster logMaster,
            ISystemInformation systemInformation, IUserContext userContext) :
            base("License Maintenance", logManager)
        {
            _logManager = logManager;
            _workScope = workScope;
            _logMaster = logMaster;
            _systemInformation = systemInformation;
            _userContext = userContext;
            // GetType() is used so the logger is named after the runtime type, which matters if a
            // subclass runs this job.
            _log = logManager.GetLogger(Facility.Repository, GetType());
        }

        /// <summary>
        /// Order matters: the licence check must pass before any deletion, the five usage passes
        /// run on every node, and the quarantine passes run only after them and only on a
        /// licence-maintenance node holding a licence whose IsLefLicense is true. Each pass has its
        /// own catch for PersistenceFailedException, so one failing pass is logged and the next
        /// still runs. Any other exception falls to the outer catch, which skips every remaining
        /// pass.
        /// </summary>
        protected internal override void PerformExecution()
        {
            // The lambda's parameters are resolved by the work scope, so the repositories,
            // privileges, vault and user context all belong to this one unit of work and are used
            // only inside it.
            _workScope.Work((
                IRepositoryFactoryFacade repositoryFactory,
                IPrivileges privileges,
                ILicenseVault licenseVault,
                IUserContext userContext) =>
            {
                // The operation flag is set before privileges are elevated and before the licence
                // lookup, so code reached later in this scope sees that it is running under
                // licence maintenance.
                userContext.SystemOperations.Set(SystemOperations.LicenseMaintenance);
                // The elevation lasts until the using block ends, which is after the finally
                // block, so every deletion and every log call below runs with elevated rights.
                using (privileges.ElevatePrivileges())
                {
                    try
                    {
                        // Looks up the base-level licence through the scope's user context, using
                        // the method that skips security checks; the result is reused later for
                        // the IsLefLicense test and for the HasTokens, HasProfessional and
                        // HasAnalyzer gates.
                        var licenseContainerImpl = licenseVault.GetCurrentLicenseWithoutSecurity(LicenseProductLevel.Base, userContext, false);
                        // A missing licence and one that reports IsAvailable false are handled the
                        // same way: a warning and no cleanup at all. The return is inside the try,
                        // so the finally still sets IsComplete.
                        if (licenseContainerImpl == null || !licenseContainerImpl.IsAvailable)
                        {
                            _log.Warn("Invalid license, aborting license maintenance");
                            return;
                        }

                        // Analyzer-time usages are cleaned first; a persistence failure here is
                        // written to both the audit log and the error log, then the login pass
                        // runs anyway.
                        try
                        {
                            DeleteExpiredAnalyzerTimeAccessUsages(repositoryFactory);
                        }
                        catch (PersistenceFailedException e)
                        {
                            // Failure entries use an empty security string, user ID "0" and no
                            // user name, since the failure belongs to the job rather than to one
                            // user; the exception's HResult and message go in as the result code
                            // and status.
                            _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None, string.Empty, "0", null, "/qrs/licensemaintenance",
                                UseCase.LicenseMaintenanceJob, e.HResult, e.Message, String.Format(CultureInfo.InvariantCulture,
                                    "License maintenance analyzer time access exception. Message: " + e.Message, e), e, true);

                            _log.Error("License maintenance analyzer time access exception. Message: " + e.Message, e);
                        }

                        // Second pass: login usages whose start time is older than the login
                        // unavailable duration.
                        try
                        {
                            DeleteExpiredLoginAccessUsages(repositoryFactory);
                        }
                        catch (PersistenceFailedException e)
                        {
                            _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None, string.Empty, "0", null, "/qrs/licensemaintenance",
                                UseCase.LicenseMaintenanceJob, e.HResult, e.Message, String.Format(CultureInfo.InvariantCulture,
                                    "License maintenance login access exception. Message: " + e.Message, e), e, true);

                            _log.Error("License maintenance login access exception. Message: " + e.Message, e);
                        }

                        // Third pass: user access usages idle longer than the session cleanup
                        // timeout. The professional and analyzer passes that follow use the same
                        // timeout and the same node filtering.
                        try
                        {
                            DeleteExpiredUserAccessUsages(repositoryFactory);
                        }
                        catch (PersistenceFailedException e)
                        {
                            _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None, string.Empty, "0", null, "/qrs/licensemaintenance",
                                UseCase.LicenseMaintenanceJob, e.HResult, e.Message, String.Format(CultureInfo.InvariantCulture,
                                    "License maintenance user access usage exception. Message: " + e.Message), e, true);

                            _log.Error("License maintenance user access exception. Message: " + e.Message, e);
                        }

                        try
                        {
                            DeleteExpiredProfessionalAccessUsages(repositoryFactory);
                        }
                        catch (PersistenceFailedException e)
                        {
                            _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None, string.Empty, "0", null, "/qrs/licensemaintenance",
                                UseCase.LicenseMaintenanceJob, e.HResult, e.Message, String.Format(CultureInfo.InvariantCulture,
                                    "License maintenance professional access usage exception. Message: " + e.Message), e, true);

                            _log.Error("License maintenance professional access exception. Message: " + e.Message, e);
                        }

                        try
                        {
                            DeleteExpiredAnalyzerAccessUsages(repositoryFactory);
                        }
                        catch (PersistenceFailedException e)
                        {
                            _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None, string.Empty, "0", null, "/qrs/licensemaintenance",
                                UseCase.LicenseMaintenanceJob, e.HResult, e.Message, String.Format(CultureInfo.InvariantCulture,
                                    "License maintenance analyzer access usage exception. Message: " + e.Message), e, true);

                            _log.Error("License maintenance analyzer access exception. Message: " + e.Message, e);
                        }

                        // Usage cleanup ends here for any node that is not the licence-maintenance
                        // node or whose licence has IsLefLicense false; the quarantine passes
                        // below run only when both checks pass.
                        if (!_systemInformation.IsLicenseMaintenanceNode() || !licenseContainerImpl.IsLefLicense)
                        {
                            return;
                        }

                        // Quarantine passes share the licence object from the start of the run, so
                        // each one can check on its own whether its feature is enabled before
                        // touching the repository.
                        try
                        {
                            RestoreQuarantinedUserAccessTypes(repositoryFactory, licenseContainerImpl);
                        }
                        catch (PersistenceFailedException e)
                        {
                            _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None, string.Empty, "0", null, "/qrs/licensemaintenance",
                                UseCase.LicenseMaintenanceJob, e.HResult, e.Message, String.Format(CultureInfo.InvariantCulture,
                                    "License maintenance user access usage exception. Message: " + e.Message), e, true);

                            _log.Error("License maintenance user access exception. Message: " + e.Message, e);
                        }

                        try
                        {
                            RestoreQuarantinedProfessionalAccessTypes(repositoryFactory, licenseContainerImpl);
                        }
                        catch (PersistenceFailedException e)
                        {
                            _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None, string.Empty, "0", null, "/qrs/licensemaintenance",
                                UseCase.LicenseMaintenanceJob, e.HResult, e.Message, String.Format(CultureInfo.InvariantCulture,
                                    "License maintenance user access usage exception. Message: " + e.Message), e, true);

                            _log.Error("License maintenance user access exception. Message: " + e.Message, e);
                        }

                        try
                        {
                            RestoreQuarantinedAnalyzerAccessTypes(repositoryFactory, licenseContainerImpl);
                        }
                        catch (PersistenceFailedException e)
                        {
                            _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None, string.Empty, "0", null, "/qrs/licensemaintenance",
                                UseCase.LicenseMaintenanceJob, e.HResult, e.Message, String.Format(CultureInfo.InvariantCulture,
                                    "License maintenance user access usage exception. Message: " + e.Message), e, true);

                            _log.Error("License maintenance user access exception. Message: " + e.Message, e);
                        }
                    }
                    catch (Exception e)
                    {
                        // Catches everything the per-pass handlers let through, including failures
                        // from the licence lookup, and records the exception type, message and
                        // source; no later pass runs once this handler is reached.
                        _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None, string.Empty, "0", null, "/qrs/licensemaintenance",
                            UseCase.LicenseMaintenanceJob, e.HResult, e.Message, String.Format(CultureInfo.InvariantCulture,
                                "License maintenance unexpected exception. Type: " + e.GetType().Name + ". Message: " + e.Message + ". Source: " + e.Source), e, true);

                        _log.Error("License maintenance unexpected exception. Type: " + e.GetType().Name + ". Message: " + e.Message + ". Source: " + e.Source, e);
                    }
                    finally
                    {
                        // Set in finally so the background framework sees the run as finished
                        // after success, either early return, or an exception caught above.
                        IsComplete = true;
                    }
                }
            });
        }

        /// <summary>
        /// Deletes analyzer-time usages on this node created in a month other than the current one,
        /// going by DateTime.Now. For example, a usage created on 28 March is kept all through
        /// March and removed by the first run in April.
        /// </summary>
        private void DeleteExpiredAnalyzerTimeAccessUsages(IRepositoryFactoryFacade repositoryFactory)
        {
            List<Guid> remainingIDs;
            IModelRepository<LicenseAnalyzerTimeAccessUsage> modelRepository = repositoryFactory.GetModelRepository<LicenseAnalyzerTimeAccessUsage>();

            string localServerNodeConfigurationId = GetLocalServerNodeConfigurationId();

            // The explicit Expression cast makes GetAll receive a predicate as an expression tree,
            // the same way the other passes pass their lambdas. The filter compares only the month
            // number of CreatedDate, not the year.
            List<LicenseAnalyzerTimeAccessUsage> analyzerTimeAccessUsages = modelRepository.GetAll((Expression<Func<LicenseAnalyzerTimeAccessUsage, bool>>)(u => u.ServerNodeConfigurationId == localServerNodeConfigurationId && u.CreatedDate.Month != DateTime.Now.Month)).ToList();
            // TryDeleteMany fills remainingIDs; the loop below treats any usage whose ID is
            // missing from that list as deleted and logs it, while any ID still listed produces no
            // entry.
            TryDeleteMany(modelRepository, analyzerTimeAccessUsages, out remainingIDs);
            foreach (LicenseAnalyzerTimeAccessUsage analyzer in (IEnumerable<LicenseAnalyzerTimeAccessUsage>)analyzerTimeAccessUsages.Where(usage => !remainingIDs.Contains(usage.ID)))
            {
                // The licence log records these rows as Available. If the usage has no
                // analyzer-time access type, Guid.Empty is logged in its place.
                _logManager.LogLicenseData(GetType(), QSLogLevel.Info, new LicenseLogData(analyzer.AnalyzerTimeAccessType?.ID ?? Guid.Empty, AccessTypeEnum.AnalyzerTimeAccessType, LicenseLogData.OperationType.Available, analyzer.User), string.Format(CultureInfo.InvariantCulture, "UsageID: {0}", analyzer.ID));
                // Usages with a user get a service log entry naming that user; usages without a
                // user get an audit entry with an empty user ID and only the usage ID, so no null
                // user is dereferenced.
                if (analyzer.User != null)
                {
                    _logMaster.AddServiceLogging(_logManager, GetType(), QSLogLevel.Info, _userContext, analyzer.User.ID.ToString(), analyzer.User.UserName(), "/qrs/licensemaintenance", UseCase.LicenseMaintenanceJob, 0, nameof(Garvovex.Sense.Common.Logging.Status.Success), String.Format(CultureInfo.InvariantCulture, "Analyzer time access usage User: '{0}', UsageID: '{1}', OperationType: '{2}' deleted", analyzer.User.UserName(), analyzer.ID, "Available"));
                }
                else
                {
                    _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None, string.Empty, string.Empty, null, "/qrs/licensemaintenance", UseCase.LicenseMaintenanceJob, 0, nameof(Garvovex.Sense.Common.Logging.Status.Success), string.Format(CultureInfo.InvariantCulture, "UsageID: {0}", analyzer.ID));
                }
            }
        }

        /// <summary>
        /// Unlike the analyzer-time pass, this one uses a fixed duration from LicenseInfo measured
        /// against UTC, and on a maintenance node it also collects node-less usages.
        /// </summary>
        private void DeleteExpiredLoginAccessUsages(IRepositoryFactoryFacade repositoryFactory)
        {
            List<Guid> remainingIDs;
            IModelRepository<LicenseLoginAccessUsage> loginAccessUsageRepository = repositoryFactory.GetModelRepository<LicenseLoginAccessUsage>();
            // Cutoff is now in UTC minus LoginAccessUnavailableDuration; with a one-hour duration
            // and a run at 12:00 UTC, usages that started before 11:00 UTC qualify.
            DateTime unavailableTime = DateTime.UtcNow - LicenseInfo.LoginAccessUnavailableDuration;

            string localServerNodeConfigurationId = GetLocalServerNodeConfigurationId();

            List<LicenseLoginAccessUsage> loginAccessUsages = loginAccessUsageRepository.GetAll(u => u.ServerNodeConfigurationId == localServerNodeConfigurationId && u.UseStartTime < unavailableTime).ToList();
            // Usages with a null or empty node ID are collected only on a licence-maintenance
            // node, so any other node removes only its own rows. Both queries go into one list, so
            // a single delete call handles them.
            if (_systemInformation.IsLicenseMaintenanceNode())
            {
                loginAccessUsages.AddRange(loginAccessUsageRepository.GetAll(u => string.IsNullOrEmpty(u.ServerNodeConfigurationId) && u.UseStartTime < unavailableTime).ToArray());
            }

            // Same delete and log pattern as the analyzer-time pass, logged as Available, with a
            // service entry when a user is set and an audit entry when it is not.
            TryDeleteMany(loginAccessUsageRepository, loginAccessUsages, out remainingIDs);
            foreach (LicenseLoginAccessUsage analyzer in (IEnumerable<LicenseLoginAccessUsage>)loginAccessUsages.Where(usage => !remainingIDs.Contains(usage.ID)))
            {
                _logManager.LogLicenseData(GetType(), QSLogLevel.Info, new LicenseLogData(analyzer.LoginAccessType?.ID ?? Guid.Empty, AccessTypeEnum.LoginAccessType, LicenseLogData.OperationType.Available, analyzer.User), string.Format(CultureInfo.InvariantCulture, "UsageID: {0}", analyzer.ID));
                if (analyzer.User != null)
                {
                    _logMaster.AddServiceLogging(_logManager, GetType(), QSLogLevel.Info, _userContext, analyzer.User.ID.ToString(), analyzer.User.UserName(), "/qrs/licensemaintenance", UseCase.LicenseMaintenanceJob, 0, nameof(Garvovex.Sense.Common.Logging.Status.Success), String.Format(CultureInfo.InvariantCulture, "Login access usage User: '{0}', UsageID: '{1}', OperationType: '{2}' deleted", analyzer.User.UserName(), analyzer.ID, "Available"));
                }
                else
                {
                    _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None, string.Empty, string.Empty, null, "/qrs/licensemaintenance", UseCase.LicenseMaintenanceJob, 0, nameof(Garvovex.Sense.Common.Logging.Status.Success), string.Format(CultureInfo.InvariantCulture, "UsageID: {0}", analyzer.ID));
                }
            }
        }

        /// <summary>
        /// Removes user access usages whose LatestActivity is older than the session cleanup
        /// timeout, and logs them as timed out.
        /// </summary>
        private void DeleteExpiredUserAccessUsages(IRepositoryFactoryFacade repositoryFactory)
        {
            List<Guid> remainingIDs;
            IModelRepository<LicenseUserAccessUsage> userAccessUsageRepository = repositoryFactory.GetModelRepository<LicenseUserAccessUsage>();
            // Cutoff is measured against UTC; for example, a 30-minute timeout run at 10:00 UTC
            // selects usages last active before 09:30 UTC.
            DateTime sessionCleanupTimeout = DateTime.UtcNow - LicenseInfo.UsageSessionCleanupTimeout;

            string localServerNodeConfigurationId = GetLocalServerNodeConfigurationId();

            // Each run builds the local node ID again through GetLocalServerNodeConfigurationId,
            // so the filter follows whatever LocalNode reports at that moment.
            List<LicenseUserAccessUsage> userAccessUsages = userAccessUsageRepository.GetAll(u => u.ServerNodeConfigurationId == localServerNodeConfigurationId && u.LatestActivity < sessionCleanupTimeout).ToList();
            if (_systemInformation.IsLicenseMaintenanceNode())
            {
                userAccessUsages.AddRange(userAccessUsageRepository.GetAll(u => string.IsNullOrEmpty(u.ServerNodeConfigurationId) && u.LatestActivity < sessionCleanupTimeout).ToArray());
            }

            TryDeleteMany(userAccessUsageRepository, userAccessUsages, out remainingIDs);
            foreach (LicenseUserAccessUsage userAccessUsage in (IEnumerable<LicenseUserAccessUsage>)userAccessUsages.Where(usage => !remainingIDs.Contains(usage.ID)))
            {
                // The user is reached through the usage's access type, not the usage itself; both
                // are read with null-conditional operators. The session ID is passed through
                // ToHashedGuid before it is logged, and a null session logs as empty.
                _logManager.LogLicenseData(GetType(), QSLogLevel.Info, new LicenseLogData(userAccessUsage.UserAccessType?.ID ?? Guid.Empty, AccessTypeEnum.UserAccessType, LicenseLogData.OperationType.Timedout, userAccessUsage.UserAccessType?.User), string.Format(CultureInfo.InvariantCulture, "UsageID: {0}, SessionID: {1}", userAccessUsage.ID, userAccessUsage.SessionID?.ToHashedGuid()));

                // Every deleted usage gets an audit entry, with user ID "0" when no user can be
                // found; the message names the real current user from the constructor's
                // _userContext as the one who did the deletion.
                _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None, string.Empty, userAccessUsage.UserAccessType?.User?.ID.ToString() ?? "0", userAccessUsage.UserAccessType?.User?.UserName(), "/qrs/licensemaintenance", UseCase.LicenseMaintenanceJob, 0, nameof(Garvovex.Sense.Common.Logging.Status.Success), string.Format(CultureInfo.InvariantCulture, "User access usages. User: '{0}' OperationType: '{1}', UsageID: '{2}', SessionID: '{3}' deleted by '{4}'", userAccessUsage.UserAccessType?.User?.UserName(), "Timedout", userAccessUsage.ID, userAccessUsage.SessionID?.ToHashedGuid(), _userContext.CurrentRealUser().UserName()));
            }
        }

        /// <summary>
        /// Removes user access types that are quarantined and were last used before the quarantine
        /// cutoff, and logs each one as Unquarantined. Nothing is queried if the licence has no
        /// tokens.
        /// </summary>
        private void RestoreQuarantinedUserAccessTypes(IRepositoryFactoryFacade repositoryFactory, ILicenseContainer license)
        {
            List<Guid> remainingIDs;
            // When tokens are disabled in the licence the pass returns before any repository
            // access, leaving quarantined rows untouched.
            if (!license.HasTokens)
            {
                _log.Debug("Skipping return of quarantined user access tokens, since tokens are disabled in license");
                return;
            }

            IModelRepository<LicenseUserAccessType> userAccessTypeRepository = repositoryFactory.GetModelRepository<LicenseUserAccessType>();
            // This cutoff uses local time from DateTime.Now, whereas the usage passes above
            // subtract their durations from DateTime.UtcNow.
            DateTime quarantinedTimeout = DateTime.Now - LicenseInfo.QuarantineDuration;

            // Both conditions must hold: rows still in use within the quarantine duration, and
            // rows that are not quarantined, are never selected.
            List<LicenseUserAccessType> userAccessTypes = userAccessTypeRepository.GetAll(u => u.Quarantined && u.LastUsed < quarantinedTimeout).ToList();
            TryDeleteMany(userAccessTypeRepository, userAccessTypes, out remainingIDs);
            foreach (LicenseUserAccessType userAccessType in (IEnumerable<LicenseUserAccessType>)userAccessTypes.Where(accessType => !remainingIDs.Contains(accessType.ID)))
            {
                // The access type's own ID is logged here, since these rows are the access types
                // themselves rather than usages of them.
                _logManager.LogLicenseData(GetType(), QSLogLevel.Info, new LicenseLogData(userAccessType.ID, AccessTypeEnum.UserAccessType, LicenseLogData.OperationType.Unquarantined, userAccessType.User), string.Format(CultureInfo.InvariantCulture, "Delete from quarantine"));
                if (userAccessType.User != null)
                {
                    _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None, string.Empty, userAccessType.User.ID.ToString(), userAccessType.User.UserName(), "/qrs/licensemaintenance", UseCase.LicenseMaintenanceJobUserQuarantine, 0, nameof(Garvovex.Sense.Common.Logging.Status.Success), string.Format(CultureInfo.InvariantCulture, "User access deleted from quarantine. User '{0}',  UsageID: '{1}, OperationType: '{2}'", userAccessType.User.UserName(), userAccessType.ID, "Unquarantined"));
                }
                else
                {
                    // With no user attached, the audit entry carries user ID "0" and only a fixed
                    // message, matching the job-level failure entries in PerformExecution.
                    _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None, string.Empty, "0", null, "/qrs/licensemaintenance", UseCase.LicenseMaintenanceJobUserQuarantine, 0, nameof(Garvovex.Sense.Common.Logging.Status.Success), string.Format(CultureInfo.InvariantCulture, "Delete from quarantine"));
                }
            }
        }

        /// <summary>
        /// Same rules as the user access usage pass, applied to professional usages: LatestActivity
        /// before the UTC session cleanup cutoff, and node-less rows only on a maintenance node.
        /// </summary>
        private void DeleteExpiredProfessionalAccessUsages(IRepositoryFactoryFacade repositoryFactory)
        {
            List<Guid> remainingIDs;
            IModelRepository<LicenseProfessionalAccessUsage> accessUsageRepository = repositoryFactory.GetModelRepository<LicenseProfessionalAccessUsage>();
            DateTime sessionCleanupTimeout = DateTime.UtcNow - LicenseInfo.UsageSessionCleanupTimeout;

            string localServerNodeConfigurationId = GetLocalServerNodeConfigurationId();

            // The local-node query always runs; node-less rows are added only when the
            // maintenance-node check below passes.
            List<LicenseProfessionalAccessUsage> accessUsages = accessUsageRepository.GetAll(u => u.ServerNodeConfigurationId == localServerNodeConfigurationId && u.LatestActivity < sessionCleanupTimeout).ToList();
            if (_systemInformation.IsLicenseMaintenanceNode())
            {
                accessUsages.AddRange(accessUsageRepository.GetAll(u => string.IsNullOrEmpty(u.ServerNodeConfigurationId) && u.LatestActivity < sessionCleanupTimeout).ToArray());
            }

            TryDeleteMany(accessUsageRepository, accessUsages, out remainingIDs);
            foreach (LicenseProfessionalAccessUsage accessUsage in (IEnumerable<LicenseProfessionalAccessUsage>)accessUsages.Where(usage => !remainingIDs.Contains(usage.ID)))
            {
                _logManager.LogLicenseData(GetType(), QSLogLevel.Info, new LicenseLogData(accessUsage.ProfessionalAccessType?.ID ?? Guid.Empty, AccessTypeEnum.ProfessionalAccessType, LicenseLogData.OperationType.Timedout, accessUsage.ProfessionalAccessType?.User), string.Format(CultureInfo.InvariantCulture, "UsageID: {0}, SessionID: {1}", accessUsage.ID, accessUsage.SessionID?.ToHashedGuid()));

                _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None, string.Empty, accessUsage.ProfessionalAccessType?.User?.ID.ToString() ?? "0", accessUsage.ProfessionalAccessType?.User?.UserName(), "/qrs/licensemaintenance", UseCase.LicenseMaintenanceJob, 0, nameof(Garvovex.Sense.Common.Logging.Status.Success), string.Format(CultureInfo.InvariantCulture, "Professional access usages. User: '{0}' OperationType: '{1}', UsageID: '{2}', SessionID: '{3}' deleted by '{4}'", accessUsage.ProfessionalAccessType?.User?.UserName(), "Timedout", accessUsage.ID, accessUsage.SessionID?.ToHashedGuid(), _userContext.CurrentRealUser().UserName()));
            }
        }

        /// <summary>
        /// Quarantine pass for professional access types, using the same LastUsed cutoff and
        /// delete-then-log pattern as the user access type pass, under its own quarantine use case.
        /// </summary>
        private void RestoreQuarantinedProfessionalAccessTypes(IRepositoryFactoryFacade repositoryFactory, ILicenseContainer license)
        {
            List<Guid> remainingIDs;
            // Gated by HasProfessional instead of HasTokens, so this pass can be skipped while the
            // user access type pass still runs.
            if (!license.HasProfessional)
            {
                _log.Debug("Skipping return of quarantined professional users, since they are disabled in license");
                return;
            }

            IModelRepository<LicenseProfessionalAccessType> accessTypeRepository = repositoryFactory.GetModelRepository<LicenseProfessionalAccessType>();
            // Local-time cutoff, as in the other quarantine passes; for example, with a seven-day
            // duration a run at noon on the 10th selects quarantined types last used before noon
            // on the 3rd.
            DateTime quarantinedTimeout = DateTime.Now - LicenseInfo.QuarantineDuration;

            List<LicenseProfessionalAccessType> accessTypes = accessTypeRepository.GetAll(u => u.Quarantined && u.LastUsed < quarantinedTimeout).ToList();
            TryDeleteMany(accessTypeRepository, accessTypes, out remainingIDs);
            foreach (LicenseProfessionalAccessType accessType in (IEnumerable<LicenseProfessionalAccessType>)accessTypes.Where(accessType => !remainingIDs.Contains(accessType.ID)))
            {
                _logManager.LogLicenseData(GetType(), QSLogLevel.Info, new LicenseLogData(accessType.ID, AccessTypeEnum.ProfessionalAccessType, LicenseLogData.OperationType.Unquarantined, accessType.User), string.Format(CultureInfo.InvariantCulture, "Delete from quarantine"));
                if (accessType.User != null)
                {
                    _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None, string.Empty, accessType.User.ID.ToString(), accessType.User.UserName(), "/qrs/licensemaintenance", UseCase.LicenseMaintenanceJobProfessionalQuarantine, 0, nameof(Garvovex.Sense.Common.Logging.Status.Success), string.Format(CultureInfo.InvariantCulture, "Professional access deleted from quarantine. User '{0}',  UsageID: '{1}, OperationType: '{2}'", accessType.User.UserName(), accessType.ID, "Unquarantined"));
                }
                else
                {
                    _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None, string.Empty, "0", null, "/qrs/licensemaintenance", UseCase.LicenseMaintenanceJobProfessionalQuarantine, 0, nameof(Garvovex.Sense.Common.Logging.Status.Success), string.Format(CultureInfo.InvariantCulture, "Delete from quarantine"));
                }
            }
        }

        /// <summary>
        /// Analyzer usage pass with the same cutoff and node rules as the user and professional
        /// usage passes.
        /// </summary>
        private void DeleteExpiredAnalyzerAccessUsages(IRepositoryFactoryFacade repositoryFactory)
        {
            List<Guid> remainingIDs;
            IModelRepository<LicenseAnalyzerAccessUsage> accessUsageRepository = repositoryFactory.GetModelRepository<LicenseAnalyzerAccessUsage>();
            DateTime sessionCleanupTimeout = DateTime.UtcNow - LicenseInfo.UsageSessionCleanupTimeout;

            string localServerNodeConfigurationId = GetLocalServerNodeConfigurationId();

            List<LicenseAnalyzerAccessUsage> accessUsages = accessUsageRepository.GetAll(u => u.ServerNodeConfigurationId == localServerNodeConfigurationId && u.LatestActivity < sessionCleanupTimeout).ToList();
            if (_systemInformation.IsLicenseMaintenanceNode())
            {
                accessUsages.AddRange(accessUsageRepository.GetAll(u => string.IsNullOrEmpty(u.ServerNodeConfigurationId) && u.LatestActivity < sessionCleanupTimeout).ToArray());
            }

            TryDeleteMany(accessUsageRepository, accessUsages, out remainingIDs);
            foreach (LicenseAnalyzerAccessUsage accessUsage in (IEnumerable<LicenseAnalyzerAccessUsage>)accessUsages.Where(usage => !remainingIDs.Contains(usage.ID)))
            {
                // This pass logs AccessTypeEnum.Analyzer, while the analyzer-time pass logs
                // AccessTypeEnum.AnalyzerTimeAccessType, so entries from the two passes can be
                // told apart.
                _logManager.LogLicenseData(GetType(), QSLogLevel.Info, new LicenseLogData(accessUsage.AnalyzerAccessType?.ID ?? Guid.Empty, AccessTypeEnum.Analyzer, LicenseLogData.OperationType.Timedout, accessUsage.AnalyzerAccessType?.User), string.Format(CultureInfo.InvariantCulture, "UsageID: {0}, SessionID: {1}", accessUsage.ID, accessUsage.SessionID?.ToHashedGuid()));

                _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None, string.Empty, accessUsage.AnalyzerAccessType?.User?.ID.ToString() ?? "0", accessUsage.AnalyzerAccessType?.User?.UserName(), "/qrs/licensemaintenance", UseCase.LicenseMaintenanceJob, 0, nameof(Garvovex.Sense.Common.Logging.Status.Success), string.Format(CultureInfo.InvariantCulture, "Analyzer access usages. User: '{0}' OperationType: '{1}', UsageID: '{2}', SessionID: '{3}' deleted by '{4}'", accessUsage.AnalyzerAccessType?.User?.UserName(), "Timedout", accessUsage.ID, accessUsage.SessionID?.ToHashedGuid(), _userContext.CurrentRealUser().UserName()));
            }
        }

        /// <summary>
        /// Last quarantine pass, for analyzer access types, with audit entries filed under the
        /// analyzer quarantine use case.
        /// </summary>
        private void RestoreQuarantinedAnalyzerAccessTypes(IRepositoryFactoryFacade repositoryFactory, ILicenseContainer license)
        {
            List<Guid> remainingIDs;
            // Gated by HasAnalyzer; when it is false the quarantined analyzer types stay in place
            // until a run with a licence that enables them.
            if (!license.HasAnalyzer)
            {
                _log.Debug("Skipping return of quarantined analyzer users, since they are disabled in license");
                return;
            }

            IModelRepository<LicenseAnalyzerAccessType> accessTypeRepository = repositoryFactory.GetModelRepository<LicenseAnalyzerAccessType>();
            DateTime quarantinedTimeout = DateTime.Now - LicenseInfo.QuarantineDuration;

            List<LicenseAnalyzerAccessType> accessTypes = accessTypeRepository.GetAll(u => u.Quarantined && u.LastUsed < quarantinedTimeout).ToList();
            TryDeleteMany(accessTypeRepository, accessTypes, out remainingIDs);
            foreach (LicenseAnalyzerAccessType accessType in (IEnumerable<LicenseAnalyzerAccessType>)accessTypes.Where(accessType => !remainingIDs.Contains(accessType.ID)))
            {
                _logManager.LogLicenseData(GetType(), QSLogLevel.Info, new LicenseLogData(accessType.ID, AccessTypeEnum.Analyzer, LicenseLogData.OperationType.Unquarantined, accessType.User), string.Format(CultureInfo.InvariantCulture, "Delete from quarantine"));
                if (accessType.User != null)
                {
                    _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None, string.Empty, accessType.User.ID.ToString(), accessType.User.UserName(), "/qrs/licensemaintenance", UseCase.LicenseMaintenanceJobAnalyzerQuarantine, 0, nameof(Garvovex.Sense.Common.Logging.Status.Success), string.Format(CultureInfo.InvariantCulture, "Analyzer access deleted from quarantine. User '{0}',  UsageID: '{1}, OperationType: '{2}'", accessType.User.UserName(), accessType.ID, "Unquarantined"));
                }
                else
                {
                    _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None, string.Empty, "0", null, "/qrs/licensemaintenance", UseCase.LicenseMaintenanceJobAnalyzerQuarantine, 0, nameof(Garvovex.Sense.Common.Logging.Status.Success), string.Format(CultureInfo.InvariantCulture, "Delete from quarantine"));
                }
            }
        }

        /// <summary>
        /// Returns the local node's ID as a string because the usage rows store
        /// ServerNodeConfigurationId as a string, and the query filters compare against it
        /// directly.
        /// </summary>
        private string GetLocalServerNodeConfigurationId()
        {
            return _systemInformation.LocalNode.ID.ToString();
        }
    }
}
