namespace Repository.Core.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class AF_OdagRequest_CreatedByAnonymousUser : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AF_OdagRequest_CreatedByAnonymousUser));
        
        string IMigrationMetadata.Id
        {
            get { return "201710161530176_AF_OdagRequest_CreatedByAnonymousUser"; }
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
