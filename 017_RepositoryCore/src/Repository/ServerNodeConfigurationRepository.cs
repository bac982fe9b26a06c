/*
 * Adds server-node-specific rules to a generic model repository around updates, deletes and adds.
 * On update, host names are stored in lower case, and a central node whose host name really
 * changes gets a new server certificate before the base update persists the pairs. A delete is
 * refused for any batch holding the central node; otherwise the license usage records tied to
 * those node IDs are removed, then the nodes, inside one RunInTransaction call. Before an add,
 * SingleNodeOnly mode refuses a second node, and a missing or blank service cluster is swapped for
 * the first stored cluster.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.Common.Security;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;

namespace Repository.Core.Repository
{
    internal class ServerNodeConfigurationRepository :
        ModelRepository<ServerNodeConfiguration>,
        IServerNodeConfigurationRepository
    {
        /// <summary>
        /// Used to open the cluster, node and license-usage repositories on demand rather than
        /// holding them.
        /// </summary>
        private readonly IRepositoryFactoryFacade _repositoryFactory;
        private readonly ITransactionUtility _transactionUtility;
        private readonly ISecuritySetup _securitySetup;
        /// <summary>
        /// Also passed to the base; here only SingleNodeOnly and the in-memory test flag are read.
        /// </summary>
        private readonly INodeConfig _nodeConfig;

        public ServerNodeConfigurationRepository(ITypeResolver typeResolver, ITransactionRepository repository,
            ISecurityFilter securityFilter, ICollector<ServerNodeConfiguration> collector,
            IQSLogManager logManager, IRepositoryFactoryFacade repositoryFactory,
            IAssociatedRulesUtil associatedRulesUtil, IExpressionBuilder expressionBuilder,
            IUserContext userContext, IPrivileges privileges, ITransactionUtility transactionUtility,
            INodeConfig nodeConfig, IEntityValidator<ServerNodeConfiguration> validator,
            ISecuritySetup securitySetup)
            : base(
                typeResolver, repository, securityFilter, collector, logManager, repositoryFactory,
                associatedRulesUtil, expressionBuilder, userContext,
                privileges, transactionUtility, nodeConfig, validator)
        {
            _repositoryFactory = repositoryFactory;
            _transactionUtility = transactionUtility;
            _securitySetup = securitySetup;
            _nodeConfig = nodeConfig;
        }

        /// <summary>
        /// Each pair carries the incoming Item and the stored PersistedItem, so the old host name
        /// is still known here before the base update overwrites it.
        /// </summary>
        protected override IEnumerable<ServerNodeConfiguration> ExecuteUpdateMany(
            IEnumerable<RepositoryObjectPair<ServerNodeConfiguration>> itemPairs)
        {
            foreach (var newItemToPersisted in itemPairs)
            {
                ServerNodeConfiguration newItem = newItemToPersisted.Item;
                ServerNodeConfiguration persistedItem = newItemToPersisted.PersistedItem;

                // The lowered name is what gets persisted, and the check below ignores case, so a
                // rename from "Node1" to "node1" issues no certificate while "node1" to "node2"
                // does.
                newItem.HostName = newItem.HostName.ToLowerInvariant();
                if (persistedItem.IsCentral
                    && !newItem.HostName.Equals(persistedItem.HostName, StringComparison.OrdinalIgnoreCase))
                {
                    // Only the central node triggers this, and it runs before
                    // base.ExecuteUpdateMany, so the certificate for the new name is already
                    // installed when the update is written.
                    _securitySetup.GenerateAndInstallServerCertificateForHost(newItem.HostName, true);
                }
            }

            return base.ExecuteUpdateMany(itemPairs);
        }

        protected override void ExecuteDeleteMany(IEnumerable<ServerNodeConfiguration> items)
        {
            // The whole batch is checked first; one central item rejects every item, and nothing
            // is deleted.
            ServerNodeConfiguration central = items.FirstOrDefault(item => item.IsCentral);
            if (null != central)
            {
                throw new ValidationFailedException(
                    new List<IBrokenRule>
                        {new BrokenRule(central, () => "Cannot delete central server node configuration")});
            }

            // Usage records go before the nodes in the same transaction call, so no usage row is
            // left naming a removed node ID.
            _transactionUtility.RunInTransaction(() =>
            {
                // IDs are turned into strings because the usage records keep
                // ServerNodeConfigurationId as a string and are matched with Contains.
                DeleteAssociatedAccessUsages(items.Select(item => item.ID.ToString()));

                base.ExecuteDeleteMany(items);
            });
        }

        protected override ServerNodeConfiguration PreAddValidation(ServerNodeConfiguration item)
        {
            // If our initConfig says we can only have one node, and there is already a node then we break.
            if (_nodeConfig.SingleNodeOnly && !_nodeConfig.CommandLine.InMemTestMode)
            {
                // The item's own ID is excluded, so a store holding only this same node still
                // passes; any other node throws.
                var existingNodes = _repositoryFactory.GetModelRepository<ServerNodeConfiguration>()
                    .GetAll(x => x.ID != item.ID);
                if (existingNodes.Any())
                {
                    throw new UnsupportedRepositoryOperationException(
                        "A node is already existing. Cannot add more nodes in SingleNodeOnly mode.");
                }
            }

            // Only the first cluster returned is used; when no cluster is stored, the item keeps
            // whatever it had.
            var serviceCluster = _repositoryFactory.GetModelRepository<ServiceCluster>().GetAll().FirstOrDefault();
            if (null != serviceCluster && IsEmptyServiceCluster(item.ServiceCluster))
            {
                // the service cluster prop is not set or the object is empty, we safely just latch onto the central cluster
                item.ServiceCluster = serviceCluster;
            }

            return base.PreAddValidation(item);
        }

        /// <summary>
        /// Empty means null, or blank Name together with Guid.Empty ID and null Settings; a cluster
        /// with just a Name set counts as filled and is kept.
        /// </summary>
        private bool IsEmptyServiceCluster(ServiceCluster serviceCluster)
        {
            if (null == serviceCluster
                || (string.IsNullOrWhiteSpace(serviceCluster.Name)
                    && serviceCluster.ID == Guid.Empty
                    && null == serviceCluster.Settings))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Clears seven license usage repositories by node ID, with each session type deleted
        /// before its matching usage type (login sessions before logins, analyzer time sessions
        /// before analyzer time usages).
        /// </summary>
        private void DeleteAssociatedAccessUsages(IEnumerable<string> serverNodeIds)
        {
            var repo = _repositoryFactory.GetModelRepository<LicenseLoginAccessUsageSession>();

            // ToArray runs the query fully before DeleteMany, so the delete does not work off a
            // live query over the same table.
            LicenseLoginAccessUsageSession[] usageSessions =
                repo.GetAll(x => serverNodeIds.Contains(x.ServerNodeConfigurationId)).ToArray();
            repo.DeleteMany(usageSessions);

            var loginRepo = _repositoryFactory.GetModelRepository<LicenseLoginAccessUsage>();

            LicenseLoginAccessUsage[] logins =
                loginRepo.GetAll(x => serverNodeIds.Contains(x.ServerNodeConfigurationId)).ToArray();
            loginRepo.DeleteMany(logins);

            var userAccessRepo = _repositoryFactory.GetModelRepository<LicenseUserAccessUsage>();
            LicenseUserAccessUsage[] userAccesses =
                userAccessRepo.GetAll(x => serverNodeIds.Contains(x.ServerNodeConfigurationId)).ToArray();
            userAccessRepo.DeleteMany(userAccesses);

            var analyzerAccessRepo = _repositoryFactory.GetModelRepository<LicenseAnalyzerAccessUsage>();
            LicenseAnalyzerAccessUsage[] analyzerAccesses =
                analyzerAccessRepo.GetAll(x => serverNodeIds.Contains(x.ServerNodeConfigurationId)).ToArray();
            analyzerAccessRepo.DeleteMany(analyzerAccesses);

            var professionalAccessRepo = _repositoryFactory.GetModelRepository<LicenseProfessionalAccessUsage>();
            LicenseProfessionalAccessUsage[] professionalAccesses =
                professionalAccessRepo.GetAll(x => serverNodeIds.Contains(x.ServerNodeConfigurationId)).ToArray();
            professionalAccessRepo.DeleteMany(professionalAccesses);

            var analyzerTimeAccessUsageSessionRepo =
                _repositoryFactory.GetModelRepository<LicenseAnalyzerTimeAccessUsageSession>();
            LicenseAnalyzerTimeAccessUsageSession[] analyzerTimeAccessUsageSessions =
                analyzerTimeAccessUsageSessionRepo.GetAll(x => serverNodeIds.Contains(x.ServerNodeConfigurationId))
                    .ToArray();
            analyzerTimeAccessUsageSessionRepo.DeleteMany(analyzerTimeAccessUsageSessions);

            var analyzerTimeAccessRepo =
                _repositoryFactory.GetModelRepository<LicenseAnalyzerTimeAccessUsage>();
            LicenseAnalyzerTimeAccessUsage[] analyzerTimeAccessUsages =
                analyzerTimeAccessRepo.GetAll(x => serverNodeIds.Contains(x.ServerNodeConfigurationId))
                    .ToArray();
            analyzerTimeAccessRepo.DeleteMany(analyzerTimeAccessUsages);
        }
    }
}
