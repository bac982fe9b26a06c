/*
 * Decides whether a user may get analyzer license access for a session, either by reusing one of
 * the user's access-type records or by creating a new one, and records each session as a usage
 * row. TryUseExistingAccessForUser walks the user's records and hands each to
 * TryUseExistingAccess. That method refreshes the usage already held by the same session, or,
 * while live distinct sessions stay below LicenseInfo.MaxParallelSessions, writes a new usage
 * through AddUsage inside a transaction. TryCreateAndUseAccess adds a fresh record together with
 * its first usage. Each outcome is wrapped in AccessTypeResultWrapper, where ProcessingDone true
 * ends the search and false lets the caller try further records.
 */
namespace Repository.Core.Licensing.AccessTypes
{
    using System;
    using System.Globalization;
    using System.Linq;

    using global::Repository.Core.Exceptions;
    using global::Repository.Core.Logging;
    using global::Repository.Core.Repository.Common;
    using global::Repository.Core.Resource.Support;
    using global::Repository.Core.Security.UserManagement;
    using global::Repository.Domain.Model;
    using global::Repository.Domain.Repository.Common;

    using Garvovex.Sense.Common.Logging;
    using Garvovex.Sense.ExtendedFramework.Extensions;
    using Garvovex.Sense.Logging;

    using DynamicFormattable = System.Runtime.CompilerServices.FormattableStringFactory;

    /// <summary>
    /// Holds no per-request state beyond its injected services, so every call works only from the
    /// repositories and the request passed in.
    /// </summary>
    internal class AnalyzerAccessTypeHandler : IAnalyzerAccessTypeHandler
    {
        /// <summary>
        /// Type used to name the KPI logger obtained in the constructor.
        /// </summary>
        private static readonly Type _declaringType = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType;

        private readonly IQSLogManager _logManager;
        private readonly IQSLog _systemLog;

        private readonly IUserContext _userContext;
        private readonly ITransactionUtility _transactionUtility;
        private readonly ILogMaster _logMaster;
        private readonly IAccessTypeUtil _accessTypeUtil;

        /// <summary>
        /// Both repositories are held lazily and resolved through the properties below on first
        /// use, so building the handler does not create them.
        /// </summary>
        private readonly Lazy<IModelRepository<LicenseAnalyzerAccessType>> _lazyAnalyzerAccessRepository;
        private readonly Lazy<IModelRepository<LicenseAnalyzerAccessUsage>> _lazyAnalyzerAccessUsageRepository;

        public AnalyzerAccessTypeHandler(
            Lazy<IModelRepository<LicenseAnalyzerAccessType>> lazyAnalyzerAccessRepository,
            Lazy<IModelRepository<LicenseAnalyzerAccessUsage>> lazyAnalyzerAccessUsageRepository,
            ITransactionUtility transactionUtility,
            IAccessTypeUtil accessTypeUtil,
            IUserContext userContext,
            ILogMaster logMaster,
            IQSLogManager logManager)
        {
            _userContext = userContext;
            _transactionUtility = transactionUtility;
            _logMaster = logMaster;
            _accessTypeUtil = accessTypeUtil;
            _lazyAnalyzerAccessRepository = lazyAnalyzerAccessRepository;
            _lazyAnalyzerAccessUsageRepository = lazyAnalyzerAccessUsageRepository;
            _logManager = logManager;
            // The KPI system log is written only when TryCreateAndUseAccess fails; every other
            // failure goes to audit logging through _logMaster.
            _systemLog = logManager.GetLogger(Facility.KPILogger, _declaringType);
        }

        private IModelRepository<LicenseAnalyzerAccessType> AnalyzerAccessRepository => _lazyAnalyzerAccessRepository.Value;
        private IModelRepository<LicenseAnalyzerAccessUsage> AnalyzerAccessUsageRepository => _lazyAnalyzerAccessUsageRepository.Value;

