namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AF_ServerNodeConfiguration_FailoverCandidate : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ServerNodeConfigurations", "FailoverCandidate", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.ServerNodeConfigurations", "FailoverCandidate");
        }
    }
}
