// Stand-in for the maker's HTTP server layer: the X-Garvovex-Trace header, one trace id per service
// ("Proxy=...; Repository=..."), passed on to the services a call reaches.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvovex.Sense.Common.Communication.Server
{
    public class TraceValue
    {
        private readonly List<KeyValuePair<string, string>> _values = new List<KeyValuePair<string, string>>();

        public TraceValue(string headerValue = null)
        {
            foreach (var part in (headerValue ?? string.Empty).Split(';'))
            {
                var separator = part.IndexOf('=');
                if (separator > 0)
                {
                    this[part.Substring(0, separator).Trim()] = part.Substring(separator + 1).Trim();
                }
            }
        }

        public string this[string service]
        {
            get { return _values.Where(v => string.Equals(v.Key, service, StringComparison.OrdinalIgnoreCase)).Select(v => v.Value).FirstOrDefault(); }
            set
            {
                var index = _values.FindIndex(v => string.Equals(v.Key, service, StringComparison.OrdinalIgnoreCase));
                if (index >= 0) _values[index] = new KeyValuePair<string, string>(_values[index].Key, value);
                else _values.Add(new KeyValuePair<string, string>(service, value));
            }
        }

        public string Proxy { get => this["Proxy"]; set => this["Proxy"] = value; }
        public string Repository { get => this["Repository"]; set => this["Repository"] = value; }

        public override string ToString()
        {
            return string.Join("; ", _values.Where(v => !string.IsNullOrEmpty(v.Value)).Select(v => v.Key + "=" + v.Value));
        }
    }
}
