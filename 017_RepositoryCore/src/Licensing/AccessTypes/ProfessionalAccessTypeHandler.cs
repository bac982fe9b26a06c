/*
 * Decides whether a user session may use a professional access, reusing a stored access where
 * possible and otherwise letting the caller create one. TryUseExistingAccessForUser walks the
 * user's stored accesses through TryUseExistingAccess. That method either refreshes the usage
 * already recorded for the request's session or, while fewer than LicenseInfo.MaxParallelSessions
 * distinct sessions are active, records a new usage through AddUsage. TryCreateAndUseAccess stores
 * a fresh access for a user and records its first usage the same way. In TryUseExistingAccess,
 * changes to an access and its usages are first attempted inside
 * ITransactionUtility.RunInTransaction, and grants and most failures are written to the audit log
 * through ILogMaster.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Linq;
using Repository.Core.Exceptions;
using Repository.Core.Licensing;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Support;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;

namespace Repository.Core.Licensing.AccessTypes
{
    internal class ProfessionalAccessTypeHandler : IProfessionalAccessTypeHandler
    {
        private readonly IQSLogManager _logManager;
        private readonly IQSLog _systemLog;
        private readonly IUserContext _userContext;
        private readonly ITransactionUtility _transactionUtility;
        private readonly ILogMaster _logMaster;
        private readonly IAccessTypeUtil _accessTypeUtil;
        /// <summary>
        /// The repositories are wrapped in Lazy, so they are only resolved when
        /// ProfessionalAccessRepository or ProfessionalAccessUsageRepository is first read.
        /// </summary>
        private readonly Lazy<IModelRepository<LicenseProfessionalAccessType>> _lazyProfessionalAccessRepository;
        private readonly Lazy<IModelRepository<LicenseProfessionalAccessUsage>> _lazyProfessionalAccessUsageRepository;

        public ProfessionalAccessTypeHandler(Lazy<IModelRepository<LicenseProfessionalAccessType>> lazyProfessionalAccessRepository, Lazy<IModelRepository<LicenseProfessionalAccessUsage>> lazyProfessionalAccessUsageRepository, ITransactionUtility transactionUtility, IAccessTypeUtil accessTypeUtil, IUserContext userContext, ILogMaster logMaster, IQSLogManager logManager)
        {
            _userContext = userContext;
            _transactionUtility = transactionUtility;
            _logMaster = logMaster;
            _accessTypeUtil = accessTypeUtil;
            _lazyProfessionalAccessRepository = lazyProfessionalAccessRepository;
            _lazyProfessionalAccessUsageRepository = lazyProfessionalAccessUsageRepository;
            _logManager = logManager;
            // _declaringType is a static field set by reflection before any instance is built, so
            // it is already available here; the resulting logger is only used for the error in
            // TryCreateAndUseAccess.
            _systemLog = logManager.GetLogger(Facility.Core, _declaringType);
        }

        private IModelRepository<LicenseProfessionalAccessType> ProfessionalAccessRepository => _lazyProfessionalAccessRepository.Value;

        private IModelRepository<LicenseProfessionalAccessUsage> ProfessionalAccessUsageRepository => _lazyProfessionalAccessUsageRepository.Value;

        public AccessTypeResultWrapper TryUseExistingAccessForUser(AccessTypeRequest request, Guid userId, bool isLefLicense)
        {
            // Starting value for a user with no matching access at all; the loop replaces it with
            // the most specific result seen so far, via ChooseMostSpecificResult.
            var foundResult = AccessDenied(LicenseConstants.NoAvailableAccessType, Guid.Empty);
            // For LEF licenses, quarantined accesses are skipped and excess ones are included;
            // otherwise excess accesses are left out here and only tried after the loop.
            foreach (var access in isLefLicense 
                         ? ProfessionalAccessRepository.GetAll(u => u.User != null && u.User.ID == userId && !u.Quarantined)  
                         : ProfessionalAccessRepository.GetAll(u => u.User != null && u.User.ID == userId && !u.Excess))
            {
                var result = TryUseExistingAccess(access, request, isLefLicense);

                // A result marked done ends the search at once and later accesses are not tried;
                // AccessGranted and the session-limit refusal both build their wrapper with true
                // as the first argument.
                if (result.ProcessingDone)
                {

                    return result;
                }

                foundResult = _accessTypeUtil.ChooseMostSpecificResult(foundResult, result);
            }

            // Try to use excess professional accesses
            if (!isLefLicense && !foundResult.Result.AccessGranted)
            {
                // Only reached for a non-LEF license when nothing was granted; the first excess
                // access found is returned as an ExcessAssignment result marked done, and no usage
                // is created for it.
                var excessAccess = ProfessionalAccessRepository.GetAll(u => u.User != null && u.User.ID == userId && u.Excess).FirstOrDefault();
                if (excessAccess != null)
                {
                    return new AccessTypeResultWrapper(true, LicenseConstants.ExcessAssignment, excessAccess.ID);
                }

            }

            // Either the initial denial or the most specific result the loop kept.
            return foundResult;
        }

        public AccessTypeResultWrapper TryUseExistingAccess(LicenseProfessionalAccessType accessType, AccessTypeRequest request, bool isLefLicense)
        {
            // All usages of this access are loaded once; the list feeds both the same-session
            // lookup and the session counts below.
            var usages = ProfessionalAccessUsageRepository.GetAll(u => u.ProfessionalAccessType != null && u.ProfessionalAccessType.ID == accessType.ID).ToList();
            var usage = usages.Find(u => u.SessionID == request.SessionID);
            if (usage != null)
            {
                // An existing usage for the same session is refreshed rather than duplicated, and
                // LastUsed on the access gets the same timestamp.
                usage.LatestActivity = _accessTypeUtil.UtcNow;
                accessType.LastUsed = usage.LatestActivity;

                // Update professional access list
                try
                {
                    // Both updates run in one transaction, so the usage and its access are written
                    // together.
                    _transactionUtility.RunInTransaction(() =>
                    {
                        ProfessionalAccessUsageRepository.Update(usage);
                        ProfessionalAccessRepository.Update(accessType);
                    });

                    return AccessGranted(accessType.ID);
                }
                catch (ConflictException e)
                {
                    // A conflict means another transaction touched the same entities; the usage
                    // for this session already exists, so access is still granted and the event is
                    // only logged at Debug level.
                    _logMaster.AddAuditSecurityLogging(
                        _logManager,
                        GetType(),
                        _userContext,
                        SecurityClass.AccessControl,
                        string.Empty,
                        "0",
                        null,
                        "/qrs/requestaccesstype",
                        useCase: UseCase.RequestAccessType,
                        statusCode: 400,
                        message: "Exception occurred in TryUseExistingAccess()",
                        details: string.Format(CultureInfo.InvariantCulture, "Error occurred in method TryUseExistingAccess() for User: '{0}' for userAccessId'{1}' and requestSessionId: '{2}', exception was: '{3}'", _userContext.CurrentRealUser().UserName(), accessType.ID, request.SessionID?.ToHashedGuid(), e.Message),
                        exception: null,
                        opidLogging: true,
                        logLevel: QSLogLevel.Debug 
                        );
                    // There was a conflict, ignore the exception.
                    return AccessGranted(accessType.ID);
                }
                catch (Exception)
                {
                    // Continue and try to create a new usage.
                }
            }

            // Count the sessions that are still active and those that have expired.
            var sessionCleanupTimeout = _accessTypeUtil.UtcNow - LicenseInfo.UsageSessionCleanupTimeout;
            // usages still holds the in-memory usage refreshed above, so after a failed refresh
            // that session counts as active. Distinct session IDs are counted: for example, four
            // usages inside the cleanup window spread over three session IDs give a sessionCount
            // of 3.
            var sessionCount = usages.Where(u => u.LatestActivity >= sessionCleanupTimeout).Select(u => u.SessionID).Distinct().Count();
            // expiredSessionCount only feeds the log written by AddUsage; it does not affect the
            // decision.
            var expiredSessionCount = usages.Where(u => u.LatestActivity < sessionCleanupTimeout).Select(u => u.SessionID).Distinct().Count();

            // The limit applies to distinct active sessions: with MaxParallelSessions at 2 and a
            // sessionCount of 2, no usage is created and control falls through to the refusal at
            // the end.
            if (sessionCount < LicenseInfo.MaxParallelSessions)
            {
                // Verify Access
                if (!isLefLicense && !_accessTypeUtil.VerifyAccessType(accessType.User, AccessTypeEnum.ProfessionalAccessType))
                {
                    // User is denied access, but we should only deny access through excess accesses and NOT through a new professional access.
                    // Return not done to try to allocate an excess access.
                    return AccessDenied(LicenseConstants.NoAvailableAccessType, accessType.ID);
                }

                // One timestamp is shared by LastUsed and by the new usage's ModifiedDate and
                // LatestActivity.
                var startTime = _accessTypeUtil.UtcNow;

                // Create new usage
                try
                {
                    var result = false;
                    _transactionUtility.RunInTransaction(() =>
                    {
                        accessType.LastUsed = startTime;
                        // accessType is captured by the lambda, so the entity returned by Update
                        // also replaces the parameter for the code after the transaction.
                        accessType = ProfessionalAccessRepository.Update(accessType);
                        // AddUsage catches its own exceptions and returns false, so a failed add
                        // shows up here as result being false rather than as an exception.
                        result = AddUsage(accessType, startTime, request, sessionCount, expiredSessionCount);
                    });

                    // When result is false, no grant is returned and control drops to the refusal
                    // at the end of the method.
                    if (result)
                    {
                        return AccessGranted(accessType.ID);
                    }
                }
                catch (ConflictException) // due to cannot update from multiple transactions
                {
                    // Fetch entity again and try again to add usage
                    try
                    {
                        // The retry re-reads the access and adds the usage outside any
                        // transaction, using the stored LastUsed rather than startTime; the
                        // session counts taken before the conflict are reused.
                        var retrievedAccessType = ProfessionalAccessRepository.Get(accessType.ID);
                        if (AddUsage(retrievedAccessType, retrievedAccessType.LastUsed, request, sessionCount, expiredSessionCount))
                        {
                            return AccessGranted(accessType.ID);
                        }
                    }
                    catch (Exception e)
                    {
                        // A failed retry is logged at Error level, and control falls through to
                        // the refusal below.
                        _logMaster.AddAuditSecurityLogging(
                            _logManager,
                            GetType(),
                            _userContext,
                            SecurityClass.AccessControl,
                            string.Empty,
                            "0",
                            null,
                            "/qrs/requestaccesstype",
                            useCase: UseCase.RequestAccessType,
                            statusCode: 400,
                            message: "Exception occurred in TryUseExistingAccess()",
                            details: string.Format(CultureInfo.InvariantCulture, "Error occurred in method TryUseExistingAccess() for User: '{0}' for accessTypeId'{1}' and requestSessionId: '{2}', exception was: '{3}'", _userContext.CurrentRealUser().UserName(), accessType.ID, request.SessionID?.ToHashedGuid(), e.Message),
                            exception: null,
                            opidLogging: true,
                            logLevel: QSLogLevel.Error
                        );
                    }
                }
                catch (Exception e)
                {
                    // Any other failure while creating the usage is logged and also ends in the
                    // refusal below.
                    _logMaster.AddAuditSecurityLogging(
                        _logManager,
                        GetType(),
                        _userContext,
                        SecurityClass.AccessControl,
                        string.Empty,
                        "0",
                        null,
                        "/qrs/requestaccesstype",
                        useCase: UseCase.RequestAccessType,
                        statusCode: 400,
                        message: "Exception occurred in TryUseExistingAccess()",
                        details: string.Format(CultureInfo.InvariantCulture, "Error occurred in method TryUseExistingAccess() for User: '{0}' for accessTypeId'{1}' and requestSessionId: '{2}', exception was: '{3}'", _userContext.CurrentRealUser().UserName(), accessType.ID, request.SessionID?.ToHashedGuid(), e.Message),
                        exception: null,
                        opidLogging: true,
                        logLevel: QSLogLevel.Error
                    );
                }
            }

            // Reached when the session limit is met and also when none of the attempts above
            // granted access. Both cases log a denial and return a result marked done with
            // MaxParallelSessionsExceeded, which stops the caller's loop.
            _accessTypeUtil.LogAccessDenied(accessType.ID, request, sessionCount, AccessTypeEnum.ProfessionalAccessType, UseCase.RequestAccessType);
            return new AccessTypeResultWrapper(true, LicenseConstants.MaxParallelSessionsExceeded, accessType.ID);
        }

        /// <summary>
        /// Creates and stores a new professional access for the user, then records the request's
        /// session as its first usage with a session count of 0.
        /// </summary>
        public AccessTypeResultWrapper TryCreateAndUseAccess(AccessTypeRequest request, User user)
        {
            // Create new professional access
            try
            {
                var startTime = _accessTypeUtil.UtcNow;
                var newAccess = new LicenseProfessionalAccessType
                {
                    User = user,
                    LastUsed = startTime
                };
                // Identify() is called on the new entity before it goes to Add, as AddUsage does
                // for usages.
                newAccess.Identify();

                // No transaction wraps this Add and the following AddUsage, and nothing here
                // undoes the Add when AddUsage returns false; the denial then carries the new
                // access's ID.
                var createdAccess = ProfessionalAccessRepository.Add(newAccess);

                if (AddUsage(createdAccess, startTime, request, 0))
                {
                    return AccessGranted(createdAccess.ID);
                }
                _accessTypeUtil.LogAccessDenied(createdAccess.ID, request, 0, AccessTypeEnum.ProfessionalAccessType, UseCase.RequestAccessType);
                return AccessDenied(LicenseConstants.NoAvailableAccessType, createdAccess.ID);
            }
            catch (Exception ex)
            {
                // Exceptions from building or storing the access end up here. They go to both the
                // audit log and the core system log, and the method falls back to a denial with
                // Guid.Empty.
                _logMaster.AddAuditSecurityLogging(
                    _logManager,
                    GetType(),
                    _userContext,
                    SecurityClass.AccessControl,
                    string.Empty,
                    "0",
                    null,
                    "/qrs/requestaccesstype",
                    useCase: UseCase.RequestAccessType,
                    statusCode: 400,
                    message: "Exception occurred in TryPersistAccess()",
                    details: string.Format(CultureInfo.InvariantCulture, "Error occurred in method TryPersistAccess() for User: '{0}' for itemSessionId: '{1}', exception was: '{2}'", _userContext.CurrentRealUser().UserName(), request.SessionID?.ToHashedGuid(), ex.Message),
                    exception: null,
                    opidLogging: true,
                    logLevel: QSLogLevel.Error
                    );
                _systemLog.Error(Format.AsInvariant($"Error trying to persist {AccessTypeEnum.ProfessionalAccessType}"), ex);
            }

            return AccessDenied(LicenseConstants.NoAvailableAccessType, Guid.Empty);
        }

        /// <summary>
        /// Public overload without an expired-session count, so the log shows "n/a" for it.
        /// </summary>
        public bool AddUsage(LicenseProfessionalAccessType accessType, DateTime lastUsed, AccessTypeRequest request, int sessionCount)
        {
            return AddUsage(accessType, lastUsed, request, sessionCount, null);
        }

        /// <summary>
        /// Stores a new usage of accessType for the request's session and logs the grant, returning
        /// true on success. Exceptions from building, storing or logging are caught, logged and
        /// turned into false, so callers must check the result rather than expect a throw.
        /// </summary>
        private bool AddUsage(LicenseProfessionalAccessType accessType, DateTime lastUsed, AccessTypeRequest request, int sessionCount, int? expiredSessionCount)
        {
            try
            {
                // ModifiedDate and LatestActivity both start at lastUsed, and the usage is tied to
                // the local server node and the request's hostname.
                var newUsage = new LicenseProfessionalAccessUsage
                {
                    ProfessionalAccessType = accessType,
                    HostName = request.Hostname,
                    ModifiedDate = lastUsed,
                    ServerNodeConfigurationId = _accessTypeUtil.LocalServerNodeId,
                    SessionID = request.SessionID,
                    LatestActivity = lastUsed
                };
                newUsage.Identify();
                newUsage = ProfessionalAccessUsageRepository.Add(newUsage);

                // A null count becomes "n/a", which is what the public overload produces.
                var expiredSessionCountString = expiredSessionCount?.ToString(CultureInfo.InvariantCulture) ?? "n/a";

                // The logged count includes the new usage: a sessionCount of 2 is reported as
                // SessionCount 3.
                _logManager.LogLicenseData(GetType(), QSLogLevel.Info,
                    new LicenseLogData(accessType.ID, AccessTypeEnum.ProfessionalAccessType, LicenseLogData.OperationType.UsageGranted, _userContext.CurrentRealUser(), _userContext.ProxySession),
                    string.Format(CultureInfo.InvariantCulture, "UsageID: {0}, SessionID: {1}, SessionCount: {2}, ExpiredSessionCount: {3}, Hostname: '{4}'",
                    newUsage.ID, request.SessionID?.ToHashedGuid(), sessionCount + 1, expiredSessionCountString, request.Hostname));

                // If this logging throws, the catch below returns false even though the usage was
                // already added above.
                _logMaster.AddAuditSecurityLogging(
                    _logManager,
                    GetType(),
                    _userContext,
                    SecurityClass.AccessControl,
                    string.Empty,
                    "0",
                    null,
                    "/qrs/requestaccesstype",
                    useCase: UseCase.RequestAccessType,
                    statusCode: 0,
                    message: "Success",
                    details: Format.AsInvariant($"Professional access granted for User: '{_userContext.CurrentRealUser().UserName()}' with UsageID: '{newUsage.ID}', SessionID: '{request.SessionID?.ToHashedGuid()}', SessionCount: '{sessionCount + 1}', ExpiredSessionCount: '{expiredSessionCountString}', Hostname: '{request.Hostname}', OperationType: 'UsageGranted'"),
                    exception: null,
                    opidLogging: false,
                    logLevel: QSLogLevel.Error
                );

                return true;
            }
            catch (Exception ex)
            {
                _logMaster.AddAuditSecurityLogging(
                    _logManager,
                    GetType(),
                    _userContext,
                    SecurityClass.AccessControl,
                    string.Empty,
                    "0",
                    null,
                    "/qrs/requestaccesstype",
                    useCase: UseCase.RequestAccessType,
                    statusCode: 400,
                    message: "Exception occurred",
                    details: string.Format(CultureInfo.InvariantCulture, "Error occurred for User: '{0}' who request accessTypeId'{1}', in method AddUsage() exception was '{2}'", _userContext.CurrentRealUser().UserName(), accessType.ID, ex.Message),
                    exception: null,
                    opidLogging: true,
                    logLevel: QSLogLevel.Error
                );
            }

            return false;
        }


        /// <summary>
        /// Builds a granted result marked done, with its Duration taken from
        /// LicenseInfo.UsageSessionCleanupIso8601Duration.
        /// </summary>
        private static AccessTypeResultWrapper AccessGranted(Guid accessTypeId)
        {
            return new AccessTypeResultWrapper(true, new AccessTypeResult
                {
                    AccessGranted = true,
                    AccessType = AccessTypeEnum.ProfessionalAccessType,
                    AccessTypeResultCode = AccessTypeResultCodeEnum.Ok,
                    Duration = LicenseInfo.UsageSessionCleanupIso8601Duration
                },
            accessTypeId);
        }

        /// <summary>
        /// Wraps the given result with false as the first argument, so TryUseExistingAccessForUser
        /// keeps looking at further accesses instead of returning it at once.
        /// </summary>
        private static AccessTypeResultWrapper AccessDenied(AccessTypeResult result, Guid accessTypeId)
        {
            return new AccessTypeResultWrapper(false, result, accessTypeId);
        }

        /// <summary>
        /// Resolved once for the type through reflection; the constructor uses it to name the
        /// logger.
        /// </summary>
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
    }
}
