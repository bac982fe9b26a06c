using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Model;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using Garvovex.Sense.Common.Communication.REST.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Autofac;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Core;
using Repository.Core.Database;
using Repository.Core.Exceptions;
using Repository.Core.Migrations;
using Repository.Core.Migrations.EntityMigrationSqlGenerators;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Database;
using Repository.Core.Repository.Database.Common;
using Repository.Core.Repository.Notification;
using Repository.Core.Resource;
using Repository.Core.Security;
using Repository.Core.Seeding;
using Repository.Core.Status;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Localization;
using Xunit;

namespace Persistence.Tests
{
    public partial class PersistenceTests : IClassFixture<PersistenceFixture>
    {
        private readonly PersistenceFixture fixture;

        public PersistenceTests(PersistenceFixture fixture)
        {
            this.fixture = fixture;
        }

        // The database the service created is empty; the first context migrates it to the model's schema.
        [Fact]
        public void EmptyDatabaseGetsTheSchema()
        {
            using (var scope = fixture.Container.BeginLifetimeScope())
            {
                var context = (DatabaseContext)scope.Resolve<IDatabaseContext>();
                Assert.True(context.Database.CompatibleWithModel(throwIfNoMetadata: true));
                Assert.Equal(0, context.SystemInfoTable.Count());
            }
        }

