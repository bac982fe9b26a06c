namespace Repository.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class CE_ServerNodeRole : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CE_ServerNodeRole));
        
        public override void Up()
        {
            DropForeignKey("dbo.ServerNodeConfigurationRoles", "ServerNodeConfiguration_ID", "dbo.ServerNodeConfigurations");
            DropIndex("dbo.ServerNodeConfigurationRoles", new[] { "ServerNodeConfiguration_ID" });
            RenameTable(name: "dbo.ServerNodeConfigurationRoles", newName: "ServerNodeRoles");
            CreateTable(
                "dbo.ServerNodeRoleServerNodeConfigurations",
                c => new
                    {
                        ServerNodeRole_ID = c.Guid(nullable: false),
                        ServerNodeConfiguration_ID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.ServerNodeRole_ID, t.ServerNodeConfiguration_ID })
                .ForeignKey("dbo.ServerNodeRoles", t => t.ServerNodeRole_ID, cascadeDelete: true)
                .ForeignKey("dbo.ServerNodeConfigurations", t => t.ServerNodeConfiguration_ID, cascadeDelete: true)
                .Index(t => t.ServerNodeRole_ID)
                .Index(t => t.ServerNodeConfiguration_ID);
            
            DropColumn("dbo.ServerNodeRoles", "ServerNodeConfiguration_ID");
        }
        
        public override void Down()
        {
            AddColumn("dbo.ServerNodeRoles", "ServerNodeConfiguration_ID", c => c.Guid());
            DropForeignKey("dbo.ServerNodeRoleServerNodeConfigurations", "ServerNodeConfiguration_ID", "dbo.ServerNodeConfigurations");
            DropForeignKey("dbo.ServerNodeRoleServerNodeConfigurations", "ServerNodeRole_ID", "dbo.ServerNodeRoles");
            DropIndex("dbo.ServerNodeRoleServerNodeConfigurations", new[] { "ServerNodeConfiguration_ID" });
            DropIndex("dbo.ServerNodeRoleServerNodeConfigurations", new[] { "ServerNodeRole_ID" });
            DropTable("dbo.ServerNodeRoleServerNodeConfigurations");
            RenameTable(name: "dbo.ServerNodeRoles", newName: "ServerNodeConfigurationRoles");
            CreateIndex("dbo.ServerNodeConfigurationRoles", "ServerNodeConfiguration_ID");
            AddForeignKey("dbo.ServerNodeConfigurationRoles", "ServerNodeConfiguration_ID", "dbo.ServerNodeConfigurations", "ID");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201705040832457_CE_ServerNodeRole"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
