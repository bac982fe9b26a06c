/*
 * Dispatches the engine's JSON requests by method name: a select statement is built by the
 * injected query builder, table relations are read through the shared ODBC wrapper with the
 * connection's ODBC connection string, and any other name throws NotSupportedException.
 */
using System;
using System.Linq;
using Garvovex.Connectors.Common.JSON;
using Garvovex.Connectors.Common.Services;
using Garvovex.Connectors.Common.Source;
using Garvovex.Connectors.Odbc.QvConnect;
using Newtonsoft.Json.Linq;

namespace Garvovex.Connectors.Odbc.JSON
{
    /// <summary>
    /// The engine's generic requests: "getSelectStatement" (owner, table, fields) and
    /// "getTableRelations" (database, owner, table).
    /// </summary>
    public class JsonRequestHandler : IJsonRequestHandler
    {
        private readonly IQueryBuilderService queryBuilder;
        private readonly OdbcEnvironmentManager environmentManager;

        public JsonRequestHandler(IQueryBuilderService queryBuilder, EnvironmentManager environmentManager)
        {
            this.queryBuilder = queryBuilder;
            // The cast throws InvalidCastException if the container supplies any other
            // EnvironmentManager, so this handler works only with the ODBC one.
            this.environmentManager = (OdbcEnvironmentManager)environmentManager;
        }

        public JToken Handle(string method, JObject parameters, ISourceConnection connection)
        {
            switch (method)
            {
                case "getSelectStatement":
                    // A missing or null fields entry becomes an empty sequence, while a missing
                    // owner or table reaches BuildSelect as null.
                    return queryBuilder.BuildSelect((string)parameters["owner"], (string)parameters["table"], parameters["fields"]?.Values<string>() ?? Enumerable.Empty<string>());
                case "getTableRelations":
                    // The connection must be an OdbcConnectorSourceConnection on which Connect has
                    // run, since its connection string goes to the driver.
                    var relations = environmentManager.OdbcWrapper.GetTableRelations(((OdbcConnectorSourceConnection)connection).OdbcConnectionString,
                        (string)parameters["database"], (string)parameters["owner"], (string)parameters["table"]);
                    return JArray.FromObject(relations);
                default:
                    throw new NotSupportedException("Unknown method: " + method);
            }
        }
    }
}
