namespace Repository.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class CF_OdagRequests_Engine : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id
        {
            get { return "201801101903120_CF_OdagRequests_Engine"; }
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
                new global::System.Resources.ResourceManager(typeof (CF_OdagRequests_Engine));

        public override void Up()
        {
            AlterColumn("dbo.OdagRequests", "Engine", c => c.String());
        }
        
        public override void Down()
        {
            AlterColumn("dbo.OdagRequests", "Engine", c => c.String(maxLength: 60));
        }
    }
}
