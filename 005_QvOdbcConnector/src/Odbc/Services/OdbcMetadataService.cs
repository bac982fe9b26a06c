/*
 * Lists a source's databases, owners, tables and fields for metadata browsing. Databases and
 * owners are read through the environment manager's wrapper. Tables and fields come from ODBC
 * catalog calls made by Catalog, which opens a fresh environment, connection and statement for
 * each call and returns rows of text. Table and field lists are kept in the shared table info
 * cache under a key built from the connection string and names, so a repeated request reaches the
 * driver only once until that cache is cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Garvovex.Connectors.Common.Metadata;
using Garvovex.Connectors.Common.Source;
using Garvovex.Connectors.Odbc.QvConnect;
using OdbcWrapper;

namespace Garvovex.Connectors.Odbc.Services
{
    /// <summary>
    /// Databases and owners come from the ODBC layer; tables and fields from the driver's catalog
    /// functions (SQLTables, SQLColumns), kept in the table info cache.
    /// </summary>
    public class OdbcMetadataService : ISourceMetadataService
    {
        /// <summary>
        /// Byte size of each bound column buffer. Bound as SQL_WCHAR, it holds at most 1279 UTF-16
        /// characters plus the terminator, and the driver truncates longer values.
        /// </summary>
        private const int MaxLength = 2560;
        private readonly OdbcEnvironmentManager environmentManager;
        private readonly TableInfoCacheService tableInfoCache;
        private readonly ISourceDataTypeMetadataService dataTypeMetadataService;

        public OdbcMetadataService(EnvironmentManager environmentManager, TableInfoCacheService tableInfoCache, ISourceDataTypeMetadataService dataTypeMetadataService)
        {
            // The cast throws InvalidCastException unless the registered manager is an
            // OdbcEnvironmentManager.
            this.environmentManager = (OdbcEnvironmentManager)environmentManager;
            this.tableInfoCache = tableInfoCache;
            this.dataTypeMetadataService = dataTypeMetadataService;
        }

        public IList<string> GetDatabases(ISourceConnection connection)
        {
            var odbc = (OdbcConnectorSourceConnection)connection;
            return environmentManager.OdbcWrapper.GetDatabaseNames(odbc.OdbcConnectionString, odbc.ConnectionType);
        }

        public IList<string> GetOwners(ISourceConnection connection, string database)
        {
            var odbc = (OdbcConnectorSourceConnection)connection;
            return environmentManager.OdbcWrapper.GetDatabaseOwners(odbc.OdbcConnectionString, odbc.ConnectionType);
        }

        public IList<string> GetTables(ISourceConnection connection, string database, string owner)
        {
            var connectionString = ((OdbcConnectorSourceConnection)connection).OdbcConnectionString;
            // The parts are joined with a newline so that, for example, database "ab" with owner
            // "c" and database "a" with owner "bc" get different keys; result column 3 of
            // SQLTables is TABLE_NAME.
            return tableInfoCache.Get(string.Join("\n", connectionString, database, owner), () =>
                Catalog(connectionString, stmt => Odbc64InteropWrapper.SQLTables(stmt, database, (short)NullableParamaters.NullTerminated, owner, (short)NullableParamaters.NullTerminated, "%", (short)NullableParamaters.NullTerminated, "TABLE,VIEW", (short)NullableParamaters.NullTerminated), 3)
                    .Select(row => row[0]).ToList());
        }

        public IList<SourceField> GetFields(ISourceConnection connection, string database, string owner, string table)
        {
            var connectionString = ((OdbcConnectorSourceConnection)connection).OdbcConnectionString;
            // SQLColumns result columns 4 and 5 are COLUMN_NAME and DATA_TYPE, so row[0] is the
            // name and row[1] is the SQL type code that is parsed and mapped to a field type.
            return tableInfoCache.Get(string.Join("\n", connectionString, database, owner, table), () =>
                Catalog(connectionString, stmt => Odbc64InteropWrapper.SQLColumns(stmt, database, (short)NullableParamaters.NullTerminated, owner, (short)NullableParamaters.NullTerminated, table, (short)NullableParamaters.NullTerminated, "%", (short)NullableParamaters.NullTerminated), 4, 5)
                    .Select(row => new SourceField { Name = row[0], Type = dataTypeMetadataService.GetFieldType(int.Parse(row[1])) }).ToList());
        }

        /// <summary>
        /// Runs one catalog function on its own connection and returns the given result columns of
        /// every row as text (null for SQL NULL).
        /// </summary>
        private static List<string[]> Catalog(string connectionString, Func<IntPtr, short> catalogFunction, params ushort[] columns)
        {
            IntPtr env = IntPtr.Zero, dbc = IntPtr.Zero, stmt = IntPtr.Zero;
            // Each requested column gets one output buffer and one 8-byte length indicator,
            // allocated from unmanaged memory and freed in the finally block.
            var buffers = columns.Select(c => Marshal.AllocHGlobal(MaxLength)).ToArray();
            var indicators = columns.Select(c => Marshal.AllocHGlobal(8)).ToArray();
            var rows = new List<string[]>();
            // Set only after SQLDriverConnect succeeds, so SQLDisconnect is called only on a
            // connected handle.
            bool connected = false;
            try
            {
                Check(Odbc64InteropWrapper.SQLAllocHandle((short)HandleType.Env, IntPtr.Zero, out env), "allocate environment handle", env, dbc, stmt);
                // ODBC requires the version attribute on the environment before a connection
                // handle can be allocated from it.
                Check(Odbc64InteropWrapper.SQLSetEnvAttr(env, SqlConstants.SQL_ATTR_ODBC_VERSION, new IntPtr(SqlConstants.SQL_OV_ODBC3), 0), "set ODBC version", env, dbc, stmt);
                Check(Odbc64InteropWrapper.SQLAllocHandle((short)HandleType.Dbc, env, out dbc), "allocate DBC handle", env, dbc, stmt);
                // NOPROMPT makes the driver fail instead of showing a dialog when the connection
                // string is incomplete.
                Check(Odbc64InteropWrapper.SQLDriverConnect(dbc, IntPtr.Zero, connectionString, (short)connectionString.Length, new StringBuilder(1024), 1024, out short length, SqlConstants.SQL_DRIVER_NOPROMPT), "connect to ODBC data source", env, dbc, stmt);
                connected = true;
                Check(Odbc64InteropWrapper.SQLAllocHandle((short)HandleType.Stmt, dbc, out stmt), "allocate SQL statement handle", env, dbc, stmt);
                Check(catalogFunction(stmt), "read the catalog", env, dbc, stmt);
                for (int i = 0; i < columns.Length; i++)
                {
                    // Buffer i receives result column columns[i] as wide text on every fetch,
                    // because the binding stays in force for the statement.
                    Check(Odbc64InteropWrapper.SQLBindCol(stmt, columns[i], SqlConstants.SQL_WCHAR, new HandleRef(null, buffers[i]), MaxLength, indicators[i]), "bind SQL column (" + columns[i] + ")", env, dbc, stmt);
                }

                short ret;
                // Fetching stops at the first return code other than success or success-with-info,
                // which includes SQL_NO_DATA after the last row.
                while ((ret = Odbc64InteropWrapper.SQLFetch(stmt)) == (short)SqlReturnCode.SqlSuccess || ret == (short)SqlReturnCode.SqlSuccessWithInfo)
                {
                    // An indicator of -1 is SQL_NULL_DATA and gives null; otherwise the buffer is
                    // read up to its terminator, so each row is copied out before the next fetch
                    // overwrites it.
                    rows.Add(columns.Select((c, i) => Marshal.ReadInt64(indicators[i]) == -1 ? null : Marshal.PtrToStringUni(buffers[i])).ToArray());
                }
            }
            finally
            {
                // Handles are released child first: the statement, then the disconnect, the
                // connection and the environment, each only if it was obtained.
                if (stmt != IntPtr.Zero)
                {
                    Odbc64InteropWrapper.SQLFreeHandle((short)HandleType.Stmt, stmt);
                }

                if (connected)
                {
                    Odbc64InteropWrapper.SQLDisconnect(dbc);
                }

                if (dbc != IntPtr.Zero)
                {
                    Odbc64InteropWrapper.SQLFreeHandle((short)HandleType.Dbc, dbc);
                }

                if (env != IntPtr.Zero)
                {
                    Odbc64InteropWrapper.SQLFreeHandle((short)HandleType.Env, env);
                }

                buffers.Concat(indicators).ToList().ForEach(Marshal.FreeHGlobal);
            }

            return rows;
        }

        private static void Check(short ret, string step, IntPtr env, IntPtr dbc, IntPtr stmt)
        {
            // Any code other than success or success-with-info throws with the driver's message,
            // which SQLError reads from the most specific of the handles passed in.
            if (ret != (short)SqlReturnCode.SqlSuccess && ret != (short)SqlReturnCode.SqlSuccessWithInfo)
            {
                var message = new StringBuilder(1024);
                // The 6-character buffer holds the five-character SQLSTATE and its terminator.
                Odbc32InteropWrapper.SQLError(env, dbc, stmt, new StringBuilder(6), out int nativeError, message, 1024, out short length);
                throw new Exception("ODBC connector: Unable to " + step + ": " + message);
            }
        }
    }
}
