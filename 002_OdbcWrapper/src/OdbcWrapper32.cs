/*
 * Lists the catalogs or schemas that an ODBC data source reports, through the 32-bit native ODBC
 * entry points. GetDatabaseNames and GetDatabaseOwners both pass to GetDatabaseInfo. It allocates
 * environment, connection and statement handles in that order, connects without prompting, and
 * runs the driver unlock statement. It then binds five text columns and calls SQLTables with a
 * pattern that asks for catalogs or schemas. Each fetched row is appended to newline-joined
 * buffers, every acquired handle and native buffer is released in reverse order, and the chosen
 * buffer is split into a list, while a failed setup step throws with the driver's message from
 * GetSqlError.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;
using System.Text;

namespace OdbcWrapper
{
    /// <summary>
    /// Instances hold no state, so every listing call builds and tears down its own ODBC handles.
    /// </summary>
    internal class OdbcWrapper32 : OdbcWrapper
    {
        internal OdbcWrapper32() { }

        /// <summary>
        /// Returns the schema names the data source reports, through the SchemaList branch of
        /// GetDatabaseInfo.
        /// </summary>
        public override IList<string> GetDatabaseOwners(string connectionString, string connectionType)
        {
            return GetDatabaseInfo(connectionString, OdbcMetadataType.SchemaList);
        }

        public override List<TableRelationsInfo> GetTableRelations(string connectionString, string catalog, string owner, string table)
        {
            throw new NotImplementedException("x86 is not supported");
        }

        public override void UnlockSimbaDriver(string connectionString)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns catalog names through the DatabaseList branch of GetDatabaseInfo; if the driver
        /// returns no rows, the list is empty.
        /// </summary>
        public override IList<string> GetDatabaseNames(string connectionString, string connectionType)
        {
            return GetDatabaseInfo(connectionString, OdbcMetadataType.DatabaseList);
        }

        public override IEnumerable<object[]> ExecuteQuery(string query, string connectionString, int rowSetSize)
        {
            return null;
        }

        /// <summary>
        /// Executes the driver unlock statement on the given statement handle.
        /// </summary>
        /// <param name="stmtHandle">The handle of the ODBC statement.</param>
        protected override void UnlockDriver(IntPtr stmtHandle)
        {
            // The statement text comes from an embedded resource selected by ResourceMode.Mode86,
            // and its length is passed as an explicit character count.
            string statement = Utils.GetResource(ResourceMode.Mode86);
            // The return code is not checked, so GetDatabaseInfo carries on to the metadata query
            // whether or not this statement succeeds.
            Odbc32InteropWrapper.SQLExecDirect(stmtHandle, statement, statement.Length);
        }

        /// <summary>
        /// Return the most recent SQL error.
        /// </summary>
        /// <param name="environmentHandle">The ODBC environment handle.</param>
        /// <param name="dbcHandle">The ODBC database connection handle.</param>
        /// <param name="stmtHandle">The SQL statement handle.</param>
        /// <returns>The most recent SQL error as a string.</returns>
        private string GetSqlError(IntPtr environmentHandle, IntPtr dbcHandle, IntPtr stmtHandle)
        {
            StringBuilder messageText = new StringBuilder(10000);   // The buffer to contain the text of the SQL error
            StringBuilder sqlState = new StringBuilder(10000);       // The buffer to contain the 5-character SQL error
            int nativeError;
            short textLength;
            // ODBC takes the diagnostic from the statement handle if it is non-null, otherwise
            // from the connection, otherwise from the environment, so callers can pass handles
            // still at IntPtr.Zero. Only the message text is returned; the SQLSTATE and native
            // error code are discarded.
            Odbc32InteropWrapper.SQLError(environmentHandle, dbcHandle, stmtHandle, sqlState, out nativeError, messageText, 10000, out textLength);
            return messageText.ToString();
        }


        /// <summary>
        /// Gets database or schema names, depending on <paramref name="metadataType"/> value, using ODBC SQLTables function, see:
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/ms711831(v=vs.85).aspx
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="metadataType">Type of metadata - databases or schemas.</param>
        private IList<string> GetDatabaseInfo(string connectionString, OdbcMetadataType metadataType)
        {
            SqlReturnCode ret;                              // Contains the Return Code
            IntPtr environmentHandle = IntPtr.Zero;         // Environment Handle
            IntPtr dbcHandle = IntPtr.Zero;                 // Database Connection Handle
            IntPtr stmtHandle = IntPtr.Zero;                // Statement Handle
            IntPtr outHandleHelper = IntPtr.Zero;           // Helper handle - will be used in Marshal.PtrToStructure
            // Each of the five bound columns gets its own 2560-byte unmanaged buffer, which the
            // driver overwrites with the current row on every SQLFetch, so all five must stay
            // alive until the fetch loop ends.
            IntPtr tableCatalogName = Marshal.AllocHGlobal(2560);           // Table catalog name
            IntPtr tableSchemaName = Marshal.AllocHGlobal(2560);            // Table schema name
            IntPtr tableName = Marshal.AllocHGlobal(2560);                  // Table name
            IntPtr tableType = Marshal.AllocHGlobal(2560);                  // The type of the table
            IntPtr tableRemarks = Marshal.AllocHGlobal(2560);               // The remarks of the table
            // These flags record which resources were actually acquired, so the finally block
            // releases exactly those when a step throws partway through.
            bool environmentHandleAllocated = false;        // Environment handle is allocated?
            bool dbcHandleAllocated = false;                // Database Connection Handle is allocated?
            bool dbcConnected = false;                      // Database Connection Handle had sucessfully connected to database?
            bool stmtHandleAllocated = false;               // Statement Handle is allocated?
            // Each fetched row adds one line to every builder, so line n of each builder belongs
            // to the same row, though only catalogs or schemas is read at the end.
            StringBuilder catalogs = new StringBuilder();   // Contains all cataolgs
            StringBuilder schemas = new StringBuilder();    // Contains all schemas
            StringBuilder names = new StringBuilder();      // Contains all names
            StringBuilder types = new StringBuilder();      // Contains all types
            StringBuilder remarks = new StringBuilder();    // Contains all remarks
            // Receives the completed connection string from SQLDriverConnect; its capacity of 1024
            // matches the buffer length passed there.
            StringBuilder tempString = new StringBuilder(1024);
            try
            {
                // == Allocate environment handle == vvvvv

                ret = (SqlReturnCode)Odbc32InteropWrapper.SQLAllocHandle((short)HandleType.Env, SqlConstants.SQL_NULL_HANDLE, out environmentHandle);
                if (IsOk(ret))
                {
                    environmentHandleAllocated = true;
                }
                else
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_allocate_environment_handle__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                // Setting SQL_ATTR_ODBC_VERSION to SQL_OV_ODBC3 requests ODBC 3 behaviour. ODBC
                // requires this before a connection handle is allocated from the environment.
                ret = (SqlReturnCode)Odbc32InteropWrapper.SQLSetEnvAttr(environmentHandle, SqlConstants.SQL_ATTR_ODBC_VERSION, new System.IntPtr(SqlConstants.SQL_OV_ODBC3), 0);
                if (!IsOk(ret))
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_set_ODBC_version__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                // The connection handle is allocated from the environment handle, which is passed
                // here as a 32-bit integer.
                ret = (SqlReturnCode)Odbc32InteropWrapper.SQLAllocHandle((short)HandleType.Dbc, environmentHandle.ToInt32(), out dbcHandle);
                if (IsOk(ret))
                {
                    dbcHandleAllocated = true;
                }
                else
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_allocate_DBC_handle__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                short stringLengthPtr;
                // The zero window handle and SQL_DRIVER_NOPROMPT mean the driver never
                // shows a dialog. A connection string it cannot complete fails instead.
                ret = (SqlReturnCode)Odbc32InteropWrapper.SQLDriverConnect(dbcHandle, System.IntPtr.Zero, connectionString, (short)connectionString.Length, tempString, 1024, out stringLengthPtr, SqlConstants.SQL_DRIVER_NOPROMPT);
                if (IsOk(ret))
                {
                    dbcConnected = true;
                }
                else
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_connect_to_ODBC_data_source__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                // A statement handle can only be allocated on a connected connection, so this step
                // must follow SQLDriverConnect.
                ret = (SqlReturnCode)Odbc32InteropWrapper.SQLAllocHandle((short)HandleType.Stmt, dbcHandle.ToInt32(), out stmtHandle);
                if (IsOk(ret))
                {
                    stmtHandleAllocated = true;
                }
                else
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_allocate_SQL_statement_handle__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                // Runs on the same statement handle before the columns are bound and before
                // SQLTables executes.
                UnlockDriver(stmtHandle);

                // Columns 1 to 5 of an SQLTables result are catalog, schema, table name, table
                // type and remarks, in that order, which fixes the buffer bound to each index.
                // SqlCChar asks for ANSI text, which is read back below with PtrToStringAnsi.
                ret = (SqlReturnCode)Odbc32InteropWrapper.SQLBindCol(stmtHandle, 1, (short)SqlCDataType.SqlCChar, tableCatalogName, 2560, out outHandleHelper);
                if (!IsOk(ret))
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_bind_SQL_column__1___ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                ret = (SqlReturnCode)Odbc32InteropWrapper.SQLBindCol(stmtHandle, 2, (short)SqlCDataType.SqlCChar, tableSchemaName, 2560, out outHandleHelper);
                if (!IsOk(ret))
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_bind_SQL_column__2___ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                ret = (SqlReturnCode)Odbc32InteropWrapper.SQLBindCol(stmtHandle, 3, (short)SqlCDataType.SqlCChar, tableName, 2560, out outHandleHelper);
                if (!IsOk(ret))
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_bind_SQL_column__3___ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                ret = (SqlReturnCode)Odbc32InteropWrapper.SQLBindCol(stmtHandle, 4, (short)SqlCDataType.SqlCChar, tableType, 2560, out outHandleHelper);
                if (!IsOk(ret))
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_bind_SQL_column__4___ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                ret = (SqlReturnCode)Odbc32InteropWrapper.SQLBindCol(stmtHandle, 5, (short)SqlCDataType.SqlCChar, tableRemarks, 2560, out outHandleHelper);
                if (!IsOk(ret))
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_bind_SQL_column__5___ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                // With catalog '%' and empty schema and table names, SQLTables returns the list of
                // catalogs instead of tables. With schema '%' and empty catalog and table names,
                // it returns the list of schemas. Either way, each row carries one catalog or one
                // schema in the bound buffers.
                switch (metadataType)
                {
                    case OdbcMetadataType.DatabaseList:
                        ret = (SqlReturnCode)Odbc32InteropWrapper.SQLTables(stmtHandle, "%", (short)NullableParamaters.NullTerminated, "", (short)NullableParamaters.NullTerminated, "", (short)NullableParamaters.NullTerminated, "", (short)NullableParamaters.NullTerminated);
                        break;
                    case OdbcMetadataType.SchemaList:
                        ret = (SqlReturnCode)Odbc32InteropWrapper.SQLTables(stmtHandle, "", (short)NullableParamaters.NullTerminated, "%", (short)NullableParamaters.NullTerminated, "", (short)NullableParamaters.NullTerminated, "", (short)NullableParamaters.NullTerminated);
                        break;
                    default:
                        throw new ArgumentException(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_Unsupported_metadata_type);
                }

                if (!IsOk(ret))
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_execute_SQLTables__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                // IsOk also accepts SQL_SUCCESS_WITH_INFO, so a row whose text was cut to fit the
                // 2560-byte buffer is still read. The loop stops at the first other code, which is
                // either the end of the result set or a fetch error. A fetch error ends the
                // listing with the rows gathered so far rather than throwing.
                while (IsOk((SqlReturnCode)Odbc32InteropWrapper.SQLFetch(stmtHandle)))
                {
                    // The newline appended after each value is the row separator that the final
                    // Split relies on.
                    names.Append(Marshal.PtrToStringAnsi(tableName));
                    names.Append("\n");

                    catalogs.Append(Marshal.PtrToStringAnsi(tableCatalogName));
                    catalogs.Append("\n");

                    schemas.Append(Marshal.PtrToStringAnsi(tableSchemaName));
                    schemas.Append("\n");

                    types.Append(Marshal.PtrToStringAnsi(tableType));
                    types.Append("\n");

                    remarks.Append(Marshal.PtrToStringAnsi(tableRemarks));
                    remarks.Append("\n");
                }
            }
            finally
            {
                // Release runs in reverse order of acquisition. The statement cursor is closed
                // first, then the connection is disconnected before its handle is freed, and the
                // environment goes last, because ODBC will not free a connection that is still
                // connected. The five native buffers are freed unconditionally, since they were
                // allocated before the try.
                if (stmtHandleAllocated)
                {
                    Odbc32InteropWrapper.SQLFreeStmt(stmtHandle, (short)FreeStmtOption.SqlClose);
                }

                if (dbcConnected)
                {
                    Odbc32InteropWrapper.SQLDisconnect(dbcHandle);
                }

                if (dbcHandleAllocated)
                {
                    Odbc32InteropWrapper.SQLFreeHandle((short)HandleType.Dbc, dbcHandle);
                }

                if (environmentHandleAllocated)
                {
                    Odbc32InteropWrapper.SQLFreeEnv(environmentHandle);
                }

                Marshal.FreeHGlobal(tableCatalogName);
                Marshal.FreeHGlobal(tableSchemaName);
                Marshal.FreeHGlobal(tableName);
                Marshal.FreeHGlobal(tableType);
                Marshal.FreeHGlobal(tableRemarks);
            }

            // Runs after cleanup, so the handles are already released and only the managed
            // builders are used. Splitting on newline and dropping blank or whitespace-only pieces
            // removes the empty piece after the trailing separator and any row with no text, while
            // duplicates and order are kept. Example: catalogs holding "master\n\nsales\n" splits
            // into four pieces and returns [master, sales].
            switch (metadataType)
            {
                case OdbcMetadataType.DatabaseList:
                    return catalogs.ToString().Split(new char[] { '\n' }).Where(x => !string.IsNullOrWhiteSpace(x.Trim())).ToList();
                case OdbcMetadataType.SchemaList:
                    return schemas.ToString().Split(new char[] { '\n' }).Where(x => !string.IsNullOrWhiteSpace(x.Trim())).ToList();
                default:
                    // Unreachable for any value that got past the switch before SQLTables, because
                    // that switch already throws the same exception.
                    throw new ArgumentException(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_Unsupported_metadata_type);
            }
        }

        /// <summary>
        /// SQL_SUCCESS and SQL_SUCCESS_WITH_INFO count as success; SQL_NO_DATA, SQL_ERROR and every
        /// other code count as failure.
        /// </summary>
        private static bool IsOk(SqlReturnCode ret)
        {
            return ret == SqlReturnCode.SqlSuccess || ret == SqlReturnCode.SqlSuccessWithInfo;
        }
    }
}
