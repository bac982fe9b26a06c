// Stand-in for Devart.Data.PostgreSql.Entity.Migrations.PgSqlConnectionInfo: the provider invariant name under which
// the ADO.NET factory, the Entity Framework provider and the migration SQL generator are registered.
namespace Devart.Data.PostgreSql.Entity.Migrations
{
    public static class PgSqlConnectionInfo
    {
        public const string InvariantName = "Devart.Data.PostgreSql";
    }
}
