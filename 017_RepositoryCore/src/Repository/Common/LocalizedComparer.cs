using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Repository.Core.Repository.Common
{
    /// <summary>
    /// Orders table values the way a user reads them: texts by the current culture, ignoring
    /// case; numbers, dates and other comparable values by their own order; empty values first.
    /// A row (a dictionary of column values) is compared by the column named at creation.
    /// </summary>
    public class LocalizedComparer : IComparer<object>
    {
        private readonly string _column;

        public LocalizedComparer(string column)
        {
            _column = column;
        }

        public int Compare(object x, object y)
        {
            x = ColumnValue(x);
            y = ColumnValue(y);
            if (x == null || y == null)
                return x == null ? (y == null ? 0 : -1) : 1;

            if (x is string || y is string)
                return string.Compare(Convert.ToString(x, CultureInfo.CurrentCulture), Convert.ToString(y, CultureInfo.CurrentCulture), CultureInfo.CurrentCulture, CompareOptions.IgnoreCase);

            if (x is IComparable comparable && x.GetType() == y.GetType())
                return comparable.CompareTo(y);

            return string.Compare(Convert.ToString(x, CultureInfo.CurrentCulture), Convert.ToString(y, CultureInfo.CurrentCulture), CultureInfo.CurrentCulture, CompareOptions.IgnoreCase);
        }

        private object ColumnValue(object value)
        {
            if (!string.IsNullOrEmpty(_column) && value is IDictionary row)
                return row.Contains(_column) ? row[_column] : null;
            return value;
        }
    }
}
