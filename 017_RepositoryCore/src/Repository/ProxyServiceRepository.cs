/*
 * Deletes proxy services together with each service's default virtual proxy config. Both deletes
 * run inside a single RunInTransaction call, so the config repository can see that the owning
 * service is being deleted.
 */
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Logging;
using Garvovex.Sense.Common;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Security;
using Repository.Core.Expressions;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository;

namespace Repository.Core.Repository
{
    internal class ProxyServiceRepository : ModelRepository<ProxyService>, IProxyServiceRepository
    {
        private readonly IRepositoryFactoryFacade _repositoryFactory;
        private readonly ITransactionUtility _transactionUtility;

        public ProxyServiceRepository(
            ITypeResolver typeResolver,
            ITransactionRepository repository,
            ISecurityFilter securityFilter,
            ICollector<ProxyService> collector,
            IQSLogManager logManager,
            IRepositoryFactoryFacade repositoryFactory,
            IAssociatedRulesUtil associatedRulesUtil,
            IExpressionBuilder expressionBuilder,
            IUserContext userContext,
            IPrivileges privileges,
            ITransactionUtility transactionUtility,
            INodeConfig nodeConfig,
            IEntityValidator<ProxyService> validator)
            : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory,
                   associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
        {
            _repositoryFactory = repositoryFactory;
            _transactionUtility = transactionUtility;
        }

        protected override void ExecuteDeleteMany(IEnumerable<ProxyService> items)
        {
            _transactionUtility.RunInTransaction(() =>
            {
                // The items are materialized so the base delete and the config selection work on
                // the same list.
                var itemsList = items.ToList();
                // Services are deleted first because VirtualProxyConfigRepository refuses to
                // delete a default virtual proxy unless its proxy service is already marked
                // Deleted in the current transaction.
                base.ExecuteDeleteMany(itemsList);

                // Only the first virtual proxy flagged default is taken per service. A service
                // with no default one contributes null to the list, which is passed to DeleteMany
                // unchanged.
                var vpConfigs = itemsList
                    .Select(item => item.Settings.VirtualProxies.FirstOrDefault(vp => vp.DefaultVirtualProxy))
                    .ToList();

                _repositoryFactory.GetModelRepository<VirtualProxyConfig>().DeleteMany(vpConfigs);
            });
        }
    }
}
