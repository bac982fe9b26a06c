using System;
using System.Data.SqlClient;
using System.Linq;

namespace Repository.Core.Migrations.Data
{
    /// <summary>
    /// Describes how to fetch value from data as a single object or as a refence.
    /// </summary>
    public interface IDataSelector
    {
        /// <summary>
        /// Table the value is read from.
        /// </summary>
        string Table { get; }
        string Column { get; }
        /// <summary>
        /// Alias for the column, so the same column name can be told apart when it comes from
        /// several tables.
        /// </summary>
        string ColumnAlias { get; }
        /// <summary>
        /// How the row refers to the data, when the value is not read directly.
        /// </summary>
        IReference Reference { get; }
        Type ColumnType { get; }
    }
}
