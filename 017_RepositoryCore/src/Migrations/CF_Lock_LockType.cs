namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class CF_Lock_LockType : DbMigration
    {
        public override void Up()
        {
            CreateIndex("dbo.Locks", "LockType");
        }
        
        public override void Down()
        {
            DropIndex("dbo.Locks", new[] { "LockType" });
        }
    }
}
