/*
 * Registers and activates a rim server node when the node is not configured as single-node only.
 * RegisterServerNode checks that a completion action is set and validates the container. It then
 * runs one work scope in which every write goes through the repository's no-security
 * server-node-registration run: nodes, services, proxies and configuration objects get Ids, seeded
 * security rules, custom properties, extensions, imports, the licence rule and service accounts
 * are added, and default configuration objects are synced last. ActivateServerNode does no
 * database work; it uses a static flag, checked and set under a lock, so only one call gets past
 * the check while the flag is set. Both methods queue the same static completion action to run
 * when the HTTP request context is disposed.
 */
namespace Repository.Core.Resource
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using Garvovex.Sense.Common.Configuration;
    using Garvovex.Sense.Common.Exceptions;
    using Garvovex.Sense.Common.Ioc;
    using Garvovex.Sense.Common.Logging;
    using Garvovex.Sense.ExtendedFramework;
    using Garvovex.Sense.Logging;

    using global::Repository.Core.Exceptions;
    using global::Repository.Core.Logging;
    using global::Repository.Core.Repository.Common;
    using global::Repository.Core.Security;
    using global::Repository.Core.Security.UserManagement;
    using global::Repository.Domain.Model;
    using global::Repository.Domain.Model.Interfaces;
    using global::Repository.Domain.Repository.Common;

    internal class ConfigurationResource : IConfigurationResourceEx
    {
        /// <summary>
        /// Static, so an action set through any instance is seen by every instance. Both public
        /// methods throw while it is null.
        /// </summary>
        private static Action _serverNodeRegistrationCompletedAction = null;
        /// <summary>
        /// Set by the first ActivateServerNode call that gets past the lock. It is cleared only in
        /// that method's catch block.
        /// </summary>
        private static bool _activationInProgress;
        /// <summary>
        /// Makes the read and the set of _activationInProgress one step, so two concurrent
        /// activations cannot both see false.
        /// </summary>
        private static readonly object _activationLock = new object();

        /// <summary>
        /// Routine to run when a server node registration has completed
        /// </summary>
        public Action ServerNodeRegistrationCompletedAction
        {
            get { return _serverNodeRegistrationCompletedAction; }
            set { _serverNodeRegistrationCompletedAction = value; }
        }

        private readonly IWorkScope _workScope;
        private readonly IUserContext _userContext;
        private readonly IQSLogManager _logManager;
        private readonly ILogMaster _logMaster;
        private readonly INodeConfig _nodeConfig;
        private readonly IQSLog _systemLog;

        public ConfigurationResource(
            IWorkScope workScope,
            IUserContext userContext,
            IQSLogManager logManager,
            ILogMaster logMaster,
            INodeConfig nodeConfig)
        {
            _workScope = workScope;
            _userContext = userContext;
            _logManager = logManager;
            _logMaster = logMaster;
            _nodeConfig = nodeConfig;
            // One logger per instance, for the Repository facility and tagged with the runtime
            // type.
            _systemLog = logManager.GetLogger(Facility.Repository, this.GetType());
        }

        [RESTMethodLogging(
            Service = GarvovexService.RepositoryService,
            AuditActivityLog = true,
            UseCase = UseCase.ServerNodeRegistration
        )]
        /// <summary>
        /// Registers a service node (rim node and its services)
        /// </summary>
        /// <param name="serverNodeRegistrationContainer">Information needed to configure and populate configuration database for service node</param>
        public void RegisterServerNode(ServerNodeRegistrationContainer serverNodeRegistrationContainer)
        {
            try
            {
                // Registration is refused outright when the node config is single-node only.
                if (_nodeConfig.SingleNodeOnly)
                {
                    DebugUtil.Fail("Attempt to register server node when centralized persistence is enabled");
                    throw new InvalidOperationException("Attempt to register server node when centralized persistence is enabled");
                }

                // This is checked before validation and before any database work, so a host
                // without the action fails before anything is written. The failure is logged
                // twice: to the system log, and through AddServiceLogging with status 500 and the
                // register path.
                if (ServerNodeRegistrationCompletedAction == null)
                {
                    _systemLog.Error(new QrsLogData(_userContext), () => "Internal service registration not configured correctly");
                    _logMaster.AddServiceLogging(_logManager, this.GetType(), QSLogLevel.Error, _userContext, "0", null, "/qrs/servernode/register", UseCase.ServerNodeRegistration, 500, "Internal service registration not configured correctly", string.Format(CultureInfo.InvariantCulture, "ConfigurationResource.ServerNodeRegistrationCompletedAction not set. Registered as {0} with hostname {1})", serverNodeRegistrationContainer.RimNodeConfiguration.ID, serverNodeRegistrationContainer.RimNodeConfiguration.HostName));
                    DebugUtil.Fail("ConfigurationResource.ServerNodeRegistrationCompletedAction not set");
                    throw new Exception("Internal service registration not configured correctly");
                }

                // Every broken rule throws ValidationFailedException. The catch block below logs
                // it and rethrows it, and nothing has been written at that point.
                ValidateConfiguration(serverNodeRegistrationContainer);

                // RimNodeConfiguration is dereferenced only after ValidateConfiguration has
                // ensured it is not null.
                _systemLog.InfoFormat(
                    new QrsLogData(_userContext),
                    "Registering server node.. (this node is being registered as {0} with host name {1})",
                    serverNodeRegistrationContainer.RimNodeConfiguration.ID,
                    serverNodeRegistrationContainer.RimNodeConfiguration.HostName);

                // All writes share one work scope and run inside
                // RunWithoutSecurityInServerNodeRegistrationTransaction, so each Add and Get below
                // uses the without-security calls of the same repository.
                _workScope.Work<ISecurityAwareRepository>(
                    repository =>
                    {
                        repository.RunWithoutSecurityInServerNodeRegistrationTransaction(() =>
                        {
                            // The rim node, the central node and the five services are each
                            // identified and then added through AddWithoutSecurity via the
                            // IdentifyAndAdd extension. ValidateConfiguration has already ensured
                            // none of them is null.
                            repository.IdentifyAndAdd(serverNodeRegistrationContainer.RimNodeConfiguration);
                            repository.IdentifyAndAdd(serverNodeRegistrationContainer.CentralNodeConfiguration);
                            repository.IdentifyAndAdd(serverNodeRegistrationContainer.RepositoryService);
                            repository.IdentifyAndAdd(serverNodeRegistrationContainer.PrintingService);
                            repository.IdentifyAndAdd(serverNodeRegistrationContainer.EngineService);
                            repository.IdentifyAndAdd(serverNodeRegistrationContainer.ProxyService);
                            repository.IdentifyAndAdd(serverNodeRegistrationContainer.SchedulerService);
                            // Tags are only identified here, not added. Validation has already
                            // ensured that every tag a service carries is in this list by ID.
                            serverNodeRegistrationContainer.Tags.ForEach(repository.Identify);
                            // Each virtual proxy is identified and added first. After the add,
                            // SetPkForCollections identifies the items of the
                            // LoadBalancingServerNodes property, which is the last segment of the
                            // schema path. A missing or null property is skipped.
                            serverNodeRegistrationContainer.VirtualProxies.ForEach(vpc =>
                                {
                                    repository.Identify(vpc);
                                    repository.AddWithoutSecurity(vpc, false);
                                    repository.SetPkForCollections(vpc, new[] { LoadBalancingServerNode_Ext.schemaPath });
                                });
                            // Merge fields and each of their FieldDescriptionItems are identified
                            // only; nothing is added for them here.
                            serverNodeRegistrationContainer.MergeFields.ForEach(entry =>
                            {
                                repository.Identify(entry);
                                entry.FieldDescriptionItems.ForEach(repository.Identify);
                            });
                            repository.Identify(serverNodeRegistrationContainer.DefaultSiteSecurityConfiguration);
                            serverNodeRegistrationContainer.UserLockConfigurations.ForEach(x => repository.Identify(x));
                            serverNodeRegistrationContainer.AuditConfigurations.ForEach(x => repository.Identify(x));
                            // The cast yields null for any entry that is not a
                            // DocumentLocationConfiguration, and that null is what gets passed to
                            // Identify.
                            serverNodeRegistrationContainer.DocumentLocationConfigurations.ForEach(x => repository.Identify(x as DocumentLocationConfiguration));

                            // We need to populate the security rule array from the database initially
                            serverNodeRegistrationContainer.RuleContainer.RuleSecurityUpsertArray = repository.GetAllWithoutSecurity<SystemRule>().ToSecurityRuleArray();

                            // The security-rule array was read from the database just before this
                            // call, so it holds the rules as they were before seeding. This call
                            // then adds only the seeded security rules whose SeedId is not yet
                            // stored. For example, with seeds A, B and C and only A stored, B and
                            // C are added. It throws ValidationFailedException if the
                            // configuration is null.
                            repository.ApplyDefaultSiteSecurityConfiguration(serverNodeRegistrationContainer.DefaultSiteSecurityConfiguration);

                            // A container custom property is added only if no stored definition
                            // has the same Name, using exact string comparison. For example, with
                            // "Region" stored and "Region" and "Team" supplied, only "Team" is
                            // added. The CustomPropertyDefinitions on the next lines are added
                            // with no such filter.
                            var customPropertyDefinitionsFound = repository.GetAllWithoutSecurity<CustomPropertyDefinition>();
                            var customPropertiesToAdd = serverNodeRegistrationContainer.CustomProperties.Where(
                                cp =>
                                customPropertyDefinitionsFound.All(cpf => cpf.Name != cp.Name)).ToList();
                            customPropertiesToAdd.ForEach(cp => repository.AddWithoutSecurity(cp));
                            repository.AddManyWithoutSecurity(serverNodeRegistrationContainer.CustomPropertyDefinitions);

                            // Extensions need to be added before default configuration sync
                            repository.AddManyWithoutSecurity(serverNodeRegistrationContainer.Extensions);
		                   
                            // Imports (apps, content libraries) need to be added prior configuration sync to avoid any duplicate upserts
                            repository.AddManyWithoutSecurity(serverNodeRegistrationContainer.FullAppImports, false);
                            // FullAppImports are added with an explicit false argument; AppImports
                            // and ContentLibraryImports use the one-argument overload.
                            repository.AddManyWithoutSecurity(serverNodeRegistrationContainer.AppImports);
                            repository.AddManyWithoutSecurity(serverNodeRegistrationContainer.ContentLibraryImports);

                            // The change list starts with the licence rule, either newly added or
                            // updated to the seeded Rule, ResourceFilter, Actions and Version. The
                            // results of adding the service accounts are appended, and the
                            // combined list is handed to the configuration sync.
                            var resourceLznChanges = repository.UpsertResourceLicenseRule();
                            resourceLznChanges.AddRange(repository.AddManyWithoutSecurity(serverNodeRegistrationContainer.ServiceAccounts, false));

                            // The helper gets the same repository, so the sync runs inside the
                            // same registration run as the writes above.
                            var defaultConfigurationSyncHelper = new DefaultConfigurationSyncHelper(_userContext, repository, _systemLog);

                            // The filter picks only DefaultConfigurationObject instances whose Id
                            // is listed in the container's DefaultConfigurationObjectIds.
                            defaultConfigurationSyncHelper.SyncConfigurationObjects(
                                resourceLznChanges,
                                x => x is DefaultConfigurationObject && serverNodeRegistrationContainer.DefaultConfigurationObjectIds.Contains(x.Id));
                        });
                    });
                // This is reached only if the whole work scope returned without throwing.
                _systemLog.Info(new QrsLogData(_userContext), "Server node registered");

                // The audit values are written only when AdditionalInfo exists; a null dictionary
                // is skipped without error.
                if (_userContext.AdditionalInfo != null)
                {
                    _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = serverNodeRegistrationContainer.RimNodeConfiguration.ID.ToString();
                    _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = serverNodeRegistrationContainer.RimNodeConfiguration.Name;
                    _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = string.Format(CultureInfo.InvariantCulture, "Server node registered as '{0}' with configuration '{1}' and host name '{2}'", serverNodeRegistrationContainer.RimNodeConfiguration.ID, serverNodeRegistrationContainer.RimNodeConfiguration.Name, serverNodeRegistrationContainer.RimNodeConfiguration.HostName);
                }

                // The completion action is not run here. It is queued on the request context's
                // dispose actions, so it runs when that context is disposed.
                _userContext.HttpRequest.Context.AddDisposeAction(ServerNodeRegistrationCompletedAction);
            }
            catch (Exception x)
            {
                // Any failure, including validation and the configuration checks above, is logged
                // and rethrown by throw, which keeps the original exception.
                _systemLog.Error(new QrsLogData(_userContext), "Failed to register server node", x);
                throw;
            }
        }

        private static void ValidateConfiguration(ServerNodeRegistrationContainer serverNodeRegistrationContainer)
        {
            // The null checks run in order, so each later line can dereference what earlier lines
            // checked. Both nodes must have a service cluster, and the two cluster IDs must match.
            if (serverNodeRegistrationContainer.RimNodeConfiguration == null) throw new ValidationFailedException(() => "Rim node configuration missing");
            if (serverNodeRegistrationContainer.RimNodeConfiguration.ServiceCluster == null) throw new ValidationFailedException(() => "Service Cluster missing");
            if (serverNodeRegistrationContainer.CentralNodeConfiguration == null) throw new ValidationFailedException(() => "Central node configuration missing");
            if (serverNodeRegistrationContainer.CentralNodeConfiguration.ServiceCluster == null) throw new ValidationFailedException(() => "Service Cluster missing");
            if (serverNodeRegistrationContainer.CentralNodeConfiguration.ServiceCluster.ID != serverNodeRegistrationContainer.RimNodeConfiguration.ServiceCluster.ID) throw new ValidationFailedException(() => "Service Cluster IDs on the Rim Node and Central Node does not match");
            if (serverNodeRegistrationContainer.RepositoryService == null) throw new ValidationFailedException(() => "Repository service missing");
            if (serverNodeRegistrationContainer.EngineService == null) throw new ValidationFailedException(() => "Engine service missing");
            if (serverNodeRegistrationContainer.ProxyService == null) throw new ValidationFailedException(() => "Proxy service missing");
            if (serverNodeRegistrationContainer.PrintingService == null) throw new ValidationFailedException(() => "Printing service missing");
            if (serverNodeRegistrationContainer.VirtualProxies == null) throw new ValidationFailedException(() => "Virtual proxy configurations missing");
            if (serverNodeRegistrationContainer.SchedulerService == null) throw new ValidationFailedException(() => "Scheduler service missing");
            // Each tag on a service must match a container tag by ID. For example, a service
            // tagged X with container Tags of [Y] fails here. A service with no tags always
            // passes.
            if (serverNodeRegistrationContainer.RepositoryService.Tags.Any(tag => serverNodeRegistrationContainer.Tags.All(x => x.ID != tag.ID))) throw new ValidationFailedException(() => "Repository service tag missing");
            if (serverNodeRegistrationContainer.EngineService.Tags.Any(tag => serverNodeRegistrationContainer.Tags.All(x => x.ID != tag.ID))) throw new ValidationFailedException(() => "Engine service tag missing");
            if (serverNodeRegistrationContainer.ProxyService.Tags.Any(tag => serverNodeRegistrationContainer.Tags.All(x => x.ID != tag.ID))) throw new ValidationFailedException(() => "Proxy service tag missing");
            if (serverNodeRegistrationContainer.SchedulerService.Tags.Any(tag => serverNodeRegistrationContainer.Tags.All(x => x.ID != tag.ID))) throw new ValidationFailedException(() => "Scheduler service tag missing");
            // Each load-balancing node of every virtual proxy must be the rim node, the central
            // node, or one of ServerNodeConfigurations, all matched by ID.
            if (serverNodeRegistrationContainer.VirtualProxies.SelectMany(vpc => vpc.LoadBalancingServerNodes)
                .Any(serverNode => serverNodeRegistrationContainer.ServerNodeConfigurations.All(x => x.ID != serverNode.ID)
                                   && serverNodeRegistrationContainer.RimNodeConfiguration.ID != serverNode.ID
                                   && serverNodeRegistrationContainer.CentralNodeConfiguration.ID != serverNode.ID)) throw new ValidationFailedException(() => "Virtual proxy load balancing server node missing");

            // The rim node must not be marked central, and the central node must be.
            if (serverNodeRegistrationContainer.RimNodeConfiguration.IsCentral) throw new ValidationFailedException(() => "Supplied rim node configuration is set as central node");
            if (!serverNodeRegistrationContainer.CentralNodeConfiguration.IsCentral) throw new ValidationFailedException(() => "Supplied central node configuration is not set as central node");
            // Every service must point by ID to the supplied rim node, not to the central node.
            if (serverNodeRegistrationContainer.RepositoryService.ServerNodeConfiguration.ID != serverNodeRegistrationContainer.RimNodeConfiguration.ID) throw new ValidationFailedException(() => "Repository service does not refer to the supplied rim node");
            if (serverNodeRegistrationContainer.EngineService.ServerNodeConfiguration.ID != serverNodeRegistrationContainer.RimNodeConfiguration.ID) throw new ValidationFailedException(() => "Engine service does not refer to the supplied rim node");
            if (serverNodeRegistrationContainer.ProxyService.ServerNodeConfiguration.ID != serverNodeRegistrationContainer.RimNodeConfiguration.ID) throw new ValidationFailedException(() => "Proxy service does not refer to the supplied rim node");
            if (serverNodeRegistrationContainer.PrintingService.ServerNodeConfiguration.ID != serverNodeRegistrationContainer.RimNodeConfiguration.ID) throw new ValidationFailedException(() => "Printing service does not refer to the supplied rim node");
            if (serverNodeRegistrationContainer.SchedulerService.ServerNodeConfiguration.ID != serverNodeRegistrationContainer.RimNodeConfiguration.ID) throw new ValidationFailedException(() => "Scheduler service does not refer to the supplied rim node");

            // ServiceAccounts and SystemRules are checked only for null, so empty lists pass.
            if (serverNodeRegistrationContainer.ServiceAccounts == null) throw new ValidationFailedException(() => "Service accounts missing");

            if (serverNodeRegistrationContainer.SystemRules == null) throw new ValidationFailedException(() => "System rules missing");
        }

        [RESTMethodLogging(
            Service = GarvovexService.RepositoryService,
            AuditActivityLog = true,
            UseCase = UseCase.ServerNodeRegistration
        )]
        /// <summary>
        /// Activates a service node (rim node and its services). The DB has been set up to this point
        /// </summary>
        /// <param name="serverNodeActivationContainer">Information needed to activate a service node</param>
        public void ActivateServerNode(ServerNodeActivationContainer serverNodeActivationContainer)
        {
            if (_nodeConfig.SingleNodeOnly)
            {
                throw new InvalidOperationException("Attempt to activate server node when centralized persistence is not enabled");
            }

            // The lock covers only the check and the set of the flag; the rest of the method runs
            // outside it.
            lock (_activationLock)
            {
                if (_activationInProgress)
                {
                    _systemLog.Info(new QrsLogData(_userContext), "Server node activation already in progress.");
                    // A call that finds the flag set returns without error and without queuing the
                    // completion action.
                    return;
                }

                _activationInProgress = true;
            }

            if (ServerNodeRegistrationCompletedAction == null)
            {
                _systemLog.Error(new QrsLogData(_userContext), () => "Internal service registration not configured correctly");
                _logMaster.AddServiceLogging(_logManager, this.GetType(), QSLogLevel.Error, _userContext, "0", null, "/qrs/servernode/activate", UseCase.ServerNodeRegistration, 500, "Internal service registration not configured correctly", string.Format(CultureInfo.InvariantCulture, "ConfigurationResource.ServerNodeRegistrationCompletedAction not set. Registered as {0} with hostname {1})", serverNodeActivationContainer.RimNodeConfigurationId, serverNodeActivationContainer.RimNodeHostName));
                DebugUtil.Fail("ConfigurationResource.ServerNodeRegistrationCompletedAction not set");
                throw new Exception("Internal service registration not configured correctly");
            }

            try
            {
                // Activation only queues the completion action on the request context; the
                // database is not touched.
                _userContext.HttpRequest.Context.AddDisposeAction(ServerNodeRegistrationCompletedAction);
                _systemLog.Info(new QrsLogData(_userContext), "Server node registered");
            }
            catch (Exception x)
            {
                // Clearing the flag lets a later activation pass the check again after this
                // failure.
                _activationInProgress = false;
                _systemLog.Error(new QrsLogData(_userContext), "Failed to register server node", x);
                throw;
            }
        }
    }
}
