/*
 * Database information for the QSR connection string, with QSR as the fallback database name.
 */
namespace Repository.Core.Database.Information
{
	internal class RepositoryDatabaseInformation : DatabaseInformation, IRepositoryDatabaseInformation
	{
		private const string DEFAULT_DATABASE_NAME = "QSR";

		public override string ConnectionStringName => DEFAULT_DATABASE_NAME;

		public override string DefaultDatabaseName => DEFAULT_DATABASE_NAME;
	}
}
