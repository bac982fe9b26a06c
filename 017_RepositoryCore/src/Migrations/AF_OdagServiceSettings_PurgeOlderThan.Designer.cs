namespace Repository.Core.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class AF_OdagServiceSettings_PurgeOlderThan : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AF_OdagServiceSettings_PurgeOlderThan));
        
        string IMigrationMetadata.Id
        {
            get { return "201708231513413_AF_OdagServiceSettings_PurgeOlderThan"; }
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
