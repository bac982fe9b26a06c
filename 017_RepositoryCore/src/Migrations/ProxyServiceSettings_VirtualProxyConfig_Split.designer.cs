namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class ProxyServiceSettings_VirtualProxyConfig_Split : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ProxyServiceSettings_VirtualProxyConfig_Split));
        
        string IMigrationMetadata.Id
        {
            get { return "201411101151137_ProxyServiceSettings_VirtualProxyConfig_Split"; }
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
