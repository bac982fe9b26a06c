using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Autofac;
using Garvovex.RulesEngine;
using Garvovex.Sense.Common.Communication.Server;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Common.Security;
using Garvovex.Sense.Common.Security.Certificates;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Garvovex.Sense.Logging.Configuration;
using OdbcWrapper.Tests;
using Repository.Core;
using Repository.Core.Database;
using Repository.Core.Database.Information;
using Repository.Core.Migrations;
using Repository.Core.Migrations.Support;
using Repository.Domain.Util;

namespace Persistence.Tests
{
    /// <summary>
    /// A throwaway PostgreSQL with the service's connection strings pointed at it, and the service's container set up
    /// as Repository.exe -createdatabases does before its main phase: log manager, migration container, the databases
    /// created (QSMQ with its schema), the EF configuration.
    /// </summary>
    public sealed class PersistenceFixture : IDisposable
    {
        private readonly PostgresServer server = new PostgresServer();

        public PersistenceFixture()
        {
            // The container reads the entry assembly (the start-up lock's name); running this one's empty Main makes it so.
            AppDomain.CurrentDomain.ExecuteAssembly(typeof(PersistenceFixture).Assembly.Location);
            // Mono's System.Web puts in its own configuration system on first use (HttpUtility, which static content paths
            // use) and reads the file again: so it comes first, then the strings are pointed at the server.
            System.Web.HttpUtility.UrlEncode(" ");
            // The code reads its connection strings from the configuration alone, and the server's port is only known now.
            var port = Regex.Match(server.ConnectionString, @"Port=(\d+)").Groups[1].Value;
            var readOnly = typeof(ConfigurationElement).GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                .First(field => field.FieldType == typeof(bool) && field.Name.ToLowerInvariant().Contains("readonly"));
            foreach (ConnectionStringSettings settings in ConfigurationManager.ConnectionStrings)
            {
                readOnly.SetValue(settings, false);
                settings.ConnectionString = settings.ConnectionString.Replace("Port=5432", "Port=" + port);
            }

            Container = CreateNode();
            MigrationIoc.Setup(Container);
            Container.Resolve<IDatabaseInitializer>().InitializeDatabases(Container.Resolve<IEnumerable<ISenseDatabaseInformation>>());
            DbConfiguration.SetConfiguration((DbConfiguration)Container.Resolve<IConfigurationCache>());
            // As the bootstrap and the start: the certificate authority with the secrets key, which the encryption helper takes.
            Container.Resolve<ISecuritySetup>().SetupCA(null, null, false, false);
            Container.Resolve<IEncryptionHelper>();
        }

        public IContainer Container { get; }

        /// <summary>Run by the fixture only, to make this assembly the entry assembly.</summary>
        public static void Main()
        {
        }

        /// <summary>The container of one node of the service (the maker modules IoCContainer and the start-up module add, 017's and 010's), with its log manager made as the service's start does;
        /// given a system root of its own, the node keeps its certificates there, as a node on another machine does.</summary>
        public static IContainer CreateNode(string systemRoot = null)
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<HttpServerModule>();
            builder.RegisterModule<CommonModule>();
            builder.RegisterModule<RulesEngineIoCModule>();
            builder.RegisterModule<QVCommonInjectionModule>();
            builder.RegisterModule<RepositoryCoreInjectionModule>();
            builder.RegisterModule<Repository.Users.IoC.UserInjectionModule>();
            var container = builder.Build();
            var configurationUtil = container.Resolve<Func<string, IConfigurationUtil>>()("Repository");
            container.Resolve<Func<IConfigurationUtil, IQSLogManager>>()(configurationUtil);
            if (systemRoot != null)
            {
                // The certificate store reads the system root setting once, when it is made.
                var settings = ConfigurationManager.AppSettings;
                typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(settings, false);
                var shared = settings[SystemFolderInformation.SystemRootSetting];
                settings[SystemFolderInformation.SystemRootSetting] = systemRoot;
                container.Resolve<CertificateFiles>();
                settings[SystemFolderInformation.SystemRootSetting] = shared;
            }
            return container;
        }

        public void Dispose()
        {
            Container.Dispose();
            server.Dispose();
        }
    }
}
