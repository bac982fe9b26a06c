/*
 * Starts the ODBC connector process by setting up logging from the application settings and the
 * optional second command-line argument. It then builds a Unity container that maps connector
 * service interfaces to ODBC-specific or default implementations, resolves the Server and passes
 * it the raw arguments. Most services are registered as container-held singletons. Source
 * connections, the two dialog windows and the metadata service are created anew on each resolve.
 * Startup failures and unhandled exceptions are both logged as fatal, and the process exit code
 * comes from Server.Run, or is 1 if startup throws.
 */
using System;
using Unity;
using Unity.Lifetime;
using GarvovexView.Qvx.QvxLibrary.Logging;
using Garvovex.Connectors.Common;
using Garvovex.Connectors.Common.Factories;
using Garvovex.Connectors.Common.JSON;
using Garvovex.Connectors.Common.Metadata;
using Garvovex.Connectors.Common.Services;
using Garvovex.Connectors.Common.Source;
using Garvovex.Connectors.Common.Utilities.EventAggregator;
using Garvovex.Connectors.Common.Windows;
using Garvovex.Connectors.Common.Windows.Connection;
using Garvovex.Connectors.Common.Windows.Select;
using Garvovex.Connectors.Odbc;
using Garvovex.Connectors.Odbc.JSON;
using Garvovex.Connectors.Odbc.QvConnect;
using Garvovex.Connectors.Odbc.Services;
using Garvovex.Connectors.Odbc.Windows;

namespace QvOdbcConnector
{
    public class Program
    {
        /// <summary>
        /// Shared by Main and the unhandled-exception handler, and only assigned after
        /// LoggingService.Configure has run.
        /// </summary>
        private static log4net.ILog log;

        /// <summary>
        /// The connector resolves WPF windows (SelectBuilderDialog, EditConnectionDialog), which
        /// must be created on a single-threaded apartment thread.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            // For args {"x", "y"} this yields "y"; with zero or one argument it is null. The same
            // value is passed to both logging setups.
            var environmentFlag = args.Length >= 2 ? args[1] : null;

            LoggingService.Configure(environmentFlag, Properties.Settings.Default.LoggingLevel,
                    Properties.Settings.Default.LoggingFormat, Properties.Settings.Default.MaximumFileSize,
                    Properties.Settings.Default.MaxSizeRollBackups);

            log = LoggingService.GetLog();

            // Gives the QVX library the same log4net logger, so both write through one configured
            // log.
            QvxLogger.Configure(log, environmentFlag, false);

            // Subscribed only after log is assigned, so the handler always has a configured
            // logging service to fetch from.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            try
            {
                log.Info("Configuring connector");
                var container = new UnityContainer();

                Configure(container);

                log.Info("Running server");
                var server = container.Resolve<Server>();
                // This is here to ensure that the QvxCommandsController object is resolved.
                var commandsController = container.Resolve<QvxCommandsController>();
                return server.Run(args);
            }
            catch (Exception exception)
            {
                // GetBaseException logs the innermost cause rather than a wrapping exception, such
                // as one raised while the container resolves a dependency chain.
                log.Fatal($"Unhandled exception.", exception.GetBaseException());
            }

            // Only reached when configuration or resolution throws, since a successful start
            // returns Server.Run's result.
            return 1;
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            log = LoggingService.GetLog();
            // ExceptionObject is typed as object, so this may log a non-Exception value as the
            // message.
            log.Fatal(e.ExceptionObject);
        }

