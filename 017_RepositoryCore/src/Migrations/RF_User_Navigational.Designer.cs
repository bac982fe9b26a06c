namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class RF_User_Navigational : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RF_User_Navigational));
        
        string IMigrationMetadata.Id
        {
            get { return "201701020934050_RF_User_Navigational"; }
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
