/*
 * Resolves the local server node's configuration and its engine, proxy, scheduler, printing or
 * repository service, each inside a work scope bound to the current user context. A service lookup
 * reads the node configuration first and returns null for a service type the node has disabled.
 * Otherwise it picks the matching object from the system information and checks it against the
 * security filter. The public entry points decide whether those checks apply; the unsecured
 * variant skips them for both the node configuration and the service.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Ioc;
using Repository.Core.Exceptions;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Repository.Core.Resource.Common;
using Repository.Localization;

namespace Repository.Core.Resource.Common
{
    public class LocalServiceLookup : ILocalServiceLookup
    {
        private readonly ISystemInformation _systemInformation;
        private readonly IWorkScope _workScope;
        private readonly IUserContext _userContext;

        public LocalServiceLookup(ISystemInformation systemInformation, IWorkScope workScope, IUserContext userContext)
        {
            _systemInformation = systemInformation;
            _workScope = workScope;
            _userContext = userContext;
        }

        public T Get<T>() where T : class, IRepositoryObject, IValidatable<T>
        {
            return Get<T>(false);
        }

        public T GetWithoutSecurity<T>() where T : class, IRepositoryObject, IValidatable<T>
        {
            return Get<T>(true);
        }

        private T Get<T>(bool withoutSecurity) where T : class, IRepositoryObject, IValidatable<T>
        {
            // The ISecurityFilter given to the lambda comes from the work scope and is what
            // EnsureAccess consults below.
            return _workScope.Work<ISecurityFilter, T>(securityFilter =>
            {
                // The flag is passed on, so an unsecured lookup also skips the node check, while a
                // secured one can throw SecurityException here before any service is examined.
                var nodeConfiguration = GetServerNodeConfiguration(withoutSecurity);

                // A disabled role yields null rather than an exception; RepositoryService has no
                // enabled flag here, so it always goes on to the lookup.
                if (typeof (T) == typeof (EngineService) && !nodeConfiguration.EngineEnabled
                    || typeof (T) == typeof (ProxyService) && !nodeConfiguration.ProxyEnabled
                    || typeof (T) == typeof (SchedulerService) && !nodeConfiguration.SchedulerEnabled
                    || typeof (T) == typeof (PrintingService) && !nodeConfiguration.PrintingEnabled)
                {
                    return default(T);
                }

                T service = default(T);

                if (typeof (T) == typeof (EngineService))
                    service = _systemInformation.LocalEngineService as T;
                else if (typeof (T) == typeof (SchedulerService))
                    service = _systemInformation.LocalSchedulerService as T;
                else if (typeof (T) == typeof (ProxyService))
                    service = _systemInformation.LocalProxyService as T;
                else if (typeof (T) == typeof (PrintingService))
                    service = _systemInformation.LocalPrintingService as T;
                else if (typeof (T) == typeof (RepositoryService))
                    service = _systemInformation.LocalRepositoryService as T;

                // Reached both when the node has no such local service and when T is none of the
                // five handled types.
                if (service == null)
                    throw new EntityNotFoundException(
                        () =>
                            QRS.repository_core_resource_common_localservicelookup_service_does_not_exist);

                EnsureAccess(securityFilter, service, withoutSecurity);

                return service;
            }, _userContext);
        }

        public ServerNodeConfiguration GetServerNodeConfiguration()
        {
            return GetServerNodeConfiguration(false);
        }

        
        private ServerNodeConfiguration GetServerNodeConfiguration(bool withoutSecurity)
        {
            return _workScope.Work<ISecurityFilter, ServerNodeConfiguration>(securityFilter =>
            {
                var nodeConfiguration = _systemInformation.LocalNode;

                if (nodeConfiguration == null)
                    throw new EntityNotFoundException(
                        () =>
                            QRS
                                .repository_core_resource_common_localservicelookup_server_node_config_does_not_exist);

                // The same flag governs this check, so the public GetServerNodeConfiguration
                // always enforces access.
                EnsureAccess(securityFilter, nodeConfiguration, withoutSecurity);

                return nodeConfiguration;
            }, _userContext);
        }

        private static void EnsureAccess<T>(ISecurityFilter securityFilter, T obj, bool withoutSecurity) where T : class, IRepositoryObject
        {
            if (withoutSecurity)
                return;

            // A null result from the filter means the current user may not see the object, which
            // is reported as forbidden.
            if (securityFilter.FilterSingle(obj) == null)
                throw new SecurityException(() => QRS.repository_core_repository_common_modelrepository_forbidden);
        }
    }
}
