// Stand-in for the maker's connector SDK factories (Garvovex.Connectors.Common.Factories).
using System;
using System.Collections.Generic;
using Garvovex.Connectors.Common.Source;

namespace Garvovex.Connectors.Common.Factories
{
    public interface ISourceConnectionFactory
    {
        ISourceConnection Create(string connectString);
    }

    /// <summary>
    /// Gets a new connection from the container for every connect string.
    /// </summary>
    public class DefaultSourceConnectionFactory : ISourceConnectionFactory
    {
        private readonly Func<ISourceConnection> newConnection;

        public DefaultSourceConnectionFactory(Func<ISourceConnection> newConnection)
        {
            this.newConnection = newConnection;
        }

        public ISourceConnection Create(string connectString)
        {
            var connection = newConnection();
            connection.Connect(connectString);
            return connection;
        }
    }

    /// <summary>
    /// Turns the engine's connect string into the data source's connection properties.
    /// </summary>
    public interface IConnectionPropertiesFactory
    {
        IDictionary<string, string> Create(string connectString);
    }

    /// <summary>
    /// The rows a query returns on a connection.
    /// </summary>
    public interface IConnectorSourceDataReaderFactory
    {
        IEnumerable<object[]> Create(ISourceConnection connection, string query);
    }
}
