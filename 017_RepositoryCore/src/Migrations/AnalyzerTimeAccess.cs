/*
 * Adds and removes the database schema for analyzer time access records. Up creates three tables
 * in a chain: access types, usages that point to a type and a user, and sessions that point to a
 * usage. Down takes them apart in reverse order, removing foreign keys, then indexes, then tables.
 * Each table carries the same four audit columns.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AnalyzerTimeAccess : DbMigration
    {
        /// <summary>
        /// Tables are created parent first (Types, then Usages, then Sessions), because each
        /// ForeignKey call needs its target table to exist already.
        /// </summary>
        public override void Up()
        {
            // Type is stored as a plain int. ModifiedBy is capped at 255 characters, while
            // CreatedBy has no maxLength.
            CreateTable(
                "dbo.LicenseAnalyzerTimeAccessTypes",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        CreatedDate = c.DateTime(nullable: false, precision: 6),
                        ModifiedDate = c.DateTime(nullable: false, precision: 6),
                        CreatedBy = c.String(nullable: false),
                        ModifiedBy = c.String(nullable: false, maxLength: 255),
                        Type = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            // Both foreign key columns are non-nullable, so every usage row must name an existing
            // type and an existing user. Name is optional and at most 40 characters. Each foreign
            // key column gets its own index.
            CreateTable(
                "dbo.LicenseAnalyzerTimeAccessUsages",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        CreatedDate = c.DateTime(nullable: false, precision: 6),
                        ModifiedDate = c.DateTime(nullable: false, precision: 6),
                        CreatedBy = c.String(nullable: false),
                        ModifiedBy = c.String(nullable: false, maxLength: 255),
                        Name = c.String(maxLength: 40),
                        AnalyzerTimeAccessType_ID = c.Guid(nullable: false),
                        User_ID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.LicenseAnalyzerTimeAccessTypes", t => t.AnalyzerTimeAccessType_ID)
                .ForeignKey("dbo.Users", t => t.User_ID)
                .Index(t => t.AnalyzerTimeAccessType_ID)
                .Index(t => t.User_ID);
            
            // Each session row belongs to exactly one usage. SessionId is a required string with
            // no length cap.
            CreateTable(
                "dbo.LicenseAnalyzerTimeAccessUsageSessions",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        CreatedDate = c.DateTime(nullable: false, precision: 6),
                        ModifiedDate = c.DateTime(nullable: false, precision: 6),
                        CreatedBy = c.String(nullable: false),
                        ModifiedBy = c.String(nullable: false, maxLength: 255),
                        SessionId = c.String(nullable: false),
                        LicenseAnalyzerTimeAccessUsage_ID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.LicenseAnalyzerTimeAccessUsages", t => t.LicenseAnalyzerTimeAccessUsage_ID)
                .Index(t => t.LicenseAnalyzerTimeAccessUsage_ID);
            
        }
        
        /// <summary>
        /// Reverses Up. Constraints and indexes are removed before any table is dropped.
        /// </summary>
        public override void Down()
        {
            // SQL Server refuses to drop a table that a foreign key still references, so all three
            // foreign keys go first.
            DropForeignKey("dbo.LicenseAnalyzerTimeAccessUsages", "User_ID", "dbo.Users");
            DropForeignKey("dbo.LicenseAnalyzerTimeAccessUsageSessions", "LicenseAnalyzerTimeAccessUsage_ID", "dbo.LicenseAnalyzerTimeAccessUsages");
            DropForeignKey("dbo.LicenseAnalyzerTimeAccessUsages", "AnalyzerTimeAccessType_ID", "dbo.LicenseAnalyzerTimeAccessTypes");
            DropIndex("dbo.LicenseAnalyzerTimeAccessUsageSessions", new[] { "LicenseAnalyzerTimeAccessUsage_ID" });
            DropIndex("dbo.LicenseAnalyzerTimeAccessUsageSessions", new[] { "ServerNodeConfigurationId" });
            DropIndex("dbo.LicenseAnalyzerTimeAccessUsages", new[] { "User_ID" });
            DropIndex("dbo.LicenseAnalyzerTimeAccessUsages", new[] { "AnalyzerTimeAccessType_ID" });
            DropIndex("dbo.LicenseAnalyzerTimeAccessUsages", new[] { "ServerNodeConfigurationId" });
            // Tables are dropped child first (Sessions, then Usages, then Types), the reverse of
            // the order they were created.
            DropTable("dbo.LicenseAnalyzerTimeAccessUsageSessions");
            DropTable("dbo.LicenseAnalyzerTimeAccessUsages");
            DropTable("dbo.LicenseAnalyzerTimeAccessTypes");
        }
    }
}
