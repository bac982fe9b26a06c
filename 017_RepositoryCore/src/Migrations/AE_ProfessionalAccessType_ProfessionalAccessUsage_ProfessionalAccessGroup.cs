/*
 * Creates three license tables for professional access when the schema moves up, and removes them
 * when it moves down. Types rows may point to a user and usage rows may point to a type, both
 * through nullable columns with foreign keys, while groups stand alone. Every table shares the
 * same Guid ID, Deleted flag and three timestamp columns, and each indexes Deleted. Down undoes Up
 * in reverse: keys first, then indexes, then tables.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;

    public partial class AE_ProfessionalAccessType_ProfessionalAccessUsage_ProfessionalAccessGroup : DbMigration
    {
        /// <summary>
        /// Tables are created in dependency order, so each foreign key's target table already
        /// exists when the key is added.
        /// </summary>
        public override void Up()
        {
            // The foreign key on User_ID needs dbo.Users to exist before this runs; because
            // User_ID is nullable, a type row can exist with no user.
            CreateTable(
                "dbo.LicenseProfessionalAccessTypes",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        UpdatedDate = c.DateTime(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        LastUpdateDateOnServer = c.DateTime(nullable: false),
                        Username = c.String(nullable: false),
                        LicenseActivated = c.DateTime(nullable: false),
                        IsDirty = c.Boolean(nullable: false),
                        User_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.Users", t => t.User_ID)
                .Index(t => t.Deleted)
                .Index(t => t.User_ID);
            
            // This table must come after LicenseProfessionalAccessTypes, which its foreign key
            // references; a usage row may have no type, since ProfessionalAccessType_ID is
            // nullable.
            CreateTable(
                "dbo.LicenseProfessionalAccessUsages",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        UpdatedDate = c.DateTime(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        LastUpdateDateOnServer = c.DateTime(nullable: false),
                        ServerNodeConfigurationId = c.String(nullable: false),
                        DeviceInfo = c.String(nullable: false),
                        LicenseActivated = c.DateTime(nullable: false),
                        LastUsage = c.DateTime(nullable: false),
                        Hostname = c.String(nullable: false),
                        IP = c.String(maxLength: 40),
                        ProfessionalAccessType_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.LicenseProfessionalAccessTypes", t => t.ProfessionalAccessType_ID)
                .Index(t => t.Deleted)
                .Index(t => t.ServerNodeConfigurationId)
                .Index(t => t.ProfessionalAccessType_ID);
            
            // This table has no foreign keys, so its place in the order does not matter.
            CreateTable(
                "dbo.LicenseProfessionalAccessGroups",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        UpdatedDate = c.DateTime(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        LastUpdateDateOnServer = c.DateTime(nullable: false),
                        ModifiedByUserName = c.String(nullable: false),
                        Name = c.String(maxLength: 255),
                    })
                .PrimaryKey(t => t.ID)
                .Index(t => t.Deleted);
            
        }
        
        /// <summary>
        /// Each foreign key is dropped before the indexes and tables it touches, so no remaining
        /// constraint blocks a later drop.
        /// </summary>
        public override void Down()
        {
            DropForeignKey("dbo.LicenseProfessionalAccessTypes", "User_ID", "dbo.Users");
            DropForeignKey("dbo.LicenseProfessionalAccessUsages", "ProfessionalAccessType_ID", "dbo.LicenseProfessionalAccessTypes");
            // Indexes are dropped by the same column lists that Up gave them.
            DropIndex("dbo.LicenseProfessionalAccessGroups", new[] { "Deleted" });
            DropIndex("dbo.LicenseProfessionalAccessUsages", new[] { "ProfessionalAccessType_ID" });
            DropIndex("dbo.LicenseProfessionalAccessUsages", new[] { "ServerNodeConfigurationId" });
            DropIndex("dbo.LicenseProfessionalAccessUsages", new[] { "Deleted" });
            DropIndex("dbo.LicenseProfessionalAccessTypes", new[] { "User_ID" });
            DropIndex("dbo.LicenseProfessionalAccessTypes", new[] { "Deleted" });
            // Tables go in the reverse of their creation order, so usages are removed before the
            // types table they referred to.
            DropTable("dbo.LicenseProfessionalAccessGroups");
            DropTable("dbo.LicenseProfessionalAccessUsages");
            DropTable("dbo.LicenseProfessionalAccessTypes");
        }
    }
}
