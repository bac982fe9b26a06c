/*
 * Base class that fixes what any ODBC access layer offers and picks its bitness; callers get an
 * IOdbcWrapper from Create and use only the abstract operations, which each variant implements
 * over its own P/Invoke declarations.
 */
using System;
using System.Collections.Generic;

namespace OdbcWrapper
{
    /// <summary>
    /// Base of the 32-bit and 64-bit ODBC wrappers; Create picks one by OdbcWrapperCreateMode.
    /// </summary>
    public abstract class OdbcWrapper : IOdbcWrapper
    {
        public static IOdbcWrapper Create(OdbcWrapperCreateMode mode)
        {
            // Automatic picks the 32-bit wrapper only in a 32-bit process; Odbc64, Automatic in a
            // 64-bit process and any other mode value fall through to OdbcWrapper64.
            if (mode == OdbcWrapperCreateMode.Odbc32 || (mode == OdbcWrapperCreateMode.Automatic && !Environment.Is64BitProcess))
            {
                return new OdbcWrapper32();
            }

            return new OdbcWrapper64();
        }

        public abstract IList<string> GetDatabaseNames(string connectionString, string connectionType);

        public abstract IList<string> GetDatabaseOwners(string connectionString, string connectionType);

        public abstract List<TableRelationsInfo> GetTableRelations(string connectionString, string catalog, string owner, string table);

        public abstract IEnumerable<object[]> ExecuteQuery(string query, string connectionString, int rowSetSize);

        public abstract void UnlockSimbaDriver(string connectionString);

        protected abstract void UnlockDriver(IntPtr stmtHandle);
    }
}
