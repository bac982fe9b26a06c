/*
 * Checks whether the services around this repository are up and records each result through the
 * status manager. GetServiceStatus is the repeated entry point. On the central node it first asks
 * every rim node's repository for its state over REST and marks the local repository Running. It
 * then checks the proxy, scheduler, engine and printing services on the local node. The engine is
 * probed in-process, while the other services get an asynchronous alive request whose callbacks
 * later write Running or NotRunning inside a security-disabled work scope. Three static counters,
 * shared by every instance, space out the warnings logged while the engine stays unreachable.
 */
using System;
using System.Globalization;
using System.IO;
using System.Timers;
using Garvovex.Sense.Common.Communication.REST.Client;
using Garvovex.Sense.Common.Logging;
using Repository.Core.Repository.Notification;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Domain.Model;
using Repository.Core.Exceptions;
using Repository.Core.Repository;
using Repository.Domain.Repository.Common;
using System.IO.Compression;
using Garvovex.Sense.Common.Communication;
using Garvovex.Sense.Communication.Communication;
using Garvovex.Sense.Logging;

namespace Repository.Core.Status
{
    public class ServiceStatusWorker : IServiceStatusWorker
    {
        private readonly IPrivileges _privileges;
        private readonly IRepositoryFactoryFacade _repositoryFactoryFacade;
        private readonly IBaseRESTClientFactory _restClientFactory;
        private readonly IServiceStatusEngine _serviceStatusEngine;
        private readonly IServiceStatusManager _statusManager;
        private readonly ISystemInformation _systemInformation;
        private readonly ISecurityWorkScope _workScope;
        private readonly IUserContext _userContext;
        private readonly ILogMaster _logMaster;
        private readonly ISystemNotificationSender _systemNotificationSender;
        /// <summary>
        /// Current spacing, counted in failed engine checks, between "Unable to connect to Engine"
        /// log entries. It starts at 5 and grows by one after each entry from the second on, up to
        /// 20.
        /// </summary>
        private static int _statusThreadPollInterval = 5;
        /// <summary>
        /// Counts failed engine checks since the spacing last advanced. A warning is logged when
        /// the value before incrementing is a multiple of the spacing.
        /// </summary>
        private static int _serviceLogLogInterval;
        /// <summary>
        /// Number of consecutive failed engine checks, shown in the warning text. Reset to 0 only
        /// when the engine is alive and the node record exists.
        /// </summary>
        private static int _nEngineConnectionAttempts;
        protected IQSLog SystemLog { get; set; }
        protected IQSLogManager _logManager;

        public ServiceStatusWorker(IRepositoryFactoryFacade repositoryFactoryFacade, ISystemInformation systemInformation,
            IServiceStatusManager statusManager, IQSLogManager logManager, IPrivileges privileges, ISecurityWorkScope workScope,
            IBaseRESTClientFactory restClientFactory,
            IServiceStatusEngine serviceStatusEngine, IUserContext userContext, ILogMaster logMaster, ISystemNotificationSender systemNotificationSender)
        {
            _repositoryFactoryFacade = repositoryFactoryFacade;
            _systemInformation = systemInformation;
            _statusManager = statusManager;
            _privileges = privileges;
            _workScope = workScope;
            _restClientFactory = restClientFactory;
            _serviceStatusEngine = serviceStatusEngine;
            _userContext = userContext;
            _logMaster = logMaster;
            _systemNotificationSender = systemNotificationSender;
            _logManager = logManager;
            // GetType returns the runtime type, so a subclass logs under its own type within the
            // RepositoryServices facility.
            SystemLog = logManager.GetLogger(Facility.RepositoryServices, GetType());
        }

        public void SendRepositoryStarted()
        {
            // Without a local node, nothing is recorded and no RepositoryStarted notification is
            // sent.
            if (_systemInformation.LocalNode == null)
            {
                SystemLog.Error("Information about local servernode-configuration is null");
                return;
            }
            // Only the central node writes its own repository status here. Rim nodes only send the
            // notification; the central node learns their state by polling them in
            // SendRimQrsStatusRequest.
            if (_systemInformation.LocalNode.IsCentral)
            {
                using (_privileges.ElevatePrivileges())
                {
                    _statusManager.UpdateStatus(_systemInformation.LocalNode, ServiceTypeEnum.Repository,
                        ServiceStateEnum.Running, true);
                }
            }
            _systemNotificationSender.Send(SystemNotificationType.RepositoryStarted);
        }

