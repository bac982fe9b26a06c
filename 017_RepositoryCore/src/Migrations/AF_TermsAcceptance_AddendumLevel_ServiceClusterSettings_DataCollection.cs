/*
 * Adds two non-nullable columns on upgrade and removes them on downgrade.
 */
using System.Data.Entity.Migrations;

namespace Repository.Core.Migrations
{
    public partial class AF_TermsAcceptance_AddendumLevel_ServiceClusterSettings_DataCollection : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ServiceClusterSettings", "DataCollection", c => c.Boolean(nullable: false));
            AddColumn("dbo.TermsAcceptances", "AddendumLevel", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            // Down drops the columns in the reverse order that Up added them.
            DropColumn("dbo.TermsAcceptances", "AddendumLevel");
            DropColumn("dbo.ServiceClusterSettings", "DataCollection");
        }
    }
}
