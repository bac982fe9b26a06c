using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Repository.Core.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class InitialSchema : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager _Resources = new ResourceManager(typeof(InitialSchema));

        string IMigrationMetadata.Id
        {
            get { return "201405281120363_InitialSchema"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return _Resources.GetString("Target"); }
        }
    }
}
