namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AF_VirtualProxyConfig_magicLinkHostUri_magicLinkFriendlyName : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AF_VirtualProxyConfig_magicLinkHostUri_magicLinkFriendlyName));
        
        string IMigrationMetadata.Id
        {
            get { return "201608251204061_AF_VirtualProxyConfig_magicLinkHostUri_magicLinkFriendlyName"; }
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
