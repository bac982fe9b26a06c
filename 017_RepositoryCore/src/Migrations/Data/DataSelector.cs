/*
 * Names one column to read, optionally with a table and a reference, and reports the type of its
 * values.
 */
using System.Collections.Generic;

namespace Repository.Core.Migrations.Data
{
    internal class DataSelector<T> : IDataSelector<T>
    {
        public DataSelector(string column) : this(null, column, null)
        {
        }
        
        public DataSelector(string table, string column, IReference reference)
        {
            // A MultiReference needs T to be exactly IEnumerable<X>; List<X> or an array fails the
            // check and throws ArgumentException.
            if (reference is MultiReference)
            {
                if (typeof(T).IsGenericType == false || typeof(T).GetGenericTypeDefinition() != typeof(IEnumerable<>))
                {
                    throw new System.ArgumentException("T must be of type IEnumerable<> when providing a MultiReference", nameof(reference));
                }
            }

            Table = table;
            Column = column;
            Reference = reference;
        }

        public string Table { get; }

        public string Column { get; }

        /// <summary>
        /// Table "Users" with column "Id" gives "Users_Id"; with no table it is just "Id".
        /// </summary>
        public string ColumnAlias => (Table != null ? Table + "_" : string.Empty) + Column;

        public IReference Reference { get; }

        /// <summary>
        /// With a MultiReference and T of IEnumerable&lt;int&gt; this is int; otherwise it is T.
        /// </summary>
        public System.Type ColumnType => Reference is MultiReference ? typeof(T).GetGenericArguments()[0] : typeof(T);
    }
}