        // Rolling back a migration that renamed link tables: its Down runs on the schema its Up leaves (the model's),
        // in a transaction that is rolled back.
        [Theory]
        [InlineData(typeof(AE_AppContent))]
        [InlineData(typeof(AE_SystemNotification_AF_SystemRule_subcategory))]
        public void MigrationDownRunsOnTheRenamedTables(Type migrationType)
        {
            var migration = (DbMigration)Activator.CreateInstance(migrationType);
            migration.Down();
            var operations = (IEnumerable<MigrationOperation>)typeof(DbMigration).GetProperty("Operations", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(migration);
            using (var scope = fixture.Container.BeginLifetimeScope())
            {
                var database = ((DatabaseContext)scope.Resolve<IDatabaseContext>()).Database;
                using (database.BeginTransaction())
                {
                    foreach (var statement in new RepositoryPgSqlEntityMigrationSqlGenerator().Generate(operations, null))
                        database.ExecuteSqlCommand(statement.Sql);
                }
            }
        }

        [Fact]
        public void EntityIsAddedFoundByFilterUpdatedAndDeleted()
        {
            using (var scope = fixture.Container.BeginLifetimeScope())
            using (scope.Resolve<IPrivileges>().DisableSecurity())
            {
                var tags = scope.Resolve<IModelRepository<Tag>>();
                var transactions = scope.Resolve<ITransactionUtility>();
                // As the service's first seeding: the service accounts, which elevated work (the delete) runs as.
                var seeder = scope.Resolve<IEnumerable<ISeeder>>().OfType<ServiceAccountSeeder>().Single();
                transactions.RunInTransaction(TransactionFlags.MinReqMark, () => seeder.Seed(new VersionInfo(0, new Version())));

                var tag = new Tag { Name = "Finance" };
                tags.Identify(tag);
                transactions.RunInTransaction(() => tags.Add(tag));

                var found = tags.GetAll(t => t.Name.ToLower().StartsWith("fin")).Single();
                Assert.Equal(tag.ID, found.ID);
                Assert.Equal(found.ModifiedDate, found.CreatedDate);
                found.Name = "Sales";
                transactions.RunInTransaction(() => tags.Update(found));
                Assert.Equal("Sales", tags.Get(tag.ID).Name);

                var deletedLog = scope.Resolve<IDeletedEntityLog>();
                deletedLog.CreateTable();
                transactions.RunInTransaction(() => tags.Delete(tag.ID));
                Assert.Equal(0, tags.GetCount(t => t.ID == tag.ID));

                // The delete is logged (on the thread pool) with the tag's id, who deleted it (no user here: the internal one) and when.
                DeletedEntityInfo logged = null;
                for (var i = 0; i < 300 && logged == null; i++, System.Threading.Thread.Sleep(100))
                    logged = deletedLog.GetAll("Tag", id: tag.ID).SingleOrDefault();
                Assert.Equal("INTERNAL\\bootstrap", logged.DeletedByUser);
                Assert.True(logged.DeletedDate > DateTime.UtcNow.AddHours(-1));
            }
        }

        // A new item's child rows and many-to-many links are stored with it: a user's attributes and tags.
        [Fact]
        public void EntityIsAddedWithItsChildrenAndLinks()
        {
            using (var scope = fixture.Container.BeginLifetimeScope())
            using (scope.Resolve<IPrivileges>().DisableSecurity())
            {
                var tag = Added(scope, new Tag { Name = "Linked" });
                var user = new User { UserId = "parent", UserDirectory = "TEST", Name = "parent", Tags = new List<Tag> { tag } };
                user.Attributes = new List<UserAttribute> { new UserAttribute { AttributeType = "email", AttributeValue = "p@example.com", ExternalId = "1" }, new UserAttribute { AttributeType = "group", AttributeValue = "Sales", ExternalId = "2" } };
                Added(scope, user);

                var stored = scope.Resolve<IModelRepository<User>>().Get(user.ID);
                Assert.Equal(new[] { "email=p@example.com", "group=Sales" }, stored.Attributes.Select(a => a.AttributeType + "=" + a.AttributeValue).OrderBy(a => a));
                Assert.Equal(tag.ID, stored.Tags.Single().ID);
            }
        }

        // A user sync that fails (here merging a known user) no longer counts as running afterwards.
        [Fact]
        public void FailedUserSyncIsNoLongerRunning()
        {
            using (var scope = fixture.Container.BeginLifetimeScope())
            using (scope.Resolve<IPrivileges>().DisableSecurity())
            {
                var users = scope.Resolve<Repository.Domain.Repository.IUserRepository>();
                var user = Added(scope, new User { UserId = "synced", UserDirectory = "SYNC", Name = "synced" });
                var stack = new Stack<KeyValuePair<Garvovex.Sense.UserDirectoryConnector.UdcEntity, User>>();
                stack.Push(new KeyValuePair<Garvovex.Sense.UserDirectoryConnector.UdcEntity, User>(null, new User { UserId = user.UserId, UserDirectory = user.UserDirectory, Name = "synced" }));

                Assert.Throws<InvalidOperationException>(() => users.AddAndSyncMany(stack, (entity, found, connector) => throw new InvalidOperationException("merge failed")));
                Assert.False(users.IsCurrentlySynchronizingUsers());
            }
        }

        // Two nodes: a change signalled on one reaches the other's handlers over PostgreSQL NOTIFY.
        [Fact]
        public void ChangeSignalledOnOneNodeArrivesAtTheOther()
        {
            using (var otherNode = PersistenceFixture.CreateNode())
            {
                var change = new ChangeInfo(ChangeType.Update, typeof(Tag), Guid.NewGuid());
                var received = new BlockingCollection<ChangeInfo>();
                var sender = fixture.Container.Resolve<IChangeMonitor>();
                var receiver = otherNode.Resolve<IChangeMonitor>();
                sender.Config();
                receiver.Config();
                sender.RegisterEntityChangedEventHandler(new[] { typeof(Tag) }, null);
                // Other tests' changes to tags may be on their way too.
                receiver.RegisterEntityChangedEventHandler(new[] { typeof(Tag) }, (s, e) =>
                {
                    if (e.ChangeInfo.EntityID == change.EntityID) received.Add(e.ChangeInfo);
                });

                sender.SignalEntityChanged(new[] { change });

                Assert.True(received.TryTake(out var arrived, TimeSpan.FromSeconds(20)), "no change arrived");
                Assert.Equal(change.ChangeID, arrived.ChangeID);
                Assert.Equal(ChangeType.Update, arrived.ChangeType);
            }
        }

        // The server drops the node's listening connections: the change monitor's listeners come back and tell its
        // subscribers (which start their caches over), and the message queue's listener comes back once, so a message
        // added after it reaches its handler once. The listeners of other nodes (the fixture's, other tests') stay.
        [Fact]
        public void DroppedListenersComeBackOnceAndSaySo()
        {
            Func<string, object, object> sql = (text, value) =>
            {
                using (var connection = new Devart.Data.PostgreSql.PgSqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["QSMQ"].ConnectionString))
                using (var command = new Devart.Data.PostgreSql.PgSqlCommand(text, connection))
                {
                    if (value != null)
                    {
                        var parameter = command.CreateParameter();
                        parameter.ParameterName = "value";
                        parameter.Value = value;
                        command.Parameters.Add(parameter);
                    }
                    connection.Open();
                    return command.ExecuteScalar();
                }
            };
            var others = sql("SELECT coalesce(array_agg(pid), '{}') FROM pg_stat_activity WHERE query LIKE 'LISTEN %'", null);
            using (var node = PersistenceFixture.CreateNode())
            {
                var reconnected = new System.Threading.ManualResetEventSlim();
                var changes = node.Resolve<IChangeMonitor>();
                changes.DatabaseReconnect += (s, e) => reconnected.Set();
                changes.Config();
                var queue = node.Resolve<IMqMessageMonitor>();
                queue.Config();
                var arrived = 0;
                queue.RegisterMqMessageAddedEventHandler((s, e) => System.Threading.Interlocked.Increment(ref arrived),
                    new MqMessageMonitor.Parameters { Target = "test", Topics = new[] { "dropped" } });
                const string listening = "SELECT count(*) FROM pg_stat_activity WHERE query = 'LISTEN \"messageadded\"' AND pid <> ALL(@value)";

                sql("SELECT count(pg_terminate_backend(pid)) FROM pg_stat_activity WHERE query LIKE 'LISTEN %' AND pid <> ALL(@value)", others);

                Assert.True(reconnected.Wait(TimeSpan.FromSeconds(30)), "no reconnect signalled");
                for (var i = 0; i < 300 && Convert.ToInt32(sql(listening, others)) == 0; i++) System.Threading.Thread.Sleep(100);
                System.Threading.Thread.Sleep(3000);
                sql("SELECT pg_notify('messageadded', '{\"target\":\"test\",\"topic\":\"dropped\"}')", null);
                System.Threading.Thread.Sleep(3000);
                Assert.Equal(1, arrived);
            }
        }

