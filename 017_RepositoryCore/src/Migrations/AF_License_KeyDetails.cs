namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AF_License_KeyDetails : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AF_License_KeyDetails));

        string IMigrationMetadata.Id => "202107270531441_AF_License_KeyDetails";

        string IMigrationMetadata.Source => null;

        string IMigrationMetadata.Target => Resources.GetString("Target");

        public override void Up()
        {
            AddColumn("dbo.Licenses", "KeyDetails", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Licenses", "KeyDetails");
        }
    }
}
