/*
 * Brings the PostgreSQL message-queue schema up to the newest version described in an embedded
 * JSON resource. The constructor loads and deserializes that resource once. InitializeSchema then
 * makes sure the version table exists, reads the current version from it, and runs the statements
 * of each newer version in ascending order. Databases of other types are left untouched.
 */
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Database.Information;
using Repository.Core.Database.QuerySupport;

namespace Repository.Core.Database
{
	internal class MqDatabaseSchemaHandler : PgDatabaseQuerySupport, IMqDatabaseSchemaHandler
	{
		private readonly MqSchemaDefinition _schema;

		public MqDatabaseSchemaHandler(IQSLogManager logManager, IMqDatabaseInformation databaseInformation) : base(logManager, databaseInformation)
		{
			// The resource is read and deserialized at construction, so malformed JSON makes the
			// constructor throw rather than InitializeSchema.
			string schemaJson = Assembly.GetExecutingAssembly().GetEmbeddedResource("Database.Resources.qsmq.json");
			_schema = JsonConvert.DeserializeObject<MqSchemaDefinition>(schemaJson);
		}

		public void InitializeSchema()
		{
			if (DatabaseInformation.DatabaseType != DatabaseType.PostgreSql)
			{
				return;
			}
			
			// Ensure that version table exists
			if (!ProcessResult("VersionHistory table existence check", TableExists(_schema.VersionTable.Name)))
			{
				// Create version table
				ExecuteNonQuery(new DatabaseQuery(_schema.VersionTable.Create), 0);
			}
			
			// Fetch current version
			if (!ProcessResult("Fetching version", ReadFirstRow(new DatabaseQuery(_schema.VersionTable.Query), "version", out string strVersion)) || !int.TryParse(strVersion, out int currentVersion))
			{
				// Reached both when the read fails and when the stored value is not an integer.
				throw new System.Exception("Failed to fetch QSMQ schema version");
			}

			// Find versions to apply
			MqSchemaDefinitionVersionSchema[] versionsToApply = _schema.Schema.Where(x => x.Version > currentVersion).OrderBy(x => x.Version).ToArray();

			if (!versionsToApply.Any())
			{
				_log.Info("QSMQ database schema is up-to-date, no changes applied");
				return;
			}
			
			// Iterate and apply
			foreach (MqSchemaDefinitionVersionSchema versionSchema in versionsToApply)
			{
				_log.Info(Format.AsInvariant($"Applying QSMQ database schema version {versionSchema.Version}.."));
				// Each version's statements are sent together as one DatabaseQuerySet, in the
				// order they are listed in the JSON.
				ExecuteNonQuery(new DatabaseQuerySet(versionSchema.Statements.Select(statement => new DatabaseQuery(statement))), 0);
			}
		}
		
		#pragma warning disable CA1812 // IL-code is emitted, so no warnings for this
		/// <summary>
		/// Mirrors the shape of the embedded JSON; property names must line up with its keys for
		/// deserialization to fill them.
		/// </summary>
		private class MqSchemaDefinition
		{
			public MqSchemaDefinitionVersionTable VersionTable { get; set; }
			
			public MqSchemaDefinitionVersionSchema[] Schema { get; set; }
		}

		/// <summary>
		/// Name is checked for existence, Create builds the table when it is missing, and Query
		/// must return a row whose version column holds an integer.
		/// </summary>
		private class MqSchemaDefinitionVersionTable
		{
			public string Name { get; set; }
			
			public string Create { get; set; }

			public string Query { get; set; }
		}

		private class MqSchemaDefinitionVersionSchema
		{
			public int Version { get; set; }
			
			public string[] Statements { get; set; }
		}
		#pragma warning restore CA1812
	}
}
