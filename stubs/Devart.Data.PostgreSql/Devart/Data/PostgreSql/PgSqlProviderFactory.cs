// Stand-in for Devart.Data.PostgreSql.PgSqlProviderFactory: the ADO.NET factory registered under
// PgSqlConnectionInfo.InvariantName, through which Entity Framework makes connections, commands and parameters.
using System.Data.Common;
using Npgsql;

namespace Devart.Data.PostgreSql
{
    public sealed class PgSqlProviderFactory : DbProviderFactory
    {
        public static readonly PgSqlProviderFactory Instance = new PgSqlProviderFactory();

        public override DbConnection CreateConnection() => new PgSqlConnection();

        public override DbCommand CreateCommand() => new PgSqlCommand();

        public override DbParameter CreateParameter() => new NpgsqlParameter();
    }
}
