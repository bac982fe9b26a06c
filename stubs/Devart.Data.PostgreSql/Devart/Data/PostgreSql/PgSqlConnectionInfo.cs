// Stand-in for Devart.Data.PostgreSql.PgSqlConnectionInfo: the provider invariant name under which the ADO.NET
// factory and the Entity Framework provider are registered.
namespace Devart.Data.PostgreSql
{
    public static class PgSqlConnectionInfo
    {
        public const string InvariantName = "Devart.Data.PostgreSql";
    }
}