        // PgAdmin (a PgDatabase): a parameterised query finds the database; creating it again fails with SQLSTATE
        // 42P04, which maps to Exists.
        [Fact]
        public void PgDatabaseRunsParameterisedQueriesAndMapsSqlStates()
        {
            var admin = fixture.Container.Resolve<IPgAdmin>();
            Assert.Equal(PgErrorCode.Ok, admin.DatabaseExists("QSR").ErrorCode);
            Assert.Equal(PgErrorCode.Missing, admin.DatabaseExists("QSR'--").ErrorCode);

            var result = admin.CreateDatabase("QSR");
            Assert.Equal(PgErrorCode.Exists, result.ErrorCode);
            Assert.Equal("42P04", result.PgInternalErrorCode);
        }

        // No licence on this machine: the overview reports no token pool (-1 available, as ILicenseInfo gives it) and
        // no professional, analyzer or analyzer time access.
        [Fact]
        public void AccessTypeOverviewWithoutLicenceHasNoAccess()
        {
            using (var scope = fixture.Container.BeginLifetimeScope())
            using (scope.Resolve<IPrivileges>().DisableSecurity())
            {
                var overview = scope.Resolve<IAccessTypeInfoResource>().Overview();
                Assert.False(overview.TokensEnabled);
                Assert.Equal(-1, overview.AvailableTokens);
                Assert.False(overview.ProfessionalAccess.Enabled);
                Assert.Equal(0, overview.ProfessionalAccess.Total);
                Assert.False(overview.AnalyzerTimeAccess.Enabled);
            }
        }

