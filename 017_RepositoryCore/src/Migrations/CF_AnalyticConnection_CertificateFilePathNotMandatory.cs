/*
 * Makes dbo.AnalyticConnections.CertificateFilePath optional: Up allows NULL, and Down requires a
 * value again.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;

    public partial class CF_AnalyticConnection_CertificateFilePathNotMandatory : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.AnalyticConnections", "CertificateFilePath", c => c.String());
        }
        
        public override void Down()
        {
            // This fails if any row stored NULL here after Up ran.
            AlterColumn("dbo.AnalyticConnections", "CertificateFilePath", c => c.String(nullable: false));
        }
    }
}
