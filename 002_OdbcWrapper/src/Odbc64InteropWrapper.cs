/*
 * P/Invoke declarations for the 64-bit wrapper, with handles as IntPtr and SQLLEN-sized arguments
 * as long so they match a 64-bit ODBC call. Several functions appear twice: one overload passes an
 * attribute value as a pointer, the other passes the value itself as a 64-bit integer, since ODBC
 * accepts either in the same parameter. Functions taking text bind to the wide (W) entry points
 * with UTF-16 strings. Compared with the 32-bit set it adds the catalog, scrolling and
 * column-description calls that block fetching and metadata need.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace OdbcWrapper
{
    /// <summary>
    /// The ODBC driver manager functions used by OdbcWrapper64, with 64-bit SQLLEN/SQLPOINTER
    /// arguments. Mono maps odbc32.dll to unixODBC's libodbc.so.2 (its own dllmap).
    /// </summary>
    internal static class Odbc64InteropWrapper
    {
        private const string Odbc = "odbc32.dll";

        /// <summary>
        /// Unlike the 32-bit declaration, inputHandle is an IntPtr, so a full 64-bit parent handle
        /// is passed when allocating a connection or statement.
        /// </summary>
        [DllImport(Odbc)]
        internal static extern short SQLAllocHandle(short handleType, IntPtr inputHandle, out IntPtr outputHandle);

        [DllImport(Odbc)]
        internal static extern short SQLSetEnvAttr(IntPtr environmentHandle, int attribute, IntPtr value, int stringLength);

        /// <summary>
        /// This overload carries an integer setting itself in the pointer-sized slot, where the
        /// IntPtr overload passes a pointer.
        /// </summary>
        [DllImport(Odbc)]
        internal static extern short SQLSetEnvAttr(IntPtr environmentHandle, int attribute, long value, int stringLength);

        [DllImport(Odbc, CharSet = CharSet.Unicode, EntryPoint = "SQLDriverConnectW")]
        internal static extern short SQLDriverConnect(IntPtr dbcHandle, IntPtr windowHandle, string inConnectionString, short inConnectionStringLength, StringBuilder outConnectionString, short bufferLength, out short outConnectionStringLength, ushort driverCompletion);

        [DllImport(Odbc, CharSet = CharSet.Unicode, EntryPoint = "SQLExecDirectW")]
        internal static extern short SQLExecDirect(IntPtr stmtHandle, string statementText, int textLength);

        [DllImport(Odbc)]
        internal static extern short SQLBindCol(IntPtr stmtHandle, ushort columnNumber, short targetType, IntPtr targetValue, long bufferLength, out IntPtr strLenOrInd);

        /// <summary>
        /// HandleRef keeps the managed owner of the target buffer alive for the length of the call;
        /// strLenOrInd goes as a raw pointer that the driver writes on each later fetch.
        /// </summary>
        [DllImport(Odbc)]
        internal static extern short SQLBindCol(IntPtr stmtHandle, ushort columnNumber, short targetType, HandleRef targetValue, long bufferLength, IntPtr strLenOrInd);

        [DllImport(Odbc, CharSet = CharSet.Unicode, EntryPoint = "SQLTablesW")]
        internal static extern short SQLTables(IntPtr stmtHandle, string catalogName, short catalogNameLength, string schemaName, short schemaNameLength, string tableName, short tableNameLength, string tableType, short tableTypeLength);

        [DllImport(Odbc, CharSet = CharSet.Unicode, EntryPoint = "SQLForeignKeysW")]
        internal static extern short SQLForeignKeys(IntPtr stmtHandle, string pkCatalogName, int pkCatalogNameLength, string pkSchemaName, int pkSchemaNameLength, string pkTableName, int pkTableNameLength, string fkCatalogName, int fkCatalogNameLength, string fkSchemaName, int fkSchemaNameLength, string fkTableName, int fkTableNameLength);

        [DllImport(Odbc, CharSet = CharSet.Unicode, EntryPoint = "SQLColumnsW")]
        internal static extern short SQLColumns(IntPtr stmtHandle, string catalogName, short catalogNameLength, string schemaName, short schemaNameLength, string tableName, short tableNameLength, string columnName, short columnNameLength);

        [DllImport(Odbc)]
        internal static extern short SQLFetch(IntPtr stmtHandle);

        /// <summary>
        /// fetchOffset is ignored for SQL_FETCH_NEXT, the only direction FetchDirection defines;
        /// each call fills up to SQL_ATTR_ROW_ARRAY_SIZE rows of the bound buffers.
        /// </summary>
        [DllImport(Odbc)]
        internal static extern short SQLFetchScroll(IntPtr stmtHandle, short fetchOrientation, long fetchOffset);

        [DllImport(Odbc)]
        internal static extern short SQLSetStmtAttr(IntPtr stmtHandle, int attribute, IntPtr value, int stringLength);

        /// <summary>
        /// Integer statement attributes such as the row array size go through this overload;
        /// pointer attributes such as the row status array use the IntPtr one.
        /// </summary>
        [DllImport(Odbc)]
        internal static extern short SQLSetStmtAttr(IntPtr stmtHandle, int attribute, long value, int stringLength);

        [DllImport(Odbc)]
        internal static extern short SQLNumResultCols(IntPtr stmtHandle, out int columnCount);

        /// <summary>
        /// The outputs after columnName are raw pointers, so the caller supplies a buffer for each
        /// of name length, type, size, decimal digits and nullability, or IntPtr.Zero for one it
        /// does not need.
        /// </summary>
        [DllImport(Odbc, CharSet = CharSet.Unicode, EntryPoint = "SQLDescribeColW")]
        internal static extern short SQLDescribeCol(IntPtr stmtHandle, ushort columnNumber, StringBuilder columnName, short bufferLength, IntPtr nameLength, IntPtr dataType, IntPtr columnSize, IntPtr decimalDigits, IntPtr nullable);

        [DllImport(Odbc)]
        internal static extern short SQLGetConnectAttr(IntPtr dbcHandle, int attribute, out IntPtr value, int bufferLength, IntPtr stringLength);

        [DllImport(Odbc)]
        internal static extern short SQLFreeStmt(IntPtr stmtHandle, short option);

        [DllImport(Odbc)]
        internal static extern short SQLFreeEnv(IntPtr environmentHandle);

        [DllImport(Odbc)]
        internal static extern short SQLDisconnect(IntPtr dbcHandle);

        [DllImport(Odbc)]
        internal static extern short SQLFreeHandle(short handleType, IntPtr handle);
    }
}
