using System.Collections.Generic;

namespace Garvovex.Connectors.Odbc.Services
{
    public class OdbcDriverService
    {
        /// <summary>
        /// The driver named in the connection properties (without its braces), else the DSN.
        /// </summary>
        public string GetConnectionType(IDictionary<string, string> properties)
        {
            if (properties.TryGetValue("driver", out var driver))
            {
                return driver.Trim('{', '}');
            }

            properties.TryGetValue("dsn", out var dsn);
            return dsn;
        }
    }
}
