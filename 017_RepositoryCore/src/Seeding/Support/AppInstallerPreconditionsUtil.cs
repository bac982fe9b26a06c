/*
 * Answers yes/no checks about the local node and its default apps. It reports whether a given
 * default app version is recorded and whether the local engine is reported running. It also
 * reports whether the migration service answers a ping, and whether the default apps are migrated
 * and enabled. Repository checks run under elevated privileges, released when each using block
 * ends. The migration check instead calls the migration service over REST, using a client built
 * per call.
 */
using System;
using System.Linq;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication;
using Garvovex.Sense.Common.Communication.REST.Client;
using Garvovex.Sense.Communication.Security.Certificates;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;
using Repository.Core.Resource;
using Repository.Core.Security;

namespace Repository.Core.Seeding.Support
{
    internal class AppInstallerPreconditionsUtil : IAppInstallerPreconditionsUtil
    {
        private readonly IDefaultAppsUtil _defaultAppsUtil;
        private readonly IDnsHandler _dnsHandler;
        private readonly IPrivileges _privileges;
        /// <summary>
        /// Lazy, so the REST client factory is resolved only when IsMigrationServiceRunning first
        /// needs it.
        /// </summary>
        private readonly Lazy<IBaseRESTClientFactory> _restClientFactory;
        private readonly IModelRepository<ServiceStatus> _serviceStatusRepository;
        private readonly IModelRepository<SystemInfo> _systemInfoRepository;
        private readonly ISystemInformation _systemInformation;
        public AppInstallerPreconditionsUtil(IPrivileges privileges, 
            IDefaultAppsUtil defaultAppsUtil,
            IModelRepository<ServiceStatus> serviceStatusRepository, 
            IModelRepository<SystemInfo> systemInfoRepository,
            ISystemInformation systemInformation,
            Lazy<IBaseRESTClientFactory> restClientFactory, IDnsHandler dnsHandler)
        {
            _privileges = privileges;
            _defaultAppsUtil = defaultAppsUtil;
            _serviceStatusRepository = serviceStatusRepository;
            _systemInfoRepository = systemInfoRepository;
            _systemInformation = systemInformation;
            _restClientFactory = restClientFactory;
            _dnsHandler = dnsHandler;
        }

        public bool AreDefaultAppsInstalled(string version)
        {
            using (_privileges.ElevatePrivileges())
            {
                var systemInfo = _systemInfoRepository.GetOrDefault();
                // Ordinal comparison, so "1.0" and "1.0.0" differ, as do strings that differ only
                // in case. No SystemInfo row means false.
                return systemInfo != null && version.Equals(systemInfo.DefaultAppVersion, StringComparison.Ordinal);
            }
        }

        public bool IsEngineRunning()
        {
            using (_privileges.ElevatePrivileges())
            {
                var localNodeId = _systemInformation.LocalNode.ID;
                // Only the Engine status row tied to this node counts. If several match, the first
                // returned is used; none means not running.
                var stats = _serviceStatusRepository.GetAll(x => x.ServiceType == ServiceTypeEnum.Engine && x.ServerNodeConfiguration != null && x.ServerNodeConfiguration.ID == localNodeId).FirstOrDefault();
                return stats != null && stats.ServiceState == ServiceStateEnum.Running;
            }
        }
        public bool IsMigrationServiceRunning()
        {
            // A request that gets no response, or any status other than 200 (for example 503),
            // counts as not running.
            var result = GetRestClient().Get("migrate/ping");
            return result.GotResponse && result.StatusCode == System.Net.HttpStatusCode.OK;
        }
        public bool IsDefaultAppsMigrationDone()
        {
            using (_privileges.ElevatePrivileges())
            {
                // Every status of every default app must equal Successful, whatever its type. With
                // no default apps the result is true. An app with a null status collection fails,
                // while one with an empty collection passes.
                return _defaultAppsUtil.GetDefaultApps().All(app => app.AppStatuss != null && app.AppStatuss.All(status => status.StatusValue == (int)AppStatusMigration.Successful));
            }
        }

        public bool IsDefaultAppsEnabled()
        {
            using (_privileges.ElevatePrivileges())
            {
                // With no default apps, All returns true.
                return _defaultAppsUtil.GetDefaultApps().All(app => AppStateResource.AppIsEnabled(app, _systemInformation));
            }
        }

        private IBaseRESTClient GetRestClient()
        {
            // A new client is built on each call, aimed at the migration service's default URL on
            // the DNS name found for localhost.
            return  _restClientFactory.Value.Create(URLGenerator.GetDefaultServiceURL(ServiceType.Migration, _dnsHandler.FindDnsMachineForLocalhost()));
        }
    }
}
