/*
 * Splits virtual proxy configurations out of the per-settings table into a standalone
 * VirtualProxyConfigs table that many proxy service settings, server nodes and tags can share
 * through join tables. Up first registers three row copies on one data migrator. It then runs the
 * pre-migration phase while the old tables and columns still exist, drops the old schema and
 * builds the new one. The post-migration phase runs last, so its SQL can only target tables that
 * exist by then. Each config keeps its Guid ID, so every link copied from the old tables still
 * points at the same row.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class ProxyServiceSettings_VirtualProxyConfig_Split : DbMigration
    {
        /// <summary>
        /// The order of steps matters: the Migrate registrations and RunPreMigration come before
        /// any Drop call, because the selectors read the source tables and the
        /// ProxyServiceSettings.WebsocketCrossOriginWhiteListString column that are dropped further
        /// down. RunPostMigration comes after every CreateTable and AddForeignKey call.
        /// </summary>
        public override void Up()
        {
            // One migrator instance is shared by the three Migrate calls and by both Run calls
            // below, so the registrations and the two phases must all use this same object.
            var dataMigrator = global::Repository.Core.Migrations.Data.DbDataMigratorFactory.Create<global::Repository.Core.Migrations.ProxyServiceSettings_VirtualProxyConfig_Split>(
                global::Repository.Core.Migrations.Data.StandardColumnVersion.v20140826_InitialSchema);
            
            // Migrate a data from ProxyServiceSettingsVirtualProxyConfigurations table
            dataMigrator.Migrate("ProxyServiceSettingsVirtualProxyConfigurations", "VirtualProxyConfigs", new global::Repository.Core.Migrations.Data.IDataMigration [] {
                        new global::Repository.Core.Migrations.Data.DataMigration<System.Guid>("ID", x => x),
                        new global::Repository.Core.Migrations.Data.DataMigration<string>("Prefix", x => x),
                        new global::Repository.Core.Migrations.Data.DataMigration<string>("Description", new global::Repository.Core.Migrations.Data.DataProvider<string, bool, string>(
                        new global::Repository.Core.Migrations.Data.DataSelector<string>("Prefix"),
                        new global::Repository.Core.Migrations.Data.DataSelector<bool>("DefaultVirtualProxy"),
                        (prefix, dvp) => ("<" + prefix + ">" + (dvp ? "(Default)" : string.Empty)).Trim())),
                        new global::Repository.Core.Migrations.Data.DataMigration<string>("AuthenticationModuleRedirectUri", x => x),
                        new global::Repository.Core.Migrations.Data.DataMigration<string>("SessionModuleBaseUri", x => x),
                        new global::Repository.Core.Migrations.Data.DataMigration<string>("LoadBalancingModuleBaseUri", x => x),
                        new global::Repository.Core.Migrations.Data.DataMigration<int>("HeaderAuthenticationMode", x => x),
                        new global::Repository.Core.Migrations.Data.DataMigration<string>("HeaderAuthenticationHeaderName", x => x),
                        new global::Repository.Core.Migrations.Data.DataMigration<string>("HeaderAuthenticationStaticUserDirectory", x => x),
                        new global::Repository.Core.Migrations.Data.DataMigration<string>("HeaderAuthenticationDynamicUserDirectory", x => x),
                        new global::Repository.Core.Migrations.Data.DataMigration<int>("AnonymousAccessMode", x => x),
                        new global::Repository.Core.Migrations.Data.DataMigration<string>("WindowsAuthenticationEnabledDevicePattern", x => x),
                        new global::Repository.Core.Migrations.Data.DataMigration<string>("SessionCookieHeaderName", x => x),
                        new global::Repository.Core.Migrations.Data.DataMigration<string>("SessionCookieDomain", x => x),
                        new global::Repository.Core.Migrations.Data.DataMigration<string>("AdditionalResponseHeaders", x => x),
                        new global::Repository.Core.Migrations.Data.DataMigration<int>("SessionInactivityTimeout", x => x),
                        new global::Repository.Core.Migrations.Data.DataMigration<bool>("ExtendedSecurityEnvironment", x => x),
                        new global::Repository.Core.Migrations.Data.DataMigration<string>("WebsocketCrossOriginWhiteListString", new global::Repository.Core.Migrations.Data.DataProvider<string, string>(
                        new global::Repository.Core.Migrations.Data.DataSelector<string>("ProxyServiceSettings", "WebsocketCrossOriginWhiteListString",
                        new global::Repository.Core.Migrations.Data.SingleReference("ProxyServiceSettings_ID", global::Repository.Core.Migrations.Data.ReferringTable.Source)),x => x)),
                        new global::Repository.Core.Migrations.Data.DataMigration<bool>("DefaultVirtualProxy", x => x),
                        new global::Repository.Core.Migrations.Data.DataMigration<bool>("Deleted", x => x),
                        new global::Repository.Core.Migrations.Data.DataMigration<System.DateTime>("CreatedDate", x => x),
                        new global::Repository.Core.Migrations.Data.DataMigration<System.DateTime>("ModifiedDate", x => x),
                        new global::Repository.Core.Migrations.Data.DataMigration<System.DateTime>("SyncDate", x => x),
                        new global::Repository.Core.Migrations.Data.DataMigration<string>("ModifiedByUserName", x => x)});
            // Copies the old server node links into the new join table, renaming the first column
            // to VirtualProxyConfig_ID. Each value is passed through unchanged and IDs are
            // preserved in VirtualProxyConfigs, so each copied pair still matches an existing
            // config and node under the new composite primary key.
            dataMigrator.Migrate("QPSVirtualProxy_LoadBalancingServerNodes", "VirtualProxyConfigServerNodeConfigurations", true, new global::Repository.Core.Migrations.Data.IDataMigration [] {
                        new global::Repository.Core.Migrations.Data.DataMigration<System.Guid>("ProxyServiceSettingsVirtualProxyConfigurations_ID", "VirtualProxyConfig_ID", id => id),
                        new global::Repository.Core.Migrations.Data.DataMigration<System.Guid>("ServerNodeConfiguration_ID", "ServerNodeConfiguration_ID", id => id)});
            // Reads the old table a second time to turn its single ProxyServiceSettings_ID foreign
            // key into a many-to-many link. Each old row yields exactly one (ID,
            // ProxyServiceSettings_ID) pair, so a config that belonged to one settings row is
            // linked to that same row after the split.
            dataMigrator.Migrate("ProxyServiceSettingsVirtualProxyConfigurations", "VirtualProxyConfigProxyServiceSettings", true, new global::Repository.Core.Migrations.Data.IDataMigration [] {
                        new global::Repository.Core.Migrations.Data.DataMigration<System.Guid>("ID", "VirtualProxyConfig_ID", id => id),
                        new global::Repository.Core.Migrations.Data.DataMigration<System.Guid>("ProxyServiceSettings_ID", "ProxyServiceSettings_ID", id => id)});
            
            // ProxyServiceSettingsVirtualProxyConfigurations
            dataMigrator.RunPreMigration();
            // From here on the old per-settings table is gone, so any read of its rows has to
            // happen in the RunPreMigration call just above.
            DropForeignKey("dbo.ProxyServiceSettingsVirtualProxyConfigurations", "ProxyServiceSettings_ID", "dbo.ProxyServiceSettings");
            DropIndex("dbo.ProxyServiceSettingsVirtualProxyConfigurations", new[] {"ProxyServiceSettings_ID"});
            DropIndex("dbo.ProxyServiceSettingsVirtualProxyConfigurations", new[] {"Deleted"});
            // Dropping the table removes every old config row; the VirtualProxyConfigs copy
            // registered at the top of Up is the only place this data survives.
            DropTable("dbo.ProxyServiceSettingsVirtualProxyConfigurations");
            
            // ProxyServiceSettingsVirtualProxyConfigurationsTemplates
            DropForeignKey("dbo.ProxyServiceSettingsVirtualProxyConfigurationsTemplates", "ProxyServiceSettingsTemplate_ID", "dbo.ProxyServiceSettingsTemplates");
            // No Migrate call reads this templates table, so its rows are not carried into any of
            // the new tables.
            DropIndex("dbo.ProxyServiceSettingsVirtualProxyConfigurationsTemplates", new[] {"ProxyServiceSettingsTemplate_ID"});
            DropIndex("dbo.ProxyServiceSettingsVirtualProxyConfigurationsTemplates", new[] {"Deleted"});
            // Nothing replaces this templates table in Up; template-level virtual proxy data does
            // not appear in the new schema.
            DropTable("dbo.ProxyServiceSettingsVirtualProxyConfigurationsTemplates");
            
            // QPSVirtualProxy_LoadBalancingServerNodes
            DropIndex("dbo.QPSVirtualProxy_LoadBalancingServerNodes", new[] {"ServerNodeConfiguration_ID"});
            // Only the two indexes are dropped before the table; no DropForeignKey is issued for
            // this table.
            DropIndex("dbo.QPSVirtualProxy_LoadBalancingServerNodes", new[] {"ProxyServiceSettingsVirtualProxyConfigurations_ID"});
            // The rows of this link table were registered for copy into
            // VirtualProxyConfigServerNodeConfigurations before the pre-migration ran.
            DropTable("dbo.QPSVirtualProxy_LoadBalancingServerNodes");
            
            // WebsocketCrossOriginWhiteListString
            DropColumn("dbo.ProxyServiceSettings", "WebsocketCrossOriginWhiteListString");
            // Only the ProxyServiceSettings copy of this column is read by a DataSelector, so the
            // values stored on templates are lost when this column is dropped.
            DropColumn("dbo.ProxyServiceSettingsTemplates", "WebsocketCrossOriginWhiteListString");
            
            // VirtualProxyConfigs
            CreateTable(
                "dbo.VirtualProxyConfigs",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Prefix = c.String(maxLength: 100),
                        Description = c.String(maxLength: 500),
                        AuthenticationModuleRedirectUri = c.String(),
                        SessionModuleBaseUri = c.String(),
                        LoadBalancingModuleBaseUri = c.String(),
                        HeaderAuthenticationMode = c.Int(nullable: false),
                        HeaderAuthenticationHeaderName = c.String(),
                        HeaderAuthenticationStaticUserDirectory = c.String(maxLength: 256),
                        HeaderAuthenticationDynamicUserDirectory = c.String(maxLength: 256),
                        AnonymousAccessMode = c.Int(nullable: false),
                        WindowsAuthenticationEnabledDevicePattern = c.String(maxLength: 256),
                        SessionCookieHeaderName = c.String(),
                        SessionCookieDomain = c.String(maxLength: 256),
                        AdditionalResponseHeaders = c.String(maxLength: 1024),
                        SessionInactivityTimeout = c.Int(nullable: false),
                        ExtendedSecurityEnvironment = c.Boolean(nullable: false),
                        WebsocketCrossOriginWhiteListString = c.String(),
                        DefaultVirtualProxy = c.Boolean(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        SyncDate = c.DateTime(nullable: false),
                        ModifiedByUserName = c.String(),
                    })
                .PrimaryKey(t => t.ID)
                .Index(t => t.ID)
                .Index(t => t.Deleted);
            
            // VirtualProxyConfigProxyServiceSettings
            var VirtualProxyConfigProxyServiceSettingsTable =
                CreateTable(
                    "dbo.VirtualProxyConfigProxyServiceSettings",
                    c => new
                        {
                            VirtualProxyConfig_ID = c.Guid(nullable: false),
                            ProxyServiceSettings_ID = c.Guid(nullable: false),
                        })
                .PrimaryKey(t => new { t.VirtualProxyConfig_ID, t.ProxyServiceSettings_ID })
                .ForeignKey("dbo.VirtualProxyConfigs", t => t.VirtualProxyConfig_ID, cascadeDelete: true)
                .ForeignKey("dbo.ProxyServiceSettings", t => t.ProxyServiceSettings_ID, cascadeDelete: true)
                .Index(t => t.VirtualProxyConfig_ID)
                .Index(t => t.ProxyServiceSettings_ID);
                                
            // VirtualProxyConfigServerNodeConfigurations
            var virtualProxyConfigServerNodeConfigurationsTable =
                CreateTable(
                    "dbo.VirtualProxyConfigServerNodeConfigurations",
                    c => new
                        {
                            VirtualProxyConfig_ID = c.Guid(nullable: false),
                            ServerNodeConfiguration_ID = c.Guid(nullable: false),
                        })
                .PrimaryKey(t => new { t.VirtualProxyConfig_ID, t.ServerNodeConfiguration_ID })
                .ForeignKey("dbo.VirtualProxyConfigs", t => t.VirtualProxyConfig_ID, cascadeDelete: true)
                .ForeignKey("dbo.ServerNodeConfigurations", t => t.ServerNodeConfiguration_ID, cascadeDelete: true)
                .Index(t => t.VirtualProxyConfig_ID)
                .Index(t => t.ServerNodeConfiguration_ID);
            
            // VirtualProxyConfigTags
            var virtualProxyConfigTagsTable =
                CreateTable(
                    "dbo.VirtualProxyConfigTags",
                    c => new
                        {
                            VirtualProxyConfig_ID = c.Guid(nullable: false),
                            Tag_ID = c.Guid(nullable: false),
                        })
                .PrimaryKey(t => new { t.VirtualProxyConfig_ID, t.Tag_ID })
                .ForeignKey("dbo.VirtualProxyConfigs", t => t.VirtualProxyConfig_ID, cascadeDelete: true)
                .ForeignKey("dbo.Tags", t => t.Tag_ID, cascadeDelete: true)
                .Index(t => t.VirtualProxyConfig_ID)
                .Index(t => t.Tag_ID);
                                        
            // The column is nullable, so existing custom property values keep a null reference; no
            // Migrate call fills it.
            AddColumn("dbo.CustomPropertyValues", "VirtualProxyConfig_ID", c => c.Guid());
            // The index is created before the foreign key that references VirtualProxyConfigs.ID
            // is added.
            CreateIndex("dbo.CustomPropertyValues", "VirtualProxyConfig_ID");
            // VirtualProxyConfigs was created above, so the referenced table and its primary key
            // already exist when this constraint is added.
            AddForeignKey("dbo.CustomPropertyValues", "VirtualProxyConfig_ID", "dbo.VirtualProxyConfigs", "ID");
            
            // The callback sends each statement produced by the post-migration phase to
            // DbMigration.Sql. They run after every table, index and foreign key this method
            // creates.
            dataMigrator.RunPostMigration(sql => Sql(sql));
        }

        /// <summary>
        /// Down is empty, so rolling back this migration leaves the split schema in place; the
        /// dropped tables, columns and template rows are not restored.
        /// </summary>
        public override void Down()
        {
        }
    }
}