        // The selection's user is found and handed to the user access repository, whose licence check refuses it.
        [Fact]
        public void AccessTypeForSelectionIsRefusedWithoutLicence()
        {
            using (var scope = fixture.Container.BeginLifetimeScope())
            using (scope.Resolve<IPrivileges>().DisableSecurity())
            {
                var transactions = scope.Resolve<ITransactionUtility>();
                var user = new User { UserId = "selected", UserDirectory = "TEST", Name = "selected" };
                scope.Resolve<IModelRepository<User>>().Identify(user);
                transactions.RunInTransaction(() => scope.Resolve<IModelRepository<User>>().Add(user));
                var selection = new Selection { Items = new List<SelectionItem> { new SelectionItem { Type = "User", ObjectID = user.ID } } };
                scope.Resolve<IModelRepository<Selection>>().Identify(selection);
                transactions.RunInTransaction(() => scope.Resolve<IModelRepository<Selection>>().Add(selection));

                var refused = Assert.Throws<ValidationFailedException>(() => scope.Resolve<IAddAccessTypeResource>().AddUserAccessFromSelection(new LicenseUserAccessType(), selection.ID));
                Assert.Equal("License.UserAccessType", refused.BrokenRules.Single().SchemaPath);
            }
        }

        // The status worker reports a service it can't reach as NotRunning: with no status yet (Unreachable) that is a
        // change, so the status is stored.
        [Fact]
        public void ServiceSeenNotRunningIsRecorded()
        {
            using (var scope = fixture.Container.BeginLifetimeScope())
            using (scope.Resolve<IPrivileges>().DisableSecurity())
            {
                // As the service's start: the default service cluster, which a node belongs to.
                var node = Added(scope, new ServerNodeConfiguration { Name = "status", HostName = "status.test", ServiceCluster = DefaultCluster(scope) });

                scope.Resolve<IServiceStatusManager>().UpdateStatus(node, ServiceTypeEnum.Engine, ServiceStateEnum.NotRunning);

                var stored = scope.Resolve<IModelRepository<ServiceStatus>>().GetAll(s => s.ServerNodeConfiguration.ID == node.ID).Single();
                Assert.Equal(ServiceStateEnum.NotRunning, stored.ServiceState);
            }
        }

        // The rim node's configuration service as RestApiConfigurator maps it: the central's activation post runs the
        // completion action that ends the node's start; on a single-node setup a registration is refused.
        [Fact]
        public void ConfigurationServiceActivatesNodeAndRefusesRegistrationOnSingleNode()
        {
            // The central posts as its service account (the helper seeds the service accounts).
            using (var configurationService = new RestService(fixture.Container, "/configuration", engine => RestApiConfigurator.Configuration.RegisterRoutes(engine), "sa_repository"))
            using (var completed = new System.Threading.ManualResetEventSlim())
            using (var scope = fixture.Container.BeginLifetimeScope())
            {
                var configuration = scope.Resolve<IConfigurationResourceEx>();
                configuration.ServerNodeRegistrationCompletedAction = completed.Set;
                var activation = configurationService.Call(HttpMethod.Post, "servernode/activate", "{\"rimNodeHostName\":\"rim.test\"}");
                Assert.True(activation.Item1 < HttpStatusCode.MultipleChoices, activation.Item2);
                Assert.True(completed.Wait(TimeSpan.FromSeconds(20)), "the completion action did not run");

                var nodeConfig = scope.Resolve<INodeConfig>();
                nodeConfig.CommandLine.SingleNodeOnly.SetValue(true);
                try
                {
                    var refused = Assert.Throws<InvalidOperationException>(() => configuration.RegisterServerNode(new ServerNodeRegistrationContainer()));
                    Assert.Equal("Attempt to register server node when centralized persistence is enabled", refused.Message);
                }
                finally
                {
                    nodeConfig.CommandLine.SingleNodeOnly.SetValue(false);
                }
            }
        }

        // A management console entry goes, with its browser column, to the ManagementConsole facility's log.
        [Fact]
        public void ManagementConsoleLogIsWritten()
        {
            var message = "console entry " + Guid.NewGuid();
            fixture.Container.Resolve<IClientLogResource>().WriteManagmentConsoleLog(new ManagementConsoleLogInfo { LogLevel = "warn", Browser = "TestBrowser", Message = message });

            var file = System.IO.Path.Combine(fixture.Container.Resolve<Garvovex.Sense.Logging.IQSLogManager>().LogFilePath, "ManagementConsole.txt");
            // The entry is written on the thread pool.
            string line = null;
            for (var i = 0; i < 600 && line == null; i++, System.Threading.Thread.Sleep(100))
                line = System.IO.File.Exists(file) ? System.IO.File.ReadAllLines(file).LastOrDefault(l => l.Contains(message)) : null;
            Assert.Contains("TestBrowser", line);
        }

