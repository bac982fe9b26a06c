// Stand-in for the maker's connector SDK services (Garvovex.Connectors.Common.Services).
using System;
using System.Collections.Generic;
using System.Data.Common;
using Garvovex.Connectors.Common.Factories;
using Garvovex.Connectors.Common.Metadata;
using Garvovex.Connectors.Common.Windows;
using Unity;

namespace Garvovex.Connectors.Common.Services
{
    public interface IQueryBuilderService
    {
        string BuildSelect(string owner, string table, IEnumerable<string> fields);
    }

    /// <summary>
    /// Takes the statement the engine sends and returns the query for the source.
    /// </summary>
    public interface IQueryParserService
    {
        string Parse(string statement);
    }

    public interface ITestConnectionService
    {
        /// <summary>
        /// Null when the connect string reaches the source, else the reason it does not.
        /// </summary>
        string Test(string connectString);
    }

    public class DefaultTestConnectionService : ITestConnectionService
    {
        private readonly ISourceConnectionFactory connectionFactory;
        private readonly ISourceMetadataService metadataService;

        public DefaultTestConnectionService(ISourceConnectionFactory connectionFactory, ISourceMetadataService metadataService)
        {
            this.connectionFactory = connectionFactory;
            this.metadataService = metadataService;
        }

        public string Test(string connectString)
        {
            try
            {
                metadataService.GetDatabases(connectionFactory.Create(connectString));
                return null;
            }
            catch (Exception exception)
            {
                return exception.Message;
            }
        }
    }

    /// <summary>
    /// Connect string and the editable properties shown in a connection dialog.
    /// </summary>
    public interface IPropertiesEditingAdapter
    {
        IDictionary<string, string> ToProperties(string connectString);

        string ToConnectString(IDictionary<string, string> properties);
    }

    public class DefaultPropertiesEditingAdapter : IPropertiesEditingAdapter
    {
        public IDictionary<string, string> ToProperties(string connectString)
        {
            var builder = new DbConnectionStringBuilder(true) { ConnectionString = connectString ?? string.Empty };
            var properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string key in builder.Keys)
            {
                properties[key] = Convert.ToString(builder[key]);
            }

            return properties;
        }

        public string ToConnectString(IDictionary<string, string> properties)
        {
            var builder = new DbConnectionStringBuilder(true);
            foreach (var property in properties)
            {
                builder[property.Key] = property.Value;
            }

            return builder.ConnectionString;
        }
    }

    /// <summary>
    /// Runs the named editor (connection or select) for the engine's edit request.
    /// </summary>
    public interface IEditRequestHandler
    {
        string Edit(string editorName, string connectString);
    }

    public class DefaultEditRequestHandler : IEditRequestHandler
    {
        private readonly IUnityContainer container;

        public DefaultEditRequestHandler(IUnityContainer container)
        {
            this.container = container;
        }

        public string Edit(string editorName, string connectString)
        {
            return container.Resolve<IEditorController>(editorName).Edit(connectString);
        }
    }

    /// <summary>
    /// Lets a connector change the select builder's properties before the dialog uses them.
    /// </summary>
    public interface ISelectPropertiesOverrider
    {
        IDictionary<string, string> Override(IDictionary<string, string> properties);
    }

    public class DefaultSelectPropertiesOverrider : ISelectPropertiesOverrider
    {
        public IDictionary<string, string> Override(IDictionary<string, string> properties)
        {
            return properties;
        }
    }
}
