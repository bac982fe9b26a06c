namespace Repository.Core.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class AF_EngineServerSettings_externalServicesLogVerbosity : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AF_EngineServerSettings_externalServicesLogVerbosity));
        
        string IMigrationMetadata.Id
        {
            get { return "201708171310552_AF_EngineServerSettings_externalServicesLogVerbosity"; }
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
