namespace Repository.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class CF_AppObject_objectType : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CF_AppObject_objectType));

        string IMigrationMetadata.Id
        {
            get { return "201501221232465_CF_AppObject_objectType"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            AlterColumn("dbo.AppObjects", "ObjectType", c => c.String(nullable: false));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.AppObjects", "ObjectType", c => c.String());
        }
    }
}