        // The export writes each machine's certificates under the export folder the path call names: the server
        // certificate issued for the machine by this node's own CA, its key under the password.
        [Fact]
        public void CertificatesAreExportedForEachMachine()
        {
            using (var scope = fixture.Container.BeginLifetimeScope())
            {
                // As the service's bootstrap and seed: the node's own CA, the service accounts' rule, a call by sa_api.
                scope.Resolve<Garvovex.Sense.Common.Security.ISecuritySetup>().SetupCA(null, null, false, true);
                using (scope.Resolve<IPrivileges>().DisableSecurity())
                {
                    var rules = scope.Resolve<IModelRepository<SystemRule>>();
                    var users = scope.Resolve<IModelRepository<User>>();
                    var rule = SecurityRuleSeeder.GetDefaultSecurityRules().First();
                    var user = new User { UserDirectory = "INTERNAL", UserId = "sa_api", Name = "sa_api" };
                    rules.Identify(rule);
                    users.Identify(user);
                    scope.Resolve<ITransactionUtility>().RunInTransaction(() => rules.Add(rule), () => users.Add(user));
                }
                scope.Resolve<Repository.Core.Security.RulesEngine.ISystemRuleHandler>().Initialize();
                scope.Resolve<ICallContextInitializer>().Initialize(new NameValueCollection { { "X-Garvovex-User", "UserDirectory=INTERNAL; UserId=sa_api" } });
                var machine = "export" + Guid.NewGuid().ToString("N");

                var resource = scope.Resolve<ICertificateDistributionResource>();
                var folder = resource.ExportCertificates(new CertificateExportParameters { MachineNames = new[] { machine }, CertificatePassword = "Secr3t!", ExportFormat = ExportFormatEnum.Windows });

                Assert.Equal(folder, resource.ExportCertificatesPath());
                var server = new X509Certificate2(Path.Combine(folder, machine, "server.pfx"), "Secr3t!");
                Assert.Equal("CN=" + machine, server.Subject);
                Assert.Equal(scope.Resolve<Garvovex.Sense.Communication.Security.ICertSetup>().RootContainer.Certificate.Certificate.Subject, server.Issuer);
                Assert.True(server.HasPrivateKey);
            }
        }

        // The rule audit export writes each resource type's file once, after its last object, and lists it once.
        [Fact]
        public void AuditExportListsEachFileOnce()
        {
            using (var scope = fixture.Container.BeginLifetimeScope())
            using (scope.Resolve<IPrivileges>().DisableSecurity())
            {
                Added(scope, new Tag { Name = "audited" });
                Added(scope, new Tag { Name = "audited too" });

                var files = scope.Resolve<ISecurityRuleAuditResource>().AuditExport();

                Assert.Single(files, f => Path.GetFileName(f) == "Tag.csv");
                Assert.Equal(files.Count, files.Distinct().Count());
            }
        }

        // A rule may name the attributes of a list's members, as of any other reference: a user's attributes' type.
        [Fact]
        public void AccessibleAttributesReachIntoListMembers()
        {
            using (var scope = fixture.Container.BeginLifetimeScope())
            using (scope.Resolve<IPrivileges>().DisableSecurity())
            {
                var attributes = scope.Resolve<ISecurityRuleResource>().GetAccessibleAttributes("User");

                Assert.Contains("attributes", attributes);
                Assert.Contains("attributes.attributeType", attributes);
            }
        }

        // The log export's about components: an answer that is not a list of components is written as it came.
        [Fact]
        public void AboutComponentsThatAreNoListAreKeptAsTheyCame()
        {
            var answer = Newtonsoft.Json.Linq.JToken.Parse("{\"version\": \"1.0\"}");

            Assert.Same(answer, fixture.Container.Resolve<Repository.Core.Resource.Support.ILogExportCollectors>().GetAboutComponents(answer));
        }

