/*
 * Adds an optional JwtAudience text column of up to 255 characters to VirtualProxyConfigs; Down
 * drops it again, discarding stored values.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AF_VirtualProxyConfig_jwtAudience : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.VirtualProxyConfigs", "JwtAudience", c => c.String(maxLength: 255));
        }
        
        public override void Down()
        {
            DropColumn("dbo.VirtualProxyConfigs", "JwtAudience");
        }
    }
}
