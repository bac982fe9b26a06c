/*
 * Up adds a non-nullable Boolean Excess flag to the analyzer and professional access-type license
 * tables and indexes it in each; Down drops the indexes, then the columns.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;

    public partial class AF_ProfessionalAccessType_AnalyzerAccessType_Excess : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.LicenseAnalyzerAccessTypes", "Excess", c => c.Boolean(nullable: false));
            AddColumn("dbo.LicenseProfessionalAccessTypes", "Excess", c => c.Boolean(nullable: false));
            CreateIndex("dbo.LicenseAnalyzerAccessTypes", "Excess");
            CreateIndex("dbo.LicenseProfessionalAccessTypes", "Excess");
        }
        
        public override void Down()
        {
            // Each index goes before its column because a column still covered by an index cannot
            // be dropped.
            DropIndex("dbo.LicenseProfessionalAccessTypes", new[] { "Excess" });
            DropIndex("dbo.LicenseAnalyzerAccessTypes", new[] { "Excess" });
            DropColumn("dbo.LicenseProfessionalAccessTypes", "Excess");
            DropColumn("dbo.LicenseAnalyzerAccessTypes", "Excess");
        }
    }
}
