namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class RF_ServiceCluster_PersistenceType : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RF_ServiceCluster_PersistenceType));
        
        string IMigrationMetadata.Id
        {
            get { return "201703211330371_RF_ServiceCluster_PersistenceType"; }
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
