// Stand-in for the maker's REST framework (namespace Garvovex.Sense.Common.Communication.REST.Server.CallContext):
// the parsed X-Garvovex-Security header, "Key=Value; Flag; Key=Value2". A key may repeat; a key without a value
// holds the bool true.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvovex.Sense.Common.Communication.REST.Server.CallContext
{
    public class CallContextSecurity
    {
        private readonly List<KeyValuePair<string, object>> _parameters = new List<KeyValuePair<string, object>>();

        public CallContextSecurity(string securityString = null)
        {
            foreach (var part in (securityString ?? string.Empty).Split(';'))
            {
                var item = part.Trim();
                if (item.Length == 0) continue;
                var separator = item.IndexOf('=');
                if (separator < 0)
                {
                    _parameters.Add(new KeyValuePair<string, object>(item, true));
                }
                else
                {
                    _parameters.Add(new KeyValuePair<string, object>(item.Substring(0, separator).Trim(), item.Substring(separator + 1).Trim()));
                }
            }
        }

        /// <summary>Every value given for the key (case-insensitive), in header order; empty when absent.</summary>
        public IEnumerable<object> this[string key]
        {
            get { return _parameters.Where(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase)).Select(p => p.Value).ToList(); }
        }

        /// <summary>A security header string stands for its parsed form.</summary>
        public static implicit operator CallContextSecurity(string securityString)
        {
            return new CallContextSecurity(securityString);
        }

        public IEnumerable<string> Keys => _parameters.Select(p => p.Key).Distinct(StringComparer.OrdinalIgnoreCase);

        /// <summary>The header form again, leaving out the given keys (null leaves out none).</summary>
        public string ToString(List<string> excludedKeys)
        {
            return string.Join("; ", _parameters
                .Where(p => excludedKeys == null || !excludedKeys.Contains(p.Key, StringComparer.OrdinalIgnoreCase))
                .Select(p => p.Value is bool ? p.Key : p.Key + "=" + p.Value));
        }

        public override string ToString()
        {
            return ToString((List<string>)null);
        }
    }
}
