namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AF_AppObject_BlobId : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AF_AppObject_BlobId));
        
        string IMigrationMetadata.Id
        {
            get { return "201602260841366_AF_AppObject_BlobId"; }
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
