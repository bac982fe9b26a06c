/*
 * Keeps virtual proxy configs consistent on write. Before an add or update, the authentication
 * method and header authentication mode are recomputed by VirtualProxyConfigValidatorExtended:
 * from the item alone on add, and from the item and its stored version on update. Sticky load
 * balancing requires the StickyLoadBalancing capability to be verified for the user. Deleting a
 * default virtual proxy fails validation unless its proxy service is already marked Deleted in the
 * same transaction, which is the case when ProxyServiceRepository deletes a service.
 */
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Core.Exceptions;
using Repository.Core.Util;
using Garvovex.Sense.Logging;
using Garvovex.Sense.Common;
using Garvovex.Sense.JsonRpc;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Expressions;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Repository
{
    internal class VirtualProxyConfigRepository : ModelRepository<VirtualProxyConfig>, IVirtualProxyConfigRepository
    {
        private readonly ITransactionUtility _transactionUtility;

        public VirtualProxyConfigRepository(
            ITypeResolver typeResolver,
            ITransactionRepository repository,
            ISecurityFilter securityFilter,
            ICollector<VirtualProxyConfig> collector,
            IQSLogManager logManager,
            IRepositoryFactoryFacade repositoryFactory,
            IAssociatedRulesUtil associatedRulesUtil,
            IExpressionBuilder expressionBuilder,
            IUserContext userContext,
            IPrivileges privileges,
            ITransactionUtility transactionUtility,
            INodeConfig nodeConfig,
            IEntityValidator<VirtualProxyConfig> validator)
            : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory,
                   associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
        {
            _transactionUtility = transactionUtility;
        }

        /// <summary>
        /// The recomputed values overwrite whatever the caller sent before the base update runs. If
        /// a capability check stops the loop, the base update is not reached for any pair in the
        /// batch.
        /// </summary>
        protected override IEnumerable<VirtualProxyConfig> ExecuteUpdateMany(IEnumerable<RepositoryObjectPair<VirtualProxyConfig>> itemPairs)
        {
            foreach (var pair in itemPairs)
            {
                var item = pair.Item;
                var persisted = pair.PersistedItem;

                var authMethod = VirtualProxyConfigValidatorExtended.GetAuthenticationMethod(item, persisted);
                var headerAuthMode = VirtualProxyConfigValidatorExtended.GetHeaderAuthenticationMode(item, persisted);

                item.AuthenticationMethod = authMethod;
                item.HeaderAuthenticationMode = headerAuthMode;

                CheckStickyLoadBalancingSupported(item);
            }

            return base.ExecuteUpdateMany(itemPairs);
        }

        protected override bool PreAddMany(ref List<VirtualProxyConfig> items)
        {
            foreach (var item in items)
            {
                // New items have no stored version, so null is passed where updates pass the
                // persisted item.
                var authMethod = VirtualProxyConfigValidatorExtended.GetAuthenticationMethod(item, null);
                var headerAuthMode = VirtualProxyConfigValidatorExtended.GetHeaderAuthenticationMode(item, null);

                item.AuthenticationMethod = authMethod;
                item.HeaderAuthenticationMode = headerAuthMode;

                CheckStickyLoadBalancingSupported(item);
            }

            // The list is passed by ref, so the base call can replace it.
            return base.PreAddMany(ref items);
        }

        protected override void ExecuteDeleteMany(IEnumerable<VirtualProxyConfig> items)
        {
            TransactionUtility.RunInTransaction(() =>
            {
                var itemsList = items.ToList();

                // Non-default configs skip the guard and are deleted normally.
                foreach (var item in itemsList.Where(item => item.DefaultVirtualProxy))
                {
                    // The stored copy is read to reach the owning proxy service through its first
                    // ProxyServiceSettingss entry; First() throws if that collection is empty.
                    var persistedItem = Get(item.ID);

                    // GetItemState is only consulted when a transaction is active; otherwise the
                    // flag is false and the delete is refused.
                    var isProxyServiceDeleted = _transactionUtility.IsInTransaction &&
                                                _transactionUtility.GetItemState<ProxyService>(
                                                    persistedItem.ProxyServiceSettingss.First().ProxyService.ID) ==
                                                TransactionItemState.Deleted;

                    // If Proxy Service is being removed in the transaction, allow the deletion of its default virtual proxy.
                    // This is a workaround to support FE deleting an entire node.
                    if (isProxyServiceDeleted) continue;

                    // The first default config whose service is not being deleted aborts the whole
                    // batch, and the base delete is never reached for any item.
                    var brokenRules = new IBrokenRule[] { new BrokenRule(item, () => QRS.repository_core_proxyservice_defaultvirtualproxy_missingormany) };

                    throw new ValidationFailedException(brokenRules);
                }

                base.ExecuteDeleteMany(itemsList);
            });
        }

        /// <summary>
        /// Configs without sticky load balancing need no capability check.
        /// </summary>
        private void CheckStickyLoadBalancingSupported(VirtualProxyConfig item)
        {
            if (item.UseStickyLoadBalancing)
                UserContext.VerifyCapabilityEnabled("StickyLoadBalancing");
        }
    }
}
