/*
 * Finds the system rules associated with the resources that match a resource type and filter, for
 * one rule category. The type name is resolved through the model registry, and the matching
 * objects are loaded through a generic method chosen by reflection. The allowed-actions mask comes
 * from the security, sync or license rule engine, chosen by category. Each resource's associated
 * rules are collected with that mask. The combined list is deduplicated by ID and passed through
 * the security filter before it is returned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Localization;

namespace Repository.Core.Resource
{
    internal class SystemRuleResource : ISystemRuleResource
    {
        private readonly IExpressionBuilder _expressionBuilder;
        private readonly ILicenseRuleEngine _licenseRuleEngine;
        private readonly IRepositoryFactoryFacade _repositoryFactory;
        private readonly IRulesEngineUtil _rulesEngineUtil;
        private readonly ISecurityFilter _securityFilter;
        private readonly ISecurityRuleEngine _securityRuleEngine;
        private readonly ISyncRuleEngine _syncRuleEngine;
        private readonly IUserContext _userContext;

        public SystemRuleResource(IRepositoryFactoryFacade repositoryFactory, IRulesEngineUtil rulesEngineUtil,
            IExpressionBuilder expressionBuilder, ISecurityRuleEngine securityRuleEngine,
            ILicenseRuleEngine licenseRuleEngine, ISyncRuleEngine syncRuleEngine,
            ISecurityFilter securityFilter, IUserContext userContext)
        {
            _repositoryFactory = repositoryFactory;
            _rulesEngineUtil = rulesEngineUtil;
            _expressionBuilder = expressionBuilder;
            _securityRuleEngine = securityRuleEngine;
            _licenseRuleEngine = licenseRuleEngine;
            _syncRuleEngine = syncRuleEngine;
            _securityFilter = securityFilter;
            _userContext = userContext;
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, SecurityClassType = SecurityClass.Policy,
            UseCase = UseCase.GetAssociatedPolicies, AuditSecurityLog = true)]
        public List<SystemRule> GetAssociatedRules(string category, string resourceType, string resourceFilter = null,
            bool appendPrivileges = false)
        {
            var resources = GetResources(resourceType, resourceFilter).ToList();
            // Only the first resource decides the allowed-actions mask, and that one mask is then
            // used for every resource in the loop below.
            var resourceObject = resources.FirstOrDefault();

            if (resourceObject == null)
            {
                // create a validation exception, but do not add the property/resource to it since resource type is dynamic
                throw new ValidationFailedException(
                    () => QRS.repository_core_resource_securityruleresource_no_resource_found);
            }

            long bitActionsMask;
            // The category is matched ignoring case and then rewritten to its canonical spelling,
            // so 'security' is passed on as 'Security'. Any other value raises a validation error,
            // but only after the resources have already been loaded.
            if ("Security".Equals(category, StringComparison.OrdinalIgnoreCase))
            {
                bitActionsMask = _securityRuleEngine.GetAllowedActions(resourceObject, _userContext.Environment());
                category = "Security";
            }
            else if ("Sync".Equals(category, StringComparison.OrdinalIgnoreCase))
            {
                bitActionsMask = _syncRuleEngine.GetAllowedActions(resourceObject, _userContext.Environment());
                category = "Sync";
            }
            else if ("License".Equals(category, StringComparison.OrdinalIgnoreCase))
            {
                bitActionsMask = _licenseRuleEngine.GetAllowedActions(resourceObject, _userContext.Environment());
                category = "License";
            }
            else
            {
                throw new ValidationFailedException(() => QRS.repository_core_resource_securityruleresource_invalid_category);
            }

            IList<SystemRule> rules = new List<SystemRule>();

            foreach (IRepositoryObject resource in resources)
            {
                rules.AddRange(_rulesEngineUtil.GetAssociatedRules(category, resource, bitActionsMask));
            }

            // AdditionalInfo may be null, in which case no success message is recorded.
            if (_userContext.AdditionalInfo != null)
            {
                _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = string.Format(CultureInfo.InvariantCulture,
                        "Associated rules for user '{0}\\{1}' are fetched for category '{2}' with resource type '{3}''",
                        _userContext.CurrentUser().UserDirectory, _userContext.CurrentUser().UserId, category, resourceType);
            }

            // A rule linked to several resources is collected once per resource. Keeping one per
            // ID leaves a single copy; for example, the same rule found for two apps is returned
            // once.
            var deduplicatedRules = rules.Distinct((x, y) => x.ID == y.ID);
            return _securityFilter.Filter(deduplicatedRules, appendPrivileges).ToList();
        }

        private IEnumerable<IResourceObject> GetResources(string resourceType, string resourceFilter)
        {
            var modelInterfaceType = ModelRegistry.GetModelInterfaceType(resourceType);
            // Type.GetMethod with only a name finds public methods only, so GetResourcesGeneric
            // must stay public and keep its name for this lookup. The model interface type becomes
            // its type argument.
            return (IEnumerable<IResourceObject>)GetType()
                        .GetMethod("GetResourcesGeneric")
                        .MakeGenericMethod(modelInterfaceType)
                        .Invoke(this, new object[] { resourceFilter });
        }

        public IEnumerable<IResourceObject> GetResourcesGeneric<TResource>(string resourceFilter)
            where TResource : class, IValidatable<TResource>, IRepositoryObject
        {
            // An empty filter string is passed on as null, the same as giving no filter.
            var expressionFilter = _expressionBuilder.FromFilter<TResource>(
                    string.IsNullOrEmpty(resourceFilter) ? null : resourceFilter, CaseComparator.Lower);

            // The repository comes from the factory for the resolved type, and GetAll returns its
            // objects that match the expression.
            return _repositoryFactory.GetModelRepository<TResource>().GetAll(expressionFilter);
        }
    }
}
