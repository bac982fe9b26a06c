/*
 * Runs administrative statements against the PostgreSQL server: checking pg_database for a
 * database name, and creating a database.
 */
using Repository.Core.Database.Information;

namespace Repository.Core.Database
{

	internal class PgAdmin : PgDatabase, IPgAdmin
	{
		private const string QUERY_DATABASE_EXIST = @"
			SELECT 1 AS result FROM pg_database WHERE datname = :p1
		";

		private const string QUERY_CREATE_DATABASE = @"
			CREATE DATABASE @databaseName
		";

		public PgAdmin(IAdminDatabaseInformation databaseInformation) : base(databaseInformation)
		{}

		public PgOperationResult DatabaseExists(string dbName)
		{
			// dbName is passed as the value bound to :p1.
			return OneExists(new DatabaseQuery(QUERY_DATABASE_EXIST, new object[] { dbName }));
		}

		public PgOperationResult CreateDatabase(string dbName)
		{
			// The name goes through DatabaseUtil.Quote and is substituted into the statement text,
			// because CREATE DATABASE takes an identifier rather than a bind parameter.
			return ExecuteNonQuery(new DatabaseQuery(DatabaseUtil.Substitute(QUERY_CREATE_DATABASE, "databaseName", DatabaseUtil.Quote(dbName))), 0);
		}
	}
}
