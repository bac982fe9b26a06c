/*
 * Grants a user-based license by tying a session to a user's access type through a usage record,
 * creating the access type when asked. TryUseExistingAccessForUser loads the user's
 * non-quarantined access types and feeds each to TryUseExistingAccess. That method refreshes a
 * usage already held by the request's session, or adds one when the distinct active sessions are
 * below MaxParallelSessions. TryCreateAndUseAccess makes a fresh access type and its first usage.
 * Both paths go through AddUsage, which stores the usage, writes license and audit logs, and
 * reports failure as false instead of throwing.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

using Repository.Core.Exceptions;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Support;
using Repository.Core.Security.UserManagement;

using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Logging;
using Garvovex.Sense.ExtendedFramework.Extensions;

namespace Repository.Core.Licensing.AccessTypes
{
    /// <summary>
    /// Handles use and addition of UserAccessType
    /// not thread safe
    /// </summary>
    internal class UserAccessTypeHandler : IUserAccessTypeHandler
    {

        #region Fields and Services

        /// <summary>
        /// Resolved once by reflection and used only to name the system logger.
        /// </summary>
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;

        /// <summary>
        /// The repositories are wrapped in Lazy and resolved through the properties below on first
        /// use, not at construction.
        /// </summary>
        private readonly Lazy<IModelRepository<LicenseUserAccessType>> _lazyUserAccessRepository;
        private readonly Lazy<IModelRepository<LicenseUserAccessUsage>> _lazyUserAccessUsageRepository;

        private readonly IQSLogManager _logManager;
        private readonly IQSLog _systemLog;

        private readonly IUserContext _userContext;
        private readonly ITransactionUtility _transactionUtility;

        private readonly ILogMaster _logMaster;
        private readonly IAccessTypeUtil _accessTypeUtil;
        #endregion

        public UserAccessTypeHandler(
            Lazy<IModelRepository<LicenseUserAccessType>> lazyUserAccessRepository,
            Lazy<IModelRepository<LicenseUserAccessUsage>> lazyUserAccessUsageRepository,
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

            _lazyUserAccessRepository = lazyUserAccessRepository;
            _lazyUserAccessUsageRepository = lazyUserAccessUsageRepository;

            _logManager = logManager;
            _systemLog = logManager.GetLogger(Facility.Repository, _declaringType);
        }

        #region Properties

        private IModelRepository<LicenseUserAccessType> UserAccessRepository { get { return _lazyUserAccessRepository.Value; } }
        private IModelRepository<LicenseUserAccessUsage> UserAccessUsageRepository { get { return _lazyUserAccessUsageRepository.Value; } }

        #endregion Properties

        /// <summary>
        /// This logic try to find UserAccessType using AccessTypeRequest
        /// TryUseExistingAccess entry point
        /// Check existing UserAccessType is available for given user and request
        /// </summary>
        /// <param name="request"></param>
        public AccessTypeResultWrapper TryUseExistingAccessForUser(AccessTypeRequest request, Guid userId)
        {
            // Default when the user has no access types or none of them settles the request; it
            // carries no access type ID.
            var result = AccessDenied(LicenseConstants.NoAvailableAccessType, Guid.Empty);

            // Access types without a user and quarantined ones are filtered out in the query
            // itself.
            var existingAccessTypes = UserAccessRepository.GetAll(u => u.User != null && u.User.ID == userId && !u.Quarantined);

            foreach(var accessType in existingAccessTypes)
            {
                // Each access type may itself add a usage, so the loop stops at the first one
                // whose result reports ProcessingDone.
                var usageResult = TryUseExistingAccess(accessType, request);
                if (usageResult.ProcessingDone)
                {
                    // "usage" exsts or limits reached one way or another => done
                    return usageResult;
                }

                // record Disabled as we might need it later
                result = _accessTypeUtil.ChooseMostSpecificResult(result, usageResult);
            }

            return result;
        }


        /// <summary>
        /// This logic try to find UserAccessType using AccessTypeRequest
        /// TryUseExistingAccess entry point
        /// 
        ///  1. Check an existing UserAccessType is available for given user and access type has active usage
        ///  2. Check an existing UserAccessType for given user has expired usage
        ///  3. Check an existing UserAccessType for given user without any usage
        /// </summary>
        /// <param name="request"></param>
        public AccessTypeResultWrapper TryUseExistingAccess(LicenseUserAccessType accessType, AccessTypeRequest request)
        {
            // Materialized once so the session lookup and both session counts below work on the
            // same snapshot of usages.
            var usages = UserAccessUsageRepository.GetAll(u => u.UserAccessType != null && u.UserAccessType.ID == accessType.ID).ToList();

            // A usage is reused only when its SessionID equals the request's; otherwise a new
            // usage may be added further down.
            var usage = usages.Find(u => u.SessionID == request.SessionID);
            if (usage != null)
            {
                // One timestamp is written to both the usage and its access type, and both updates
                // share one transaction so they stay in step.
                usage.LatestActivity = _accessTypeUtil.UtcNow;
                accessType.LastUsed = usage.LatestActivity;
                try
                {
                    _transactionUtility.RunInTransaction(() =>
                    {
                        UserAccessUsageRepository.Update(usage);
                        UserAccessRepository.Update(accessType);
                    });
                    return AccessGranted(accessType.ID);
                }
                catch (ConflictException ex)
                {
                    // Usage for this session already exists: continue and grant access
                    _logMaster.AddAuditSecurityLogging(_logManager, this.GetType(), _userContext, SecurityClass.Authorization, string.Empty, "0",
                    null, "/qrs/requestaccesstype", UseCase.UserBasedLicenseAndUsageManagement, 400,
                    "Exception occurred in TryUseExistingAccess()", string.Format(CultureInfo.InvariantCulture, "Error occurred in method TryUseExistingAccess() for User: '{0}' for userAccessId'{1}' and requestSessionId: '{2}', exception was: '{3}'", this._userContext.CurrentRealUser().UserName(), accessType.ID, request.SessionID?.ToHashedGuid(), ex.Message), null, true, QSLogLevel.Debug);

                    return AccessGranted(accessType.ID);

                }
                catch
                {

                }
            }

            // Usage was not found -> check if possible to add more usages
            var sessionCleanupTimeout = _accessTypeUtil.UtcNow - LicenseInfo.UsageSessionCleanupTimeout;
            var safeUsages = usages;
            // Counts distinct sessions, not rows, split at the cutoff of now minus
            // UsageSessionCleanupTimeout. With a 30 minute timeout, a usage last active 10 minutes
            // ago is active and one from 40 minutes ago is expired; two active rows for one
            // session count once.
            var sessionCount = safeUsages.Where(u => u.LatestActivity >= sessionCleanupTimeout).Select(u => u.SessionID).Distinct().Count();
            // A session with both recent and old rows is counted in both totals. The expired count
            // is used only in the granted log entry.
            var expiredSessionCount = safeUsages.Where(u => u.LatestActivity < sessionCleanupTimeout).Select(u => u.SessionID).Distinct().Count();

            // Strict comparison: with a limit of 3, two active sessions still allow a new usage,
            // while three lead to the denial below.
            if (sessionCount < LicenseInfo.MaxParallelSessions)
            {
                var success = false;
                // Captured before the transaction so the access type's LastUsed and the new
                // usage's LatestActivity and ModifiedDate get the same value.
                var startTime = _accessTypeUtil.UtcNow;
                try
                {
                    success = false;
                    _transactionUtility.RunInTransaction(() =>
                    {
                        accessType.LastUsed = startTime;
                        // Reassigns the captured variable to what the repository returns, so the
                        // later AccessGranted reads the ID from that object.
                        accessType = UserAccessRepository.Update(accessType);

                        // AddUsage catches its own errors and returns false, so a failed add
                        // leaves success false without throwing out of the transaction.
                        success = AddUsage(accessType, startTime, request, sessionCount, expiredSessionCount);
                    });
                    if (success)
                    {
                        return AccessGranted(accessType.ID);
                    }
                }
                catch (ConflictException)
                {
                    try
                    {
                        // After a conflict the access type is reloaded and the usage is added with
                        // its stored LastUsed, outside any transaction.
                        var currentAccessType = UserAccessRepository.Get(accessType.ID);

                        // The session counts from before the conflict are passed on; AddUsage uses
                        // them only for logging.
                        if (AddUsage(currentAccessType, currentAccessType.LastUsed, request, sessionCount, expiredSessionCount))
                        {
                            return AccessGranted(accessType.ID);
                        }
                    }
                    catch (Exception ex)
                    {
                        _logMaster.AddAuditSecurityLogging(_logManager, this.GetType(), _userContext, SecurityClass.Authorization, string.Empty, "0",
                        null, "/qrs/requestaccesstype", UseCase.UserBasedLicenseAndUsageManagement, 400,
                        "Exception occurred in TryUseExistingAccess()", string.Format(CultureInfo.InvariantCulture, "Error occurred in method TryUseExistingAccess() for User: '{0}' for accessTypeId'{1}' and requestSessionId: '{2}', exception was: '{3}'", this._userContext.CurrentRealUser().UserName(), accessType.ID, request.SessionID?.ToHashedGuid(), ex.Message));
                    }
                }
                catch (Exception ex)
                {
                    _logMaster.AddAuditSecurityLogging(_logManager, this.GetType(), _userContext, SecurityClass.Authorization, string.Empty, "0",
                    null, "/qrs/requestaccesstype", UseCase.UserBasedLicenseAndUsageManagement, 400,
                    "Exception occurred in TryUseExistingAccess()", string.Format(CultureInfo.InvariantCulture, "Error occurred in method TryUseExistingAccess() for User: '{0}' for accessTypeId'{1}' and requestSessionId: '{2}', exception was: '{3}'", this._userContext.CurrentRealUser().UserName(), accessType.ID, request.SessionID?.ToHashedGuid(), ex.Message));
                }
            }

            // Reached when the active session limit is met, and also when an attempt below the
            // limit did not return a grant; both cases report MaxParallelSessionsExceeded with
            // this access type's ID.
            _accessTypeUtil.LogAccessDenied(accessType.ID, request, sessionCount, AccessTypeEnum.User_access, UseCase.UserBasedLicenseAndUsageManagement);

            return new AccessTypeResultWrapper(false, LicenseConstants.MaxParallelSessionsExceeded, accessType.ID);
        }

        /// <summary>
        /// This logic try create UserAccessType and add access usage using AccessTypeRequest
        /// TryCreateAndUseAccess entry point
        ///
        /// Check possibility to create new UserAccessType and add access usage
        ///
        /// </summary>
        /// <param name="request"></param>
        /// <param name="user"></param>
        public AccessTypeResultWrapper TryCreateAndUseAccess(AccessTypeRequest request, User user)
        {
            try
            {
                // The same start time is used for the access type's LastUsed and the first usage.
                var startTime = _accessTypeUtil.UtcNow;
                var accessType = new LicenseUserAccessType()
                {
                    User = user,
                    LastUsed = startTime
                };
                accessType.Identify();

                // The access type is stored before and apart from the usage, so it stays even if
                // AddUsage then fails.
                accessType = UserAccessRepository.Add(accessType);

                // A new access type has no sessions yet, so the count is 0 and the log shows
                // SessionCount 1 with an expired count of n/a.
                if (AddUsage(accessType, startTime, request, 0))
                {
                    return AccessGranted(accessType.ID);
                }

                _accessTypeUtil.LogAccessDenied(accessType.ID, request, 0, AccessTypeEnum.User_access, UseCase.UserBasedLicenseAndUsageManagement);

                // Unlike the exception path, this denial carries the ID of the access type just
                // created.
                return AccessDenied(LicenseConstants.NoAvailableAccessType, accessType.ID);
            }
            catch (Exception ex)
            {
                _logMaster.AddAuditSecurityLogging(_logManager, this.GetType(), _userContext, SecurityClass.Authorization, string.Empty, "0",
                null, "/qrs/requestaccesstype", UseCase.UserBasedLicenseAndUsageManagement, 400,
                "Exception occurred in TryPersistAccess()", string.Format(CultureInfo.InvariantCulture, "Error occurred in method TryPersistAccess() for User: '{0}' for itemSessionId: '{1}', exception was: '{2}'", this._userContext.CurrentRealUser().UserName(), request.SessionID?.ToHashedGuid(), ex.Message));

                // Any failure in creating or storing is reported to both the audit log and the
                // system log, then ends in the denial with an empty ID.
                _systemLog.Error(Format.AsInvariant($"Error trying to persist {AccessTypeEnum.User_access}"), ex);
            }

            return AccessDenied(LicenseConstants.NoAvailableAccessType, Guid.Empty);
        }

        /// <summary>
        /// Adding usage (needed by web page and the bearer token)
        /// </summary>
        public bool AddUsage(LicenseUserAccessType accessType, DateTime lastUsed, AccessTypeRequest request, int sessionCount)
        {
            // Public entry with no expired session count, which is logged as n/a.
            return AddUsage(accessType, lastUsed, request, sessionCount, null);
        }


        /// <summary>
        /// Builds a usage from the request's host name and session ID, this server node's ID and
        /// the given timestamp, stores it and logs the grant. It returns true only after the store
        /// and both log calls succeed.
        /// </summary>
        private bool AddUsage(LicenseUserAccessType accessType, DateTime lastUsed, AccessTypeRequest request, int sessionCount, int? expiredSessionCount)
        {
            try
            {
                var usage = new LicenseUserAccessUsage()
                {
                    UserAccessType = accessType,
                    HostName = request.Hostname,
                    LatestActivity = lastUsed,
                    ModifiedDate = lastUsed,
                    ServerNodeConfigurationId = _accessTypeUtil.LocalServerNodeId,
                    SessionID = request.SessionID
                };

                usage.Identify();

                usage = UserAccessUsageRepository.Add(usage);

                // Null becomes the literal n/a so both log messages read the same whether or not
                // an expired count was given.
                var expiredSessionCountAsString = expiredSessionCount?.ToString(CultureInfo.InvariantCulture) ?? "n/a";
                var licenseAccessUsageLogData = new LicenseLogData(accessType.ID, AccessTypeEnum.User_access, LicenseLogData.OperationType.UsageGranted, _userContext.CurrentRealUser(), _userContext.ProxySession);

                // SessionCount is logged as sessionCount + 1 to include the usage just added: two
                // active sessions before show as 3. Session IDs are hashed before logging.
                _logManager.LogLicenseData(GetType(), QSLogLevel.Info, licenseAccessUsageLogData, string.Format(CultureInfo.InvariantCulture, "UsageID: {0}, SessionID: {1}, SessionCount: {2}, ExpiredSessionCount: {3}, Hostname: '{4}'", usage.ID, request.SessionID?.ToHashedGuid(), sessionCount + 1, expiredSessionCountAsString, request.Hostname));

                _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.Authorization, string.Empty, "0", null,
                    "/qrs/requestaccesstype", UseCase.UserBasedLicenseAndUsageManagement, 0, "Success",
                    Format.AsInvariant($"User access granted for User: '{this._userContext.CurrentRealUser().UserName()}' with UsageID: '{usage.ID}', SessionID: '{request.SessionID?.ToHashedGuid()}', SessionCount: '{sessionCount + 1}', ExpiredSessionCount: '{expiredSessionCountAsString}', Hostname: '{request.Hostname}', OperationType: 'UsageGranted'"), null, false);


                return true;
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed; callers see only the false return and decide
                // the denial themselves.
                _logMaster.AddAuditSecurityLogging(_logManager, this.GetType(), this._userContext, SecurityClass.Authorization, string.Empty, "0", null,
                    "/qrs/requestaccesstype", UseCase.UserBasedLicenseAndUsageManagement, 400,
                    "Exception occurred", string.Format(CultureInfo.InvariantCulture, "Error occurred for User: '{0}' who request accessTypeId'{1}', in method AddUsage() exception was '{2}'", this._userContext.CurrentRealUser().UserName(), accessType.ID, ex.Message));
            }
            return false;
        }


        /// <summary>
        /// Every grant is a User_access result with the AccessGranted code and a Duration taken
        /// from the usage cleanup setting, wrapped with true and the access type ID.
        /// </summary>
        private static AccessTypeResultWrapper AccessGranted(Guid accessTypeId)
        {
            return new AccessTypeResultWrapper(true, new AccessTypeResult()
            {
                AccessGranted = true,
                AccessType = AccessTypeEnum.User_access,
                AccessTypeResultCode = AccessTypeResultCodeEnum.AccessGranted,
                Duration = LicenseInfo.UsageSessionCleanupIso8601Duration,
            }, accessTypeId);
        }

        /// <summary>
        /// Wraps the given result with false and the access type ID, which may be Guid.Empty when
        /// no access type applies.
        /// </summary>
        private static AccessTypeResultWrapper AccessDenied(AccessTypeResult result, Guid accessTypeId)
        {
            return new AccessTypeResultWrapper(false, result, accessTypeId);

        }
    }

}
