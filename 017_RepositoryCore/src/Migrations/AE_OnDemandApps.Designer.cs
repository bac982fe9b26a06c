namespace Repository.Core.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class AE_OnDemandApps : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AE_OnDemandApps));
        
        string IMigrationMetadata.Id
        {
            get { return "201610190303314_AE_OnDemandApps"; }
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
