// Stand-in for the maker's connector SDK metadata (Garvovex.Connectors.Common.Metadata): the connector's
// description read from its embedded XML, and the source metadata contracts.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Garvovex.Connectors.Common.Source;
using Unity;

namespace Garvovex.Connectors.Common.Metadata
{
    public class ConnectorMetadata
    {
        public string Name { get; set; }

        public string Version { get; set; }

        /// <summary>
        /// Every other child element of the root, by element name.
        /// </summary>
        public IDictionary<string, string> Settings { get; } = new Dictionary<string, string>();
    }

    public static class ConnectorMetadataFactory
    {
        public static ConnectorMetadata Create(Stream stream)
        {
            var root = XDocument.Load(stream).Root;
            var metadata = new ConnectorMetadata { Name = (string)root.Element("Name"), Version = (string)root.Element("Version") };
            foreach (var element in root.Elements().Where(e => e.Name != "Name" && e.Name != "Version"))
            {
                metadata.Settings[element.Name.LocalName] = element.Value;
            }

            return metadata;
        }
    }

    public interface IConnectorMetadataService
    {
        ConnectorMetadata GetConnectorMetadata();
    }

    public class ConnectorMetadataService : IConnectorMetadataService
    {
        private readonly ConnectorMetadata connectorMetadata;

        public ConnectorMetadataService([Dependency("ConnectorMetadata")] ConnectorMetadata connectorMetadata)
        {
            this.connectorMetadata = connectorMetadata;
        }

        public ConnectorMetadata GetConnectorMetadata()
        {
            return connectorMetadata;
        }
    }

    public class SourceField
    {
        public string Name { get; set; }

        public string Type { get; set; }
    }

    /// <summary>
    /// What the source holds: databases, their owners (schemas), tables and fields.
    /// </summary>
    public interface ISourceMetadataService
    {
        IList<string> GetDatabases(ISourceConnection connection);

        IList<string> GetOwners(ISourceConnection connection, string database);

        IList<string> GetTables(ISourceConnection connection, string database, string owner);

        IList<SourceField> GetFields(ISourceConnection connection, string database, string owner, string table);
    }

    /// <summary>
    /// The engine's field type for a source data type code.
    /// </summary>
    public interface ISourceDataTypeMetadataService
    {
        string GetFieldType(int sourceDataType);
    }
}
