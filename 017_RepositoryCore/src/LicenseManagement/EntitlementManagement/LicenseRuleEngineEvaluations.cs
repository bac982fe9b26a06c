/*
 * Answers, once per instance, whether the current real user may assign or consume each kind of
 * license access, and caches every answer. Each Allowed property first checks its nullable flag;
 * on the first read it loads entries from its repository and asks the rule engine about each one,
 * passing the user, the environment and LicenseActions.UseAccessType, then stores the outcome. The
 * matching Evaluated property reports whether that check has run without starting it. The two
 * consume checks also keep the entry they picked, and the Consumable properties hand it out.
 */
using System;
using System.Linq;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Core.Resource.Support;

namespace Repository.Core.LicenseManagement.EntitlementManagement
{
    /// <summary>
    /// Responsible for doing all rules engine evaluations related to quota consumption check only once and storing result locally.
    /// </summary>
    internal class LicenseRuleEngineEvaluations : ILicenseRuleEngineEvaluations
    {
        /// <summary>
        /// The repositories and the rule engine are Lazy, so none of them is resolved until some
        /// Allowed property is first read.
        /// </summary>
        private readonly Lazy<IModelRepository<LicenseUserAccessGroup>> _userAccessGroupRepository;
        private readonly Lazy<IModelRepository<LicenseLoginAccessType>> _loginAccessTypeRepository;
        private readonly Lazy<IModelRepository<LicenseProfessionalAccessGroup>> _professionalAccessGroupRepository;
        private readonly Lazy<IModelRepository<LicenseAnalyzerAccessGroup>> _analyzerAccessGroupRepository;
        private readonly Lazy<IModelRepository<LicenseAnalyzerTimeAccessType>> _analyzerTimeAccessTypeRepository;
        private readonly Lazy<ILicenseRuleEngine> _licenseRuleEngine;
        private readonly IUserContext _userContext;

        /// <summary>
        /// Null means not yet evaluated; the getters set these flags only once and nothing in this
        /// class resets them, so a false result is cached as firmly as a true one.
        /// </summary>
        private bool? _okToAssignUserAccess;
        private bool? _okToConsumeLoginAccess;
        private bool? _okToAssignProfessional;
        private bool? _okToAssignAnalyzer;
        private bool? _okToConsumeAnalyzerTime;
        /// <summary>
        /// Set only by ConsumeAnalyzerTimeAllowed, and stays null when no entry qualified.
        /// </summary>
        private LicenseAnalyzerTimeAccessType _consumableAnalyzerTime;
        private LicenseLoginAccessType _consumableLoginAccess;

        public LicenseRuleEngineEvaluations(Lazy<IModelRepository<LicenseUserAccessGroup>> userAccessGroupRepository,
            Lazy<IModelRepository<LicenseLoginAccessType>> loginAccessTypeRepository,
            Lazy<IModelRepository<LicenseProfessionalAccessGroup>> professionalAccessGroupRepository,
            Lazy<IModelRepository<LicenseAnalyzerAccessGroup>> analyzerAccessGroupRepository,
            Lazy<IModelRepository<LicenseAnalyzerTimeAccessType>> analyzerTimeAccessTypeRepository,
            Lazy<ILicenseRuleEngine> licenseRuleEngine, 
            IUserContext userContext)
        {
            _userAccessGroupRepository = userAccessGroupRepository;
            _loginAccessTypeRepository = loginAccessTypeRepository;
            _professionalAccessGroupRepository = professionalAccessGroupRepository;
            _analyzerAccessGroupRepository = analyzerAccessGroupRepository;
            _analyzerTimeAccessTypeRepository = analyzerTimeAccessTypeRepository;
            _licenseRuleEngine = licenseRuleEngine;
            _userContext = userContext;
        }

        /// <summary>
        /// Reading these runs the matching Allowed check first when needed, so they never return an
        /// unevaluated field, and they give null when consumption is denied.
        /// </summary>
        public LicenseLoginAccessType ConsumableLoginAccess => ConsumeLoginAccessAllowed ? _consumableLoginAccess : null;
        public LicenseAnalyzerTimeAccessType ConsumableAnalyzerTime => ConsumeAnalyzerTimeAllowed ? _consumableAnalyzerTime : null;

