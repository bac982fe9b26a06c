/*
 * Derives the ODBC connection string from the engine's connect string: the properties factory
 * splits it into name-value pairs, those pairs are rebuilt into a new string, and the driver
 * service works out the connection type from the same pairs.
 */
using System.Collections.Generic;
using System.Data.Common;
using Garvovex.Connectors.Common.Factories;
using Garvovex.Connectors.Common.Source;
using Garvovex.Connectors.Odbc.Services;

namespace Garvovex.Connectors.Odbc.QvConnect
{
    /// <summary>
    /// Holds the ODBC connection string and driver (connection type) of the engine's connect string.
    /// </summary>
    public class OdbcConnectorSourceConnection : ISourceConnection
    {
        private readonly IConnectionPropertiesFactory connectionPropertiesFactory;
        private readonly OdbcDriverService driverService;

        public OdbcConnectorSourceConnection(IConnectionPropertiesFactory connectionPropertiesFactory, OdbcDriverService driverService)
        {
            this.connectionPropertiesFactory = connectionPropertiesFactory;
            this.driverService = driverService;
        }

        public string OdbcConnectionString { get; private set; }

        public string ConnectionType { get; private set; }

        public void Connect(string connectString)
        {
            IDictionary<string, string> properties = connectionPropertiesFactory.Create(connectString);
            // useOdbcRules is true, so on rebuilding the string values needing quotes are enclosed
            // in ODBC braces instead of the default quoting.
            var builder = new DbConnectionStringBuilder(true);
            foreach (var property in properties)
            {
                builder[property.Key] = property.Value;
            }

            // Both properties stay null until Connect runs, and each later call replaces them.
            OdbcConnectionString = builder.ConnectionString;
            ConnectionType = driverService.GetConnectionType(properties);
        }
    }
}
