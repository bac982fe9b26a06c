/*
 * Builds license access-type figures in two shapes from one shared computation: GetOverview
 * fetches the current license at Enterprise product level under elevated privileges, decides which
 * sections are enabled and fills counts from ILicenseInfo. GetInfo flattens that result into
 * AccessTypesInfo, while Overview returns it whole with analyzer time access added. Each public
 * call repeats the full lookup, since nothing is stored between calls.
 */
using Repository.Core.Licensing;
using Repository.Core.Resource.Support;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Summarises the access types against the current license ("/qrs/license/accesstypeinfo" and
    /// "/qrs/license/accesstypeoverview"); the counts come from ILicenseInfo.
    /// </summary>
    internal class AccessTypeInfoResource : IAccessTypeInfoResource
    {
        private readonly ILicenseVault _licenseVault;
        private readonly ILicenseInfo _licenseInfo;
        private readonly IUserContext _userContext;
        private readonly IPrivileges _privileges;
        private readonly ILicenseServiceAccessTypeInfoResourceSupport _licenseServiceAccessTypeInfoResourceSupport;

        public AccessTypeInfoResource(ILicenseVault licenseVault, ILicenseInfo licenseInfo, IUserContext userContext, IPrivileges privileges,
            ILicenseServiceAccessTypeInfoResourceSupport licenseServiceAccessTypeInfoResourceSupport)
        {
            _licenseVault = licenseVault;
            _licenseInfo = licenseInfo;
            _userContext = userContext;
            _privileges = privileges;
            _licenseServiceAccessTypeInfoResourceSupport = licenseServiceAccessTypeInfoResourceSupport;
        }

        public AccessTypesInfo GetInfo()
        {
            // The license is discarded, so GetInfo never asks for analyzer time access.
            var overview = GetOverview(out _);
            // For professional and analyzer access only allocated, used and quarantined carry
            // over; the overview's Total, Excess, Available and Enabled are dropped.
            return new AccessTypesInfo
            {
                TotalTokens = overview.TotalTokens,
                AvailableTokens = overview.AvailableTokens,
                UserAccessType = new AccessTypesInfoUserAccessType { TokenCost = overview.UserAccess.TokenCost, AllocatedTokens = overview.UserAccess.AllocatedTokens, UsedTokens = overview.UserAccess.UsedTokens, QuarantinedTokens = overview.UserAccess.QuarantinedTokens },
                LoginAccessType = new AccessTypesInfoLoginAccessType { TokenCost = overview.LoginAccess.TokenCost, AllocatedTokens = overview.LoginAccess.AllocatedTokens, UsedTokens = overview.LoginAccess.UsedTokens, UnavailableTokens = overview.LoginAccess.UnavailableTokens },
                ProfessionalAccessType = new AccessTypesInfoProfessionalAccessType { AllocatedTokens = overview.ProfessionalAccess.Allocated, UsedTokens = overview.ProfessionalAccess.Used, QuarantinedTokens = overview.ProfessionalAccess.Quarantined },
                AnalyzerAccessType = new AccessTypesInfoAnalyzerAccessType { AllocatedTokens = overview.AnalyzerAccess.Allocated, UsedTokens = overview.AnalyzerAccess.Used, QuarantinedTokens = overview.AnalyzerAccess.Quarantined }
            };
        }

        public AccessTypeOverview Overview()
        {
            // The out parameter lets the analyzer time lookup use the same license the counts were
            // built from.
            var overview = GetOverview(out var license);
            // Without a license there is nothing to ask the license service about.
            overview.AnalyzerTimeAccess = license == null
                ? new AccessTypeOverviewAnalyzerTimeAccessDetails()
                : _licenseServiceAccessTypeInfoResourceSupport.GetAnalyzerTimeAccessDetails(license);
            return overview;
        }

        private AccessTypeOverview GetOverview(out ILicenseContainer license)
        {
            // Elevation covers only the license fetch; its scope ends before the ILicenseInfo
            // calls, which therefore run outside it.
            using (_privileges.ElevatePrivileges())
            {
                license = _licenseVault.GetCurrentLicenseWithoutSecurity(LicenseProductLevel.Enterprise, _userContext);
            }

            // The pattern is false for a null license, so with no license, or one unavailable or
            // without tokens, TotalTokens is 0 and the user and login sections report Enabled
            // false; an available license with tokens and TotalTokens 100 yields 100.
            var tokensEnabled = license is { IsAvailable: true, HasTokens: true };
            // User and login counts come from ILicenseInfo whether or not tokens are enabled.
            _licenseInfo.GetUserAccessTypeDetails(out var userAllocated, out var userUsed, out var userQuarantined);
            _licenseInfo.GetLoginAccessTypeDetails(out var loginAllocated, out var loginUsed, out var loginUnavailable);
            // Professional and analyzer Total is read from any license present, even when
            // IsAvailable or the Has flag is false, and is 0 only with no license; only Enabled
            // follows those flags.
            return new AccessTypeOverview
            {
                TotalTokens = tokensEnabled ? license.TotalTokens : 0,
                AvailableTokens = _licenseInfo.GetAvailableTokens(license),
                TokensEnabled = tokensEnabled,
                UserAccess = new AccessTypeOverviewUserAccessDetails { Enabled = tokensEnabled, TokenCost = LicenseInfo.UserAccessCost, AllocatedTokens = userAllocated, UsedTokens = userUsed, QuarantinedTokens = userQuarantined },
                LoginAccess = new AccessTypeOverviewLoginAccessDetails { Enabled = tokensEnabled, TokenCost = LicenseInfo.LoginAccessCost, AllocatedTokens = loginAllocated, UsedTokens = loginUsed, UnavailableTokens = loginUnavailable },
                ProfessionalAccess = GetDetails(license is { IsAvailable: true, HasProfessional: true }, license?.Professional ?? 0, _licenseInfo.GetProfessionalAccessTypeDetails),
                AnalyzerAccess = GetDetails(license is { IsAvailable: true, HasAnalyzer: true }, license?.Analyzer ?? 0, _licenseInfo.GetAnalyzerAccessTypeDetails)
            };
        }

        /// <summary>
        /// A custom delegate is needed because Func and Action cannot declare out parameters; the
        /// ILicenseInfo detail methods convert to it as method groups.
        /// </summary>
        private delegate void DetailsGetter(int total, out int allocated, out int used, out int quarantined, out int excess, out int available);

        private static AccessTypeOverviewDetails GetDetails(bool enabled, int total, DetailsGetter getDetails)
        {
            // The getter receives the total and fills the five counts, which are copied unchanged
            // into the result.
            getDetails(total, out var allocated, out var used, out var quarantined, out var excess, out var available);
            return new AccessTypeOverviewDetails { Enabled = enabled, Total = total, Allocated = allocated, Used = used, Quarantined = quarantined, Excess = excess, Available = available };
        }
    }
}
