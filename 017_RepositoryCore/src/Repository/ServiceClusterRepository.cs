/*
 * Stores service clusters and links the add and update paths to node and installer configuration.
 * Adding a cluster attaches every server node configuration that has no cluster to it. Updating
 * clusters copies the first returned cluster's data collection setting into the installer
 * configuration and writes it out when it differs. Before an add is validated, the cluster passes
 * through the cluster setup, which adds non-root paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Garvovex.Sense.Common;
using Garvovex.Sense.Logging;

using Repository.Core.Cluster;
using Repository.Core.Expressions;
using Repository.Core.Installer;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Repository
{
    internal class ServiceClusterRepository : ModelRepository<ServiceCluster>, IServiceClusterRepository
    {
        private readonly IServiceClusterSetup                 _serviceClusterSetup;
        private readonly IInstallerConfigurationHandler       _installerConfigurationHandler;
        public ServiceClusterRepository(
            ITypeResolver                            typeResolver,
            ITransactionRepository                   repository,
            ISecurityFilter                          securityFilter,
            Lookup.ICollector<ServiceCluster>        collector,
            IServiceClusterSetup                     serviceClusterSetup,
            IQSLogManager                            logManager,
            IRepositoryFactoryFacade                 repositoryFactory,
            IAssociatedRulesUtil                     associatedRulesUtil,
            IExpressionBuilder                       expressionBuilder,
            IUserContext                             userContext,
            IPrivileges                              privileges,
            ITransactionUtility                      transactionUtility,
            INodeConfig                              nodeConfig,
            IEntityValidator<ServiceCluster>         validator,
            IInstallerConfigurationHandler           installerConfigurationHandler) 
            : base(
                  typeResolver, 
                  repository, 
                  securityFilter, 
                  collector, 
                  logManager, 
                  repositoryFactory,      
                  associatedRulesUtil, 
                  expressionBuilder, 
                  userContext, 
                  privileges,
                  transactionUtility,
                  nodeConfig,
                  validator)
        {
            _serviceClusterSetup                    = serviceClusterSetup;
            _installerConfigurationHandler          = installerConfigurationHandler;
        }
        /// <summary>
        /// Nodes are attached before the base class finishes the add, one cluster at a time in list
        /// order.
        /// </summary>
        protected override IEnumerable<ServiceCluster> PostAddMany(IEnumerable<Guid> ids, IEnumerable<ServiceCluster> items, bool appendPrivileges, long privilegesFilter)
        {
            items.ToList().ForEach(UpdateServerNodeConfigurations);
            return base.PostAddMany(ids, items, appendPrivileges, privilegesFilter);
        }

        private void UpdateServerNodeConfigurations(ServiceCluster serviceCluster)
        {
            var serverNodeConfigurationRepository = RepositoryFactory.GetModelRepository<ServerNodeConfiguration>();
            // Only node configurations with no cluster are changed; nodes that already have a
            // cluster keep it.
            var serverNodesWithoutServiceCluster = serverNodeConfigurationRepository.GetAll(x => x.ServiceCluster == null).ToList();
            if (!serverNodesWithoutServiceCluster.Any())
                return;
            foreach (var serverNodeConfiguration in serverNodesWithoutServiceCluster)
            {
                serverNodeConfiguration.ServiceCluster = serviceCluster;
                serverNodeConfigurationRepository.Update(serverNodeConfiguration);
            }
        }

        /// <summary>
        /// The installer configuration is read before the base update. It is then changed only when
        /// its data collection section exists, a cluster came back with settings, and the opt-in
        /// value differs, so an unchanged value causes no write.
        /// </summary>
        protected override IEnumerable<ServiceCluster> ExecuteUpdateMany(IEnumerable<RepositoryObjectPair<ServiceCluster>> itemPairs)
        {
            var installerConfiguration = NodeConfig.InstallerConfiguration;
            
            var serviceClusters = base.ExecuteUpdateMany(itemPairs);

            // Only the first updated cluster's settings are used; a null or empty result leaves
            // the installer configuration untouched.
            var serviceClusterSettings = serviceClusters?.FirstOrDefault()?.Settings;

            if (installerConfiguration.DataCollection!= null && serviceClusterSettings != null
                && serviceClusterSettings.DataCollection != installerConfiguration.DataCollection.OptIn)
            {
                installerConfiguration.DataCollection.OptIn = serviceClusterSettings.DataCollection;
                _installerConfigurationHandler.Write(installerConfiguration);
            }

            return serviceClusters;
        }

        /// <summary>
        /// The cluster returned by AddNonRootPaths, not the original argument, is what the base
        /// validation receives.
        /// </summary>
        protected override ServiceCluster PreAddValidation(ServiceCluster item)
        {
            return base.PreAddValidation(_serviceClusterSetup.AddNonRootPaths(item));
        }
    }
}
