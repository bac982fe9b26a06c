namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class RE_CloudAppSyncStatus_CloudCredentials_CloudStreamSyncStatus : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RE_CloudAppSyncStatus_CloudCredentials_CloudStreamSyncStatus));
        
        string IMigrationMetadata.Id
        {
            get { return "201712110944491_RE_CloudAppSyncStatus_CloudCredentials_CloudStreamSyncStatus"; }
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
