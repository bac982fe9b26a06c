/*
 * Decides which license access type a request gets, first reusing access the user already holds
 * and otherwise allocating a new one from an allotment. Four public entry points feed one private
 * routine, each switching professional, analyzer, analyzer-time and promise-non-named handling on
 * or off. That routine runs under elevated privileges. It tries the professional, analyzer and
 * analyzer-time handlers for existing access in that order, then passes the enabled kinds to
 * TryAllocateNewAccessType, which asks the allotments client which kind to allocate. If nothing
 * settles the request, it builds a denial whose code shows whether user sync or an in-progress
 * request may explain it.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Core.Extensions;
using Repository.Core.Licensing;
using Repository.Core.Licensing.AccessTypes;
using Repository.Core.Licensing.LicenseServer;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;

namespace Repository.Core.Resource.Support;

public class LicenseServiceRequestAccessTypeResourceSupport : ILicenseServiceRequestAccessTypeResourceSupport, IRequestAccessTypeResourceSupport
{
    /// <summary>
    /// One shared denial wrapper, returned by TryAllocateNewAccessType when no allotment is used;
    /// it carries an empty entity id.
    /// </summary>
    private static AccessTypeResultWrapper AccessDenied { get; } = new (false, LicenseConstants.NoAvailableAccessType, Guid.Empty);
    
    /// <summary>
    /// Lazy means a handler is only resolved when a path actually calls it; for example, login
    /// requests never reach the professional handler.
    /// </summary>
    private readonly Lazy<IProfessionalAccessTypeHandler> _lazyProfessionalAccessTypeHandler;
    private readonly Lazy<IAnalyzerTimeAccessTypeHandler> _lazyAnalyzerTimeAccessTypeHandler;
    private readonly Lazy<IAnalyzerAccessTypeHandler> _lazyAnalyzerAccessTypeHandler;

    private readonly ILicenseRuleEngineEvaluations _licenseRuleEngineEvaluations;
    private readonly ILicenseServiceAllotmentsClient _licenseServiceAllotmentsClient;
    private readonly IAccessTypeUtil _accessTypeUtil;
    private readonly IPrivileges _privileges;
    private readonly IUserContext _userContext;


    public LicenseServiceRequestAccessTypeResourceSupport(Lazy<IProfessionalAccessTypeHandler> professionalAccessTypeHandler,
        Lazy<IAnalyzerAccessTypeHandler> analyzerAccessTypeHandler,
        Lazy<IAnalyzerTimeAccessTypeHandler> analyzerTimeAccessTypeHandler,
        ILicenseRuleEngineEvaluations licenseRuleEngineEvaluations,
        ILicenseServiceAllotmentsClient licenseServiceAllotmentsClient,
        IAccessTypeUtil accessTypeUtil, 
        IPrivileges privileges, 
        IUserContext userContext)
    {
        _privileges = privileges;
        _userContext = userContext;
        _licenseRuleEngineEvaluations = licenseRuleEngineEvaluations;
        _licenseServiceAllotmentsClient = licenseServiceAllotmentsClient;
        _lazyAnalyzerTimeAccessTypeHandler = analyzerTimeAccessTypeHandler;
        _accessTypeUtil = accessTypeUtil;
        _lazyProfessionalAccessTypeHandler = professionalAccessTypeHandler;
        _lazyAnalyzerAccessTypeHandler = analyzerAccessTypeHandler;
    }

    private IProfessionalAccessTypeHandler ProfessionalAccessTypeHandler => _lazyProfessionalAccessTypeHandler.Value;
    private IAnalyzerAccessTypeHandler AnalyzerAccessTypeHandler => _lazyAnalyzerAccessTypeHandler.Value;
    private IAnalyzerTimeAccessTypeHandler AnalyzerTimeAccessTypeHandler => _lazyAnalyzerTimeAccessTypeHandler.Value;

    /// <summary>
    /// Enables every kind and sets promiseNonNamed, which skips analyzer-time lookup and allocation
    /// and may instead end with a granted ReserveAnalyzerTime promise.
    /// </summary>
    public AccessTypeResult RequestAccessTypePromiseNonNamed(ILicenseContainer license, AccessTypeRequest item, User currentUser)
        => RequestAccessType(license, item, currentUser, true, true, true, true);

    public AccessTypeResult RequestAccessType(ILicenseContainer license, AccessTypeRequest item, User currentUser) 
        => RequestAccessType(license, item, currentUser, true, true,true);


    /// <summary>
    /// API-key clients get no analyzer access, and analyzer time is never offered through this
    /// entry point.
    /// </summary>
    public AccessTypeResult RequestUserAccessType(ILicenseContainer license, AccessTypeRequest item, User currentUser, 
        SenseClientType clientType)
        => RequestAccessType(license, item, currentUser, true, 
            clientType != SenseClientType.ApiKey, false);

    /// <summary>
    /// Login considers only analyzer time; professional and analyzer lookups and allocations are
    /// switched off.
    /// </summary>
    public AccessTypeResult RequestLoginAccessType(ILicenseContainer license, AccessTypeRequest item, User currentUser) 
        => RequestAccessType(license, item, currentUser, false, false, true);

    private AccessTypeResult RequestAccessType(ILicenseContainer license, AccessTypeRequest item, User currentUser, 
        bool allowProfessional, bool allowAnalyzer, bool allowAnalyzerTimeAccess, bool promiseNonNamed = false)
    {
		// requestDone is passed by ref into every Final call; if it ends up set, the closing
		// denial becomes OperationInProgress instead of NoAvailableAccessType.
		bool requestDone = false;
		// Set only when the existing-analyzer lookup has run, so TryAllocateNewAccessType (as
		// analyzerCheckDone) does not repeat it.
		bool professionalCheckDone = false;
		AccessTypeResultCodeEnum accessTypeResultCode;

		// The using scope ends before the closing denial code is computed, so
		// CouldDependOnUserSync runs without the elevation.
		using (_privileges.ElevatePrivileges())
		{
			if (license.LicenseEntity.Product != ProductEnum.Garvovex_Sense )
			{
				return LicenseConstants.LicenseNotAvailable;
			}

			AccessTypeResultWrapper accessTypeWrapper = null;
			// Anonymous users skip the professional and analyzer lookups and go straight to
			// analyzer time and allocation.
			if (!currentUser.IsAnonymous())
			{
				if (allowProfessional && license.HasProfessional)
				{
					accessTypeWrapper = ProfessionalAccessTypeHandler.TryUseExistingAccessForUser(item, currentUser.ID, license.IsLefLicense);
					if (accessTypeWrapper.Final(ref requestDone, AccessTypeResultCodeEnum.UseAnalyzerAccess))
						return accessTypeWrapper.Result;
				}

				// A professional answer of UseAnalyzerAccess is held back as a soft result, so
				// analyzer access is tried before that professional result is returned.
				var accessUsingSoftWrap = accessTypeWrapper?.ResultCode == AccessTypeResultCodeEnum.UseAnalyzerAccess ? accessTypeWrapper : null;

				if (allowAnalyzer && license.HasAnalyzer) 
				{
					// Existing analyzer access is looked up only when professional cannot be newly
					// assigned here or the professional handler redirected. Example:
					// allowProfessional and AssignProfessionalAllowed both true with no redirect
					// skips this, leaves professionalCheckDone false and lets allocation decide.
					if (!_licenseRuleEngineEvaluations.AssignProfessionalAllowed || !allowProfessional || accessUsingSoftWrap != null)
					{
						professionalCheckDone = true;
						accessTypeWrapper = AnalyzerAccessTypeHandler.TryUseExistingAccessForUser(item, currentUser.ID, license.IsLefLicense);
						// The braceless inner if/else belongs to this Final check. With a redirect
						// pending and the analyzer not granting access, the professional denial is
						// logged and the professional result wins.
						if (accessTypeWrapper.Final(ref requestDone))
							if (accessUsingSoftWrap != null && !accessTypeWrapper.Result.AccessGranted)
							{
								_accessTypeUtil.LogAccessDenied(accessUsingSoftWrap.EntityId, item, 0, accessType: AccessTypeEnum.ProfessionalAccessType,
									useCase: UseCase.AccessInitialized);
								return accessUsingSoftWrap.Result;
							}
							else
								return accessTypeWrapper.Result;
					}
				}

				// A redirect is still pending but the analyzer lookup either did not run or was
				// not final, so the professional result is logged and returned.
				if (accessUsingSoftWrap != null)
				{
					_accessTypeUtil.LogAccessDenied(accessUsingSoftWrap.EntityId, item, 0, accessType: AccessTypeEnum.ProfessionalAccessType,
						useCase: UseCase.AccessInitialized);
					return accessUsingSoftWrap.Result;
				}
			}

			// Existing analyzer time is reused only when neither professional nor analyzer can be
			// newly assigned for this call, so allocation gets a chance at those kinds first.
			if (!promiseNonNamed && allowAnalyzerTimeAccess && license.HasAnalyzerTime && license.HasAnalyzerTimeUnit)
			{
				if (!allowProfessional || !_licenseRuleEngineEvaluations.AssignProfessionalAllowed)
				{
					if (!allowAnalyzer || !_licenseRuleEngineEvaluations.AssignAnalyzerAllowed)
					{
						// promiseNonNamed is always false inside this block.
						accessTypeWrapper = AnalyzerTimeAccessTypeHandler.TryUseExistingAccessForUser(item, currentUser.ID, promiseNonNamed);
						if (accessTypeWrapper.Final(ref requestDone))
							return accessTypeWrapper.Result;
					}
				}
			}

			// Each request flag combines the caller switch, the license capability and the
			// rule-engine permission; for an API-key client, requestAnalyzer is false because
			// allowAnalyzer is false. The trailing arguments pass the raw switches separately.
			accessTypeWrapper =  TryAllocateNewAccessType(
				item, 
				currentUser, 
				allowProfessional && license.HasProfessional && _licenseRuleEngineEvaluations.AssignProfessionalAllowed,  
				allowAnalyzer && license.HasAnalyzer && _licenseRuleEngineEvaluations.AssignAnalyzerAllowed, 
				!promiseNonNamed && allowAnalyzerTimeAccess && license.HasAnalyzerTime && license.HasAnalyzerTimeUnit &&
				_licenseRuleEngineEvaluations.ConsumeAnalyzerTimeAllowed, 
				license, professionalCheckDone, allowAnalyzer, allowProfessional, allowAnalyzerTimeAccess);
			if (accessTypeWrapper.Final(ref requestDone))
				return accessTypeWrapper.Result;

			// Promise mode grants a zero-duration ("PT0M") ReserveAnalyzerTime instead of
			// consuming analyzer time, if the license has analyzer time and the rule engine allows
			// consuming it.
			if (promiseNonNamed && license.HasAnalyzerTime && license.HasAnalyzerTimeUnit && _licenseRuleEngineEvaluations.ConsumeAnalyzerTimeAllowed)
				return new AccessTypeResult
				{
					AccessGranted = true,
					AccessType = AccessTypeEnum.ReserveAnalyzerTime,
					AccessTypeResultCode = AccessTypeResultCodeEnum.AccessGranted,
					Duration = "PT0M"
				};
		}

		// Order of precedence: OperationAborted, then OperationInProgress, then
		// NoAvailableAccessType.
		if (_accessTypeUtil.CouldDependOnUserSync())
			accessTypeResultCode = AccessTypeResultCodeEnum.OperationAborted;
		else if (requestDone)
			accessTypeResultCode = AccessTypeResultCodeEnum.OperationInProgress;
		else
			accessTypeResultCode = AccessTypeResultCodeEnum.NoAvailableAccessType;

		return new AccessTypeResult
		{
			AccessGranted = false,
			AccessType = AccessTypeEnum.Undefined,
			AccessTypeResultCode = accessTypeResultCode,
			Duration = "PT0M"
		};
    }


	/// <summary>
	/// Returns a handler's wrapper for the chosen allotment, or AccessDenied after logging when the
	/// client offers no allotment or the offered kind's allow switch is off.
	/// </summary>
	private AccessTypeResultWrapper TryAllocateNewAccessType(AccessTypeRequest item, User currentUser, bool requestProfessional,
			bool requestAnalyzer, bool requestAnalyzerTime, ILicenseContainer license, bool analyzerCheckDone, bool allowAnalyzerAllocation, bool allowProfessionalAllocation, bool allowAnalyzerTimeAllocation)
	{
		if (_licenseServiceAllotmentsClient.TryGetPrioritizedAllotment(currentUser, requestProfessional, requestAnalyzer, requestAnalyzerTime, out var prioritizedAllotment))
		{
			// Marked as soon as an allotment is returned, even if the switch below then breaks to
			// the denial.
			_userContext.SystemOperations.Set(SystemOperations.AllotmentCreated);

			switch (prioritizedAllotment.Allotment)
			{
				case Allotment.Professional:
					if (allowProfessionalAllocation)
						return ProfessionalAccessTypeHandler.TryCreateAndUseAccess(item, currentUser);
					break;
				case Allotment.Analyzer:
					if (allowAnalyzerAllocation)
					{
						// Repeats the existing-analyzer lookup only when the caller did not run
						// it; this local requestDone is discarded.
						if (!analyzerCheckDone)
						{
							AccessTypeResultWrapper accessTypeWrapper;
							bool requestDone = false;
							accessTypeWrapper = AnalyzerAccessTypeHandler.TryUseExistingAccessForUser(item, currentUser.ID, license.IsLefLicense);
							if (accessTypeWrapper.Final(ref requestDone))
								return accessTypeWrapper;
						}
						return AnalyzerAccessTypeHandler.TryCreateAndUseAccess(item, currentUser);
					}
					break;
				case Allotment.Analyzer_Time:
					// Uses the allotment's duration and the rule engine's consumable analyzer
					// time.
					if (allowAnalyzerTimeAllocation)
						return AnalyzerTimeAccessTypeHandler.TryCreateAndUseAccess(item, currentUser.ID, 
							prioritizedAllotment.Duration, _licenseRuleEngineEvaluations.ConsumableAnalyzerTime);
					break;
				default:
					// Any allotment value other than the three handled kinds throws.
					throw new ArgumentOutOfRangeException(Format.AsInvariant($"Unknown allotment {prioritizedAllotment}"));
			}
		}

		// Collects the requested kinds for the no-available-access log entry.
		var accessTypeNames = new List<AccessTypeEnum>();
		if (requestProfessional)
			accessTypeNames.Add(AccessTypeEnum.ProfessionalAccessType);
		if (requestAnalyzer)
			accessTypeNames.Add(AccessTypeEnum.Analyzer);
		if (requestAnalyzerTime)
			accessTypeNames.Add(AccessTypeEnum.Analyzer);

		_accessTypeUtil.LogNoAvailableAccess(item, accessTypeNames);
		return AccessDenied;
	}
}
