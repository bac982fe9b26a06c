/*
 * Builds the route tables for five REST endpoints. Each nested static class pairs a fixed port and
 * an address prefix, which CreateEngine passes to an IRESTEngineFactory, with a RegisterRoutes
 * method that maps resource interfaces onto the engine's route table. Every mapping goes through
 * the private RegisterRoute helper. That helper consults an optional dictionary of per-type
 * predicates, so a caller can leave chosen interfaces out. The expected order is CreateEngine
 * first, then RegisterRoutes on the engine it returned. Nothing here ties the two calls together,
 * and the class holds no mutable state between calls.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Configuration;
using Garvovex.Sense.Common.Communication.REST.Server;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Static container whose nested classes each describe one endpoint: Configuration, Main and
    /// Ping use port 4242, and Setup and Status use 4444. RegisterRoute is private to this class,
    /// so the nested classes can reach it but outside code cannot use the conditional helper
    /// itself.
    /// </summary>
    public static class RestApiConfigurator
    {
        /// <summary>
        /// Maps T to path on the engine's route table unless the caller asked to withhold it. It is
        /// declared as an extension on IRESTEngine but, being private, is called in plain static
        /// form; nested types see their enclosing class's private members. The key is looked up
        /// with the dictionary's comparer, which for Type keys by default means the exact Type
        /// object. A predicate must therefore be stored under the interface type passed here, not
        /// under a class that implements it or a type it extends.
        /// </summary>
        private static void RegisterRoute<T>(this IRESTEngine restEngine, string path, IDictionary<Type, Func<bool>> conditionalRegistrations)
        {
            // Filled by TryGetValue and read only after TryGetValue returned true, because the ||
            // chain short-circuits, so it is never invoked unassigned.
            Func<bool> registrationCondition;
            // Three cases, checked left to right: a null dictionary maps every type, a dictionary
            // without typeof(T) maps it, and a dictionary holding typeof(T) maps it only if its
            // predicate returns true now. Example: with { typeof(IHealthCheckResource) → () =>
            // false }, only that interface is skipped and every other call maps as usual. A
            // predicate that throws aborts the calling RegisterRoutes, leaving earlier routes
            // mapped and later ones not. A key mapped to a null delegate throws
            // NullReferenceException here.
            if (conditionalRegistrations is null || !conditionalRegistrations.TryGetValue(typeof(T), out registrationCondition) || registrationCondition())
            {
                // Reached only when registration is allowed, and this is where restEngine is first
                // dereferenced. A null engine goes unnoticed if every type is withheld, but throws
                // NullReferenceException as soon as one type is mapped. Each predicate runs once
                // per call, so its answer at that moment fixes what this code maps; a later change
                // in its result adds or removes nothing here.
                restEngine.Configuration.Routes.Map<T>(path);
            }
        }

        /// <summary>
        /// Endpoint group with prefix "/configuration" on port 4242 and a single resource mapping.
        /// </summary>
        public static class Configuration
        {
            /// <summary>
            /// Expression-bodied property rather than a const, so every read returns 4242 but it
            /// cannot appear where C# needs a compile-time constant, such as an attribute argument
            /// or case label. Main and Ping return the same value, so the three engines ask the
            /// factory for one port and differ by prefix.
            /// </summary>
            public static int Port => 4242;

            /// <summary>
            /// Passes connectionName and temporaryPath to the factory unchanged, together with the
            /// fixed prefix, port and true flag. temporaryPath is null when omitted, and a null
            /// factory throws NullReferenceException before anything is created.
            /// </summary>
            public static IRESTEngine CreateEngine(IRESTEngineFactory factory, string connectionName, string temporaryPath = default)
            {
                // The fourth argument is true for the three 4242 groups and false for the two 4444
                // groups, so whatever it selects in the factory follows the port split.
                return factory.Create("/configuration", Port, connectionName, true, temporaryPath);
            }

            /// <summary>
            /// Call after CreateEngine, passing the engine it returned. Nothing checks that
            /// restEngine came from this group's CreateEngine; the mapping lands on whichever
            /// engine is passed. Omitting conditionalRegistrations passes null, which maps the
            /// resource unconditionally.
            /// </summary>
            public static void RegisterRoutes(IRESTEngine restEngine, IDictionary<Type, Func<bool>> conditionalRegistrations = default)
            {
                // Mapped with an empty path instead of a named segment; to withhold it, key the
                // dictionary on typeof(IConfigurationResource).
                RegisterRoute<IConfigurationResource>(restEngine, string.Empty, conditionalRegistrations);
            }
        }

        /// <summary>
        /// Largest group, with prefix "/qrs" on port 4242. Its RegisterRoutes works through blocks
        /// in a fixed order: per-entity Crud and SelectionTable pairs, shared selection-table
        /// bases, default resources, then named resources with their own paths.
        /// </summary>
        public static class Main
        {
            /// <summary>
            /// Same 4242 as Configuration and Ping; each group reads only its own property, so
            /// changing this value moves only the Main engine.
            /// </summary>
            public static int Port => 4242;

            /// <summary>
            /// Same shape as Configuration.CreateEngine; the optional temporaryPath is forwarded as
            /// given, or null when the caller leaves it out.
            /// </summary>
            public static IRESTEngine CreateEngine(IRESTEngineFactory factory, string connectionName, string temporaryPath = default)
            {
                // Prefix "/qrs" with the same true flag as the other 4242 groups.
                return factory.Create("/qrs", Port, connectionName, true, temporaryPath);
            }

            /// <summary>
            /// Map calls happen strictly in source order, so dictionary predicates also run in that
            /// order, and one that throws leaves every later line unmapped. One dictionary can
            /// serve all five groups, because keys for types a method never passes are simply never
            /// looked up.
            /// </summary>
            public static void RegisterRoutes(IRESTEngine restEngine, IDictionary<Type, Func<bool>> conditionalRegistrations = default)
            {
                // Entity resources come in Crud and SelectionTable pairs, all with an empty path.
                // Each interface is its own dictionary key, so withholding one of a pair does not
                // withhold the other. Example: a key for IApp_CrudResource returning false leaves
                // IApp_SelectionTableResource mapped.
                RegisterRoute<IAnalyticConnection_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IAnalyticConnection_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IAppContentQuota_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IAppContentQuota_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IApp_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IApp_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IAppContent_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IAppContent_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IAppDataSegment_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IAppDataSegment_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IAppInternal_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IAppInternal_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IAppObject_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IAppObject_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IAppSeedInfo_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IAppSeedInfo_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IAppStatus_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IAppStatus_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IContentLibrary_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IContentLibrary_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ICustomPropertyDefinition_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ICustomPropertyDefinition_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IDataConnection_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IDataConnection_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IExtension_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IExtension_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IFileExtension_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IFileExtension_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IFileExtensionWhiteList_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IFileExtensionWhiteList_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IFileReference_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IFileReference_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseAnalyzerAccessGroup_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseAnalyzerAccessGroup_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseAnalyzerAccessType_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseAnalyzerAccessType_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseAnalyzerAccessUsage_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseAnalyzerAccessUsage_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseAnalyzerTimeAccessType_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseAnalyzerTimeAccessType_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseAnalyzerTimeAccessUsage_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseAnalyzerTimeAccessUsage_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseLoginAccessType_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseLoginAccessType_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseLoginAccessUsage_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseLoginAccessUsage_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseProfessionalAccessGroup_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseProfessionalAccessGroup_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseProfessionalAccessType_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseProfessionalAccessType_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseProfessionalAccessUsage_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseProfessionalAccessUsage_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseUserAccessGroup_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseUserAccessGroup_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseUserAccessType_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseUserAccessType_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseUserAccessUsage_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseUserAccessUsage_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILock_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILock_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IMimeType_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IMimeType_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IOdagEngineGroup_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IOdagEngineGroup_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IOdagLink_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IOdagLink_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IOdagLinkUsage_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IOdagLinkUsage_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IOdagModelGroup_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IOdagModelGroup_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IOdagRequest_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IOdagRequest_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IOdagService_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IOdagService_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ISelection_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IServerNodeConfiguration_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IServerNodeConfiguration_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IServerNodeHeartbeat_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IServerNodeHeartbeat_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IServerNodeRole_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IServerNodeRole_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IServiceCluster_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IServiceCluster_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IServiceStatus_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IServiceStatus_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IEngineService_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IEngineService_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IPrintingService_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IPrintingService_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IProxyService_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IProxyService_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IProxyServiceCertificate_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IProxyServiceCertificate_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IVirtualProxyConfig_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IVirtualProxyConfig_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IRepositoryService_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IRepositoryService_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                // Event entries keep separate Operational pairs. A predicate on
                // ICompositeEvent_CrudResource does not cover
                // ICompositeEventOperational_CrudResource or
                // ICompositeEventRuleOperational_CrudResource, because lookup is by exact type.
                RegisterRoute<ICompositeEvent_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ICompositeEvent_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ICompositeEventOperational_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ICompositeEventOperational_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ICompositeEventRuleOperational_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ICompositeEventRuleOperational_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IExecutionResult_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IExecutionResult_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IExecutionResultDetail_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IExecutionResultDetail_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IExecutionSession_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IExecutionSession_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                // External program, reload and user sync tasks each get four registrations in this
                // block (base Crud, base SelectionTable, Operational Crud, Operational
                // SelectionTable) plus two more in the default block. Withholding a whole kind
                // therefore takes six dictionary keys.
                RegisterRoute<IExternalProgramTask_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IExternalProgramTask_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IExternalProgramTaskOperational_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IExternalProgramTaskOperational_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IReloadTask_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IReloadTask_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IReloadTaskOperational_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IReloadTaskOperational_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ISchedulerService_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ISchedulerService_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ISchemaEvent_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ISchemaEvent_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ISchemaEventOperational_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ISchemaEventOperational_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IUserSyncTask_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IUserSyncTask_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IUserSyncTaskOperational_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IUserSyncTaskOperational_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ISharedContent_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ISharedContent_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IStaticContentReference_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IStaticContentReference_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IStream_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IStream_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IBinaryDelete_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IBinaryDelete_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IBinaryDownload_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IBinaryDownload_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IBinarySyncRuleEvaluation_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IBinarySyncRuleEvaluation_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ISyncSession_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ISyncSession_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ISystemInfo_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ISystemInfo_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ISystemNotification_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ISystemNotification_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ISystemRule_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ISystemRule_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ITag_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ITag_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ITempContent_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ITempContent_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IUser_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IUser_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IUserDirectory_CrudResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IUserDirectory_SelectionTableResource>(restEngine, string.Empty, conditionalRegistrations);

                // Selection-table base resources, each mapped once with an empty path. They are
                // distinct types from the per-entity selection-table interfaces above. Because
                // lookup is by exact type, a predicate on ITask_SelectionTableBaseResource does
                // not affect IReloadTask_SelectionTableResource, and the reverse holds too.
                RegisterRoute<IAppComponent_SelectionTableBaseResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ILicenseAccessUsage_SelectionTableBaseResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IEvent_SelectionTableBaseResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IEventOperational_SelectionTableBaseResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ITask_SelectionTableBaseResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ITaskOperational_SelectionTableBaseResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IStaticContentReferenceBase_SelectionTableBaseResource>(restEngine, string.Empty, conditionalRegistrations);

                // Every line in this block uses the same path "/about/api/default", so only the
                // type argument tells them apart. A predicate keyed on one of them leaves the rest
                // mapped on that path.
                RegisterRoute<IAnalyticConnection_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IAppContentQuota_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IApp_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IAppContent_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IAppDataSegment_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IAppInternal_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IAppObject_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IAppSeedInfo_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IAppStatus_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IContentLibrary_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ICustomPropertyDefinition_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IDataConnection_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IExtension_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IFileExtension_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IFileExtensionWhiteList_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IFileReference_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                // ILicense_DefaultResource has no Crud or SelectionTable pair in the block above,
                // so the default list is not a one-to-one copy of the pair list. Adding an entity
                // to one list does not add it to the other.
                RegisterRoute<ILicense_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ILicenseAnalyzerAccessGroup_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ILicenseAnalyzerAccessType_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ILicenseAnalyzerAccessUsage_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ILicenseAnalyzerTimeAccessType_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ILicenseAnalyzerTimeAccessUsage_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ILicenseLoginAccessType_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ILicenseLoginAccessUsage_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ILicenseProfessionalAccessGroup_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ILicenseProfessionalAccessType_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ILicenseProfessionalAccessUsage_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ILicenseUserAccessGroup_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ILicenseUserAccessType_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ILicenseUserAccessUsage_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                // Like ILicense_DefaultResource, this entry appears only in the default block. So
                // do the change-notification registration and table-definition defaults further
                // down.
                RegisterRoute<ITermsAcceptance_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ILock_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IMimeType_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IMqChangeNotificationRegistration_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IOdagEngineGroup_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IOdagLink_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IOdagLinkUsage_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IOdagModelGroup_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IOdagRequest_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IOdagService_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ISelection_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IServerNodeConfiguration_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IServerNodeHeartbeat_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IServerNodeRole_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IServiceCluster_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IServiceStatus_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IEngineService_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IPrintingService_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IProxyService_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IProxyServiceCertificate_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IVirtualProxyConfig_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IRepositoryService_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ICompositeEvent_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ICompositeEventOperational_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ICompositeEventRuleOperational_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IExecutionResult_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IExecutionResultDetail_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IExecutionSession_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IExternalProgramTask_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IExternalProgramTaskOperational_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IReloadTask_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IReloadTaskOperational_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ISchedulerService_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ISchemaEvent_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ISchemaEventOperational_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IUserSyncTask_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IUserSyncTaskOperational_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ISharedContent_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IStaticContentReference_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IStream_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IBinaryDelete_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IBinaryDownload_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IBinarySyncRuleEvaluation_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ISyncSession_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ISystemInfo_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ISystemNotification_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ISystemRule_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ITableDefinition_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ITag_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<ITempContent_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IUser_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);
                RegisterRoute<IUserDirectory_DefaultResource>(restEngine, "/about/api/default", conditionalRegistrations);

                // From here each named resource gets its own path argument. "/about" and
                // "/about/api" sit above the "/about/api/default" string used by the default
                // block, and all three strings are mapped to different types.
                RegisterRoute<IAboutResource>(restEngine, "/about", conditionalRegistrations);
                RegisterRoute<IAboutAPIResource>(restEngine, "/about/api", conditionalRegistrations);
                // "/license" is shared by IAccessTypeInfoResource here and by ILicenseResource and
                // ILicenseDownloadResource further down. Path is not a unique key in this table,
                // so withholding one of the three by type leaves the other two mapped on the same
                // path.
                RegisterRoute<IAccessTypeInfoResource>(restEngine, "/license", conditionalRegistrations);
                // IAddAccessTypeResource, IAppContentResource, IClientLogResource and
                // IRequestAccessTypeResource are the only named resources in this block that take
                // an empty path instead of a segment.
                RegisterRoute<IAddAccessTypeResource>(restEngine, string.Empty, conditionalRegistrations);
                // "/app" is also given to IEngineApp_LegacyResource below, and "/app/object" to
                // both IAppObjectResource and IEngineAppObject_LegacyResource. Each pairing uses
                // two separate keys, so a predicate can keep the current interface and drop the
                // legacy one, or the reverse.
                RegisterRoute<IAppResource>(restEngine, "/app", conditionalRegistrations);
                RegisterRoute<IAppContentResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IAppDataSegmentResource>(restEngine, "/app/datasegment", conditionalRegistrations);
                RegisterRoute<IAppObjectResource>(restEngine, "/app/object", conditionalRegistrations);
                RegisterRoute<ICacheResource>(restEngine, "/cache", conditionalRegistrations);
                RegisterRoute<ICertificateDistributionResource>(restEngine, "/certificateDistribution", conditionalRegistrations);
                RegisterRoute<IClientLogResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<IContentLibraryResource>(restEngine, "/contentlibrary", conditionalRegistrations);
                RegisterRoute<ICustomResource>(restEngine, "/custom", conditionalRegistrations);
                RegisterRoute<IDataCollectionResource>(restEngine, "/datacollection", conditionalRegistrations);
                RegisterRoute<IDeletedEntityInfoResource>(restEngine, "/deletedentity", conditionalRegistrations);
                RegisterRoute<IDownloadAppResource>(restEngine, "/download/app", conditionalRegistrations);
                RegisterRoute<IEngineServiceResource>(restEngine, "/engineservice", conditionalRegistrations);
                // Only IEngineAppResource gets an "/engine" segment. The legacy engine interfaces
                // that follow reuse the plain entity paths "/app/internal", "/app/object", "/app",
                // "/contentlibrary", "/dataconnection" and "/stream".
                RegisterRoute<IEngineAppResource>(restEngine, "/engine/app", conditionalRegistrations);
                RegisterRoute<IEngineAppInternal_LegacyResource>(restEngine, "/app/internal", conditionalRegistrations);
                RegisterRoute<IEngineAppObject_LegacyResource>(restEngine, "/app/object", conditionalRegistrations);
                RegisterRoute<IEngineApp_LegacyResource>(restEngine, "/app", conditionalRegistrations);
                // Same "/contentlibrary" string as IContentLibraryResource above.
                RegisterRoute<IEngineContentLibrary_LegacyResource>(restEngine, "/contentlibrary", conditionalRegistrations);
                RegisterRoute<IEngineDataConnection_LegacyResource>(restEngine, "/dataconnection", conditionalRegistrations);
                // Same "/stream" string as IStreamResource further down.
                RegisterRoute<IEngineStream_LegacyResource>(restEngine, "/stream", conditionalRegistrations);
                RegisterRoute<IExtensionResource>(restEngine, "/extension", conditionalRegistrations);
                RegisterRoute<IExternalProgramTaskBundleResource>(restEngine, "/externalprogramtask", conditionalRegistrations);
                RegisterRoute<IFailoverResource>(restEngine, "/failover", conditionalRegistrations);
                // Rule resources nest under "/systemrule": generic, license, security and sync
                // each get a segment, and their audits go one level deeper. ISystemRuleResource
                // itself is mapped to the bare "/systemrule" only after all the nested rule paths.
                RegisterRoute<IGenericRuleResource>(restEngine, "/systemrule/generic", conditionalRegistrations);
                RegisterRoute<IHealthCheckResource>(restEngine, "/health", conditionalRegistrations);
                RegisterRoute<IInternalManagementResource>(restEngine, "/internal/management", conditionalRegistrations);
                // This line and the next both use "/license", the same string given to
                // IAccessTypeInfoResource earlier.
                RegisterRoute<ILicenseResource>(restEngine, "/license", conditionalRegistrations);
                RegisterRoute<ILicenseDownloadResource>(restEngine, "/license", conditionalRegistrations);
                RegisterRoute<ILicenseRuleResource>(restEngine, "/systemrule/license", conditionalRegistrations);
                RegisterRoute<ILicenseRuleAuditResource>(restEngine, "/systemrule/license/audit", conditionalRegistrations);
                RegisterRoute<ILoadBalancingResource>(restEngine, "/loadbalancing", conditionalRegistrations);
                RegisterRoute<ILogArchivingResource>(restEngine, "/log", conditionalRegistrations);
                RegisterRoute<ILogExportResource>(restEngine, "/logexport", conditionalRegistrations);
                RegisterRoute<INotificationResource>(restEngine, "/notification", conditionalRegistrations);
                RegisterRoute<IPrintingServiceResource>(restEngine, "/printingservice", conditionalRegistrations);
                RegisterRoute<IProxyServiceResource>(restEngine, "/proxyservice", conditionalRegistrations);
                // IReloadTaskBundleResource and IReloadTaskScriptLogResource share "/reloadtask".
                // The script-log download goes under "/download/reloadtask", beside
                // "/download/app" and "/download/samlmetadata".
                RegisterRoute<IReloadTaskBundleResource>(restEngine, "/reloadtask", conditionalRegistrations);
                RegisterRoute<IReloadTaskScriptLogResource>(restEngine, "/reloadtask", conditionalRegistrations);
                RegisterRoute<IReloadTaskScriptLogDownloadResource>(restEngine, "/download/reloadtask", conditionalRegistrations);
                RegisterRoute<IRepositoryServiceResource>(restEngine, "/repositoryservice", conditionalRegistrations);
                RegisterRoute<IRequestAccessTypeResource>(restEngine, string.Empty, conditionalRegistrations);
                RegisterRoute<ISamlMetadataDownloadResource>(restEngine, "/download/samlmetadata", conditionalRegistrations);
                // ISamlMetadataGenerateResource is mapped under "/virtualproxyconfig", not under
                // "/download/samlmetadata", which the previous line gives to the download
                // resource.
                RegisterRoute<ISamlMetadataGenerateResource>(restEngine, "/virtualproxyconfig", conditionalRegistrations);
                RegisterRoute<ISchedulerServiceResource>(restEngine, "/schedulerservice", conditionalRegistrations);
                RegisterRoute<ISecurityRuleResource>(restEngine, "/systemrule/security", conditionalRegistrations);
                RegisterRoute<ISecurityRuleAuditResource>(restEngine, "/systemrule/security/audit", conditionalRegistrations);
                // Deepest path in this group, with four segments:
                // "/systemrule/security/audit/countresources".
                RegisterRoute<ISecurityRuleAuditCountResource>(restEngine, "/systemrule/security/audit/countresources", conditionalRegistrations);
                // ISelectionResource and IServerNodeConfigurationSelectionResource both use
                // "/selection" but are separate dictionary keys, so either can be withheld alone.
                RegisterRoute<ISelectionResource>(restEngine, "/selection", conditionalRegistrations);
                RegisterRoute<IServerNodeConfigurationResource>(restEngine, "/servernodeconfiguration", conditionalRegistrations);
                RegisterRoute<IServerNodeConfigurationSelectionResource>(restEngine, "/selection", conditionalRegistrations);
                RegisterRoute<IServerNodeRegistrationResource>(restEngine, "/servernoderegistration", conditionalRegistrations);
                RegisterRoute<IServiceClusterResource>(restEngine, "/servicecluster", conditionalRegistrations);
                RegisterRoute<ISharedContentResource>(restEngine, "/sharedcontent", conditionalRegistrations);
                RegisterRoute<IStaticContentResource>(restEngine, "/staticcontent", conditionalRegistrations);
                RegisterRoute<IStreamResource>(restEngine, "/stream", conditionalRegistrations);
                RegisterRoute<ISyncRuleResource>(restEngine, "/systemrule/sync", conditionalRegistrations);
                RegisterRoute<ISyncRuleAuditResource>(restEngine, "/systemrule/sync/audit", conditionalRegistrations);
                RegisterRoute<ISystemNotificationResource>(restEngine, "/systemnotification", conditionalRegistrations);
                // Bare "/systemrule", mapped after every nested rule path above has been mapped.
                RegisterRoute<ISystemRuleResource>(restEngine, "/systemrule", conditionalRegistrations);
                RegisterRoute<ITaskResource>(restEngine, "/task", conditionalRegistrations);
                RegisterRoute<ITempContentResource>(restEngine, "/tempcontent", conditionalRegistrations);
                RegisterRoute<IUserResource>(restEngine, "/user", conditionalRegistrations);
                // Last mapping of the group. The path "/userdirectoryconnector" differs from the
                // interface name, so the two do not match when searched for as text.
                RegisterRoute<IUserDirectoryResource>(restEngine, "/userdirectoryconnector", conditionalRegistrations);
            }
        }

        /// <summary>
        /// Group with prefix "/ssl" on port 4242 and a single resource mapped at an empty path.
        /// </summary>
        public static class Ping
        {
            /// <summary>
            /// Shares 4242 with Configuration and Main.
            /// </summary>
            public static int Port => 4242;

            /// <summary>
            /// Forwards to the factory as the other 4242 groups do, with the same true flag.
            /// </summary>
            public static IRESTEngine CreateEngine(IRESTEngineFactory factory, string connectionName, string temporaryPath = default)
            {
                // Third engine request on 4242; "/configuration", "/qrs" and "/ssl" are the only
                // values that differ between these three factory calls.
                return factory.Create("/ssl", Port, connectionName, true, temporaryPath);
            }

            /// <summary>
            /// Registers IPingResource and nothing else. A dictionary entry for
            /// typeof(IPingResource) returning false means this method adds no routes to the
            /// engine.
            /// </summary>
            public static void RegisterRoutes(IRESTEngine restEngine, IDictionary<Type, Func<bool>> conditionalRegistrations = default)
            {
                RegisterRoute<IPingResource>(restEngine, string.Empty, conditionalRegistrations);
            }
        }

        /// <summary>
        /// Group with prefix "/setup" on port 4444, created with the false flag.
        /// </summary>
        public static class Setup
        {
            /// <summary>
            /// 4444 is shared with Status; each reads its own property, so changing one does not
            /// move the other.
            /// </summary>
            public static int Port => 4444;

            public static IRESTEngine CreateEngine(IRESTEngineFactory factory, string connectionName, string temporaryPath = default)
            {
                // Unlike the 4242 groups, the fourth argument is false; connectionName and
                // temporaryPath still pass through unchanged.
                return factory.Create("/setup", Port, connectionName, false, temporaryPath);
            }

            /// <summary>
            /// Maps one resource; a null dictionary, or one without
            /// typeof(ICertificateInstallationResource), maps it unconditionally.
            /// </summary>
            public static void RegisterRoutes(IRESTEngine restEngine, IDictionary<Type, Func<bool>> conditionalRegistrations = default)
            {
                // Reuses the "/certificateDistribution" segment that Main gives
                // ICertificateDistributionResource. Used with Setup.CreateEngine, it sits under
                // the "/setup" prefix and port 4444 instead of "/qrs" on 4242.
                RegisterRoute<ICertificateInstallationResource>(restEngine, "/certificateDistribution", conditionalRegistrations);
            }
        }

        /// <summary>
        /// Group with prefix "/status" on port 4444.
        /// </summary>
        public static class Status
        {
            /// <summary>
            /// Same 4444 as Setup.
            /// </summary>
            public static int Port => 4444;

            public static IRESTEngine CreateEngine(IRESTEngineFactory factory, string connectionName, string temporaryPath = default)
            {
                // Same false flag as Setup; only the prefix differs between the two 4444 factory
                // calls.
                return factory.Create("/status", Port, connectionName, false, temporaryPath);
            }

            /// <summary>
            /// Single mapping; predicates keyed on any other type are never looked up here.
            /// </summary>
            public static void RegisterRoutes(IRESTEngine restEngine, IDictionary<Type, Func<bool>> conditionalRegistrations = default)
            {
                // Maps IServiceStateResource at "/servicestate". Withholding it by type means this
                // method adds nothing to the Status engine.
                RegisterRoute<IServiceStateResource>(restEngine, "/servicestate", conditionalRegistrations);
            }
        }
    }
}