        /// <summary>
        /// Non-LEF licenses skip records marked Excess, while LEF licenses skip records marked
        /// Quarantined. Results that are not final are folded with ChooseMostSpecificResult,
        /// starting from a NoAvailableAccessType denial with an empty ID, so that denial is
        /// returned when the user has no matching records.
        /// </summary>
        public AccessTypeResultWrapper TryUseExistingAccessForUser(AccessTypeRequest request, Guid userId, bool isLefLicense)
        {
            AccessTypeResultWrapper result = AccessDenied(LicenseConstants.NoAvailableAccessType, Guid.Empty);
            foreach (LicenseAnalyzerAccessType accessType in isLefLicense ?
                AnalyzerAccessRepository.GetAll(u => u.User != null && u.User.ID == userId && !u.Quarantined) :
                AnalyzerAccessRepository.GetAll(u => u.User != null && u.User.ID == userId && !u.Excess))
            {
                AccessTypeResultWrapper singleAttempt = TryUseExistingAccess(accessType, request, isLefLicense);
                // A final result, whether a grant or a session-limit refusal, ends the loop at
                // once and leaves any later records untried.
                if (singleAttempt.ProcessingDone)
                {
                    return singleAttempt;
                }
                result = _accessTypeUtil.ChooseMostSpecificResult(result, singleAttempt);
            }
            // Only for non-LEF licenses with nothing granted: an Excess record produces the
            // ExcessAssignment result with processingDone true, which stops the caller from
            // looking further and carries that record's ID.
            if (!isLefLicense && !result.Result.AccessGranted)
            {
                var accessType = AnalyzerAccessRepository.GetAll(u => u.User != null && u.User.ID == userId && u.Excess).FirstOrDefault();
                if (accessType != null)
                {
                    return new AccessTypeResultWrapper(processingDone: true, result: LicenseConstants.ExcessAssignment, accessTypeId: accessType.ID);
                }
            }
            return result;
        }

