/*
 * Drives the repository service's startup and shutdown. Inner stores the shutdown event, runs
 * Setup, blocks until that event is set, and then runs Teardown. Setup_Node takes one of several
 * paths depending on whether certificates are installed, whether the local server node is
 * configured, whether a startup lock is active, and whether the service runs in bootstrap mode.
 * Startup can continue later through callbacks: the certificates-installed handler starts the
 * configuration service, whose registration-completed action starts the API service, and
 * ApiService_Started finishes setup and marks the service Active. Several paths request shutdown
 * by setting the shared event, including bootstrap completion and deletion of the local node's
 * configuration.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Autofac;
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Monitoring;
using Garvovex.Sense.Communication;
using Garvovex.Sense.ExtendedFramework.Communication.IO.Instrumentation.Resource;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.BackgroundWork;
using Repository.Core.Bootstrap;
using Repository.Core.Cluster;
using Repository.Core.Communication;
using Repository.Core.DataCollection;
using Repository.Core.Database;
using Repository.Core.Engine.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Licensing;
using Repository.Core.Licensing.LicenseServer;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Helper;
using Repository.Core.Repository.Notification;
using Repository.Core.Resource;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Seeding.Support;
using Repository.Core.Seeding;
using Repository.Core.ServerNodes;
using Repository.Core.Services;
using Repository.Core.Settings;
using Repository.Core.StaticContent;
using Repository.Core.StaticContent.Common;
using Repository.Core.Status;
using Repository.Core.Users;
using Repository.Core.Util;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain;
using Repository.Domain.Repository.Common;
using Repository.Domain.Util;
using Repository.Domain.Validation;
using Repository.WebSocketServer;
using Repository.WebSocketServer.Interfaces;

namespace Repository.Core
{
    /// <summary>
    /// Coordinates setup, the event-driven later startup stages and teardown for one service
    /// process, using the injected components.
    /// </summary>
    public class Core : ICore
    {
        private readonly IQSLogManager _logManager;
        private readonly IQSLog _logger;

        private readonly IMutableCoreServiceState _serviceState;
        private readonly IWorkScope _workScope;
        private readonly IPrivileges _privileges;
        private readonly ILicensesInitializer _licensesInitializer;
        private readonly ISeedHandler _seedHandler;
        private readonly ISystemRuleHandler _systemRuleHandler;
        private readonly IBootstrapHandler _bootstrapHandler;
        private readonly IRootAdminSetup _rootAdminSetup;
        private readonly IDatabaseRestore _databaseRestore;
        private readonly INodeConfig _nodeConfig;
        private readonly IChangeMonitor _changeMonitor;
        private readonly IMqMessageMonitor _mqMessageMonitor;
        private readonly ILogPipeServer _logPipeServer;
        private readonly IAppSizeCache _appSizeCache;
        private readonly IDefaultAppsCache _defaultAppsCache;
        private readonly IResourceTypeHandler _resourceTypeHandler;
        /// <summary>
        /// Factory called with two arguments to build the static content engine; it is only called
        /// from InitializeStaticContentEngine.
        /// </summary>
        private readonly Func<int, string, IStaticContentEngine> _staticContentEngineProvider;
        private readonly ITempContentTimerProvider _tempContentTimerProvider;
        private readonly ITempContentTimerStarter _tempContentTimerStarter;
        private readonly IStatusService _statusService;
        private readonly ISSLPingService _sslPingService;
        private readonly ISetupService _setupService;
        private readonly IConfigurationService _configurationService;
        private readonly IApiService _apiService;
        private readonly ISystemInformation _systemInformation;

        /// <summary>
        /// Stays null until ApiService_Started creates it, and is reset to null on termination, so
        /// teardown skips it when it was never started.
        /// </summary>
        private IStaticContentEngine _staticContentEngine;
        private readonly ISettingsProvider _settingsProvider;
        private readonly IRuleAuditLogSettingListener _ruleAuditLogSettingListener;
        private readonly ILifetimeScope _lifetimeScope;
        /// <summary>
        /// Assigned only in InitializeRepositoryWebSocketServer; teardown checks it for null before
        /// stopping.
        /// </summary>
        private IRepositoryWebSocketServer _repositoryWebSocketServer;
        private readonly Func<IRepositoryWebSocketServer> _repositoryWebSocketServerProvider;
        private readonly Func<IOldRepositoryWebSocketServer> _repositoryOldWebSocketServerProvider;
        private readonly ILogMaster _logMaster;
        private readonly IServiceStatusManager _serviceStatusManager;
        private readonly IServiceClusterSetup _serviceClusterSetup;
        private readonly IStartupLock _startupLock;
        private readonly IMqChangeNotificationManager _mqChangeNotificationManager;
        private readonly ILicenseServiceMqMessageMonitor _licenseServiceMqMessageMonitor;
        private readonly IMqManager _mqManager;
        private readonly IDataCollectionSetup _dataCollectionSetup;
        private readonly IDataCollectionOtpInMonitor _dataCollectionOtpInMonitor;
        private readonly IBackgroundWorkManager _backgroundWorkManager;
        private readonly IBackgroundWorkInitiator _backgroundWorkInitiator;
        private readonly IDeletedEntityLog _deletedEntityLog;
        /// <summary>
        /// Built in the constructor from a factory that receives the seed handler and the user sync
        /// engine; Start and Stop skip it when the factory returned null.
        /// </summary>
        private readonly IServerNodeRoleMonitor _serverNodeRoleMonitor;
        /// <summary>
        /// Assigned at the start of Inner; Setup_Node and the event handlers call Set on it, which
        /// wakes Inner's wait and leads to Teardown.
        /// </summary>
        private ManualResetEvent _shutdownRequestedEvent;
        /// <summary>
        /// Created by a provider in the constructor rather than injected directly, so it can be
        /// null; its start and stop helpers check for that.
        /// </summary>
        private readonly IUserHandler _userSyncEngine;
        private readonly ILogCollector _logCollector;
        private readonly ILogExportResource _logExportResource;

        /// <summary>
        /// Raised from ApiService_Started after the log collector starts and before data collection
        /// handling and the Active state.
        /// </summary>
        public event EventHandler SetupCompleted;

        /// <summary>
        /// We dispose in destructor
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Disposed in destructor")]
        public Core(IQSLogManager logManager, IStatusService statusService, ISSLPingService sslPingService, ISetupService setupService, IConfigurationService configurationService, IApiService apiService,
            ISystemInformation systemInformation, IMutableCoreServiceState mutableCoreServiceState, IWorkScope workScope, IPrivileges privileges, ILicensesInitializer licensesInitializer,
            ISeedHandler seedHandler, ISystemRuleHandler systemRuleHandler, IBootstrapHandler bootstrapHandler, IRootAdminSetup rootAdminSetup, INodeConfig nodeConfig,
            IDatabaseRestore databaseRestore, IChangeMonitor changeMonitor, IMqMessageMonitor mqMessageMonitor,
            ILogPipeServer logPipeServer, IAppSizeCache appSizeCache, IDefaultAppsCache defaultAppsCache, IResourceTypeHandler resourceTypeHandler, Func<int, string, IStaticContentEngine> staticContentEngineProvider,
            ITempContentTimerProvider tempContentTimerProvider, ITempContentTimerStarter tempContentTimerStarter, ISettingsProvider settingsProvider,
            IRuleAuditLogSettingListener ruleAuditLogSettingListener, IChangesSinceSupport changesSinceSupport, Func<IRepositoryWebSocketServer> repositoryWebSocketServerProvider,
            Func<IOldRepositoryWebSocketServer> repositoryOldWebSocketServerProvider, ILifetimeScope lifetimeScope, ILogMaster logMaster,
            IServiceStatusManager serviceStatusManager, IServiceClusterSetup serviceClusterSetup, IStartupLock startupLock, Func<IUserHandler> userSyncEngineProvider, Func<ISeedHandler, IUserHandler, IServerNodeRoleMonitor> serverNodeRoleMonitorProvider,
            IMqChangeNotificationManager mqChangeNotificationManager, ILicenseServiceMqMessageMonitor licenseServiceMqMessageMonitor, IMqManager mqManager, IDataCollectionSetup dataCollectionSetup, IDataCollectionOtpInMonitor dataCollectionOtpInMonitor,
            IBackgroundWorkManager backgroundWorkManager, IBackgroundWorkInitiator backgroundWorkInitiator, IDeletedEntityLog deletedEntityLog, ILogCollector logCollector, ILogExportResource logExportResource)
        {
            _statusService = statusService;
            _sslPingService = sslPingService;
            _setupService = setupService;
            _configurationService = configurationService;
            _apiService = apiService;
            _systemInformation = systemInformation;

            _serviceState = mutableCoreServiceState;
            _workScope = workScope;
            _privileges = privileges;
            _licensesInitializer = licensesInitializer;
            _seedHandler = seedHandler;
            _systemRuleHandler = systemRuleHandler;
            _bootstrapHandler = bootstrapHandler;
            _rootAdminSetup = rootAdminSetup;
            _nodeConfig = nodeConfig;
            _databaseRestore = databaseRestore;
            _changeMonitor = changeMonitor;
            _mqMessageMonitor = mqMessageMonitor;
            _logPipeServer = logPipeServer;
            _appSizeCache = appSizeCache;
            _defaultAppsCache = defaultAppsCache;
            _resourceTypeHandler = resourceTypeHandler;
            _staticContentEngineProvider = staticContentEngineProvider;
            _tempContentTimerProvider = tempContentTimerProvider;
            _tempContentTimerStarter = tempContentTimerStarter;
            _ruleAuditLogSettingListener = ruleAuditLogSettingListener;
            _settingsProvider = settingsProvider;
            _repositoryWebSocketServerProvider = repositoryWebSocketServerProvider;
            _repositoryOldWebSocketServerProvider = repositoryOldWebSocketServerProvider;
            _logMaster = logMaster;
            _serviceStatusManager = serviceStatusManager;
            _serviceClusterSetup = serviceClusterSetup;
            _startupLock = startupLock;
            _mqChangeNotificationManager = mqChangeNotificationManager;
            _licenseServiceMqMessageMonitor = licenseServiceMqMessageMonitor;
            _mqManager = mqManager;
            _dataCollectionSetup = dataCollectionSetup;
            _dataCollectionOtpInMonitor = dataCollectionOtpInMonitor;
            _backgroundWorkManager = backgroundWorkManager;
            _backgroundWorkInitiator = backgroundWorkInitiator;
            _deletedEntityLog = deletedEntityLog;
            _logCollector = logCollector;
            _logExportResource = logExportResource;
            _logManager = logManager;
            // The logger comes from logManager, so logManager must not be null.
            _logger = logManager.GetLogger(Facility.Core, GetType());
            _lifetimeScope = lifetimeScope;

            // Start monitoring changes
            changesSinceSupport.StartMonitoringChanges();

            // The same user handler instance is passed to the role monitor factory, so both
            // components share it.
            _userSyncEngine = userSyncEngineProvider();
            _serverNodeRoleMonitor = serverNodeRoleMonitorProvider(seedHandler, _userSyncEngine);

            // Subscribes to ServerNodeConfiguration changes only; the handler also rechecks the
            // type. Because this happens in the constructor, changes can arrive before Inner
            // stores the shutdown event, and any exception from that is caught and logged by the
            // handler.
            _changeMonitor.RegisterEntityChangedEventHandler(new[] { typeof(ServerNodeConfiguration) }, ChangeMonitor_EntityChanged);
        }

        ~Core()
        {
            // Runs on the finalizer thread during garbage collection and unregisters the same type
            // and handler pair that the constructor registered.
            _changeMonitor.UnRegisterEntityChangedEventHandler(new[] { typeof(ServerNodeConfiguration) }, ChangeMonitor_EntityChanged);
        }

        private void RaiseSetupCompletedEvent()
        {
            // The null-conditional call does nothing when no handler is subscribed.
            SetupCompleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The inner core is the component that wait for the shutdown event to be signalled. When this signal is sent a shutdown of the service are done from the service.
        /// </summary>
        /// <param name="shutdownRequestedEvent"></param>
        public void Inner(ManualResetEvent shutdownRequestedEvent)
        {
            // Stored before Setup because Setup_Node and the later callbacks set this event to
            // request shutdown.
            _shutdownRequestedEvent = shutdownRequestedEvent;

            _logger.Info("Entering inner core..");

            // Runs synchronously on the calling thread; later startup stages may run from event
            // callbacks while this thread waits below.
            Setup();

            // Wait for termination
            shutdownRequestedEvent.WaitOne();

            _logger.Info("Shutting down..");

            // Runs once the event is set; the event can be set by this class itself or by whoever
            // owns it.
            Teardown();
        }

        private bool CertificatesAreInstalled
        {
            // Any state other than MissingCertificates counts as installed; the
            // certificates-installed handler sets the state to Unknown, after which this reads
            // true.
            get { return _serviceState.ServiceState != RepositoryServiceState.MissingCertificates; }
        }

        private bool HasLocalServerNodeConfiguration()
        {
            // Relies on LocalNodeId returning Guid.Empty when no local node exists.
            return LocalNodeId != Guid.Empty;
        }

        private Guid LocalNodeId
        {
            // Returns Guid.Empty when LocalNode is null, so callers can compare against Guid.Empty
            // instead of checking for null.
            get { return _systemInformation.LocalNode?.ID ?? Guid.Empty; }
        }

        private void Setup()
        {
            _logger.Info("Setting up core..");

            // When a super user exists, privileges are elevated; otherwise security is disabled
            // for the whole of Setup_Node. Disposing the returned object in the finally block ends
            // that scope even if setup throws.
            IDisposable privilege = _systemInformation.HasSuperUser ? _privileges.ElevatePrivileges() : _privileges.DisableSecurity();
            try
            {
                Setup_Node();
            }
            finally
            {
                privilege?.Dispose();
            }

            // Hardware logging runs outside the privilege scope. A failure here is recorded
            // through AddServiceLogging and swallowed, so it never stops startup.
            try
            {
                // hardware logging
                var hardwareInfo = new HardwareInfo(_logManager, _logMaster);
                hardwareInfo.LogHardwareInformation(UseCase.Start, GarvovexService.Repository);
            }
            catch (Exception exception)
            {
                _logMaster.AddServiceLogging(_logManager, GetType(), QSLogLevel.Error, UseCase.Start, exception.HResult, exception.Message, "Error occurred while retrieving hardware information");
            }
        }

        /// <summary>
        /// Runs the ordered startup steps. The bootstrap branch can end it early, and the final
        /// branch chooses between full start, waiting for node registration, and waiting for
        /// certificates.
        /// </summary>
        private void Setup_Node()
        {
            // Inititalize change monitor
            _changeMonitor.Config();

            // Runs after the change monitor is configured and before the cluster and license
            // steps.
            InitializeDeletedEntityLog();

            // Initialize cluster
            InitializeServiceCluster();

            // Restore Hostname
            RestoreHostname();

            // Initialize licenses if certificates exist and own server node are configured in database and not in license test mode
            if (!_nodeConfig.IsLicenseTestMode && CertificatesAreInstalled && HasLocalServerNodeConfiguration())
            {
                // Licenses need all three conditions. For example, with certificates installed but
                // no local node row yet, this step is skipped here.
                InitializeLicenses();
            }

            // Initialize rule cache and start seeding, if during a startup
            if (_startupLock.ActiveLockExistsForNode())
            {
                // When active startup lock inactivate it and then perform seeding
                InitializeRuleCacheAndSeed();
                // The lock is only inactivated after seeding returns; if seeding throws, the
                // exception propagates first and the lock stays active.
                _startupLock.InactivateLock();

                // Bootstrapping with SettingsAvailable happens here only on the startup-lock path;
                // otherwise it happens when node registration completes.
                _bootstrapHandler.Bootstrap(BootstrapState.SettingsAvailable);
            }
            else
            {
                // Without an active startup lock, only the rule cache is initialized and no
                // seeding takes place.
                InitializeRuleCache();
            }

            // In bootstrap mode with certificates missing and the Default bootstrap option, the
            // inner condition is false and control falls through to normal setup. That path ends
            // in InitializeSetupService and the waiting message.
            if (_nodeConfig.IsBootstrapMode)
            {
                // If certificates not available, bootstrapmode command line option have to be specified, else no bootstrapping is done and service not started
                if (CertificatesAreInstalled || _nodeConfig.CommandLine.Bootstrap != BootstrapMode.Default)
                {
                    // If logging command line option is specified, logging is not bootstrapped
                    if (_nodeConfig.CommandLine.Bootstrap == BootstrapMode.Logs)
                    {
                        // Temp content maintenance is started here because the return below skips
                        // the later call that starts it on the normal path.
                        StartTempContentMaintenance();

                        // Bootstrap logging
                        string[] parameters = _nodeConfig.CommandLine.LogCollectionSetup.Value.Split('|');
                        // The value must split on '|' into at least three parts, otherwise
                        // indexing throws. An empty first part means five days before now, an
                        // empty second part means now, and the third part is passed on unchanged.
                        var fromDate = string.IsNullOrEmpty(parameters[0]) ? DateTime.Now.AddDays(-5) : DateTime.Parse(parameters[0], CultureInfo.CurrentCulture);
                        // Dates are parsed with the current culture, so the accepted text format
                        // follows the machine's culture settings.
                        var toDate = string.IsNullOrEmpty(parameters[1]) ? DateTime.Now : DateTime.Parse(parameters[1], CultureInfo.CurrentCulture);
                        // On a new database the super user was only made by the seeding above, after Setup chose
                        // its privileges; the archive's temp content is owned by it.
                        using (_privileges.ElevatePrivileges())
                        {
                            // Runs inside a fresh elevation scope, separate from the one Setup
                            // opened before the seeding above.
                            _logExportResource.ExportServerLogs("<#%bootstrap#>", fromDate, toDate, parameters[2]);
                        }
                    }
                    _logger.Info("Bootstrap has been run, shutting down..");

                    // The return skips every remaining step. Inner wakes from its wait and runs
                    // Teardown for whatever was started.
                    _shutdownRequestedEvent.Set(); // Termination is done in Inner() method               
                    return;
                }
            }

            // Pushes the current settings once, then keeps the listener updated on every later
            // settings change.
            SetupRuleAuditLog();

            // Initialize status service
            InitializeStatusService();

            // Initialize ssl test service, this will test ssl connectivity between nodes
            if (CertificatesAreInstalled)
            {
                // Depends only on certificates; it runs even when the local node is not yet
                // configured.
                InitializeSslPingService();
            }

            if (HasLocalServerNodeConfiguration())
            {
                // Needs a local node ID because statuses are reset per node.
                ResetLocalServiceStatuses();
            }

            // Handle temp content
            StartTempContentMaintenance();

            // Configured after the status services and temp content maintenance, and before the
            // database-ready signal.
            _mqMessageMonitor.Config();

            // The database-ready signal is sent before the caches below are loaded.
            _changeMonitor.SignalDatabaseReady();

            // InitializeAsync's task is passed to FailOnFaulted and is not awaited in this method.
            InitializeAppSizeCache();

            InitializeDefaultAppCache();

            // Can throw UnsupportedRepositoryOperationException in SingleNodeOnly mode with more
            // than one node, which aborts the rest of Setup.
            ReloadEntityCache();

            // Full start needs both conditions. With certificates but no node, the configuration
            // service waits for registration. With no certificates, the setup service waits for
            // certificates and its handler later continues with the configuration service.
            if (CertificatesAreInstalled && HasLocalServerNodeConfiguration())
            {
                StartEngineLoggingPipe();

                StartServerNodeRoleMonitor();

                // Start synchronizing user directory, only run of node where DirectoryService is running
                if (_systemInformation.LocalNode.HasRole(DefinitionEnum.DirectoryService))
                {
                    StartUserSyncEngine();
                }
                
                // Setup api service
                InitializeApiService();

                // Prepare default Sense extension templates
                _seedHandler.AddDefaultExtensionTemplates();
            }
            else
            {
                if (CertificatesAreInstalled)
                {
                    // Node registration is still pending; its completion action carries on with
                    // the API service.
                    InitializeConfigurationService();
                }
                else
                {
                    // Setup certificate monitoring
                    InitializeSetupService();

                    // The waiting message is printed only when no bootstrap option was given.
                    if (_nodeConfig.CommandLine.Bootstrap == BootstrapMode.Default)
                    {
                        _logger.LogConsole(QSLogLevel.Info, () => "Waiting for certificates to be installed..");
                    }
                }
            }
        }

        /// <summary>
        /// Reload the full cache from database
        /// </summary>
        public void ReloadEntityCache()
        {
            // Outside SingleNodeOnly mode the method does nothing at all.
            if (_nodeConfig.SingleNodeOnly)
            {
                // Check node count. If more than one node is running, start node in a non SingleNode mode to prevent corruption
                if (_systemInformation.NodeCount > 1)
                {
                    throw new UnsupportedRepositoryOperationException("Cannot start Repository with SingleNodeOnly mode on environment with multiple nodes.");
                }

                _logger.Info("Loading entities into cache..");

                // Initialize cache only when started normally, to prevent SQL server timeout being thrown, when running BOOTSTRAP, SHELL, etc
                if (_lifetimeScope != null)
                {
                    _logger.Info("Reset IsInitialized flag to false..");

                    // Materialized once so both passes below walk the same list of model classes.
                    var modelClasses = ModelRegistry.ModelClasses.ToList();
                    foreach (var entityClass in modelClasses)
                    {
                        // Closes IModelRepository over the entity class at runtime so the
                        // container can resolve the matching repository.
                        var repositoryType = typeof(IModelRepository<>).MakeGenericType(entityClass);
                        var repository = _lifetimeScope.Resolve(repositoryType);

                        // Each entity type is flagged uninitialized, loaded, and then flagged
                        // initialized, one type at a time in registry order.
                        _workScope.Work<IRepositoryEntityCache>(repositoryEntityCache =>
                        {
                            // Reset initialized flag to prevent accidential read from database, while the cache is being flushed
                            repositoryEntityCache.SetInitialized(entityClass, false);
                        });

                        // The method is found by its name string. GetMethod(string) only finds
                        // public members, so renaming LoadEntityIntoCache or making it non-public
                        // makes this line throw at runtime.
                        GetType().GetMethod("LoadEntityIntoCache").MakeGenericMethod(entityClass).Invoke(this, new[] { repository });

                        _workScope.Work<IRepositoryEntityCache>(repositoryEntityCache =>
                        {
                            // Set entity initialized
                            repositoryEntityCache.SetInitialized(entityClass, true);
                        });
                    }

                    // This second pass runs only after every type has been loaded, so each sync
                    // can see the caches of all the other types.
                    foreach (var entityClass in modelClasses)
                    {
                        var repositoryType = typeof(IModelRepository<>).MakeGenericType(entityClass);
                        var repository = _lifetimeScope.Resolve(repositoryType);

                        // Looked up by name in the same way as above, so SyncRelatedCache must
                        // stay public and keep its name.
                        GetType().GetMethod("SyncRelatedCache").MakeGenericMethod(entityClass).Invoke(this, new[] { repository });
                    }
                }

                _logger.Info("Entities are loaded into cache");
            }
        }

        /// <summary>
        /// Load all entities into cache
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="repository"></param>
        public void LoadEntityIntoCache<T>(IModelRepository<T> repository) where T : class, ICopyable<T>, IValidatable<T>, IRepositoryObject, new()
        {
            // Loads every entity of type T into the entity cache; ReloadEntityCache calls it
            // through reflection, once per model class.
            DateTime starTime = DateTime.Now;

            _workScope.Work<IRepositoryEntityCache>(repositoryEntityCache =>
            {
                // The true argument differs from SyncRelatedCache's false. The callback clears T's
                // cache before adding the items, so entries from an earlier load are replaced
                // rather than merged.
                repository.InitializeRepositoryCache(true, items =>
                {
                    repositoryEntityCache.ResetCache<T>();
                    repositoryEntityCache.AddToCache(items);

                    // items.Count() enumerates the items again just for the log message; the
                    // elapsed time is measured from the start of the method.
                    _logger.Info($"Finish loading {typeof(T).Name} in {(DateTime.Now - starTime).TotalMilliseconds}ms, item count: {items.Count()}".AsInvariant());

                    // The callback returns true in every case.
                    return true;
                });
            });
        }

        /// <summary>
        /// Second-pass counterpart of LoadEntityIntoCache. It calls InitializeRepositoryCache with
        /// false and hands the items to SyncInitialCache without resetting the cache;
        /// ReloadEntityCache calls it by name.
        /// </summary>
        public void SyncRelatedCache<T>(IModelRepository<T> repository) where T : class, ICopyable<T>, IValidatable<T>, IRepositoryObject, new()
        {
            DateTime starTime = DateTime.Now;

            _workScope.Work<IRepositoryEntityCache>(repositoryEntityCache =>
            {
                repository.InitializeRepositoryCache(false, items =>
                {
                    repositoryEntityCache.SyncInitialCache(items);

                    _logger.Info($"Finish SyncRelatedCache {typeof(T).Name} in {(DateTime.Now - starTime).TotalMilliseconds}ms, item count: {items.Count()}".AsInvariant());

                    return true;
                });
            });
        }

        private void SetupRuleAuditLog()
        {
            // Reads the full settings object and passes it to the listener so the initial state
            // applies before any change event arrives.
            _ruleAuditLogSettingListener.SettingsChanged(_settingsProvider.Get(settings => settings));

            // The lambda subscription is never removed; each call to this method adds another
            // handler.
            _settingsProvider.SettingsChanged += (sender, args) => _ruleAuditLogSettingListener.SettingsChanged(_settingsProvider.Get(settings => settings));
        }

        private void RestoreHostname()
        {
            // The hostname is restored only when the command line enables it.
            if (_nodeConfig.CommandLine.EnableRestoreHostname)
            {
                _databaseRestore.RestoreHostname();
            }
        }

        private void InitializeDeletedEntityLog()
        {
            // Runs before cluster setup, right after the change monitor is configured.
            _deletedEntityLog.InitializeLogging();

            _logger.Info("Deleted entity log initialized");
        }

        private void InitializeRuleCache()
        {
            _systemRuleHandler.Initialize();

            _logger.Info("Rule cache initialized");
        }

        private void InitializeLicenses()
        {
            _licensesInitializer.Initialize();

            _logger.Info("Licenses initialized");
        }

        private void InitializeRuleCacheAndSeed()
        {
            // The seed handler receives the rule handler and the root admin setup, so it
            // initializes the rule cache as part of seeding; the command-line flag decides whether
            // the current user becomes root admin.
            _seedHandler.Initialize(_systemRuleHandler, _rootAdminSetup, _nodeConfig.CommandLine.MakeCurrentUserRootAdmin);

            _logger.Info("Rule cache initialized");
        }

        private void ResetLocalServiceStatuses()
        {
            // The states should be unknown when the service starts, until it is confirmed by the pulse made by the state monitor
            _serviceStatusManager.SetNodeServiceStates(LocalNodeId, ServiceStateEnum.Unknown);

            _logger.Info("Local service statuses set to unknown");
        }

        private void InitializeServiceCluster()
        {
            // Runs early in Setup_Node, before the hostname restore and the license step.
            _serviceClusterSetup.Initialize();
        }

        private void InitializeStatusService()
        {
            _statusService.Initialize();
        }

        private void InitializeSslPingService()
        {
            _sslPingService.Initialize();
        }

        private void InitializeSetupService()
        {
            // Subscribe CertificatesInstalled event
            _setupService.CertificatesInstalled += SetupService_CertificatesInstalled;

            _setupService.Initialize();
        }

        private void InitializeConfigurationService()
        {
            _logger.LogConsole(QSLogLevel.Info, () => "Waiting for node registration to complete..");

            // The completion action is assigned before the configuration service is initialized,
            // so registration finishing at any point afterwards finds it in place.
            _workScope.Work<IConfigurationResourceEx>(configurationResource =>
            {
                configurationResource.ServerNodeRegistrationCompletedAction = () =>
                {
                    // The configuration service stops itself on completion; Teardown calls
                    // Terminate on it again later.
                    TerminateConfigurationService();

                    _bootstrapHandler.Bootstrap(BootstrapState.SettingsAvailable);

                    // In bootstrap mode, registration is the last step and shutdown is requested
                    // instead of continuing startup.
                    if (_nodeConfig.IsBootstrapMode)
                    {
                        _logger.LogConsole(QSLogLevel.Info, () => "Node registration complete");

                        _shutdownRequestedEvent.Set(); // Termination is done in Inner() method
                        return;
                    }

                    // Available if node registration is done after start
                    InitializeDefaultAppCache();

                    StartServerNodeRoleMonitor();

                    StartEngineLoggingPipe();

                    // Setup api service
                    InitializeApiService();
                };
            });

            _configurationService.Initialize();
        }

        private void StartUserSyncEngine()
        {
            // A null engine from the provider makes this a no-op.
            if (_userSyncEngine != null)
            {
                _logger.Info("Starting user directory sync engine..");
                _userSyncEngine.Start();
                _logger.Info("User directory sync engine started");
            }
        }

        private void InitializeApiService()
        {
            // Subscribe Started event
            _apiService.Started += ApiService_Started;

            _apiService.Initialize();
        }

        private void InitializeStaticContentEngine()
        {
            _logger.Info("Initializing static content engine..");

            // Only reached from ApiService_Started; the arguments are passed to the provider
            // unchanged.
            _staticContentEngine = _staticContentEngineProvider(4242, "Static Content Server");
            _staticContentEngine.Activate();

            _logger.Info("Static content engine initialized");
        }

        private void InitializeResourceTypeHandler()
        {
            _logger.Info("Initializing resource type handler..");

            _resourceTypeHandler.Initialize();

            _logger.Info("Resource type handler initialized");
        }

        private void InitializeAppSizeCache()
        {
            _logger.Info("Initializing app size cache..");

            // The log line that follows is written once FailOnFaulted returns, whether or not the
            // task has completed by then.
            _appSizeCache.InitializeAsync().FailOnFaulted();

            _logger.Info("App size cache initialized");
        }

        private void InitializeDefaultAppCache()
        {
            _logger.Info("Initializing default apps cache..");

            _defaultAppsCache.Initialize();

            _logger.Info("Default apps cache initialized");
        }

        private static bool IsWindows8OrAbove()
        {
            var os = System.Environment.OSVersion.Version;
            // Major 6 needs minor 2 or more, and any higher major passes. For example, 6.1 gives
            // false, 6.2 gives true and 10.0 gives true; platforms other than Win32NT always give
            // false.
            return System.Environment.OSVersion.Platform == PlatformID.Win32NT && os.Major >= 6 && (os.Major != 6 || os.Minor >= 2);
        }

        private void InitializeRepositoryWebSocketServer()
        {
            _logger.Info("Initializing repository websocket server..");

            // The newer server is used only when the app config enables it and the OS check
            // passes; otherwise the old implementation is used.
            _repositoryWebSocketServer = _nodeConfig.AppConfig.EnableDotNetWebSockets && IsWindows8OrAbove()
                ? _repositoryWebSocketServerProvider()
                : _repositoryOldWebSocketServerProvider();

            // The dual-mode flag is taken from the command line.
            _repositoryWebSocketServer.Start(4239, _nodeConfig.CommandLine.InternetProtocolDualMode);

            _logger.Info("Repository websocket server initialized");
        }

        private void StartTempContentMaintenance()
        {
            _logger.Info("Starting temp content maintenance..");

            // The timer provider is started first, then timers are created for temp content that
            // already exists.
            _tempContentTimerProvider.Start();
            _tempContentTimerStarter.StartTimersForAllTempContent();

            _logger.Info("Temp content maintenance started");
        }

        private void StartLogCollector()
        {
            _logger.Info("Starting log collector..");

            _logCollector.Start();

            _logger.Info("Log collector started");
        }

        private void StartEngineLoggingPipe()
        {
            var localServerNode = _systemInformation.LocalNode;
            // Callers only reach this after a local node is known to exist. A disabled engine
            // returns without starting the pipe, which lets the change handler call this on every
            // node update.
            if (!localServerNode.EngineEnabled)
            {
                return;
            }

            _logPipeServer.Start();
        }

        private void StartServerNodeRoleMonitor()
        {
            if (_serverNodeRoleMonitor != null)
            {
                _logger.Info("Starting server node role monitor..");
                _serverNodeRoleMonitor.Start();
                _logger.Info("Server node role monitor started");
            }
        }

        private void StartMqManager()
        {
            _logger.Info("Starting MQ manager..");

            _mqManager.Start();

            _logger.Info("MQ manager started");
        }

        private void StartMqChangeNotificationManager()
        {
            _logger.Info("Starting MQ change notification manager..");

            // The returned value is not observed, so the following log line does not wait for the
            // listeners to be refreshed.
            _mqChangeNotificationManager.RefreshListenersAsync();

            _logger.Info("MQ change notification manager started");
        }

        private void InitializeBackgroundWorkManager()
        {
            _logger.Info("Initializing background work manager..");

            // Work is started through the initiator here, while Teardown stops it through the
            // manager.
            _backgroundWorkInitiator.Initiate();

            _logger.Info("Background work manager initialized");
        }

        private void StartDataCollectionConfigurationHandling()
        {
            _logger.Info("Start handle data collection configuration");

            // Runs the data collection setup once, then starts the monitor that
            // StopDataCollectionConfigurationHandling stops.
            _dataCollectionSetup.Run();

            _dataCollectionOtpInMonitor.Start();
        }

        /// <summary>
        /// Stops the components in a fixed order, most of them without checking whether they were
        /// started. An exception in one step skips every later step and the final success log
        /// entry.
        /// </summary>
        private void Teardown()
        {
            TerminateStaticContentEngine();

            TerminateApiService();

            TerminateRepositoryWebSocketServer();

            TerminateConfigurationService();

            TerminateSetupService();

            TerminateStatusService();

            TerminateSslPingService();

            StopTempContentMaintenance();

            StopServerNodeRoleMonitor();

            StopEngineLoggingPipe();

            StopUserSyncEngine();

            StopLicenseServiceMqMessageMonitor();

            StopMqManager();

            StopDataCollectionConfigurationHandling();

            StopBackgroundWork();

            StopLogCollector();

            // Written only when every stop step above has returned.
            _logMaster.AddServiceLogging(_logManager, GetType(), QSLogLevel.Info, UseCase.Stop, 0, "Success", "Teardown of Core Repository completed.");
        }

        private void TerminateStatusService()
        {
            _statusService.Terminate();
        }

        private void TerminateSslPingService()
        {
            _sslPingService.Terminate();
        }

        private void TerminateSetupService()
        {
            // Unsubscribing first stops a late event from restarting setup. This method also runs
            // from the certificates handler and again in Teardown; removing an absent handler from
            // a C# event has no effect.
            _setupService.CertificatesInstalled -= SetupService_CertificatesInstalled;
            _setupService.Terminate();
        }

        private void TerminateConfigurationService()
        {
            // Can run twice: from the registration-completed action and again from Teardown.
            _configurationService.Terminate();
        }

        private void TerminateApiService()
        {
            _apiService.Terminate();
        }

        private void TerminateStaticContentEngine()
        {
            if (_staticContentEngine == null)
            {
                return;
            }

            _logger.Info("Terminating static content engine..");

            _staticContentEngine.Deactivate();
            // Reset to null so that a later Teardown call skips the deactivation.
            _staticContentEngine = null;

            _logger.Info("Static content engine stopped");
        }

        private void StopTempContentMaintenance()
        {
            _logger.Info("Stopping temp content maintenance..");

            _tempContentTimerProvider.Stop();

            _logger.Info("Temp content maintenance stopped");
        }

        private void TerminateRepositoryWebSocketServer()
        {
            if (_repositoryWebSocketServer == null)
            {
                return;
            }

            _logger.Info("Terminating repository websocket server");

            _repositoryWebSocketServer.Stop();
            // Reset to null so a repeated terminate returns early.
            _repositoryWebSocketServer = null;

            _logger.Info("Repository websocket server terminated");
        }

        private void StopEngineLoggingPipe()
        {
            // Called during teardown and from the change handler, whether or not the pipe was
            // started.
            _logPipeServer.Stop();
        }

        private void StopUserSyncEngine()
        {
            // Mirrors the null check in StartUserSyncEngine.
            if (_userSyncEngine != null)
            {
                _logger.Info("Stopping user directory sync engine..");
                _userSyncEngine.Stop();
                _logger.Info("User directory sync engine stopped");
            }
        }

        private void StopServerNodeRoleMonitor()
        {
            // Mirrors the null check in StartServerNodeRoleMonitor.
            if (_serverNodeRoleMonitor != null)
            {
                _logger.Info("Stopping server node role monitor..");

                _serverNodeRoleMonitor.Stop();

                _logger.Info("Server node role monitor stopped");
            }
        }

        private void StopLicenseServiceMqMessageMonitor()
        {
            _logger.Info("Stopping License Service MQ message monitor..");

            // Stopped in Teardown, although nothing in this class starts it.
            _licenseServiceMqMessageMonitor.Stop();

            _logger.Info("License Service MQ message monitor stopped");
        }

        private void StopDataCollectionConfigurationHandling()
        {
            _logger.Info("Stopping handling data collection configuration..");

            // Only the monitor is stopped; the earlier Run call has no stop counterpart.
            _dataCollectionOtpInMonitor.Stop();

            _logger.Info("Handling data collection configuration stopped");
        }

        private void StopMqManager()
        {
            _logger.Info("Stopping MQ manager..");

            _mqManager.Stop();

            _logger.Info("MQ manager stopped");
        }

        private void StopBackgroundWork()
        {
            _logger.Info("Stopping background work..");

            // Stops the background work that InitializeBackgroundWorkManager started through the
            // initiator.
            _backgroundWorkManager.Stop();

            _logger.Info("Background work stopped");
        }

        private void StopLogCollector()
        {
            _logger.Info("Stopping log collector..");

            // Stops the collector started by StartLogCollector in ApiService_Started.
            _logCollector.Stop();

            _logger.Info("Log collector stopped");
        }

        /// <summary>
        /// Continues startup once certificates exist: it stops the setup service, bootstraps with
        /// CertificatesInstalled, then either requests shutdown or moves on to SSL ping and the
        /// configuration service.
        /// </summary>
        private void SetupService_CertificatesInstalled(object sender, EventArgs e)
        {
            _logger.LogConsole(QSLogLevel.Info, () => "Certificates installed");

            TerminateSetupService();

            // The bootstrap step runs before the bootstrap-mode check, so it happens in both
            // modes.
            _bootstrapHandler.Bootstrap(BootstrapState.CertificatesInstalled);

            // In bootstrap mode with an already configured node there is nothing left to do, so
            // shutdown is requested.
            if (_nodeConfig.IsBootstrapMode && HasLocalServerNodeConfiguration())
            {
                _shutdownRequestedEvent.Set(); // Termination is done in Inner() method
                return;
            }

            // Moving away from MissingCertificates makes CertificatesAreInstalled read true from
            // now on.
            _serviceState.ServiceState = RepositoryServiceState.Unknown;

            // Initialize ssl test service, this will test ssl connectivity between nodes
            InitializeSslPingService();

            // From here startup continues through the node registration action set up in
            // InitializeConfigurationService.
            InitializeConfigurationService();
        }

        private void ApiService_Started(object sender, EventArgs e)
        {
            // Unsubscribing first makes this handler run at most once per subscription.
            _apiService.Started -= ApiService_Started;
            
            // The WebSocket server, resource type handler and static content engine are started
            // only after the API service reports Started.
            InitializeRepositoryWebSocketServer();

            InitializeResourceTypeHandler();
            InitializeStaticContentEngine();

            StartMqManager(); // Want to start this early in the initialization process for databus server
            StartMqChangeNotificationManager(); // Want to start this early in the initialization process for databus server

            InitializeBackgroundWorkManager();

            /* Seeds inserts things into the Database using entityManager directly. If we enable change monitoring (by e.g calling
             * startLogCollector() ) before seeding, we can be fairly certain that the BackgroundWork table will be populated with
             * LogExport tasks even if the feature is not enabled*/
            StartLogCollector();

            // Subscribers are notified before data collection handling starts and before the state
            // becomes Active.
            RaiseSetupCompletedEvent();

            StartDataCollectionConfigurationHandling();

            // Active is set last, once every step above has returned.
            _serviceState.ServiceState = RepositoryServiceState.Active;
        }

        /// <summary>
        /// Reacts to changes of this node's own ServerNodeConfiguration: deletion requests
        /// shutdown, and every change restarts or stops the engine logging pipe according to
        /// EngineEnabled.
        /// </summary>
        private void ChangeMonitor_EntityChanged(object sender, EntityChangedEventArgs e)
        {
            try
            {
                // if changeset is not this server's node definition -> return
                if (e.ChangeInfo.EntityType != typeof(ServerNodeConfiguration) || !HasLocalServerNodeConfiguration() || e.ChangeInfo.EntityID != LocalNodeId)
                {
                    return;
                }

                if (e.ChangeInfo.ChangeType == ChangeType.Delete)
                {
                    // Setting the event does not return, so the engine checks below still run for
                    // the deleted node.
                    _shutdownRequestedEvent.Set(); // Termination is done in Inner() method
                }

                // Enable or disable engine logging pipe during runtime
                if (_systemInformation.LocalNode.EngineEnabled)
                {
                    StartEngineLoggingPipe();
                }
                else if (!_systemInformation.LocalNode.EngineEnabled)
                {
                    StopEngineLoggingPipe();
                }
            }
            catch (Exception exception)
            {
                // Exceptions are logged here rather than passed back to the change monitor that
                // raised the event.
                _logger.Error("Error in EntityChanged event handler", exception);
            }
        }
    }
}
