namespace Repository.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class RF_RepositoryServiceSettings_AppImportFolder : DbMigration
    {
        public override void Up()
        {
            DropColumn("dbo.RepositoryServiceSettings", "AppImportFolder");
        }
        
        public override void Down()
        {
            AddColumn("dbo.RepositoryServiceSettings", "AppImportFolder", c => c.String(maxLength: 256));
        }
    }
}
