using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;

namespace Repository.Core.Migrations
{
    public sealed partial class NonOptionalFieldsAsRequired : DbMigration, IMigrationMetadata
    {
    }
}
