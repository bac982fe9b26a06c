namespace Repository.Core.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class AF_OdagServiceSettings_AllowAnonymousUser_AnonymousProxyUser_AnonymousAppCleanup : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AF_OdagServiceSettings_AllowAnonymousUser_AnonymousProxyUser_AnonymousAppCleanup));
        
        string IMigrationMetadata.Id
        {
            get { return "201711061906142_AF_OdagServiceSettings_AllowAnonymousUser_AnonymousProxyUser_AnonymousAppCleanup"; }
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
