using System;
using System.Collections.Generic;
using System.Data.Common;
using Garvovex.Connectors.Common.Factories;

namespace Garvovex.Connectors.Odbc
{
    /// <summary>
    /// The engine's connect string is "provider=...;" followed by the ODBC connection properties;
    /// the provider entry names this connector and is not passed to the driver.
    /// </summary>
    public class OdbcConnectionPropertiesFactory : IConnectionPropertiesFactory
    {
        public IDictionary<string, string> Create(string connectString)
        {
            var builder = new DbConnectionStringBuilder(true) { ConnectionString = connectString };
            var properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string key in builder.Keys)
            {
                if (!string.Equals(key, "provider", StringComparison.OrdinalIgnoreCase))
                {
                    properties[key] = Convert.ToString(builder[key]);
                }
            }

            return properties;
        }
    }
}
