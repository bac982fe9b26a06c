/*
 * Adds a LoggedOutPageTemplate text column to ProxyServiceSettings and a required SamlSlo flag to
 * VirtualProxyConfigs, and Down removes both.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AF_SamlSlo_LoggedOutPageTemplate : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ProxyServiceSettings", "LoggedOutPageTemplate", c => c.String());
            AddColumn("dbo.VirtualProxyConfigs", "SamlSlo", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            // Columns are dropped in the reverse of the order in which Up added them.
            DropColumn("dbo.VirtualProxyConfigs", "SamlSlo");
            DropColumn("dbo.ProxyServiceSettings", "LoggedOutPageTemplate");
        }
    }
}
