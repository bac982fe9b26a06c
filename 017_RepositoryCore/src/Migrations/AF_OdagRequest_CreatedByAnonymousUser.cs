namespace Repository.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AF_OdagRequest_CreatedByAnonymousUser : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.OdagRequests", "CreatedByAnonymousUser", c => c.String(maxLength: 255));
        }
        
        public override void Down()
        {
            DropColumn("dbo.OdagRequests", "CreatedByAnonymousUser");
        }
    }
}
