/*
 * Turns a query on a connected source into rows from the shared ODBC wrapper, passing the
 * connection's ODBC string and a rowset size read once when the factory is built.
 */
using System.Collections.Generic;
using Garvovex.Connectors.Common.Factories;
using Garvovex.Connectors.Common.Metadata;
using Garvovex.Connectors.Common.Source;
using Unity;

namespace Garvovex.Connectors.Odbc.QvConnect
{
    /// <summary>
    /// Rows of a query through the ODBC layer, fetched RowSetSize (connector metadata) rows at a time.
    /// </summary>
    public class OdbcConnectionDataReaderFactory : IConnectorSourceDataReaderFactory
    {
        private readonly OdbcEnvironmentManager environmentManager;
        private readonly int rowSetSize;

        public OdbcConnectionDataReaderFactory(EnvironmentManager environmentManager, [Dependency("ConnectorMetadata")] ConnectorMetadata connectorMetadata)
        {
            this.environmentManager = (OdbcEnvironmentManager)environmentManager;
            // int.Parse throws when the setting is not an integer, so a bad value fails as the
            // factory is built rather than at the first query.
            rowSetSize = int.Parse(connectorMetadata.Settings["RowSetSize"]);
        }

        public IEnumerable<object[]> Create(ISourceConnection connection, string query)
        {
            return environmentManager.OdbcWrapper.ExecuteQuery(query, ((OdbcConnectorSourceConnection)connection).OdbcConnectionString, rowSetSize);
        }
    }
}
