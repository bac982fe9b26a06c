using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Repository.Core.Migrations
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AF_User_Blacklisted_RF_QPSSettings_CentralQRSUri : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AF_User_Blacklisted_RF_QPSSettings_CentralQRSUri));
        
        string IMigrationMetadata.Id
        {
            get { return "201411031517118_AF_User_Blacklisted_RF_QPSSettings_CentralQRSUri"; }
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
