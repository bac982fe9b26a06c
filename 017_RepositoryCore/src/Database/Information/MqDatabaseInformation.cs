/*
 * Database information for the QSMQ connection; unlike the other kinds, it exposes a schema
 * handler that is created lazily on first access to SchemaHandler.
 */
using System;

namespace Repository.Core.Database.Information
{
	internal class MqDatabaseInformation : DatabaseInformation, IMqDatabaseInformation
	{
		private const string DEFAULT_DATABASE_NAME = "QSMQ";
		private readonly Lazy<IMqDatabaseSchemaHandler> _lazySchemaHandler;

		public MqDatabaseInformation(Lazy<IMqDatabaseSchemaHandler> lazySchemaHandler)
		{
			// The base constructor has already read the configuration before this assignment runs.
			_lazySchemaHandler = lazySchemaHandler;
		}

		public override string ConnectionStringName => DEFAULT_DATABASE_NAME;

		public override string DefaultDatabaseName => DEFAULT_DATABASE_NAME;

		public override IDatabaseSchemaHandler SchemaHandler => _lazySchemaHandler.Value;
	}
}
