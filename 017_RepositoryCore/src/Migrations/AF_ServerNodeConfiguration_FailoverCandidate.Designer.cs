namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AF_ServerNodeConfiguration_FailoverCandidate : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AF_ServerNodeConfiguration_FailoverCandidate));
        
        string IMigrationMetadata.Id
        {
            get { return "201611141344332_AF_ServerNodeConfiguration_FailoverCandidate"; }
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
