/*
 * Adds a non-nullable 64-bit SyncDate column, defaulting to 0, to each of 51 tables in the qssys
 * schema, and takes those same columns away again when the migration is reverted. Entity Framework
 * calls Up when it moves the database forward past this migration and Down when it rolls the
 * database back below it. The migration's identity and stored target model come from the companion
 * partial declaration of this class, which implements IMigrationMetadata. Up and Down must stay in
 * step: any table added to one list needs a matching entry in the other, or a rollback leaves a
 * stray column or fails on a missing one.
 */
namespace Repository.Core.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class RF_All_Deleted_SyncDate : DbMigration
    {
        /// <summary>
        /// Issues one AddColumn per table, each with the same shape (long, NOT NULL, default 0).
        /// The calls do not depend on one another, so their order does not affect the resulting
        /// schema. Entity Framework records the migration as applied only after all of them
        /// succeed.
        /// </summary>
        public override void Up()
        {
            // The default of 0 is what lets a NOT NULL column be added to a table that already
            // holds rows: every existing row is filled with 0 instead of null. For example, an
            // AppProperties row present before the upgrade reads SyncDate = 0 afterwards. New
            // inserts that leave the column out also get 0. Without the default, adding the column
            // to a populated table would be rejected.
            AddColumn("qssys.AppProperties", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.AppPropertyValues", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.AppReloadTask", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.AutomationConnections", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.Analytic", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.ArchivedLogFiles", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.Automation", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.AutomationAssets", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.AutomationAssetVersion", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.AutomationAssetAttachment", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.AutomationCollaborator", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.AutomationFile", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.AutomationPermissions", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.AutomationVersion", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.BookmarkProperties", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            // The list is not alphabetical. The order here is the order that Down reverses, so a
            // new table should be added at a chosen point in Up and its DropColumn placed at the
            // mirrored point in Down.
            AddColumn("qssys.App", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.AppObject", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.DataConnection", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.AppRelation", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.ContentLibrary", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.DataConnectionOwner", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.ContentReference", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.ContentExternalReference", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.Blob", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.ContentAccess", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.DataSource", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.DocumentFile", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.EntityMap", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.ExternalContent", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.ExtensionImageReference", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.Feature", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.Extension", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.ImportLog", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.ObjectTemplate", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.Place", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            // Each table name carries the qssys schema prefix explicitly. Leaving it off would
            // point the call at the connection's default schema instead.
            AddColumn("qssys.InfrastructureSettings", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.OdagRequestLog", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.Stream", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.AccessType", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.ServerNodeConfiguration", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.License", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.Node", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.ProxySettings", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.Operation", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.SharedContent", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.ReloadTask", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.TableQualifierOnDataload", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.TenantEntitlement", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.TenantConfiguration", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            AddColumn("qssys.TemplateAppUsage", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
            // TenantSetting is the 51st and last table in Up. It is therefore the first one Down
            // removes.
            AddColumn("qssys.TenantSetting", "SyncDate", c => c.Long(nullable: false, defaultValue: 0));
        }
        
        /// <summary>
        /// Removes every SyncDate column that Up created. Any values written to those columns since
        /// the upgrade are lost and are not restored by a later Up, which would start again from 0.
        /// </summary>
        public override void Down()
        {
            // Down walks the Up list in exact reverse, from TenantSetting back to AppProperties.
            // With the same 51 tables, every column Up adds has a matching drop here. Keeping this
            // mirror makes a partially written rollback easy to compare against Up line by line.
            DropColumn("qssys.TenantSetting", "SyncDate");
            DropColumn("qssys.TemplateAppUsage", "SyncDate");
            DropColumn("qssys.TenantConfiguration", "SyncDate");
            DropColumn("qssys.TenantEntitlement", "SyncDate");
            DropColumn("qssys.TableQualifierOnDataload", "SyncDate");
            DropColumn("qssys.ReloadTask", "SyncDate");
            DropColumn("qssys.SharedContent", "SyncDate");
            DropColumn("qssys.Operation", "SyncDate");
            DropColumn("qssys.ProxySettings", "SyncDate");
            DropColumn("qssys.Node", "SyncDate");
            DropColumn("qssys.License", "SyncDate");
            DropColumn("qssys.ServerNodeConfiguration", "SyncDate");
            DropColumn("qssys.AccessType", "SyncDate");
            DropColumn("qssys.Stream", "SyncDate");
            DropColumn("qssys.OdagRequestLog", "SyncDate");
            DropColumn("qssys.InfrastructureSettings", "SyncDate");
            DropColumn("qssys.Place", "SyncDate");
            DropColumn("qssys.ObjectTemplate", "SyncDate");
            DropColumn("qssys.ImportLog", "SyncDate");
            DropColumn("qssys.Extension", "SyncDate");
            DropColumn("qssys.Feature", "SyncDate");
            DropColumn("qssys.ExtensionImageReference", "SyncDate");
            DropColumn("qssys.ExternalContent", "SyncDate");
            DropColumn("qssys.EntityMap", "SyncDate");
            DropColumn("qssys.DocumentFile", "SyncDate");
            DropColumn("qssys.DataSource", "SyncDate");
            // Only the column name is given, with no type. Dropping needs nothing more, so the
            // long type and default stated in Up are not repeated here.
            DropColumn("qssys.ContentAccess", "SyncDate");
            DropColumn("qssys.Blob", "SyncDate");
            DropColumn("qssys.ContentExternalReference", "SyncDate");
            DropColumn("qssys.ContentReference", "SyncDate");
            DropColumn("qssys.DataConnectionOwner", "SyncDate");
            DropColumn("qssys.ContentLibrary", "SyncDate");
            DropColumn("qssys.AppRelation", "SyncDate");
            DropColumn("qssys.DataConnection", "SyncDate");
            DropColumn("qssys.AppObject", "SyncDate");
            DropColumn("qssys.App", "SyncDate");
            DropColumn("qssys.BookmarkProperties", "SyncDate");
            DropColumn("qssys.AutomationVersion", "SyncDate");
            DropColumn("qssys.AutomationPermissions", "SyncDate");
            DropColumn("qssys.AutomationFile", "SyncDate");
            DropColumn("qssys.AutomationCollaborator", "SyncDate");
            DropColumn("qssys.AutomationAssetAttachment", "SyncDate");
            DropColumn("qssys.AutomationAssetVersion", "SyncDate");
            DropColumn("qssys.AutomationAssets", "SyncDate");
            DropColumn("qssys.Automation", "SyncDate");
            DropColumn("qssys.ArchivedLogFiles", "SyncDate");
            DropColumn("qssys.Analytic", "SyncDate");
            DropColumn("qssys.AutomationConnections", "SyncDate");
            DropColumn("qssys.AppReloadTask", "SyncDate");
            DropColumn("qssys.AppPropertyValues", "SyncDate");
            // AppProperties was the first table altered in Up, so dropping its column completes
            // the rollback. After this call the schema is back to its shape before this migration.
            DropColumn("qssys.AppProperties", "SyncDate");
        }
    }
}
