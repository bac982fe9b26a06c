/*
 * Adds two optional string columns to dbo.VirtualProxyConfigs: MagicLinkHostUri with no maxLength
 * given and MagicLinkFriendlyName capped at 255 characters.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AF_VirtualProxyConfig_magicLinkHostUri_magicLinkFriendlyName : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.VirtualProxyConfigs", "MagicLinkHostUri", c => c.String());
            AddColumn("dbo.VirtualProxyConfigs", "MagicLinkFriendlyName", c => c.String(maxLength: 255));
        }
        
        public override void Down()
        {
            // Columns are dropped in the reverse order of their creation in Up.
            DropColumn("dbo.VirtualProxyConfigs", "MagicLinkFriendlyName");
            DropColumn("dbo.VirtualProxyConfigs", "MagicLinkHostUri");
        }
    }
}
