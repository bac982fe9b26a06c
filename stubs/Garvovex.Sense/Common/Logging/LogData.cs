// Stand-in for the maker's Garvovex.Sense.Common.Logging.LogData and ApplicationLogData: the named column
// values of one log entry, starting with the proxy session and the given extra columns.
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Logging;

namespace Garvovex.Sense.Common.Logging
{
    public class LogData : ILogData
    {
        public const string ProxySessionIdColumn = "ProxySessionId";

        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();
        private readonly List<string> _columns = new List<string> { ProxySessionIdColumn };

        public LogData(string proxySessionId = null, IEnumerable<string> columns = null, IDictionary<string, string> values = null)
        {
            foreach (var column in columns ?? Enumerable.Empty<string>())
            {
                if (!_columns.Contains(column))
                    _columns.Add(column);
            }

            this[ProxySessionIdColumn] = proxySessionId;
            foreach (var value in values ?? new Dictionary<string, string>())
            {
                this[value.Key] = value.Value;
            }
        }

        public IEnumerable<string> Columns => _columns;

        public string this[string column]
        {
            get { return _values.TryGetValue(column, out var value) ? value : null; }
            set
            {
                if (!_columns.Contains(column))
                    _columns.Add(column);
                _values[column] = value;
            }
        }

        public override string ToString()
        {
            return string.Join("\t", _columns.Select(column => this[column] ?? string.Empty));
        }
    }

    /// <summary>Log data of an application log entry: the application's name is one more column.</summary>
    public class ApplicationLogData : LogData
    {
        public const string ApplicationNameColumn = "ApplicationName";

        public ApplicationLogData(string applicationName = null, string proxySessionId = null)
            : base(proxySessionId, new[] { ApplicationNameColumn })
        {
            this[ApplicationNameColumn] = applicationName;
        }
    }
}
