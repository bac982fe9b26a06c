/*
 * Gives the rules engine access to repository data: loading objects by resource key, by type and
 * ID or by expression, listing user attribute types and referenced roles, finding custom property
 * definitions for a type, and finding rules tied to a resource. Lookups by type resolve a full
 * resource type name through ModelRegistry. That name is then compared with cached definitions or
 * with rule filters.
 */
using System;
using System.Collections.Generic;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Cache;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.RulesEngine.RuleParsing;
using Garvovex.Sense.Common;
using Repository.Core.Repository.Common;
using Repository.Core.Util;
using Repository.Domain;
using Repository.Domain.Model;
using System.Linq.Expressions;
using System.Linq;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

namespace Repository.Core.Security.RulesEngine
{
    internal class RulesEngineUtil : IRulesEngineUtil
    {
        private readonly IDynamicModelRepository _dynamicModelRepository;
        private readonly IRepositoryFactoryFacade _repositoryFactory;
        private readonly IPrivileges _privileges;
        private readonly IRuleCache _ruleCache;
        private readonly ICustomPropertyDefinitionCache _customPropertyDefinitionCache;
        private readonly ITransactionRepository _transactionRepository;
        private readonly IRepositoryEntityCache _repositoryEntityCache;
        private readonly INodeConfig _nodeConfig;
        private readonly IRuleRepository _ruleRepository;

        public RulesEngineUtil(IDynamicModelRepository dynamicModelRepository, IRepositoryFactoryFacade repositoryFactory,
            IPrivileges privileges,
            IRuleCache ruleCache, ICustomPropertyDefinitionCache customPropertyDefinitionCache,
            ITransactionRepository transactionRepository, IRepositoryEntityCache repositoryEntityCache, INodeConfig nodeConfig,
            IRuleRepository ruleRepository)
        {
            _dynamicModelRepository = dynamicModelRepository;
            _repositoryFactory = repositoryFactory;
            _privileges = privileges;
            _ruleCache = ruleCache;
            _customPropertyDefinitionCache = customPropertyDefinitionCache;
            _transactionRepository = transactionRepository;
            _nodeConfig = nodeConfig;
            _ruleRepository = ruleRepository;
            _repositoryEntityCache = repositoryEntityCache;
        }

        public object FindResourceByResourceKey(string resource)
        {
            // Expects "typeName_id". The first segment resolves the model interface type, and the
            // second must parse as a Guid or the Guid constructor throws FormatException. A key
            // without '_' fails when the second segment is indexed.
            string[] resourceKeyParsed = resource.Split('_');
            return _dynamicModelRepository.Get(ModelRegistry.GetModelInterfaceType(resourceKeyParsed[0]), new Guid(resourceKeyParsed[1]), false);
        }

        public IEnumerable<IRepositoryObject> GetAllObjects(Type resourceType)
        {
            // Null entries returned by the repository are removed.
            return _dynamicModelRepository.GetAll(resourceType).Where(f => f != null);
        }

        public IEnumerable<IRepositoryObject> FindObjects(Type type, Expression expression)
        {
            return _dynamicModelRepository.GetAll(type, expression);
        }

        public IRepositoryObject FindObject(Type type, Guid id)
        {
            // The entity cache is consulted only on single-node setups. A cache miss, or an entry
            // that is not an IRepositoryObject, falls through to the repository.
            if (_nodeConfig.SingleNodeOnly)
            {
                var cacheObj = _repositoryEntityCache.Get(id, type) as IRepositoryObject;
                if (cacheObj != null)
                {
                    return cacheObj;
                }
            }

            // The load runs with security checks disabled, and the using block ends that scope
            // whether the load returns or throws.
            using (_privileges.DisableSecurity())
            {
                return _dynamicModelRepository.Get(type, id, false);
            }
        }

        public IEnumerable<T> FindObjects<T>(Expression<Func<T, bool>> expression) where T : class, IRepositoryObject, IValidatable<T>, new()
        {
            // Goes through the typed model repository rather than the dynamic one, so T fixes the
            // model type at compile time.
            return _repositoryFactory.GetModelRepository<T>().GetAll(expression);
        }

        public IEnumerable<string> GetAllUserAttributeTypes()
        {
            //Depending on the type of User Directory Connector, SubjectAttributes may have a case different from what
            //was previously added as SubjectAttributeAssignment.Type.  For purposes of inclusion in the
            //referenceableUserAttr table, we lower case the types.
            return _transactionRepository.All<User>().SelectMany(x => x.Attributes).Select(x => x.AttributeType.ToLower()).Distinct();
        }

        public List<IRulesEngineCustomPropertyDefinition> GetCustomPropertyDefinitionsFor(Type resourceType)
        {
            var resourceTypeName = ModelRegistry.LookupResourceFullName(resourceType);
            // A definition applies when its object-type list contains the type name, ignoring
            // case. The matches are copied into a new list.
            return _customPropertyDefinitionCache.Cache
                .Where(
                    cp => cp.ObjectTypes.Contains(resourceTypeName,
                        StringComparer.OrdinalIgnoreCase)).ToList();
        }

        public bool CustomPropertyDefinitionExistsFor(Type resourceType, string cpDefName)
        {
            var resourceTypeName = ModelRegistry.LookupResourceFullName(resourceType);
            // Requires both a type match and a name match, each ignoring case; a definition with
            // no object types never matches.
            return _customPropertyDefinitionCache.Cache.Any(
                cp => cp.ObjectTypes.Any() && cp.ObjectTypes.Contains(resourceTypeName, StringComparer.OrdinalIgnoreCase) &&
                      cp.Name.Equals(cpDefName, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerable<string> GetReferencedUserRoles()
        {
            // No filtering or copying is done here; the rule cache's role collection is returned
            // as is.
            return _ruleCache.RoleCache;
        }

        public IEnumerable<Guid> GetAssociatedRules(Type resourceType, Guid id)
        {
            var resourceTypeName = ModelRegistry.LookupResourceFullName(resourceType);
            // Uses the same key form that FindResourceByResourceKey parses: type name X and ID G
            // give "X_G". Only rules whose filter equals the key exactly are returned, and the
            // query runs lazily.
            var resourceKey = resourceTypeName + "_" + id;

            return
                _ruleCache.Cache.Where(
                    f =>
                        f.SourceRuleContainer.SourceRule.ResourceFilter ==
                        resourceKey).Select(x => x.SourceRuleContainer.SourceRule.ID);
        }

        /// <summary>
        /// Gets the rules, from a given category, that are associated with the target
        /// IRepositoryObject object.
        /// </summary>
        /// <param name="category">The rule category.</param>
        /// <param name="resource">The resource to evaluate.</param>
        /// <param name="allowedActions">The allowed actions for the given resource.</param>
        /// <returns>Rules that are associated with the given resource, in the given category.</returns>
        public IEnumerable<SystemRule> GetAssociatedRules(string category, IRepositoryObject resource, long allowedActions)
        {
            // Rule IDs are first taken from the repository's evaluation rules for the resource's
            // key. They are then materialized, so the SystemRule query below filters against a
            // fixed list.
            var ruleIds = _ruleRepository.GetRulesForEvaluation(ResourceKey.GetResourceKey(resource, ModelRegistry.ModelRegistryWrapper), allowedActions, category, true).Select(p=>p.SourceRuleContainer.SourceRule.ID).ToList();
            // Rule entities are loaded by those IDs, so an ID with no stored SystemRule is simply
            // absent from the result.
            return _repositoryFactory.GetModelRepository<SystemRule>().GetAll(rule => ruleIds.Contains(rule.ID));
        }
    }
}
