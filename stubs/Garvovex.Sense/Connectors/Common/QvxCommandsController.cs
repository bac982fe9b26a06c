// Stand-in for the maker's connector SDK commands controller (Garvovex.Connectors.Common.QvxCommandsController):
// runs each engine command on the connector's services.
using System;
using System.Linq;
using Garvovex.Connectors.Common.Factories;
using Garvovex.Connectors.Common.JSON;
using Garvovex.Connectors.Common.Metadata;
using Garvovex.Connectors.Common.Services;
using Garvovex.Connectors.Common.Source;
using Garvovex.Connectors.Common.Utilities.EventAggregator;
using Newtonsoft.Json.Linq;

namespace Garvovex.Connectors.Common
{
    public interface IQvxCommandsController
    {
        JToken Handle(JObject request);
    }

    public class QvxCommandsController : IQvxCommandsController
    {
        private readonly ISourceConnectionFactory connectionFactory;
        private readonly ISourceMetadataService metadataService;
        private readonly IConnectorSourceDataReaderFactory dataReaderFactory;
        private readonly IQueryParserService queryParser;
        private readonly ITestConnectionService testConnectionService;
        private readonly IJsonRequestHandler jsonRequestHandler;
        private readonly IEditRequestHandler editRequestHandler;
        private readonly IConnectorMetadataService connectorMetadataService;
        private readonly IEventAggregator eventAggregator;
        private ISourceConnection connection;

        public QvxCommandsController(Server server, ISourceConnectionFactory connectionFactory, ISourceMetadataService metadataService,
            IConnectorSourceDataReaderFactory dataReaderFactory, IQueryParserService queryParser, ITestConnectionService testConnectionService,
            IJsonRequestHandler jsonRequestHandler, IEditRequestHandler editRequestHandler, IConnectorMetadataService connectorMetadataService,
            IEventAggregator eventAggregator)
        {
            this.connectionFactory = connectionFactory;
            this.metadataService = metadataService;
            this.dataReaderFactory = dataReaderFactory;
            this.queryParser = queryParser;
            this.testConnectionService = testConnectionService;
            this.jsonRequestHandler = jsonRequestHandler;
            this.editRequestHandler = editRequestHandler;
            this.connectorMetadataService = connectorMetadataService;
            this.eventAggregator = eventAggregator;
            server.CommandHandler = Handle;
        }

        public JToken Handle(JObject request)
        {
            var command = (string)request["command"];
            var connectString = (string)request["connectString"];
            var database = (string)request["database"];
            var owner = (string)request["owner"];
            switch (command)
            {
                case "getInfo":
                    var metadata = connectorMetadataService.GetConnectorMetadata();
                    return new JObject { ["name"] = metadata.Name, ["version"] = metadata.Version };
                case "connect":
                    eventAggregator.Publish(new ConnectEvent());
                    connection = connectionFactory.Create(connectString);
                    return true;
                case "disconnect":
                    connection = null;
                    return true;
                case "terminate":
                    return true;
                case "testConnection":
                    return testConnectionService.Test(connectString);
                case "editConnection":
                    return editRequestHandler.Edit("ConnectionEditorController", connectString);
                case "editSelect":
                    return editRequestHandler.Edit("SelectEditorController", connectString);
                case "getDatabases":
                    return new JArray(metadataService.GetDatabases(Connection));
                case "getOwners":
                    return new JArray(metadataService.GetOwners(Connection, database));
                case "getTables":
                    return new JArray(metadataService.GetTables(Connection, database, owner));
                case "getFields":
                    return new JArray(metadataService.GetFields(Connection, database, owner, (string)request["table"]).Select(f => new JObject { ["name"] = f.Name, ["type"] = f.Type }));
                case "execute":
                    return new JArray(dataReaderFactory.Create(Connection, queryParser.Parse((string)request["statement"])).Select(row => new JArray(row)));
                case "generic":
                    return jsonRequestHandler.Handle((string)request["method"], (JObject)request["parameters"] ?? new JObject(), Connection);
                default:
                    throw new NotSupportedException("Unknown command: " + command);
            }
        }

        private ISourceConnection Connection => connection ?? throw new InvalidOperationException("Not connected");
    }
}
