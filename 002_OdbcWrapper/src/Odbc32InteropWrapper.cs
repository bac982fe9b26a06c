/*
 * P/Invoke declarations of the ODBC driver-manager functions for the 32-bit wrapper; handle and
 * length arguments such as SQLBindCol's buffer length stay 32 bits wide, and functions taking text
 * bind to their wide (W) entry points with UTF-16 strings.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace OdbcWrapper
{
    /// <summary>
    /// The ODBC driver manager functions used by OdbcWrapper32 (input handles and lengths as
    /// 32-bit values), and SQLError for both wrappers.
    /// </summary>
    internal static class Odbc32InteropWrapper
    {
        private const string Odbc = "odbc32.dll";

        /// <summary>
        /// inputHandle is an int here, so a parent environment or connection handle is passed as a
        /// 32-bit value.
        /// </summary>
        [DllImport(Odbc)]
        internal static extern short SQLAllocHandle(short handleType, int inputHandle, out IntPtr outputHandle);

        [DllImport(Odbc)]
        internal static extern short SQLSetEnvAttr(IntPtr environmentHandle, int attribute, IntPtr value, int stringLength);

        /// <summary>
        /// Lengths of the wide connection strings count characters; -3
        /// (NullParamaters.NullTerminated) marks a null-terminated input, and
        /// outConnectionStringLength reports the length of the completed string.
        /// </summary>
        [DllImport(Odbc, CharSet = CharSet.Unicode, EntryPoint = "SQLDriverConnectW")]
        internal static extern short SQLDriverConnect(IntPtr dbcHandle, IntPtr windowHandle, string inConnectionString, short inConnectionStringLength, StringBuilder outConnectionString, short bufferLength, out short outConnectionStringLength, ushort driverCompletion);

        [DllImport(Odbc, CharSet = CharSet.Unicode, EntryPoint = "SQLExecDirectW")]
        internal static extern short SQLExecDirect(IntPtr stmtHandle, string statementText, int textLength);

        [DllImport(Odbc)]
        internal static extern short SQLBindCol(IntPtr stmtHandle, ushort columnNumber, short targetType, IntPtr targetValue, int bufferLength, out IntPtr strLenOrInd);

        [DllImport(Odbc, CharSet = CharSet.Unicode, EntryPoint = "SQLTablesW")]
        internal static extern short SQLTables(IntPtr stmtHandle, string catalogName, short catalogNameLength, string schemaName, short schemaNameLength, string tableName, short tableNameLength, string tableType, short tableTypeLength);

        [DllImport(Odbc)]
        internal static extern short SQLFetch(IntPtr stmtHandle);

        /// <summary>
        /// Takes whichever of the three handles the error belongs to, with the others as
        /// IntPtr.Zero, and fills sqlState with the five-character state and messageText with up to
        /// bufferLength characters.
        /// </summary>
        [DllImport(Odbc, CharSet = CharSet.Unicode, EntryPoint = "SQLErrorW")]
        internal static extern short SQLError(IntPtr environmentHandle, IntPtr dbcHandle, IntPtr stmtHandle, StringBuilder sqlState, out int nativeError, StringBuilder messageText, short bufferLength, out short textLength);

        /// <summary>
        /// With the SqlClose option this closes the open cursor but keeps the statement handle for
        /// another statement.
        /// </summary>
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
