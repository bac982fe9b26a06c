/*
 * Gives 117 tables in the dbo schema two non-nullable columns again, a Deleted flag and a SyncDate
 * timestamp, and then indexes Deleted on each of those tables. Entity Framework calls the single
 * Down method when the database is migrated to a state earlier than this migration. The class also
 * exposes its migration identity through IMigrationMetadata. The column additions all come first
 * and the index creations after them, so every index is built on a column that already exists. No
 * data is copied into the new columns, so existing rows start with whatever the generated SQL
 * gives a non-nullable column that has no default.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class RF_All_Deleted_SyncDate : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        /// <summary>
        /// Each call here only records a schema operation, and Entity Framework turns the recorded
        /// list into SQL afterwards, so running the method body does not touch the database. The
        /// work is split into two phases: 234 AddColumn calls, one SyncDate and one Deleted per
        /// table, followed by 117 CreateIndex calls. If a table is added to or removed from one
        /// phase, the other phase must change to match. Otherwise an index would be requested on a
        /// missing column, or a table would get its columns without its index.
        /// </summary>
        public override void Down()
        {
            // SyncDate is declared non-nullable with precision 6, which is the number of
            // fractional-second digits kept, so a time can be stored down to the microsecond, such
            // as 10:15:30.123456. No default value is passed. A table that already holds rows
            // therefore starts them with whatever the provider's SQL assigns to a non-nullable
            // DateTime column.
            this.AddColumn("dbo.TermsAcceptances", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            // Deleted is a non-nullable Boolean with no default passed. It is the column that
            // every CreateIndex call further down refers to, so this line must stay above the
            // index on TermsAcceptances that uses it.
            this.AddColumn("dbo.TermsAcceptances", "Deleted", c => c.Boolean(nullable: false));
            // Every table repeats the same pair in the same order, SyncDate first and then
            // Deleted. The order within a pair has no effect on the result, because neither column
            // depends on the other and only Deleted is indexed later.
            this.AddColumn("dbo.TempContents", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.TempContents", "Deleted", c => c.Boolean(nullable: false));
            // The three TableDefinition tables each receive their own pair. Adding columns to one
            // table never adds them to another, so any table not named in this list keeps the
            // schema it already has.
            this.AddColumn("dbo.TableDefinitions", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.TableDefinitions", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.TableDefinitionListColumns", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.TableDefinitionListColumns", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.TableDefinitionColumns", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.TableDefinitionColumns", "Deleted", c => c.Boolean(nullable: false));
            // Table names are passed exactly as stored, including forms such as SystemInfoes and
            // AppSeedInfoes. AddColumn addresses the table by this string, so a misspelled name
            // makes the ALTER statement fail rather than create a new table.
            this.AddColumn("dbo.SystemInfoes", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.SystemInfoes", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.Selections", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.Selections", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.SelectionItems", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.SelectionItems", "Deleted", c => c.Boolean(nullable: false));
            // Every table is given the same two definitions, with no per-table difference in type,
            // nullability or precision. A new table added here should copy an existing pair
            // unchanged to keep that uniformity.
            this.AddColumn("dbo.RemovedSystemRules", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.RemovedSystemRules", "Deleted", c => c.Boolean(nullable: false));
            // The Odag tables appear in two places in the list: here, and again from
            // OdagEngineGroups onward. Their position does not matter, because no call in this
            // method links one table to another through a key or a data copy.
            this.AddColumn("dbo.OdagServiceSettings", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.OdagServiceSettings", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.OdagServices", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.OdagServices", "Deleted", c => c.Boolean(nullable: false));
            // SQL Server rejects the ALTER statement if a table already has a column named
            // SyncDate or Deleted. In that case the statements after it are not reached.
            this.AddColumn("dbo.Locks", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.Locks", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.LocalConfigs", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.LocalConfigs", "Deleted", c => c.Boolean(nullable: false));
            // The License tables follow as a block, with Usages, Types and Groups for each access
            // kind. Every one of them is treated exactly like the tables above.
            this.AddColumn("dbo.LicenseUserAccessUsages", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.LicenseUserAccessUsages", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.LicenseUserAccessTypes", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.LicenseUserAccessTypes", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.LicenseUserAccessGroups", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.LicenseUserAccessGroups", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.Licenses", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.Licenses", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.LicenseProfessionalAccessUsages", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.LicenseProfessionalAccessUsages", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.LicenseProfessionalAccessTypes", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.LicenseProfessionalAccessTypes", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.LicenseProfessionalAccessGroups", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.LicenseProfessionalAccessGroups", "Deleted", c => c.Boolean(nullable: false));
            // LicenseLoginAccessUsageSessions precedes LicenseLoginAccessUsages. The order is
            // harmless, because each AddColumn changes only the table it names.
            this.AddColumn("dbo.LicenseLoginAccessUsageSessions", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.LicenseLoginAccessUsageSessions", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.LicenseLoginAccessUsages", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.LicenseLoginAccessUsages", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.LicenseLoginAccessTypes", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.LicenseLoginAccessTypes", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.LicenseAnalyzerAccessUsages", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.LicenseAnalyzerAccessUsages", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.LicenseAnalyzerAccessTypes", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.LicenseAnalyzerAccessTypes", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.LicenseAnalyzerAccessGroups", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.LicenseAnalyzerAccessGroups", "Deleted", c => c.Boolean(nullable: false));
            // The Binary tables, with their Properties tables, take part in the same pattern.
            // Their names are passed exactly as stored.
            this.AddColumn("dbo.BinarySyncRuleEvaluations", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.BinarySyncRuleEvaluations", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.BinaryDownloads", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.BinaryDownloads", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.BinaryDownloadProperties", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.BinaryDownloadProperties", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.BinaryDeletes", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.BinaryDeletes", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.BinaryDeleteProperties", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.BinaryDeleteProperties", "Deleted", c => c.Boolean(nullable: false));
            // CustomPropertyDefinitions is handled here, while CustomPropertyValues comes near the
            // end of the list. Separating them has no effect, since this method neither reads from
            // nor writes to one table based on the other.
            this.AddColumn("dbo.CustomPropertyDefinitions", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.CustomPropertyDefinitions", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.AppContentQuotas", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.AppContentQuotas", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.OdagEngineGroups", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.OdagEngineGroups", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.OdagRequests", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.OdagRequests", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.OdagLinkUsages", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.OdagLinkUsages", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.OdagModelGroups", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.OdagModelGroups", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.OdagLinks", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.OdagLinks", "Deleted", c => c.Boolean(nullable: false));
            // Names such as AppStatus, CloudStreamSyncStatus and ServiceStatus are stored in
            // singular form. Copy them exactly when adding entries, because the string must match
            // the existing table.
            this.AddColumn("dbo.AppStatus", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.AppStatus", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.AppSeedInfoes", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.AppSeedInfoes", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.WebExtensionTypes", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.WebExtensionTypes", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.Widgets", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.Widgets", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.WebExtensionLibraries", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.WebExtensionLibraries", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.SystemRules", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.SystemRules", "Deleted", c => c.Boolean(nullable: false));
            // The Cloud tables get the same two columns. Whatever the tables hold, the new columns
            // start out populated only by the provider's value for a non-nullable column.
            this.AddColumn("dbo.CloudStreamSyncStatus", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.CloudStreamSyncStatus", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.CloudAppSyncStatus", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.CloudAppSyncStatus", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.CloudCredentials", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.CloudCredentials", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.Streams", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.Streams", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.EngineServiceSettings", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.EngineServiceSettings", "Deleted", c => c.Boolean(nullable: false));
            // SyncSessions also receives a column named SyncDate. Column names are scoped to their
            // table, so the 117 SyncDate columns added here are independent of one another.
            this.AddColumn("dbo.SyncSessions", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.SyncSessions", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.ServiceStatus", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.ServiceStatus", "Deleted", c => c.Boolean(nullable: false));
            // Long table names such as this one are passed verbatim. The index built later on this
            // table is named from the Deleted column only, so the length of the table name does
            // not affect the index name.
            this.AddColumn("dbo.ServiceClusterSettingsSharedPersistenceProperties", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.ServiceClusterSettingsSharedPersistenceProperties", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.ServiceClusterSettingsDbCredentials", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.ServiceClusterSettingsDbCredentials", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.ServiceClusterSettings", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.ServiceClusterSettings", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.ServiceClusters", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.ServiceClusters", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.ServerNodeHeartbeats", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.ServerNodeHeartbeats", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.SchedulerServiceSettingsLogVerbosities", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.SchedulerServiceSettingsLogVerbosities", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.SchedulerServiceSettings", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.SchedulerServiceSettings", "Deleted", c => c.Boolean(nullable: false));
            // The CompositeEvent tables appear both here and again starting at
            // CompositeEventOperationals. Even so, each table name occurs exactly once in this
            // phase and once in the index phase.
            this.AddColumn("dbo.CompositeEventRuleOperationals", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.CompositeEventRuleOperationals", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.CompositeEventTimeConstraints", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.CompositeEventTimeConstraints", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.UserDirectorySettings", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.UserDirectorySettings", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.UserDirectories", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.UserDirectories", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.UserSyncTaskOperationals", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.UserSyncTaskOperationals", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.UserSyncTasks", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.UserSyncTasks", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.SchemaEventOperationals", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.SchemaEventOperationals", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.SchemaEvents", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.SchemaEvents", "Deleted", c => c.Boolean(nullable: false));
            // For ReloadTasks, the Operationals table comes before its main table. Either order
            // works, because the two tables are altered separately.
            this.AddColumn("dbo.ReloadTaskOperationals", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.ReloadTaskOperationals", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.ReloadTasks", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.ReloadTasks", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.CompositeEventOperationals", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.CompositeEventOperationals", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.CompositeEvents", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.CompositeEvents", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.CompositeEventRules", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.CompositeEventRules", "Deleted", c => c.Boolean(nullable: false));
            // Here the main ExternalProgramTasks table comes before its Operationals table, which
            // is the opposite of the ReloadTasks pairing above. Both orders are equally valid.
            this.AddColumn("dbo.ExternalProgramTasks", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.ExternalProgramTasks", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.ExternalProgramTaskOperationals", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.ExternalProgramTaskOperationals", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.ExecutionResultDetails", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.ExecutionResultDetails", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.ExecutionResults", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.ExecutionResults", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.ExecutionSessions", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.ExecutionSessions", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.SchedulerServices", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.SchedulerServices", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.ServerNodeRoles", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.ServerNodeRoles", "Deleted", c => c.Boolean(nullable: false));
            // The RepositoryServiceSettings child tables are handled before
            // RepositoryServiceSettings itself, and that table before RepositoryServices. No step
            // depends on this order.
            this.AddColumn("dbo.RepositoryServiceSettingsSynchronizations", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.RepositoryServiceSettingsSynchronizations", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.RepositoryServiceSettingsLogVerbosities", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.RepositoryServiceSettingsLogVerbosities", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.RepositoryServiceSettingsExternalCerts", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.RepositoryServiceSettingsExternalCerts", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.RepositoryServiceSettingsCleaningAgents", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.RepositoryServiceSettingsCleaningAgents", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.RepositoryServiceSettings", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.RepositoryServiceSettings", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.RepositoryServices", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.RepositoryServices", "Deleted", c => c.Boolean(nullable: false));
            // The VirtualProxyConfig attribute-map tables receive the same pair as every other
            // table. There is no special handling for their data.
            this.AddColumn("dbo.VirtualProxyConfigSamlAttributeMapItems", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.VirtualProxyConfigSamlAttributeMapItems", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.VirtualProxyConfigJwtAttributeMapItems", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.VirtualProxyConfigJwtAttributeMapItems", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.VirtualProxyConfigs", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.VirtualProxyConfigs", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.ProxyServiceSettingsLogVerbosities", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.ProxyServiceSettingsLogVerbosities", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.ProxyServiceSettings", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.ProxyServiceSettings", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.ProxyServiceCertificates", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.ProxyServiceCertificates", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.ProxyServices", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.ProxyServices", "Deleted", c => c.Boolean(nullable: false));
            // The Printing tables follow the same order as the Proxy tables above: LogVerbosities,
            // then settings, then the service table.
            this.AddColumn("dbo.PrintingServiceSettingsLogVerbosities", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.PrintingServiceSettingsLogVerbosities", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.PrintingServiceSettings", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.PrintingServiceSettings", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.PrintingServices", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.PrintingServices", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.ServerNodeConfigurations", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.ServerNodeConfigurations", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.EngineServices", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.EngineServices", "Deleted", c => c.Boolean(nullable: false));
            // DataConnections and the SharedContent tables get the same non-nullable pair as the
            // rest. Rows that already exist receive the provider's value rather than a value
            // computed from other columns.
            this.AddColumn("dbo.DataConnections", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.DataConnections", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.SharedContentMetaDatas", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.SharedContentMetaDatas", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.SharedContents", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.SharedContents", "Deleted", c => c.Boolean(nullable: false));
            // MimeTypes, FileExtensions, Extensions and FileExtensionWhiteLists are altered one at
            // a time. A failure on any one of them stops the statements that follow it.
            this.AddColumn("dbo.MimeTypes", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.MimeTypes", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.FileExtensions", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.FileExtensions", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.Extensions", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.Extensions", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.FileExtensionWhiteLists", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.FileExtensionWhiteLists", "Deleted", c => c.Boolean(nullable: false));
            // AppContents and StaticContentReferences follow the same pattern. Position in this
            // list is not tied to any relationship between the tables.
            this.AddColumn("dbo.AppContents", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.AppContents", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.StaticContentReferences", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.StaticContentReferences", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.ContentLibraries", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.ContentLibraries", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.Tags", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.Tags", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.UserAttributes", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.UserAttributes", "Deleted", c => c.Boolean(nullable: false));
            // Users receives SyncDate and Deleted just like UserAttributes above. Neither column
            // carries over anything from the other table.
            this.AddColumn("dbo.Users", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.Users", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.AppObjects", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.AppObjects", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.AppInternals", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.AppInternals", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.FileReferences", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.FileReferences", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.AppDataSegments", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.AppDataSegments", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.AppAvailabilities", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.AppAvailabilities", "Deleted", c => c.Boolean(nullable: false));
            // The Apps table comes after several tables whose names begin with App. Altering them
            // in this order places no requirement on Apps.
            this.AddColumn("dbo.Apps", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.Apps", "Deleted", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.CustomPropertyValues", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.CustomPropertyValues", "Deleted", c => c.Boolean(nullable: false));
            // This is the last column pair. From the next line on, the method only creates
            // indexes, and it relies on every Deleted column above already being present.
            this.AddColumn("dbo.AnalyticConnections", "SyncDate", c => c.DateTime(nullable: false, precision: 6));
            this.AddColumn("dbo.AnalyticConnections", "Deleted", c => c.Boolean(nullable: false));
            // CreateIndex with only a table and a column builds a non-unique index that Entity
            // Framework names from the column alone, IX_Deleted. Using that same name on 117
            // tables does not clash, because SQL Server scopes index names to their table.
            this.CreateIndex("dbo.TermsAcceptances", "Deleted");
            // The index list follows the same table order as the column list above. That makes it
            // easy to check, line by line, that no table is missing from either phase.
            this.CreateIndex("dbo.TempContents", "Deleted");
            this.CreateIndex("dbo.TableDefinitions", "Deleted");
            this.CreateIndex("dbo.TableDefinitionListColumns", "Deleted");
            this.CreateIndex("dbo.TableDefinitionColumns", "Deleted");
            this.CreateIndex("dbo.SystemInfoes", "Deleted");
            this.CreateIndex("dbo.Selections", "Deleted");
            this.CreateIndex("dbo.SelectionItems", "Deleted");
            this.CreateIndex("dbo.RemovedSystemRules", "Deleted");
            this.CreateIndex("dbo.OdagServiceSettings", "Deleted");
            this.CreateIndex("dbo.OdagServices", "Deleted");
            this.CreateIndex("dbo.Locks", "Deleted");
            this.CreateIndex("dbo.LocalConfigs", "Deleted");
            this.CreateIndex("dbo.LicenseUserAccessUsages", "Deleted");
            this.CreateIndex("dbo.LicenseUserAccessTypes", "Deleted");
            this.CreateIndex("dbo.LicenseUserAccessGroups", "Deleted");
            // Building an index reads every row of its table, so this phase takes longer as the
            // tables grow. On an empty table the index is created with nothing to index.
            this.CreateIndex("dbo.Licenses", "Deleted");
            this.CreateIndex("dbo.LicenseProfessionalAccessUsages", "Deleted");
            this.CreateIndex("dbo.LicenseProfessionalAccessTypes", "Deleted");
            this.CreateIndex("dbo.LicenseProfessionalAccessGroups", "Deleted");
            this.CreateIndex("dbo.LicenseLoginAccessUsageSessions", "Deleted");
            this.CreateIndex("dbo.LicenseLoginAccessUsages", "Deleted");
            this.CreateIndex("dbo.LicenseLoginAccessTypes", "Deleted");
            this.CreateIndex("dbo.LicenseAnalyzerAccessUsages", "Deleted");
            this.CreateIndex("dbo.LicenseAnalyzerAccessTypes", "Deleted");
            this.CreateIndex("dbo.LicenseAnalyzerAccessGroups", "Deleted");
            this.CreateIndex("dbo.BinarySyncRuleEvaluations", "Deleted");
            this.CreateIndex("dbo.BinaryDownloads", "Deleted");
            this.CreateIndex("dbo.BinaryDownloadProperties", "Deleted");
            this.CreateIndex("dbo.BinaryDeletes", "Deleted");
            this.CreateIndex("dbo.BinaryDeleteProperties", "Deleted");
            this.CreateIndex("dbo.CustomPropertyDefinitions", "Deleted");
            this.CreateIndex("dbo.AppContentQuotas", "Deleted");
            this.CreateIndex("dbo.OdagEngineGroups", "Deleted");
            this.CreateIndex("dbo.OdagRequests", "Deleted");
            this.CreateIndex("dbo.OdagLinkUsages", "Deleted");
            this.CreateIndex("dbo.OdagModelGroups", "Deleted");
            this.CreateIndex("dbo.OdagLinks", "Deleted");
            // If an index with the same name already exists on a table, SQL Server rejects the
            // CREATE INDEX. The statements after it are then not reached.
            this.CreateIndex("dbo.AppStatus", "Deleted");
            this.CreateIndex("dbo.AppSeedInfoes", "Deleted");
            this.CreateIndex("dbo.WebExtensionTypes", "Deleted");
            this.CreateIndex("dbo.Widgets", "Deleted");
            this.CreateIndex("dbo.WebExtensionLibraries", "Deleted");
            this.CreateIndex("dbo.SystemRules", "Deleted");
            this.CreateIndex("dbo.CloudStreamSyncStatus", "Deleted");
            this.CreateIndex("dbo.CloudAppSyncStatus", "Deleted");
            this.CreateIndex("dbo.CloudCredentials", "Deleted");
            this.CreateIndex("dbo.Streams", "Deleted");
            this.CreateIndex("dbo.EngineServiceSettings", "Deleted");
            this.CreateIndex("dbo.SyncSessions", "Deleted");
            this.CreateIndex("dbo.ServiceStatus", "Deleted");
            this.CreateIndex("dbo.ServiceClusterSettingsSharedPersistenceProperties", "Deleted");
            this.CreateIndex("dbo.ServiceClusterSettingsDbCredentials", "Deleted");
            this.CreateIndex("dbo.ServiceClusterSettings", "Deleted");
            // Each index covers Deleted alone, in ascending order with no included columns. A
            // query that also needs SyncDate has to read it from the table row.
            this.CreateIndex("dbo.ServiceClusters", "Deleted");
            this.CreateIndex("dbo.ServerNodeHeartbeats", "Deleted");
            this.CreateIndex("dbo.SchedulerServiceSettingsLogVerbosities", "Deleted");
            this.CreateIndex("dbo.SchedulerServiceSettings", "Deleted");
            this.CreateIndex("dbo.CompositeEventRuleOperationals", "Deleted");
            this.CreateIndex("dbo.CompositeEventTimeConstraints", "Deleted");
            this.CreateIndex("dbo.UserDirectorySettings", "Deleted");
            this.CreateIndex("dbo.UserDirectories", "Deleted");
            this.CreateIndex("dbo.UserSyncTaskOperationals", "Deleted");
            this.CreateIndex("dbo.UserSyncTasks", "Deleted");
            this.CreateIndex("dbo.SchemaEventOperationals", "Deleted");
            this.CreateIndex("dbo.SchemaEvents", "Deleted");
            this.CreateIndex("dbo.ReloadTaskOperationals", "Deleted");
            this.CreateIndex("dbo.ReloadTasks", "Deleted");
            this.CreateIndex("dbo.CompositeEventOperationals", "Deleted");
            this.CreateIndex("dbo.CompositeEvents", "Deleted");
            this.CreateIndex("dbo.CompositeEventRules", "Deleted");
            this.CreateIndex("dbo.ExternalProgramTasks", "Deleted");
            this.CreateIndex("dbo.ExternalProgramTaskOperationals", "Deleted");
            this.CreateIndex("dbo.ExecutionResultDetails", "Deleted");
            this.CreateIndex("dbo.ExecutionResults", "Deleted");
            this.CreateIndex("dbo.ExecutionSessions", "Deleted");
            // A Boolean key has only two values, so each of these indexes splits its table into
            // rows with the flag set and rows without it.
            this.CreateIndex("dbo.SchedulerServices", "Deleted");
            this.CreateIndex("dbo.ServerNodeRoles", "Deleted");
            this.CreateIndex("dbo.RepositoryServiceSettingsSynchronizations", "Deleted");
            this.CreateIndex("dbo.RepositoryServiceSettingsLogVerbosities", "Deleted");
            this.CreateIndex("dbo.RepositoryServiceSettingsExternalCerts", "Deleted");
            this.CreateIndex("dbo.RepositoryServiceSettingsCleaningAgents", "Deleted");
            this.CreateIndex("dbo.RepositoryServiceSettings", "Deleted");
            this.CreateIndex("dbo.RepositoryServices", "Deleted");
            this.CreateIndex("dbo.VirtualProxyConfigSamlAttributeMapItems", "Deleted");
            this.CreateIndex("dbo.VirtualProxyConfigJwtAttributeMapItems", "Deleted");
            this.CreateIndex("dbo.VirtualProxyConfigs", "Deleted");
            this.CreateIndex("dbo.ProxyServiceSettingsLogVerbosities", "Deleted");
            this.CreateIndex("dbo.ProxyServiceSettings", "Deleted");
            this.CreateIndex("dbo.ProxyServiceCertificates", "Deleted");
            this.CreateIndex("dbo.ProxyServices", "Deleted");
            this.CreateIndex("dbo.PrintingServiceSettingsLogVerbosities", "Deleted");
            this.CreateIndex("dbo.PrintingServiceSettings", "Deleted");
            this.CreateIndex("dbo.PrintingServices", "Deleted");
            this.CreateIndex("dbo.ServerNodeConfigurations", "Deleted");
            this.CreateIndex("dbo.EngineServices", "Deleted");
            this.CreateIndex("dbo.DataConnections", "Deleted");
            this.CreateIndex("dbo.SharedContentMetaDatas", "Deleted");
            // As a worked count, after this method every listed table has gained 2 columns and 1
            // index. For 117 tables that is 234 columns and 117 indexes, or 351 recorded
            // operations in total.
            this.CreateIndex("dbo.SharedContents", "Deleted");
            this.CreateIndex("dbo.MimeTypes", "Deleted");
            this.CreateIndex("dbo.FileExtensions", "Deleted");
            this.CreateIndex("dbo.Extensions", "Deleted");
            this.CreateIndex("dbo.FileExtensionWhiteLists", "Deleted");
            this.CreateIndex("dbo.AppContents", "Deleted");
            this.CreateIndex("dbo.StaticContentReferences", "Deleted");
            this.CreateIndex("dbo.ContentLibraries", "Deleted");
            this.CreateIndex("dbo.Tags", "Deleted");
            this.CreateIndex("dbo.UserAttributes", "Deleted");
            this.CreateIndex("dbo.Users", "Deleted");
            this.CreateIndex("dbo.AppObjects", "Deleted");
            this.CreateIndex("dbo.AppInternals", "Deleted");
            this.CreateIndex("dbo.FileReferences", "Deleted");
            this.CreateIndex("dbo.AppDataSegments", "Deleted");
            this.CreateIndex("dbo.AppAvailabilities", "Deleted");
            this.CreateIndex("dbo.Apps", "Deleted");
            this.CreateIndex("dbo.CustomPropertyValues", "Deleted");
            // This is the final call. The schema matches the state this method aims for only once
            // this index on AnalyticConnections exists.
            this.CreateIndex("dbo.AnalyticConnections", "Deleted");
        }
    }
}
