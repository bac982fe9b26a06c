/*
 * Declares the Entity Framework 6 context for the repository domain model, with one DbSet property
 * per entity type, each named after the type plus a Table suffix. Beside the sets it holds
 * ModelEntityTypesWithKeys, a per-instance dictionary that maps each of those entity types to an
 * array of property names. Model building is left to AbstractDatabaseContext, because the
 * OnModelCreating override only calls the base. Nothing in the code ties the sets to the
 * dictionary except that both list the same types in the same order. An entity type added as a set
 * should therefore also get a dictionary entry to keep that match.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Security.Cryptography.X509Certificates;
using EntityFramework.Extensions;
using Repository.Core.Repository.Database.Common;
using Repository.Domain.Model;
#pragma warning disable 1591
namespace Repository.Core.Repository.Database
{
    public class DatabaseContext : AbstractDatabaseContext
    {
        /// <summary>
        /// Entity Framework 6 runs this when the model for this context type is first built and
        /// then caches that model, so it does not run again for each new instance.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Removing this call would drop every piece of configuration the base class applies.
            // Any configuration added to this method should come after the call, so that it can
            // refine what the base class has already set up.
            base.OnModelCreating(modelBuilder);
        }

        /// <summary>
        /// Each set has a public setter, which lets DbContext assign it when the context is
        /// constructed. AnalyticConnection's entry in ModelEntityTypesWithKeys lists the single
        /// name Name. That entry is found by entity type, not by this property name.
        /// </summary>
        public DbSet<AnalyticConnection> AnalyticConnectionTable { get; set; }
        public DbSet<AppContentQuota> AppContentQuotaTable { get; set; }
        public DbSet<App> AppTable { get; set; }
        public DbSet<AppContent> AppContentTable { get; set; }
        public DbSet<AppDataSegment> AppDataSegmentTable { get; set; }
        public DbSet<AppInternal> AppInternalTable { get; set; }
        public DbSet<AppObject> AppObjectTable { get; set; }
        public DbSet<AppSeedInfo> AppSeedInfoTable { get; set; }
        public DbSet<AppStatus> AppStatusTable { get; set; }
        /// <summary>
        /// ContentLibrary, CustomPropertyDefinition, DataConnection and Extension each have the
        /// one-name entry Name in ModelEntityTypesWithKeys. CustomPropertyValue, declared between
        /// them, has an empty entry.
        /// </summary>
        public DbSet<ContentLibrary> ContentLibraryTable { get; set; }
        public DbSet<CustomPropertyDefinition> CustomPropertyDefinitionTable { get; set; }
        public DbSet<CustomPropertyValue> CustomPropertyValueTable { get; set; }
        public DbSet<DataConnection> DataConnectionTable { get; set; }
        public DbSet<Extension> ExtensionTable { get; set; }
        public DbSet<FileExtension> FileExtensionTable { get; set; }
        public DbSet<FileExtensionWhiteList> FileExtensionWhiteListTable { get; set; }
        public DbSet<FileReference> FileReferenceTable { get; set; }
        /// <summary>
        /// Each License set from here down to LicenseUserAccessUsage is a separate entity type with
        /// its own table property. Every one of them, like TermsAcceptance after them, has an empty
        /// array in ModelEntityTypesWithKeys.
        /// </summary>
        public DbSet<License> LicenseTable { get; set; }
        public DbSet<LicenseAnalyzerAccessGroup> LicenseAnalyzerAccessGroupTable { get; set; }
        public DbSet<LicenseAnalyzerAccessType> LicenseAnalyzerAccessTypeTable { get; set; }
        public DbSet<LicenseAnalyzerAccessUsage> LicenseAnalyzerAccessUsageTable { get; set; }
        public DbSet<LicenseAnalyzerTimeAccessType> LicenseAnalyzerTimeAccessTypeTable { get; set; }
        public DbSet<LicenseAnalyzerTimeAccessUsage> LicenseAnalyzerTimeAccessUsageTable { get; set; }
        public DbSet<LicenseAnalyzerTimeAccessUsageSession> LicenseAnalyzerTimeAccessUsageSessionTable { get; set; }
        public DbSet<LicenseLoginAccessType> LicenseLoginAccessTypeTable { get; set; }
        public DbSet<LicenseLoginAccessUsage> LicenseLoginAccessUsageTable { get; set; }
        public DbSet<LicenseLoginAccessUsageSession> LicenseLoginAccessUsageSessionTable { get; set; }
        public DbSet<LicenseProfessionalAccessGroup> LicenseProfessionalAccessGroupTable { get; set; }
        public DbSet<LicenseProfessionalAccessType> LicenseProfessionalAccessTypeTable { get; set; }
        public DbSet<LicenseProfessionalAccessUsage> LicenseProfessionalAccessUsageTable { get; set; }
        public DbSet<LicenseUserAccessGroup> LicenseUserAccessGroupTable { get; set; }
        public DbSet<LicenseUserAccessType> LicenseUserAccessTypeTable { get; set; }
        public DbSet<LicenseUserAccessUsage> LicenseUserAccessUsageTable { get; set; }
        public DbSet<TermsAcceptance> TermsAcceptanceTable { get; set; }
        /// <summary>
        /// Lock's entry in the key map holds the single name LockType, because splitting a string
        /// with no comma yields a one-element array.
        /// </summary>
        public DbSet<Lock> LockTable { get; set; }
        public DbSet<MimeType> MimeTypeTable { get; set; }
        public DbSet<MqChangeNotificationRegistration> MqChangeNotificationRegistrationTable { get; set; }
        public DbSet<OdagEngineGroup> OdagEngineGroupTable { get; set; }
        public DbSet<OdagLink> OdagLinkTable { get; set; }
        /// <summary>
        /// OdagLinkUsage's entry comes from splitting "Link,SelectionApp" at the comma, so it holds
        /// the two names Link and SelectionApp in that order. Every other Odag set has an empty
        /// entry.
        /// </summary>
        public DbSet<OdagLinkUsage> OdagLinkUsageTable { get; set; }
        public DbSet<OdagModelGroup> OdagModelGroupTable { get; set; }
        public DbSet<OdagRequest> OdagRequestTable { get; set; }
        public DbSet<OdagService> OdagServiceTable { get; set; }
        public DbSet<RemovedSystemRule> RemovedSystemRuleTable { get; set; }
        public DbSet<Selection> SelectionTable { get; set; }
        public DbSet<SelectionItem> SelectionItemTable { get; set; }
        /// <summary>
        /// The server node, service cluster, service status and per-service sets down to
        /// RepositoryService all have empty entries in ModelEntityTypesWithKeys.
        /// </summary>
        public DbSet<ServerNodeConfiguration> ServerNodeConfigurationTable { get; set; }
        public DbSet<ServerNodeHeartbeat> ServerNodeHeartbeatTable { get; set; }
        public DbSet<ServerNodeRole> ServerNodeRoleTable { get; set; }
        public DbSet<ServiceCluster> ServiceClusterTable { get; set; }
        public DbSet<ServiceStatus> ServiceStatusTable { get; set; }
        public DbSet<EngineService> EngineServiceTable { get; set; }
        public DbSet<PrintingService> PrintingServiceTable { get; set; }
        public DbSet<ProxyService> ProxyServiceTable { get; set; }
        public DbSet<ProxyServiceCertificate> ProxyServiceCertificateTable { get; set; }
        public DbSet<VirtualProxyConfig> VirtualProxyConfigTable { get; set; }
        /// <summary>
        /// The SAML, JWT and OIDC attribute map items are three distinct entity types. Each has its
        /// own set and its own empty entry in the key map, so they are not merged under one type.
        /// </summary>
        public DbSet<VirtualProxyConfigSamlAttributeMapItem> VirtualProxyConfigSamlAttributeMapItemTable { get; set; }
        public DbSet<VirtualProxyConfigJwtAttributeMapItem> VirtualProxyConfigJwtAttributeMapItemTable { get; set; }
        public DbSet<VirtualProxyConfigOidcAttributeMapItem> VirtualProxyConfigOidcAttributeMapItemTable { get; set; }
        public DbSet<RepositoryService> RepositoryServiceTable { get; set; }
        /// <summary>
        /// The composite event, execution, task, scheduler and schema event sets, including each
        /// Operational companion type, all have empty key-map entries.
        /// </summary>
        public DbSet<CompositeEvent> CompositeEventTable { get; set; }
        public DbSet<CompositeEventRule> CompositeEventRuleTable { get; set; }
        public DbSet<CompositeEventOperational> CompositeEventOperationalTable { get; set; }
        public DbSet<CompositeEventRuleOperational> CompositeEventRuleOperationalTable { get; set; }
        public DbSet<ExecutionResult> ExecutionResultTable { get; set; }
        public DbSet<ExecutionResultDetail> ExecutionResultDetailTable { get; set; }
        public DbSet<ExecutionSession> ExecutionSessionTable { get; set; }
        public DbSet<ExternalProgramTask> ExternalProgramTaskTable { get; set; }
        public DbSet<ExternalProgramTaskOperational> ExternalProgramTaskOperationalTable { get; set; }
        public DbSet<ReloadTask> ReloadTaskTable { get; set; }
        public DbSet<ReloadTaskOperational> ReloadTaskOperationalTable { get; set; }
        public DbSet<SchedulerService> SchedulerServiceTable { get; set; }
        public DbSet<SchemaEvent> SchemaEventTable { get; set; }
        public DbSet<SchemaEventOperational> SchemaEventOperationalTable { get; set; }
        public DbSet<UserSyncTask> UserSyncTaskTable { get; set; }
        public DbSet<UserSyncTaskOperational> UserSyncTaskOperationalTable { get; set; }
        public DbSet<SharedContent> SharedContentTable { get; set; }
        public DbSet<SharedContentMetaData> SharedContentMetaDataTable { get; set; }
        public DbSet<StaticContentReference> StaticContentReferenceTable { get; set; }
        public DbSet<Stream> StreamTable { get; set; }
        /// <summary>
        /// The four binary delete and download sets and BinarySyncRuleEvaluation are listed next to
        /// SyncSession. All five have empty entries in ModelEntityTypesWithKeys.
        /// </summary>
        public DbSet<BinaryDelete> BinaryDeleteTable { get; set; }
        public DbSet<BinaryDeleteProperty> BinaryDeletePropertyTable { get; set; }
        public DbSet<BinaryDownload> BinaryDownloadTable { get; set; }
        public DbSet<BinaryDownloadProperty> BinaryDownloadPropertyTable { get; set; }
        public DbSet<BinarySyncRuleEvaluation> BinarySyncRuleEvaluationTable { get; set; }
        public DbSet<SyncSession> SyncSessionTable { get; set; }
        public DbSet<SystemInfo> SystemInfoTable { get; set; }
        public DbSet<SystemNotification> SystemNotificationTable { get; set; }
        public DbSet<SystemRule> SystemRuleTable { get; set; }
        public DbSet<TableDefinition> TableDefinitionTable { get; set; }
        public DbSet<TableDefinitionColumn> TableDefinitionColumnTable { get; set; }
        public DbSet<Tag> TagTable { get; set; }
        public DbSet<TempContent> TempContentTable { get; set; }
        /// <summary>
        /// User's entry is built from "UserId,UserDirectory", so code that reads the map for this
        /// type gets the two-element array with UserId first and UserDirectory second.
        /// </summary>
        public DbSet<User> UserTable { get; set; }
        public DbSet<UserAttribute> UserAttributeTable { get; set; }
        public DbSet<UserDirectory> UserDirectoryTable { get; set; }
        public DbSet<UserDirectorySettings> UserDirectorySettingsTable { get; set; }
        public DbSet<WebExtensionLibrary> WebExtensionLibraryTable { get; set; }
        /// <summary>
        /// WebExtensionType's map entry is the single name Name, and Widget's on the next line is
        /// the single name ExternalId. WebExtensionLibrary, just above, has an empty entry.
        /// </summary>
        public DbSet<WebExtensionType> WebExtensionTypeTable { get; set; }
        public DbSet<Widget> WidgetTable { get; set; }
        /// <summary>
        /// TableDefinitionListColumn comes last in both the sets and the dictionary, apart from the
        /// other TableDefinition types. Its position has no effect on lookups by type.
        /// </summary>
        public DbSet<TableDefinitionListColumn> TableDefinitionListColumnTable { get; set; }

        /// <summary>
        /// The property initializer builds a new dictionary for each context, holding one entry for
        /// each DbSet type above. The property has no setter, but the dictionary itself can still
        /// be changed, and a change affects only that instance. Each value is either an empty array
        /// or the result of splitting a comma-separated string: "Name".Split(',') gives ["Name"].
        /// Ten entries are non-empty. Listing any type twice would make the initializer throw
        /// ArgumentException whenever a context is constructed. Reading a type that is not listed
        /// through the indexer throws KeyNotFoundException.
        /// </summary>
        public Dictionary<Type, string[]> ModelEntityTypesWithKeys { get; } = new Dictionary<Type, string[]> {
            { typeof(AnalyticConnection), "Name".Split(',') },
            { typeof(AppContentQuota), new string[] {} },
            { typeof(App), new string[] {} },
            { typeof(AppContent), new string[] {} },
            { typeof(AppDataSegment), new string[] {} },
            { typeof(AppInternal), new string[] {} },
            { typeof(AppObject), new string[] {} },
            { typeof(AppSeedInfo), new string[] {} },
            { typeof(AppStatus), new string[] {} },
            { typeof(ContentLibrary), "Name".Split(',') },
            { typeof(CustomPropertyDefinition), "Name".Split(',') },
            { typeof(CustomPropertyValue), new string[] {} },
            { typeof(DataConnection), "Name".Split(',') },
            { typeof(Extension), "Name".Split(',') },
            { typeof(FileExtension), new string[] {} },
            { typeof(FileExtensionWhiteList), new string[] {} },
            { typeof(FileReference), new string[] {} },
            { typeof(License), new string[] {} },
            { typeof(LicenseAnalyzerAccessGroup), new string[] {} },
            { typeof(LicenseAnalyzerAccessType), new string[] {} },
            { typeof(LicenseAnalyzerAccessUsage), new string[] {} },
            { typeof(LicenseAnalyzerTimeAccessType), new string[] {} },
            { typeof(LicenseAnalyzerTimeAccessUsage), new string[] {} },
            { typeof(LicenseAnalyzerTimeAccessUsageSession), new string[] {} },
            { typeof(LicenseLoginAccessType), new string[] {} },
            { typeof(LicenseLoginAccessUsage), new string[] {} },
            { typeof(LicenseLoginAccessUsageSession), new string[] {} },
            { typeof(LicenseProfessionalAccessGroup), new string[] {} },
            { typeof(LicenseProfessionalAccessType), new string[] {} },
            { typeof(LicenseProfessionalAccessUsage), new string[] {} },
            { typeof(LicenseUserAccessGroup), new string[] {} },
            { typeof(LicenseUserAccessType), new string[] {} },
            { typeof(LicenseUserAccessUsage), new string[] {} },
            { typeof(TermsAcceptance), new string[] {} },
            { typeof(Lock), "LockType".Split(',') },
            { typeof(MimeType), new string[] {} },
            { typeof(MqChangeNotificationRegistration), new string[] {} },
            { typeof(OdagEngineGroup), new string[] {} },
            { typeof(OdagLink), new string[] {} },
            { typeof(OdagLinkUsage), "Link,SelectionApp".Split(',') },
            { typeof(OdagModelGroup), new string[] {} },
            { typeof(OdagRequest), new string[] {} },
            { typeof(OdagService), new string[] {} },
            { typeof(RemovedSystemRule), new string[] {} },
            { typeof(Selection), new string[] {} },
            { typeof(SelectionItem), new string[] {} },
            { typeof(ServerNodeConfiguration), new string[] {} },
            { typeof(ServerNodeHeartbeat), new string[] {} },
            { typeof(ServerNodeRole), new string[] {} },
            { typeof(ServiceCluster), new string[] {} },
            { typeof(ServiceStatus), new string[] {} },
            { typeof(EngineService), new string[] {} },
            { typeof(PrintingService), new string[] {} },
            { typeof(ProxyService), new string[] {} },
            { typeof(ProxyServiceCertificate), new string[] {} },
            { typeof(VirtualProxyConfig), new string[] {} },
            { typeof(VirtualProxyConfigSamlAttributeMapItem), new string[] {} },
            { typeof(VirtualProxyConfigJwtAttributeMapItem), new string[] {} },
            { typeof(VirtualProxyConfigOidcAttributeMapItem), new string[] {} },
            { typeof(RepositoryService), new string[] {} },
            { typeof(CompositeEvent), new string[] {} },
            { typeof(CompositeEventRule), new string[] {} },
            { typeof(CompositeEventOperational), new string[] {} },
            { typeof(CompositeEventRuleOperational), new string[] {} },
            { typeof(ExecutionResult), new string[] {} },
            { typeof(ExecutionResultDetail), new string[] {} },
            { typeof(ExecutionSession), new string[] {} },
            { typeof(ExternalProgramTask), new string[] {} },
            { typeof(ExternalProgramTaskOperational), new string[] {} },
            { typeof(ReloadTask), new string[] {} },
            { typeof(ReloadTaskOperational), new string[] {} },
            { typeof(SchedulerService), new string[] {} },
            { typeof(SchemaEvent), new string[] {} },
            { typeof(SchemaEventOperational), new string[] {} },
            { typeof(UserSyncTask), new string[] {} },
            { typeof(UserSyncTaskOperational), new string[] {} },
            { typeof(SharedContent), new string[] {} },
            { typeof(SharedContentMetaData), new string[] {} },
            { typeof(StaticContentReference), new string[] {} },
            { typeof(Stream), new string[] {} },
            { typeof(BinaryDelete), new string[] {} },
            { typeof(BinaryDeleteProperty), new string[] {} },
            { typeof(BinaryDownload), new string[] {} },
            { typeof(BinaryDownloadProperty), new string[] {} },
            { typeof(BinarySyncRuleEvaluation), new string[] {} },
            { typeof(SyncSession), new string[] {} },
            { typeof(SystemInfo), new string[] {} },
            { typeof(SystemNotification), new string[] {} },
            { typeof(SystemRule), new string[] {} },
            { typeof(TableDefinition), new string[] {} },
            { typeof(TableDefinitionColumn), new string[] {} },
            { typeof(Tag), new string[] {} },
            { typeof(TempContent), new string[] {} },
            { typeof(User), "UserId,UserDirectory".Split(',') },
            { typeof(UserAttribute), new string[] {} },
            { typeof(UserDirectory), new string[] {} },
            { typeof(UserDirectorySettings), new string[] {} },
            { typeof(WebExtensionLibrary), new string[] {} },
            { typeof(WebExtensionType), "Name".Split(',') },
            { typeof(Widget), "ExternalId".Split(',') },
            { typeof(TableDefinitionListColumn), new string[] {} },
        };


    }
}
