/*
 * Tears down the repository's relational schema when the database is migrated back past this
 * migration, while leaving the forward step empty. Down works in three passes. It first drops the
 * foreign key constraints it names, then the indexes, and only then the tables, because SQL Server
 * refuses to drop a table that another table's constraint still references. Entity Framework turns
 * each call into SQL and builds the constraint and index names from the table and column
 * arguments, so every string here has to match the schema exactly. A constraint, index or table
 * that does not exist under the expected name makes its generated statement fail.
 */
namespace Repository.Core.Migrations
{
    using System.Data.Entity.Migrations;
    
    public sealed partial class InitialSchema : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        /// <summary>
        /// Left empty: a database that holds no explicit migration gets the model's schema from
        /// MigrateRepositoryDatabaseToLatestVersion (an automatic migration), not from here.
        /// </summary>
        public override void Up()
        {
        }

        /// <summary>
        /// Each call only queues a migration operation, and Entity Framework generates and runs the
        /// SQL afterwards in the order the calls were made, so the source order is the order the
        /// server sees. Running Down removes every listed table together with all of its rows, and
        /// nothing in Up puts them back. Inside the first pass the order of the constraint drops
        /// does not matter to the server, because removing one foreign key never needs another
        /// removed first. All of them only have to come before the DropTable calls.
        /// </summary>
        public override void Down()
        {
            // Each DropForeignKey names the table that holds the column, the column, and the
            // referenced table. Entity Framework derives the constraint name from these three in
            // the form
            // FK_dbo.UserDirectorySettingsTemplates_dbo.UserDirectoryTemplates_UserDirectoryTemplate_ID.
            // Renaming any of the three here therefore points the statement at a constraint that
            // is not there.
            DropForeignKey("dbo.UserDirectorySettingsTemplates", "UserDirectoryTemplate_ID", "dbo.UserDirectoryTemplates");
            // TableDefinitionListColumns references TableDefinitionColumns, which in turn
            // references TableDefinitions, forming a three-level chain. Both links are removed
            // here, so the three tables can later be dropped in any order among themselves.
            DropForeignKey("dbo.TableDefinitionColumns", "TableDefinition_ID", "dbo.TableDefinitions");
            DropForeignKey("dbo.TableDefinitionListColumns", "TableDefinitionColumn_ID", "dbo.TableDefinitionColumns");
            // SelectionItems rows point at their parent Selections row through Selection_ID.
            // Removing this constraint is what lets DropTable("dbo.Selections") run later without
            // being blocked by SelectionItems.
            DropForeignKey("dbo.SelectionItems", "Selection_ID", "dbo.Selections");
            // Here the constraint sits on the ID column itself rather than on a separate _ID
            // column. As a result, a SchedulerServiceSettingsTemplates row's ID must match a row
            // in SchedulerServiceTemplates. The same ID-linked pattern repeats for every Settings
            // and SettingsLogVerbosity template table below.
            DropForeignKey("dbo.SchedulerServiceSettingsTemplates", "ID", "dbo.SchedulerServiceTemplates");
            DropForeignKey("dbo.SchedulerServiceSettingsLogVerbosityTemplates", "ID", "dbo.SchedulerServiceSettingsTemplates");
            // The repository service templates form three levels joined by ID. Synchronization,
            // LogVerbosity, ExternalCertificate and CleaningAgent templates reference
            // RepositoryServiceSettingsTemplates, which references RepositoryServiceTemplates.
            // Every link between the levels is dropped in this run of calls.
            DropForeignKey("dbo.RepositoryServiceSettingsSynchronizationTemplates", "ID", "dbo.RepositoryServiceSettingsTemplates");
            DropForeignKey("dbo.RepositoryServiceSettingsTemplates", "ID", "dbo.RepositoryServiceTemplates");
            DropForeignKey("dbo.RepositoryServiceSettingsLogVerbosityTemplates", "ID", "dbo.RepositoryServiceSettingsTemplates");
            DropForeignKey("dbo.RepositoryServiceSettingsExternalCertificateTemplates", "ID", "dbo.RepositoryServiceSettingsTemplates");
            DropForeignKey("dbo.RepositoryServiceSettingsCleaningAgentTemplates", "ID", "dbo.RepositoryServiceSettingsTemplates");
            // Unlike the ID-linked settings templates, the virtual proxy configuration templates
            // reach their settings template through a separate ProxyServiceSettingsTemplate_ID
            // column. The name that column produces is therefore
            // FK_..._ProxyServiceSettingsTemplate_ID rather than FK_..._ID.
            DropForeignKey("dbo.ProxyServiceSettingsVirtualProxyConfigurationsTemplates", "ProxyServiceSettingsTemplate_ID", "dbo.ProxyServiceSettingsTemplates");
            DropForeignKey("dbo.ProxyServiceSettingsTemplates", "ID", "dbo.ProxyServiceTemplates");
            DropForeignKey("dbo.ProxyServiceSettingsLogVerbosityTemplates", "ID", "dbo.ProxyServiceSettingsTemplates");
            DropForeignKey("dbo.EngineServiceSettingsTemplates", "ID", "dbo.EngineServiceTemplates");
            // BinaryDownloadProperties and BinaryDeleteProperties each point at their parent table
            // through BinaryDownload_ID and BinaryDelete_ID. Both constraints have to go before
            // the parent tables are dropped.
            DropForeignKey("dbo.BinaryDownloadProperties", "BinaryDownload_ID", "dbo.BinaryDownloads");
            DropForeignKey("dbo.BinaryDeleteProperties", "BinaryDelete_ID", "dbo.BinaryDeletes");
            // From here on many constraints reference dbo.Users. Among the tables pointing at it
            // are TempContents, the license tables, the follow and recent join tables,
            // ContentLibraries, CustomPropertyValues, TagUsers, Streams, ExternalProgramTasks,
            // Extensions, DataConnections, UserAttributes, Apps, AppObjects and AppDataSegments.
            // DropTable("dbo.Users") can only succeed after every one of these constraints is
            // gone.
            DropForeignKey("dbo.TempContents", "Owner_ID", "dbo.Users");
            // UserRecentAppUsers is a join table with one reference column per side, User_ID and
            // UserRecentApp_ID. Both of its constraints go here, while its indexes and the table
            // itself are removed in the later passes. UserFollowingAppUsers, TagUsers and every
            // *Tags or Tag* table below follow the same two-column shape.
            DropForeignKey("dbo.UserRecentAppUsers", "User_ID", "dbo.Users");
            DropForeignKey("dbo.UserRecentAppUsers", "UserRecentApp_ID", "dbo.UserRecentApps");
            DropForeignKey("dbo.UserRecentApps", "RecentApp_ID", "dbo.Apps");
            // The license tables form two chains that end at Users. LicenseUserAccessUsages points
            // to LicenseUserAccessTypes, which points to Users. LicenseLoginAccessUsageSessions
            // points to LicenseLoginAccessUsages, which points to both Users and
            // LicenseLoginAccessTypes.
            DropForeignKey("dbo.LicenseUserAccessTypes", "User_ID", "dbo.Users");
            DropForeignKey("dbo.LicenseUserAccessUsages", "UserAccessType_ID", "dbo.LicenseUserAccessTypes");
            DropForeignKey("dbo.LicenseLoginAccessUsages", "User_ID", "dbo.Users");
            DropForeignKey("dbo.LicenseLoginAccessUsageSessions", "LicenseLoginAccessUsage_ID", "dbo.LicenseLoginAccessUsages");
            DropForeignKey("dbo.LicenseLoginAccessUsages", "LoginAccessType_ID", "dbo.LicenseLoginAccessTypes");
            DropForeignKey("dbo.UserFollowingAppUsers", "User_ID", "dbo.Users");
            DropForeignKey("dbo.UserFollowingAppUsers", "UserFollowingApp_ID", "dbo.UserFollowingApps");
            DropForeignKey("dbo.UserFollowingApps", "FollowingApp_ID", "dbo.Apps");
            DropForeignKey("dbo.ContentLibraries", "Owner_ID", "dbo.Users");
            // CustomPropertyValues has one reference column per kind of object a value can belong
            // to, plus Definition_ID pointing at CustomPropertyDefinitions. The kinds are User,
            // Stream, ExternalProgramTask, ReloadTask, Extension, the four service tables,
            // ServerNodeConfiguration, DataConnection, ContentLibrary and App. Its constraints are
            // spread through this pass beside the referenced tables, and each one blocks the drop
            // of its referenced table until it is removed.
            DropForeignKey("dbo.CustomPropertyValues", "User_ID", "dbo.Users");
            DropForeignKey("dbo.CustomPropertyValues", "Definition_ID", "dbo.CustomPropertyDefinitions");
            // Tags is the shared target of every tag join table, including TagUsers,
            // SystemRuleTags, StreamTags and the task, directory, extension, service, node, data
            // connection, content library, app and app object variants. Each join table's Tag_ID
            // constraint has to go before dbo.Tags can be dropped.
            DropForeignKey("dbo.TagUsers", "User_ID", "dbo.Users");
            DropForeignKey("dbo.TagUsers", "Tag_ID", "dbo.Tags");
            DropForeignKey("dbo.SystemRuleTags", "Tag_ID", "dbo.Tags");
            DropForeignKey("dbo.SystemRuleTags", "SystemRule_ID", "dbo.SystemRules");
            DropForeignKey("dbo.StreamTags", "Tag_ID", "dbo.Tags");
            DropForeignKey("dbo.StreamTags", "Stream_ID", "dbo.Streams");
            // Streams references Users through Owner_ID and is itself referenced by StreamTags,
            // CustomPropertyValues and Apps. Apps.Stream_ID is therefore dropped here so that
            // Streams can be removed ahead of Apps in the table pass.
            DropForeignKey("dbo.Streams", "Owner_ID", "dbo.Users");
            DropForeignKey("dbo.CustomPropertyValues", "Stream_ID", "dbo.Streams");
            DropForeignKey("dbo.Apps", "Stream_ID", "dbo.Streams");
            // ExternalProgramTasks is referenced by its tag join table, CustomPropertyValues,
            // CompositeEventRules, CompositeEvents and SchemaEvents. All of those links are
            // cleared in this pass, together with the task's own links to Users and to
            // ExternalProgramTaskOperationals.
            DropForeignKey("dbo.ExternalProgramTaskTags", "Tag_ID", "dbo.Tags");
            DropForeignKey("dbo.ExternalProgramTaskTags", "ExternalProgramTask_ID", "dbo.ExternalProgramTasks");
            // The column name GarvovexUser_ID is used exactly as the schema defines it. It has to
            // match the column created in Up for the generated constraint name to resolve.
            DropForeignKey("dbo.ExternalProgramTasks", "GarvovexUser_ID", "dbo.Users");
            DropForeignKey("dbo.CustomPropertyValues", "ExternalProgramTask_ID", "dbo.ExternalProgramTasks");
            // CompositeEventRules can name an ExternalProgramTask, a UserSyncTask, a ReloadTask or
            // a CompositeEvent, each through its own column. It also points at
            // CompositeEventRuleOperationals, so five constraints in all are removed for this
            // table across the pass.
            DropForeignKey("dbo.CompositeEventRules", "Operational_ID", "dbo.CompositeEventRuleOperationals");
            DropForeignKey("dbo.CompositeEventRules", "ExternalProgramTask_ID", "dbo.ExternalProgramTasks");
            // CompositeEventTimeConstraints is linked to CompositeEvents through its ID column,
            // the same shared-ID shape as the settings tables. It is dropped here so that
            // CompositeEvents can later be removed.
            DropForeignKey("dbo.CompositeEventTimeConstraints", "ID", "dbo.CompositeEvents");
            DropForeignKey("dbo.ReloadTaskTags", "Tag_ID", "dbo.Tags");
            DropForeignKey("dbo.ReloadTaskTags", "ReloadTask_ID", "dbo.ReloadTasks");
            // Each task table keeps its run-time state in a separate *Operationals table reached
            // through Operational_ID. Those operational tables in turn reference ExecutionResults
            // through LastExecutionResult_ID, giving the chain task, then operational, then
            // execution result.
            DropForeignKey("dbo.ReloadTasks", "Operational_ID", "dbo.ReloadTaskOperationals");
            // UserDirectories is referenced by UserSyncTasks, UserDirectoryTags and
            // UserDirectorySettings. All three constraints are dropped close together here, before
            // any table is removed.
            DropForeignKey("dbo.UserSyncTasks", "UserDirectory_ID", "dbo.UserDirectories");
            DropForeignKey("dbo.UserDirectoryTags", "Tag_ID", "dbo.Tags");
            DropForeignKey("dbo.UserDirectoryTags", "UserDirectory_ID", "dbo.UserDirectories");
            DropForeignKey("dbo.UserDirectorySettings", "UserDirectory_ID", "dbo.UserDirectories");
            DropForeignKey("dbo.UserSyncTaskTags", "Tag_ID", "dbo.Tags");
            DropForeignKey("dbo.UserSyncTaskTags", "UserSyncTask_ID", "dbo.UserSyncTasks");
            // SchemaEvents can point at a UserSyncTask, a ReloadTask or an ExternalProgramTask,
            // each through its own column, and also has its own SchemaEventOperationals row. All
            // four links are cleared before the table pass begins.
            DropForeignKey("dbo.SchemaEvents", "UserSyncTask_ID", "dbo.UserSyncTasks");
            DropForeignKey("dbo.SchemaEvents", "ReloadTask_ID", "dbo.ReloadTasks");
            DropForeignKey("dbo.SchemaEvents", "Operational_ID", "dbo.SchemaEventOperationals");
            DropForeignKey("dbo.SchemaEvents", "ExternalProgramTask_ID", "dbo.ExternalProgramTasks");
            DropForeignKey("dbo.UserSyncTasks", "Operational_ID", "dbo.UserSyncTaskOperationals");
            DropForeignKey("dbo.CompositeEvents", "UserSyncTask_ID", "dbo.UserSyncTasks");
            DropForeignKey("dbo.CompositeEventRules", "UserSyncTask_ID", "dbo.UserSyncTasks");
            // ExecutionResults is referenced by the three task operational tables and by
            // ExecutionResultComplications. It can be dropped only after all four of these
            // constraints are removed.
            DropForeignKey("dbo.UserSyncTaskOperationals", "LastExecutionResult_ID", "dbo.ExecutionResults");
            DropForeignKey("dbo.ReloadTaskOperationals", "LastExecutionResult_ID", "dbo.ExecutionResults");
            DropForeignKey("dbo.ExternalProgramTaskOperationals", "LastExecutionResult_ID", "dbo.ExecutionResults");
            DropForeignKey("dbo.ExternalProgramTasks", "Operational_ID", "dbo.ExternalProgramTaskOperationals");
            DropForeignKey("dbo.ExecutionResultComplications", "ExecutionResult_ID", "dbo.ExecutionResults");
            DropForeignKey("dbo.CustomPropertyValues", "ReloadTask_ID", "dbo.ReloadTasks");
            DropForeignKey("dbo.CompositeEvents", "ReloadTask_ID", "dbo.ReloadTasks");
            DropForeignKey("dbo.CompositeEventRules", "ReloadTask_ID", "dbo.ReloadTasks");
            // ReloadTasks references Apps through App_ID, which is one of the constraints that
            // keeps dbo.Apps in place. That is why Apps appears near the end of the table pass.
            DropForeignKey("dbo.ReloadTasks", "App_ID", "dbo.Apps");
            DropForeignKey("dbo.CompositeEvents", "Operational_ID", "dbo.CompositeEventOperationals");
            DropForeignKey("dbo.CompositeEvents", "ExternalProgramTask_ID", "dbo.ExternalProgramTasks");
            DropForeignKey("dbo.CompositeEventRules", "CompositeEvent_ID", "dbo.CompositeEvents");
            DropForeignKey("dbo.ExtensionTags", "Tag_ID", "dbo.Tags");
            DropForeignKey("dbo.ExtensionTags", "Extension_ID", "dbo.Extensions");
            // StaticContentReferences is joined to FileReferences, Extensions and ContentLibraries
            // through three separate join tables. Each join table has one column per side, and
            // both of its constraints are dropped here.
            DropForeignKey("dbo.StaticContentReferenceFileReferences", "FileReference_ID", "dbo.FileReferences");
            DropForeignKey("dbo.StaticContentReferenceFileReferences", "StaticContentReference_ID", "dbo.StaticContentReferences");
            DropForeignKey("dbo.StaticContentReferenceExtensions", "Extension_ID", "dbo.Extensions");
            DropForeignKey("dbo.StaticContentReferenceExtensions", "StaticContentReference_ID", "dbo.StaticContentReferences");
            DropForeignKey("dbo.StaticContentReferenceContentLibraries", "ContentLibrary_ID", "dbo.ContentLibraries");
            DropForeignKey("dbo.StaticContentReferenceContentLibraries", "StaticContentReference_ID", "dbo.StaticContentReferences");
            DropForeignKey("dbo.Extensions", "Owner_ID", "dbo.Users");
            DropForeignKey("dbo.CustomPropertyValues", "Extension_ID", "dbo.Extensions");
            DropForeignKey("dbo.EngineServiceTags", "Tag_ID", "dbo.Tags");
            DropForeignKey("dbo.EngineServiceTags", "EngineService_ID", "dbo.EngineServices");
            // EngineServiceSettings is linked by its ID to EngineServices. The scheduler,
            // repository and proxy service settings below use the same shared-ID shape, each with
            // further ID-linked child tables such as the LogVerbosities tables.
            DropForeignKey("dbo.EngineServiceSettings", "ID", "dbo.EngineServices");
            // ServerNodeConfigurations is the hub for node data. It is referenced by its tag join,
            // SyncSessions, ServiceStatus, the scheduler, repository, proxy and engine service
            // tables, QPSVirtualProxy_LoadBalancingServerNodes, CustomPropertyValues and
            // AppAvailabilities.
            DropForeignKey("dbo.ServerNodeConfigurationTags", "Tag_ID", "dbo.Tags");
            DropForeignKey("dbo.ServerNodeConfigurationTags", "ServerNodeConfiguration_ID", "dbo.ServerNodeConfigurations");
            DropForeignKey("dbo.SyncSessions", "ServerNodeConfiguration_ID", "dbo.ServerNodeConfigurations");
            DropForeignKey("dbo.ServiceStatus", "ServerNodeConfiguration_ID", "dbo.ServerNodeConfigurations");
            DropForeignKey("dbo.SchedulerServiceTags", "Tag_ID", "dbo.Tags");
            DropForeignKey("dbo.SchedulerServiceTags", "SchedulerService_ID", "dbo.SchedulerServices");
            DropForeignKey("dbo.SchedulerServiceSettings", "ID", "dbo.SchedulerServices");
            DropForeignKey("dbo.SchedulerServiceSettingsLogVerbosities", "ID", "dbo.SchedulerServiceSettings");
            DropForeignKey("dbo.SchedulerServices", "ServerNodeConfiguration_ID", "dbo.ServerNodeConfigurations");
            DropForeignKey("dbo.CustomPropertyValues", "SchedulerService_ID", "dbo.SchedulerServices");
            DropForeignKey("dbo.RepositoryServiceTags", "Tag_ID", "dbo.Tags");
            DropForeignKey("dbo.RepositoryServiceTags", "RepositoryService_ID", "dbo.RepositoryServices");
            // The live repository service settings mirror the template hierarchy.
            // Synchronizations, LogVerbosities, ExternalCertificates and CleaningAgents are linked
            // by ID to RepositoryServiceSettings, which is linked by ID to RepositoryServices.
            DropForeignKey("dbo.RepositoryServiceSettingsSynchronizations", "ID", "dbo.RepositoryServiceSettings");
            DropForeignKey("dbo.RepositoryServiceSettings", "ID", "dbo.RepositoryServices");
            DropForeignKey("dbo.RepositoryServiceSettingsLogVerbosities", "ID", "dbo.RepositoryServiceSettings");
            DropForeignKey("dbo.RepositoryServiceSettingsExternalCertificates", "ID", "dbo.RepositoryServiceSettings");
            DropForeignKey("dbo.RepositoryServiceSettingsCleaningAgents", "ID", "dbo.RepositoryServiceSettings");
            DropForeignKey("dbo.RepositoryServices", "ServerNodeConfiguration_ID", "dbo.ServerNodeConfigurations");
            DropForeignKey("dbo.CustomPropertyValues", "RepositoryService_ID", "dbo.RepositoryServices");
            DropForeignKey("dbo.ProxyServiceTags", "Tag_ID", "dbo.Tags");
            DropForeignKey("dbo.ProxyServiceTags", "ProxyService_ID", "dbo.ProxyServices");
            DropForeignKey("dbo.ProxyServiceSettingsVirtualProxyConfigurations", "ProxyServiceSettings_ID", "dbo.ProxyServiceSettings");
            // QPSVirtualProxy_LoadBalancingServerNodes joins virtual proxy configurations to
            // server nodes. Its column is ProxyServiceSettingsVirtualProxyConfigurations_ID, with
            // the plural table-style name, and must be written exactly that way for the derived
            // constraint and index names to match.
            DropForeignKey("dbo.QPSVirtualProxy_LoadBalancingServerNodes", "ServerNodeConfiguration_ID", "dbo.ServerNodeConfigurations");
            DropForeignKey("dbo.QPSVirtualProxy_LoadBalancingServerNodes", "ProxyServiceSettingsVirtualProxyConfigurations_ID", "dbo.ProxyServiceSettingsVirtualProxyConfigurations");
            DropForeignKey("dbo.ProxyServiceSettings", "ID", "dbo.ProxyServices");
            DropForeignKey("dbo.ProxyServiceSettingsLogVerbosities", "ID", "dbo.ProxyServiceSettings");
            DropForeignKey("dbo.ProxyServices", "ServerNodeConfiguration_ID", "dbo.ServerNodeConfigurations");
            DropForeignKey("dbo.CustomPropertyValues", "ProxyService_ID", "dbo.ProxyServices");
            DropForeignKey("dbo.EngineServices", "ServerNodeConfiguration_ID", "dbo.ServerNodeConfigurations");
            DropForeignKey("dbo.CustomPropertyValues", "ServerNodeConfiguration_ID", "dbo.ServerNodeConfigurations");
            DropForeignKey("dbo.AppAvailabilities", "ServerNodeConfiguration_ID", "dbo.ServerNodeConfigurations");
            DropForeignKey("dbo.CustomPropertyValues", "EngineService_ID", "dbo.EngineServices");
            // The four Tag* join tables (TagDataConnections, TagContentLibraries, TagApps,
            // TagAppObjects) put Tag first in the table name, while the *Tags tables put it last.
            // Each name is used exactly as the schema has it.
            DropForeignKey("dbo.TagDataConnections", "DataConnection_ID", "dbo.DataConnections");
            DropForeignKey("dbo.TagDataConnections", "Tag_ID", "dbo.Tags");
            DropForeignKey("dbo.TagContentLibraries", "ContentLibrary_ID", "dbo.ContentLibraries");
            DropForeignKey("dbo.TagContentLibraries", "Tag_ID", "dbo.Tags");
            DropForeignKey("dbo.TagApps", "App_ID", "dbo.Apps");
            DropForeignKey("dbo.TagApps", "Tag_ID", "dbo.Tags");
            DropForeignKey("dbo.TagAppObjects", "AppObject_ID", "dbo.AppObjects");
            DropForeignKey("dbo.TagAppObjects", "Tag_ID", "dbo.Tags");
            DropForeignKey("dbo.DataConnections", "Owner_ID", "dbo.Users");
            DropForeignKey("dbo.CustomPropertyValues", "DataConnection_ID", "dbo.DataConnections");
            DropForeignKey("dbo.CustomPropertyValues", "ContentLibrary_ID", "dbo.ContentLibraries");
            DropForeignKey("dbo.CustomPropertyValues", "App_ID", "dbo.Apps");
            // The last constraints belong to the app tables. AppObjects and AppDataSegments
            // reference Apps, Users and FileReferences. AppAvailabilities references Apps,
            // AppDataSegments and ServerNodeConfigurations.
            DropForeignKey("dbo.UserAttributes", "User_ID", "dbo.Users");
            DropForeignKey("dbo.Apps", "Owner_ID", "dbo.Users");
            DropForeignKey("dbo.AppObjects", "Owner_ID", "dbo.Users");
            DropForeignKey("dbo.AppDataSegments", "Owner_ID", "dbo.Users");
            DropForeignKey("dbo.AppObjects", "File_ID", "dbo.FileReferences");
            DropForeignKey("dbo.AppObjects", "App_ID", "dbo.Apps");
            DropForeignKey("dbo.AppDataSegments", "File_ID", "dbo.FileReferences");
            DropForeignKey("dbo.AppAvailabilities", "AppDataSegment_ID", "dbo.AppDataSegments");
            DropForeignKey("dbo.AppDataSegments", "App_ID", "dbo.Apps");
            DropForeignKey("dbo.AppAvailabilities", "App_ID", "dbo.Apps");
            // DropIndex with a column array and no name makes Entity Framework use the name IX_
            // followed by the column names joined with underscores, for example IX_User_ID on
            // dbo.UserRecentAppUsers. SQL Server only requires index names to be unique per table,
            // so names such as IX_Tag_ID repeat across the join tables.
            DropIndex("dbo.UserRecentAppUsers", new[] { "User_ID" });
            DropIndex("dbo.UserRecentAppUsers", new[] { "UserRecentApp_ID" });
            DropIndex("dbo.UserFollowingAppUsers", new[] { "User_ID" });
            DropIndex("dbo.UserFollowingAppUsers", new[] { "UserFollowingApp_ID" });
            DropIndex("dbo.TagUsers", new[] { "User_ID" });
            DropIndex("dbo.TagUsers", new[] { "Tag_ID" });
            DropIndex("dbo.SystemRuleTags", new[] { "Tag_ID" });
            DropIndex("dbo.SystemRuleTags", new[] { "SystemRule_ID" });
            DropIndex("dbo.StreamTags", new[] { "Tag_ID" });
            DropIndex("dbo.StreamTags", new[] { "Stream_ID" });
            DropIndex("dbo.ExternalProgramTaskTags", new[] { "Tag_ID" });
            DropIndex("dbo.ExternalProgramTaskTags", new[] { "ExternalProgramTask_ID" });
            DropIndex("dbo.ReloadTaskTags", new[] { "Tag_ID" });
            DropIndex("dbo.ReloadTaskTags", new[] { "ReloadTask_ID" });
            DropIndex("dbo.UserDirectoryTags", new[] { "Tag_ID" });
            DropIndex("dbo.UserDirectoryTags", new[] { "UserDirectory_ID" });
            DropIndex("dbo.UserSyncTaskTags", new[] { "Tag_ID" });
            DropIndex("dbo.UserSyncTaskTags", new[] { "UserSyncTask_ID" });
            DropIndex("dbo.ExtensionTags", new[] { "Tag_ID" });
            DropIndex("dbo.ExtensionTags", new[] { "Extension_ID" });
            DropIndex("dbo.StaticContentReferenceFileReferences", new[] { "FileReference_ID" });
            DropIndex("dbo.StaticContentReferenceFileReferences", new[] { "StaticContentReference_ID" });
            DropIndex("dbo.StaticContentReferenceExtensions", new[] { "Extension_ID" });
            DropIndex("dbo.StaticContentReferenceExtensions", new[] { "StaticContentReference_ID" });
            DropIndex("dbo.StaticContentReferenceContentLibraries", new[] { "ContentLibrary_ID" });
            DropIndex("dbo.StaticContentReferenceContentLibraries", new[] { "StaticContentReference_ID" });
            DropIndex("dbo.EngineServiceTags", new[] { "Tag_ID" });
            DropIndex("dbo.EngineServiceTags", new[] { "EngineService_ID" });
            DropIndex("dbo.ServerNodeConfigurationTags", new[] { "Tag_ID" });
            DropIndex("dbo.ServerNodeConfigurationTags", new[] { "ServerNodeConfiguration_ID" });
            DropIndex("dbo.SchedulerServiceTags", new[] { "Tag_ID" });
            DropIndex("dbo.SchedulerServiceTags", new[] { "SchedulerService_ID" });
            DropIndex("dbo.RepositoryServiceTags", new[] { "Tag_ID" });
            DropIndex("dbo.RepositoryServiceTags", new[] { "RepositoryService_ID" });
            DropIndex("dbo.ProxyServiceTags", new[] { "Tag_ID" });
            DropIndex("dbo.ProxyServiceTags", new[] { "ProxyService_ID" });
            DropIndex("dbo.QPSVirtualProxy_LoadBalancingServerNodes", new[] { "ServerNodeConfiguration_ID" });
            DropIndex("dbo.QPSVirtualProxy_LoadBalancingServerNodes", new[] { "ProxyServiceSettingsVirtualProxyConfigurations_ID" });
            DropIndex("dbo.TagDataConnections", new[] { "DataConnection_ID" });
            DropIndex("dbo.TagDataConnections", new[] { "Tag_ID" });
            DropIndex("dbo.TagContentLibraries", new[] { "ContentLibrary_ID" });
            DropIndex("dbo.TagContentLibraries", new[] { "Tag_ID" });
            DropIndex("dbo.TagApps", new[] { "App_ID" });
            DropIndex("dbo.TagApps", new[] { "Tag_ID" });
            DropIndex("dbo.TagAppObjects", new[] { "AppObject_ID" });
            DropIndex("dbo.TagAppObjects", new[] { "Tag_ID" });
            // Most tables carry an index on a column named Deleted. Each one is called IX_Deleted
            // and is dropped with its own call per table.
            DropIndex("dbo.UserDirectoryTemplates", new[] { "Deleted" });
            DropIndex("dbo.UserDirectorySettingsTemplates", new[] { "UserDirectoryTemplate_ID" });
            DropIndex("dbo.UserDirectorySettingsTemplates", new[] { "Deleted" });
            DropIndex("dbo.TableDefinitions", new[] { "Deleted" });
            DropIndex("dbo.TableDefinitionListColumns", new[] { "TableDefinitionColumn_ID" });
            DropIndex("dbo.TableDefinitionListColumns", new[] { "Deleted" });
            DropIndex("dbo.TableDefinitionColumns", new[] { "TableDefinition_ID" });
            DropIndex("dbo.TableDefinitionColumns", new[] { "Deleted" });
            DropIndex("dbo.SystemInfoes", new[] { "Deleted" });
            DropIndex("dbo.Selections", new[] { "Deleted" });
            DropIndex("dbo.SelectionItems", new[] { "Selection_ID" });
            DropIndex("dbo.SelectionItems", new[] { "Deleted" });
            DropIndex("dbo.SchedulerServiceSettingsLogVerbosityTemplates", new[] { "Deleted" });
            // The ID-linked tables also carry an index named IX_ID on their ID column. It is
            // dropped alongside the table's IX_Deleted index.
            DropIndex("dbo.SchedulerServiceSettingsLogVerbosityTemplates", new[] { "ID" });
            DropIndex("dbo.SchedulerServiceSettingsTemplates", new[] { "Deleted" });
            DropIndex("dbo.SchedulerServiceSettingsTemplates", new[] { "ID" });
            DropIndex("dbo.SchedulerServiceTemplates", new[] { "Deleted" });
            DropIndex("dbo.RepositoryServiceSettingsSynchronizationTemplates", new[] { "Deleted" });
            DropIndex("dbo.RepositoryServiceSettingsSynchronizationTemplates", new[] { "ID" });
            DropIndex("dbo.RepositoryServiceSettingsLogVerbosityTemplates", new[] { "Deleted" });
            DropIndex("dbo.RepositoryServiceSettingsLogVerbosityTemplates", new[] { "ID" });
            DropIndex("dbo.RepositoryServiceSettingsExternalCertificateTemplates", new[] { "Deleted" });
            DropIndex("dbo.RepositoryServiceSettingsExternalCertificateTemplates", new[] { "ID" });
            DropIndex("dbo.RepositoryServiceSettingsCleaningAgentTemplates", new[] { "Deleted" });
            DropIndex("dbo.RepositoryServiceSettingsCleaningAgentTemplates", new[] { "ID" });
            DropIndex("dbo.RepositoryServiceSettingsTemplates", new[] { "Deleted" });
            DropIndex("dbo.RepositoryServiceSettingsTemplates", new[] { "ID" });
            DropIndex("dbo.RepositoryServiceTemplates", new[] { "Deleted" });
            DropIndex("dbo.RemovedSystemRules", new[] { "Deleted" });
            DropIndex("dbo.ProxyServiceTemplates", new[] { "Deleted" });
            DropIndex("dbo.ProxyServiceSettingsLogVerbosityTemplates", new[] { "Deleted" });
            DropIndex("dbo.ProxyServiceSettingsLogVerbosityTemplates", new[] { "ID" });
            DropIndex("dbo.ProxyServiceSettingsTemplates", new[] { "Deleted" });
            DropIndex("dbo.ProxyServiceSettingsTemplates", new[] { "ID" });
            DropIndex("dbo.ProxyServiceSettingsVirtualProxyConfigurationsTemplates", new[] { "ProxyServiceSettingsTemplate_ID" });
            DropIndex("dbo.ProxyServiceSettingsVirtualProxyConfigurationsTemplates", new[] { "Deleted" });
            DropIndex("dbo.MimeTypes", new[] { "Deleted" });
            DropIndex("dbo.LocalConfigs", new[] { "Deleted" });
            DropIndex("dbo.LicenseUserAccessGroups", new[] { "Deleted" });
            DropIndex("dbo.Licenses", new[] { "Deleted" });
            DropIndex("dbo.ExternalChangeInfoes", new[] { "Deleted" });
            DropIndex("dbo.EngineServiceSettingsTemplates", new[] { "Deleted" });
            DropIndex("dbo.EngineServiceSettingsTemplates", new[] { "ID" });
            DropIndex("dbo.EngineServiceTemplates", new[] { "Deleted" });
            DropIndex("dbo.BinarySyncRuleEvaluations", new[] { "Deleted" });
            DropIndex("dbo.BinaryDownloads", new[] { "Deleted" });
            DropIndex("dbo.BinaryDownloadProperties", new[] { "BinaryDownload_ID" });
            DropIndex("dbo.BinaryDownloadProperties", new[] { "Deleted" });
            DropIndex("dbo.BinaryDeletes", new[] { "Deleted" });
            DropIndex("dbo.BinaryDeleteProperties", new[] { "BinaryDelete_ID" });
            DropIndex("dbo.BinaryDeleteProperties", new[] { "Deleted" });
            DropIndex("dbo.TempContents", new[] { "Owner_ID" });
            DropIndex("dbo.TempContents", new[] { "Deleted" });
            DropIndex("dbo.UserRecentApps", new[] { "RecentApp_ID" });
            DropIndex("dbo.UserRecentApps", new[] { "Deleted" });
            DropIndex("dbo.LicenseUserAccessUsages", new[] { "UserAccessType_ID" });
            DropIndex("dbo.LicenseUserAccessUsages", new[] { "Deleted" });
            DropIndex("dbo.LicenseUserAccessTypes", new[] { "User_ID" });
            DropIndex("dbo.LicenseUserAccessTypes", new[] { "Deleted" });
            DropIndex("dbo.LicenseLoginAccessUsageSessions", new[] { "LicenseLoginAccessUsage_ID" });
            DropIndex("dbo.LicenseLoginAccessUsageSessions", new[] { "Deleted" });
            DropIndex("dbo.LicenseLoginAccessTypes", new[] { "Deleted" });
            DropIndex("dbo.LicenseLoginAccessUsages", new[] { "User_ID" });
            DropIndex("dbo.LicenseLoginAccessUsages", new[] { "LoginAccessType_ID" });
            DropIndex("dbo.LicenseLoginAccessUsages", new[] { "Deleted" });
            DropIndex("dbo.UserFollowingApps", new[] { "FollowingApp_ID" });
            DropIndex("dbo.UserFollowingApps", new[] { "Deleted" });
            DropIndex("dbo.CustomPropertyDefinitions", new[] { "Deleted" });
            DropIndex("dbo.SystemRules", new[] { "Deleted" });
            DropIndex("dbo.Streams", new[] { "Owner_ID" });
            DropIndex("dbo.Streams", new[] { "Deleted" });
            DropIndex("dbo.CompositeEventRuleOperationals", new[] { "Deleted" });
            DropIndex("dbo.CompositeEventTimeConstraints", new[] { "Deleted" });
            DropIndex("dbo.CompositeEventTimeConstraints", new[] { "ID" });
            DropIndex("dbo.UserDirectorySettings", new[] { "UserDirectory_ID" });
            DropIndex("dbo.UserDirectorySettings", new[] { "Deleted" });
            DropIndex("dbo.UserDirectories", new[] { "Deleted" });
            DropIndex("dbo.SchemaEventOperationals", new[] { "Deleted" });
            DropIndex("dbo.SchemaEvents", new[] { "UserSyncTask_ID" });
            DropIndex("dbo.SchemaEvents", new[] { "ReloadTask_ID" });
            DropIndex("dbo.SchemaEvents", new[] { "Operational_ID" });
            DropIndex("dbo.SchemaEvents", new[] { "ExternalProgramTask_ID" });
            DropIndex("dbo.SchemaEvents", new[] { "Deleted" });
            DropIndex("dbo.UserSyncTasks", new[] { "UserDirectory_ID" });
            DropIndex("dbo.UserSyncTasks", new[] { "Operational_ID" });
            DropIndex("dbo.UserSyncTasks", new[] { "Deleted" });
            DropIndex("dbo.UserSyncTaskOperationals", new[] { "LastExecutionResult_ID" });
            DropIndex("dbo.UserSyncTaskOperationals", new[] { "Deleted" });
            DropIndex("dbo.ExternalProgramTaskOperationals", new[] { "LastExecutionResult_ID" });
            DropIndex("dbo.ExternalProgramTaskOperationals", new[] { "Deleted" });
            DropIndex("dbo.ExecutionResultComplications", new[] { "ExecutionResult_ID" });
            DropIndex("dbo.ExecutionResultComplications", new[] { "Deleted" });
            DropIndex("dbo.ExecutionResults", new[] { "Deleted" });
            DropIndex("dbo.ReloadTaskOperationals", new[] { "LastExecutionResult_ID" });
            DropIndex("dbo.ReloadTaskOperationals", new[] { "Deleted" });
            DropIndex("dbo.ReloadTasks", new[] { "Operational_ID" });
            DropIndex("dbo.ReloadTasks", new[] { "App_ID" });
            DropIndex("dbo.ReloadTasks", new[] { "Deleted" });
            DropIndex("dbo.CompositeEventOperationals", new[] { "Deleted" });
            DropIndex("dbo.CompositeEvents", new[] { "UserSyncTask_ID" });
            DropIndex("dbo.CompositeEvents", new[] { "ReloadTask_ID" });
            DropIndex("dbo.CompositeEvents", new[] { "Operational_ID" });
            DropIndex("dbo.CompositeEvents", new[] { "ExternalProgramTask_ID" });
            DropIndex("dbo.CompositeEvents", new[] { "Deleted" });
            DropIndex("dbo.CompositeEventRules", new[] { "Operational_ID" });
            DropIndex("dbo.CompositeEventRules", new[] { "ExternalProgramTask_ID" });
            DropIndex("dbo.CompositeEventRules", new[] { "UserSyncTask_ID" });
            DropIndex("dbo.CompositeEventRules", new[] { "ReloadTask_ID" });
            DropIndex("dbo.CompositeEventRules", new[] { "CompositeEvent_ID" });
            DropIndex("dbo.CompositeEventRules", new[] { "Deleted" });
            // The index on the foreign key column is named from the column exactly as it stands,
            // giving IX_GarvovexUser_ID.
            DropIndex("dbo.ExternalProgramTasks", new[] { "GarvovexUser_ID" });
            DropIndex("dbo.ExternalProgramTasks", new[] { "Operational_ID" });
            DropIndex("dbo.ExternalProgramTasks", new[] { "Deleted" });
            DropIndex("dbo.StaticContentReferences", new[] { "Deleted" });
            DropIndex("dbo.Extensions", new[] { "Owner_ID" });
            DropIndex("dbo.Extensions", new[] { "Deleted" });
            DropIndex("dbo.EngineServiceSettings", new[] { "Deleted" });
            DropIndex("dbo.EngineServiceSettings", new[] { "ID" });
            DropIndex("dbo.SyncSessions", new[] { "ServerNodeConfiguration_ID" });
            DropIndex("dbo.SyncSessions", new[] { "Deleted" });
            DropIndex("dbo.ServiceStatus", new[] { "ServerNodeConfiguration_ID" });
            DropIndex("dbo.ServiceStatus", new[] { "Deleted" });
            DropIndex("dbo.SchedulerServiceSettingsLogVerbosities", new[] { "Deleted" });
            DropIndex("dbo.SchedulerServiceSettingsLogVerbosities", new[] { "ID" });
            DropIndex("dbo.SchedulerServiceSettings", new[] { "Deleted" });
            DropIndex("dbo.SchedulerServiceSettings", new[] { "ID" });
            DropIndex("dbo.SchedulerServices", new[] { "ServerNodeConfiguration_ID" });
            DropIndex("dbo.SchedulerServices", new[] { "Deleted" });
            DropIndex("dbo.RepositoryServiceSettingsSynchronizations", new[] { "Deleted" });
            DropIndex("dbo.RepositoryServiceSettingsSynchronizations", new[] { "ID" });
            DropIndex("dbo.RepositoryServiceSettingsLogVerbosities", new[] { "Deleted" });
            DropIndex("dbo.RepositoryServiceSettingsLogVerbosities", new[] { "ID" });
            DropIndex("dbo.RepositoryServiceSettingsExternalCertificates", new[] { "Deleted" });
            DropIndex("dbo.RepositoryServiceSettingsExternalCertificates", new[] { "ID" });
            DropIndex("dbo.RepositoryServiceSettingsCleaningAgents", new[] { "Deleted" });
            DropIndex("dbo.RepositoryServiceSettingsCleaningAgents", new[] { "ID" });
            DropIndex("dbo.RepositoryServiceSettings", new[] { "Deleted" });
            DropIndex("dbo.RepositoryServiceSettings", new[] { "ID" });
            DropIndex("dbo.RepositoryServices", new[] { "ServerNodeConfiguration_ID" });
            DropIndex("dbo.RepositoryServices", new[] { "Deleted" });
            DropIndex("dbo.ProxyServiceSettingsVirtualProxyConfigurations", new[] { "ProxyServiceSettings_ID" });
            DropIndex("dbo.ProxyServiceSettingsVirtualProxyConfigurations", new[] { "Deleted" });
            DropIndex("dbo.ProxyServiceSettingsLogVerbosities", new[] { "Deleted" });
            DropIndex("dbo.ProxyServiceSettingsLogVerbosities", new[] { "ID" });
            DropIndex("dbo.ProxyServiceSettings", new[] { "Deleted" });
            DropIndex("dbo.ProxyServiceSettings", new[] { "ID" });
            DropIndex("dbo.ProxyServices", new[] { "ServerNodeConfiguration_ID" });
            DropIndex("dbo.ProxyServices", new[] { "Deleted" });
            DropIndex("dbo.ServerNodeConfigurations", new[] { "Deleted" });
            DropIndex("dbo.EngineServices", new[] { "ServerNodeConfiguration_ID" });
            DropIndex("dbo.EngineServices", new[] { "Deleted" });
            DropIndex("dbo.Tags", new[] { "Deleted" });
            DropIndex("dbo.DataConnections", new[] { "Owner_ID" });
            DropIndex("dbo.DataConnections", new[] { "Deleted" });
            // IX_Name on DataConnections and on ContentLibraries sits on a plain column rather
            // than on a reference column. It is dropped with the same name rule.
            DropIndex("dbo.DataConnections", new[] { "Name" });
            DropIndex("dbo.CustomPropertyValues", new[] { "User_ID" });
            DropIndex("dbo.CustomPropertyValues", new[] { "Definition_ID" });
            DropIndex("dbo.CustomPropertyValues", new[] { "Stream_ID" });
            DropIndex("dbo.CustomPropertyValues", new[] { "ExternalProgramTask_ID" });
            DropIndex("dbo.CustomPropertyValues", new[] { "ReloadTask_ID" });
            DropIndex("dbo.CustomPropertyValues", new[] { "Extension_ID" });
            DropIndex("dbo.CustomPropertyValues", new[] { "SchedulerService_ID" });
            DropIndex("dbo.CustomPropertyValues", new[] { "RepositoryService_ID" });
            DropIndex("dbo.CustomPropertyValues", new[] { "ProxyService_ID" });
            DropIndex("dbo.CustomPropertyValues", new[] { "ServerNodeConfiguration_ID" });
            DropIndex("dbo.CustomPropertyValues", new[] { "EngineService_ID" });
            DropIndex("dbo.CustomPropertyValues", new[] { "DataConnection_ID" });
            DropIndex("dbo.CustomPropertyValues", new[] { "ContentLibrary_ID" });
            DropIndex("dbo.CustomPropertyValues", new[] { "App_ID" });
            DropIndex("dbo.CustomPropertyValues", new[] { "Deleted" });
            DropIndex("dbo.ContentLibraries", new[] { "Owner_ID" });
            DropIndex("dbo.ContentLibraries", new[] { "Deleted" });
            DropIndex("dbo.ContentLibraries", new[] { "Name" });
            DropIndex("dbo.UserAttributes", new[] { "User_ID" });
            DropIndex("dbo.UserAttributes", new[] { "Deleted" });
            DropIndex("dbo.Users", new[] { "Deleted" });
            // Users has indexes on UserDirectory and UserId. Neither column is a reference column
            // in this file; both indexes are dropped by the IX_<column> names they were given.
            DropIndex("dbo.Users", new[] { "UserDirectory" });
            DropIndex("dbo.Users", new[] { "UserId" });
            DropIndex("dbo.AppObjects", new[] { "Owner_ID" });
            DropIndex("dbo.AppObjects", new[] { "File_ID" });
            DropIndex("dbo.AppObjects", new[] { "App_ID" });
            DropIndex("dbo.AppObjects", new[] { "Deleted" });
            DropIndex("dbo.FileReferences", new[] { "Deleted" });
            DropIndex("dbo.AppDataSegments", new[] { "Owner_ID" });
            DropIndex("dbo.AppDataSegments", new[] { "File_ID" });
            DropIndex("dbo.AppDataSegments", new[] { "App_ID" });
            DropIndex("dbo.AppDataSegments", new[] { "Deleted" });
            DropIndex("dbo.Apps", new[] { "Stream_ID" });
            DropIndex("dbo.Apps", new[] { "Owner_ID" });
            DropIndex("dbo.Apps", new[] { "Deleted" });
            DropIndex("dbo.AppAvailabilities", new[] { "ServerNodeConfiguration_ID" });
            DropIndex("dbo.AppAvailabilities", new[] { "AppDataSegment_ID" });
            DropIndex("dbo.AppAvailabilities", new[] { "App_ID" });
            DropIndex("dbo.AppAvailabilities", new[] { "Deleted" });
            // The table pass starts with the join tables. With the constraints from the first pass
            // gone, none of the references listed there can block a DROP TABLE, so the remaining
            // order simply follows this listing.
            DropTable("dbo.UserRecentAppUsers");
            DropTable("dbo.UserFollowingAppUsers");
            DropTable("dbo.TagUsers");
            DropTable("dbo.SystemRuleTags");
            DropTable("dbo.StreamTags");
            DropTable("dbo.ExternalProgramTaskTags");
            DropTable("dbo.ReloadTaskTags");
            DropTable("dbo.UserDirectoryTags");
            DropTable("dbo.UserSyncTaskTags");
            DropTable("dbo.ExtensionTags");
            DropTable("dbo.StaticContentReferenceFileReferences");
            DropTable("dbo.StaticContentReferenceExtensions");
            DropTable("dbo.StaticContentReferenceContentLibraries");
            DropTable("dbo.EngineServiceTags");
            DropTable("dbo.ServerNodeConfigurationTags");
            DropTable("dbo.SchedulerServiceTags");
            DropTable("dbo.RepositoryServiceTags");
            DropTable("dbo.ProxyServiceTags");
            DropTable("dbo.QPSVirtualProxy_LoadBalancingServerNodes");
            DropTable("dbo.TagDataConnections");
            DropTable("dbo.TagContentLibraries");
            DropTable("dbo.TagApps");
            DropTable("dbo.TagAppObjects");
            // The template, selection, system info, license, MIME type and binary transfer tables
            // are removed next. Their references to one another were all among the constraints
            // dropped in the first pass.
            DropTable("dbo.UserDirectoryTemplates");
            DropTable("dbo.UserDirectorySettingsTemplates");
            DropTable("dbo.TableDefinitions");
            DropTable("dbo.TableDefinitionListColumns");
            DropTable("dbo.TableDefinitionColumns");
            DropTable("dbo.SystemInfoes");
            DropTable("dbo.Selections");
            DropTable("dbo.SelectionItems");
            DropTable("dbo.SchedulerServiceSettingsLogVerbosityTemplates");
            DropTable("dbo.SchedulerServiceSettingsTemplates");
            DropTable("dbo.SchedulerServiceTemplates");
            DropTable("dbo.RepositoryServiceSettingsSynchronizationTemplates");
            DropTable("dbo.RepositoryServiceSettingsLogVerbosityTemplates");
            DropTable("dbo.RepositoryServiceSettingsExternalCertificateTemplates");
            DropTable("dbo.RepositoryServiceSettingsCleaningAgentTemplates");
            DropTable("dbo.RepositoryServiceSettingsTemplates");
            DropTable("dbo.RepositoryServiceTemplates");
            DropTable("dbo.RemovedSystemRules");
            DropTable("dbo.ProxyServiceTemplates");
            DropTable("dbo.ProxyServiceSettingsLogVerbosityTemplates");
            DropTable("dbo.ProxyServiceSettingsTemplates");
            DropTable("dbo.ProxyServiceSettingsVirtualProxyConfigurationsTemplates");
            DropTable("dbo.MimeTypes");
            DropTable("dbo.LocalConfigs");
            DropTable("dbo.LicenseUserAccessGroups");
            DropTable("dbo.Licenses");
            DropTable("dbo.ExternalChangeInfoes");
            DropTable("dbo.EngineServiceSettingsTemplates");
            DropTable("dbo.EngineServiceTemplates");
            DropTable("dbo.BinarySyncRuleEvaluations");
            DropTable("dbo.BinaryDownloads");
            DropTable("dbo.BinaryDownloadProperties");
            DropTable("dbo.BinaryDeletes");
            DropTable("dbo.BinaryDeleteProperties");
            DropTable("dbo.TempContents");
            DropTable("dbo.UserRecentApps");
            DropTable("dbo.LicenseUserAccessUsages");
            DropTable("dbo.LicenseUserAccessTypes");
            DropTable("dbo.LicenseLoginAccessUsageSessions");
            DropTable("dbo.LicenseLoginAccessTypes");
            DropTable("dbo.LicenseLoginAccessUsages");
            DropTable("dbo.UserFollowingApps");
            DropTable("dbo.CustomPropertyDefinitions");
            DropTable("dbo.SystemRules");
            // Streams is dropped before Apps. This only works because Apps.Stream_ID was removed
            // in the first pass; without that drop the server would refuse it.
            DropTable("dbo.Streams");
            DropTable("dbo.CompositeEventRuleOperationals");
            DropTable("dbo.CompositeEventTimeConstraints");
            DropTable("dbo.UserDirectorySettings");
            DropTable("dbo.UserDirectories");
            DropTable("dbo.SchemaEventOperationals");
            DropTable("dbo.SchemaEvents");
            DropTable("dbo.UserSyncTasks");
            DropTable("dbo.UserSyncTaskOperationals");
            DropTable("dbo.ExternalProgramTaskOperationals");
            DropTable("dbo.ExecutionResultComplications");
            // ExecutionResults goes only after the three operational tables and
            // ExecutionResultComplications, whose references to it were already removed earlier in
            // Down.
            DropTable("dbo.ExecutionResults");
            DropTable("dbo.ReloadTaskOperationals");
            DropTable("dbo.ReloadTasks");
            DropTable("dbo.CompositeEventOperationals");
            DropTable("dbo.CompositeEvents");
            DropTable("dbo.CompositeEventRules");
            DropTable("dbo.ExternalProgramTasks");
            DropTable("dbo.StaticContentReferences");
            DropTable("dbo.Extensions");
            DropTable("dbo.EngineServiceSettings");
            DropTable("dbo.SyncSessions");
            DropTable("dbo.ServiceStatus");
            DropTable("dbo.SchedulerServiceSettingsLogVerbosities");
            DropTable("dbo.SchedulerServiceSettings");
            DropTable("dbo.SchedulerServices");
            DropTable("dbo.RepositoryServiceSettingsSynchronizations");
            DropTable("dbo.RepositoryServiceSettingsLogVerbosities");
            DropTable("dbo.RepositoryServiceSettingsExternalCertificates");
            DropTable("dbo.RepositoryServiceSettingsCleaningAgents");
            DropTable("dbo.RepositoryServiceSettings");
            DropTable("dbo.RepositoryServices");
            DropTable("dbo.ProxyServiceSettingsVirtualProxyConfigurations");
            DropTable("dbo.ProxyServiceSettingsLogVerbosities");
            DropTable("dbo.ProxyServiceSettings");
            DropTable("dbo.ProxyServices");
            // ServerNodeConfigurations follows the tables that pointed at it, such as the service
            // tables, SyncSessions and ServiceStatus. AppAvailabilities still references it by
            // name, but that constraint was already dropped, so the drop goes through.
            DropTable("dbo.ServerNodeConfigurations");
            DropTable("dbo.EngineServices");
            DropTable("dbo.Tags");
            DropTable("dbo.DataConnections");
            DropTable("dbo.CustomPropertyValues");
            DropTable("dbo.ContentLibraries");
            DropTable("dbo.UserAttributes");
            // Users is removed after Tags, DataConnections, CustomPropertyValues, ContentLibraries
            // and UserAttributes. The app tables after it no longer hold constraints to Users.
            DropTable("dbo.Users");
            DropTable("dbo.AppObjects");
            DropTable("dbo.FileReferences");
            DropTable("dbo.AppDataSegments");
            DropTable("dbo.Apps");
            // AppAvailabilities is the last table dropped. Once this statement runs, every table
            // named in Down has been removed, along with all of its data.
            DropTable("dbo.AppAvailabilities");
        }
    }
}
