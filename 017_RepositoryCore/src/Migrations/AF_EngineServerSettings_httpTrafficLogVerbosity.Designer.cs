namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AF_EngineServerSettings_httpTrafficLogVerbosity : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AF_EngineServerSettings_httpTrafficLogVerbosity));
        
        string IMigrationMetadata.Id
        {
            get { return "201706131444459_AF_EngineServerSettings_httpTrafficLogVerbosity"; }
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
