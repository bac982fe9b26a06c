/*
 * Reads a named connection string from the application configuration during construction and
 * derives the provider, database type and database name from it. Subclasses supply the connection
 * string name and the fallback database name.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using Garvovex.Sense.ExtendedFramework.Extensions;

namespace Repository.Core.Database.Information
{
	internal abstract class DatabaseInformation : IDatabaseInformation
	{
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage",
			"CA2214:DoNotCallOverridableMethodsInConstructors")]
		protected DatabaseInformation()
		{
			// Runs in the base constructor, so the subclass's ConnectionStringName and
			// DefaultDatabaseName getters run before the subclass constructor body and must not
			// rely on fields set there.
			Initialize();
		}

		private void Initialize()
		{
			ConnectionStringSettings connectionStringSettings;
			try
			{
				connectionStringSettings = ConfigurationManager.ConnectionStrings[ConnectionStringName];
			}
			catch (Exception e)
			{
				throw new Exception(Format.AsInvariant($"Failed to fetch database connection string named {ConnectionStringName}"), e);
			}

			DatabaseProvider = connectionStringSettings.ProviderName;
			ConnectionString = connectionStringSettings.ConnectionString;

			var conStringBuilder = new System.Data.Common.DbConnectionStringBuilder() { ConnectionString = ConnectionString };
			string conStringDatabaseNameKey = null;

			// Provider matching is a case-insensitive substring test, so a provider name
			// containing PostgreSql takes the first branch. Any other provider leaves DatabaseType
			// at its default and finds no key, so the fallback name is used.
			if (DatabaseProvider.ToLowerInvariant().Contains("postgresql"))
			{
				DatabaseType = DatabaseType.PostgreSql;
				conStringDatabaseNameKey = conStringBuilder.Keys.Cast<string>().FirstOrDefault(x => x == "database");
			}
			else if (DatabaseProvider.ToLowerInvariant().Contains("sqlclient"))
			{
				DatabaseType = DatabaseType.SqlServer;
				// SQL Server connection strings may name the database with either the Database or
				// the Initial Catalog keyword, so both are accepted.
				conStringDatabaseNameKey = conStringBuilder.Keys.Cast<string>().FirstOrDefault(x => x == "database" || x == "initial catalog");
			}

			// Let's see if we can resolve database name from connection string, otherwise use configured database name
			DatabaseName = conStringDatabaseNameKey != null ? (string)conStringBuilder[conStringDatabaseNameKey] : DefaultDatabaseName;

		}

		public abstract string ConnectionStringName { get; }

		public abstract string DefaultDatabaseName { get; }

		public string DatabaseName { get; private set; }
		public string DatabaseProvider { get; private set; }

		public string ConnectionString { get; private set; }

		public DatabaseType DatabaseType { get; private set; }

		/// <summary>
		/// Null unless a subclass overrides it with a schema handler.
		/// </summary>
		public virtual IDatabaseSchemaHandler SchemaHandler => null;
	}
}
