/*
 * Decides what access type a session gets. It validates the caller, fetches the current Enterprise
 * license under elevated privileges, and delegates the decision to one of two support
 * implementations chosen by the license kind. RequestAccessType and RequestLoginAccessType accept
 * anonymous users, but RequestUserAccessType does not. RequestUserAccessType also screens non-Core
 * clients against the license product, and RequestLoginAccessType serves only Core clients.
 * Wherever a license is looked up and is missing or unavailable, the endpoint returns
 * LicenseConstants.LicenseNotAvailable without calling a support implementation.
 */
using System;
using System.Globalization;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;

using Repository.Core.Licensing;
using Repository.Core.Resource.Support;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    internal class RequestAccessTypeResource : IRequestAccessTypeResource
    {
        private readonly IUserContext _userContext;
        private readonly IPrivileges _privileges;
        private readonly ILicenseVault _licenseVault;
        private readonly ILogMaster _logMaster;
        /// <summary>
        /// Both supports are wrapped in Lazy, so only the implementation that GetResourceSupport
        /// actually selects is created, on first use.
        /// </summary>
        private readonly Lazy<ILefRequestAccessTypeResourceSupport> _lefRequestAccessTypeResourceSupport;
        private readonly Lazy<ILicenseServiceRequestAccessTypeResourceSupport> _licenseServiceRequestAccessTypeResourceSupport;

        public RequestAccessTypeResource(
            IQSLogManager logManager,
            IUserContext userContext,
            IPrivileges privileges,
            ILicenseVault licenseVault,
            ILogMaster logMaster,
            Lazy<ILefRequestAccessTypeResourceSupport> lefRequestAccessTypeResourceSupport,
            Lazy<ILicenseServiceRequestAccessTypeResourceSupport> licenseServiceRequestAccessTypeResourceSupport)
        {
            _userContext = userContext;
            _privileges = privileges;
            _licenseVault = licenseVault;
            _logMaster = logMaster;
            _lefRequestAccessTypeResourceSupport = lefRequestAccessTypeResourceSupport;
            _licenseServiceRequestAccessTypeResourceSupport = licenseServiceRequestAccessTypeResourceSupport;
            // The log manager itself is kept because the audit logging calls take it as an
            // argument.
            LogManager = logManager;
        }

        private IQSLogManager LogManager { get; }

        #region Rest endpoints

        [RESTMethodLogging(ManualLogging = true, Service = GarvovexService.CentralNode)]
        public AccessTypeResult RequestAccessType(AccessTypeRequest item, bool precheck = false)
        {
            // A failed validation returns its prepared result directly, before any license lookup.
            if (!ValidateRequest(item, true, out AccessTypeResult result, out var currentUser)) return result;

            if (!TryGetAvailableLicenseElevated(out var license)) return LicenseConstants.LicenseNotAvailable;

            // With precheck set, the promise variant for non-named access is used instead of the
            // normal request; both go to the support picked by the license.
            return (precheck) 
                ? GetResourceSupport(license).RequestAccessTypePromiseNonNamed(license, item, currentUser)
                : GetResourceSupport(license).RequestAccessType(license, item, currentUser);
        }

        [RESTMethodLogging(ManualLogging = true, Service = GarvovexService.CentralNode)]
        public AccessTypeResult RequestUserAccessType(AccessTypeRequest item, SenseClientType clientType = SenseClientType.Undefined)
        {
            if (!ValidateRequest(item, false, out AccessTypeResult result, out var currentUser)) return result;

            // License availability is checked before the client screening below, so an unavailable
            // license gives the same answer for every client type.
            if (!TryGetAvailableLicenseElevated(out var license)) return LicenseConstants.LicenseNotAvailable;

            // Core clients skip the product screening entirely and go straight to the support
            // implementation.
            if (clientType != SenseClientType.Core)
            {
                // This elevation scope is separate from the one in TryGetAvailableLicenseElevated
                // and covers the product and test-license checks below.
                using (_privileges.ElevatePrivileges()) // to check license
                {
                    try
                    {
                        // Validate license to use
                        switch (license.LicenseEntity.Product)
                        {
                            case ProductEnum.Core: // Platform license not allowed to give user access to Mobile/Desktop
                                // Each denial is written as a 400 audit security entry, and the
                                // session ID is logged through ToHashedGuid, giving null when the
                                // session ID is null.
                                _logMaster.AddAuditSecurityLogging(LogManager, GetType(), _userContext, SecurityClass.Security, string.Empty, "0", null, "/qrs/requestuseraccesstype", UseCase.Reports, 400,
                                    "Platform license not allowed to give user access to Mobile/Desktop", string.Format(CultureInfo.InvariantCulture, "Platform license not allowed to give user access to Mobile/Desktop for User: '{0}' for requestSessionId: '{1}'", _userContext.CurrentRealUser().UserName(), item.SessionID?.ToHashedGuid()));
                                return LicenseConstants.LicenseNotAvailable;
                            case ProductEnum.Qv: // Desktop client
                                // The desktop product grants named access at once, without
                                // consulting either support implementation.
                                return new AccessTypeResult() { AccessGranted = true, AccessType = AccessTypeEnum.Named, AccessTypeResultCode = AccessTypeResultCodeEnum.Success };
                            case ProductEnum.Qsm: // Mobile client
                                // Undefined is the parameter's default, so a caller that passed no
                                // client type is denied when the license is a test license.
                                if (clientType == SenseClientType.Undefined && license.IsTestLicense)
                                {
                                    _logMaster.AddAuditSecurityLogging(LogManager, GetType(), _userContext, SecurityClass.Security, string.Empty, "0", null, "/qrs/requestuseraccesstype", UseCase.Reports, 400,
                                        "Test license not allowed to give user access to Mobile/Desktop", string.Format(CultureInfo.InvariantCulture, "Test license not allowed to give user access to Desktop client for User: '{0}' for requestSessionId: '{1}'", _userContext.CurrentRealUser().UserName(), item.SessionID?.ToHashedGuid()));
                                    return LicenseConstants.LicenseNotAvailable;
                                }
                                // A BlackBerry client needs the dedicated license feature; other
                                // client types pass this check.
                                if (clientType == SenseClientType.BlackBerry && !license.HasQsmBlackBerryDynamics)
                                {
                                    _logMaster.AddAuditSecurityLogging(LogManager, GetType(), _userContext, SecurityClass.Security, string.Empty, "0", null, "/qrs/requestuseraccesstype", UseCase.Reports, 400,
                                        "QSM BlackBerry Dynamics client not allowed access without corresponding license feature", string.Format(CultureInfo.InvariantCulture, "QSM BlackBerry Dynamics client not allowed access due to missing license feature for User: '{0}' for requestSessionId: '{1}'", _userContext.CurrentRealUser().UserName(), item.SessionID?.ToHashedGuid()));
                                    return LicenseConstants.LicenseNotAvailable;
                                }

                                // Only the mobile product leaves the switch normally, then reaches
                                // the support implementation after the elevation scope ends.
                                break;
                            default:
                                // This exception is caught just below, so an unknown product ends
                                // as a 500 audit entry and LicenseNotAvailable rather than an
                                // error to the caller.
                                throw new ArgumentOutOfRangeException(FormattableString.Invariant($"Unhandled product when requesting user access: {license.LicenseEntity.Product}"));  
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the screening, including one from the audit logging
                        // above, is logged with status 500 and converted to LicenseNotAvailable.
                        _logMaster.AddAuditSecurityLogging(LogManager, GetType(), _userContext, SecurityClass.Security, string.Empty, "0", null, "/qrs/requestuseraccesstype", UseCase.Reports, 500,
                            "Exception occurred in RequestUserAccessTypeInternal()",
                            string.Format(CultureInfo.InvariantCulture, "Error occurred in method RequestUserAccessTypeInternal() for User: '{0}' for requestSessionId: '{1}', exception was: '{2}'",
                                _userContext.CurrentRealUser().UserName(), item.SessionID?.ToHashedGuid(), ex.Message), exception: null, opidLogging: true, QSLogLevel.Error);
                        
                        return LicenseConstants.LicenseNotAvailable;
                    }
                }
            }

            // Reached by Core clients and by non-Core clients whose mobile-product license passed
            // screening.
            return GetResourceSupport(license).RequestUserAccessType(license, item, currentUser, clientType);
        }
        
        [RESTMethodLogging(ManualLogging = true, Service = GarvovexService.CentralNode)]
        public AccessTypeResult RequestLoginAccessType(AccessTypeRequest item, SenseClientType clientType = SenseClientType.Undefined)
        {
            if (!ValidateRequest(item, true, out var response, out var currentUser)) return response;

            // Only Core clients get a login access decision; every other client type is answered
            // with NoAvailableAccessType without looking up a license.
            switch (clientType)
            {
                case SenseClientType.Core:

                    // Get license
                    if (!TryGetAvailableLicenseElevated(out var license)) return LicenseConstants.LicenseNotAvailable;

                    return GetResourceSupport(license).RequestLoginAccessType(license, item, currentUser);
                default:
                    return LicenseConstants.NoAvailableAccessType;
            }
        }

        #endregion

        #region Private
        /// <summary>
        /// Normalizes the request in place and identifies the caller, returning false with a ready
        /// result when the caller may not proceed.
        /// </summary>
        private bool ValidateRequest(AccessTypeRequest item, bool allowAnonymous, out AccessTypeResult result, out User currentUser)
        {
            // Verify request
            if (String.IsNullOrEmpty(item.SessionID))
            {
                // A null or empty session ID falls back to the proxy session of the current user
                // context.
                item.SessionID = _userContext.ProxySession;
            }

            // Lowercasing with the invariant culture gives later handling a single casing, so a
            // session ID sent as AB12 is passed on as ab12.
            item.SessionID = item.SessionID.ToLower(CultureInfo.InvariantCulture);

            // Fetch identity info
            currentUser = _userContext.CurrentRealUser();

            // Verify that we actually got a user
            if (currentUser.ID == Guid.Empty && !(currentUser.IsAnonymous() && allowAnonymous))
            {
                // We got a anonymous user, but system is not allowed to be accessed by anonymous users
                result = new AccessTypeResult() { AccessGranted = false, AccessType = AccessTypeEnum.Named, AccessTypeResultCode = AccessTypeResultCodeEnum.NoAnonymousUsersAllowed, Duration = "PT0M" };
                // Rejection applies when the user has an empty ID and is not an anonymous user in
                // a call that allows anonymous users; the result carries NoAnonymousUsersAllowed
                // and a zero-minute ISO 8601 duration.
                return false;
            }

            // On success the result is null, and callers use only currentUser.
            result = null;

            return true;
        }

        private bool TryGetAvailableLicenseElevated(out ILicenseContainer license)
        {
            // Elevation lasts only while the license is fetched, because disposing the scope ends
            // it before the method returns.
            using (_privileges.ElevatePrivileges())
            {
                license = _licenseVault.GetCurrentLicenseWithoutSecurity(LicenseProductLevel.Enterprise, _userContext);
                // The property pattern yields false for a null license as well as for one whose
                // IsAvailable is false, and license keeps the fetched value in both cases.
                return license is { IsAvailable: true };
            }
        }

        private IRequestAccessTypeResourceSupport GetResourceSupport(ILicenseContainer license)
        {
            // Signed-key licenses go to the license-service support, and all other licenses go to
            // the lef support.
            return license.IsSignedKeyLicense ? _licenseServiceRequestAccessTypeResourceSupport.Value : _lefRequestAccessTypeResourceSupport.Value;
        }
        #endregion
    }
}
