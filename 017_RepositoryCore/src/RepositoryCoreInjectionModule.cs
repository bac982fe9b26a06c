/*
 * Sets up the Autofac container for the repository core. Load first scans this assembly and
 * registers each concrete type under its interfaces, then adds explicit registrations that set
 * lifetimes, names, constructor parameters and factory delegates. Autofac hands out the last
 * registration made for a service, so the explicit lines after the scan become the defaults for
 * the interfaces they name, while the scanned ones still appear in IEnumerable resolutions.
 * Reflection then closes generic validators and repositories over each entry in
 * ModelRegistry.ModelClasses, preferring a specialized type when one exists. CODE_ANALYSIS is
 * defined so the SuppressMessage attributes, which are conditional on that symbol, are kept.
 */
#define CODE_ANALYSIS
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;

using Garvovex.Sense.Common.Triggers;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication;
using Garvovex.Sense.Common.Communication.REST.Client;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Monitoring;
using Garvovex.Sense.Common.Serialization.ContractResolver;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.Communication;
using Garvovex.Sense.Logging;
using Garvovex.Sense.Logging.Configuration;
using Repository.Domain;
using Repository.Domain.Logging;
using Repository.Domain.Model;
using Repository.Domain.Util;
using Repository.Domain.Validation;
using Repository.WebSocketServer.Interfaces;
using Repository.Core.ContractResolvers;
using Repository.Core.Failover;
using Repository.Core.Licensing;
using Repository.Core.Validation.Common;
using Repository.Core.Repository.Common;
using Repository.Core.BackgroundWork;
using Repository.Core.Repository;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Validation;
using Repository.Core.Resource;
using Repository.Core.Resource.Common;
using Repository.Core.Resource.Support;
using Repository.Core.StaticContent;
using Repository.Core.Services;
using Repository.Core.Status;
using Repository.Core.Logging;
using Repository.Core.Util;
using Repository.Core.IO;
using Repository.Core.Repository.Helper;
using Repository.Core.Repository.Lookup;
using Repository.Core.Repository.Database;
using Repository.Core.Repository.Database.Common;
using Repository.Core.Monitoring;
using Repository.Core.Licensing.LicenseServer;
using Repository.Core.StaticContent.Common;
using Repository.Domain.Repository.Common;
using Repository.Core.Database;
using Repository.Core.Database.Information;
using Repository.Core.DataCollection;
using Repository.Core.Maintenance.ExecutionResults;
using Repository.Core.Seeding;
using Repository.Core.Seeding.Support;
using Repository.Core.WebSocketJsonRpc2;
using Repository.Core.Engine;
using Repository.Core.Engine.Logging;
using Repository.Core.Settings;
using Repository.Core.Migrations.Data;
using Repository.Core.Migrations;
using Repository.Core.Certificates;
using Repository.Core.Cluster;
using Repository.Core.Repository.Notification;
using Repository.Core.Repository.InMemory;

