/*
 * Removes the CloudCredentials, CloudAppSyncStatus and CloudStreamSyncStatus tables with their
 * indexes and foreign keys, and can rebuild their empty structure when rolled back. Entity
 * Framework runs Up to apply the migration and Down to revert it. Both methods work in dependency
 * order, so no constraint ever points at a table that is missing at that moment. Rows in the
 * dropped tables are not kept, so Down restores only columns, keys and links.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class RE_CloudAppSyncStatus_CloudCredentials_CloudStreamSyncStatus : DbMigration
    {
        /// <summary>
        /// The order is constraints, then indexes, then tables, because CloudCredentials cannot be
        /// dropped while the two status tables still hold foreign keys to it.
        /// </summary>
        public override void Up()
        {
            // The first four drops cut the status tables' links to Apps, Streams and
            // CloudCredentials, and the last two cut CloudCredentials' own links to Users and
            // Streams.
            DropForeignKey("dbo.CloudAppSyncStatus", "App_ID", "dbo.Apps");
            DropForeignKey("dbo.CloudAppSyncStatus", "CloudCredentials_ID", "dbo.CloudCredentials");
            DropForeignKey("dbo.CloudStreamSyncStatus", "CloudCredentials_ID", "dbo.CloudCredentials");
            DropForeignKey("dbo.CloudStreamSyncStatus", "Stream_ID", "dbo.Streams");
            DropForeignKey("dbo.CloudCredentials", "Owner_ID", "dbo.Users");
            DropForeignKey("dbo.CloudCredentials", "Stream_ID", "dbo.Streams");
            // Each of these indexes covers one of the foreign-key columns unlinked above.
            DropIndex("dbo.CloudCredentials", new[] { "Owner_ID" });
            DropIndex("dbo.CloudCredentials", new[] { "Stream_ID" });
            DropIndex("dbo.CloudAppSyncStatus", new[] { "App_ID" });
            DropIndex("dbo.CloudAppSyncStatus", new[] { "CloudCredentials_ID" });
            DropIndex("dbo.CloudStreamSyncStatus", new[] { "CloudCredentials_ID" });
            DropIndex("dbo.CloudStreamSyncStatus", new[] { "Stream_ID" });
            // CloudCredentials can be dropped first here only because every foreign key that names
            // it is already gone.
            DropTable("dbo.CloudCredentials");
            DropTable("dbo.CloudAppSyncStatus");
            DropTable("dbo.CloudStreamSyncStatus");
        }
        
        /// <summary>
        /// Reverses Up: tables first, then indexes, then foreign keys, since each key needs the
        /// tables at both of its ends to exist.
        /// </summary>
        public override void Down()
        {
            // The two status tables have the same columns except for their last link, Stream_ID
            // here and App_ID below. Link columns are nullable Guids, so a row may have no
            // credential or target.
            CreateTable(
                "dbo.CloudStreamSyncStatus",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        CreatedDate = c.DateTime(nullable: false, precision: 6),
                        ModifiedDate = c.DateTime(nullable: false, precision: 6),
                        SyncStatus = c.String(nullable: false),
                        SyncStatusCode = c.Int(nullable: false),
                        LastSync = c.DateTime(nullable: false, precision: 6),
                        StateChanged = c.DateTime(nullable: false, precision: 6),
                        CloudCredentials_ID = c.Guid(),
                        Stream_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.CloudAppSyncStatus",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        CreatedDate = c.DateTime(nullable: false, precision: 6),
                        ModifiedDate = c.DateTime(nullable: false, precision: 6),
                        SyncStatus = c.String(nullable: false),
                        SyncStatusCode = c.Int(nullable: false),
                        LastSync = c.DateTime(nullable: false, precision: 6),
                        StateChanged = c.DateTime(nullable: false, precision: 6),
                        CloudCredentials_ID = c.Guid(),
                        App_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID);
            
            // Although the status tables that point to CloudCredentials are created before it,
            // this works because no foreign key is added until all three tables exist.
            CreateTable(
                "dbo.CloudCredentials",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        CreatedDate = c.DateTime(nullable: false, precision: 6),
                        ModifiedDate = c.DateTime(nullable: false, precision: 6),
                        AccessKeyId = c.String(nullable: false),
                        SecretAccessKey = c.String(nullable: false, maxLength: 255),
                        Region = c.String(nullable: false, maxLength: 511),
                        PlaceName = c.String(),
                        Type = c.String(nullable: false),
                        MaxApps = c.Int(nullable: false),
                        Endpoint = c.String(maxLength: 511),
                        Owner_ID = c.Guid(),
                        Stream_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID);
            
            // One index per link column, matching the six that Up drops.
            CreateIndex("dbo.CloudStreamSyncStatus", "Stream_ID");
            CreateIndex("dbo.CloudStreamSyncStatus", "CloudCredentials_ID");
            CreateIndex("dbo.CloudAppSyncStatus", "CloudCredentials_ID");
            CreateIndex("dbo.CloudAppSyncStatus", "App_ID");
            CreateIndex("dbo.CloudCredentials", "Stream_ID");
            CreateIndex("dbo.CloudCredentials", "Owner_ID");
            // These keys reference Streams, Users and Apps by ID, so those tables must still
            // exist. The rebuilt tables are empty, so no rows can conflict with the new keys.
            AddForeignKey("dbo.CloudCredentials", "Stream_ID", "dbo.Streams", "ID");
            AddForeignKey("dbo.CloudCredentials", "Owner_ID", "dbo.Users", "ID");
            AddForeignKey("dbo.CloudStreamSyncStatus", "Stream_ID", "dbo.Streams", "ID");
            AddForeignKey("dbo.CloudStreamSyncStatus", "CloudCredentials_ID", "dbo.CloudCredentials", "ID");
            AddForeignKey("dbo.CloudAppSyncStatus", "CloudCredentials_ID", "dbo.CloudCredentials", "ID");
            AddForeignKey("dbo.CloudAppSyncStatus", "App_ID", "dbo.Apps", "ID");
        }
    }
}