        // 017's resources as RestApiConfigurator maps them, called over HTTP: a table definition and a /many item are read
        // whole (columns, a stream's tags), a plain GET list comes back condensed and /full whole.
        [Fact]
        public void RestBodiesAreReadWholeAndPlainListsCondensed()
        {
            using (var qrs = new RestService(fixture.Container))
            {
                var tag = JObject.Parse(qrs.Call(HttpMethod.Post, "tag", "{\"name\":\"rest\"}").Item2);
                Assert.Equal(HttpStatusCode.OK, qrs.Call(HttpMethod.Post, "stream/many", "[{\"name\":\"rest stream\",\"tags\":[{\"id\":\"" + tag["id"] + "\"}]}]").Item1);

                var table = JObject.Parse(qrs.Call(HttpMethod.Post, "stream/table?filter=name%20eq%20'rest%20stream'",
                    "{\"type\":\"Stream\",\"columns\":[{\"name\":\"name\",\"columnType\":\"Property\",\"definition\":\"name\"}]}").Item2);
                Assert.Equal("rest stream", (string)table["rows"].Single()[0]);
                var stream = JArray.Parse(qrs.Call(HttpMethod.Get, "stream/full?filter=name%20eq%20'rest%20stream'").Item2).Single();
                Assert.Equal(tag["id"], stream["tags"].Single()["id"]);
                Assert.Null(JArray.Parse(qrs.Call(HttpMethod.Get, "tag?filter=name%20eq%20'rest'").Item2).Single()["createdDate"]);
                Assert.NotNull(JArray.Parse(qrs.Call(HttpMethod.Get, "tag/full?filter=name%20eq%20'rest'").Item2).Single()["createdDate"]);
            }
        }

        // A PUT body is laid over the stored item with its lists whole: a stream PUT as read back keeps its one custom
        // property value (was appended to the stored list, updating the value twice in one transaction).
        [Fact]
        public void RestUpdateReplacesTheStoredLists()
        {
            using (var qrs = new RestService(fixture.Container))
            {
                var definition = JObject.Parse(qrs.Call(HttpMethod.Post, "custompropertydefinition", "{\"name\":\"RestRegion\",\"valueType\":\"Text\",\"choiceValues\":[\"North\"],\"objectTypes\":[\"Stream\"]}").Item2);
                var stream = JObject.Parse(qrs.Call(HttpMethod.Post, "stream", "{\"name\":\"regional\",\"customProperties\":[{\"value\":\"North\",\"definition\":{\"id\":\"" + definition["id"] + "\"}}]}").Item2);

                Assert.Equal(HttpStatusCode.OK, qrs.Call(HttpMethod.Put, "stream/" + stream["id"], qrs.Call(HttpMethod.Get, "stream/" + stream["id"]).Item2).Item1);
                Assert.Equal("North", (string)JObject.Parse(qrs.Call(HttpMethod.Get, "stream/" + stream["id"]).Item2)["customProperties"].Single()["value"]);
            }
        }

        // A stream table counts the stream's apps, which only an app names (app.stream): looked up in the app repository.
        [Fact]
        public void RestTableCountsItemsFoundByReverseLookup()
        {
            using (var qrs = new RestService(fixture.Container))
            {
                qrs.Call(HttpMethod.Post, "stream", "{\"name\":\"counted\"}");
                var table = qrs.Call(HttpMethod.Post, "stream/table?filter=name%20eq%20'counted'", "{\"type\":\"Stream\",\"columns\":["
                    + "{\"columnType\":\"Property\",\"definition\":\"name\",\"name\":\"name\"},{\"columnType\":\"Function\",\"definition\":\"Count(App)\",\"name\":\"apps\"}]}");

                Assert.Equal(HttpStatusCode.OK, table.Item1);
                Assert.Equal(0, (int)JObject.Parse(table.Item2)["rows"].Single()[1]);
            }
        }