namespace Repository.Core
{
    /// <summary>
    /// Autofac module that the host loads into its ContainerBuilder. All work happens in Load and
    /// the helpers it calls, so the order of the calls in Load decides which registration wins for
    /// each service.
    /// </summary>
    public class RepositoryCoreInjectionModule : Module
    {
        /// <summary>
        /// Registers the whole core in a fixed order: the assembly scan, then the explicit
        /// overrides, then the background-work scans, then the per-model repositories and
        /// validators. The model-driven helpers run last, after the types they close over are known
        /// through ModelRegistry.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",
            Justification =
                "Intervaltrigger can't be disposed here or action won't run")]
        protected override void Load(ContainerBuilder builder)
        {

            // Registers every concrete type in this assembly as all of its interfaces, with the
            // default instance-per-dependency lifetime. Only the exact types named in Except are
            // left out, and most of them get their own registrations below. ExtensionSchemaCache
            // and SecurityFilterResultCache are among them; if the scan also picked them up, a
            // second non-singleton copy of each would appear among the ICacheApi implementations.
            builder.RegisterAssemblyTypes(GetType().Assembly)
                .Except<UserCache>()
                .Except<TransientUserCache>()
                .Except<ExtensionSchemaCache>()
                .Except<SecurityFilterResultCache>()
                .Except<WrappedLogManager>()
                .Except<WrappedQSLog>()
                .Except<BackgroundWorkDefinition>()
                .AsImplementedInterfaces();

            // The bootstrappers run their netsh commands through Func<Command, string, CommandLineExecutor>.
            builder.RegisterType<Bootstrap.CommandLineExecutor>();
            // Adds the web-service singletons before the explicit registrations that follow.
            RegisterServices(builder);

            // Wires the JSON-RPC 2 handling used by the WebSocket server. The handler and
            // converter are created anew on each resolve.
            builder.RegisterType<JsonRpc2MessageHandler>().As<IRepositoryWebSocketMessageHandler>();
            builder.RegisterType<JsonRpc2Converter>().As<IJsonRpc2Converter>();
            // With one notifier per lifetime scope, everything resolved inside the same scope
            // shares the same session notifier.
            builder.RegisterType<JsonRpc2WebSocketSessionNotifier>().As<IRepositoryWebSocketSessionNotifier>().InstancePerLifetimeScope();

            // The lock name is "initial_" followed by the product version of the entry assembly,
            // so each product version gets its own lock name. One instance exists for the whole
            // container.
            builder.RegisterType<StartupLock>().As<IStartupLock>()
                .WithParameter("lockName", "initial_" + System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetEntryAssembly().Location).ProductVersion)
                .SingleInstance();

            // From here the explicit registrations override the scanned defaults. SingleInstance
            // means one shared object for the container's lifetime, and Autofac disposes it when
            // the container is disposed.
            builder.RegisterType<DynamicNodeInformation>().As<IDynamicNodeInformation>().SingleInstance();
            builder.RegisterType<EntityFrameworkTypeResolver>().As<ITypeResolver>().SingleInstance();
            builder.RegisterType<CertificatePasswordVerificationWebService>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<DisposableWorkScope>().As<IDisposableWorkScope>().SingleInstance();
            builder.RegisterType<NodeConfig>().As<INodeConfig>().SingleInstance();
            builder.RegisterType<RuleEngineGlobalConfiguration>().As<IRulesEngineConfiguration>().SingleInstance();
            builder.RegisterType<RulesEngineAuditLogSetting>().As<IRulesEngineAuditLogSetting>().SingleInstance();
            builder.RegisterType<RelationBuilder>().As<IRelationBuilder>();
            builder.RegisterType<SystemInformation>().As<ISystemInformation>().SingleInstance();
            builder.RegisterType<RepositoryContractResolverFactory>().As<IContractResolverFactory>().SingleInstance();
            builder.RegisterType<global::Repository.Core.IO.StreamValidator>().As<IStreamValidator>().SingleInstance();
            builder.RegisterType<LogPipeServer>().As<ILogPipeServer>().SingleInstance();
            builder.RegisterType<EngineLogger>().As<IEngineLogger>().SingleInstance();
            builder.RegisterType<EngineSDKFactory>().As<IEngineSDKFactory>().SingleInstance();
            builder.RegisterType<AppExporter>().As<IAppExporter>().SingleInstance();
            builder.RegisterType<SamlMetadataGenerator>().As<ISamlMetadataGenerator>().SingleInstance();
            builder.RegisterType<ReloadTaskScriptLogProvider>().As<IReloadTaskScriptLogProvider>().SingleInstance();
            builder.RegisterType<EntityFrameworkExtendedWrapper>().As<IEntityFrameworkExtendedWrapper>().SingleInstance();
            // A single registration that exposes two services, so IExtensionSchemaCache and
            // ICacheApi both resolve to the same singleton object.
            builder.RegisterType<ExtensionSchemaCache>().As<IExtensionSchemaCache>().As<ICacheApi>().SingleInstance();
            builder.RegisterType<LogExportCollectors>().As<ILogExportCollectors>().SingleInstance();

            // Registers AsyncTrigger as the default IExplicitTrigger and also under the name
            // "changeMonitorTrigger", with a new trigger on each resolve. The token is the default
            // CancellationToken, which can never be cancelled. The second parameter supplies the
            // Type object for IQSLogManager, not a log manager instance, so it only binds to a
            // constructor parameter of type Type.
            builder.RegisterType<AsyncTrigger>().As<IExplicitTrigger>()
                .Named<IExplicitTrigger>("changeMonitorTrigger")
                .WithParameter(TypedParameter.From(new System.Threading.CancellationToken()))
                .WithParameter(TypedParameter.From(typeof(IQSLogManager)));
            builder.RegisterType<CreationTokenPool>().As<ICreationTokenPool>().SingleInstance();
            // Each lifetime scope gets its own DatabaseContext, which is disposed together with
            // that scope.
            builder.RegisterType<DatabaseContext>().As<IDatabaseContext>().InstancePerLifetimeScope();
            // Open generic registration: resolving IDbDataMigrator<X> builds DbDataMigrator<X> for
            // any X.
            builder.RegisterGeneric(typeof(DbDataMigrator<>)).As(typeof(IDbDataMigrator<>));
            // The adaptor gets a delegate that creates a fresh DatabaseContext with new on each
            // call, outside the container. Autofac does not track or dispose these contexts, so
            // whoever calls the delegate owns the context it returns.
            builder.Register(c => new EntityDatabaseAdaptor(() => new DatabaseContext()))
                .As<IEntityDatabaseAdaptor>().SingleInstance();
            builder.RegisterType<RepositoryEntityCache>().As<IRepositoryEntityCache>().SingleInstance();
            builder.RegisterType<EntityTransactionRepository>().As<ITransactionRepository>();
            // Like the extension schema cache, one singleton serves both
            // ISecurityFilterResultCache and ICacheApi.
            builder.RegisterType<SecurityFilterResultCache>().As<ISecurityFilterResultCache>().As<ICacheApi>().SingleInstance();
            builder.RegisterType<AdminDatabaseInformation>().As<IAdminDatabaseInformation>().SingleInstance();
            builder.RegisterType<RepositoryDatabaseInformation>().As<IRepositoryDatabaseInformation>().SingleInstance();
            builder.RegisterType<MqDatabaseInformation>().As<IMqDatabaseInformation>().SingleInstance();
            builder.RegisterType<FileSystemRequestManager>().As<IFileSystemRequestManager>().SingleInstance();
            builder.RegisterType<DataCollectionOtpInMonitor>().As<IDataCollectionOtpInMonitor>().SingleInstance();
            // This entity cache is per lifetime scope, unlike the singleton RepositoryEntityCache
            // registered above.
            builder.RegisterType<LifetimeScopeEntityCache>().As<ILifetimeScopeEntityCache>().InstancePerLifetimeScope();
            // These two factories are registered as all of their interfaces, with a new instance
            // on each resolve.
            builder.RegisterType<BaseRestClientFactory>().AsImplementedInterfaces();
            builder.RegisterType<RESTEngineFactory>().AsImplementedInterfaces();
            builder.RegisterType<AppSizeCache>().As<IAppSizeCache>().SingleInstance();
            builder.RegisterType<DefaultAppsCache>().As<IDefaultAppsCache>().SingleInstance();
            // The integer 4444 is matched by type, so it fills whichever constructor parameter of
            // SecurityDistributor is an int.
            builder.RegisterType<SecurityDistributor>().AsImplementedInterfaces()
                .WithParameter(new TypedParameter(typeof(int), 4444));
            builder.RegisterType<Transaction>().As<ITransaction>();
            // As with the trigger above, this passes the Type object for IQSLogManager to a
            // Type-typed constructor parameter.
            builder.RegisterType<Core>().As<ICore>().WithParameter(TypedParameter.From(typeof(IQSLogManager)));
            builder.RegisterType<CertificateDistributor>().As<ICertificateDistributor>();
            builder.RegisterType<DiskCertificateStore>().As<IDiskCertificateStore>();
            builder.RegisterType<TaskHelper>().As<ITaskHelper>();
            builder.RegisterType<RepositoryFactoryFacade>().As<IRepositoryFactoryFacade>();
            builder.RegisterType<SecurityRuleEngine>().As<ISecurityRuleEngine>();
            builder.RegisterType<SyncRuleEngine>().As<ISyncRuleEngine>();
            builder.RegisterType<LicenseRuleEngine>().As<ILicenseRuleEngine>();
            builder.RegisterType<RootAdminSetup>().As<IRootAdminSetup>();
            builder.RegisterType<SecurityFilter>().As<ISecurityFilter>();
            builder.RegisterType<Privileges>().As<IPrivileges>();
            builder.RegisterType<SystemRuleHandler>().As<ISystemRuleHandler>().SingleInstance();
            builder.RegisterType<CustomPropertyDefinitionHandler>().As<ICustomPropertyDefinitionHandler>().SingleInstance();
            builder.RegisterType<SelectionMemoryStore>().As<ISelectionMemoryStore>().SingleInstance();
            builder.RegisterType<EventHelper>().As<IEventHelper>().SingleInstance();
            builder.RegisterType<ChangeMonitor>().As<IChangeMonitor>().SingleInstance();
            // Registers IChangeNotifier through a hand-written factory. It needs the ChangeMonitor
            // registered on the line above.
            SetupChangeNotifier(builder);
            builder.RegisterType<MqMessageMonitor>().As<IMqMessageMonitor>().SingleInstance();
            builder.RegisterType<SettingsProvider>().As<ISettingsProvider>().SingleInstance();
            builder.RegisterType<RuleAuditLogSettingListener>().As<IRuleAuditLogSettingListener>().SingleInstance();
            builder.RegisterType<PerformanceInfo>().As<IPerformanceInfo>().SingleInstance();
            builder.RegisterType<ChangeNotificationListenerFactory>().As<IChangeNotificationListenerFactory>().SingleInstance();
            builder.RegisterType<ChangeNotificationListenerSupport>().As<IChangeNotificationListenerSupport>().SingleInstance();
            builder.RegisterType<MqChangeNotificationManager>().As<IMqChangeNotificationManager>().SingleInstance();
            builder.RegisterType<MqManager>().As<IMqManager>().SingleInstance();
            builder.RegisterType<LicenseServiceMqMessageMonitor>().As<ILicenseServiceMqMessageMonitor>().SingleInstance();
            // Registers a factory delegate rather than a service. Each call creates a new
            // IntervalTrigger with the given token and interval, and it resolves IQSLogManager at
            // call time. The context is resolved as IComponentContext first because the c passed
            // in may only be used during this activation, while the captured cc stays usable when
            // the delegate is called later. The container does not dispose the triggers the
            // delegate creates.
            builder.Register(c =>
            {
                var cc = c.Resolve<IComponentContext>();
                return new Func<System.Threading.CancellationToken, TimeSpan, IIntervalTrigger>(
                    (cancellationToken, interval) => new IntervalTrigger(
                        cancellationToken, 
                        interval,
                        cc.Resolve<IQSLogManager>())
                );
            });
            builder.RegisterType<ServiceStatusManager>().As<IServiceStatusManager>().SingleInstance();
            builder.RegisterType<ServiceStatusEngine>().As<IServiceStatusEngine>().SingleInstance();
            builder.RegisterType<DefaultFileExtensionWhiteListCache>().As<IDefaultFileExtensionWhiteListCache>().SingleInstance();
            // Open generic collector registration; the CollectorFuncCache singleton below is
            // shared by all of them.
            builder.RegisterGeneric(typeof(Collector<>)).As(typeof(ICollector<>));
            builder.RegisterType<CollectorFuncCache>().As<ICollectorFuncCache>().SingleInstance();
            // Per-scope registrations tie object creation and the caller's identity to one
            // lifetime scope, normally one unit of work.
            builder.RegisterType<RepositoryObjectCreator>()
                .As<IObjectCreator>().InstancePerLifetimeScope();
            // A single UserContext per scope serves both IUserContext and ICallContext, so code
            // that reads either sees the same caller.
            builder.RegisterType<UserContext>().As<IUserContext>().As<ICallContext>().InstancePerLifetimeScope();
            builder.RegisterType<UserManager>().As<IUserManager>().InstancePerLifetimeScope();
            builder.RegisterType<UserManagerLock>().As<IUserManagerLock>().SingleInstance();
            builder.RegisterType<UserContextInitializer>().As<ICallContextInitializer>().InstancePerLifetimeScope();
            builder.RegisterType<RepositoryChildWorkScopeFactory>().As<IChildWorkScopeFactory>();
            // The real user cache is registered only under the name "StaticCache" (plus
            // ICacheApi), so plain IUserCache requests go through the decorator below instead of
            // reaching it directly.
            builder.RegisterType<UserCache>().Named<IUserCache>("StaticCache")
                .As<ICacheApi>().SingleInstance();
            // Resolving IUserCache yields one TransientUserCache per lifetime scope wrapping the
            // shared static cache. IUserManager is passed as Lazy, so the per-scope UserManager is
            // only built when the wrapper first uses it.
            builder.RegisterDecorator<IUserCache>(
                (c, inner) => new TransientUserCache(inner,
                c.Resolve<Lazy<IUserManager>>(),
                c.Resolve<IQSLogManager>())
            , fromKey: "StaticCache").InstancePerLifetimeScope();
            builder.RegisterType<RepositoryFolderInformation>().As<IRepositoryFolderInformation>().SingleInstance();
            // The concrete log manager is a singleton that is only reachable by the name
            // "QSLogManager".
            builder.RegisterType<QSLogManager>().Named<IQSLogManager>("QSLogManager").SingleInstance();
            // The default IQSLogManager is a per-scope WrappedLogManager that joins the shared
            // manager with that scope's ICallContext, which is the UserContext registered above.
            // Any constructor asking for IQSLogManager receives this wrapper.
            builder.Register(c => { return new WrappedLogManager(c.ResolveNamed<IQSLogManager>("QSLogManager"), c.Resolve<ICallContext>()); }).As<IQSLogManager>().InstancePerLifetimeScope();
            // Registers a Func<IConfigurationUtil, IQSLogManager> that resolves the named manager
            // with the given util as a typed parameter. Because that registration is
            // SingleInstance, the util only takes effect if this call is the one that first
            // creates the singleton; later calls get the existing instance and the argument is not
            // used.
            builder.Register(c =>
            {
                var cc = c.Resolve<IComponentContext>();
                return new Func<IConfigurationUtil, IQSLogManager>(util => 
                cc.ResolveNamed<IQSLogManager>("QSLogManager", new TypedParameter(typeof(IConfigurationUtil), util))
                );
            });
            builder.RegisterType<LogCollector>().As<ILogCollector>().SingleInstance();
            // The string parameter is the ToString value of GarvovexSenseService.Repository, and
            // it fills the pool's string constructor parameter.
            builder.RegisterType<CommonPerformanceCounterPool>().AsImplementedInterfaces()
                .WithParameter(new TypedParameter(typeof(string), Garvovex.Sense.Communication.Communication.GarvovexSenseService.Repository.ToString())).SingleInstance();
            builder.RegisterType<TempContentTimerProvider>().AsImplementedInterfaces().SingleInstance();
            // One transaction stack per lifetime scope, so nested transactions within a unit of
            // work share it.
            builder.RegisterType<TransactionStack>().As<ITransactionStack>().InstancePerLifetimeScope();

            // Open generic resources, validator and table repository: for example, resolving
            // ICrudResource<App> builds CrudResource<App>.
            builder.RegisterGeneric(typeof(CrudResource<>)).As(typeof(ICrudResource<>));
            builder.RegisterGeneric(typeof(SelectionTableResource<>)).As(typeof(IGenericExtendedResource<>));
            builder.RegisterGeneric(typeof(SelectionTableBaseResource<>)).As(typeof(ISelectionTableBaseResource<>));
            builder.RegisterGeneric(typeof(DefaultResource<>)).As(typeof(IDefaultResource<>));
            builder.RegisterGeneric(typeof(EntityValidator<>)).As(typeof(IEntityValidator<>));
            builder.RegisterGeneric(typeof(TableRepository<>)).As(typeof(ITableRepository<>));
            // SecurityAwareRepository and the translator and checker below are created anew on
            // each resolve.
            builder.RegisterType<SecurityAwareRepository>().As<ISecurityAwareRepository>();
            builder.RegisterType<ChangesSinceSupport>().As<IChangesSinceSupport>().SingleInstance();
            builder.RegisterType<ResourceTypeHandler>().As<IResourceTypeHandler>().SingleInstance();
            builder.RegisterType<FileDataLocationTranslator>().As<IFileDataLocationTranslator>();
            builder.RegisterType<ExtensionContentAccessControlChecker>().AsImplementedInterfaces();
            builder.RegisterType<CoreServiceState>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<EncryptionHelper>().As<IEncryptionHelper>().SingleInstance();
            builder.RegisterType<BulkTracker>().As<IBulkTracker>().SingleInstance();
            builder.RegisterType<NotificationListenerCollection>().As<INotificationListenerCollection>().SingleInstance();
            builder.RegisterType<ServiceClusterSetup>().As<IServiceClusterSetup>().SingleInstance();
            builder.RegisterType<SystemNotificationSender>().As<ISystemNotificationSender>().SingleInstance();
            builder.RegisterType<LockProvider>().As<ILockProvider>().SingleInstance();
            builder.RegisterType<DeletedEntityLog>().As<IDeletedEntityLog>().SingleInstance();
            builder.RegisterType<RequestAccessTypeLock>().As<IRequestAccessTypeLock>().SingleInstance();
            builder.RegisterType<GenericRuleResourceObjectCreator>().As<IGenericRuleResourceObjectCreator>().SingleInstance();
            builder.RegisterType<LicenseVault>().As<ILicenseVault>().SingleInstance();
            builder.RegisterType<ExecutionResultMaintenanceTracker>().As<IExecutionResultMaintenanceTracker>().SingleInstance();
            // Registered through a delegate that calls new once, because the container keeps the
            // single instance.
            builder.Register<INamedPipeServerStreamFactory>(context => new NamedPipeServerStreamFactory()).SingleInstance();
            builder.RegisterType<BackgroundWorkManager>().As<IBackgroundWorkManager>().SingleInstance();
            builder.RegisterType<BackgroundWorkScheduler>().As<IBackgroundWorkScheduler>().SingleInstance();
            builder.RegisterType<BackgroundWorkInitiator>().As<IBackgroundWorkInitiator>().SingleInstance();

            // Registers each concrete type assignable to BackgroundWorkDefinition as that base
            // class. Resolving IEnumerable<BackgroundWorkDefinition> therefore returns one
            // instance of each.
            builder
                .RegisterAssemblyTypes(GetType().Assembly)
                .AssignableTo<BackgroundWorkDefinition>()
                .As<BackgroundWorkDefinition>();

            // Makes each concrete BackgroundWorkBase type resolvable by its own class, in addition
            // to any interfaces the first scan already registered for it.
            builder
                .RegisterAssemblyTypes(GetType().Assembly)
                .AssignableTo<BackgroundWorkBase>()
                .AsSelf();

            // Maps model types to specialized repository classes. RegisterRepositories uses an
            // entry only if its model type also appears in ModelRegistry.ModelClasses; every other
            // model falls back to ModelRepository<T>.
            var repositories = new Dictionary<Type, Type>
            {
                {typeof (ServerNodeConfiguration), typeof (ServerNodeConfigurationRepository)},
                {typeof (Selection), typeof (SelectionRepository)},
                {typeof (User), typeof (UserRepository)},
                {typeof (UserDirectory), typeof (UserDirectoryRepository)},
                {typeof (App), typeof (AppRepository)},
                {typeof (AppObject), typeof (AppObjectRepository)},
                {typeof (Domain.Model.Stream), typeof (StreamRepository)},
                {typeof (SystemRule), typeof (SystemRuleRepository)},
                {typeof (CustomPropertyDefinition), typeof (CustomPropertyDefinitionRepository)},
                {typeof (LicenseUserAccessType), typeof (UserAccessTypeRepository)},
                {typeof (LicenseAnalyzerAccessType), typeof (AnalyzerAccessTypeRepository)},
                {typeof (LicenseProfessionalAccessType), typeof (ProfessionalAccessTypeRepository)},
                {typeof (LicenseLoginAccessType), typeof (LoginAccessTypeRepository)},
                {typeof (LicenseAnalyzerTimeAccessType), typeof (AnalyzerTimeAccessTypeRepository)},
                {typeof (Extension), typeof (ExtensionRepository)},
                {typeof (ContentLibrary), typeof (ContentLibraryRepository)},
                {typeof (ReloadTask), typeof (ReloadTaskRepository)},
                { typeof (ExternalProgramTask), typeof(ExternalProgramTaskRepository)},
                {typeof (UserSyncTask), typeof (UserSyncTaskRepository)},
                {typeof (CompositeEvent), typeof (CompositeEventRepository)},
                {typeof (SchemaEvent), typeof (SchemaEventRepository)},
                {typeof (CompositeEventRule), typeof(CompositeEventRuleRepository) },
                {typeof (StaticContentReference), typeof (StaticContentReferenceRepository)},
                {typeof (TempContent), typeof (TempContentRepository)},
                {typeof (ProxyService), typeof (ProxyServiceRepository)},
                {typeof (VirtualProxyConfig), typeof (VirtualProxyConfigRepository)},
                {typeof (ExecutionResult), typeof(ExecutionResultRepository)},
                {typeof (EngineService), typeof(EngineServiceRepository)},
                {typeof (DataConnection), typeof(DataConnectionRepository)},
                {typeof(global::Repository.Domain.Model.AppContent), typeof(AppContentRepository) },
                {typeof(SharedContent), typeof(SharedContentRepository)},
                {typeof (ServiceCluster), typeof (ServiceClusterRepository)},
                {typeof (FileExtension), typeof(FileExtensionRepository)},
                {typeof (MimeType), typeof (MimeTypeRepository)},
                {typeof (ExecutionSession), typeof (ExecutionSessionRepository)},
                {typeof (SystemNotification), typeof (SystemNotificationRepository)},
            };

            // Repositories and validators are registered last, after every service they depend on
            // has a registration.
            RegisterRepositories(builder, repositories);
            RegisterValidators(builder);
        }
        /// <summary>
        /// Registers the web services as all of their interfaces, each one a singleton.
        /// </summary>
        private static void RegisterServices(ContainerBuilder builder)
        {
            builder.RegisterType<CertificatePasswordVerificationWebService>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<ApiService>().AsImplementedInterfaces().SingleInstance();
        }

        /// <summary>
        /// Builds the single ChangeNotifier by hand so it can get a trigger factory delegate. Each
        /// call to that delegate creates a new DelayedTrigger with the given delay and action and a
        /// default token that is never cancelled. Because the registration is SingleInstance, its
        /// dependencies are resolved once when the notifier is first needed. Autofac resolves a
        /// singleton's per-scope dependencies, such as the wrapped IQSLogManager, from the root
        /// scope.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",
                Justification =
                    "The trigger will be used in the ChangeMontior, who is also resposible for disposing it.")]
        private static void SetupChangeNotifier(ContainerBuilder builder)
        {
            // The context is re-resolved as IComponentContext before use, the same pattern as the
            // interval trigger factory in Load.
            builder.Register(context =>
            {
                var ctx = context.Resolve<IComponentContext>();
                return new ChangeNotifier(
                        ctx.Resolve<IChangeMonitor>(),
                        ctx.Resolve<ISecurityWorkScope>(),
                        ctx.Resolve<IQSLogManager>(),
                        (timeSpan, action) =>  new DelayedTrigger(new System.Threading.CancellationToken(), timeSpan, action),
                        ctx.Resolve<INotificationListenerCollection>(),
                        ctx.Resolve<IChangeNotificationListenerSupport>(),
                        ctx.Resolve<ITraceLogger<TraceLogFacility>>());
            }).As<IChangeNotifier>().SingleInstance();
        }

        /// <summary>
        /// Finds the specialized persistence and existence validators, then registers one validator
        /// per model class for each of the two kinds.
        /// </summary>
        private void RegisterValidators(ContainerBuilder builder)
        {
            // Each search scans the assembly that defines the given generic base, which may differ
            // from this module's assembly.
            var persistenceValidators = FindValidators(typeof(PersistenceValidator<>));
            var existenceValidators = FindValidators(typeof(ExistenceValidator<>));

            RegisterValidators(builder, persistenceValidators, typeof(IPersistenceValidator<>), typeof(PersistenceValidator<>));
            RegisterValidators(builder, existenceValidators, typeof(IExistenceValidator<>), typeof(ExistenceValidator<>));
        }

        /// <summary>
        /// For each model class, registers the specialized validator if FindValidators found one,
        /// otherwise the generic base closed over the model. For example, if model App has no
        /// entry, PersistenceValidator&lt;App&gt; is registered as
        /// IPersistenceValidator&lt;App&gt;. A validator found for a type that is not in
        /// ModelRegistry.ModelClasses is never registered.
        /// </summary>
        private void RegisterValidators(ContainerBuilder builder, Dictionary<Type, Type> validators, Type genericInterfaceType, Type genericBaseType)
        {
            foreach (var modelType in ModelRegistry.ModelClasses)
            {
                // Builds the closed interface, such as IPersistenceValidator<App>, that the chosen
                // validator is registered under.
                var validatorInterface = genericInterfaceType.MakeGenericType(modelType);
                Type validatorType;
                if (!validators.TryGetValue(modelType, out validatorType))
                    validatorType = genericBaseType.MakeGenericType(modelType);

                builder.RegisterType(validatorType).As(validatorInterface);
            }
        }

        /// <summary>
        /// Returns a map from model type to the most specific validator class whose generic base is
        /// validatorBaseType. A class qualifies when it is concrete and implements an interface
        /// whose simple name equals that of IValidator&lt;&gt;. GetInterface matches by name only,
        /// so the interface's namespace is not checked.
        /// </summary>
        private Dictionary<Type, Type> FindValidators(Type validatorBaseType)
        {
            Dictionary<Type, Type> validators = new Dictionary<Type, Type>();

            var types = System.Reflection.Assembly.GetAssembly(validatorBaseType).GetTypes()
                .Where(type => type.IsClass && !type.IsAbstract && type.GetInterface(typeof(IValidator<>).Name) != null);
            foreach (Type type in types)
            {
                // Only the parent class is examined, and the grandparent when the parent is not
                // generic. A validator three or more levels below the generic base is not found.
                if (type.BaseType != null)
                {
                    Type validatorBase = type.BaseType;
                    if (!validatorBase.IsGenericType) // If the child class doesn't inherit from a generic base, we need to find its ancestor which does inherit from it
                        validatorBase = validatorBase.BaseType;

                    if (validatorBase != null && validatorBase.IsGenericType && validatorBase.GetGenericTypeDefinition() == validatorBaseType)
                    {
                        // For example, AppPersistenceValidator : PersistenceValidator<App> gives
                        // model type App.
                        Type modelType = validatorBase.GetGenericArguments()[0];

                        // When two validators resolve to the same model, the existing one is kept
                        // only if it derives from the new one. For example, with A :
                        // PersistenceValidator<App> and B : A, the result is B whether GetTypes
                        // lists A or B first. For two unrelated validators, whichever comes later
                        // in GetTypes wins.
                        if (!validators.ContainsKey(modelType))
                        {
                            validators.Add(modelType, type);
                        }
                        else
                        {
                            // The object might have been added multiple times by walking up the class hierarchy and checking each base class
                            if (!validators[modelType].IsSubclassOf(type))
                                validators[modelType] = type;
                        }
                    }
                }
            }

            // Model types with no specialized validator are absent from the map, which tells the
            // caller to use the generic base.
            return validators;
        }

        /// <summary>
        /// For each model class, registers either its specialized repository from the map or
        /// ModelRepository&lt;T&gt; closed over the model, as IModelRepository&lt;T&gt;. For
        /// example, User maps to UserRepository. These registrations are per dependency, so each
        /// resolve builds a new repository.
        /// </summary>
        private void RegisterRepositories(ContainerBuilder builder, Dictionary<Type, Type> specializedRepositories)
        {
            foreach (var modelType in ModelRegistry.ModelClasses)
            {
                // Builds the closed service type, such as IModelRepository<User>, used by both
                // branches below.
                var repositoryInterface = typeof (IModelRepository<>).MakeGenericType(modelType);
                Type repositoryType;
                if (!specializedRepositories.TryGetValue(modelType, out repositoryType))
                    builder.RegisterType(typeof(ModelRepository<>).MakeGenericType(modelType)).As(repositoryInterface);
                else
                    builder.RegisterType(repositoryType).As(repositoryInterface);
            }
        }
    }
}
