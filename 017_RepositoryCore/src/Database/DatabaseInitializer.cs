/*
 * Makes sure each described database exists, then runs its optional schema handler. PostgreSQL is
 * checked and created through `IPgAdmin` result codes. SQL Server is handled directly with
 * SqlClient, on a connection string whose initial catalog is cleared because the target database
 * may not exist yet. A failed existence check only logs and returns false, which leads to a create
 * attempt. A failed create throws `InvalidOperationException`, which stops initialisation of any
 * remaining databases.
 */
using System;
using System.Security;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Garvovex.Sense.Logging;
using Repository.Core.Database.Information;

using Garvovex.Sense.ExtendedFramework.Extensions;

namespace Repository.Core.Database
{
    public class DatabaseInitializer : IDatabaseInitializer
    {
        private readonly IPgAdmin _pgAdmin;
        private readonly IQSLog _log;

        public DatabaseInitializer(IQSLogManager logManager, IPgAdmin pgAdmin)
        {
            _pgAdmin = pgAdmin;
            _log = logManager.GetLogger(Facility.Sense, GetType());
        }

        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        [SecurityCritical]
        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities", Justification = "As the _dbName value originates from the app.config, this is not an issue")]
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Not applicable as no ObjectDisposedException is thrown")]
        private bool DatabaseExists(IDatabaseInformation databaseInformation)
        {
            switch (databaseInformation.DatabaseType)
            {
                case DatabaseType.PostgreSql:
                    var dbKeyExistsRes = _pgAdmin.DatabaseExists(databaseInformation.DatabaseName);
                    if (dbKeyExistsRes.ErrorCode == PgErrorCode.Ok)
                    {
                        return true;
                    }

                    var errorMsg = dbKeyExistsRes.Message ?? dbKeyExistsRes.ErrorCode.ToString();

                    if (dbKeyExistsRes.ErrorCode == PgErrorCode.ConnectionError ||
                        dbKeyExistsRes.ErrorCode == PgErrorCode.AuthorizationError)
                    {
                        _log.Error($"Error connecting to PostgreSQL database service: {errorMsg}");
                    }
                    else
                    {
                        _log.Debug(
                            $"PostgreSQL database existance check for database '{databaseInformation.DatabaseName}' failed: {errorMsg}");
                    }

                    return false;
                case DatabaseType.SqlServer:
                    // Clearing `InitialCatalog` connects to the server's default database, so the
                    // query works before the target exists.
                    var connectionStringBuilder = new SqlConnectionStringBuilder
                    {
                        ConnectionString = databaseInformation.ConnectionString,
                        InitialCatalog = string.Empty
                    };
                    try
                    {
                        using (var connection = new SqlConnection(connectionStringBuilder.ConnectionString))
                        using (var command = new SqlCommand(
                            "SELECT database_id FROM sys.databases where name = @name",
                            connection))
                        {
                            // The name is passed as a parameter to the existence query rather than
                            // concatenated into it.
                            command.Parameters.AddWithValue("@name", databaseInformation.DatabaseName);
                            connection.Open();
                            var result = (int)command.ExecuteScalar();
                            connection.Close();
                            return result > 0;
                        }
                    }
                    catch (Exception ex)
                    {
                        _log.Debug(
                            $"SQL Server database existance check for '{databaseInformation.DatabaseName}' failed",
                            ex);
                        return false;
                    }
            }

            _log.Warn($"Database existance check not supported for provider '{databaseInformation.DatabaseProvider}'");
            return false;
        }

        /// <summary>
        /// Rejects an empty array. A null array makes `Any` throw `ArgumentNullException`.
        /// </summary>
        public void InitializeDatabases(params IDatabaseInformation[] databaseInformation)
        {
            if (!databaseInformation.Any())
            {
                throw new ArgumentException("No database information provided", nameof(databaseInformation));
            }

            InitializeDatabases((IEnumerable<IDatabaseInformation>)databaseInformation);
        }

        /// <summary>
        /// Processes entries in order with no empty check. `InitializeSchema` runs for existing and
        /// newly created databases alike.
        /// </summary>
        public void InitializeDatabases(IEnumerable<IDatabaseInformation> databaseInformation)
        {
            _log.Info("Database initialization starting..");
            foreach (var info in databaseInformation)
            {
                if (!DatabaseExists(info))
                {
                    CreateDatabase(info);
                }

                info.SchemaHandler?.InitializeSchema();
            }
            _log.Info("Database initialization complete");
        }

        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        [SecurityCritical]
        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities", Justification = "As the _dbName value originates from the app.config, this is not an issue")]
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Not applicable as no ObjectDisposedException is thrown")]
        private void CreateDatabase(IDatabaseInformation databaseInformation)
        {
            switch (databaseInformation.DatabaseType)
            {
                case DatabaseType.PostgreSql:
                    var createDbRes = _pgAdmin.CreateDatabase(databaseInformation.DatabaseName);

                    switch (createDbRes.ErrorCode)
                    {
                        case PgErrorCode.Ok:
                            _log.Info(
                                $"PostgreSQL database {databaseInformation.DatabaseName} was created successfully");
                            return;
                        case PgErrorCode.Exists:
                            _log.Info(
                                $"PostgreSQL database {databaseInformation.DatabaseName} already exists, will use existing database");
                            return;
                        case PgErrorCode.ConnectionError:
                        case PgErrorCode.AuthorizationError:
                            _log.Error($"Error connecting to Garvovex Sense Database Service: {createDbRes.Message}");
                            throw new InvalidOperationException("Error connecting to Garvovex Sense Database Service",
                                new InvalidOperationException(createDbRes.Message));
                        default:
                            _log.Error(
                                $"Initialize PostgreSQL database '{databaseInformation.DatabaseName}' failed: {createDbRes.Message}");
                            throw new InvalidOperationException(
                                $"Initialize PostgreSQL database '{databaseInformation.DatabaseName}' failed",
                                new InvalidOperationException(createDbRes.Message));
                    }
                case DatabaseType.SqlServer:
                    var connectionStringBuilder = new SqlConnectionStringBuilder
                    {
                        ConnectionString = databaseInformation.ConnectionString,
                        InitialCatalog = string.Empty
                    };

                    try
                    {
                        using (var connection = new SqlConnection(connectionStringBuilder.ConnectionString))
                        using (var command = new SqlCommand("CREATE DATABASE [" + databaseInformation.DatabaseName?.Replace("]", "]]") + "]",
                            connection))
                        {
                            connection.Open();
                            command.ExecuteNonQuery();
                            connection.Close();
                        }

                        _log.Info($"SQL Server database '{databaseInformation.DatabaseName}' was created successfully");
                    }
                    catch (Exception ex)
                    {
                        _log.Error($"Initialize SQL Server database '{databaseInformation.DatabaseName}' failed", ex);
                        throw new InvalidOperationException(
                            $"Initialize SQL Server database '{databaseInformation.DatabaseName}' failed. See Message for more info.",
                            ex);
                    }

                    break;
                // Database types other than PostgreSQL and SQL Server cannot be created and always
                // throw.
                default:
                    _log.Warn($"Database initialization not supported for provider '{databaseInformation.DatabaseProvider}'");
                    throw new InvalidOperationException(
                        $"Database initialization not supported for provider '{databaseInformation.DatabaseProvider}'");
            }
        }
    }
}
