/*
 * Up adds an integer AssignedByService column, defaulting to 0, to the analyzer and professional
 * access-type license tables and indexes it, and also indexes the existing Quarantined columns of
 * those tables and of dbo.LicenseUserAccessTypes; Down removes them in reverse order.
 */
namespace Repository.Core.Migrations
{
    using System.Data.Entity.Migrations;

    public partial class AF_ProfessionalAccessType_AnalyzerAccessType_AssignedByService : DbMigration
    {
        public override void Up()
        {
            // The 0 default lets a NOT NULL column be added to tables that already hold rows, each
            // of which gets 0.
            AddColumn("dbo.LicenseAnalyzerAccessTypes", "AssignedByService", c => c.Int(nullable: false, defaultValue: 0));
            AddColumn("dbo.LicenseProfessionalAccessTypes", "AssignedByService", c => c.Int(nullable: false, defaultValue: 0));
            CreateIndex("dbo.LicenseAnalyzerAccessTypes", "Quarantined");
            CreateIndex("dbo.LicenseAnalyzerAccessTypes", "AssignedByService");
            CreateIndex("dbo.LicenseProfessionalAccessTypes", "Quarantined");
            CreateIndex("dbo.LicenseProfessionalAccessTypes", "AssignedByService");
            CreateIndex("dbo.LicenseUserAccessTypes", "Quarantined");
        }

        public override void Down()
        {
            // Indexes are dropped before the columns, since SQL Server refuses to drop a column an
            // index still uses.
            DropIndex("dbo.LicenseUserAccessTypes", new[] { "Quarantined" });
            DropIndex("dbo.LicenseProfessionalAccessTypes", new[] { "AssignedByService" });
            DropIndex("dbo.LicenseProfessionalAccessTypes", new[] { "Quarantined" });
            DropIndex("dbo.LicenseAnalyzerAccessTypes", new[] { "AssignedByService" });
            DropIndex("dbo.LicenseAnalyzerAccessTypes", new[] { "Quarantined" });
            DropColumn("dbo.LicenseProfessionalAccessTypes", "AssignedByService");
            DropColumn("dbo.LicenseAnalyzerAccessTypes", "AssignedByService");
        }
    }
}
