/*
 * Database information for the connection string named postgres, which also serves as the fallback
 * database name.
 */
namespace Repository.Core.Database.Information
{
	internal class AdminDatabaseInformation : DatabaseInformation, IAdminDatabaseInformation
	{
		private const string DEFAULT_DATABASE_NAME = "postgres";

		public override string ConnectionStringName => DEFAULT_DATABASE_NAME;
		public override string DefaultDatabaseName => DEFAULT_DATABASE_NAME;
	}
}
