/*
 * Grants time-limited analyzer access by keeping usage records, each with a stop time and a list
 * of client sessions, in a lazily resolved repository. TryUseExistingAccessForUser first looks for
 * an unexpired usage that already holds the request's session and refreshes its activity times.
 * For a named user it otherwise attaches the session to an unexpired usage that is below
 * LicenseInfo.MaxParallelSessions, pruning this node's stale sessions once when none has room.
 * TryCreateAndUseAccess stores a brand-new usage with one session for a given duration. Both
 * methods return a wrapper holding the grant flag, the result and the usage ID, and they audit-log
 * grants and failures.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Logging;
using Repository.Core.Resource.Support;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Licensing.AccessTypes
{
    /// <summary>
    /// Keeps no per-request state; every call reads usages from the repository again, so the
    /// decisions rest on what was stored at the time of the read.
    /// </summary>
    internal class AnalyzerTimeAccessTypeHandler : IAnalyzerTimeAccessTypeHandler
    {
        private readonly IUserContext _userContext;
        private readonly ILogMaster _logMaster;
        private readonly Lazy<IModelRepository<LicenseAnalyzerTimeAccessUsage>> _lazyAnalyzerTimeAccessUsageRepository;
        private readonly IAccessTypeUtil _accessTypeUtil;
        private readonly IQSLogManager _logManager;
        private readonly IQSLog _systemLog;

        /// <summary>
        /// The repository is resolved only when this property is first read, not when the handler
        /// is constructed.
        /// </summary>
        private IModelRepository<LicenseAnalyzerTimeAccessUsage> AnalyzerTimeAccessUsageRepository => _lazyAnalyzerTimeAccessUsageRepository.Value;

        public AnalyzerTimeAccessTypeHandler(Lazy<IModelRepository<LicenseAnalyzerTimeAccessUsage>> lazyAnalyzerTimeAccessUsageRepository, IAccessTypeUtil accessTypeUtil, IUserContext userContext, ILogMaster logMaster, IQSLogManager logManager)
        {
            _userContext = userContext;
            _logMaster = logMaster;
            _lazyAnalyzerTimeAccessUsageRepository = lazyAnalyzerTimeAccessUsageRepository;
            _accessTypeUtil = accessTypeUtil;
            _logManager = logManager;
            // _declaringType is a static field, so it is already set before this constructor asks
            // for a logger with it.
            _systemLog = logManager.GetLogger(Facility.Repository, _declaringType);
        }

        /// <summary>
        /// Returns a grant when the session can be served by a usage that has not expired
        /// (UseStopTime later than now). Otherwise it returns a denial: NoAvailableAccessType by
        /// default, or MaxParallelSessionsExceeded when attaching a new session failed to persist.
        /// With promiseOnly set, a grant of "PT0M" is returned and nothing is written.
        /// </summary>
        public AccessTypeResultWrapper TryUseExistingAccessForUser(AccessTypeRequest item, Guid userId, bool promiseOnly)
        {
            // Default denial reason, used whenever no branch below grants access or changes the
            // reason.
            var result = LicenseConstants.NoAvailableAccessType;

            // An anonymous caller (Guid.Empty) has no user to match, so only usages without a user
            // that already contain this session ID qualify. FirstOrDefault can return null, so
            // that list may hold a single null entry. A named user gets all of their unexpired
            // usages, whatever their sessions.
            var analyzerTimeAccessUsages = userId == Guid.Empty
               ? new List<LicenseAnalyzerTimeAccessUsage>() { AnalyzerTimeAccessUsageRepository.GetAll(u => u.User == null && u.AnalyzerTimeAccessType != null && u.Sessions.Any(s => s.SessionID == item.SessionID) && u.UseStopTime > _accessTypeUtil.UtcNow).FirstOrDefault() }
               : AnalyzerTimeAccessUsageRepository.GetAll(u => u.User != null && u.User.ID == userId && u.UseStopTime > _accessTypeUtil.UtcNow).ToList();

            LicenseAnalyzerTimeAccessUsage analyzerTimeAccessUsage;

            if (userId == Guid.Empty)
            {
                analyzerTimeAccessUsage = analyzerTimeAccessUsages.FirstOrDefault();
            }
            else
            {
                // For a named user, only a usage that already carries this session ID and has an
                // access type counts as the existing access. Find gives null when none matches.
                analyzerTimeAccessUsage = analyzerTimeAccessUsages.Find(u => u.Sessions.Any(s => s.SessionID == item.SessionID) && u.AnalyzerTimeAccessType != null);
            }

            if (analyzerTimeAccessUsage != null)
            {
                // A promise only confirms that access exists; it does not touch the activity times
                // or the stored record.
                if (promiseOnly)
                {
                    return AccessGranted("PT0M", analyzerTimeAccessUsage.ID);
                }

                try
                {
                    // The fields are changed on the object that ToMutable returns, and that object
                    // is what gets passed to Update.
                    analyzerTimeAccessUsage = analyzerTimeAccessUsage.ToMutable();
                    analyzerTimeAccessUsage.LatestActivity = _accessTypeUtil.UtcNow;
                    analyzerTimeAccessUsage.ModifiedDate = DateTime.MaxValue;
                    // First cannot come up empty here, because both lookups above chose this usage
                    // for containing the request's session ID.
                    var changedSession = analyzerTimeAccessUsage.Sessions.First(s => s.SessionID == item.SessionID);
                    changedSession.LatestActivity = analyzerTimeAccessUsage.LatestActivity;
                    changedSession.ModifiedDate = DateTime.MaxValue;

                    AnalyzerTimeAccessUsageRepository.Update(analyzerTimeAccessUsage);

                    // The returned duration is worked out from the usage's stop time after the
                    // update, capped by CalculateRemainingDuration.
                    return AccessGranted(CalculateRemainingDuration(analyzerTimeAccessUsage), analyzerTimeAccessUsage.ID);
                }
                catch (Exception ex)
                {
                    // A failed refresh is logged and is not returned as an error. For a named
                    // user, control falls through to the new-session path below, and an anonymous
                    // caller ends in the default denial.
                    _logMaster.AddAuditSecurityLogging(
                        _logManager,
                        GetType(),
                        _userContext,
                        SecurityClass.RESTRequest,
                        string.Empty,
                        "0",
                        null,
                        "/qrs/requestaccesstype",
                        UseCase.LicenseControl,
                        400,
                        "Exception occurred in TryUseExistingAccessForUser()",
                        string.Format(CultureInfo.InvariantCulture, "Error occurred in method TryUseExistingAccessForUser() for User: '{0}' for itemSessionId: '{1}', exception was '{2}'", _userContext.CurrentRealUser().UserName(), item.SessionID?.ToHashedGuid(), ex.Message),
                        null,
                        true,
                        QSLogLevel.Warning);

                    _systemLog.Error(Format.AsInvariant($"Error trying to persist {typeof(LicenseAnalyzerTimeAccessType)}, existing session ID = {item.SessionID}"), ex);
                }
            }

            // Attaching a new session is reserved for named users who hold at least one unexpired
            // usage. Anonymous callers can only get access through TryCreateAndUseAccess.
            if (userId != Guid.Empty && analyzerTimeAccessUsages.Any())
            {
                // Picks the first usage that still has a free session slot. For example, with
                // MaxParallelSessions of 2, a usage that holds 2 sessions is skipped.
                analyzerTimeAccessUsage = analyzerTimeAccessUsages.FirstOrDefault(u => u.AnalyzerTimeAccessType != null && u.Sessions.Count < LicenseInfo.MaxParallelSessions);

                if (analyzerTimeAccessUsage == null)
                {
                    // Every usage is full. Sessions this node has left idle past the cleanup
                    // timeout are removed once, and the usages are then read again so the slot
                    // check sees the pruned session lists.
                    if (analyzerTimeAccessUsages.Any(u => u.AnalyzerTimeAccessType != null))
                    {
                        RemoveExpiredSessions(userId);
                        analyzerTimeAccessUsages = AnalyzerTimeAccessUsageRepository.GetAll(u => u.User != null && u.User.ID == userId && u.UseStopTime > _accessTypeUtil.UtcNow).ToList();

                        analyzerTimeAccessUsage = analyzerTimeAccessUsages.FirstOrDefault(u => u.AnalyzerTimeAccessType != null && u.Sessions.Count < LicenseInfo.MaxParallelSessions);
                    }
                }

                // Prevents the same session ID from being added twice to the usage that was
                // chosen.
                if (analyzerTimeAccessUsage != null && analyzerTimeAccessUsage.Sessions.All(s => s.SessionID != item.SessionID))
                {
                    if (promiseOnly)
                    {
                        return AccessGranted("PT0M", analyzerTimeAccessUsage.ID);
                    }

                    try
                    {
                        analyzerTimeAccessUsage = analyzerTimeAccessUsage.ToMutable();
                        analyzerTimeAccessUsage.LatestActivity = _accessTypeUtil.UtcNow;
                        analyzerTimeAccessUsage.ModifiedDate = DateTime.MaxValue;

                        // The new session is stamped with the same activity time as its usage and
                        // with the local server node. RemoveExpiredSessions relies on that node ID
                        // to prune only this node's sessions.
                        var session = new LicenseAnalyzerTimeAccessUsageSession
                        {
                            LatestActivity = analyzerTimeAccessUsage.LatestActivity,
                            SessionID = item.SessionID,
                            ServerNodeConfigurationId = _accessTypeUtil.LocalServerNodeId
                        };
                        session.Identify();

                        analyzerTimeAccessUsage.Sessions.Add(session);

                        // The instance returned by Update is kept, so the logs and the duration
                        // below describe the stored state.
                        analyzerTimeAccessUsage = AnalyzerTimeAccessUsageRepository.Update(analyzerTimeAccessUsage);

                        _logManager.LogLicenseData(GetType(), QSLogLevel.Information, new LicenseLogData(analyzerTimeAccessUsage.AnalyzerTimeAccessType.ID, AccessTypeEnum.AnalyzerTimeAccessType,
                            LicenseLogData.OperationType.UsageGranted, _userContext.CurrentRealUser(), _userContext.ProxySession),
                            Format.AsInvariant($"Accessname: \"{analyzerTimeAccessUsage.AnalyzerTimeAccessType.Name}\", UsageID: {analyzerTimeAccessUsage.ID}, SessionID: {item.SessionID?.ToHashedGuid()}, SessionCount: {analyzerTimeAccessUsage.Sessions.Count}, Hostname: \"{item.Hostname}\""),
                            null);

                        _logMaster.AddAuditSecurityLogging(
                            _logManager,
                            GetType(),
                            _userContext,
                            SecurityClass.RESTRequest,
                            string.Empty,
                            "0",
                            null,
                            "/qrs/requestaccesstype",
                            UseCase.LicenseControl,
                            0,
                            "Success",
                            string.Format(CultureInfo.InvariantCulture, "AnalyzerTime access granted, User: '{0}', Accessname: '{1}', UsageID: '{2}', SessionID: '{3}', SessionCount: '{4}', Hostname: '{5}', OperationType: '{6}'",
                                _userContext.CurrentRealUser().UserName(), analyzerTimeAccessUsage.AnalyzerTimeAccessType.Name, analyzerTimeAccessUsage.ID, item.SessionID?.ToHashedGuid(), analyzerTimeAccessUsage.Sessions.Count, item.Hostname, LicenseLogData.OperationType.UsageGranted),
                            null,
                            false,
                            QSLogLevel.Warning);

                        return AccessGranted(CalculateRemainingDuration(analyzerTimeAccessUsage), analyzerTimeAccessUsage.ID);
                    }
                    catch (System.Exception ex)
                    {
                        _logMaster.AddAuditSecurityLogging(
                            _logManager,
                            GetType(),
                            _userContext,
                            SecurityClass.RESTRequest,
                            string.Empty,
                            "0",
                            null,
                            "/qrs/requestaccesstype",
                            UseCase.LicenseControl,
                            400,
                            "Exception occurred in RequestAccessTypeInternal()",
                            string.Format(CultureInfo.InvariantCulture, "Error occurred in method TryUseExistingAccessForUser() for User: '{0}' for itemSessionId: '{1}', exception was '{2}'", _userContext.CurrentRealUser().UserName(), item.SessionID?.ToHashedGuid(), ex.Message),
                            null,
                            true,
                            QSLogLevel.Warning);
                        _systemLog.Error(Format.AsInvariant($"Error trying to persist AnalyzerTime access, new session."), ex);
                    }

                    // This line is reached only when the try block above threw, because a
                    // successful attach returns from inside it. The denial then reports
                    // MaxParallelSessionsExceeded.
                    result = LicenseConstants.MaxParallelSessionsExceeded;
                }
            }

            // The usage ID in the denial is whichever usage was last chosen above, or Guid.Empty
            // when none was.
            return AccessDenied(result, analyzerTimeAccessUsage?.ID ?? Guid.Empty);
        }

        /// <summary>
        /// Always creates a new usage with the request's session as its only entry. No check here
        /// looks for existing usages or parallel sessions, so callers decide when this method
        /// applies. Any exception is logged as a denial and NoAvailableAccessType is returned.
        /// </summary>
        public AccessTypeResultWrapper TryCreateAndUseAccess(AccessTypeRequest item, Guid userId, TimeSpan duration, LicenseAnalyzerTimeAccessType accessType)
        {
            try
            {
                var now = _accessTypeUtil.UtcNow;
                // The stop time is the current UTC time plus the requested duration. For example,
                // a duration of 30 minutes gives a usage that expires 30 minutes after creation.
                var stopTime = _accessTypeUtil.UtcNow + duration;
                var session = new LicenseAnalyzerTimeAccessUsageSession
                {
                    LatestActivity = now,
                    SessionID = item.SessionID,
                    ServerNodeConfigurationId = _accessTypeUtil.LocalServerNodeId
                };
                session.Identify();

                // An anonymous request (Guid.Empty) creates a usage with no user. Later lookups
                // match such a usage only by its session ID.
                var analyzerTimeAccessUsages = new LicenseAnalyzerTimeAccessUsage
                {
                    User = userId == Guid.Empty ? null : _userContext.CurrentRealUser(),
                    AnalyzerTimeAccessType = accessType,
                    HostName = item.Hostname,
                    LatestActivity = now,
                    UseStartTime = now,
                    UseStopTime = stopTime,
                    ServerNodeConfigurationId = _accessTypeUtil.LocalServerNodeId,
                    Sessions = new List<LicenseAnalyzerTimeAccessUsageSession> { session }
                };
                analyzerTimeAccessUsages.Identify();

                // The record returned by Add replaces the local one, so the logged ID and the
                // duration come from what was stored.
                analyzerTimeAccessUsages = AnalyzerTimeAccessUsageRepository.Add(analyzerTimeAccessUsages);

                _logManager.LogLicenseData(GetType(), QSLogLevel.Information, new LicenseLogData(analyzerTimeAccessUsages.AnalyzerTimeAccessType.ID, AccessTypeEnum.AnalyzerTimeAccessType,
                    LicenseLogData.OperationType.UsageGranted, _userContext.CurrentRealUser(), _userContext.ProxySession),
                    Format.AsInvariant($"Accessname: \"{accessType.Name}\", UsageID: {analyzerTimeAccessUsages.ID}, SessionID: {item.SessionID?.ToHashedGuid()}, SessionCount: {analyzerTimeAccessUsages.Sessions.Count}, Hostname: \"{item.Hostname}\", Duration: '{duration.TotalSeconds}' (seconds)"),
                    null);

                _logMaster.AddAuditSecurityLogging(
                    _logManager,
                    GetType(),
                    _userContext,
                    SecurityClass.RESTRequest,
                    string.Empty,
                    "0",
                    null,
                    "/qrs/requestaccesstype",
                    UseCase.LicenseControl,
                    0,
                    "Success",
                    string.Format(CultureInfo.InvariantCulture, "AnalyzerTime access granted for , User: '{0}', with Accessname: '{1}', UsageID: '{2}', SessionID: '{3}', SessionCount: '{4}', Hostname: '{5}', OperationType: '{6}', Duration: '{7}' (seconds)",
                        _userContext.CurrentRealUser().UserName(), accessType.Name, analyzerTimeAccessUsages.ID, item.SessionID?.ToHashedGuid(), analyzerTimeAccessUsages.Sessions.Count, item.Hostname, LicenseLogData.OperationType.UsageGranted, duration.TotalSeconds),
                    null,
                    false,
                    QSLogLevel.Warning);

                // Even for a long stop time, the duration reported to the client is capped at the
                // session cleanup timeout.
                return AccessGranted(CalculateRemainingDuration(analyzerTimeAccessUsages), analyzerTimeAccessUsages.ID);
            }
            catch (Exception ex)
            {
                // The access type ID is logged as Guid.Empty because the failure may have happened
                // before any usage existed.
                _logManager.LogLicenseData(
                    GetType(),
                    QSLogLevel.Warning,
                    new LicenseLogData(Guid.Empty, AccessTypeEnum.AnalyzerTimeAccessType, LicenseLogData.OperationType.UsageDenied, _userContext.CurrentRealUser(), _userContext.ProxySession),
                    RequestAccessTypeResourceUtil.GetExceptionMessages(ex),
                    ex);

                _logMaster.AddAuditSecurityLogging(
                    _logManager,
                    GetType(),
                    _userContext,
                    SecurityClass.RESTRequest,
                    string.Empty,
                    "0",
                    null,
                    "/qrs/requestaccesstype",
                    UseCase.LicenseControl,
                    403,
                    "Access denied",
                    RequestAccessTypeResourceUtil.GetExceptionMessages(ex),
                    null,
                    true,
                    QSLogLevel.Warning);
            }


            return AccessDenied(LicenseConstants.NoAvailableAccessType, Guid.Empty);
        }

        /// <summary>
        /// Builds a successful result, with the ISO 8601 style duration string given by the caller,
        /// and wraps it with the usage ID.
        /// </summary>
        private static AccessTypeResultWrapper AccessGranted(string duration, Guid usageId)
        {
            return new AccessTypeResultWrapper(true,
                new AccessTypeResult
                {
                    AccessGranted = true,
                    AccessType = AccessTypeEnum.AnalyzerTimeAccessType,
                    AccessTypeResultCode = AccessTypeResultCodeEnum.Success,
                    Duration = duration
                }, usageId);
        }

        /// <summary>
        /// Passes the chosen denial result through unchanged, along with the usage ID it concerns
        /// (or Guid.Empty).
        /// </summary>
        private static AccessTypeResultWrapper AccessDenied(AccessTypeResult result, Guid usageId)
        {
            return new AccessTypeResultWrapper(false, result, usageId);
        }

        /// <summary>
        /// Reports how long the client may go before it has to check in again: the time left before
        /// UseStopTime, limited to LicenseInfo.UsageSessionCleanupTimeout.
        /// </summary>
        private string CalculateRemainingDuration(LicenseAnalyzerTimeAccessUsage usage)
        {
            var remainingDuration = usage.UseStopTime - _accessTypeUtil.UtcNow;

            if (remainingDuration > LicenseInfo.UsageSessionCleanupTimeout)
            {
                remainingDuration = LicenseInfo.UsageSessionCleanupTimeout;
            }

            // Only the minutes and seconds components of the TimeSpan are printed. For example, 3
            // minutes 20 seconds remaining gives "PT3M20S".
            return Format.AsInvariant($"PT{remainingDuration.Minutes}M{remainingDuration.Seconds}S");
        }

        /// <summary>
        /// Removes sessions of this user's usages that were handled by the local server node and
        /// have had no activity within the cleanup timeout. It then logs and audits each removal.
        /// </summary>
        private void RemoveExpiredSessions(Guid userId)
        {
            // A session counts as expired when its LatestActivity is older than this cutoff. For
            // example, with a 5-minute timeout and a current time of 12:10, anything last active
            // before 12:05 is expired.
            var sessionTimeout = _accessTypeUtil.UtcNow - LicenseInfo.UsageSessionCleanupTimeout;
            var expiredSessions = new List<LicenseAnalyzerTimeAccessUsageSession>();
            // Unlike the lookups in TryUseExistingAccessForUser, this query has no UseStopTime
            // filter, so sessions of usages that have already expired are pruned too.
            var analyzerTimeAccessUsages = AnalyzerTimeAccessUsageRepository.GetAll(u => u.User != null && u.User.ID == userId).ToList();

            // Sessions held by other server nodes are left alone, along with sessions that have no
            // back-reference to a usage. The back-reference is what the grouping below relies on.
            analyzerTimeAccessUsages.ForEach(u => expiredSessions.AddRange(u.Sessions.Where(s => s.LicenseAnalyzerTimeAccessUsage != null && s.ServerNodeConfigurationId == _accessTypeUtil.LocalServerNodeId && s.LatestActivity < sessionTimeout)));

            // Returns early so that nothing is written when there is no stale session.
            if (expiredSessions.Count == 0)
            {
                return;
            }

            // Groups the stale sessions by the ID of their usage, so that each usage is changed
            // once, however many of its sessions expired.
            var expiredUsageSessions = expiredSessions.GroupBy(session => session.LicenseAnalyzerTimeAccessUsage.ID).ToDictionary(sessions => sessions.Key, sessions => sessions.ToList());
            var updatedUsages = new List<LicenseAnalyzerTimeAccessUsage>();
            foreach (var expiredUsageSessionsPair in expiredUsageSessions)
            {
                // Sessions are removed from a mutable form of the usage, and the loaded list is
                // left as it was for the logging loop below.
                var usage = analyzerTimeAccessUsages.First(x => x.ID == expiredUsageSessionsPair.Key).ToMutable();
                expiredUsageSessionsPair.Value.ForEach(s => usage.Sessions.Remove(s));
                updatedUsages.Add(usage);
            }

            try
            {
                // All changed usages are written in a single call. A ConflictException from this
                // call or from the logging below ends the method without an error, and any
                // remaining log entries are skipped.
                AnalyzerTimeAccessUsageRepository.UpdateMany(updatedUsages);

                foreach (var expiredUsageSessionsPair in expiredUsageSessions)
                {
                    var analyzerTimeAccessUsage = analyzerTimeAccessUsages.First(x => x.ID == expiredUsageSessionsPair.Key);
                    foreach (var expiredLicenseAnalyzerTimeAccessUsageSession in expiredUsageSessionsPair.Value)
                    {
                        _logManager.LogLicenseData(
                            GetType(),
                            QSLogLevel.Information,
                            new LicenseLogData(analyzerTimeAccessUsage.AnalyzerTimeAccessType?.ID ?? Guid.Empty, AccessTypeEnum.AnalyzerTimeAccessType, LicenseLogData.OperationType.Timedout, analyzerTimeAccessUsage.User, null),
                            string.Format(CultureInfo.InvariantCulture, "UsageID: {0}, SessionID: {1}", analyzerTimeAccessUsage.ID, expiredLicenseAnalyzerTimeAccessUsageSession.SessionID?.ToHashedGuid()),
                            null);

                        // Usages without a user get an audit entry that carries no user ID or
                        // name.
                        if (analyzerTimeAccessUsage.User != null)
                        {
                            _logMaster.AddAuditSecurityLogging(
                                _logManager,
                                GetType(),
                                _userContext,
                                SecurityClass.RESTRequest,
                                string.Empty,
                                analyzerTimeAccessUsage.User.ID.ToString(),
                                analyzerTimeAccessUsage.User.UserName(),
                                "/qrs/requestaccesstype",
                                UseCase.LicenseControl,
                                0,
                                "Success",
                                string.Format(CultureInfo.InvariantCulture, "AnalyzerTime access usage, Session removed for User: '{0}', UsageID: '{1}', SessionID: '{2}' OperationType: '{3}'",
                                    analyzerTimeAccessUsage.User.UserName(), analyzerTimeAccessUsage.ID, expiredLicenseAnalyzerTimeAccessUsageSession.SessionID?.ToHashedGuid(), LicenseLogData.OperationType.Timedout),
                                null,
                                false,
                                QSLogLevel.Warning);
                        }
                        else
                        {
                            _logMaster.AddAuditSecurityLogging(
                                _logManager,
                                GetType(),
                                _userContext,
                                SecurityClass.RESTRequest,
                                string.Empty,
                                string.Empty,
                                null,
                                "/qrs/requestaccesstype",
                                UseCase.LicenseControl,
                                0,
                                "Success",
                                string.Format(CultureInfo.InvariantCulture, "UsageID: '{0}', SessionID: '{1}'", analyzerTimeAccessUsage.ID, expiredLicenseAnalyzerTimeAccessUsageSession.SessionID?.ToHashedGuid()),
                                null,
                                false,
                                QSLogLevel.Warning);
                        }
                    }
                }
            }
            catch (ConflictException) { }
        }

        /// <summary>
        /// Evaluated in the static field initializer, where the current method is the static
        /// constructor, so this is the handler class itself.
        /// </summary>
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
    }
}
