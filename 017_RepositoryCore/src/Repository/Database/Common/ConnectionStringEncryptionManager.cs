/*
 * Reads a named connection string from the executable's connectionStrings configuration section
 * and caches the raw text per requested name. It returns a new Devart PostgreSQL connection built
 * from that text, or null when nothing usable is found. The caller owns and must dispose the
 * returned connection.
 */
using Repository.Domain.Model;
using Garvovex.Sense.Logging;
using System;
using System.Configuration;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Collections.Concurrent;

namespace Repository.Core.Repository.Database.Common
{
    public static class ConnectionStringEncryptionManager
    {
        //Returns non-encrypted connectionString
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Factory method.")]
        public static DbConnection GetConnectionString(string connectionStringName)
        {
            // Names are compared case-insensitively and the first match wins. The cache key is the
            // exact name passed, so "Main" and "main" get separate entries. An unmatched name
            // caches an empty string, so later config changes are not seen for it.
            string connectionString = _unEncryptedConnectionStrings.GetOrAdd(connectionStringName, s =>
            {

                var section = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None)
                .GetSection("connectionStrings") as ConnectionStringsSection;

                string ConnectionStringValue = string.Empty;
                for (int i = 0; i < section.ConnectionStrings.Count; i++)
                {
                    if (string.Equals(section.ConnectionStrings[i].Name, s, StringComparison.OrdinalIgnoreCase))
                    {
                        ConnectionStringValue = section.ConnectionStrings[i].ConnectionString;
                        break;
                    }
                }
                return ConnectionStringValue;
            });

            // Both a missing entry and an entry with empty text lead to null rather than an
            // exception.
            if (string.IsNullOrEmpty(connectionString))
            {
                return null;
            }
            return new Devart.Data.PostgreSql.PgSqlConnection(connectionString);
        }

        /// <summary>
        /// Shared by all callers for the life of the process; the shown code never removes entries.
        /// </summary>
        public static ConcurrentDictionary<string, string> _unEncryptedConnectionStrings = new ConcurrentDictionary<string, string>();

    }
}
