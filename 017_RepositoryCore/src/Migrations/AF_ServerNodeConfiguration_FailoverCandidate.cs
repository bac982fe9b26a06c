namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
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