        // A user directory PUT back as GET returns it (GET leaves a setting's secret out) keeps the stored secret: the body's
        // setting with a stored setting's id fills that setting in.
        [Fact]
        public void RestUpdateAsReadKeepsTheStoredSecret()
        {
            using (var qrs = new RestService(fixture.Container))
            {
                var directory = JObject.Parse(qrs.Call(HttpMethod.Post, "userdirectory", "{\"name\":\"kept secret\",\"type\":\"Repository.UserDirectoryConnectors.OpenLDAP.OpenLDAP\","
                    + "\"settings\":[{\"name\":\"Path\",\"value\":\"ldaps://127.0.0.1:1/dc=example,dc=com\"},{\"name\":\"Password\",\"secret\":true,\"secretValue\":\"s3cret\"}]}").Item2);
                var read = JObject.Parse(qrs.Call(HttpMethod.Get, "userdirectory/" + directory["id"]).Item2);
                read["name"] = "kept secret renamed";

                Assert.Equal(HttpStatusCode.OK, qrs.Call(HttpMethod.Put, "userdirectory/" + directory["id"], read.ToString()).Item1);
                using (var scope = fixture.Container.BeginLifetimeScope())
                using (scope.Resolve<IPrivileges>().DisableSecurity())
                    Assert.Equal("s3cret", scope.Resolve<IModelRepository<UserDirectory>>().Get((Guid)directory["id"]).Settings.Single(setting => setting.Secret).SecretValue);
            }
        }

        // A PUT that gives a connection another stored connection's name (its key, in any case) is refused as an index
        // violation, as a POST of that name is.
        [Fact]
        public void RestUpdateToAnotherConnectionsNameIsAnIndexViolation()
        {
            using (var qrs = new RestService(fixture.Container))
            {
                qrs.Call(HttpMethod.Post, "analyticconnection", "{\"name\":\"sse first\",\"host\":\"localhost\",\"port\":50052}");
                var id = JObject.Parse(qrs.Call(HttpMethod.Post, "analyticconnection", "{\"name\":\"sse second\",\"host\":\"localhost\",\"port\":50053}").Item2)["id"];
                var read = JObject.Parse(qrs.Call(HttpMethod.Get, "analyticconnection/" + id).Item2);
                read["name"] = "SSE First";

                Assert.Equal(Tuple.Create(HttpStatusCode.BadRequest, "[{\"schemaPath\":\"AnalyticConnection\",\"errorText\":\"Index violation.\"}]"),
                    qrs.Call(HttpMethod.Put, "analyticconnection/" + id, read.ToString()));
            }
        }

        // A PUT that points a link usage at the selection app another usage of its link has (their key) is refused as an
        // index violation, as a POST of that pair is.
        [Fact]
        public void RestUpdateToAnotherLinkUsagesKeyIsAnIndexViolation()
        {
            using (var qrs = new RestService(fixture.Container))
            {
                App first, second;
                using (var scope = fixture.Container.BeginLifetimeScope())
                using (scope.Resolve<IPrivileges>().DisableSecurity())
                {
                    StaticContentSetUp(scope);
                    first = Added(scope, new App { Name = "selection one" });
                    second = Added(scope, new App { Name = "selection two" });
                }
                var link = JObject.Parse(qrs.Call(HttpMethod.Post, "odaglink", "{\"name\":\"usage link\",\"owner\":{\"id\":\"" + first.Owner.ID + "\"}}").Item2)["id"];
                Func<App, string> usage = app => "{\"link\":{\"id\":\"" + link + "\"},\"selectionApp\":{\"id\":\"" + app.ID + "\"}}";
                qrs.Call(HttpMethod.Post, "odaglinkusage", usage(first));
                var id = JObject.Parse(qrs.Call(HttpMethod.Post, "odaglinkusage", usage(second)).Item2)["id"];
                var read = JObject.Parse(qrs.Call(HttpMethod.Get, "odaglinkusage/" + id).Item2);
                read["selectionApp"] = new JObject { ["id"] = first.ID };

                Assert.Equal(Tuple.Create(HttpStatusCode.BadRequest, "[{\"schemaPath\":\"OdagLinkUsage\",\"errorText\":\"Index violation.\"}]"),
                    qrs.Call(HttpMethod.Put, "odaglinkusage/" + id, read.ToString()));
            }
        }