        /// <summary>
        /// Sends service status requests to the services on the local node and, on the central node, to the repositories on the rim nodes, and updates their statuses
        /// </summary>
        public void GetServiceStatus(bool isCentral)
        {
            try
            {
                // The rim loop runs under DisableSecurity, whereas SendRepositoryStarted uses
                // ElevatePrivileges.
                if (isCentral)
                {
                    //Get status from other Repositories to set them as Running or NotRunning
                    using (_privileges.DisableSecurity())
                    {
                        // Each rim request is asynchronous, so this loop only sends requests;
                        // their results are written later by callbacks.
                        foreach (var n in _repositoryFactoryFacade.GetModelRepository<ServerNodeConfiguration>().GetAll(f => f.IsCentral == false, false, uint.MaxValue))
                        {
                            SendRimQrsStatusRequest(n);
                        }
                        // The local repository is marked Running right after the requests are
                        // sent, whatever the rim responses turn out to be.
                        _statusManager.UpdateStatus(_systemInformation.LocalNode, ServiceTypeEnum.Repository, ServiceStateEnum.Running);
                    }
                }
                //proxy service status
                SendServiceStatusRequest(ServiceType.Proxy, ServiceTypeEnum.Proxy);
                // Chooses Scheduler only when the local scheduler service and its settings both
                // exist and the type is StandaloneScheduler. A missing service or settings object
                // falls back to SchedulerWorker. Either way the result is stored under
                // ServiceTypeEnum.Scheduler.
                var schedulerServiceType = (_systemInformation.LocalSchedulerService != null &&
                                            _systemInformation.LocalSchedulerService.Settings != null &&
                                            _systemInformation.LocalSchedulerService.Settings.SchedulerServiceType ==
                                            SchedulerServiceTypeEnum.StandaloneScheduler)
                    ? Garvovex.Sense.Common.Communication.ServiceType.Scheduler
                    : Garvovex.Sense.Common.Communication.ServiceType.SchedulerWorker;
                //scheduler service status, either worker or dual(master) type
                SendServiceStatusRequest(schedulerServiceType, ServiceTypeEnum.Scheduler);
                //engine service status
                SendServiceStatusRequest(ServiceType.Engine, ServiceTypeEnum.Engine);
                //printing service status
                SendServiceStatusRequest(ServiceType.PrintingService, ServiceTypeEnum.Printing);
            }
            catch (Exception ex)
            {
                // Any exception ends the whole pass here, including the ValidationFailedException
                // thrown when LocalNode is missing. The checks after the failing one are skipped
                // until the next call.
                _logMaster.AddServiceLogging(_logManager, GetType(), QSLogLevel.ERROR, _userContext, "0", null, "/qps/servicestatusworker", UseCase.RepositoryServices, ex.HResult, ex.Message, string.Format(CultureInfo.InvariantCulture, "Check service status for server node failed. Check preceding log messages."));
                SystemLog.Error(ex.Message);
            }
        }

