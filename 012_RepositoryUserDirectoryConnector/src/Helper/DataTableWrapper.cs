/*
 * Presents a DataTable's rows as DataRowWrapper instances so OdbcHelper can read metadata rows
 * through interfaces.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Repository.UserDirectoryConnectors.ODBC.Helper
{
    public interface IDataTableWrapper
    {
        IEnumerable<IDataRowWrapper> Rows { get; }
    }

    class DataTableWrapper : IDataTableWrapper
    {
        private readonly DataTable _dataTable;
        public DataTableWrapper(DataTable dataTable)
        {
            _dataTable = dataTable;
        }
        /// <summary>
        /// Each read of Rows starts a new lazy enumeration, wrapping each DataRow only when it is
        /// reached.
        /// </summary>
        public IEnumerable<IDataRowWrapper> Rows => ToIEnumerable(_dataTable.Rows.GetEnumerator());

        private static IEnumerable<IDataRowWrapper> ToIEnumerable(IEnumerator enumerator)
        {
            while (enumerator.MoveNext())
                yield return new DataRowWrapper((DataRow)enumerator.Current);
        }
    }
}