        // A min or max function column with nothing between its parentheses is refused as an invalid definition.
        [Fact]
        public void RestTableRefusesAnEmptyMinFunction()
        {
            using (var qrs = new RestService(fixture.Container))
                Assert.Equal(HttpStatusCode.BadRequest, qrs.Call(HttpMethod.Post, "stream/table",
                    "{\"type\":\"Stream\",\"columns\":[{\"name\":\"m\",\"columnType\":\"Function\",\"definition\":\"min( )\"}]}").Item1);
        }

        // An error that carries only its message (shared content not found) answers that text, not the empty broken rule
        // list; the method is marked for the audit activity log, so the failed call gets its entry.
        [Fact]
        public void RestErrorsAnswerTheirMessageAndAuditedCallsAreLogged()
        {
            using (var qrs = new RestService(fixture.Container))
            {
                // As the service's start: the default service cluster, which holds the static content folders.
                using (var scope = fixture.Container.BeginLifetimeScope())
                using (scope.Resolve<IPrivileges>().DisableSecurity())
                    DefaultCluster(scope);
                var id = Guid.NewGuid();

                Assert.Equal(Tuple.Create(HttpStatusCode.NotFound, "\"Shared content not found: " + id + "\""), qrs.Call(HttpMethod.Delete, "sharedcontent/" + id + "/deletecontent?externalpath=a.txt"));
                var file = System.IO.Path.Combine(fixture.Container.Resolve<Garvovex.Sense.Logging.IQSLogManager>().LogFilePath, "AuditActivity.txt");
                string line = null;
                for (var i = 0; i < 600 && line == null; i++, System.Threading.Thread.Sleep(100))
                    line = System.IO.File.Exists(file) ? System.IO.File.ReadAllLines(file).LastOrDefault(l => l.Contains(id.ToString())) : null;
                Assert.Contains("DeleteSharedContent\t404", line);
            }
        }

        /// <summary>A REST engine on a free port (or the one given) with the routes the service's engine on basePath gets (/qrs
        /// unless named), called as the named service account (sa_api unless named).</summary>
        private sealed class RestService : IDisposable
        {
            private readonly IRESTEngine engine;
            private readonly HttpClient http = new HttpClient();

            public RestService(IContainer container, string basePath = "/qrs", Action<IRESTEngine> registerRoutes = null, string userId = "sa_api", int port = 0)
            {
                // The service accounts, as a seed data upgrade adds them: the missing ones only (another test may have added them).
                using (var scope = container.BeginLifetimeScope())
                using (scope.Resolve<IPrivileges>().DisableSecurity())
                    scope.Resolve<ITransactionUtility>().RunInTransaction(TransactionFlags.MinReqMark,
                        () => scope.Resolve<IEnumerable<ISeeder>>().OfType<ServiceAccountSeeder>().Single().Seed(new VersionInfo(1, new Version())));
                System.Environment.SetEnvironmentVariable("HttpListenerHost", "127.0.0.1");
                System.Environment.SetEnvironmentVariable("HttpListenerScheme", "http");
                var listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
                port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                engine = container.Resolve<IRESTEngineFactory>().Create(basePath, port, "Test", true);
                (registerRoutes ?? (main => RestApiConfigurator.Main.RegisterRoutes(main)))(engine);
                engine.Start();
                http.BaseAddress = new Uri("http://127.0.0.1:" + port + basePath + "/");
                http.DefaultRequestHeaders.Add("X-Garvovex-User", "UserDirectory=INTERNAL; UserId=" + userId);
            }

            public Tuple<HttpStatusCode, string> Call(HttpMethod method, string path, string body = null)
            {
                var request = new HttpRequestMessage(method, path) { Content = body == null ? null : new StringContent(body, Encoding.UTF8, "application/json") };
                var response = http.SendAsync(request).Result;
                return Tuple.Create(response.StatusCode, response.Content.ReadAsStringAsync().Result);
            }

            public void Dispose()
            {
                http.Dispose();
                engine.Dispose();
            }
        }
    }
}
