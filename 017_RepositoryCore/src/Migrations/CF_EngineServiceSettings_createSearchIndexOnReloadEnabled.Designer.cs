namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class CF_EngineServiceSettings_createSearchIndexOnReloadEnabled : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CF_EngineServiceSettings_createSearchIndexOnReloadEnabled));
        
        string IMigrationMetadata.Id
        {
            get { return "201608011322528_CF_EngineServiceSettings_createSearchIndexOnReloadEnabled"; }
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
