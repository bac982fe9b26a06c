/*
 * Decides whether a session request gets a license seat and of which kind, trying named user,
 * professional, analyzer and then login access in that order for licenses whose product is neither
 * OnPrem nor Lef. Four public entry points differ only in which of these tiers they enable and
 * whether login access is merely promised, and all of them funnel into one private
 * RequestAccessType. For each enabled tier it first asks that tier's handler to reuse a seat the
 * user already holds. It then falls back to a TryAllocate method that revives quarantined seats or
 * creates a new one within license capacity and rule-engine approval. Login access runs under a
 * per-user lock, and a request that ends without a seat is logged with the tiers whose rules were
 * evaluated.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Repository.Core.Licensing;
using Repository.Core.Licensing.AccessTypes;
using Repository.Core.Logging;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Core.Seeding.Support;
using Repository.Core.Util;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;

using static Repository.Core.Licensing.LicenseConstants;

namespace Repository.Core.Resource.Support
{
    /// <summary>
    /// Holds no per-request state of its own: every decision flag and intermediate result lives in
    /// locals, and the fields are only injected services or lazily resolved repositories and
    /// handlers.
    /// </summary>
    internal class LefRequestAccessTypeResourceSupport : ILefRequestAccessTypeResourceSupport, IRequestAccessTypeResourceSupport
    {
        /// <summary>
        /// Built in the constructor from the repository factory's GetModelRepository method group,
        /// so each repository is fetched only on first use through the matching property below.
        /// Lazy&lt;T&gt; created this way initializes thread-safely, so concurrent requests share
        /// one instance.
        /// </summary>
        private readonly Lazy<IModelRepository<LicenseUserAccessType>> _lazyUserAccessTypeRepository;
        private readonly Lazy<IModelRepository<LicenseProfessionalAccessType>> _lazyProfessionalAccessTypeRepository;
        private readonly Lazy<IModelRepository<LicenseAnalyzerAccessType>> _lazyAnalyzerAccessTypeRepository;

        /// <summary>
        /// Handlers arrive already wrapped in Lazy and are resolved through the properties below
        /// only when their tier is actually tried.
        /// </summary>
        private readonly Lazy<IUserAccessTypeHandler> _lazyLazyUserAccessTypeHandler;
        private readonly Lazy<IProfessionalAccessTypeHandler> _lazyProfessionalAccessTypeHandler;
        private readonly Lazy<IAnalyzerAccessTypeHandler> _lazyAnalyzerAccessTypeHandler;
        private readonly Lazy<ILoginAccessTypeHandler> _lazyLazyLoginAccessTypeHandler;

        /// <summary>
        /// Read for two kinds of flags: the Assign*Allowed and Consume*Allowed values gate new
        /// allocations, while the *Evaluated values decide which tiers are reported when no seat
        /// could be found.
        /// </summary>
        private readonly ILicenseRuleEngineEvaluations _licenseRuleEngineEvaluations;
        private readonly Lazy<IDefaultAppsCache> _lazyDefaultAppsCache;
        private readonly IUserContext _userContext;
        private readonly IPrivileges _privileges;
        private readonly ILogMaster _logMaster;
        /// <summary>
        /// Serializes login-access handling per user ID; ValidateLoginAccess pairs every Lock with
        /// a Release in a finally block.
        /// </summary>
        private readonly IRequestAccessTypeLock _requestAccessTypeLock;
        private readonly ILicenseInfo _licenseInfo;
        private readonly IAccessTypeUtil _accessTypeUtil;
        private readonly IQSLogManager _logManager;

        public LefRequestAccessTypeResourceSupport(
            Lazy<IUserAccessTypeHandler> lazyUserAccessTypeHandler,
            Lazy<IProfessionalAccessTypeHandler> lazyProfessionalAccessTypeHandler,
            Lazy<IAnalyzerAccessTypeHandler> lazyAnalyzerAccessTypeHandler,
            Lazy<ILoginAccessTypeHandler> lazyLoginAccessTypeHandler,
            ILicenseRuleEngineEvaluations licenseRuleEngineEvaluations,
            Lazy<IDefaultAppsCache> lazyDefaultAppsCache,
            IRepositoryFactoryFacade repositoryFactory,
            IRequestAccessTypeLock requestAccessTypeLock,
            ILicenseInfo licenseInfo,
            IAccessTypeUtil accessTypeUtil,
            IPrivileges privileges,
            IUserContext userContext,
            IQSLogManager logManager,
            ILogMaster logMaster)
        {
            _userContext = userContext;
            _privileges = privileges;
            _licenseRuleEngineEvaluations = licenseRuleEngineEvaluations;
            _logMaster = logMaster;

            _lazyDefaultAppsCache = lazyDefaultAppsCache;
            _requestAccessTypeLock = requestAccessTypeLock;
            _licenseInfo = licenseInfo;

            _lazyProfessionalAccessTypeHandler = lazyProfessionalAccessTypeHandler;
            _lazyAnalyzerAccessTypeHandler = lazyAnalyzerAccessTypeHandler;
            _lazyLazyLoginAccessTypeHandler = lazyLoginAccessTypeHandler;
            _lazyLazyUserAccessTypeHandler = lazyUserAccessTypeHandler;

            _accessTypeUtil = accessTypeUtil;
            _logManager = logManager;

            _lazyUserAccessTypeRepository = new Lazy<IModelRepository<LicenseUserAccessType>>(repositoryFactory.GetModelRepository<LicenseUserAccessType>);
            _lazyProfessionalAccessTypeRepository = new Lazy<IModelRepository<LicenseProfessionalAccessType>>(repositoryFactory.GetModelRepository<LicenseProfessionalAccessType>);
            _lazyAnalyzerAccessTypeRepository = new Lazy<IModelRepository<LicenseAnalyzerAccessType>>(repositoryFactory.GetModelRepository<LicenseAnalyzerAccessType>);
        }

        /// <summary>
        /// Only the OnPrem branch of RequestAccessType reads this property, so the cache is created
        /// only on that path.
        /// </summary>
        private IDefaultAppsCache DefaultAppsCache => _lazyDefaultAppsCache.Value;

        private IModelRepository<LicenseUserAccessType> UserAccessTypeRepository => _lazyUserAccessTypeRepository.Value;

        private IModelRepository<LicenseProfessionalAccessType> ProfessionalAccessTypeRepository => _lazyProfessionalAccessTypeRepository.Value;

        private IModelRepository<LicenseAnalyzerAccessType> AnalyzerAccessTypeRepository => _lazyAnalyzerAccessTypeRepository.Value;

        private IProfessionalAccessTypeHandler ProfessionalAccessTypeHandler => _lazyProfessionalAccessTypeHandler.Value;

        private IAnalyzerAccessTypeHandler AnalyzerAccessTypeHandler => _lazyAnalyzerAccessTypeHandler.Value;

        private ILoginAccessTypeHandler LoginAccessTypeHandler => _lazyLazyLoginAccessTypeHandler.Value;

        private IUserAccessTypeHandler UserAccessTypeHandler => _lazyLazyUserAccessTypeHandler.Value;

        /// <summary>
        /// Enables every tier and sets promiseNonNamed, so a request that reaches login access is
        /// granted with duration PT0M from the consumable access instead of creating an allocation.
        /// </summary>
        public AccessTypeResult RequestAccessTypePromiseNonNamed(ILicenseContainer license, AccessTypeRequest item, User currentUser)
        {
            return RequestAccessType(license, item, currentUser, true, true, true, true, true);
        }

        /// <summary>
        /// Same tier set as RequestAccessTypePromiseNonNamed, but login access, if reached, is
        /// actually created and used.
        /// </summary>
        public AccessTypeResult RequestAccessType(ILicenseContainer license, AccessTypeRequest item, User currentUser)
        {
            return RequestAccessType(license, item, currentUser, true, true, true, true, false);
        }

        /// <summary>
        /// Never falls back to login access because allowLoginAccess is false, so a user who fails
        /// every named tier gets NoAvailableAccess, RenewAccess or WaitForUserSync.
        /// </summary>
        public AccessTypeResult RequestUserAccessType(ILicenseContainer license, AccessTypeRequest item, User currentUser, SenseClientType clientType)
        {
            // Analyzer seats are never offered to the GarvovexSharePlugin client. That client can only
            // get a named user or professional seat.
            return RequestAccessType(license, item, currentUser, true, true, clientType != SenseClientType.GarvovexSharePlugin, false, false);
        }

        /// <summary>
        /// Only the login tier is enabled, so the anonymous check in RequestAccessType has no
        /// effect here and any user, anonymous or not, goes straight to ValidateLoginAccess with
        /// their ID.
        /// </summary>
        public AccessTypeResult RequestLoginAccessType(ILicenseContainer license, AccessTypeRequest item, User currentUser)
        {
            return RequestAccessType(license, item, currentUser, false, false, false, true, false);
        }

        /// <summary>
        /// The flags can only switch tiers off; a tier is also skipped when the license lacks that
        /// seat type (HasTokens, HasProfessional, HasAnalyzer). The first wrapper whose Final check
        /// returns true ends the request with its Result; otherwise every enabled tier is tried in
        /// order and a denied result is built at the end.
        /// </summary>
        private AccessTypeResult RequestAccessType(
            ILicenseContainer license,
            AccessTypeRequest item,
            User currentUser,
            bool allowUserAccess,
            bool allowProfessional,
            bool allowAnalyzer,
            bool allowLoginAccess,
            bool promiseNonNamed)
        {
            // Changed only through the ref argument of the Final calls below; it later turns a
            // denial into RenewAccess instead of NoAvailableAccess.
            var requestProcessingDone = false;
            AccessTypeResultCodeEnum result;
            // Seat lookups and repository updates run with security checks disabled for the whole
            // tier walk. Returns inside the using block still dispose the scope, so the
            // result-code and logging steps after it run with security restored.
            using (_privileges.DisableSecurity())
            {
                // Products other than the two cases below fall out of the switch and go on to seat
                // allocation.
                switch (license.LicenseEntity.Product)
                {
                    case ProductEnum.OnPrem:
                        // Example: an OnPrem request with AccessContext Edit is granted even for a
                        // non-default app, while a non-Edit request for a non-default app returns
                        // LicenseNotAvailable. Neither case consumes a seat, as AccessType stays
                        // None.
                        return item.AccessContext == AccessContextEnum.Edit || DefaultAppsCache.IsDefaultApp(item.AppID)
                            ? new AccessTypeResult {AccessGranted = true, AccessType = AccessTypeEnum.None, AccessTypeResultCode = AccessTypeResultCodeEnum.None}
                            : LicenseNotAvailable;

                    // Lef licenses are granted here without consulting any handler or consuming
                    // any seat.
                    case ProductEnum.Lef:
                        return new AccessTypeResult {AccessGranted = true, AccessType = AccessTypeEnum.None, AccessTypeResultCode = AccessTypeResultCodeEnum.None};
                }

                AccessTypeResultWrapper access;
                // Anonymous users skip all three named tiers and can only get login access, and
                // only when allowLoginAccess is set.
                if (!currentUser.IsAnonymous())
                {
                    // Named user seats require tokens on the license. Existing access is tried
                    // before allocation so a user who already holds a seat is not given a second
                    // one.
                    if (allowUserAccess && license.HasTokens)
                    {
                        access = UserAccessTypeHandler.TryUseExistingAccessForUser(item, currentUser.ID);
                        if (access.Final(ref requestProcessingDone))
                        {
                            return access.Result;
                        }

                        access = TryAllocateUserAccess(item, currentUser, license);
                        if (access.Final(ref requestProcessingDone))
                        {
                            return access.Result;
                        }
                    }

                    // Reached only when the named tier was disabled, unavailable on the license or
                    // gave no final result; professional seats are preferred over analyzer seats.
                    if (allowProfessional && license.HasProfessional)
                    {
                        access = ProfessionalAccessTypeHandler.TryUseExistingAccessForUser(item, currentUser.ID, license.IsLefLicense);
                        if (access.Final(ref requestProcessingDone))
                        {
                            return access.Result;
                        }

                        access = TryAllocateProfessionalAccess(item, currentUser, license);
                        if (access.Final(ref requestProcessingDone))
                        {
                            return access.Result;
                        }
                    }

                    // Last of the named tiers; RequestUserAccessType turns it off for the
                    // GarvovexSharePlugin client.
                    if (allowAnalyzer && license.HasAnalyzer)
                    {
                        access = AnalyzerAccessTypeHandler.TryUseExistingAccessForUser(item, currentUser.ID, license.IsLefLicense);
                        if (access.Final(ref requestProcessingDone))
                        {
                            return access.Result;
                        }

                        access = TryAllocateAnalyzerAccess(item, currentUser, license);
                        if (access.Final(ref requestProcessingDone))
                        {
                            return access.Result;
                        }
                    }
                }

                // Tried last and for anonymous users too; allowNewUsage is always true from here,
                // and promiseNonNamed decides between promising and consuming.
                if (allowLoginAccess)
                {
                    access = ValidateLoginAccess(item, currentUser.ID, license, true, promiseNonNamed);
                    if (access.Final(ref requestProcessingDone))
                    {
                        return access.Result;
                    }
                }
            }

            // WaitForUserSync takes precedence over both other codes, even when some tier already
            // set requestProcessingDone.
            if (_accessTypeUtil.CouldDependOnUserSync())
                result = AccessTypeResultCodeEnum.WaitForUserSync;
            else
                result = requestProcessingDone ? AccessTypeResultCodeEnum.RenewAccess : AccessTypeResultCodeEnum.NoAvailableAccess;

            // RenewAccess is not logged as a denial. The rules list names only tiers that were
            // enabled, available on the license and whose rule was evaluated; with named and
            // analyzer enabled but only the analyzer rule evaluated, the log gets just Analyzer.
            // The login tier also needs HasTokens.
            if (result != AccessTypeResultCodeEnum.RenewAccess)
            {
                var rules = new List<AccessTypeEnum>();
                if (allowUserAccess && license.HasTokens && _licenseRuleEngineEvaluations.AssignUserAccessEvaluated)
                {
                    rules.Add(AccessTypeEnum.Named);
                }
                if (allowLoginAccess && license.HasTokens && _licenseRuleEngineEvaluations.ConsumeLoginAccessEvaluated)
                {
                    rules.Add(AccessTypeEnum.LoginAccessType);
                }
                if (allowProfessional && license.HasProfessional && _licenseRuleEngineEvaluations.AssignProfessionalEvaluated)
                {
                    rules.Add(AccessTypeEnum.ProfessionalAccessType);
                }
                if (allowAnalyzer && license.HasAnalyzer && _licenseRuleEngineEvaluations.AssignAnalyzerEvaluated)
                {
                    rules.Add(AccessTypeEnum.Analyzer);
                }

                _accessTypeUtil.LogNoAvailableAccess(item, rules);
            }

            // PT0M is the ISO 8601 zero-minute duration, so a denial carries no usable time.
            return new AccessTypeResult {AccessGranted = false, AccessType = AccessTypeEnum.None, AccessTypeResultCode = result, Duration = "PT0M"};
        }

        /// <summary>
        /// Returns a wrapper rather than a final result so the caller's Final check decides whether
        /// to stop. Subscription licenses and licenses without tokens never grant login access and
        /// are rejected before any lock is taken.
        /// </summary>
        private AccessTypeResultWrapper ValidateLoginAccess(AccessTypeRequest item, Guid userId, ILicenseContainer license, bool allowNewUsage = true, bool promiseOnly = false)
        {
            if (license.LicenseEntity.IsSubscription || !license.HasTokens)
            {
                return AccessDenied(NoAvailableAccessType);
            }

            // Guid.Empty is never locked, so requests with that ID are not serialized; the same
            // test guards the release in finally so every Lock has exactly one Release.
            if (userId != Guid.Empty)
            {
                _requestAccessTypeLock.Lock(userId);
            }

            try
            {
                // Can we use the existing allocation, or re-use those marked for deallocation
                var result = LoginAccessTypeHandler.TryUseExistingAccessForUser(item, userId, promiseOnly);
                // A reusable allocation ends processing here; the finally block still releases the
                // lock.
                if (result.ProcessingDone)
                {
                    return result;
                }

                // When the rule engine forbids consumption, the handler's own result is returned
                // instead of the generic denial, and nothing is logged.
                if (!_licenseRuleEngineEvaluations.ConsumeLoginAccessAllowed)
                {
                    return result;
                }

                var consumableAccess = _licenseRuleEngineEvaluations.ConsumableLoginAccess;
                // With no consumable access, or allowNewUsage false, no new allocation is
                // attempted and the method falls through to the denial logging below.
                if (consumableAccess != null && allowNewUsage)
                {
                    // A promise grants with the consumable access ID and duration PT0M without
                    // calling TryCreateAndUseAccess, so no allocation is created.
                    if (promiseOnly)
                    {
                        var promiseResult = AccessGranted(AccessTypeEnum.LoginAccessType, "PT0M", consumableAccess.ID);
                        return promiseResult;
                    }

                    // Creates an allocation lasting LicenseInfo.LoginAccessDuration from the
                    // consumable access; if that does not finish processing, the denial is logged
                    // below.
                    result = LoginAccessTypeHandler.TryCreateAndUseAccess(item, userId, LicenseInfo.LoginAccessDuration, consumableAccess);
                    if (result.ProcessingDone)
                    {
                        return result;
                    }
                }

                // Failed promise requests are denied without logging; only real consumption
                // attempts write the debug license log and a 403 audit entry. The session ID
                // appears in both only in its ToHashedGuid form.
                if (allowNewUsage && !promiseOnly)
                {
                    _logManager.LogLicenseData(this.GetType(), QSLogLevel.Debug,
                           new LicenseLogData(Guid.Empty, AccessTypeEnum.LoginAccessType, LicenseLogData.OperationType.UsageDenied, _userContext.CurrentRealUser(), _userContext.ProxySession),
                           Format.AsInvariant($"SessionID: {item.SessionID?.ToHashedGuid()}, Hostname: '{item.Hostname}'"));

                    _logMaster.AddAuditSecurityLogging(_logManager, this.GetType(), _userContext, SecurityClass.Unrecoverable,
                                                       String.Empty, "0", null, "/qrs/requestaccesstype", UseCase.RequestAccessTypeInvalidOperation,
                                                       403, "Access denied", Format.AsInvariant($"Login access denied for SessionID: '{item.SessionID?.ToHashedGuid()}', Hostname: '{item.Hostname}', OperationType: 'UsageDenied'"), null, false);
                }
            }
            finally
            {
                // Runs on every exit from the try block, including early returns and exceptions,
                // so a failing handler cannot leave the user locked.
                if (userId != Guid.Empty)
                {
                    _requestAccessTypeLock.Release(userId);
                }
            }

            // Reached after the lock is released, for every path that did not return earlier.
            return AccessDenied(NoAvailableAccessType);
        }

        /// <summary>
        /// Called only after the handler found no usable existing access. candidateList holds
        /// quarantined seats either still assigned to this user or orphaned by a deleted user whose
        /// UserId and UserDirectory match this user, and is read once so both later lookups use the
        /// same snapshot.
        /// </summary>
        private AccessTypeResultWrapper TryAllocateUserAccess(AccessTypeRequest item, User user, ILicenseContainer license)
        {
            // First, if we have a license assigned to user which was last used before quarantine, use it!
            var candidateList = UserAccessTypeRepository.GetAll(at => at.Quarantined &&
                ((at.User != null && at.User.ID == user.ID) ||
                (at.User == null && at.DeletedUserId == user.UserId && at.DeletedUserDirectory == user.UserDirectory))).ToArray();

            // Revives a seat left by a deleted user with the same identity: it is unquarantined,
            // reassigned to this user and saved before use. This step ignores
            // AssignUserAccessAllowed and whether the user already holds an active seat, and any
            // exception here reaches the caller.
            var oldUserLicense = candidateList.FirstOrDefault(at => at.User == null && at.DeletedUserId == user.UserId &&
                 at.DeletedUserDirectory == user.UserDirectory);
            if (oldUserLicense != null)
            {
                oldUserLicense.Quarantined = false;
                oldUserLicense.User = user;
                oldUserLicense = UserAccessTypeRepository.Update(oldUserLicense);
                return UserAccessTypeHandler.TryUseExistingAccess(oldUserLicense, item);
            }

            // No previous user license for this user allocated and rule engine allows assignment new license
            if (!UserAccessTypeRepository.GetAll(at => at.User != null && at.User.ID == user.ID && !at.Quarantined).Any() &&
                 _licenseRuleEngineEvaluations.AssignUserAccessAllowed)
            {
                // Exceptions from reuse or creation are written to the audit log with status 400
                // and swallowed, so the caller sees the denial below instead of an error.
                try
                {
                    // Second, if we already have a license for user in use, but quarantined, make sure to use it instead of consuming a new license
                    var oldAccessTypeForMatchingUser = candidateList.FirstOrDefault(at => at.User != null && at.User.ID == user.ID);
                    // Reusing this user's own quarantined seat comes before the capacity check, so
                    // it succeeds even when the license has no free seats left.
                    if (oldAccessTypeForMatchingUser != null)
                    {
                        oldAccessTypeForMatchingUser.Quarantined = false;
                        oldAccessTypeForMatchingUser = UserAccessTypeRepository.Update(oldAccessTypeForMatchingUser);
                        return UserAccessTypeHandler.TryUseExistingAccess(oldAccessTypeForMatchingUser, item);
                    }

                    // Capacity is checked for exactly one more seat before the handler creates and
                    // uses it.
                    if (_licenseInfo.CanAddUserAccessType(license, 1))
                    {
                        return UserAccessTypeHandler.TryCreateAndUseAccess(item, user);
                    }
                }
                catch (Exception ex)
                {
                    _logMaster.AddAuditSecurityLogging(_logManager, this.GetType(), _userContext, SecurityClass.Unrecoverable,
                        String.Empty, "0", null, "/qrs/requestaccesstype", UseCase.RequestAccessTypeInvalidOperation,
                        400, "Exception occurred in TryAllocateUserAccess()",
                        String.Format(CultureInfo.InvariantCulture, "Error occurred in method TryAllocateUserAccess() for User: '{0}' for itemSessionId: '{1}', exception was: '{2}'",
                            _userContext.CurrentRealUser().UserName(), item.SessionID?.ToHashedGuid(), ex.Message), null, true);
                }
            }

            // Also reached when the user already holds an active seat that the handler declined to
            // reuse, when the rule engine forbids assignment, or when capacity is exhausted.
            return AccessDenied(NoAvailableAccessType);
        }

        /// <summary>
        /// Follows the same three steps as TryAllocateUserAccess, but against professional seats
        /// and AssignProfessionalAllowed, and passes license.IsLefLicense to the handler's reuse
        /// calls.
        /// </summary>
        private AccessTypeResultWrapper TryAllocateProfessionalAccess(AccessTypeRequest item, User user, ILicenseContainer license)
        {
            // First, if we have a license assigned to user which was last used before quarantine, use it!
            var candidateList = ProfessionalAccessTypeRepository.GetAll(at => at.Quarantined &&
                ((at.User != null && at.User.ID == user.ID) ||
                (at.User == null && at.DeletedUserId == user.UserId && at.DeletedUserDirectory == user.UserDirectory))).ToArray();

            // As for named seats, reviving a deleted user's seat runs outside the try block and
            // without the rule-engine check.
            var oldUserLicense = candidateList.FirstOrDefault(at => at.User == null && at.DeletedUserId == user.UserId && at.DeletedUserDirectory == user.UserDirectory);
            if (oldUserLicense != null)
            {
                oldUserLicense.Quarantined = false;
                oldUserLicense.User = user;
                oldUserLicense = ProfessionalAccessTypeRepository.Update(oldUserLicense);
                return ProfessionalAccessTypeHandler.TryUseExistingAccess(oldUserLicense, item, license.IsLefLicense);
            }

            // No previous user license for this user allocated and rule engine allows assignment new license
            if (!ProfessionalAccessTypeRepository.GetAll(at => at.User != null && at.User.ID == user.ID && !at.Quarantined).Any() &&
                 _licenseRuleEngineEvaluations.AssignProfessionalAllowed)
            {
                // Failures are audited under the professional use case with status 400 and
                // swallowed.
                try
                {
                    var oldAccessTypeForMatchingUser = candidateList.FirstOrDefault(at => at.User != null && at.User.ID == user.ID);
                    if (oldAccessTypeForMatchingUser != null)
                    {
                        oldAccessTypeForMatchingUser.Quarantined = false;
                        oldAccessTypeForMatchingUser = ProfessionalAccessTypeRepository.Update(oldAccessTypeForMatchingUser);
                        return ProfessionalAccessTypeHandler.TryUseExistingAccess(oldAccessTypeForMatchingUser, item, license.IsLefLicense);
                    }

                    // One additional professional seat must fit in the license before a new one is
                    // created.
                    if (_licenseInfo.CanAddProfessionalAccessType(license, 1))
                    {
                        return ProfessionalAccessTypeHandler.TryCreateAndUseAccess(item, user);
                    }
                }
                catch (Exception ex)
                {
                    _logMaster.AddAuditSecurityLogging(_logManager, this.GetType(), _userContext, SecurityClass.Unrecoverable,
                        String.Empty, "0", null, "/qrs/requestaccesstype", UseCase.RequestProfessionalAccessTypeInvalidOperation,
                        400, "Exception occurred in TryAllocateProfessionalAccess()",
                        String.Format(CultureInfo.InvariantCulture, "Error occurred in method TryAllocateProfessionalAccess() for User: '{0}' for itemSessionId: '{1}', exception was: '{2}'",
                            _userContext.CurrentRealUser().UserName(), item.SessionID?.ToHashedGuid(), ex.Message), null, true);
                }
            }

            return AccessDenied(NoAvailableAccessType);
        }

        /// <summary>
        /// Same three steps as TryAllocateUserAccess, applied to analyzer seats and gated by
        /// AssignAnalyzerAllowed.
        /// </summary>
        private AccessTypeResultWrapper TryAllocateAnalyzerAccess(AccessTypeRequest item, User user, ILicenseContainer license)
        {
            // First, if we have a license assigned to user which was last used before quarantine, use it!
            var candidateList = AnalyzerAccessTypeRepository.GetAll(at => at.Quarantined &&
                ((at.User != null && at.User.ID == user.ID) ||
                (at.User == null && at.DeletedUserId == user.UserId && at.DeletedUserDirectory == user.UserDirectory))).ToArray();

            // Deleted-user revival again bypasses the rule engine and the active-seat check, and
            // its exceptions reach the caller.
            var oldUserLicense = candidateList.FirstOrDefault(at => at.User == null && at.DeletedUserId == user.UserId && at.DeletedUserDirectory == user.UserDirectory);
            if (oldUserLicense != null)
            {
                oldUserLicense.Quarantined = false;
                oldUserLicense.User = user;
                oldUserLicense = AnalyzerAccessTypeRepository.Update(oldUserLicense);
                return AnalyzerAccessTypeHandler.TryUseExistingAccess(oldUserLicense, item, license.IsLefLicense);
            }

            // No previous user license for this user allocated and rule engine allows assignment new license
            if (!AnalyzerAccessTypeRepository.GetAll(at => at.User != null && at.User.ID == user.ID && !at.Quarantined).Any() &&
                 _licenseRuleEngineEvaluations.AssignAnalyzerAllowed)
            {
                // Failures are audited under the analyzer use case with status 400 and swallowed.
                try
                {
                    var oldAccessTypeForMatchingUser = candidateList.FirstOrDefault(at => at.User != null && at.User.ID == user.ID);
                    if (oldAccessTypeForMatchingUser != null)
                    {
                        oldAccessTypeForMatchingUser.Quarantined = false;
                        oldAccessTypeForMatchingUser = AnalyzerAccessTypeRepository.Update(oldAccessTypeForMatchingUser);
                        return AnalyzerAccessTypeHandler.TryUseExistingAccess(oldAccessTypeForMatchingUser, item, license.IsLefLicense);
                    }

                    // One additional analyzer seat must fit in the license before a new one is
                    // created.
                    if (_licenseInfo.CanAddAnalyzerAccessType(license, 1))
                    {
                        return AnalyzerAccessTypeHandler.TryCreateAndUseAccess(item, user);
                    }
                }
                catch (Exception ex)
                {
                    _logMaster.AddAuditSecurityLogging(_logManager, this.GetType(), _userContext, SecurityClass.Unrecoverable,
                        String.Empty, "0", null, "/qrs/requestaccesstype", UseCase.RequestAnalyzerAccessTypeInvalidOperation,
                        400, "Exception occurred in TryAllocateAnalyzerAccess()",
                        String.Format(CultureInfo.InvariantCulture, "Error occurred in method TryAllocateAnalyzerAccess() for User: '{0}' for itemSessionId: '{1}', exception was: '{2}'",
                            _userContext.CurrentRealUser().UserName(), item.SessionID?.ToHashedGuid(), ex.Message), null, true);
                }
            }

            return AccessDenied(NoAvailableAccessType);
        }

        /// <summary>
        /// Used only by the login promise path; the wrapper is built with true and carries the
        /// granted access ID.
        /// </summary>
        private static AccessTypeResultWrapper AccessGranted(AccessTypeEnum accessType, string duration, Guid accessTypeId)
        {
            return new AccessTypeResultWrapper(true, new AccessTypeResult
            {
                AccessGranted = true,
                AccessType = accessType,
                AccessTypeResultCode = AccessTypeResultCodeEnum.None,
                Duration = duration
            }, accessTypeId);
        }

        /// <summary>
        /// Wraps a shared denial result with false and Guid.Empty, so a denial never carries an
        /// access ID.
        /// </summary>
        private static AccessTypeResultWrapper AccessDenied(AccessTypeResult result)
        {
            return new AccessTypeResultWrapper(false, result, Guid.Empty);
        }
    }
}
