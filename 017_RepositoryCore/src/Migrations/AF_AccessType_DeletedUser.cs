/*
 * Adds a DeletedUserId and DeletedUserDirectory pair of optional text columns, up to 255
 * characters each, to each of the three license access-type tables, with a composite index over
 * the pair. Up handles the analyzer, professional and user tables in that order. Down undoes the
 * steps in the opposite order, dropping each index before the columns it covers.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;

    public partial class AF_AccessType_DeletedUser : DbMigration
    {
        public override void Up()
        {
            // These columns have no nullable: false, so existing rows get NULL.
            AddColumn("dbo.LicenseAnalyzerAccessTypes", "DeletedUserId", c => c.String(maxLength: 255));
            AddColumn("dbo.LicenseAnalyzerAccessTypes", "DeletedUserDirectory", c => c.String(maxLength: 255));
            // The index lists DeletedUserId first, and Down names the same columns in the same
            // order to drop it.
            CreateIndex("dbo.LicenseAnalyzerAccessTypes", new[] { "DeletedUserId", "DeletedUserDirectory" });
            AddColumn("dbo.LicenseProfessionalAccessTypes", "DeletedUserId", c => c.String(maxLength: 255));
            AddColumn("dbo.LicenseProfessionalAccessTypes", "DeletedUserDirectory", c => c.String(maxLength: 255));
            CreateIndex("dbo.LicenseProfessionalAccessTypes", new[] { "DeletedUserId", "DeletedUserDirectory" });
            AddColumn("dbo.LicenseUserAccessTypes", "DeletedUserId", c => c.String(maxLength: 255));
            AddColumn("dbo.LicenseUserAccessTypes", "DeletedUserDirectory", c => c.String(maxLength: 255));
            CreateIndex("dbo.LicenseUserAccessTypes", new[] { "DeletedUserId", "DeletedUserDirectory" });
        }
        
        public override void Down()
        {
            // The index goes first because it covers both columns removed next.
            DropIndex("dbo.LicenseUserAccessTypes", new[] { "DeletedUserId", "DeletedUserDirectory" });
            DropColumn("dbo.LicenseUserAccessTypes", "DeletedUserDirectory");
            DropColumn("dbo.LicenseUserAccessTypes", "DeletedUserId");
            DropIndex("dbo.LicenseProfessionalAccessTypes", new[] { "DeletedUserId", "DeletedUserDirectory" });
            DropColumn("dbo.LicenseProfessionalAccessTypes", "DeletedUserDirectory");
            DropColumn("dbo.LicenseProfessionalAccessTypes", "DeletedUserId");
            DropIndex("dbo.LicenseAnalyzerAccessTypes", new[] { "DeletedUserId", "DeletedUserDirectory" });
            DropColumn("dbo.LicenseAnalyzerAccessTypes", "DeletedUserDirectory");
            DropColumn("dbo.LicenseAnalyzerAccessTypes", "DeletedUserId");
        }
    }
}
