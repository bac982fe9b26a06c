#pragma warning disable 1591

namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AF_AppObject_DraftObject_CF_AppObject_SourceObject : DbMigration, IMigrationMetadata
    {
        string IMigrationMetadata.Id
        {
            get { return "201411171602508_AF_AppObject_DraftObject_CF_AppObject_SourceObject"; }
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
