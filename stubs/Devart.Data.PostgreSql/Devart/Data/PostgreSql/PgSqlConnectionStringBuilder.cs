// Stand-in for Devart.Data.PostgreSql.PgSqlConnectionStringBuilder: edits a connection string; the keywords it
// writes are ones Npgsql reads.
using System;
using System.Data.Common;
using System.Globalization;

namespace Devart.Data.PostgreSql
{
    public class PgSqlConnectionStringBuilder : DbConnectionStringBuilder
    {
        public PgSqlConnectionStringBuilder(string connectionString) => ConnectionString = connectionString;

        public bool Pooling
        {
            get => !TryGetValue("Pooling", out object value) || Convert.ToBoolean(value, CultureInfo.InvariantCulture);
            set => this["Pooling"] = value;
        }

        /// <summary>Seconds between TCP keep-alive probes; 0 turns them off.</summary>
        public int KeepAlive
        {
            get => TryGetValue("Keepalive", out object value) ? Convert.ToInt32(value, CultureInfo.InvariantCulture) : 0;
            set => this["Keepalive"] = value;
        }
    }
}