        private void SendServiceStatusRequest(ServiceType serviceType, ServiceTypeEnum type)
        {
            // LocalNode is read once, so every decision in this call uses the same configuration
            // object.
            var serverNodeConfiguration = _systemInformation.LocalNode;
            if (serverNodeConfiguration == null)
            {
                _logMaster.AddServiceLogging(_logManager, GetType(), QSLogLevel.ERROR, _userContext, "0", null, "/qps/servicestatusworker", UseCase.RepositoryServices, 404, "Server node configuration not found", string.Format(CultureInfo.InvariantCulture, "Check service status for server node failed. Server node configuration not found.'"));
                // The failure is logged with code 404 and then thrown to GetServiceStatus, which
                // catches it.
                throw new ValidationFailedException(() => "Server node configuration not found");
            }
            var active = false;
            // A service counts as active only when its enabled flag on the node is set. A service
            // type not listed in this switch stays inactive and is recorded as Disabled.
            switch (serviceType)
            {
                case Garvovex.Sense.Common.Communication.ServiceType.Proxy:
                    if (serverNodeConfiguration.ProxyEnabled)
                    {
                        active = true;
                    }
                    break;
                case Garvovex.Sense.Common.Communication.ServiceType.Scheduler:
                case Garvovex.Sense.Common.Communication.ServiceType.SchedulerWorker:
                    if (serverNodeConfiguration.SchedulerEnabled)
                    {
                        active = true;
                    }
                    break;
                case Garvovex.Sense.Common.Communication.ServiceType.Engine:
                    if (serverNodeConfiguration.EngineEnabled)
                    {
                        active = true;
                    }
                    break;
                case Garvovex.Sense.Common.Communication.ServiceType.PrintingService:
                    if (serverNodeConfiguration.PrintingEnabled)
                    {
                        active = true;
                    }
                    break;
            }
            if (!active)
            {
                // A disabled service is recorded without any network or engine probe.
                _statusManager.UpdateStatus(serverNodeConfiguration, type, ServiceStateEnum.Disabled, false);
                return;
            }
            // Proxy uses the REST listen port from the local proxy service settings, printing uses
            // the fixed port 4899, and every other type uses the default URL for its service type.
            var uri = (serviceType == Garvovex.Sense.Common.Communication.ServiceType.Proxy)
                ? URLGenerator.GetServiceURL(serviceType, serverNodeConfiguration.HostName,
                    _systemInformation.LocalProxyService.Settings.RestListenPort)
                : (serviceType == Garvovex.Sense.Common.Communication.ServiceType.PrintingService)
                    ? URLGenerator.GetServiceURL(serviceType, serverNodeConfiguration.HostName,
                        4899)
                    : URLGenerator.GetDefaultServiceURL(serviceType, serverNodeConfiguration.HostName);

            // Only the node ID is captured for the callbacks, so they read the current stored
            // record instead of using this configuration object.
            var nodeId = serverNodeConfiguration.ID;
            var moduleModelRepository =
                _repositoryFactoryFacade.GetModelRepository<ServerNodeConfiguration>();
            // The engine is checked synchronously through IServiceStatusEngine. A status is
            // written only when the node record exists; otherwise this branch records nothing.
            if (serviceType == Garvovex.Sense.Common.Communication.ServiceType.Engine)
            {
                //Check our internal Engine instance connection, do not use its external rest endpoint to establish connection
                if (_serviceStatusEngine.Alive())
                {
                    if (moduleModelRepository.ExistsByID(nodeId))
                    {
                        _statusManager.UpdateStatus(serverNodeConfiguration, type, ServiceStateEnum.Running, false);
                        // Resets the attempt count shown in warnings. The two log-spacing counters
                        // keep their values.
                        _nEngineConnectionAttempts = 0;
                        return;
                    }
                }
                else
                {
                    // The attempt count is pre-incremented, so the first failure reads 1.
                    var engineAlertMessage = string.Format(CultureInfo.InvariantCulture, "Engine connection not alive, number of connection attempt(s) so far: '{0}' on node '{1}'", ++_nEngineConnectionAttempts, serverNodeConfiguration.HostName);
                    // The post-increment tests the count before it grows. With spacing 5 and count
                    // 0, failure 1 logs and failures 2 to 5 stay silent. Failure 6 logs with count
                    // 5, which moves the spacing to 6 and resets the count to 1. The next entry
                    // comes at failure 12, then seven failures later, and so on.
                    if (_serviceLogLogInterval++ % _statusThreadPollInterval == 0)
                    {
                        _logMaster.AddServiceLogging(_logManager, GetType(), QSLogLevel.WARN, _userContext, serverNodeConfiguration.ID.ToString(), serverNodeConfiguration.Name, "/qrs/servicestatusworker", UseCase.RepositoryServices, 500, "Unable to connect to Engine", engineAlertMessage);
                        // After the very first entry the count is 1, below the spacing of 5, so
                        // the spacing only starts to grow from the second entry on.
                        if (_serviceLogLogInterval >= _statusThreadPollInterval)
                        {
                            // Post-increment, then clamp: 19 becomes 20, and 20 would become 21
                            // but is set back to 20, so the spacing never goes above 20.
                            if (_statusThreadPollInterval++ >= 20) _statusThreadPollInterval = 20;
                            // Restarting at 1 rather than 0 places the next entry exactly spacing
                            // failures after this one.
                            _serviceLogLogInterval = 1;
                        }
                    }

                    if (moduleModelRepository.ExistsByID(nodeId))
                    {
                        // NotRunning is written on every failed check, including those that log
                        // nothing.
                        _statusManager.UpdateStatus(serverNodeConfiguration, type, ServiceStateEnum.NotRunning, false);
                        return;
                    }
                }
            }
            else
            {
                // Non-engine services get an asynchronous GET on their alive endpoint, and this
                // method returns before either callback runs.
                var client = CreateBaseRestClient(uri);
                client.GetAsync("alive", response =>
                {
                    // The callback runs after this call has returned. It therefore resolves its
                    // own status manager and node repository through a security-disabled work
                    // scope rather than using the injected ones.
                    _workScope.WorkDisabled<IServiceStatusManager, IModelRepository<ServerNodeConfiguration>>(
                        (manager, serverNodeRepo) =>
                        {
                            try
                            {
                                // The node is looked up again by ID when the response arrives, and
                                // the status is skipped if the record no longer exists.
                                if (serverNodeRepo.ExistsByID(nodeId))
                                {
                                    manager.UpdateStatus(serverNodeRepo.Get(nodeId), type,
                                        ServiceStateEnum.Running, false);
                                }
                            }
                            catch (Exception exception)
                            {
                                // After a failed update the manager's cache is cleared before the
                                // warning is logged; the failure callback below only logs.
                                manager.ClearCache();
                                SystemLog.WarnFormat("Failed to update service alive status, error '{0}'",
                                    exception.Message);
                            }
                        }
                    );
                }, exception =>
                {
                    // Any failed alive request leads to NotRunning for that service, provided the
                    // node record still exists.
                    SystemLog.WarnFormat("Failed to request service alive response from '{0}' ({1})", uri,
                        exception.Message);
                    _logMaster.AddServiceLogging(_logManager, GetType(), QSLogLevel.WARN, _userContext, serverNodeConfiguration.ID.ToString(), serverNodeConfiguration.Name, "/qrs/servicestatusworker", UseCase.RepositoryServices, 500, exception.Message, string.Format(CultureInfo.InvariantCulture, "Method: 'SendServiceStatusRequest'. Failed to retrieve service status from '{0}'. Server host '{1}'. Error message: '{2}'", uri, serverNodeConfiguration.HostName, exception.Message));
                    _workScope.WorkDisabled<IServiceStatusManager, IModelRepository<ServerNodeConfiguration>>(
                        (manager, serverNodeRepo) =>
                        {
                            try
                            {
                                if (serverNodeRepo.ExistsByID(nodeId))
                                {
                                    manager.UpdateStatus(serverNodeRepo.Get(nodeId), type,
                                        ServiceStateEnum.NotRunning, false);
                                }
                            }
                            catch (Exception updateException)
                            {
                                SystemLog.WarnFormat("Failed to update service alive status, error '{0}'",
                                    updateException.Message);
                            }
                        }
                    );
                }, null, null);
            }
        }

