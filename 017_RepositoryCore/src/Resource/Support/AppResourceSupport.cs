/*
 * Builds the hub's app list for the current user and stamps each app with an availability status.
 * GetAppList requires a HubLogin license from non-service accounts, turns an optional expression
 * into an App predicate, and fetches apps with privileges appended under one of two filters. It
 * then passes the array to UpdateAvailabilityStatus. That method either marks every app Available
 * or, when the request came through a proxy, grades each app by whether it routes to any node and
 * whether any such node runs an engine. Proxy and node lookups run with elevated privileges, and
 * apps are changed in place.
 */
namespace Repository.Core.Resource.Support
{
    using Expressions;
    using Domain.Model;
    using Domain.Repository.Common;
    using Licensing;
    using global::Repository.Localization;
    using Security;
    using Security.RulesEngine;
    using Security.UserManagement;
    using Garvovex.Sense.Common.Exceptions;
    
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Garvovex.Sense.Common.Logging;

    using Status;
    using System.Linq.Expressions;

    internal class AppResourceSupport : IAppResourceSupport
    {
        /// <summary>
        /// Privileges filter passed to the app repository unless the caller asks for all
        /// privileges.
        /// </summary>
        const long HUB_APP_LIST_PRIVILEGES_FILTER = 2606L;


        private readonly IModelRepository<App> _appRepository;
        private readonly IModelRepository<ProxyService> _proxyServiceRepository;
        private readonly IModelRepository<ServerNodeConfiguration> _serverNodeConfigurationRepository;
        private readonly ILicenseVault _licenseVault;
        private readonly IUserContext _userContext;
        private readonly IPrivileges _privileges;
        private readonly ISyncRuleEngine _syncRuleEngine;
        private readonly IServiceStatusManager _serviceStatusManager;
        private readonly INodeConfig _nodeConfig;

        public AppResourceSupport
        (
            IModelRepository<App> appRepository,
            IModelRepository<ProxyService> proxyServiceRepository,
            IModelRepository<ServerNodeConfiguration> serverNodeConfigurationRepository,
            ILicenseVault licenseVault,
            IUserContext userContext,
            IPrivileges privileges,
            ISyncRuleEngine syncRuleEngine,
            IServiceStatusManager serviceStatusManager,
            INodeConfig nodeConfig
        )
        {
            _appRepository = appRepository;
            _proxyServiceRepository = proxyServiceRepository;
            _serverNodeConfigurationRepository = serverNodeConfigurationRepository;
            _licenseVault = licenseVault;
            _userContext = userContext;
            _privileges = privileges;
            _syncRuleEngine = syncRuleEngine;
            _serviceStatusManager = serviceStatusManager;
            _nodeConfig = nodeConfig;
        }

        public IEnumerable<App> GetAppList(Expression expression = null, bool appendAllPrivileges = false)
        {
            // Service accounts skip the license check. Any other user needs an available HubLogin
            // license, read with security disabled, or a SecurityException is thrown.
            if (!_userContext.CurrentUser().IsServiceAccount())
            {
                using (_privileges.DisableSecurity())
                {
                    var licenseContainer = _licenseVault.GetCurrentLicenseWithoutSecurity(LicenseProductLevel.HubLogin, _userContext, false);
                    if (licenseContainer == null || !licenseContainer.IsAvailable)
                        throw new SecurityException(() => QRS.repository_core_license_not_available);
                }
            }

            // A null expression gives a null predicate rather than an empty lambda.
            Expression<Func<App, bool>> appExpression = expression != null ? (Expression<Func<App, bool>>)ExpressionBuilder.ToLambda<App>(expression) : null;

            long filter = appendAllPrivileges ? 4294967295L : HUB_APP_LIST_PRIVILEGES_FILTER;
            var result = _appRepository.GetAll(appExpression, appendPrivileges: true, privilegesFilter: filter);

            // When the config flag is true, it becomes setAsAvailable, so every app is marked
            // Available. ToArray runs the repository query once so that the status code works on a
            // fixed set.
            return UpdateAvailabilityStatus(_nodeConfig.AppConfig.DisableHubAppListAvailabilityStatusCalculation, result.ToArray());
        }

        /// <summary>
        /// Calculate app status based on online node and the expression
        /// </summary>
        /// <param name="setAsAvailable">Set app Availability as Available if set to true.</param>
        /// <param name="appList">List of app to calculate the status.</param>
        public IEnumerable<App> UpdateAvailabilityStatus(bool setAsAvailable = false, params App[] appList)
        {
            //Skip availability status calculation.
            if (setAsAvailable)
            {
                // Select is lazy, so apps are marked Available only when the caller enumerates the
                // result.
                return appList.Select(app => { app.AvailabilityStatus = AppAvailabilityStatus.Available; return app; });
            }

            // The default config is kept when the request has no proxy id; the loop below then
            // skips every app anyway.
            var virtualProxy = new VirtualProxyConfig();
            var serverNodeIdsWithRunningEngine = new List<Guid>();
            //No access for reporting. Elevate to get virtualproxy
            using (_privileges.ElevatePrivileges())
            {
                if (_userContext.Proxy.Id != Guid.Empty)
                {
                    virtualProxy = LoadBalancingResource.GetVirtualProxy(_userContext, _proxyServiceRepository);
                }

                // Nodes with a running engine are gathered once, before the loop, and reused for
                // each app.
                var entityList = _serverNodeConfigurationRepository.GetAll().ToList();
                serverNodeIdsWithRunningEngine = LoadBalancingResource.GetServerNodesWithRunningEngine(entityList, _serviceStatusManager).Select(x => x.ID).ToList();
            }

            foreach (var app in appList)
            {
                // With no proxy id, the app keeps whatever AvailabilityStatus it already had.
                if (_userContext.Proxy.Id != Guid.Empty)
                {
                    List<ServerNodeConfiguration> serverList;
                    using (_privileges.ElevatePrivileges())
                    {
                        // Routable nodes depend on the virtual proxy and the sync rules for this
                        // app. Privileges are elevated again because the lookup is outside the
                        // earlier block.
                        serverList = LoadBalancingResource.GetRoutableServerNodes(virtualProxy, app, _syncRuleEngine).ToList();
                    }

                    if (!serverList.Any())
                    {
                        // No routable node at all means the app's setup gives no route, whether or
                        // not engines are running.
                        app.AvailabilityStatus = AppAvailabilityStatus.AppMisconfigured;
                        continue;
                    }

                    // Keeps only routable nodes whose ID is among those with a running engine. For
                    // example, routable {A, B} and running {B} leave {B}, so the app is Available.
                    serverList = serverList.Where(x => serverNodeIdsWithRunningEngine.Contains(x.ID)).ToList();

                    if (!serverList.Any())
                    {
                        app.AvailabilityStatus = AppAvailabilityStatus.NoNodeAvailable;
                        continue;
                    }

                    app.AvailabilityStatus = AppAvailabilityStatus.Available;
                }
            }

            // Returns the same array that was passed in, with statuses set in place.
            return appList;
        }
    }
}
