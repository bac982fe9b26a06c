namespace Repository.Core.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class RF_RepositoryServiceSettings_AppImportFolder : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RF_RepositoryServiceSettings_AppImportFolder));
        
        string IMigrationMetadata.Id
        {
            get { return "201709210743488_RF_RepositoryServiceSettings_AppImportFolder"; }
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
