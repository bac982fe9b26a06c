/*
 * Grants or refuses login-type license access for a request's session, reading and writing login
 * access usages through a repository that is resolved lazily on first use.
 * TryUseExistingAccessForUser first looks for a usage that already holds the session and refreshes
 * its activity. Failing that, it attaches the session to one of the user's active usages with a
 * free slot. When every usage is full, RemoveExpiredSessions prunes this node's stale sessions and
 * the lookup is retried once. TryCreateAndUseAccess instead stores a brand-new usage with one
 * session. Every grant reports a duration from CalculateRemainingDuration, and persistence
 * failures are logged and audited before ending in a denial.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Logging;
using Repository.Core.Resource.Support;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using System.Net;
using UserContext = Repository.Core.Security.UserManagement.IUserContext;

namespace Repository.Core.Licensing.AccessTypes
{
  internal class LoginAccessTypeHandler : ILoginAccessTypeHandler
  {
    /// <summary>
    /// Captured once per type and used only to name the System-facility logger created in the
    /// constructor.
    /// </summary>
    private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
    private readonly UserContext _userContext;
    private readonly ILogMaster _logMaster;
    /// <summary>
    /// Wrapped in Lazy so the repository is not resolved until the LoginAccessUsageRepository
    /// property is first read.
    /// </summary>
    private readonly Lazy<IModelRepository<LicenseLoginAccessUsage>> _lazyLoginAccessUsageRepository;
    private readonly IQSLogManager _logManager;
    private readonly IQSLog _systemLog;
    private readonly IAccessTypeUtil _accessTypeUtil;

    #region public methods

    public LoginAccessTypeHandler(Lazy<IModelRepository<LicenseLoginAccessUsage>> lazyLoginAccessUsageRepository, IAccessTypeUtil accessTypeUtil, UserContext userContext, ILogMaster logMaster, IQSLogManager logManager)
    {
      _userContext = userContext;
      _logMaster = logMaster;
      _lazyLoginAccessUsageRepository = lazyLoginAccessUsageRepository;
      _accessTypeUtil = accessTypeUtil;
      _logManager = logManager;
      _systemLog = logManager.GetLogger(Facility.System, _declaringType);
    }

    /// <summary>
    /// Every repository call in this class goes through this property; the first read creates the
    /// repository, and later reads reuse it.
    /// </summary>
    IModelRepository<LicenseLoginAccessUsage> LoginAccessUsageRepository => _lazyLoginAccessUsageRepository.Value;

    #region Provide access types
    /// <summary>
    /// Tries to use an existing access usage.
    /// </summary>
    /// <param name="item">Access type request item.</param>
    /// <param name="userId">User id</param>
    /// <param name="promiseOnly">If only the current access usage state should be returned without regard to the renewal/promise </param>
    /// <returns>The granted access, or the reason the access was denied.</returns>
    public AccessTypeResultWrapper TryUseExistingAccessForUser(AccessTypeRequest item, Guid userId, bool promiseOnly)
    {
      // Default denial reason, kept when the user ID is empty or the user has no active usages,
      // because the second phase below is then skipped.
      AccessTypeResult result = LicenseConstants.NoAvailableAccessType;
      List<LicenseLoginAccessUsage> usages;
      LicenseLoginAccessUsage usage;
      // For an empty user ID, usages stays empty, so the slot-finding phase is skipped and only an
      // anonymous usage already holding this session can be reused. That lookup has no UseStopTime
      // filter.
      if (userId == Guid.Empty)
      { // allow Inspector to use anonymous user usages which will otherwise not be eligible.
        usages = new List<LicenseLoginAccessUsage>();
        usage = LoginAccessUsageRepository.GetAll(u => u.User == null && u.LoginAccessType != null && u.Sessions.Any(s => s.SessionID == item.SessionID)).FirstOrDefault();
      }
      else
      {
        // Only usages whose stop time is still in the future count as active for a known user.
        usages = LoginAccessUsageRepository.GetAll(u => u.User != null && u.User.ID == userId && u.UseStopTime > _accessTypeUtil.UtcNow).ToList(); // w/o time sliding entities might seem stale, e.g. moving forward over weekend yet they're still active
        // The usage that already contains this request's session, if any; a login access type is
        // required.
        usage = usages.Find(u => u.Sessions.Any(s => s.SessionID == item.SessionID) && u.LoginAccessType != null);
      }

      if (usage != null)
      {
        // A promise request only confirms that access exists, so nothing is written and the fixed
        // duration "PT0M" is returned.
        if (promiseOnly)
        {  // no need to renew the time, just return the timeout
          return AccessGranted("PT0M", usage.ID);
        }

        try
        {
          // Edits are made on a mutable copy, and that copy is what gets passed to Update.
          usage = usage.ToMutable();
          usage.LatestActivity = _accessTypeUtil.UtcNow;
          usage.ModifiedDate = DateTime.MaxValue; /* HAXOR, jump potentially offline sync conflict */
          // The session is certain to exist here because the usage was selected by having this
          // session ID.
          var session = usage.Sessions.First(s => s.SessionID == item.SessionID);
          session.LatestActivity = usage.LatestActivity;
          session.ModifiedDate = DateTime.MaxValue;

          // The touched session is saved with the usage.
          LoginAccessUsageRepository.Update(usage);
          
          // Returns only when the update succeeds; if it throws, the catch logs and control falls
          // through to the slot-finding phase below.
          return AccessGranted(CalculateRemainingDuration(usage), usage.ID);
        }
        catch (Exception e)
        {
          // Audited as BadRequest with the error flag set; the session ID is written only in
          // hashed form.
          _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None,
            string.Empty, "0", null, "/qrs/requestaccesstype", UseCase.RequestAccessType,
            (int) HttpStatusCode.BadRequest,
            "Exception occurred in TryUseExistingAccessForUser()",
            string.Format(CultureInfo.InvariantCulture,
              "Error occurred in method TryUseExistingAccessForUser() for User: '{0}' for itemSessionId: '{1}', exception was '{2}'",
              _userContext.CurrentRealUser().UserName(),
              item.SessionID?.ToHashedGuid(), e.Message), null, true);
          _systemLog.Error(Format.AsInvariant($"Error trying to persist {typeof(LicenseLoginAccessType)}, existing session ID = {item.SessionID?.ToHashedGuid()}"), e);
        }
      }

      // Second phase: the session is not yet attached anywhere usable, so look for one of the
      // user's active usages with room for another parallel session.
      if (userId != Guid.Empty && usages.Any())
      {
        // A usage is eligible only while its session count is below the limit; for example, with a
        // limit of 3, a usage holding 3 sessions is skipped.
        usage = usages.FirstOrDefault(u => u.LoginAccessType != null && u.Sessions.Count < LicenseInfo.MaxParallelSessions);
        // Pruning runs only when login usages exist and all of them are full, not when the user
        // simply has no login usage.
        if (usage == null && usages.Any(u => u.LoginAccessType != null))
        {
          // This call is outside any try block, so any exception it lets through, other than the
          // ConflictException it swallows, leaves this method.
          RemoveExpiredSessions(userId);
          // Reloaded because pruning wrote through the repository, and the list in hand still
          // carries the old session counts.
          usages = LoginAccessUsageRepository.GetAll(u => u.User != null && u.User.ID == userId && u.UseStopTime > _accessTypeUtil.UtcNow).ToList();
          usage = usages.FirstOrDefault(u => u.LoginAccessType != null && u.Sessions.Count < LicenseInfo.MaxParallelSessions);
        }

        // Guards against adding a duplicate session. If the usage found earlier failed to update
        // but still has a free slot, it is picked again here, skipped by this check, and the
        // request ends as MaxParallelSessionsExceeded.
        if (usage != null && usage.Sessions.All(s => s.SessionID != item.SessionID))
        {
          if (promiseOnly)
          { // no need to create a new session, just return the timeout
            return AccessGranted("PT0M", usage.ID);
          }

          try
          {
            usage = usage.ToMutable();
            usage.LatestActivity = _accessTypeUtil.UtcNow;
            usage.ModifiedDate = DateTime.MaxValue; /* HAXOR, jump offline sync conflict */
            // The new session is stamped with the local node ID, which is what
            // RemoveExpiredSessions filters on later.
            var newSession = new LicenseLoginAccessUsageSession {LatestActivity = usage.LatestActivity, SessionID = item.SessionID, ServerNodeConfigurationId = _accessTypeUtil.LocalServerNodeId};
            newSession.Identify();
            usage.Sessions.Add(newSession);
            // The usage returned by Update is the one used for logging and for the duration
            // calculation.
            usage = LoginAccessUsageRepository.Update(usage);

            _logManager.LogLicenseData(GetType(), QSLogLevel.Debug,
              new LicenseLogData(usage.LoginAccessType.ID, AccessTypeEnum.LoginAccessType, LicenseLogData.OperationType.UsageGranted, _userContext.CurrentRealUser(), _userContext.ProxySession),
              Format.AsInvariant($"Accessname: \"{usage.LoginAccessType.Name}\", UsageID: {usage.ID}, SessionID: {item.SessionID?.ToHashedGuid()}, SessionCount: {usage.Sessions.Count}, Hostname: \"{item.Hostname}\""));
            _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None,
              string.Empty, "0", null, "/qrs/requestaccesstype", UseCase.RequestAccessType,
              (int)HttpStatusCode.OK,
              "Success",
              string.Format(CultureInfo.InvariantCulture,
                "Login access granted, User: '{0}', Accessname: '{1}', UsageID: '{2}', SessionID: '{3}', SessionCount: '{4}', Hostname: '{5}', OperationType: '{6}'",
                _userContext.CurrentRealUser().UserName(), usage.LoginAccessType.Name, usage.ID, item.SessionID?.ToHashedGuid(), usage.Sessions.Count, item.Hostname, "UsageGranted"), null, false);
            return AccessGranted(CalculateRemainingDuration(usage), usage.ID);
          }
          catch (Exception e)
          {
            _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None,
              string.Empty, "0", null, "/qrs/requestaccesstype", UseCase.RequestAccessType,
              (int) HttpStatusCode.BadRequest,
              "Exception occurred in RequestAccessTypeInternal()",
              string.Format(CultureInfo.InvariantCulture,
                "Error occurred in method TryUseExistingAccessForUser() for User: '{0}' for itemSessionId: '{1}', exception was '{2}'",
                _userContext.CurrentRealUser().UserName(),
                item.SessionID?.ToHashedGuid(), e.Message), null, true);
            _systemLog.Error(Format.AsInvariant($"Error trying to persist Login access, new session."), e);
          }
        }
        // Reached when no usage had a free slot, the session was already present, or the write
        // failed. Because usages.Any() also counts usages without a login access type, a known
        // user with any active usage gets this reason.
        result = LicenseConstants.MaxParallelSessionsExceeded;
      }
      // The denial carries the ID of the usage last selected, which may be the one from the first
      // phase, or Guid.Empty when none was selected.
      return AccessDenied(result, usage != null ? usage.ID : Guid.Empty);
    }

    /// <summary>
    /// Tries to create and use a new access usage
    /// </summary>
    /// <param name="item">Item to create session</param>
    /// <param name="userId">The ID of the user who initiates the request.</param>
    /// <param name="duration">The duration of the access</param>
    /// <param name="accessType">Access type, will be saved</param>
    /// <returns>The granted access, or the reason the access was denied.</returns>
    public AccessTypeResultWrapper TryCreateAndUseAccess(AccessTypeRequest item, Guid userId, TimeSpan duration, LicenseLoginAccessType accessType)
    {
      try
      {
        var now = _accessTypeUtil.UtcNow;
        var useStopTime = _accessTypeUtil.UtcNow + duration;
        var session = new LicenseLoginAccessUsageSession { LatestActivity = now, SessionID = item.SessionID, ServerNodeConfigurationId = _accessTypeUtil.LocalServerNodeId };
        session.Identify();
        // An empty user ID stores the usage with no user, making it the anonymous kind that the
        // empty-user branch of TryUseExistingAccessForUser searches for.
        var usage = new LicenseLoginAccessUsage
        {
          User = userId == Guid.Empty ? null : _userContext.CurrentRealUser(),
          LoginAccessType = accessType,
          HostName = item.Hostname,
          LatestActivity = now,
          UseStartTime = now,
          UseStopTime = useStopTime,
          ServerNodeConfigurationId = _accessTypeUtil.LocalServerNodeId,
          Sessions = new List<LicenseLoginAccessUsageSession> { session }
        };
        usage.Identify();
        // The stored instance returned by Add replaces the local object before logging.
        usage = LoginAccessUsageRepository.Add(usage);

        // Logs the passed-in RemainingAccessTypes minus one, as read from the accessType argument;
        // for example, 5 is written as "Remaining: '4',".
        string remainingString = Format.AsInvariant($"Remaining: '{accessType.RemainingAccessTypes - 1}',");
        _logManager.LogLicenseData(GetType(), QSLogLevel.Debug,
          new LicenseLogData(usage.LoginAccessType.ID, AccessTypeEnum.LoginAccessType, LicenseLogData.OperationType.UsageGranted, _userContext.CurrentRealUser(), _userContext.ProxySession),
          Format.AsInvariant($"Accessname: \"{accessType.Name}\", {remainingString} UsageID: {usage.ID}, SessionID: {item.SessionID.ToHashedGuid()}, SessionCount: {usage.Sessions.Count}, Hostname: \"{item.Hostname}\""));
        _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None,
          string.Empty, "0", null, "/qrs/requestaccesstype", UseCase.RequestAccessType,
          (int)HttpStatusCode.OK,
          "Success",
          Format.AsInvariant($"Login access granted for , User: '{_userContext.CurrentRealUser().UserName()}', with Accessname: '{accessType.Name}', {remainingString} UsageID: '{usage.ID}', SessionID: '{item.SessionID.ToHashedGuid()}', SessionCount: '{usage.Sessions.Count}', Hostname: '{item.Hostname}', OperationType: 'UsageGranted'"), null, false);
        return AccessGranted(CalculateRemainingDuration(usage), usage.ID);
      }
      catch (Exception e)
      {
        // Any failure while building, storing or logging the usage is logged as UsageDenied with
        // an empty access type ID and audited as Forbidden. The method then returns
        // NoAvailableAccessType.
        _logManager.LogLicenseData(GetType(), QSLogLevel.Error, new LicenseLogData(Guid.Empty, AccessTypeEnum.LoginAccessType, LicenseLogData.OperationType.UsageDenied, _userContext.CurrentRealUser(), _userContext.ProxySession),
          e.GetExceptionMessages(), e);
        _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None,
          string.Empty, "0", null, "/qrs/requestaccesstype", UseCase.RequestAccessType,
          (int)HttpStatusCode.Forbidden,
          "Access denied",
          e.GetExceptionMessages(), null, true);
      }
      return AccessDenied(LicenseConstants.NoAvailableAccessType, Guid.Empty);
    }

    #endregion
    #endregion

    #region private methods

    private AccessTypeResultWrapper AccessGranted(string duration, Guid usageId)
    {
      // Every grant uses the Success result code, and the duration string is passed through
      // unchanged.
      return new AccessTypeResultWrapper(true, new AccessTypeResult {AccessGranted = true, AccessType = AccessTypeEnum.LoginAccessType, AccessTypeResultCode = AccessTypeResultCodeEnum.Success, Duration = duration}, usageId);
    }

    private static AccessTypeResultWrapper AccessDenied(AccessTypeResult result, Guid usageId)
    {
      return new AccessTypeResultWrapper(false, result, usageId);
    }

    /// <summary>
    /// Calculates remaining duration
    /// </summary>
    /// <param name="usage">The LicenseLoginAccessUsage object</param>
    /// <returns>Returns the remaining duration of the provided usage, capped at the session cleanup timeout</returns>
    private string CalculateRemainingDuration(LicenseLoginAccessUsage usage)
    {
      // The remaining time is capped at the cleanup timeout, then formatted from its Minutes and
      // Seconds components; for example, 4 minutes 30 seconds left gives "PT4M30S".
      var remaining = usage.UseStopTime - _accessTypeUtil.UtcNow;
      if (remaining > LicenseInfo.UsageSessionCleanupTimeout)
      {
        remaining = LicenseInfo.UsageSessionCleanupTimeout;
      }
      var remainingString = Format.AsInvariant($"PT{remaining.Minutes}M{remaining.Seconds}S");
      return remainingString;
    }


    /// <summary>
    /// Removes expired login access usage sessions of the user local to the em-node.
    /// </summary>
    private void RemoveExpiredSessions(Guid userId)
    {
      // A session counts as expired when its last activity is older than now minus the cleanup
      // timeout.
      var sessionTimeout = _accessTypeUtil.UtcNow - LicenseInfo.UsageSessionCleanupTimeout;
      var expiredSessions = new List<LicenseLoginAccessUsageSession>();
      // All of the user's usages are loaded here, including ones already past UseStopTime, so
      // their stale sessions are pruned too.
      List<LicenseLoginAccessUsage> usages = LoginAccessUsageRepository.GetAll(u =>
              u.User != null &&
              u.User.ID == userId)
          .ToList();
      // Only sessions owned by this server node and linked back to a usage are collected; sessions
      // on other nodes are left alone.
      usages.ForEach(u => expiredSessions.AddRange(u.Sessions.Where(s =>
          s.LicenseLoginAccessUsage != null &&
          s.ServerNodeConfigurationId == _accessTypeUtil.LocalServerNodeId &&
          s.LatestActivity < sessionTimeout)));

      // Nothing expired means no write and no logging.
      if (expiredSessions.Count == 0)
      {
        return;
      }

      // Grouping by usage ID lets each affected usage be copied and updated once, however many of
      // its sessions expired.
      var expiredUsageSessionsPairs = expiredSessions.GroupBy(session => session.LicenseLoginAccessUsage.ID)
        .ToDictionary(sessions => sessions.Key, sessions => sessions.ToList());

      var mutableUsages = new List<LicenseLoginAccessUsage>();
      foreach (var expiredUsageSessionsPair in expiredUsageSessionsPairs)
      {
        // Sessions are removed from a mutable copy of the loaded usage; the originals in usages
        // stay unchanged and are used for logging below.
        var usage = usages.First(x => x.ID == expiredUsageSessionsPair.Key).ToMutable();
        expiredUsageSessionsPair.Value.ForEach(s =>
        {
          usage.Sessions.Remove(s);
        });
        mutableUsages.Add(usage);
      }

      try
      {
        // All changed usages are written in one call, and timeout entries are logged only after
        // that call returns.
        LoginAccessUsageRepository.UpdateMany(mutableUsages);
        foreach (var expiredUsageSessionsPair in expiredUsageSessionsPairs)
        {
          //Access the usageId and LoginAccessType it belongs to
          var usage = usages.First(x => x.ID == expiredUsageSessionsPair.Key);
          foreach (var session in expiredUsageSessionsPair.Value)
          {
            // The license log falls back to Guid.Empty for the access type ID when a usage has
            // none.
            _logManager.LogLicenseData(GetType(), QSLogLevel.Debug,
              new LicenseLogData(usage.LoginAccessType?.ID ?? Guid.Empty, AccessTypeEnum.LoginAccessType, LicenseLogData.OperationType.Timedout, usage.User),
              string.Format(CultureInfo.InvariantCulture, "UsageID: {0}, SessionID: {1}", usage.ID, session.SessionID?.ToHashedGuid()));
            // Anonymous usages are audited without a user ID or name and with a shorter message.
            if (usage.User != null)
            {
              _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None,
                string.Empty, usage.User.ID.ToString(), usage.User.UserName(), "/qrs/requestaccesstype", UseCase.RequestAccessType,
                (int)HttpStatusCode.OK,
                "Success",
                string.Format(CultureInfo.InvariantCulture,
                  "Login access usage, Session removed for User: '{0}', UsageID: '{1}', SessionID: '{2}' OperationType: '{3}'", usage.User.UserName(),
                  usage.ID,
                  session.SessionID?.ToHashedGuid(),
                  "Timedout"), null, false);
            }
            else
            {
              _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.None,
                string.Empty, string.Empty, null, "/qrs/requestaccesstype", UseCase.RequestAccessType,
                (int)HttpStatusCode.OK,
                "Success",
                string.Format(CultureInfo.InvariantCulture,
                  "UsageID: '{0}', SessionID: '{1}'"
                  , usage.ID, session.SessionID?.ToHashedGuid()), null, false);
            }
          }
        }
      }
      catch (ConflictException)
      {
        /* This is probably a sync conflict when removing session, no need to do anything. It was probably just removed as this em-node went online*/
      }
    }

    #endregion
  }
}
