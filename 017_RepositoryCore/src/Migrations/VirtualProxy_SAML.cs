/*
 * Adds SAML settings to virtual proxy configurations: a child table of attribute mappings, and new
 * authentication and SAML columns on VirtualProxyConfigs. Up brackets all schema changes with a
 * data migrator. Its pre step runs before any table or column is touched, and its post step runs
 * after all of them, so that HeaderAuthenticationMode values can be carried into the new
 * AuthenticationMethod column. Down reverses the schema changes, removing dependent objects before
 * the table they belong to.
 */
namespace Repository.Core.Migrations
{
    using global::Repository.Core.Migrations.Data;
    using System;
    using System.Data.Entity.Migrations;

    public partial class VirtualProxy_SAML : DbMigration
    {
        public override void Up()
        {
            // The migrator is built for this migration class and for the column version of the
            // initial schema.
            var dataMigrator = DbDataMigratorFactory.Create<VirtualProxy_SAML>(StandardColumnVersion.v20140826_InitialSchema);
            // Registers a single mapping from HeaderAuthenticationMode to AuthenticationMethod;
            // the identity lambda returns each int value unchanged, so a mode of 2 stays 2.
            dataMigrator.Migrate("dbo.VirtualProxyConfigs", new IDataMigration[] 
            {
                new DataMigration<int, int>("HeaderAuthenticationMode", "AuthenticationMethod", headerAuthenticationMode => headerAuthenticationMode)
            });
            // Runs while the table still has its old shape, before CreateTable and any AddColumn.
            dataMigrator.RunPreMigration();

            // Map items refer to their proxy config through a nullable VirtualProxyConfig_ID, so
            // an item row may have no parent; Deleted is indexed as well as that key.
            CreateTable(
                "dbo.VirtualProxyConfigSamlAttributeMapItems",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        RecordModified = c.DateTime(nullable: false),
                        ModifiedByUserName = c.String(nullable: false),
                        QmsAttribute = c.String(nullable: false, maxLength: 255),
                        IdPAttribute = c.String(nullable: false, maxLength: 255),
                        TemplateAttribute = c.Boolean(nullable: false),
                        VirtualProxyConfig_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.VirtualProxyConfigs", t => t.VirtualProxyConfig_ID)
                .Index(t => t.Deleted)
                .Index(t => t.VirtualProxyConfig_ID);

            // AuthenticationMethod is non-nullable, so existing rows first receive the int
            // default.
            AddColumn("dbo.VirtualProxyConfigs", "AuthenticationMethod", c => c.Int(nullable: false));
            AddColumn("dbo.VirtualProxyConfigs", "SamlMetadataIdP", c => c.String());
            AddColumn("dbo.VirtualProxyConfigs", "SamlHostUri", c => c.String());
            AddColumn("dbo.VirtualProxyConfigs", "SamlEntityId", c => c.String(maxLength: 255));
            AddColumn("dbo.VirtualProxyConfigs", "SamlAttributeUserId", c => c.String(maxLength: 255));
            AddColumn("dbo.VirtualProxyConfigs", "SamlAttributeUserDirectory", c => c.String(maxLength: 255));

            // Runs last, once AuthenticationMethod exists; the callback passes each SQL string to
            // Sql, so it executes as part of this migration.
            dataMigrator.RunPostMigration(sql => Sql(sql));
        }
        
        public override void Down()
        {
            // The foreign key and both indexes are removed before DropTable deletes the map item
            // table.
            DropForeignKey("dbo.VirtualProxyConfigSamlAttributeMapItems", "VirtualProxyConfig_ID", "dbo.VirtualProxyConfigs");
            DropIndex("dbo.VirtualProxyConfigSamlAttributeMapItems", new[] { "VirtualProxyConfig_ID" });
            DropIndex("dbo.VirtualProxyConfigSamlAttributeMapItems", new[] { "Deleted" });
            // Columns are dropped in the reverse of the order in which Up added them.
            DropColumn("dbo.VirtualProxyConfigs", "SamlAttributeUserDirectory");
            DropColumn("dbo.VirtualProxyConfigs", "SamlAttributeUserId");
            DropColumn("dbo.VirtualProxyConfigs", "SamlEntityId");
            DropColumn("dbo.VirtualProxyConfigs", "SamlHostUri");
            DropColumn("dbo.VirtualProxyConfigs", "SamlMetadataIdP");
            DropColumn("dbo.VirtualProxyConfigs", "AuthenticationMethod");
            DropTable("dbo.VirtualProxyConfigSamlAttributeMapItems");
        }
    }
}
