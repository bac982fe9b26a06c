// Stand-in for Devart's Entity Framework 6 provider services for PostgreSQL (registered under
// PgSqlConnectionInfo.InvariantName): builds commands from command trees, gives the provider manifest, and checks for
// and creates the database through the server's maintenance database.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure.DependencyResolution;
using System.Data.Entity.Migrations.Sql;
using Devart.Data.PostgreSql.Entity.Migrations;
using Npgsql;

namespace Devart.Data.PostgreSql.Entity
{
    public sealed class PgSqlEntityProviderServices : DbProviderServices
    {
        public static readonly PgSqlEntityProviderServices Instance = new PgSqlEntityProviderServices();

        /// <summary>
        /// Registers the migration SQL generator under the invariant name, so Entity Framework builds a new database's
        /// schema through migrations.
        /// </summary>
        private PgSqlEntityProviderServices()
        {
            AddDependencyResolver(new SingletonDependencyResolver<Func<MigrationSqlGenerator>>(
                () => new PgSqlEntityMigrationSqlGenerator(), PgSqlConnectionInfo.InvariantName));
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            // Values of insert, update and delete commands travel as parameters; constants of queries are written into the
            // text, so a query's text and its parameter values describe it whole (batch statements embed query text).
            var parameters = commandTree is DbModificationCommandTree ? new List<NpgsqlParameter>() : null;
            var command = new PgSqlCommand(new PgSqlGenerator(providerManifest, parameters).Generate(commandTree));
            foreach (var parameter in commandTree.Parameters)
            {
                command.Parameters.Add(new NpgsqlParameter(parameter.Key,
                    PgSqlGenerator.DbTypeOf(((PrimitiveType)parameter.Value.EdmType).PrimitiveTypeKind)));
            }
            if (parameters != null)
            {
                command.Parameters.AddRange(parameters.ToArray());
            }
            return CreateCommandDefinition(command);
        }

        protected override string GetDbProviderManifestToken(DbConnection connection) => PgSqlProviderManifest.Token;

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => new PgSqlProviderManifest();

        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            return RunOnServer(connection, commandTimeout, "SELECT count(*) FROM pg_database WHERE datname = @name", true) is long count && count > 0;
        }

        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            RunOnServer(connection, commandTimeout,
                "CREATE DATABASE " + PgSqlGenerator.Quote(new NpgsqlConnectionStringBuilder(connection.ConnectionString).Database), false);
        }

        /// <summary>Runs a statement on the maintenance database "postgres" of the server the connection names.</summary>
        private static object RunOnServer(DbConnection connection, int? commandTimeout, string sql, bool scalar)
        {
            var builder = new NpgsqlConnectionStringBuilder(connection.ConnectionString);
            string database = builder.Database;
            builder.Database = "postgres";
            builder.Pooling = false;
            using (var server = new NpgsqlConnection(builder.ConnectionString))
            using (var command = new NpgsqlCommand(sql, server))
            {
                if (commandTimeout.HasValue)
                {
                    command.CommandTimeout = commandTimeout.Value;
                }
                command.Parameters.AddWithValue("name", database);
                try
                {
                    server.Open();
                    return scalar ? command.ExecuteScalar() : command.ExecuteNonQuery();
                }
                catch (NpgsqlException e)
                {
                    throw new PgSqlException(e, "08001");
                }
            }
        }
    }
}
