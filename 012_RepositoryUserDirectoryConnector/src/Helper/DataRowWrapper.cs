/*
 * Wraps a DataRow behind a string indexer; values that aren't strings, DBNull included, come back
 * as null, and an unknown column name still throws.
 */
using System.Data;

namespace Repository.UserDirectoryConnectors.ODBC.Helper
{
    public interface IDataRowWrapper
    {
        string this[string key] { get; }
    }

    class DataRowWrapper : IDataRowWrapper
    {
        private readonly DataRow _dataRow;
        public DataRowWrapper(DataRow dataRow)
        {
            _dataRow = dataRow;
        }

        public string this[string key] => _dataRow[key] as string;
    }
}
