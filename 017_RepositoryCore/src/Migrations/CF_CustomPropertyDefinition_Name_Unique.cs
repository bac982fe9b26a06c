namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class CF_CustomPropertyDefinition_Name_Unique : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateIndex("dbo.CustomPropertyDefinitions", "Name");
        }
        
        public override void Down()
        {
            DropIndex("dbo.CustomPropertyDefinitions", new[] { "Name" });
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201509111250463_CF_CustomPropertyDefinition_Name_Unique"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(CF_CustomPropertyDefinition_Name_Unique));
    }
}