        public AccessTypeResultWrapper TryUseExistingAccess(LicenseAnalyzerAccessType accessType, AccessTypeRequest request, bool isLefLicense)
        {
            // All usages of this record are loaded once; the list serves both the same-session
            // lookup and the live and expired session counts below.
            var accessTypeUsages = AnalyzerAccessUsageRepository.GetAll(u => u.AnalyzerAccessType != null && u.AnalyzerAccessType.ID == accessType.ID).ToList();
            LicenseAnalyzerAccessUsage usage = accessTypeUsages.Find(u => u.SessionID == request.SessionID);

            // The session already holds a usage, so its activity time and the record's LastUsed
            // are refreshed and access is granted without checking the parallel-session limit.
            if (usage != null)
            {
                usage.LatestActivity = _accessTypeUtil.UtcNow;
                accessType.LastUsed = usage.LatestActivity;
                try
                {
                    _transactionUtility.RunInTransaction(() =>
                    {
                        AnalyzerAccessUsageRepository.Update(usage);
                        AnalyzerAccessRepository.Update(accessType);
                    });
                    return AccessGranted(accessType.ID);
                }
                catch (ConflictException e)
                {
                    // A concurrent update is logged with level Off and access is still granted,
                    // because the session already holds its usage; any other exception is caught
                    // and falls through to the new-usage path below.
                    var formatStr = "Error occurred in method TryUseExistingAccess() for User: '{0}' for userAccessId'{1}' and requestSessionId: '{2}', exception was: '{3}'";
                    _logMaster.AddAuditSecurityLogging(
                        _logManager,
                        GetType(),
                        _userContext,
                        SecurityClass.License,
                        string.Empty /* userdir */,
                        "0" /* default session */,
                        callPath: null,
                        qrsServiceUri: "/qrs/requestaccesstype",
                        useCase: UseCase.DefaultUseCase,
                        statusCode: (int)System.Net.HttpStatusCode.BadRequest,
                        message: "Exception occurred in TryUseExistingAccess()",
                        details: string.Format(CultureInfo.InvariantCulture, formatStr, _userContext.CurrentRealUser().UserName(), accessType.ID, request.SessionID?.ToHashedGuid(), e.Message),
                        exception: null,
                        opidLogging: true,
                        logLevel: QSLogLevel.Off
                    );
                    return AccessGranted(accessType.ID);
                }
                catch
                {
                }
            }
            
            // Usages whose LatestActivity is at or after this cutoff count as live. For example,
            // with a 30-minute timeout at 12:00 the cutoff is 11:30, so activity at 11:45 is live
            // and activity at 11:20 is expired.
            DateTime sessionCleanupTimeout = _accessTypeUtil.UtcNow - LicenseInfo.UsageSessionCleanupTimeout;
            // Distinct session IDs are counted so that several usage rows for one session use up
            // only one slot.
            var sessionCount = accessTypeUsages
                .Where(u => u.LatestActivity >= sessionCleanupTimeout)
                .Select(u => u.SessionID)
                .Distinct()
                .Count();
            // The expired count only feeds the log text written by AddUsage; it does not affect
            // the decision.
            var expiredSessionCount = accessTypeUsages
                .Where(u => u.LatestActivity < sessionCleanupTimeout)
                .Select(u => u.SessionID)
                .Distinct()
                .Count();
            // The comparison is strict: with a limit of 5 and 5 live sessions, the request falls
            // through to the MaxParallelSessionsExceeded result.
            if (sessionCount < LicenseInfo.MaxParallelSessions)
            {
                // For non-LEF licenses the record's user must still pass VerifyAccessType. That
                // denial has processingDone false, so TryUseExistingAccessForUser goes on to the
                // next record.
                if (!isLefLicense && !_accessTypeUtil.VerifyAccessType(accessType.User, AccessTypeEnum.Analyzer))
                {
                    return AccessDenied(LicenseConstants.NoAvailableAccessType, accessType.ID);
                }

                DateTime startTime = _accessTypeUtil.UtcNow;
                try
                {
                    var result = false;
                    // Updating LastUsed and adding the usage share one transaction. accessType is
                    // reassigned to the instance returned by Update so the new usage points at it.
                    // When AddUsage returns false, control drops to the session-limit result at
                    // the end.
                    _transactionUtility.RunInTransaction(() =>
                    {
                        accessType.LastUsed = startTime;
                        accessType = AnalyzerAccessRepository.Update(accessType);
                        result = AddUsage(accessType, startTime, request, sessionCount, expiredSessionCount);
                    });
                    if (result)
                    {
                        return AccessGranted(accessType.ID);
                    }
                }
                catch (ConflictException)
                {
                    // After a conflict the record is reloaded and the usage is added again outside
                    // a transaction, stamped with the stored LastUsed rather than startTime.
                    try
                    {
                        LicenseAnalyzerAccessType currentAccessType = AnalyzerAccessRepository.Get(accessType.ID);
                        if (AddUsage(currentAccessType, currentAccessType.LastUsed, request, sessionCount, expiredSessionCount))
                        {
                            return AccessGranted(accessType.ID);
                        }
                    }
                    catch (Exception e)
                    {
                        // A failed retry is only logged, and control then reaches the
                        // session-limit result below.
                        var formatStr = "Error occurred in method TryUseExistingAccess() for User: '{0}' for accessTypeId'{1}' and requestSessionId: '{2}', exception was: '{3}'";
                        _logMaster.AddAuditSecurityLogging(
                            _logManager,
                            GetType(),
                            _userContext,
                            SecurityClass.License,
                            string.Empty /* userdir */,
                            "0" /* default session */,
                            callPath: null,
                            qrsServiceUri: "/qrs/requestaccesstype",
                            useCase: UseCase.DefaultUseCase,
                            statusCode: (int)System.Net.HttpStatusCode.BadRequest,
                            message: "Exception occurred in TryUseExistingAccess()",
                            details: string.Format(CultureInfo.InvariantCulture, formatStr, _userContext.CurrentRealUser().UserName(), accessType.ID, request.SessionID?.ToHashedGuid(), e.Message),
                            exception: null,
                            opidLogging: true,
                            logLevel: QSLogLevel.Info
                        );
                    }
                }
                catch(Exception e)
                {
                    // Any other failure is logged at Info level; the method then returns
                    // MaxParallelSessionsExceeded as well.
                    var formatStr = "Error occurred in method TryUseExistingAccess() for User: '{0}' for accessTypeId'{1}' and requestSessionId: '{2}', exception was: '{3}'";
                    _logMaster.AddAuditSecurityLogging(
                        _logManager,
                        GetType(),
                        _userContext,
                        SecurityClass.License,
                        string.Empty /* userdir */,
                        "0" /* default session */,
                        callPath: null,
                        qrsServiceUri: "/qrs/requestaccesstype",
                        useCase: UseCase.DefaultUseCase,
                        statusCode: (int)System.Net.HttpStatusCode.BadRequest,
                        message: "Exception occurred in TryUseExistingAccess()",
                        details: string.Format(CultureInfo.InvariantCulture, formatStr, _userContext.CurrentRealUser().UserName(), accessType.ID, request.SessionID?.ToHashedGuid(), e.Message),
                        exception: null,
                        opidLogging: true,
                        logLevel: QSLogLevel.Info
                    );
                }
            }
            // Reached when the session limit is met or when a grant attempt failed. The result has
            // processingDone true, so the caller stops searching.
            _accessTypeUtil.LogAccessDenied(accessType.ID, request, sessionCount, AccessTypeEnum.Analyzer);
            return new AccessTypeResultWrapper(processingDone: true, result: LicenseConstants.MaxParallelSessionsExceeded, accessTypeId: accessType.ID);
        }

