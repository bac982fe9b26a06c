/*
 * Counts the entities of the model type named in the parameters that match an optional filter.
 */
using System;

using Repository.Core.Expressions;
using Repository.Core.Util;
using Repository.Domain;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public class SecurityRuleAuditCountResource : ISecurityRuleAuditCountResource
    {
        private readonly IExpressionBuilder _expressionBuilder;
        private readonly IRepositoryFactoryFacade _repositoryFactory;

        public SecurityRuleAuditCountResource(IExpressionBuilder expressionBuilder, IRepositoryFactoryFacade repositoryFactory)
        {
            _expressionBuilder = expressionBuilder;
            _repositoryFactory = repositoryFactory;
        }

        public int AuditCountResources(AuditCountParameters countParameters)
        {
            Type resourceType = ModelRegistry.GetModelInterfaceType(countParameters.ResourceType);
            // An empty filter string is turned into null before it reaches the expression builder.
            var resourcePredicate = _expressionBuilder.FromFilter(resourceType,
                string.IsNullOrEmpty(countParameters.ResourceFilter) ? null : countParameters.ResourceFilter, CaseComparator.Lower);

            var repository = _repositoryFactory.GetModelRepository(resourceType);

            // The repository's element type is known only at runtime, so GetCount is bound
            // dynamically; a repository with no matching GetCount fails at runtime with a binder
            // exception, not at compile time.
            dynamic dRepository = repository;
            return dRepository.GetCount(resourcePredicate);
        }
    }
}
