/*
 * Answers load-balancing requests by working out which server nodes may serve an app behind a
 * given virtual proxy. InnerValidNodes builds the candidate node list and returns a result code;
 * every public entry point shares it. Candidates come from the proxy's virtual-proxy
 * configuration, or from all configured nodes when no proxy ID is given. The sync rule engine then
 * keeps only the nodes linked to the app, and the remaining nodes are filtered by purpose and by a
 * running engine. ValidEngines, ValidNodes and ValidNodesExtended each shape the surviving nodes
 * differently. The public static helpers run the same routing logic for callers that have a user
 * context rather than a request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Core.Exceptions;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Status;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    internal class LoadBalancingResource : ILoadBalancingResource
    {
        private readonly ISyncRuleEngine _syncRuleEngine;
        private readonly IModelRepository<App> _appRepository;
        private readonly IModelRepository<ProxyService> _proxyServiceRepository;
        private readonly IModelRepository<EngineService> _engineServiceRepository;
        private readonly IModelRepository<ServerNodeConfiguration> _serverNodeConfigurationRepository;
        private readonly IServiceStatusManager _serviceStatusManager;
        private readonly IUserContext _userContext;

        public LoadBalancingResource(
            ISyncRuleEngine syncRuleEngine, 
            IModelRepository<App> appRepository, 
            IModelRepository<ProxyService> proxyServiceRepository,
            IModelRepository<EngineService> engineServiceRepository,
            IModelRepository<ServerNodeConfiguration> serverNodeConfigurationRepository,
            IServiceStatusManager serviceStatusManager,
            IUserContext userContext)
        {
            _syncRuleEngine = syncRuleEngine;
            _appRepository = appRepository;
            _proxyServiceRepository = proxyServiceRepository;
            _engineServiceRepository = engineServiceRepository;
            _serverNodeConfigurationRepository = serverNodeConfigurationRepository;
            _serviceStatusManager = serviceStatusManager;
            _userContext = userContext;
        }

        /// <summary>
        /// Builds one "host:port/" string per engine service on a valid node, using only the first
        /// listener port. For example, host "node1" with port 4747 gives "node1:4747/". UriBuilder
        /// with the "http" scheme parses the host, and DnsSafeHost returns it in a form usable as a
        /// DNS name.
        /// </summary>
        [RESTMethodLogging(Service = GarvovexService.RepositoryService, AuditServiceLog = true, UseCase = UseCase.LoadBalancingCheck)]
        public LoadBalancingResult ValidEngines(LoadBalancingRequest request)
        {
            var loadBalancingResultCode = InnerValidNodes(request, out var serverNodes);
            var result = new LoadBalancingResult
            {
                AppID = request.AppID,
                LoadBalancingResultCode = loadBalancingResultCode,
                ValidEngines = new string[0]
            };
            // On any failure code the caller gets an empty array rather than null, because
            // serverNodes is null in that case.
            if (loadBalancingResultCode != LoadBalancingResultCode.Success)
            {
                return result;
            }

            // Only node IDs are compared in the repository filter, so engine services are matched
            // to valid nodes by ID rather than by object identity.
            var serverNodeIds = serverNodes.Select(x => x.ID).ToList();

            // Engine services that have no ServerNodeConfiguration are skipped. A node running
            // several engine services produces several entries.
            result.ValidEngines = _engineServiceRepository.GetAll(x => x.ServerNodeConfiguration != null && serverNodeIds.Contains(x.ServerNodeConfiguration.ID))
                .Select(
                    engineService => new UriBuilder("http", engineService.ServerNodeConfiguration.HostName).Uri.DnsSafeHost + ":" +
                                     engineService.Settings.ListenerPorts[0].AsInvariant() + "/")
                .ToArray();

            return result;
        }

        [RESTMethodLogging(Service = GarvovexService.RepositoryService, AuditServiceLog = true, UseCase = UseCase.LoadBalancingCheck)]
        public LoadBalancingNodesResult ValidNodes(LoadBalancingRequest request)
        {
            var loadBalancingResultCode = InnerValidNodes(request, out var serverNodes);
            var result = new LoadBalancingNodesResult
            {
                AppID = request.AppID,
                LoadBalancingResultCode = loadBalancingResultCode,
                Hosts = new string[0]
            };
            if (loadBalancingResultCode != LoadBalancingResultCode.Success)
            {
                return result;
            }

            // Host names come straight from the nodes, so there is one entry per valid node even
            // if it hosts no engine service.
            result.Hosts = serverNodes.Select(x => x.HostName).ToArray();

            return result;
        }
        
        /// <summary>
        /// Same selection as ValidEngines, but returns the node ID, host name and raw first
        /// listener port instead of a formatted string.
        /// </summary>
        public LoadBalancingResultExtended ValidNodesExtended(LoadBalancingRequest request)
        {
            var loadBalancingResultCode = InnerValidNodes(request, out var serverNodes);
            var result = new LoadBalancingResultExtended
            {
                AppID = request.AppID,
                LoadBalancingResultCode = loadBalancingResultCode,
                Nodes = new List<LoadBalancingNode>()
            };
            if (loadBalancingResultCode != LoadBalancingResultCode.Success)
            {
                return result;
            }

            var serverNodeIds = serverNodes.Select(x => x.ID).ToList();
            result.Nodes = _engineServiceRepository.GetAll(x => x.ServerNodeConfiguration != null && serverNodeIds.Contains(x.ServerNodeConfiguration.ID))
                .Select(
                    engineService =>
                    {
                        return new LoadBalancingNode
                        {
                            NodeId = engineService.ServerNodeConfiguration.ID,
                            HostName = engineService.ServerNodeConfiguration.HostName,
                            EnginePort = engineService.Settings.ListenerPorts[0]
                        };
                    }).ToList();

            return result;
        }

        /// <summary>
        /// Returns a result code. serverNodes stays null for every non-Success code and holds the
        /// filtered list on Success. A found virtual proxy with no nodes still yields Success with
        /// an empty list.
        /// </summary>
        private LoadBalancingResultCode InnerValidNodes(LoadBalancingRequest request, out List<ServerNodeConfiguration> serverNodes)
        {
            serverNodes = null;

            List<ServerNodeConfiguration> proxyLoadBalancingNodes;
            if (request.ProxyID != default(Guid))
            {
                // The GetAll-based lookup does not throw for an unknown proxy or prefix; it
                // returns null, which is turned into an empty list here.
                proxyLoadBalancingNodes = GetNodesByProxy(request, _proxyServiceRepository) ?? new List<ServerNodeConfiguration>();
                // An empty list is ambiguous, so GetVirtualProxy tells the cases apart.
                // EntityNotFoundException from the proxy Get becomes ProxyNotFound, and no prefix
                // match becomes ServerNodesNotFound. A matching virtual proxy with no nodes falls
                // through.
                if (!proxyLoadBalancingNodes.Any())
                {
                    try
                    {
                        if (GetVirtualProxy(request, _proxyServiceRepository) == null)
                        {
                            return LoadBalancingResultCode.ServerNodesNotFound;
                        }
                    }
                    catch (EntityNotFoundException)
                    {
                        return LoadBalancingResultCode.ProxyNotFound;
                    }
                }
            }
            else
            {
                // Without a proxy ID, every configured server node is a candidate.
                proxyLoadBalancingNodes = _serverNodeConfigurationRepository.GetAll().ToList();
            }

            App app = null;
            // An empty AppID means no app filter: app stays null and the candidates are not
            // narrowed by linked objects.
            if (request.AppID != Guid.Empty)
            {
                try
                {
                    app = _appRepository.Get(request.AppID);
                }
                catch (EntityNotFoundException)
                {
                    return LoadBalancingResultCode.AppNotFound;
                }
            }
            
            // Filters run in order: app linkage, then purpose, then running engine. The engine
            // state is queried only for nodes that pass the first two filters.
            serverNodes = GetRoutableServerNodes(proxyLoadBalancingNodes, app, _syncRuleEngine)
                .Where(node => ServerNodeFulfilsPurpose(node, request.LoadBalancingPurpose) && ServerNodeHasRunningEngine(node, _serviceStatusManager)).ToList();
            // Records the chosen host names for the request context. For example, nodes "a" and
            // "b" give "'a, b'", and no nodes gives "''".
            _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = $"Loadbalancing with verification of linked apps on server nodes '{string.Join(", ", serverNodes.Select(node => node.HostName))}'";
            return LoadBalancingResultCode.Success;
        }

        /// <summary>
        /// Overload for callers that hold a user context: it resolves the virtual proxy from the
        /// context's proxy ID and prefix. It does not filter by purpose or engine state.
        /// </summary>
        public static IEnumerable<ServerNodeConfiguration> GetRoutableServerNodes(
            IUserContext userContext,
            App app,
            IModelRepository<ProxyService> proxyServiceRepository,
            ISyncRuleEngine syncRuleEngine)
        {
            var virtualProxy = GetVirtualProxy(userContext, proxyServiceRepository);
            return GetRoutableServerNodes(virtualProxy, app, syncRuleEngine);
        }

        /// <summary>
        /// The input is materialized with ToList, but the Where stays lazy. Engine states are read
        /// each time the result is enumerated.
        /// </summary>
        public static IEnumerable<ServerNodeConfiguration> GetServerNodesWithRunningEngine(
            IEnumerable<ServerNodeConfiguration> nodes, 
            IServiceStatusManager serviceStatusManager)
            {
                return nodes.ToList().Where(node => ServerNodeHasRunningEngine(node, serviceStatusManager));
            }

        public static VirtualProxyConfig GetVirtualProxy(
            IUserContext userContext,
            IModelRepository<ProxyService> proxyServiceRepository)
        {
            return GetVirtualProxy(userContext.Proxy.Id, userContext.Proxy.Prefix, proxyServiceRepository);
        }

        /// <summary>
        /// A null virtual proxy yields an empty array. Without an app, the proxy's own node list is
        /// returned unchanged.
        /// </summary>
        public static IEnumerable<ServerNodeConfiguration> GetRoutableServerNodes(VirtualProxyConfig virtualProxy, App app, ISyncRuleEngine syncRuleEngine)
        {
            if (virtualProxy == null)
            {
                return new ServerNodeConfiguration[0];
            }

            IEnumerable<ServerNodeConfiguration> proxyLoadBalancingNodes = virtualProxy.LoadBalancingServerNodes;

            if (app != null)
            {
                proxyLoadBalancingNodes = syncRuleEngine.GetLinkedObjects(proxyLoadBalancingNodes, app);
            }

            return proxyLoadBalancingNodes;
        }

        public static IEnumerable<ServerNodeConfiguration> GetRoutableServerNodes(List<ServerNodeConfiguration> proxyLoadBalancingNodes, App app, ISyncRuleEngine syncRuleEngine)
        {
            // An empty candidate list returns early, so the sync rule engine is not called.
            if (!proxyLoadBalancingNodes.Any())
            {
                return new ServerNodeConfiguration[0];
            }

            if (app != null)
            {
                // ToList is needed because the parameter is a List and GetLinkedObjects returns an
                // IEnumerable.
                proxyLoadBalancingNodes = syncRuleEngine.GetLinkedObjects(proxyLoadBalancingNodes, app).ToList();
            }

            return proxyLoadBalancingNodes;
        }
        
        private static VirtualProxyConfig GetVirtualProxy(LoadBalancingRequest loadBalancingRequest,
            IModelRepository<ProxyService> proxyServiceRepository)
        {
            return GetVirtualProxy(loadBalancingRequest.ProxyID, loadBalancingRequest.ProxyPrefix, proxyServiceRepository);
        }

        /// <summary>
        /// Looks up the proxy service by ID, then the first virtual proxy whose prefix equals
        /// proxyPrefix by ordinal, case-sensitive comparison. Returns null when no prefix matches.
        /// </summary>
        private static VirtualProxyConfig GetVirtualProxy(Guid proxyId, string proxyPrefix, IModelRepository<ProxyService> proxyServiceRepository)
        {
            var proxyService = proxyServiceRepository.Get(proxyId);
            return proxyService.Settings.VirtualProxies.FirstOrDefault(vp => vp.Prefix.Equals(proxyPrefix));
        }

        private static List<ServerNodeConfiguration> GetNodesByProxy(LoadBalancingRequest loadBalancingRequest,
            IModelRepository<ProxyService> proxyServiceRepository)
        {
            return GetNodesByProxy(loadBalancingRequest.ProxyID, loadBalancingRequest.ProxyPrefix, proxyServiceRepository);
        }

        private static List<ServerNodeConfiguration> GetNodesByProxy(Guid proxyId, string proxyPrefix, IModelRepository<ProxyService> proxyServiceRepository)
        {
            // SelectMany flattens the virtual proxies of every proxy service with this ID. The ?.
            // returns null when no virtual proxy has the prefix.
            return proxyServiceRepository.GetAll(x => x.ID == proxyId)
                .SelectMany(x => x.Settings.VirtualProxies).FirstOrDefault(vp => vp.Prefix.Equals(proxyPrefix))?.LoadBalancingServerNodes;
        }

        private static bool ServerNodeHasRunningEngine(ServerNodeConfiguration node, IServiceStatusManager serviceStatusManager)
        {
            // Only the Running state counts; any other engine state excludes the node.
            return serviceStatusManager.GetState(node.ID, ServiceTypeEnum.Engine) == ServiceStateEnum.Running;
        }

        private static bool ServerNodeFulfilsPurpose(ServerNodeConfiguration snc, LoadBalancingPurposeEnum purpose)
        {
            // CentralAndRim nodes satisfy both the Central and Rim purposes. An undefined purpose
            // value throws ArgumentOutOfRangeException, which is not caught by InnerValidNodes.
            switch (purpose)
            {
                case LoadBalancingPurposeEnum.Central:
                    return snc.NodePurpose == NodePurposeEnum.Central || snc.NodePurpose == NodePurposeEnum.CentralAndRim;
                case LoadBalancingPurposeEnum.Rim:
                    return snc.NodePurpose == NodePurposeEnum.Rim || snc.NodePurpose == NodePurposeEnum.CentralAndRim;   
                case LoadBalancingPurposeEnum.Any:
                    return true;
                default:
                    throw new ArgumentOutOfRangeException(nameof(purpose));
            }
        }
    }
}
