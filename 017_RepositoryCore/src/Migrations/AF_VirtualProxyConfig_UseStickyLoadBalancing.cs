namespace Repository.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AF_VirtualProxyConfig_UseStickyLoadBalancing : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id
        {
            get { return "201712130914338_AF_VirtualProxyConfig_UseStickyLoadBalancing"; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly global::System.Resources.ResourceManager
            Resources =
                new global::System.Resources.ResourceManager(typeof (AF_VirtualProxyConfig_UseStickyLoadBalancing));

        public override void Up()
        {
            AddColumn("dbo.VirtualProxyConfigs", "UseStickyLoadBalancing", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.VirtualProxyConfigs", "UseStickyLoadBalancing");
        }
    }
}
