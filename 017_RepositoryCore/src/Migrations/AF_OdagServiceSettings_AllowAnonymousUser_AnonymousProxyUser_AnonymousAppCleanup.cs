namespace Repository.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AF_OdagServiceSettings_AllowAnonymousUser_AnonymousProxyUser_AnonymousAppCleanup : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.OdagServiceSettings", "AllowAnonymousUser", c => c.Boolean(nullable: false));
            AddColumn("dbo.OdagServiceSettings", "AnonymousAppCleanup", c => c.Int(nullable: false, defaultValue: 60));
            AddColumn("dbo.OdagServiceSettings", "AnonymousProxyUser_ID", c => c.Guid());
            CreateIndex("dbo.OdagServiceSettings", "AnonymousProxyUser_ID");
            AddForeignKey("dbo.OdagServiceSettings", "AnonymousProxyUser_ID", "dbo.Users", "ID");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.OdagServiceSettings", "AnonymousProxyUser_ID", "dbo.Users");
            DropIndex("dbo.OdagServiceSettings", new[] { "AnonymousProxyUser_ID" });
            DropColumn("dbo.OdagServiceSettings", "AnonymousProxyUser_ID");
            DropColumn("dbo.OdagServiceSettings", "AnonymousAppCleanup");
            DropColumn("dbo.OdagServiceSettings", "AllowAnonymousUser");
        }
    }
}
