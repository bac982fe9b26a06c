namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AF_VirtualProxyConfig_jwtAttributeUserId_jwtAttributeUserDirectory_jwtPublicKeyCertificate_jwtAttributeMap : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AF_VirtualProxyConfig_jwtAttributeUserId_jwtAttributeUserDirectory_jwtPublicKeyCertificate_jwtAttributeMap));
        
        string IMigrationMetadata.Id
        {
            get { return "201701300702235_AF_VirtualProxyConfig_jwtAttributeUserId_jwtAttributeUserDirectory_jwtPublicKeyCertificate_jwtAttributeMap"; }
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
