namespace Repository.Core.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class CF_Lock_LockType : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CF_Lock_LockType));
        
        string IMigrationMetadata.Id
        {
            get { return "201711141033428_CF_Lock_LockType"; }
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
