namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class RF_All_Deleted_SyncDate : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RF_All_Deleted_SyncDate));
        
        string IMigrationMetadata.Id
        {
            get { return "202112011035044_RF_All_Deleted_SyncDate"; }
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