        public bool AssignUserAccessAllowed
        {
            get
            {
                if (_okToAssignUserAccess.HasValue)
                {
                    return _okToAssignUserAccess.Value;
                }

                // Any stops at the first group the rule engine approves, and an empty repository
                // gives false.
                _okToAssignUserAccess = _userAccessGroupRepository.Value.GetAll().Any(group => _licenseRuleEngine.Value.Evaluate(_userContext.CurrentRealUser(), _userContext.Environment(), @group, LicenseActions.UseAccessType));
                return _okToAssignUserAccess.Value;
            }
        }

        /// <summary>
        /// Lets callers ask whether the check has already run without triggering the repository
        /// query.
        /// </summary>
        public bool AssignUserAccessEvaluated => _okToAssignUserAccess.HasValue;

        public bool ConsumeLoginAccessAllowed
        {
            get
            {
                if (_okToConsumeLoginAccess.HasValue)
                {
                    return _okToConsumeLoginAccess.Value;
                }

                bool Predicate(LicenseLoginAccessType x) => _licenseRuleEngine.Value.Evaluate(_userContext.CurrentRealUser(), _userContext.Environment(), x, LicenseActions.UseAccessType);

                // Only types with AssignedTokens above zero are loaded, and the rule engine
                // filters them before the remaining count is checked. For example, A (allowed, 0
                // remaining) is skipped and B (allowed, 2 remaining) is chosen.
                _consumableLoginAccess = _loginAccessTypeRepository.Value
                    .GetAll(x => x.AssignedTokens > 0)
                    .Where(Predicate)
                    .FirstOrDefault(l => l.RemainingAccessTypes > 0);

                // A null pick means no type passed all three filters, so consumption is denied.
                _okToConsumeLoginAccess = _consumableLoginAccess != null;
                return _okToConsumeLoginAccess.Value;
            }
        }

        public bool ConsumeLoginAccessEvaluated => _okToConsumeLoginAccess.HasValue;

        public bool AssignProfessionalAllowed
        {
            get
            {
                if (_okToAssignProfessional.HasValue)
                {
                    return _okToAssignProfessional.Value;
                }

                _okToAssignProfessional = _professionalAccessGroupRepository.Value.GetAll().Any(group => _licenseRuleEngine.Value.Evaluate(_userContext.CurrentRealUser(), _userContext.Environment(), group, LicenseActions.UseAccessType));
                return _okToAssignProfessional.Value;
            }
        }

        public bool AssignProfessionalEvaluated => _okToAssignProfessional.HasValue;

        public bool AssignAnalyzerAllowed
        {
            get
            {
                if (_okToAssignAnalyzer.HasValue)
                {
                    return _okToAssignAnalyzer.Value;
                }

                _okToAssignAnalyzer = _analyzerAccessGroupRepository.Value.GetAll().Any(group => _licenseRuleEngine.Value.Evaluate(_userContext.CurrentRealUser(), _userContext.Environment(), group, LicenseActions.UseAccessType));
                return _okToAssignAnalyzer.Value;
            }
        }

        public bool AssignAnalyzerEvaluated => _okToAssignAnalyzer.HasValue;

        public bool ConsumeAnalyzerTimeAllowed
        {
            get
            {
                if (_okToConsumeAnalyzerTime.HasValue)
                {
                    return _okToConsumeAnalyzerTime.Value;
                }

                // Unlike the login check, nothing here tests a remaining count. The first type
                // with AssignedUnits above zero that the rule engine approves is chosen.
                _consumableAnalyzerTime = _analyzerTimeAccessTypeRepository.Value
                    .GetAll(x => x.AssignedUnits > 0)
                    .FirstOrDefault(accessType => _licenseRuleEngine.Value.Evaluate(_userContext.CurrentRealUser(), _userContext.Environment(), accessType, LicenseActions.UseAccessType));

                _okToConsumeAnalyzerTime = _consumableAnalyzerTime != null;
                return _okToConsumeAnalyzerTime.Value;
            }
        }

        public bool ConsumeAnalyzerTimeEvaluated => _okToConsumeAnalyzerTime.HasValue;
    }
}
