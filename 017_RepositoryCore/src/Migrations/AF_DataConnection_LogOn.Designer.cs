namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AF_DataConnection_LogOn : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AF_DataConnection_LogOn));
        
        string IMigrationMetadata.Id
        {
            get { return "201603042042039_AF_DataConnection_LogOn"; }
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
