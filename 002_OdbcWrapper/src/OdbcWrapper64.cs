/*
 * Wraps the native 64-bit ODBC API to list catalogs or schemas, read foreign-key relations and
 * stream query results as object arrays. The listing, relation and query paths each open an
 * environment, a connection and a statement handle in that order, then run UnlockDriver on the
 * statement before binding result columns. In a finally block, they release whatever was acquired
 * in reverse order, guided by one flag per handle. Connecting always goes through
 * GetSQLDriverConnectReturnCode, which retries, and a failed step throws with the driver's message
 * from GetSqlError appended. Result columns are bound to unmanaged or pinned managed buffers that
 * the driver overwrites on each fetch, so values are copied out before the next fetch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using Garvovex.Connectors.Common;


namespace OdbcWrapper
{
    /// <summary>
    /// Handles are locals of each method and are never stored in fields, so an instance keeps no
    /// connection state beyond simbaDriversSet.
    /// </summary>
    class OdbcWrapper64 : OdbcWrapper
    {
        //http://msdn.microsoft.com/en-us/library/ms710155(v=vs.85).aspx

        private HashSet<string> simbaDriversSet = new HashSet<string>();

        /// <summary>
        /// Internal, so code outside this assembly cannot construct it directly.
        /// </summary>
        internal OdbcWrapper64()
        {
        }

        public override IList<string> GetDatabaseOwners(string connectionString, string connectionType)
        {
            // Runs SQLTables in its schema-only form; connectionType only decides whether the
            // extra unlock runs.
            return this.GetDatabaseInfo(connectionString, OdbcMetadataType.SchemaList, connectionType);
        }

        public override IList<string> GetDatabaseNames(string connectionString, string connectionType)
        {
            // Runs SQLTables in its catalog-only form; connectionType only decides whether the
            // extra unlock runs.
            return this.GetDatabaseInfo(connectionString, OdbcMetadataType.DatabaseList, connectionType);
        }

        public override List<TableRelationsInfo> GetTableRelations(string connectionString, string catalog, string owner, string table)
        {
            // Each of the two GetTableRelationsInternal calls opens and closes its own connection.
            // The first names the table as the foreign-key side, the second as the primary-key
            // side. Rows are kept when the relevant side's catalog and owner equal the arguments,
            // ignoring case, and a null argument matches only a null column value because
            // string.Equals(null, null) is true. A self-referencing key meets both filters and so
            // appears twice.
            List<TableRelationsInfo> relationsInfo = new List<TableRelationsInfo>();
            // Find relations where reference table is in the same schema
            relationsInfo.AddRange(GetTableRelationsInternal(connectionString, catalog, owner, table, true).Where(ri => string.Equals(ri.FkCatalogName, catalog, StringComparison.OrdinalIgnoreCase) && string.Equals(ri.FkOwnerName, owner, StringComparison.OrdinalIgnoreCase)));
            // Find relations where primary table is in the same schema
            relationsInfo.AddRange(GetTableRelationsInternal(connectionString, catalog, owner, table, false).Where(ri => string.Equals(ri.PkCatalogName, catalog, StringComparison.OrdinalIgnoreCase) && string.Equals(ri.PkOwnerName, owner, StringComparison.OrdinalIgnoreCase)));
            // Rows from the dependent-side query come first, followed by rows from the
            // primary-side query.
            return relationsInfo;
        }

        protected override void UnlockDriver(IntPtr stmtHandle)
        {
            // The resource text is executed as a statement on the caller's statement handle. Every
            // caller does this right after allocating that handle and before binding columns or
            // running its own call.
            string driverUnlockKey = Utils.GetResource(ResourceMode.Mode64);

            // The return code is discarded, so an unsuccessful execution does not throw from this
            // method.
            Odbc64InteropWrapper.SQLExecDirect(stmtHandle, driverUnlockKey, driverUnlockKey.Length);
        }

        /// <summary>
        /// Reads one diagnostic record through SQLError and returns only its message text; the
        /// SQLSTATE and native error are filled but dropped. Callers pass IntPtr.Zero for handles
        /// not allocated yet, and SQLError uses the statement handle if it is set, otherwise the
        /// connection, otherwise the environment. Longer messages are cut to the 10000-character
        /// buffer.
        /// </summary>
        private static string GetSqlError(IntPtr environmentHandle, IntPtr dbcHandle, IntPtr stmtHandle)
        {
            StringBuilder errorMessage = new StringBuilder(10000);
            StringBuilder errorState = new StringBuilder(10000);
            int nativeError;
            short errorMsgSize;
            // Error message(s) will be returned via this variable
            Odbc32InteropWrapper.SQLError(environmentHandle, dbcHandle, stmtHandle, errorState, out nativeError, errorMessage, 10000, out errorMsgSize);
            return errorMessage.ToString();
        }

        /// <summary>
        /// Returns catalog or schema names, depending on metadataType, in the order the driver
        /// reports them. Blank names are dropped and duplicates are kept. Any failed setup step
        /// throws, while a fetch that stops early ends the list quietly.
        /// </summary>
        private IList<string> GetDatabaseInfo(string connectionString, OdbcMetadataType metadataType, string connectionType)
        {
            SqlReturnCode sqlReturn;
            IntPtr environmentHandle = IntPtr.Zero;
            IntPtr dbcHandle = IntPtr.Zero;
            IntPtr stmtHandle = IntPtr.Zero;

            IntPtr indicator;
            // Each flag becomes true only after its handle or connection succeeds, and the finally
            // block releases exactly the flagged ones, so an exception at any step cleans up only
            // what exists.
            bool envHOk = false;
            bool dbcHOk = false;
            bool dbcConnOk = false;
            bool stmtHOk = false;
            // With wide-character binding, each 2560-byte buffer holds at most 1279 UTF-16 units
            // plus the terminator. The driver truncates longer values, and the fetch still reports
            // success with info.
            const int MAX_LENGTH = 2560;

            // These buffers are allocated before the try and freed unconditionally in finally, so
            // they stay valid through the last SQLFetch that writes into them.
            IntPtr Catalog = Marshal.AllocHGlobal(MAX_LENGTH);
            IntPtr Table = Marshal.AllocHGlobal(MAX_LENGTH);
            IntPtr Schema = Marshal.AllocHGlobal(MAX_LENGTH);
            IntPtr Type = Marshal.AllocHGlobal(MAX_LENGTH);
            IntPtr Remarks = Marshal.AllocHGlobal(MAX_LENGTH);

            // One builder per SQLTables column. Every fetched row appends its value and a newline
            // to all five, and the result is later split back on newlines.
            StringBuilder databases = new StringBuilder();
            StringBuilder tables = new StringBuilder();
            StringBuilder schemas = new StringBuilder();
            StringBuilder tableTypes = new StringBuilder();
            StringBuilder tableRemarks = new StringBuilder();

            // Receives the driver-completed connection string; its capacity of 4096 is also the
            // buffer length passed to SQLDriverConnect.
            StringBuilder completedConnString = new StringBuilder(4096);
            try
            {
                //Allocate an environment handle
                sqlReturn = (SqlReturnCode) Odbc64InteropWrapper.SQLAllocHandle((short)HandleType.Env, IntPtr.Zero, out environmentHandle);
                if (OdbcWrapper64.IsOk(sqlReturn))
                {
                    envHOk = true;
                }
                else
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_allocate_environment_handle__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                //We want ODBC 3 support
                sqlReturn = (SqlReturnCode)Odbc64InteropWrapper.SQLSetEnvAttr(environmentHandle, SqlConstants.SQL_ATTR_ODBC_VERSION, new IntPtr(SqlConstants.SQL_OV_ODBC3), 0);
                // The ODBC version must be set on the environment before a connection handle is
                // allocated from it, which is why this step sits between the two allocations.
                if (!OdbcWrapper64.IsOk(sqlReturn))
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_set_ODBC_version__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                //Allocate a connection handle
                sqlReturn = (SqlReturnCode)Odbc64InteropWrapper.SQLAllocHandle((short)HandleType.Dbc, environmentHandle, out dbcHandle);
                if (OdbcWrapper64.IsOk(sqlReturn))
                {
                    dbcHOk = true;
                }
                else
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_allocate_DBC_handle__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                // Up to three connection attempts are made before this returns a failure code; the
                // method itself never throws.
                sqlReturn = OdbcWrapper64.GetSQLDriverConnectReturnCode(connectionString, dbcHandle, completedConnString);
                if (OdbcWrapper64.IsOk(sqlReturn))
                {
                    dbcConnOk = true;
                }
                else
                {
                    // Reached only after all retry attempts have failed.
                    LoggingService.GetLog().InfoFormat("Out of attempts : Wrapper64 - SQLDriverConnect 1");
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_connect_to_ODBC_data_source__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }
                
                //Allocate a statement handle
                sqlReturn = (SqlReturnCode) Odbc64InteropWrapper.SQLAllocHandle((short)HandleType.Stmt, dbcHandle, out stmtHandle);
                if (OdbcWrapper64.IsOk(sqlReturn))
                {
                    stmtHOk = true;
                } 
				else 
				{
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_allocate_SQL_statement_handle__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                // Runs on this statement handle before any column binding. For connection types in
                // simbaDriversSet, UnlockSimbaDriver then opens, uses and closes a second
                // connection with the same connection string before this method continues.
                this.UnlockDriver(stmtHandle);
                if (simbaDriversSet.Contains(connectionType))
                {
                    //Specific function is called for simba-built drivers like specific units for Salesforce or Google Spreadsheets
                    this.UnlockSimbaDriver(connectionString);
                }

                //Bind columns in statement handle to retrieve results of SQLTables
                sqlReturn = (SqlReturnCode) Odbc64InteropWrapper.SQLBindCol(stmtHandle, 1, SqlConstants.SQL_WCHAR, Catalog, MAX_LENGTH, out indicator);
                // Columns 1 to 5 of a SQLTables result are catalog, schema, table name, table type
                // and remarks, which match Catalog, Schema, Table, Type and Remarks in the order
                // bound here.
                if (!OdbcWrapper64.IsOk(sqlReturn))
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_bind_SQL_column__1___ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                sqlReturn = (SqlReturnCode) Odbc64InteropWrapper.SQLBindCol(stmtHandle, 2, SqlConstants.SQL_WCHAR, Schema, MAX_LENGTH, out indicator);
                if (!OdbcWrapper64.IsOk(sqlReturn))
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_bind_SQL_column__2___ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                sqlReturn = (SqlReturnCode) Odbc64InteropWrapper.SQLBindCol(stmtHandle, 3, SqlConstants.SQL_WCHAR, Table, MAX_LENGTH, out indicator);
                if (!OdbcWrapper64.IsOk(sqlReturn))
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_bind_SQL_column__3___ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                sqlReturn = (SqlReturnCode) Odbc64InteropWrapper.SQLBindCol(stmtHandle, 4, SqlConstants.SQL_WCHAR, Type, MAX_LENGTH, out indicator);
                if (!OdbcWrapper64.IsOk(sqlReturn))
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_bind_SQL_column__4___ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                sqlReturn = (SqlReturnCode) Odbc64InteropWrapper.SQLBindCol(stmtHandle, 5, SqlConstants.SQL_WCHAR, Remarks, MAX_LENGTH, out indicator);
                if (!OdbcWrapper64.IsOk(sqlReturn))
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_bind_SQL_column__5___ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                // Both forms pass empty strings for the other names. Under the ODBC SQLTables
                // rules, '%' as catalog with empty schema and table returns one row per catalog,
                // and '%' as schema with empty catalog and table returns one row per schema.
                switch (metadataType)
                {
                    case OdbcMetadataType.DatabaseList:
                        sqlReturn = (SqlReturnCode) Odbc64InteropWrapper.SQLTables(stmtHandle, @"%", (short)NullableParamaters.NullTerminated, "", (short)NullableParamaters.NullTerminated, "", (short)NullableParamaters.NullTerminated, "", (short)NullableParamaters.NullTerminated);
                        break;
                    case OdbcMetadataType.SchemaList:
                        sqlReturn = (SqlReturnCode) Odbc64InteropWrapper.SQLTables(stmtHandle, "", (short)NullableParamaters.NullTerminated, "%", (short)NullableParamaters.NullTerminated, "", (short)NullableParamaters.NullTerminated, "", (short)NullableParamaters.NullTerminated);
                        break;
                    default:
                        // Throws before SQLTables runs; the finally block still releases the
                        // handles and buffers acquired so far.
                        throw new ArgumentException(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_Unsupported_metadata_type);
                }
                if (!OdbcWrapper64.IsOk(sqlReturn))
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_execute_SQLTables__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                // Each successful SQLFetch overwrites all five buffers with the next row.
                // SQL_NO_DATA or an error ends the loop without throwing, so a fetch failure
                // yields the rows collected up to that point.
                while (OdbcWrapper64.IsOk((SqlReturnCode)Odbc64InteropWrapper.SQLFetch(stmtHandle)))
                {
                    // PtrToStringUni reads up to the first null character the driver wrote after
                    // the value.
                    schemas.Append(Marshal.PtrToStringUni(Schema));
                    schemas.Append("\n");
                    databases.Append(Marshal.PtrToStringUni(Catalog));
                    databases.Append("\n");
                    tables.Append(Marshal.PtrToStringUni(Table));
                    tables.Append("\n");
                    tableTypes.Append(Marshal.PtrToStringUni(Type));
                    tableTypes.Append("\n");
                    tableRemarks.Append(Marshal.PtrToStringUni(Remarks));
                    tableRemarks.Append("\n");
                }
            }
            finally
            {
                // SQL_CLOSE closes the open cursor.
                if (stmtHOk)
                {
                    Odbc64InteropWrapper.SQLFreeStmt(stmtHandle, (short)FreeStmtOption.SqlClose);
                }

                // Disconnecting must precede freeing the connection handle, because ODBC refuses
                // to free a handle that is still connected.
                if (dbcConnOk)
                {
                    Odbc64InteropWrapper.SQLDisconnect(dbcHandle);
                }

                if (dbcHOk)
                {
                    Odbc64InteropWrapper.SQLFreeHandle((short)HandleType.Dbc, dbcHandle);
                }

                // The environment is freed last because the connection handle was allocated from
                // it.
                if (envHOk)
                {
                    Odbc64InteropWrapper.SQLFreeEnv(environmentHandle);
                }

                // Freed however the try block exits, and only after the statement that referenced
                // them has been closed.
                Marshal.FreeHGlobal(Catalog);
                Marshal.FreeHGlobal(Table);
                Marshal.FreeHGlobal(Schema);
                Marshal.FreeHGlobal(Type);
                Marshal.FreeHGlobal(Remarks);
            }

            // For example, catalogs "A", "" and "B" build "A\n\nB\n". Splitting gives "A", "", "B"
            // and "", and the filter returns ["A", "B"]. Whitespace-only names are dropped too.
            switch (metadataType)
            {
                case OdbcMetadataType.DatabaseList:
                    return databases.ToString().Split('\n').Where(x => !String.IsNullOrWhiteSpace(x.Trim())).ToList();
                case OdbcMetadataType.SchemaList:
                    return schemas.ToString().Split('\n').Where(x => !String.IsNullOrWhiteSpace(x.Trim())).ToList();
                default:
                    throw new ArgumentException(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_Unsupported_metadata_type);
            }
        }

       
        /// <summary>
        /// Calls SQLDriverConnect at most three times on the same connection handle and returns the
        /// last return code without throwing. After a failed attempt it sleeps 2 seconds, except
        /// after the final attempt. With three failures, attemptsLeft goes 2 (fail, sleep), 1
        /// (fail, sleep), 0 (fail, loop ends), so the caller sees the error after about 4 seconds
        /// of waiting. A success on any attempt ends the loop at once.
        /// </summary>
        private static SqlReturnCode GetSQLDriverConnectReturnCode(string connectionString, IntPtr dbcHandle, StringBuilder completedConnString)
        {
            SqlReturnCode returnCode;
            short ccBufferLenOut;
            int attemptsLeft = 3;
            do
            {
                // The decrement comes first so that both the sleep check and the loop condition
                // see the attempts still remaining after this one.
                attemptsLeft--;
                // The driver writes the completed connection string back into a buffer of at most
                // 4096 chars. With SQL_DRIVER_NOPROMPT and a zero window handle, no dialog is
                // shown.
                returnCode = (SqlReturnCode)Odbc64InteropWrapper.SQLDriverConnect(dbcHandle, IntPtr.Zero, connectionString, (short)connectionString.Length, completedConnString, (short)completedConnString.Capacity, out ccBufferLenOut, SqlConstants.SQL_DRIVER_NOPROMPT);

                // This repeats the loop condition so that no sleep follows the last attempt.
                if (attemptsLeft > 0 && !OdbcWrapper64.IsOk(returnCode))
                {
                    LoggingService.GetLog().WarnFormat("Trying SQLDriverConnect : {0} attempts left", attemptsLeft);
                    System.Threading.Thread.Sleep(2000);
                }
            } while (attemptsLeft > 0 && !OdbcWrapper64.IsOk(returnCode));
            return returnCode;
        }


        /// <summary>
        /// Opens its own environment, connection and statement with the given connection string and
        /// reads connection attribute 30001 as a function pointer. It then calls that function with
        /// Utils.GetDriverUnlockKey(). A failed attribute read or a non-success result from the
        /// function throws. Nothing from this connection is returned, and the finally block
        /// releases what was acquired.
        /// </summary>
        public override void UnlockSimbaDriver(string connectionString)
        {
            IntPtr environmentHandle = IntPtr.Zero;
            IntPtr dbcHandle = IntPtr.Zero;
            IntPtr stmtHandle = IntPtr.Zero;

            bool envHOk = false;
            bool dbcHOk = false;
            bool dbcConnOk = false;
            bool stmtHOk = false;

            StringBuilder completedConnString = new StringBuilder(4096);
            try
            {
                //Allocate an environment handle
                if (OdbcWrapper64.IsOk((SqlReturnCode) Odbc64InteropWrapper.SQLAllocHandle(1, IntPtr.Zero, out environmentHandle)))
                {
                    envHOk = true;
                }
                else
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_allocate_environment_handle__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                //We want ODBC 3 support
                if (!OdbcWrapper64.IsOk((SqlReturnCode)Odbc64InteropWrapper.SQLSetEnvAttr(environmentHandle, 200, new IntPtr(3), 0)))
                {
                    // Reached when setting attribute 200, SQL_ATTR_ODBC_VERSION, to 3,
                    // SQL_OV_ODBC3, fails. These literals match the named constants used by the
                    // other methods, as do handle types 1, 2 and 3 for environment, connection and
                    // statement.
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_set_ODBC_version__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                //Allocate a connection handle
                if (OdbcWrapper64.IsOk((SqlReturnCode) Odbc64InteropWrapper.SQLAllocHandle(2, environmentHandle, out dbcHandle)))
                {
                    dbcHOk = true;
                }
                else
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_allocate_DBC_handle__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                // Uses the same three-attempt retry as the other paths, so a failing data source
                // delays this method by up to about 4 seconds before it throws.
                SqlReturnCode returnCode = GetSQLDriverConnectReturnCode(connectionString, dbcHandle, completedConnString);
                if (OdbcWrapper64.IsOk(returnCode))
                {
                    dbcConnOk = true;
                } else
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_connect_to_ODBC_data_source__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                //Allocate a statement handle
                if (OdbcWrapper64.IsOk((SqlReturnCode)Odbc64InteropWrapper.SQLAllocHandle(3, dbcHandle, out stmtHandle)))
                {
                    stmtHOk = true;
                }
                else
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_allocate_SQL_statement_handle__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                // Get address of unlock function from the driver
                IntPtr delegatedFunctionPointer = IntPtr.Zero;
                IntPtr attrValue = IntPtr.Zero;

                // The buffer length of -4 is SQL_IS_POINTER, which tells the driver that the
                // attribute is a pointer-sized value written into delegatedFunctionPointer.
                SqlReturnCode retValue = (SqlReturnCode)Odbc64InteropWrapper.SQLGetConnectAttr(dbcHandle, 30001 /* SQL_ATTR_DRIVER_UNLOCK_FUNCTION*/, out delegatedFunctionPointer, -4, attrValue);
                if (OdbcWrapper64.IsOk(retValue))
                {
                    string c_unlockKey = Utils.GetDriverUnlockKey();
                    // The delegate is built from the pointer on every call and used only inside
                    // this method, so no reference to it outlives the connection.
                    UnlockFunctionCallbackDelegate UnlockFunctionCallback = Marshal.GetDelegateForFunctionPointer<UnlockFunctionCallbackDelegate>(delegatedFunctionPointer);
                    // Its return is judged by IsOk like any ODBC return code, so success with info
                    // also passes.
                    if (!OdbcWrapper64.IsOk(UnlockFunctionCallback(c_unlockKey)))
                    {
                        throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_unlock_driver__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                    }
                } else
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_get_SQL_Connect_Attr__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }
			}
			finally 
			{
                if (stmtHOk)
                {
                    // Option 0 is SQL_CLOSE, the same value the other methods pass as
                    // FreeStmtOption.SqlClose.
                    Odbc64InteropWrapper.SQLFreeStmt(stmtHandle, 0);
                }
                if (envHOk)
                {
                    Odbc64InteropWrapper.SQLFreeEnv(environmentHandle);
                }

                if (dbcConnOk)
                {
                    Odbc64InteropWrapper.SQLDisconnect(dbcHandle);
                }

                if (dbcHOk)
                {
                    Odbc64InteropWrapper.SQLFreeHandle(2, dbcHandle);
                }
            }
        }


        /// <summary>
        /// getDependent chooses which side of SQLForeignKeys receives catalog, owner and tableName.
        /// True fills the foreign-key arguments and false the primary-key arguments, while the
        /// other three stay null with length 0. Under ODBC rules, naming the primary-key table
        /// returns keys in other tables that reference it, and naming the foreign-key table returns
        /// the keys it uses to reference others. Each fetched row becomes one TableRelationsInfo,
        /// so a multi-column key produces one entry per column.
        /// </summary>
        private List<TableRelationsInfo> GetTableRelationsInternal(string connectionString, string catalog, string owner, string tableName, bool getDependent)
        {
            List<TableRelationsInfo> relationsInfo = new List<TableRelationsInfo>();
            IntPtr environmentHandle = IntPtr.Zero;
            IntPtr dbcHandle = IntPtr.Zero;
            IntPtr stmtHandle = IntPtr.Zero;
            IntPtr indicator = IntPtr.Zero;

            // Same sizing as in GetDatabaseInfo: 2560 bytes per wide-character buffer, so 1279
            // characters plus the terminator.
            const int MAX_LENGTH = 2560;
            IntPtr PK_TABLE_CAT = Marshal.AllocHGlobal(MAX_LENGTH);
            IntPtr PK_TABLE_NAME = Marshal.AllocHGlobal(MAX_LENGTH);
            IntPtr PK_TABLE_SCHEM = Marshal.AllocHGlobal(MAX_LENGTH);
            IntPtr PK_COLUMN_NAME = Marshal.AllocHGlobal(MAX_LENGTH);
            IntPtr FK_TABLE_CAT = Marshal.AllocHGlobal(MAX_LENGTH);
            IntPtr FK_TABLE_NAME = Marshal.AllocHGlobal(MAX_LENGTH);
            IntPtr FK_TABLE_SCHEM = Marshal.AllocHGlobal(MAX_LENGTH);
            IntPtr FK_COLUMN_NAME = Marshal.AllocHGlobal(MAX_LENGTH);

            bool envHOk = false;
            bool dbcHOk = false;
            bool dbcConnOk = false;
            bool stmtHOk = false;

            StringBuilder completedConnString = new StringBuilder(4096);
            try
            {
                //Allocate an environment handle
                if (OdbcWrapper64.IsOk((SqlReturnCode) Odbc64InteropWrapper.SQLAllocHandle((short)HandleType.Env, IntPtr.Zero, out environmentHandle)))
                {
                    envHOk = true;
                }
                else
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_allocate_environment_handle__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                //We want ODBC 3 support
                if (!OdbcWrapper64.IsOk((SqlReturnCode)Odbc64InteropWrapper.SQLSetEnvAttr(environmentHandle, SqlConstants.SQL_ATTR_ODBC_VERSION, new IntPtr(SqlConstants.SQL_OV_ODBC3), 0)))
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_set_ODBC_version__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                //Allocate a connection handle
                if (OdbcWrapper64.IsOk((SqlReturnCode) Odbc64InteropWrapper.SQLAllocHandle((short)HandleType.Dbc, environmentHandle, out dbcHandle)))
                {
                    dbcHOk = true;
                }
                else
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_allocate_DBC_handle__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                SqlReturnCode returnCode = GetSQLDriverConnectReturnCode(connectionString, dbcHandle, completedConnString);
                if (OdbcWrapper64.IsOk(returnCode))
                {
                    dbcConnOk = true;
                }
                else
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_connect_to_ODBC_data_source__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                //Allocate a statement handle
                if (OdbcWrapper64.IsOk((SqlReturnCode) Odbc64InteropWrapper.SQLAllocHandle((short)HandleType.Stmt, dbcHandle, out stmtHandle))) {
                    stmtHOk = true;
                } else {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_allocate_SQL_statement_handle__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                // Runs before any column is bound, in the same position as in the other paths.
                this.UnlockDriver(stmtHandle);

                // The SQLForeignKeys result always has PKTABLE_CAT, PKTABLE_SCHEM, PKTABLE_NAME
                // and PKCOLUMN_NAME as columns 1 to 4 and the foreign-key counterparts as 5 to 8.
                // The buffers are bound to match that layout, with schema before table name.
                SqlBindInternal(stmtHandle, PK_TABLE_CAT, SqlConstants.SQL_WCHAR, MAX_LENGTH, 1, environmentHandle, dbcHandle, ref indicator);
                SqlBindInternal(stmtHandle, PK_TABLE_SCHEM, SqlConstants.SQL_WCHAR, MAX_LENGTH, 2, environmentHandle, dbcHandle, ref indicator);
                SqlBindInternal(stmtHandle, PK_TABLE_NAME, SqlConstants.SQL_WCHAR, MAX_LENGTH, 3, environmentHandle, dbcHandle, ref indicator);
                SqlBindInternal(stmtHandle, PK_COLUMN_NAME, SqlConstants.SQL_WCHAR, MAX_LENGTH, 4, environmentHandle, dbcHandle, ref indicator);
                SqlBindInternal(stmtHandle, FK_TABLE_CAT, SqlConstants.SQL_WCHAR, MAX_LENGTH, 5, environmentHandle, dbcHandle, ref indicator);
                SqlBindInternal(stmtHandle, FK_TABLE_SCHEM, SqlConstants.SQL_WCHAR, MAX_LENGTH, 6, environmentHandle, dbcHandle, ref indicator);
                SqlBindInternal(stmtHandle, FK_TABLE_NAME, SqlConstants.SQL_WCHAR, MAX_LENGTH, 7, environmentHandle, dbcHandle, ref indicator);
                SqlBindInternal(stmtHandle, FK_COLUMN_NAME, SqlConstants.SQL_WCHAR, MAX_LENGTH, 8, environmentHandle, dbcHandle, ref indicator);

                string fk_catalog = null;
                string fk_schema = null;
                string fk_table = null;
                string pk_catalog = null;
                string pk_schema = null;
                string pk_table = null;

                int fk_CatalogBufferLength = 0;
                int fk_SchemaBufferLength = 0;
                int fk_TableBufferLength = 0;
                int pk_CatalogBufferLength = 0;
                int pk_SchemaBufferLength = 0;
                int pk_TableBufferLength = 0;

                // A null name with length 0 means the argument is not supplied, so only the chosen
                // side constrains the search.
                if (getDependent)
                {
                    fk_catalog = catalog;
                    fk_CatalogBufferLength = (int)NullableParamaters.NullTerminated;
                    fk_schema = owner;
                    fk_SchemaBufferLength = (int)NullableParamaters.NullTerminated;
                    fk_table = tableName;
                    fk_TableBufferLength = (int)NullableParamaters.NullTerminated;
                }
                else
                {
                    pk_catalog = catalog;
                    pk_CatalogBufferLength = (int)NullableParamaters.NullTerminated;
                    pk_schema = owner;
                    pk_SchemaBufferLength = (int)NullableParamaters.NullTerminated;
                    pk_table = tableName;
                    pk_TableBufferLength = (int)NullableParamaters.NullTerminated;
                }
                // SQL_NTS marks the given names as null-terminated.
                SqlReturnCode foreignKeySqlReturn = (SqlReturnCode)Odbc64InteropWrapper.SQLForeignKeys(stmtHandle,
                    fk_catalog,
                    fk_CatalogBufferLength,
                    fk_schema,
                    fk_SchemaBufferLength,
                    fk_table,
                    fk_TableBufferLength,
                    pk_catalog,
                    pk_CatalogBufferLength,
                    pk_schema,
                    pk_SchemaBufferLength,
                    pk_table,
                    pk_TableBufferLength);
                if (!OdbcWrapper64.IsOk(foreignKeySqlReturn))
                {
                    throw new Exception("ODBC Wrapper: Unable to execute SQLForeignKeys: " + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                // As in GetDatabaseInfo, SQL_NO_DATA or an error ends the loop without throwing,
                // and each row's values are copied into a new object before the next fetch
                // overwrites the buffers.
                while (OdbcWrapper64.IsOk((SqlReturnCode)Odbc64InteropWrapper.SQLFetch(stmtHandle)))
                {
                    TableRelationsInfo info = new TableRelationsInfo()
                    {
                        PkCatalogName = Marshal.PtrToStringUni(PK_TABLE_CAT),
                        PkOwnerName = Marshal.PtrToStringUni(PK_TABLE_SCHEM),
                        PkTableName = Marshal.PtrToStringUni(PK_TABLE_NAME),
                        PkColumnName = Marshal.PtrToStringUni(PK_COLUMN_NAME),
                        FkCatalogName = Marshal.PtrToStringUni(FK_TABLE_CAT),
                        FkOwnerName = Marshal.PtrToStringUni(FK_TABLE_SCHEM),
                        FkTableName = Marshal.PtrToStringUni(FK_TABLE_NAME),
                        FkColumnName = Marshal.PtrToStringUni(FK_COLUMN_NAME),
                    };
                    relationsInfo.Add(info);
                }
            }
            finally
            {
                // Teardown is in reverse order of setup: cursor, connection, connection handle,
                // environment, then the eight buffers.
                if (stmtHOk)
                {
                    Odbc64InteropWrapper.SQLFreeStmt(stmtHandle, (short)FreeStmtOption.SqlClose);
                }

                if (dbcConnOk)
                {
                    Odbc64InteropWrapper.SQLDisconnect(dbcHandle);
                }

                if (dbcHOk)
                {
                    Odbc64InteropWrapper.SQLFreeHandle((short)HandleType.Dbc, dbcHandle);
                }

                if (envHOk)
                {
                    Odbc64InteropWrapper.SQLFreeEnv(environmentHandle);
                }

                Marshal.FreeHGlobal(PK_TABLE_CAT);
                Marshal.FreeHGlobal(PK_TABLE_NAME);
                Marshal.FreeHGlobal(PK_TABLE_SCHEM);
                Marshal.FreeHGlobal(PK_COLUMN_NAME);
                Marshal.FreeHGlobal(FK_TABLE_CAT);
                Marshal.FreeHGlobal(FK_TABLE_NAME);
                Marshal.FreeHGlobal(FK_TABLE_SCHEM);
                Marshal.FreeHGlobal(FK_COLUMN_NAME);
            }
            // When the driver reports no keys, the list is empty.
            return relationsInfo;
        }

        // The driver writes each fetched value's length through indicator, so it is the caller's, alive until the fetches end.
        private static void SqlBindInternal(IntPtr stmtHandle, IntPtr targetColumn, short columnType, int columnBufferLength, ushort columnNumber, IntPtr environmentHandle, IntPtr dbcHandle, ref IntPtr indicator)
        {
            var sqlReturn = (SqlReturnCode) Odbc64InteropWrapper.SQLBindCol(stmtHandle, columnNumber, columnType, targetColumn, columnBufferLength, out indicator);
            // A bind failure throws before SQLForeignKeys runs, and the caller's finally block
            // still releases the handles and buffers.
            if (!OdbcWrapper64.IsOk(sqlReturn))
            {
                throw new Exception($"ODBC Wrapper: Unable to bind SQL column ({columnNumber}): {GetSqlError(environmentHandle, dbcHandle, stmtHandle)}");
            }
        }

		#region Query execution specific methods

        /// <summary>
        /// This is an iterator method, so nothing is opened until the caller starts enumerating.
        /// The connection, statement and pinned buffers then stay alive between yields until
        /// enumeration ends or the enumerator is disposed, which runs the finally block. Each
        /// result column is bound column-wise to an array of rowSetSize elements, SQLFetchScroll
        /// fills up to rowSetSize rows per call, and each row is yielded as an object array in
        /// column order. Abandoning the enumerator without disposing it leaves the connection open.
        /// </summary>
        public override IEnumerable<Object[]> ExecuteQuery(string query, string connectionString, int rowSetSize)
        {
            IntPtr environmentHandle = IntPtr.Zero;
            IntPtr dbcHandle = IntPtr.Zero;
            IntPtr stmtHandle = IntPtr.Zero;
            // Out parameters to retrieve from SQLDescribeCol call
            List<IntPtr> outputValuesList = new List<IntPtr>();
            List<char[,]> outputValuesListStr = new List<char[,]>();
            // For each column, this holds the indicator array whose element i is the byte length
            // of row i's value in the current block, or -1 for SQL NULL.
            List<long[]> outputLenList = new List<long[]>();    

            bool envHOk = false;
            bool dbcHOk = false;
            bool dbcConnOk = false;
            bool stmtHOk = false;

            // Columns indicator and Status Data
            IntPtr rowsFetchedArray;
            IntPtr rowStatusArray;
            int rowsFetched = 0;
            // String columns get 2560 single-byte characters per row, with 5120-byte element
            // strides, in the bound block.
            const int MAX_COL_LENGTH = 2560;
            int maxColLengthBind;
            // Every GCHandle pinned for this query; all are freed together in finally, so bound
            // addresses stay fixed across all fetches.
            List<GCHandle> allocatedObjects = new List<GCHandle>();
            List<SqlDataTypes> listSqlDataTypes = new List<SqlDataTypes>();

            StringBuilder completedConnString = new StringBuilder(4096);

            try
            {
                //Allocate an environment handle
                SqlReturnCode returnCode = (SqlReturnCode)Odbc64InteropWrapper.SQLAllocHandle((short)HandleType.Env, IntPtr.Zero, out environmentHandle);
                if (OdbcWrapper64.IsOk(returnCode)) {
                    envHOk = true;
                }
                else {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_allocate_environment_handle__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }
                
                //We want ODBC 3 support
                returnCode = (SqlReturnCode)Odbc64InteropWrapper.SQLSetEnvAttr(environmentHandle, SqlConstants.SQL_ATTR_ODBC_VERSION, SqlConstants.SQL_OV_ODBC3, 0);
                if (!OdbcWrapper64.IsOk(returnCode)) {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_bind_SQL_column__1___ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }
                
                //Allocate a connection handle
                returnCode = (SqlReturnCode)Odbc64InteropWrapper.SQLAllocHandle((short)HandleType.Dbc, environmentHandle, out dbcHandle);
                if (OdbcWrapper64.IsOk(returnCode))
                {
                    dbcHOk = true;
                }
                else
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_allocate_DBC_handle__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                returnCode = OdbcWrapper64.GetSQLDriverConnectReturnCode(connectionString, dbcHandle, completedConnString);
                if (OdbcWrapper64.IsOk(returnCode))
                {
                    dbcConnOk = true;
                } else
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_connect_to_ODBC_data_source__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                //Allocate a statement handle
                returnCode = (SqlReturnCode) Odbc64InteropWrapper.SQLAllocHandle((short)HandleType.Stmt, dbcHandle, out stmtHandle);
                if (OdbcWrapper64.IsOk(returnCode))
                {
                    stmtHOk = true;
                } else {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_allocate_SQL_statement_handle__ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                UnlockDriver(stmtHandle);

                // Now lets retrieve the data from the query
                maxColLengthBind = MAX_COL_LENGTH;
                // Decimal and date columns use 100 chars per row, which is a 200-byte stride,
                // instead of the full string width.
                int maxDecimalLength = 100;
                // SQLNumResultCols writes the number of result columns into rowCount; the name
                // stands as it is.
                int rowCount = 0;

                //32-bit integers to receive values for the SQL_ATTR_ROWS_FETCHED_PTR and SQL_ATTR_ROW_STATUS_PTR statement 
                //attributes (the processing of which is explained later in this section).The application must not set a value 
                //for " pcrow" before invoking SQLExtendedFetch;SQLExtendedFetch requires " pcrow " to be a valid 
                //pointer to memory to which the driver can write.
                //If SQL_ATTR_ROWS_FETCHED_PTR is set, SQLExtendedFetch sets " pcrow " to the number of rows fetched 
                //(including error rows). If SQL_ATTR_ROWS_FETCHED_PTR is not set, SQLExtendedFetch does not return this count.
                //http://msdn.microsoft.com/en-us/library/ms711521(v=VS.85).aspx

                // Set the SQL_ATTR_ROW_BIND_TYPE statement attribute to use column-wise binding.
                returnCode = (SqlReturnCode)Odbc64InteropWrapper.SQLSetStmtAttr(stmtHandle, (int)StatementAttribute.SQL_ATTR_ROW_BIND_TYPE, SqlConstants.SQL_BIND_BY_COLUMN, SqlConstants.SQL_IS_INTEGER);
                // Column-wise binding means each bound buffer is an array holding one element per
                // row of the block.
                if (!OdbcWrapper64.IsOk(returnCode))
                {
                    throw new Exception("Error setting sql bind type" + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                // Specify the number of elements in each structure array.
                returnCode = (SqlReturnCode)Odbc64InteropWrapper.SQLSetStmtAttr(stmtHandle, (int)StatementAttribute.SQL_ATTR_ROW_ARRAY_SIZE, rowSetSize, SqlConstants.SQL_IS_INTEGER);
                // Sets how many rows each SQLFetchScroll fills, and therefore how long every bound
                // array must be.
                if (!OdbcWrapper64.IsOk(returnCode))
                {
                    throw new Exception("Error setting row size" + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                // Allocate memory for the row status array and the number of rows fetched.
                int[] int_rowStatusArray = new int[rowSetSize];
                // The driver writes one status code per row of the block into this array; pinning
                // keeps its address fixed for the driver.
                rowStatusArray = AllocatePinnedMemory(int_rowStatusArray, allocatedObjects);

                returnCode = (SqlReturnCode)Odbc64InteropWrapper.SQLSetStmtAttr(stmtHandle, (int)StatementAttribute.SQL_ATTR_ROW_STATUS_PTR, rowStatusArray, SqlConstants.SQL_IS_POINTER);
                // A long is boxed here, so this pins a separate 8-byte cell for
                // SQL_ATTR_ROWS_FETCHED_PTR. Reassigning rowCount later does not touch this cell.
                rowsFetchedArray = AllocatePinnedMemory(0L, allocatedObjects);

                // After each SQLFetchScroll, the driver writes the block's row count into this
                // pinned cell, which the loop reads with ReadInt64.
                returnCode = (SqlReturnCode)Odbc64InteropWrapper.SQLSetStmtAttr(stmtHandle, (int)StatementAttribute.SQL_ATTR_ROWS_FETCHED_PTR, rowsFetchedArray, SqlConstants.SQL_IS_POINTER);
            
                // Runs the caller's text exactly as given; no parameters are bound.
                returnCode = (SqlReturnCode)Odbc64InteropWrapper.SQLExecDirect(stmtHandle, query, query.Length);
                if (!OdbcWrapper64.IsOk(returnCode))
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_bind_SQL_column__1___ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }

                // A statement with no result set gives zero columns, so nothing is bound. The
                // first SQLFetchScroll then fails, which ends enumeration with no rows and no
                // exception.
                returnCode = (SqlReturnCode)Odbc64InteropWrapper.SQLNumResultCols(stmtHandle, out rowCount);
                if (!OdbcWrapper64.IsOk(returnCode))
                {
                    throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_bind_SQL_column__1___ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                }
                   
                //Bind the output
                for (ushort cCol = 1; cCol <= rowCount; cCol++)
                {
                    //Allocate memory for the column name and initialize the variables
                    StringBuilder columnNameValue = new StringBuilder(200);
                    
                    int columnNameLength = 0;
                    // Each describe output is boxed and then pinned, so the driver writes into the
                    // pinned box rather than the local. That is why the values are read back
                    // through the pointers after the call.
                    IntPtr columnNameLengthPtr = AllocatePinnedMemory(columnNameLength, allocatedObjects);

                    // To det the column data type
                    int columnDataType = 0;
                    IntPtr columnDataTypePtr = AllocatePinnedMemory(columnDataType, allocatedObjects);

                    long columnSize = 0;
                    // columnSize gets a 64-bit cell and is read back with ReadInt64, matching an
                    // 8-byte write.
                    IntPtr columnSizePtr = AllocatePinnedMemory(columnSize, allocatedObjects);

                    int decimalDigits = 0;
                    IntPtr decimalDigitsPtr = AllocatePinnedMemory(decimalDigits, allocatedObjects);

                    int isNullable = 0;
                    IntPtr isNullablePtr = AllocatePinnedMemory(isNullable, allocatedObjects);

                    // The column name buffer's capacity of 200 is passed as its length, so longer
                    // names are truncated.
                    returnCode = (SqlReturnCode)Odbc64InteropWrapper.SQLDescribeCol(stmtHandle, cCol, columnNameValue, (short)columnNameValue.Capacity, columnNameLengthPtr, columnDataTypePtr, columnSizePtr, decimalDigitsPtr, isNullablePtr);
                    if (!OdbcWrapper64.IsOk(returnCode))
                    {
                        throw new Exception("Error calling SQLDescribeCol" + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                    }

                    // Retrieve values after SQLDescribeCol
                    columnNameLength = Marshal.ReadInt32(columnNameLengthPtr);
                    columnDataType = Marshal.ReadInt32(columnDataTypePtr);
                    // Only the name length, data type and size are read back; the decimal-digit
                    // and nullability cells are filled but not used.
                    columnSize = Marshal.ReadInt64(columnSizePtr);

                    SqlDataTypes type = (SqlDataTypes)columnDataType; 
                    // Codes outside SqlDataTypes, and SQL_UNKNOWN_TYPE, fall back to SQL_VARCHAR,
                    // which sends the column down the string path.
                    if(!Enum.IsDefined(typeof(SqlDataTypes), type) || type == SqlDataTypes.SQL_UNKNOWN_TYPE)
                    {
                        type = SqlDataTypes.SQL_VARCHAR;
                    }
                    // Index j in listSqlDataTypes, outputValuesList and outputLenList always
                    // refers to column j+1, because all three are appended once per column in
                    // order.
                    listSqlDataTypes.Add(type);

                    //Allocate memory for rows fetched
                    long[] ResultArray = new long[rowSetSize];

                    // One 8-byte length per row, matching the driver's 64-bit length values; as a
                    // pinned array, the driver's writes show up in ResultArray itself.
                    IntPtr indicator = AllocatePinnedMemory(ResultArray, allocatedObjects);

                   
                    // Bind output columns in result set
                    ushort targetType = SqlConstants.SQL_C_CHAR;
                    // Defaults for the string path are SQL_C_CHAR with a 5120-byte element; the
                    // integer, decimal and date branches override them.
                    int elementLength = MAX_COL_LENGTH * 2;
                    HandleRef handleRef;
                    IntPtr intPtrTargetValuePtr;
                   
                    // SQL_INTEGER binds as SQL_C_LONG into an int[] with a 4-byte stride, so row i
                    // sits at byte i*4.
                    if (type == SqlDataTypes.SQL_INTEGER)
                    {
                        int[] intOutputValue = new int[rowSetSize];
                        intPtrTargetValuePtr = AllocatePinnedMemory(intOutputValue, allocatedObjects);
                        handleRef = new HandleRef(intOutputValue, intPtrTargetValuePtr);
                        elementLength = 4;
                        targetType = SqlConstants.SQL_C_LONG;
                    }
                    else if (type == SqlDataTypes.SQL_DECIMAL)
                    {
                        // A char[100, rowSetSize] array is one contiguous block of 100*rowSetSize
                        // UTF-16 chars. With a 200-byte element length the driver places row i at
                        // byte i*200, which always falls inside that block.
                        char[,] outputValue = new char[maxDecimalLength, rowSetSize];
                        intPtrTargetValuePtr = AllocatePinnedMemory(outputValue, allocatedObjects);
                        handleRef = new HandleRef(outputValue, intPtrTargetValuePtr);
                        elementLength = maxDecimalLength * 2;
                    }
                    else if (type == SqlDataTypes.SQL_TYPE_DATE)
                    {
                        // Dates use the same 200-byte text layout as decimals and are parsed from
                        // text after each fetch.
                        char[,] outputValue = new char[maxDecimalLength, rowSetSize];
                        intPtrTargetValuePtr = AllocatePinnedMemory(outputValue, allocatedObjects);
                        handleRef = new HandleRef(outputValue, intPtrTargetValuePtr);
                        elementLength = maxDecimalLength * 2;
                    }
                    else
                    {
                        // A char[2560, rowSetSize] array provides rowSetSize strides of 5120 bytes
                        // each, the element length set above.
                        char[,] outputValue = new char[MAX_COL_LENGTH, rowSetSize];
                        intPtrTargetValuePtr = AllocatePinnedMemory(outputValue, allocatedObjects);
                        handleRef = new HandleRef(outputValue, intPtrTargetValuePtr);
                    }

                    // The HandleRef keeps the array reachable during the call, and the pin keeps
                    // the address valid for every later fetch.
                    returnCode = (SqlReturnCode)Odbc64InteropWrapper.SQLBindCol(stmtHandle, cCol, (short)targetType, handleRef, elementLength, indicator);
                    if (!OdbcWrapper64.IsOk(returnCode))
                    {
                        throw new Exception(LocalizableResources.OdbcWrapper32_GetDatabaseInfo_ODBC_Wrapper__Unable_to_bind_SQL_column__1___ + GetSqlError(environmentHandle, dbcHandle, stmtHandle));
                    }

                    // Retrive data

                    outputValuesList.Add(intPtrTargetValuePtr);
                    // The buffer pointer and its indicator array are appended in column order, in
                    // step with listSqlDataTypes.
                    outputLenList.Add(ResultArray);

                }

                // Each call fills up to rowSetSize rows in every bound array. Any return other
                // than success or success with info, including SQL_NO_DATA, ends enumeration
                // without throwing.
                while ((returnCode = (SqlReturnCode)Odbc64InteropWrapper.SQLFetchScroll(stmtHandle, (short)FetchDirection.SQL_FETCH_NEXT, 0)) == SqlReturnCode.SqlSuccess || returnCode == SqlReturnCode.SqlSuccessWithInfo)
                {
                    // This is how many rows of the bound arrays are valid for this block; rows
                    // beyond it hold stale data from earlier blocks.
                    rowsFetched = (int)Marshal.ReadInt64(rowsFetchedArray);

                    System.Diagnostics.Trace.WriteLine("Rows fetched: " + rowsFetched.ToString());
                    for (int i = 0; i < rowsFetched; i++)
                    {
                        List<Object> value = new List<Object>();
                        int j = 0;
                        foreach (var item in outputValuesList)
                        {
                            // An indicator of -1 is SQL_NULL_DATA; the column's buffer for that
                            // row is not read.
                            if (outputLenList[j][i] == -1)
                            {
                                value.Add(null);
                            }
                            else if (listSqlDataTypes[j] == SqlDataTypes.SQL_INTEGER)
                            {
                                // Row i of an integer column sits at byte i*4 of its int[] block.
                                int intvalue = Marshal.ReadInt32(IntPtr.Add(item, i * 4));
                                value.Add(intvalue);
                            }
                            else if(listSqlDataTypes[j] == SqlDataTypes.SQL_DECIMAL)
                            {
                                // While getting decimal value from output we get decimal value as string
                                var str = Convert.ToDecimal(Marshal.PtrToStringAnsi(IntPtr.Add(item, i * (maxDecimalLength * 2))));

                                // The text read at byte i*200 was parsed just above using the
                                // current culture. Text it cannot parse throws out of the
                                // enumeration, and the finally block still releases everything.
                                value.Add(str);
                            }
                            else if (listSqlDataTypes[j] == SqlDataTypes.SQL_TYPE_DATE)
                            {
                                // While getting date value from output we get date value as string
                                var str = Convert.ToDateTime(Marshal.PtrToStringAnsi(IntPtr.Add(item, i * (maxDecimalLength * 2))));

                                // Parsed with Convert.ToDateTime under the current culture; a
                                // failure propagates the same way as for decimals.
                                value.Add(str);
                            }
                            else
                            {
                                // For example, row 3 of a string column starts at byte 3 * 5120 =
                                // 15360. PtrToStringAnsi reads single-byte text up to the first
                                // zero byte, which matches the SQL_C_CHAR binding.
                                var str = Marshal.PtrToStringAnsi(IntPtr.Add(item, i * (maxColLengthBind * 2)));
                                value.Add(str);
                            }
                            // j advances once per column, keeping it in step with the per-column
                            // lists.
                            j++;
                        }

                        // Values are already copied into managed objects, so the next
                        // SQLFetchScroll can overwrite the buffers safely after this yield.
                        yield return value.ToArray();
                    }
                    // A short block means the result is exhausted, so no further fetch is made.
                    // With rowSetSize 100 and 250 rows, the blocks are 100, 100 and 50, then the
                    // loop stops. With exactly 200 rows, the third SQLFetchScroll returns
                    // SQL_NO_DATA instead.
                    if (rowsFetched < rowSetSize)
                        break;
                }
            }
            finally
            {
                //Free allocated gc handled objects
                allocatedObjects.ForEach(gch => gch.Free());

                // Uses the same reverse-order teardown as the metadata methods. When enumeration
                // stops early, disposing the enumerator is what reaches this block.
                if (stmtHOk)
                {
                    Odbc64InteropWrapper.SQLFreeStmt(stmtHandle, (short)FreeStmtOption.SqlClose);
                }

                if (dbcConnOk)
                {
                    Odbc64InteropWrapper.SQLDisconnect(dbcHandle);
                }

                if (dbcHOk)
                {
                    Odbc64InteropWrapper.SQLFreeHandle((short)HandleType.Dbc, dbcHandle);
                }

                if (envHOk)
                {
                    Odbc64InteropWrapper.SQLFreeEnv(environmentHandle);
                }
            }
        }

        /// <summary>
        /// Pins the object and records its handle in the caller's list, which owns it until the
        /// handles are freed. A value-type argument is boxed first, so the pointer addresses the
        /// box rather than the caller's variable. Arrays are pinned in place, so driver writes
        /// appear in the managed array itself.
        /// </summary>
        private IntPtr AllocatePinnedMemory(object managedObject, List<GCHandle> allocatedObjects)
        {
            GCHandle gch = GCHandle.Alloc(managedObject, GCHandleType.Pinned);
            allocatedObjects.Add(gch);
            return gch.AddrOfPinnedObject();
        }
		#endregion

        private static bool IsOk(SqlReturnCode ret)
        {
            // Success with info counts as success in every check, so warnings such as truncation
            // never stop a step; SQL_NO_DATA, errors and all other codes count as failure.
            return ret == SqlReturnCode.SqlSuccess || ret == SqlReturnCode.SqlSuccessWithInfo;
        }

        /// <summary>
        /// Signature used to call the function pointer read from connection attribute 30001; its
        /// result goes through IsOk like any ODBC return code.
        /// </summary>
        delegate SqlReturnCode UnlockFunctionCallbackDelegate(string driverUnlockKey);

    }
}