        /// <summary>
        /// The record's LastUsed and the usage time come from one timestamp, and the usage is added
        /// with a session count of 0, which is logged as 1. Any exception is written to both the
        /// audit log and the system log, and the method returns a denial with an empty ID.
        /// </summary>
        public AccessTypeResultWrapper TryCreateAndUseAccess(AccessTypeRequest request, User user)
        {
            try
            {
                DateTime time = _accessTypeUtil.UtcNow;
                var accessType = new LicenseAnalyzerAccessType { User = user, LastUsed = time };
                // Identify runs before Add so that the record has its ID when it is stored.
                accessType.Identify();
                accessType = AnalyzerAccessRepository.Add(accessType);
                if (AddUsage(accessType, time, request, 0))
                {
                    return AccessGranted(accessType.ID);
                }
                // The record has already been stored at this point, so the denial carries its ID
                // even though no usage was added.
                _accessTypeUtil.LogAccessDenied(accessType.ID, request, 0, AccessTypeEnum.Analyzer);
                return AccessDenied(LicenseConstants.NoAvailableAccessType, accessType.ID);
            }
            catch (Exception e)
            {
                var formatStr = "Error occurred in method TryPersistAccess() for User: '{0}' for itemSessionId: '{1}', exception was: '{2}'";
                _logMaster.AddAuditSecurityLogging(
                        _logManager,
                        GetType(),
                        _userContext,
                        SecurityClass.License,
                        string.Empty /* userdir */,
                        "0" /* default session */,
                        callPath: null,
                        qrsServiceUri: "/qrs/requestaccesstype",
                        useCase: UseCase.DefaultUseCase,
                        statusCode: (int)System.Net.HttpStatusCode.BadRequest,
                        message: "Exception occurred in TryPersistAccess()",
                        details: string.Format(CultureInfo.InvariantCulture, formatStr, _userContext.CurrentRealUser().UserName(), request.SessionID?.ToHashedGuid(), e.Message),
                        exception: null,
                        opidLogging: true
                );
                _systemLog.Error(DynamicFormattable.Create("Error trying to persist {0}", AccessTypeEnum.Analyzer).AsInvariant(), e);
            }
            return AccessDenied(LicenseConstants.NoAvailableAccessType, Guid.Empty);
        }

        /// <summary>
        /// Public entry point without an expired-session count; the log then shows "n/a" for that
        /// field.
        /// </summary>
        public bool AddUsage(LicenseAnalyzerAccessType accessType, DateTime lastUsed, AccessTypeRequest request, int sessionCount)
        {
            return AddUsage(accessType, lastUsed, request, sessionCount, null);
        }

