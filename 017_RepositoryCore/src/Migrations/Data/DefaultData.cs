/*
 * Collects column names paired with default values, in the order they were added, and lets callers
 * enumerate them.
 */
using System.Collections;
using System.Collections.Generic;

namespace Repository.Core.Migrations.Data
{
    public class DefaultDataEntry
    {
        public DefaultDataEntry(string column, object defaultValue)
        {
            Column = column;
            DefaultValue = defaultValue;
        }

        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public string Column { get; private set; }
        public object DefaultValue { get; private set; }
    }

    internal class DefaultData : IDefaultData, IEnumerable<DefaultDataEntry>
    {
        private readonly List<DefaultDataEntry> _defaultValueEntries;

        public DefaultData()
        {
            _defaultValueEntries = new List<DefaultDataEntry>();
        }

        public IEnumerator<DefaultDataEntry> GetEnumerator() =>
            _defaultValueEntries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() =>
            GetEnumerator();

        /// <summary>
        /// Together with GetEnumerator, this Add lets DefaultData use collection initializer
        /// syntax. Duplicate columns are stored as given, with no checks.
        /// </summary>
        public void Add(string column, object defaultValue)
        {
            _defaultValueEntries.Add(new DefaultDataEntry(column, defaultValue));
        }
    }
}
