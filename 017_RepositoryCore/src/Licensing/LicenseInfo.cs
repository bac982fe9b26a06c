/*
 * Works out how much of a license is used and how much is left, in three pools: tokens shared by
 * user and login access, professional seats and analyzer seats. Each pool's total comes from the
 * license container, and the counts come from the repositories, read inside a scope returned by
 * DisableSecurity. The Get*Details methods load a pool once into an array and hand that same
 * snapshot to the private counting helpers. Each CanAdd* method checks its pool's remaining amount
 * against the cost of the requested count. Every remaining-amount method returns -1 when the
 * license is missing, unavailable or has no positive total for that pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Repository.Core.Licensing.Extensions;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Licensing
{
    internal class LicenseInfo : ILicenseInfo
    {
        /// <summary>
        /// MaxParallelSessions, LoginAccessUnavailableDuration and LoginAccessDuration are not read
        /// anywhere in the code below.
        /// </summary>
        internal static int MaxParallelSessions { get { return 5; } }
        /// <summary>
        /// One login access costs a tenth of a token, so ten logins use one token. Counts are
        /// rounded up with Math.Ceiling, so a single login still uses a whole token.
        /// </summary>
        internal static double LoginAccessCost { get { return 0.1; } }
        internal static double UserAccessCost { get { return 1; } }

        internal static TimeSpan LoginAccessUnavailableDuration { get; } = TimeSpan.FromDays(28);
        internal static TimeSpan LoginAccessDuration { get; } = TimeSpan.FromHours(1);
        /// <summary>
        /// AllowDelete compares a record's LastUsed against this period.
        /// </summary>
        internal static TimeSpan QuarantineDuration { get; } = TimeSpan.FromDays(7);
        internal static TimeSpan UsageSessionCleanupTimeout { get; } = TimeSpan.FromMinutes(6);
        /// <summary>
        /// XmlConvert turns the six-minute timeout into an ISO 8601 duration string ("PT6M") for
        /// consumers that need the text form.
        /// </summary>
        internal static string UsageSessionCleanupIso8601Duration { get; } = System.Xml.XmlConvert.ToString(UsageSessionCleanupTimeout);

        /// <summary>
        /// Each repository is wrapped in Lazy and is only resolved the first time a method reads
        /// its Value.
        /// </summary>
        private readonly Lazy<IModelRepository<LicenseUserAccessType>> _licenseUserAccessTypeRepository;
        private readonly Lazy<IModelRepository<LicenseLoginAccessType>> _licenseLoginAccessTypeRepository;
        private readonly Lazy<IModelRepository<LicenseLoginAccessUsage>> _licenseLoginAccessUsageRepository;
        private readonly Lazy<IModelRepository<LicenseAnalyzerAccessType>> _licenseAnalyzerAccessTypeRepository;
        private readonly Lazy<IModelRepository<LicenseProfessionalAccessType>> _licenseProfessionalAccessTypeRepository;
        protected readonly IPrivileges _privileges;

        public LicenseInfo(Lazy<IModelRepository<LicenseUserAccessType>> licenseUserAccessTypeRepository,
            Lazy<IModelRepository<LicenseLoginAccessType>> licenseLoginAccessTypeRepository,
            Lazy<IModelRepository<LicenseLoginAccessUsage>> licenseLoginAccessUsageRepository,
            Lazy<IModelRepository<LicenseAnalyzerAccessType>> licenseAnalyzerAccessType,
            Lazy<IModelRepository<LicenseProfessionalAccessType>> licenseProfessionalAccessTypeRepository,
            IPrivileges privileges)
        {
            _licenseUserAccessTypeRepository = licenseUserAccessTypeRepository;
            _licenseLoginAccessTypeRepository = licenseLoginAccessTypeRepository;
            _licenseLoginAccessUsageRepository = licenseLoginAccessUsageRepository;
            _licenseAnalyzerAccessTypeRepository = licenseAnalyzerAccessType;
            _licenseProfessionalAccessTypeRepository = licenseProfessionalAccessTypeRepository;
            _privileges = privileges;
        }

        /// <summary>
        /// Subtracts token use by users (one token per distinct user) and by logins (allocated plus
        /// unavailable, each rounded up) from the license's token total. For example, with 100
        /// tokens, 30 users, login types with 15 and 5 assigned (2 + 1) and 4 unlinked usages (1),
        /// the result is 66.
        /// </summary>
        public int GetAvailableTokens(ILicenseContainer license)
        {
            // -1 signals "no token pool", and the CanAdd checks rely on it always failing a
            // non-negative requirement.
            if (license == null || !license.IsAvailable || !license.HasTokens)
            {
                return -1;
            }

            var totalTokens = license.TotalTokens;

            if (totalTokens <= 0)
            {
                return -1;
            }

            // Tokens used for regular users
            int tokensUsedByUsers;

            using (_privileges.DisableSecurity())
            {
                // SpecialCount counts distinct users, so one user holding several user access
                // records uses only one token.
                tokensUsedByUsers = (int)Math.Ceiling(_licenseUserAccessTypeRepository.Value.GetAll().SpecialCount() * UserAccessCost);
            }
            
            // Tokens used for login access
            var tokensUsedByLoginAccess = GetAllocatedLoginAccessTypes() + GetUnavailableLoginAccessTypes();

            // The result can go below zero when more is assigned than the license holds.
            return totalTokens - tokensUsedByUsers - tokensUsedByLoginAccess;
        }

        /// <summary>
        /// Every professional record counts against the seat total, including quarantined and
        /// excess ones, with distinct users counted once.
        /// </summary>
        public int GetAvailableProfessionalUsers(ILicenseContainer license)
        {
            if (license == null || !license.IsAvailable || !license.HasProfessional)
            {
                return -1;
            }

            var totalAnalyzer = license.Professional;

            if (totalAnalyzer <= 0)
            {
                return -1;
            }

            int analyzerCount;

            using (_privileges.DisableSecurity())
            {
                analyzerCount = _licenseProfessionalAccessTypeRepository.Value.GetAll().SpecialCount();
            }

            return totalAnalyzer - analyzerCount;
        }

        /// <summary>
        /// Follows the same rules as the professional count, using the license's analyzer total and
        /// the analyzer records.
        /// </summary>
        public int GetAvailableAnalyzerUsers(ILicenseContainer license)
        {
            if (license == null || !license.IsAvailable || !license.HasAnalyzer)
            {
                return -1;
            }

            var totalAnalyzer = license.Analyzer;

            if (totalAnalyzer <= 0)
            {
                return -1;
            }

            int analyzerCount;

            using (_privileges.DisableSecurity())
            {
                analyzerCount = _licenseAnalyzerAccessTypeRepository.Value.GetAll().SpecialCount();
            }

            return totalAnalyzer - analyzerCount;
        }

        /// <summary>
        /// The array is filled once inside the security-disabled scope. Passing it to each helper
        /// keeps all three numbers from the same snapshot, and the helpers skip their own GetAll.
        /// </summary>
        public void GetUserAccessTypeDetails(out int allocated, out int used, out int quarantined)
        {
            LicenseUserAccessType[] types;

            using (_privileges.DisableSecurity())
            {
                types = _licenseUserAccessTypeRepository.Value.GetAll().ToArray();
            }

            // Allocated and used count distinct users, while quarantined counts individual
            // records.
            allocated = GetAllocatedUserAccessTypes(types);
            used = GetUsedUserAccessTypes(types);
            quarantined = GetQuarantinedUserAccessTypes(types);
        }

        /// <summary>
        /// The login helpers read their repositories themselves, outside any DisableSecurity scope,
        /// so each number comes from a separate query.
        /// </summary>
        public void GetLoginAccessTypeDetails(out int allocated, out int used, out int unavailable)
        {
            allocated = GetAllocatedLoginAccessTypes();
            used = GetUsedLoginAccessTypes();
            unavailable = GetUnavailableLoginAccessTypes();
        }

        /// <summary>
        /// Like the user details, this works from one array snapshot; total is given by the caller
        /// rather than read from a license.
        /// </summary>
        public void GetProfessionalAccessTypeDetails(int total, out int allocated, out int used, out int quarantined, out int excess, out int available)
        {
            LicenseProfessionalAccessType[] professionalAccessTypes;

            using (_privileges.DisableSecurity())
            {
                professionalAccessTypes = _licenseProfessionalAccessTypeRepository.Value.GetAll().ToArray();
            }

            allocated = GetAllocatedProfessionalAccessTypes(professionalAccessTypes);
            used = GetUsedProfessionalAccessTypes(professionalAccessTypes);
            quarantined = GetQuarantinedProfessionalAccessTypes(professionalAccessTypes);
            excess = GetExcessProfessionalAccessTypes(professionalAccessTypes);
            // Used is not subtracted because it is a subset of allocated. For example, with a
            // total of 10, 4 allocated users, 2 quarantined and 1 excess record, 3 are available.
            available = total  - (allocated + quarantined + excess);
        }

        public void GetAnalyzerAccessTypeDetails(int total, out int allocated, out int used, out int quarantined, out int excess, out int available)
        {
            LicenseAnalyzerAccessType[] analyzerAccessTypes;

            using (_privileges.DisableSecurity())
            {
                analyzerAccessTypes = _licenseAnalyzerAccessTypeRepository.Value.GetAll().ToArray();
            }

            allocated = GetAllocatedAnalyzerAccessTypes(analyzerAccessTypes);
            used = GetUsedAnalyzerAccessTypes(analyzerAccessTypes);
            quarantined = GetQuarantinedAnalyzerAccessTypes(analyzerAccessTypes);
            excess = GetExcessAnalyzerAccessTypes(analyzerAccessTypes);
            // Same arithmetic as for professional seats: total 10 minus (4 + 2 + 1) leaves 3.
            available = total  - (allocated + quarantined + excess);
        }

        /// <summary>
        /// Every helper below falls back to a full GetAll when it is given no collection.
        /// </summary>
        private int GetUsedUserAccessTypes(IEnumerable<LicenseUserAccessType> userAccessTypes = null)
        {
            userAccessTypes = userAccessTypes ?? _licenseUserAccessTypeRepository.Value.GetAll();

            // A user counts as used only if they are not quarantined and have at least one usage
            // entry; a null usage collection counts as unused.
            return (int)Math.Ceiling(userAccessTypes.SpecialCount(x => !x.Quarantined && x.LicenseUserAccessUsages != null && x.LicenseUserAccessUsages.Count > 0) * UserAccessCost);
        }

        private int GetAllocatedUserAccessTypes(IEnumerable<LicenseUserAccessType> userAccessTypes = null)
        {
            userAccessTypes = userAccessTypes ?? _licenseUserAccessTypeRepository.Value.GetAll();

            return (int)Math.Ceiling(userAccessTypes.SpecialCount(x => !x.Quarantined) * UserAccessCost);
        }

        private int GetQuarantinedUserAccessTypes(IEnumerable<LicenseUserAccessType> userAccessTypes = null)
        {
            userAccessTypes = userAccessTypes ?? _licenseUserAccessTypeRepository.Value.GetAll();

            // Plain Count rather than SpecialCount, so two quarantined records of one user count
            // as two.
            return (int)Math.Ceiling(userAccessTypes.Count(x => x.Quarantined) * UserAccessCost);
        }

        private int GetAllocatedLoginAccessTypes(IEnumerable<LicenseLoginAccessType> loginAccessTypes = null)
        {
            loginAccessTypes = loginAccessTypes ?? _licenseLoginAccessTypeRepository.Value.GetAll();

            // Each login type is rounded up before summing, so two types with one assignment each
            // give 1 + 1 = 2 tokens, not Math.Ceiling(0.2) = 1.
            return loginAccessTypes.Sum(x => (int)Math.Ceiling(x.AssignedAccessTypes * LoginAccessCost));
        }

        private int GetUsedLoginAccessTypes()
        {
            // The IDs are copied to a list first, and then one GetCount query runs per login type,
            // with each type's usage cost rounded up on its own.
            return _licenseLoginAccessTypeRepository.Value.GetAll()
                .Select(x => x.ID)
                .ToList()
                .Sum(id => (int)Math.Ceiling(_licenseLoginAccessUsageRepository.Value.GetCount(x => x.LoginAccessType != null && x.LoginAccessType.ID == id) * LoginAccessCost));
        }

        /// <summary>
        /// Usages no longer linked to a login type still use tokens, rounded up as one group: 4
        /// such usages cost Math.Ceiling(0.4) = 1.
        /// </summary>
        private int GetUnavailableLoginAccessTypes()
        {
            return (int)Math.Ceiling(_licenseLoginAccessUsageRepository.Value.GetCount(x => x.LoginAccessType == null) * LoginAccessCost);
        }

        private int GetAllocatedProfessionalAccessTypes(IEnumerable<LicenseProfessionalAccessType> professionalAccessTypes = null)
        {
            professionalAccessTypes = professionalAccessTypes ?? _licenseProfessionalAccessTypeRepository.Value.GetAll();

            // Excess records are kept apart from allocated ones here, so the Details sum counts
            // each record at most once across allocated, quarantined and excess.
            return professionalAccessTypes.SpecialCount(x => !x.Quarantined && !x.Excess);
        }

        private int GetUsedProfessionalAccessTypes(IEnumerable<LicenseProfessionalAccessType> professionalAccessTypes = null)
        {
            professionalAccessTypes = professionalAccessTypes ?? _licenseProfessionalAccessTypeRepository.Value.GetAll();

            return professionalAccessTypes.SpecialCount(x => !x.Quarantined && !x.Excess && x.LicenseProfessionalAccessUsages != null && x.LicenseProfessionalAccessUsages.Count > 0);
        }

        private int GetQuarantinedProfessionalAccessTypes(IEnumerable<LicenseProfessionalAccessType> professionalAccessTypes = null)
        {
            professionalAccessTypes = professionalAccessTypes ?? _licenseProfessionalAccessTypeRepository.Value.GetAll();

            // Counts records rather than distinct users, the same as the quarantined and excess
            // analyzer counts below.
            return professionalAccessTypes.Count(x => x.Quarantined);
        }

        private int GetExcessProfessionalAccessTypes(IEnumerable<LicenseProfessionalAccessType> professionalAccessTypes = null)
        {
            professionalAccessTypes = professionalAccessTypes ?? _licenseProfessionalAccessTypeRepository.Value.GetAll();

            return professionalAccessTypes.Count(x => x.Excess);
        }

        private int GetAllocatedAnalyzerAccessTypes(IEnumerable<LicenseAnalyzerAccessType> analyzerAccessTypes = null)
        {
            analyzerAccessTypes = analyzerAccessTypes ?? _licenseAnalyzerAccessTypeRepository.Value.GetAll();

            return analyzerAccessTypes.SpecialCount(x => !x.Quarantined && !x.Excess);
        }

        private int GetUsedAnalyzerAccessTypes(IEnumerable<LicenseAnalyzerAccessType> analyzerAccessTypes = null)
        {
            analyzerAccessTypes = analyzerAccessTypes ?? _licenseAnalyzerAccessTypeRepository.Value.GetAll();

            return analyzerAccessTypes.SpecialCount(x => !x.Quarantined && !x.Excess && x.LicenseAnalyzerAccessUsages != null && x.LicenseAnalyzerAccessUsages.Count > 0);
        }

        private int GetQuarantinedAnalyzerAccessTypes(IEnumerable<LicenseAnalyzerAccessType> analyzerAccessTypes = null)
        {
            analyzerAccessTypes = analyzerAccessTypes ?? _licenseAnalyzerAccessTypeRepository.Value.GetAll();

            return analyzerAccessTypes.Count(x => x.Quarantined);
        }

        private int GetExcessAnalyzerAccessTypes(IEnumerable<LicenseAnalyzerAccessType> analyzerAccessTypes = null)
        {
            analyzerAccessTypes = analyzerAccessTypes ?? _licenseAnalyzerAccessTypeRepository.Value.GetAll();

            return analyzerAccessTypes.Count(x => x.Excess);
        }

        /// <summary>
        /// Needs one whole token per requested user: with 3 tokens left, a count of 3 passes and 4
        /// fails.
        /// </summary>
        public bool CanAddUserAccessType(ILicenseContainer license, int count = 1)
        {
            if (license == null || !license.IsAvailable)
            {
                return false;
            }

            var availableTokens = GetAvailableTokens(license);

            // A -1 from GetAvailableTokens fails this check for any non-negative count.
            return availableTokens >= UserAccessCost * count;
        }

        public bool CanAddLoginAccessType(ILicenseContainer license, int count = 1)
        {
            // Subscription licenses never allow new login access types; LicenseEntity is read only
            // after the null and availability checks pass.
            if (license == null || !license.IsAvailable || license.LicenseEntity.IsSubscription)
            {
                return false;
            }

            var availableTokens = GetAvailableTokens(license);

            // The cost is compared before rounding: with 0 tokens left even one login (0.1) fails,
            // and with 1 token left up to ten logins pass.
            return availableTokens >= LoginAccessCost * count;
        }

        public bool CanAddProfessionalAccessType(ILicenseContainer license, int count = 1)
        {
            if (license == null || !license.IsAvailable)
            {
                return false;
            }

            var available = GetAvailableProfessionalUsers(license);

            // Seat counts are whole numbers, so this compares the remaining seats directly with
            // count; a -1 sentinel fails for any non-negative count.
            return available >= count;
        }

        public bool CanAddAnalyzerAccessType(ILicenseContainer license, int count = 1)
        {
            if (license == null || !license.IsAvailable)
            {
                return false;
            }

            var available = GetAvailableAnalyzerUsers(license);

            return available >= count;
        }
    }
}