        /// <summary>
        /// Sends a service status request using URI to rim repositories
        /// </summary>
        private void SendRimQrsStatusRequest(ServerNodeConfiguration serverNodeConfiguration)
        {
            // A null node throws, and GetServiceStatus catches it, which ends that pass before the
            // remaining rim nodes and the local checks.
            if (serverNodeConfiguration == null)
            {
                throw new ValidationFailedException(() => "Server node configuration not found");
            }
            // Each rim repository is reached on the default repository URL for its host name and
            // is asked for its servicestate.
            var uri = URLGenerator.GetDefaultServiceURL(Garvovex.Sense.Common.Communication.ServiceType.Repository, serverNodeConfiguration.HostName);
            var client = CreateBaseRestClient(uri);
            var nodeId = serverNodeConfiguration.ID;
            client.GetAsync("servicestate", response =>
            {
                _workScope.WorkDisabled<IServiceStatusManager, IModelRepository<ServerNodeConfiguration>>((statusManager, serverNodeConfigurationRepository) =>
                {
                    if (!serverNodeConfigurationRepository.ExistsByID(nodeId)) {
                        return;
                    }
                    var serverNode = serverNodeConfigurationRepository.Get(nodeId);
                    // The whole response body is read and deserialized into a
                    // RepositoryServiceState value.
                    using (var reader = new StreamReader(response.ResponseStream))
                    {
                        var state = (RepositoryServiceState) client.Deserialize(reader.ReadToEnd(),
                            typeof(RepositoryServiceState));
                        // Each known state writes its matching status and returns. Only an
                        // unrecognised value leaves the switch and reaches the RemoteNotUpdated
                        // write below.
                        switch (state)
                        {
                            case RepositoryServiceState.Initializing:
                                statusManager.UpdateStatus(serverNode, ServiceTypeEnum.Repository,
                                    ServiceStateEnum.Initializing);
                                return;
                            case RepositoryServiceState.CertificatesNotInstalled:
                                statusManager.UpdateStatus(serverNode, ServiceTypeEnum.Repository,
                                    ServiceStateEnum.CertificatesNotInstalled);
                                return;
                            case RepositoryServiceState.Running:
                                statusManager.UpdateStatus(serverNode, ServiceTypeEnum.Repository,
                                    ServiceStateEnum.Running);
                                return;
                            default:
                                _logMaster.AddServiceLogging(_logManager, GetType(), QSLogLevel.WARN, _userContext, serverNodeConfiguration.ID.ToString(), serverNodeConfiguration.Name, "/qps/servicestatusworker", UseCase.RepositoryServices, 500, "No service alive response", string.Format(CultureInfo.InvariantCulture, "Method: 'SendRimQrsStatusRequest'. Unknown service state received from repository service on rim node: '{0}'", state.ToString()));
                                SystemLog.ErrorFormat(
                                    "Unknown service state received from repository service on rim node: {0}",
                                    state.ToString());
                                break;
                        }
                    }
                    // Reached only through the default case, after the unknown state has been
                    // logged.
                    statusManager.UpdateStatus(serverNode, ServiceTypeEnum.Repository,
                        ServiceStateEnum.RemoteNotUpdated);
                });
            },
                exception =>
                {
                    _logMaster.AddServiceLogging(_logManager, GetType(), QSLogLevel.WARN, _userContext, serverNodeConfiguration.ID.ToString(), serverNodeConfiguration.Name, "/qps/servicestatusworker", UseCase.RepositoryServices, 500, exception.Message, string.Format(CultureInfo.InvariantCulture, "Method: 'SendRimQrsStatusRequest'. Failed to retrieve service status from '{0}'. Server host '{1}'. Error message: '{2}'", uri, serverNodeConfiguration.HostName, exception.Message));
                SystemLog.WarnFormat("Failed to retrieve service status from '{0}' ({1})", uri, exception.Message);
                // When the rim repository cannot be reached, it is recorded as NotRunning,
                // provided its node record still exists.
                _workScope.WorkDisabled<IServiceStatusManager, IModelRepository<ServerNodeConfiguration>>((statusManager, serverNodeConfigurationRepository) =>
                {
                    if (!serverNodeConfigurationRepository.ExistsByID(nodeId)) {
                        return;
                    }
                    var serverNode = serverNodeConfigurationRepository.Get(nodeId);
                    statusManager.UpdateStatus(serverNode, ServiceTypeEnum.Repository, ServiceStateEnum.NotRunning);
                });
            }, null, null);
        }

        private IBaseRESTClient CreateBaseRestClient(Uri uri)
        {
            return _restClientFactory.Create(uri, GarvovexSenseService.Unknown, null);
        }
    }
}