        /// <summary>
        /// Builds a usage stamped with the local server node ID, using lastUsed for both
        /// LatestActivity and ModifiedDate, stores it, and then writes a Debug license-data entry
        /// and a success audit entry. Exceptions thrown while building, storing or logging inside
        /// the try are audit-logged and turned into false, so callers treat false as "no usage
        /// added".
        /// </summary>
        private bool AddUsage(LicenseAnalyzerAccessType accessType, DateTime lastUsed, AccessTypeRequest request, int sessionCount, int? expiredSessionCount)
        {
            try
            {
                var usage = new LicenseAnalyzerAccessUsage
                {
                    AnalyzerAccessType = accessType,
                    HostName = request.Hostname,
                    LatestActivity = lastUsed,
                    ModifiedDate = lastUsed,
                    ServerNodeConfigurationId = _accessTypeUtil.LocalServerNodeId,
                    SessionID = request.SessionID
                };
                // Identify runs before Add so that usage.ID is set for storage and for the log
                // lines below.
                usage.Identify();
                usage = AnalyzerAccessUsageRepository.Add(usage);

                // A null count, as passed by the public overload, is shown as "n/a".
                string cleanupStr = expiredSessionCount?.ToString(CultureInfo.InvariantCulture) ?? "n/a";
                // The logged session count adds one for the usage just created: with 2 live
                // sessions before the call, the log shows 3.
                _logManager.LogLicenseData(GetType(), QSLogLevel.Debug, 
                    new LicenseLogData(accessType.ID, AccessTypeEnum.Analyzer, LicenseLogData.OperationType.UsageGranted, user: _userContext.CurrentRealUser(), proxySessionId: _userContext.ProxySession),
                    string.Format(CultureInfo.InvariantCulture, "UsageID: {0}, SessionID: {1}, SessionCount: {2}, ExpiredSessionCount: {3}, Hostname: '{4}'", usage.ID, request.SessionID?.ToHashedGuid(), sessionCount + 1, cleanupStr, request.Hostname)
                );
                var formatStr = "Analyzer access granted for User: '{0}' with UsageID: '{1}', SessionID: '{2}', SessionCount: '{3}', ExpiredSessionCount: '{4}', Hostname: '{5}', OperationType: 'UsageGranted'";
                _logMaster.AddAuditSecurityLogging(
                        _logManager,
                        GetType(),
                        _userContext,
                        SecurityClass.License,
                        string.Empty /* userdir */,
                        "0" /* default session */,
                        callPath: null,
                        qrsServiceUri: "/qrs/requestaccesstype",
                        useCase: UseCase.DefaultUseCase,
                        statusCode: 0,
                        message: "Success",
                        details: DynamicFormattable.Create(formatStr, _userContext.CurrentRealUser().UserName(), usage.ID, request.SessionID?.ToHashedGuid(), sessionCount + 1, cleanupStr, request.Hostname).AsInvariant().ToString(),
                        exception: null
                );
                return true;
            }
            catch (Exception e)
            {
                _logMaster.AddAuditSecurityLogging(
                        _logManager,
                        GetType(),
                        _userContext,
                        SecurityClass.License,
                        string.Empty /* userdir */,
                        "0" /* default session */,
                        callPath: null,
                        qrsServiceUri: "/qrs/requestaccesstype",
                        useCase: UseCase.DefaultUseCase,
                        statusCode: (int)System.Net.HttpStatusCode.BadRequest,
                        message: "Exception occurred",
                        details: string.Format(
                                CultureInfo.InvariantCulture,
                                "Error occurred for User: '{0}' who request accessTypeId'{1}', in method AddUsage() exception was '{2}'",
                                _userContext.CurrentRealUser().UserName(),
                                accessType.ID,
                                e.Message),
                        exception: null,
                        opidLogging: true
                );
            }
            return false;
        }

        private static AccessTypeResultWrapper AccessGranted(Guid accessTypeId)
        {
            // Grants are final, and they report the session cleanup duration from LicenseInfo in
            // ISO 8601 form.
            return new AccessTypeResultWrapper(processingDone: true, result: new AccessTypeResult
            {
                AccessGranted = true,
                AccessType = AccessTypeEnum.Analyzer,
                AccessTypeResultCode = AccessTypeResultCodeEnum.Granted,
                Duration = LicenseInfo.UsageSessionCleanupIso8601Duration
            }, accessTypeId: accessTypeId);
        }

        /// <summary>
        /// Denials built here are not final, so callers may still try other records or fall back to
        /// creating a new one.
        /// </summary>
        private static AccessTypeResultWrapper AccessDenied(AccessTypeResult result, Guid accessTypeId)
        {
            return new AccessTypeResultWrapper(processingDone: false, result: result, accessTypeId: accessTypeId);
        }
    }
}
