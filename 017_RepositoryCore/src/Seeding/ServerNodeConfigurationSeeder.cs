/*
 * Makes sure the repository holds server node configurations with their services and roles. When
 * no configuration exists, it creates a central node for the local DNS host name, gives it the
 * roles that CreateMissingServerNodeRoles adds and attaches a default set of services. Otherwise
 * it adds a printing service to nodes seeded before a given version, adds roles for new
 * DefinitionEnum values, deletes duplicate roles and gives every unassigned role to the central
 * node. All reads and writes go through the repository factory facade, and services are built by
 * the creation helper before they are stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Communication.Security.Certificates;
using Repository.Core.Seeding.Support;
using Repository.Core.Util;
using Repository.Domain.Validation;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Seeding
{
    /// <summary>
    /// Seeds the server node configuration.
    /// </summary>
    public class ServerNodeConfigurationSeeder : ISeeder
    {
        private readonly ICreationHelper _creationHelper;
        private readonly IDnsHandler _dns;
        private readonly IRepositoryFactoryFacade _repositoryFactory;
        /// <summary>
        /// Supplies the temporary folder path that is given to the central node.
        /// </summary>
        private readonly ISystemInformation _systemInformation;

        /// <summary>
        /// Initializes a new instance of the ServerNodeConfigurationSeeder class.
        /// </summary>
        public ServerNodeConfigurationSeeder(IDnsHandler dns, ISystemInformation systemInformation, IRepositoryFactoryFacade repositoryFactory, ICreationHelper creationHelper)
        {
            _dns = dns;
            _systemInformation = systemInformation;
            _repositoryFactory = repositoryFactory;
            _creationHelper = creationHelper;
        }

        /// <summary>
        /// Gets the name of the seeder.
        /// </summary>
        public string Name => "server node configuration";

        /// <summary>
        /// Gets the priority of the seeder. Higher priority seeders are ran first.
        /// </summary>
        public int Priority()
        {
            return SeedConstants.SEEDER_HIGH_PRIO;
        }

        /// <summary>
        /// Seeds the server node configuration into the repository.
        /// </summary>
        /// <returns>Returns whether the seeder changed anything in the repository.</returns>
        public bool Seed(VersionInfo versionInfo)
        {
            bool isSeedModified = false;
            IModelRepository<ServerNodeConfiguration> nodeConfigRepo = _repositoryFactory.GetModelRepository<ServerNodeConfiguration>();
            List<ServerNodeConfiguration> nodeConfigurations = nodeConfigRepo.GetAll().ToList();

            // An empty configuration list is the only case in which a central node and its full
            // service set are created.
            if (!nodeConfigurations.Any())
            {
                string localHostName = _dns.FindDnsMachineForLocalhost();
                ServerNodeConfiguration centralNode = AddCentralServerNodeConfiguration(localHostName);
                nodeConfigurations.Add(centralNode);
                AddServices(centralNode);
                isSeedModified = true;
            }
            else
            {
                // Seed data older than this version number may lack printing services, so each
                // node without one gets one here.
                if (versionInfo.OldSeedDataVersion < 201505121320)
                {
                    foreach (ServerNodeConfiguration configuration in nodeConfigurations)
                    {
                        // All printing services are reloaded for each node. A node is skipped if
                        // any printing service already points at its ID.
                        if (_repositoryFactory.GetModelRepository<PrintingService>().GetAll().ToList().All(s => s.ServerNodeConfiguration.ID != configuration.ID))
                        {
                            AddService<PrintingService>(configuration);
                            isSeedModified = true;
                        }
                    }
                }
                // The returned list is not needed here. The call only stores roles for
                // DefinitionEnum values that have no role yet.
                CreateMissingServerNodeRoles();
                List<ServerNodeRole> unassignedRoles = GetUnassignedServerNodeRoles();
                if (unassignedRoles.Any())
                {
                    // Expects exactly one central node; SingleOrDefault throws if several
                    // configurations have IsCentral set.
                    ServerNodeConfiguration centralNode = nodeConfigurations.SingleOrDefault((ServerNodeConfiguration config) => config.IsCentral);
                    // Since the central node takes on the leftover roles, it is also marked as a
                    // failover candidate.
                    centralNode.FailoverCandidate = true;
                    centralNode.Roles.AddRange(unassignedRoles);
                    nodeConfigRepo.Update(centralNode);
                    isSeedModified = true;
                }
            }
            return isSeedModified;
        }

        /// <summary>
        /// Adds the required default services for the given server node configuration.
        /// </summary>
        private void AddServices(ServerNodeConfiguration configuration)
        {
            // Each service is created through AddService in this order: repository, engine, proxy,
            // scheduler, printing.
            AddService<RepositoryService>(configuration);           
            // Engine
            AddService<EngineService>(configuration, delegate(EngineService service) {
                // The chained assignment gives both settings the same machine-wide path.
                service.Settings.TableFilesDirectory = service.Settings.DocumentDirectory = SeedConstants.GetDefaultEngineAppsDirectory();
            });
            // Proxy
            AddService<ProxyService>(configuration, delegate(ProxyService service) {
                // The node gets a default virtual proxy that balances load only onto this node.
                // The proxy is stored in its own repository before the proxy service's settings
                // refer to it.
                VirtualProxyConfig vp = new VirtualProxyConfig
                {
                    DefaultVirtualProxy = true,
                    Description = string.Format("{0} {1} ({2})", configuration.Name, "Proxy", "Default")
                };
                vp.Identify();
                vp.LoadBalancingServerNodes.Add(configuration);
                _repositoryFactory.GetModelRepository<VirtualProxyConfig>().Add(vp);
                service.Settings.VirtualProxies.Add(vp);
            });
            AddService<SchedulerService>(configuration, delegate(SchedulerService service) {
                service.Settings.SchedulerServiceType = SchedulerServiceTypeEnum.MasterAndSlave;
            });
            AddService<PrintingService>(configuration);
        }

        /// <summary>
        /// Adds a default Server Node Configuration for the central node.
        /// </summary>
        private ServerNodeConfiguration AddCentralServerNodeConfiguration(string hostName)
        {
            // On a fresh repository no roles exist, so every DefinitionEnum value becomes a role
            // of the central node. If some roles were already stored, only the new ones are
            // assigned here. The next run's else-branch then gives the rest to the node, since
            // they are unassigned.
            var serverNodeRoles = CreateMissingServerNodeRoles();
            return _repositoryFactory.GetModelRepository<ServerNodeConfiguration>().AddDefault(delegate(ServerNodeConfiguration config)
            {
                config.IsCentral = true;
                config.Name = SeedConstants.CENTRAL_NODE_NAME;
                // The host name is stored in lowercase, whatever case the DNS lookup returned.
                config.HostName = hostName.ToLowerInvariant();
                config.NodePurpose = NodePurposeEnum.ProductionAndDevelopment;
                config.ProxyEnabled = true;
                config.SchedulerEnabled = true;
                config.EngineEnabled = true;
                config.PrintingEnabled = true;
                config.Roles = serverNodeRoles;
                config.Temporaryfilepath = _systemInformation.GetTemporaryFolder();
                config.FailoverCandidate = true;
            });
        }
               
        /// <summary>
        /// Builds one role per DefinitionEnum value and drops those whose Definition is already
        /// stored. The rest are identified and saved with AddMany, and the stored roles are
        /// returned. For example, with values A, B and C and only A stored, B and C are added. When
        /// nothing is missing, AddMany gets an empty list.
        /// </summary>
        private List<ServerNodeRole> CreateMissingServerNodeRoles()
        {
            var repo = _repositoryFactory.GetModelRepository<ServerNodeRole>();
            var existingRoles = repo.GetAll().ToList();
            var serverNodeRoles = Enum.GetValues(typeof(DefinitionEnum)).Cast<DefinitionEnum>().Select(x =>
                new ServerNodeRole { Definition = x }).ToList();
            if(existingRoles.Any())
                serverNodeRoles = serverNodeRoles.Where(x => !existingRoles.Select(r => r.Definition).Contains(x.Definition)).ToList();
            serverNodeRoles.ForEach(delegate (ServerNodeRole role)
            {
                role.Identify();
            });
            return repo.AddMany(serverNodeRoles).ToList();
        }

        /// <summary>
        /// For each DefinitionEnum value, keeps one stored role and deletes any extra ones. It then
        /// returns the remaining roles that belong to no configuration.
        /// </summary>
        private List<ServerNodeRole> GetUnassignedServerNodeRoles()
        {
            var repo = _repositoryFactory.GetModelRepository<ServerNodeRole>();
            var roleIDsToDelete = new List<Guid>();
            //if multiple server node roles with for the same role, we remove the duplicates
            //this can happen if we add a server-nodey role in more than one branch.
            foreach (var role in Enum.GetValues(typeof(DefinitionEnum)).Cast<DefinitionEnum>())
            {
                var allServerNodeRolesForRole = repo.GetAll(x => x.Definition == role).ToList();
                if (allServerNodeRolesForRole.Count > 1)
                    roleIDsToDelete.AddRange(allServerNodeRolesForRole.Skip(1).Select(x => x.ID));
            }
            repo.DeleteMany(roleIDsToDelete);
            // The filter leaves out both the IDs just deleted and any role already linked to a
            // configuration.
            return repo.GetAll(role => (!roleIDsToDelete.Contains(role.ID) && !role.ServerNodeConfigurations.Any())).ToList();
        }

        /// <summary>
        /// The creation helper builds the entity for the node and applies the optional action. The
        /// entity is then added to the repository for its type, and the stored entity is returned.
        /// </summary>
        private T AddService<T>(ServerNodeConfiguration configuration, Action<T> customInitializationAction = null) where T : class, IValidatable<T>, ICopyable<T>, IRepositoryObject, new()
        {
            T service = _creationHelper.CreateServiceEntity(configuration, customInitializationAction);
            return _repositoryFactory.GetModelRepository<T>().Add(service);
        }
    }
}
