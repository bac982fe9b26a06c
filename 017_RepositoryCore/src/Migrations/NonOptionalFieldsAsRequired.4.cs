using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;
using System.CodeDom.Compiler;

namespace Repository.Core.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class NonOptionalFieldsAsRequired : DbMigration, IMigrationMetadata
    {
    }
}
