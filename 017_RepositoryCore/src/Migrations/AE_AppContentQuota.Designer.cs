namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AE_AppContentQuota : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AE_AppContentQuota));
        
        string IMigrationMetadata.Id
        {
            get { return "201507131320463_AE_AppContentQuota"; }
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
