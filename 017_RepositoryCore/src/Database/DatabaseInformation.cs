/*
 * Reads the connection string named QSR from the application configuration and derives the
 * database type from its provider name and the database name from its keys.
 */
using System;
using System.Configuration;
using System.Data.Common;
using System.Linq;

namespace Repository.Core.Database
{
	public class DatabaseInformation : IDatabaseInformation
	{
		private const string DEFAULT_DATABASE_NAME = "QSR";
		public DatabaseType DatabaseType { get; private set; }
		public string DatabaseName { get; private set; }
		public string DatabaseProvider { get; private set; }

		public DatabaseInformation()
		{
			// With no QSR entry, connection is null and the constructor throws
			// NullReferenceException.
			var connection = ConfigurationManager.ConnectionStrings[DEFAULT_DATABASE_NAME];
			DatabaseProvider = connection.ProviderName.ToLowerInvariant();
			var connectionString = connection.ConnectionString;
			var connectionBuilder = new DbConnectionStringBuilder
			{
				ConnectionString = connectionString
			};
			    
			string databaseNameKey = null;

			if (DatabaseProvider.Contains("postgresql"))
			{
				DatabaseType = DatabaseType.PostgreSql;
				databaseNameKey = connectionBuilder.Keys?.Cast<string>().FirstOrDefault(x => x == "database");
			}
			else if (DatabaseProvider.Contains("sqlclient"))
			{
				DatabaseType = DatabaseType.SqlServer;
				databaseNameKey = connectionBuilder.Keys?.Cast<string>().FirstOrDefault(x => (x == "database" || x == "initial catalog"));
			}

			// Only PostgreSQL and SqlClient providers set DatabaseType and look for a key; for any
			// other provider, or when no database key is present, DatabaseName falls back to QSR.
			DatabaseName = databaseNameKey != null ? (string) connectionBuilder[databaseNameKey] : DEFAULT_DATABASE_NAME;
		}
	}
}
