/*
 * Installs the seeded default apps once per version, with the work run as a callback by the
 * interval poller built in the constructor. InstallDefaultApplications stores the completion
 * action and starts the poller. Each poll runs InstallDefaultApplicationsCallback, which returns
 * true and fires the completion action when the stored DefaultAppVersion already matches or an
 * install pass has run. It returns false while the local Engine service is not Running. An install
 * pass checks which seed app files exist on disk, logs the missing ones, hands the rest to the
 * worker and then records the version in a transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common.Communication;
using Garvovex.Sense.Common.Communication.REST.Client;
using Garvovex.Sense.Communication.Security.Certificates;
using Garvovex.Sense.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Seeding.Support;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Seeding
{
    public class AppInstaller : IAppInstaller, IDisposable
    {
        private readonly IAppInstallerWorkFactory _appInstallerWorkFactory;
        private readonly IAppInstallerWorker _appInstallerWorker;
        private readonly IAppInstallerUtil _appInstallerUtil;
        private readonly IQSLog _log;
        private readonly IPrivileges _privileges;
        private readonly IModelRepository<SystemInfo> _systemInfoRepository;
        private readonly ITransactionUtility _transactionUtility;

        private readonly IIntervalPoller _poller;
        private readonly Lazy<IBaseRESTClientFactory> _restClientFactory;
        private readonly IDnsHandler _dnsHandler;
        private readonly ISystemInformation _systemInformation;
        private readonly IModelRepository<ServiceStatus> _serviceStatusRepository;
        private Action _onCompleted;

        /// <summary>
        /// The fixed set of default apps this class expects. Each entry is matched against the
        /// on-disk result by SeedId, and the name is used only in log messages.
        /// </summary>
        private readonly IEnumerable<SeededDefaultApp> _seededDefaultApps = new List<SeededDefaultApp>()
        {
            new SeededDefaultApp(SeedConstants.SeedIdLicenseMonitor, "License Monitor"),
            new SeededDefaultApp(SeedConstants.SeedIdOperationsMonitor, "Operations Monitor")
        };

        /// <summary>
        /// The poll schedule handed to the poller factory in the constructor, with the ten-second
        /// entry listed before the thirty-minute one.
        /// </summary>
        private readonly IEnumerable<IntervalPollerInterval> _intervals = new List<IntervalPollerInterval>()
        {
            new IntervalPollerInterval(TimeSpan.FromSeconds(10), 20),
            new IntervalPollerInterval(TimeSpan.FromMinutes(30), int.MaxValue)
        };

        public AppInstaller(IPrivileges privileges,
                            IModelRepository<SystemInfo> systemInfoRepository,
                            IAppInstallerWorkFactory appInstallerWorkFactory,
                            IAppInstallerWorker appInstallerWorker,
                            IAppInstallerUtil appInstallerUtil,
                            ITransactionUtility transactionUtility,
                            IQSLogManager logManager,
                            Lazy<IBaseRESTClientFactory> restClientFactory,
                            Func<Func<bool>, IEnumerable<IntervalPollerInterval>, IIntervalPoller>
                                intervalPollerProvider,
                            string version,
                            IDnsHandler dnsHandler,
                            ISystemInformation systemInformation,
                            IModelRepository<ServiceStatus> serviceStatusRepository)
        {
            _privileges = privileges;
            _appInstallerWorkFactory = appInstallerWorkFactory;
            _appInstallerWorker = appInstallerWorker;
            _appInstallerUtil = appInstallerUtil;
            _transactionUtility = transactionUtility;
            _log = logManager.GetLogger(Facility.Repository, GetType());
            // The callback captures the version given to the constructor, so every poll checks and
            // installs that version.
            _poller = intervalPollerProvider(() => InstallDefaultApplicationsCallback(version), _intervals);
            _restClientFactory = restClientFactory;
            _systemInformation = systemInformation;
            _systemInfoRepository = systemInfoRepository;
            _serviceStatusRepository = serviceStatusRepository;
            _dnsHandler = dnsHandler;
        }

        public void InstallDefaultApplications(string version, Action onCompleted)
        {
            // This must be set before the poller starts, because the callback invokes _onCompleted
            // without a null check.
            _onCompleted = onCompleted;
            _poller.Start(true);
        }

        private IBaseRESTClient GetRestClient()
        {
            var dnsForLocalMachine = _dnsHandler.FindDnsMachineForLocalhost();
            var cachedHost = URLGenerator.GetDefaultServiceURL(ServiceType.ServiceLayer, dnsForLocalMachine);
            return _restClientFactory.Value.Create(cachedHost, null);
        }

        public bool InstallDefaultApplicationsCallback(string version)
        {
            try
            {
                using(_privileges.ElevatePrivileges())
                {
                    var sysInfo = _systemInfoRepository.GetOrDefault();

                    // The version must match exactly under ordinal comparison. A missing
                    // SystemInfo row counts as not installed. A null version throws here, and the
                    // catch below turns that into a false result.
                    if (sysInfo != null && version.Equals(sysInfo.DefaultAppVersion, StringComparison.Ordinal))
                    {
                        _onCompleted();
                        return true;
                    }

                    var localNodeId = _systemInformation.LocalNode.ID;
                    // Takes the first Engine status row for the local node. If no row exists,
                    // FirstOrDefault gives null and the ?. comparison yields false. The poll then
                    // reports not ready instead of throwing.
                    var isEngineStarted = _serviceStatusRepository
                        .GetAll(x => x.ServiceType == ServiceTypeEnum.Engine
                                     && x.ServerNodeConfiguration != null && x.ServerNodeConfiguration.ID == localNodeId)
                        .FirstOrDefault()?.ServiceState == ServiceStateEnum.Running;
                    if (!isEngineStarted)
                    {
                        _log.Debug("Engine is not running.");
                        return false;
                    }
                }
                // Runs outside the elevation scope above, because the internal method opens its
                // own.
                InstallDefaultApplicationsInternal(version);

                _onCompleted();
                return true;
            }
            catch(Exception ex)
            {
                _log.Warn("Unexpected error in AppInstaller", ex);
                return false;
            }
        }

        /// <summary>
        /// Logs errors and does not rethrow them, so the callback still calls _onCompleted and
        /// returns true after a failed pass.
        /// </summary>
        private void InstallDefaultApplicationsInternal(string version)
        {
            try
            {
                using(_privileges.ElevatePrivileges())
                {
                    var appsToInstall = _appInstallerUtil.CheckWhatFilesExistsOnDisk(_seededDefaultApps);

                    // Logs one error for each seeded app whose SeedId is absent from the on-disk
                    // result, and installation continues with the apps that were found. For
                    // example, if only the License Monitor files are present, one error is logged
                    // for Operations Monitor.
                    foreach(var notFoundApp in _seededDefaultApps.Where(seedApp =>
                                                                            !appsToInstall.Select(app => app.SeedId)
                                                                                          .Contains(seedApp.SeedId)))
                    {
                        var message =
                            $"The expected default app {notFoundApp.Name} does not exist in the default app folder";
                        _log.Error(message);
                    }

                    _appInstallerWorker.Work(_appInstallerWorkFactory.GetAppInstallerWork(appsToInstall,
                                                 version),
                                             version);
                    // Runs only after the worker returns without throwing. If the worker throws,
                    // the catch below skips this step and the stored version is left unchanged.
                    UpdateDefaultAppVersion(version);
                }
            }
            catch(Exception ex)
            {
                _log.Error("Error while installing default apps", ex);
            }
        }

        private void UpdateDefaultAppVersion(string version)
        {
            _transactionUtility.RunInTransaction(() =>
            {
                // First throws when there is no SystemInfo row. Inside the transaction, that
                // exception reaches the catch in InstallDefaultApplicationsInternal and is logged
                // there.
                var info = _systemInfoRepository.GetAll().First();
                info.DefaultAppVersion = version;
                _systemInfoRepository.Update(info);
            });
        }


        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The only resource released is the poller, and it is stopped only on the explicit Dispose
        /// path, not from a finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if(disposing)
            {
                _poller.Stop();
            }
        }

        #endregion
    }
}
