namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AnalyzerTimeAccess : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AnalyzerTimeAccess));
        
        string IMigrationMetadata.Id
        {
            get { return "201804171403021_AnalyzerTimeAccess"; }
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