        private static void Configure(IUnityContainer container)
        {
            // The resource name must match the embedded manifest name exactly, or
            // GetManifestResourceStream returns null instead of the XML stream.
            var connectorMetadata =
                ConnectorMetadataFactory.Create(typeof(OdbcConnectorSourceConnection).Assembly
                    .GetManifestResourceStream("Garvovex.Connectors.Odbc.ConnectorMetadata.xml"));
            // Registered under a name, so only injection points that ask for "ConnectorMetadata"
            // by name receive this instance.
            container.RegisterInstance<ConnectorMetadata>("ConnectorMetadata", connectorMetadata);
            container.RegisterType<Server>(new ContainerControlledLifetimeManager());

            // Common
            container.RegisterType<IConnectorMetadataService, ConnectorMetadataService>(
                new TransientLifetimeManager());

            container.RegisterType<IQueryBuilderService, OdbcQueryBuilderService>(
                new ContainerControlledLifetimeManager());

            container.RegisterType<IPropertiesEditingAdapter, DefaultPropertiesEditingAdapter>(
                new ContainerControlledLifetimeManager());

            container.RegisterType<IEditRequestHandler, DefaultEditRequestHandler>(
                new ContainerControlledLifetimeManager());

            container.RegisterType<ISourceConnectionFactory, DefaultSourceConnectionFactory>(
                new ContainerControlledLifetimeManager());

            container.RegisterType<ITestConnectionService, DefaultTestConnectionService>(
                new ContainerControlledLifetimeManager());

            // Connection Window Builder
            container.RegisterType<IEditorController, DefaultEditorController>(
                "ConnectionEditorController", new ContainerControlledLifetimeManager());

            // Select Builder
            container.RegisterType<IEditorController, DefaultEditorController>(
                "SelectEditorController", new ContainerControlledLifetimeManager());

            // Transient, so every resolve produces a new window instead of reusing one that may
            // already be closed.
            container.RegisterType<System.Windows.Window, SelectBuilderDialog>("SelectBuilderDialog",
                new TransientLifetimeManager());

            // Odbc
            container.RegisterType<EnvironmentManager, OdbcEnvironmentManager>(
                new ContainerControlledLifetimeManager());

            container.RegisterType<IConnectionPropertiesFactory, OdbcConnectionPropertiesFactory>(
                new ContainerControlledLifetimeManager());

            container.RegisterType<ISourceConnection, OdbcConnectorSourceConnection>(
                new TransientLifetimeManager());

            container.RegisterType<IJsonRequestHandler, JsonRequestHandler>(
                new ContainerControlledLifetimeManager());

            container.RegisterType<IQueryParserService, OdbcQueryParserService>(
                new ContainerControlledLifetimeManager());

            container.RegisterType<ISourceMetadataService, OdbcMetadataService>(
                new ContainerControlledLifetimeManager());

            container.RegisterType<IConnectorSourceDataReaderFactory, OdbcConnectionDataReaderFactory>(
                new ContainerControlledLifetimeManager());

            container.RegisterType<ISourceDataTypeMetadataService, OdbcDataTypeMetadataService>(
                new ContainerControlledLifetimeManager());

            container.RegisterType<OdbcDriverService>(new ContainerControlledLifetimeManager());

            container.RegisterType<TableInfoCacheService>(new ContainerControlledLifetimeManager());

            container.RegisterType<ISelectPropertiesOverrider, DefaultSelectPropertiesOverrider>(
                new ContainerControlledLifetimeManager());

            // Connection Dialog
            container.RegisterType<IConnectionDialogViewModel, ConnectionDialogViewModel>(
                new ContainerControlledLifetimeManager());

            container.RegisterType<System.Windows.Window, EditConnectionDialog>("ConnectionDialog",
                new TransientLifetimeManager());

            // Uses the same type and name as the earlier DefaultEditorController registration, and
            // Unity keeps the later one, so connection editing resolves to
            // CustomConnectionEditorController.
            container.RegisterType<IEditorController, CustomConnectionEditorController>(
                "ConnectionEditorController", new ContainerControlledLifetimeManager());

            // Event Aggregator
            container.RegisterType<IEventAggregator, EventAggregator>(new ContainerControlledLifetimeManager());
            // Resolving here creates the singleton at once, before any component that depends on
            // it is built.
            container.Resolve<IEventAggregator>();

            // QvConnect
            container.RegisterType<IQvxCommandsController, QvxCommandsController>(
                new ContainerControlledLifetimeManager());
            // Creates the commands controller during configuration, so it exists before Main
            // resolves the server.
            container.Resolve<IQvxCommandsController>();
        }
    }
}
