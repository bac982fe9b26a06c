/*
 * Cluster behaviour is tested against the shared fixture's container, each test in its own
 * lifetime scope and most with security turned off. Two helpers prepare the data: Added identifies
 * an item and stores it in a transaction, and DefaultCluster runs the cluster setup and returns
 * the first stored cluster, which the nodes here join. The tests cover node creation, failover,
 * the scheduler master transfer, virtual proxy validation, the status poll over a local REST
 * service, a second node installing a certificate package, and the user cache. The database is
 * shared by every test, so some tests reset or remove what would disturb others.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using Autofac;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Security;
using Garvovex.Sense.Common.Security.Certificates;
using Garvovex.Sense.Communication.Security;
using Repository.Core;
using Repository.Core.Exceptions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource;
using Repository.Core.Security;
using Repository.Core.Seeding.Support;
using Repository.Core.Status;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Util;
using Xunit;

namespace Persistence.Tests
{
    // On the one PostgreSQL fixture of PersistenceTests.
    public partial class PersistenceTests
    {
        /// <summary>
        /// Identifies the item, then adds it inside its own transaction. It returns the same
        /// instance, so callers can read its ID or keep changing it.
        /// </summary>
        private static T Added<T>(ILifetimeScope scope, T item) where T : class, Repository.Domain.Validation.IValidatable<T>, IRepositoryObject
        {
            var repository = scope.Resolve<IModelRepository<T>>();
            repository.Identify(item);
            scope.Resolve<ITransactionUtility>().RunInTransaction(() => repository.Add(item));
            return item;
        }

        private static ServiceCluster DefaultCluster(ILifetimeScope scope)
        {
            // The setup runs on every call, even if an earlier test already ran it. First then
            // takes whichever cluster comes first and throws if none is stored.
            scope.Resolve<Repository.Core.Cluster.IServiceClusterSetup>().Initialize();
            return scope.Resolve<IModelRepository<ServiceCluster>>().GetAll().First();
        }

        // A rim node comes with its services and the proxy's default virtual proxy, its host in lower case; the same
        // name again is refused.
        [Fact]
        public void NodeIsCreatedWithItsServicesAndItsNameOnlyOnce()
        {
            using (var scope = fixture.Container.BeginLifetimeScope())
            using (scope.Resolve<IPrivileges>().DisableSecurity())
            {
                var resource = scope.Resolve<IServerNodeConfigurationResource>();
                // The host is upper-cased so that the assertion below shows the resource stores it
                // in lower case, for example "MyHost" becoming "myhost".
                var host = System.Net.Dns.GetHostName().ToUpperInvariant();
                var result = resource.Add(new ServerNodeCreationContainer { Configuration = new ServerNodeConfiguration { Name = "rim", HostName = host, ServiceCluster = DefaultCluster(scope) } });

                Assert.Equal(host.ToLowerInvariant(), result.Configuration.HostName);
                // The engine service made with the node points back at it. It is found through the
                // ID the creation result carries.
                Assert.Equal(result.Configuration.ID, scope.Resolve<IModelRepository<EngineService>>().Get(result.EngineServiceID).ServerNodeConfiguration.ID);
                var proxy = scope.Resolve<IModelRepository<ProxyService>>().Get(result.ProxyServiceID);
                Assert.Equal(result.Configuration.ID, proxy.ServerNodeConfiguration.ID);
                // Single requires exactly one virtual proxy on the new proxy service, and it must
                // be the default one.
                Assert.True(proxy.Settings.VirtualProxies.Single().DefaultVirtualProxy);

                // This second add reuses the name "rim" and gives no cluster. Only the message
                // about the name is checked.
                var refused = Assert.Throws<ValidationFailedException>(() => resource.Add(new ServerNodeCreationContainer { Configuration = new ServerNodeConfiguration { Name = "rim", HostName = host } }));
                Assert.Contains("Name already exists", refused.Message);
            }
        }

        [Fact]
        public void FailoverMovesTheCentralRoleToTheCandidate()
        {
            using (var scope = fixture.Container.BeginLifetimeScope())
            using (scope.Resolve<IPrivileges>().DisableSecurity())
            {
                // This node is the central one, as its host file names it.
                scope.Resolve<Garvovex.Sense.Common.Security.Logging.IHostFileInitializer>().SetHostName("central.test", true);
                var cluster = DefaultCluster(scope);
                // The central's host matches the host file set above, and it is marked IsCentral.
                // The candidate below is flagged FailoverCandidate instead.
                var central = Added(scope, new ServerNodeConfiguration { Name = "central", HostName = "central.test", IsCentral = true, EngineEnabled = true, ProxyEnabled = true, SchedulerEnabled = true, ServiceCluster = cluster });
                var candidate = Added(scope, new ServerNodeConfiguration { Name = "candidate", HostName = "candidate.test", FailoverCandidate = true, EngineEnabled = true, ProxyEnabled = true, SchedulerEnabled = true, ServiceCluster = cluster });

                scope.Resolve<IFailoverResource>().FailoverTo(candidate.ID);

                var nodes = scope.Resolve<IModelRepository<ServerNodeConfiguration>>();
                // Both nodes are read back from the repository, so the assertions see the stored
                // role rather than the local objects.
                Assert.True(nodes.Get(candidate.ID).IsCentral);
                Assert.False(nodes.Get(central.ID).IsCentral);
            }
        }

        // The node given the scheduler master role takes it: from its holder, a master with its worker part as seeded,
        // which becomes a node; with no holder, as the master.
        [Fact]
        public void SchedulerMasterRoleMovesToItsNode()
        {
            using (var scope = fixture.Container.BeginLifetimeScope())
            using (scope.Resolve<IPrivileges>().DisableSecurity())
            {
                var schedulers = scope.Resolve<IModelRepository<SchedulerService>>();
                // Writes a scheduler's type and stores it in a transaction. Every type change in
                // this test goes through here.
                void SetType(SchedulerService scheduler, SchedulerServiceTypeEnum type)
                {
                    scheduler.Settings.SchedulerServiceType = type;
                    scope.Resolve<ITransactionUtility>().RunInTransaction(() => schedulers.Update(scheduler));
                }
                // ToList takes the full list before any update. Every stored scheduler, seeded or
                // from another test, becomes Node, so the first transfer finds no master holding
                // the role.
                foreach (var other in schedulers.GetAll().ToList())
                    SetType(other, SchedulerServiceTypeEnum.Node);
                var cluster = DefaultCluster(scope);
                // Adds a node named after the argument, with a scheduler service created for it
                // that starts as a plain Node.
                SchedulerService SchedulerOn(string name)
                {
                    var node = Added(scope, new ServerNodeConfiguration { Name = name, HostName = name + ".test", ServiceCluster = cluster });
                    var scheduler = scope.Resolve<ICreationHelper>().CreateServiceEntity<SchedulerService>(node);
                    scheduler.Settings.SchedulerServiceType = SchedulerServiceTypeEnum.Node;
                    return Added(scope, scheduler);
                }
                var transferer = scope.Resolve<Repository.Core.ServerNodes.ISchedulerTypeTransferer>();

                var first = SchedulerOn("firstscheduler");
                // With no holder, the node's scheduler becomes Master.
                transferer.Transfer(first.ServerNodeConfiguration.ID);
                Assert.Equal(SchedulerServiceTypeEnum.Master, schedulers.Get(first.ID).Settings.SchedulerServiceType);

                // The first scheduler is made MasterAndSlave so the next transfer takes the role
                // from a holder with a worker part. After it, the second scheduler gets
                // MasterAndSlave and the first drops to Node.
                SetType(schedulers.Get(first.ID), SchedulerServiceTypeEnum.MasterAndSlave);
                var second = SchedulerOn("secondscheduler");
                transferer.Transfer(second.ServerNodeConfiguration.ID);
                Assert.Equal(SchedulerServiceTypeEnum.MasterAndSlave, schedulers.Get(second.ID).Settings.SchedulerServiceType);
                Assert.Equal(SchedulerServiceTypeEnum.Node, schedulers.Get(first.ID).Settings.SchedulerServiceType);
            }
        }

        // A prefix in upper case is refused; two virtual proxies with one session cookie header can't share a proxy.
        [Fact]
        public void VirtualProxyRulesAreKept()
        {
            using (var scope = fixture.Container.BeginLifetimeScope())
            using (scope.Resolve<IPrivileges>().DisableSecurity())
            {
                var virtualProxies = scope.Resolve<IVirtualProxyConfig_CrudResource>();
                var refused = Assert.Throws<ValidationFailedException>(() => virtualProxies.Add(new VirtualProxyConfig { Prefix = "Upper", Description = "upper", SessionCookieHeaderName = "X-Upper" }));
                Assert.Contains("The prefix cannot contain uppercase letters.", refused.Message);

                // The two proxies share "X-Shared", and each is accepted on its own. The clash
                // only appears once both sit on one proxy service.
                var first = virtualProxies.Add(new VirtualProxyConfig { Prefix = "first", Description = "first", SessionCookieHeaderName = "X-Shared" });
                var second = virtualProxies.Add(new VirtualProxyConfig { Prefix = "second", Description = "second", SessionCookieHeaderName = "X-Shared" });
                // The default virtual proxy has no prefix. It goes on the proxy service before
                // storing, so the stored proxy has a default.
                var defaultProxy = virtualProxies.Add(new VirtualProxyConfig { DefaultVirtualProxy = true, Description = "default" });
                var node = Added(scope, new ServerNodeConfiguration { Name = "proxied", HostName = "proxied.test", ServiceCluster = DefaultCluster(scope) });
                var proxy = scope.Resolve<ICreationHelper>().CreateServiceEntity<ProxyService>(node);
                proxy.Settings.VirtualProxies.Add(defaultProxy);
                // first and second are appended after Added returns, to the stored instance's
                // list. The clash therefore reaches validation only through the Update call below.
                Added(scope, proxy).Settings.VirtualProxies.AddRange(new[] { first, second });

                refused = Assert.Throws<ValidationFailedException>(() => scope.Resolve<IProxyService_CrudResource>().Update(proxy, proxy.ID));
                Assert.Contains("Session cookie header name is not unique.", refused.Message);
            }
        }

        // The central's status poll asks a rim node's status service (as RestApiConfigurator maps it, on its port) for the
        // node's state: a node in its running state is recorded with its repository Running.
        [Fact]
        public void RimRepositoryAnsweringRunningIsRecordedRunning()
        {
            using (new RestService(fixture.Container, "/status", engine => RestApiConfigurator.Status.RegisterRoutes(engine), port: RestApiConfigurator.Status.Port))
            using (var scope = fixture.Container.BeginLifetimeScope())
            using (scope.Resolve<IPrivileges>().DisableSecurity())
            {
                // The core service is set Active before the poll; the state the status service
                // reports is the one the poll records.
                scope.Resolve<IMutableCoreServiceState>().ServiceState = RepositoryServiceState.Active;
                // The node's host is the loopback address, so the poll is answered by the
                // RestService above.
                var node = Added(scope, new ServerNodeConfiguration { Name = "answering", HostName = "127.0.0.1", ServiceCluster = DefaultCluster(scope) });

                scope.Resolve<IServiceStatusWorker>().GetServiceStatus(true);

                var statuses = scope.Resolve<IServiceStatusManager>();
                // The recorded state may arrive after GetServiceStatus returns, so this polls up
                // to 200 times 100 ms, about 20 seconds, and stops as soon as Running is stored.
                for (var i = 0; i < 200 && statuses.GetState(node.ID, ServiceTypeEnum.Repository) != ServiceStateEnum.Running; i++)
                    System.Threading.Thread.Sleep(100);
                Assert.Equal(ServiceStateEnum.Running, statuses.GetState(node.ID, ServiceTypeEnum.Repository));
                // Gone again: another test adds a node on this machine's address.
                scope.Resolve<ITransactionUtility>().RunInTransaction(() => scope.Resolve<IModelRepository<ServerNodeConfiguration>>().Delete(node.ID));
            }
        }

        // The first node writes a data connection's password under its secrets key; a second node, set up from the
        // certificate package the first one issues for it (installed as the node's password page does), reads it. (The
        // entities alone: the encryption helper keeps what it decrypted by cipher text for the whole process.)
        [Fact]
        public void NodeSetUpFromPackageDecryptsWhatTheFirstWrote()
        {
            // Encrypted on the fixture node; only the stored string crosses to the second node.
            var written = new DataConnection { Password = "s3cret" }.PasswordString;
            var certificates = fixture.Container.Resolve<ICertSetup>();
            // The setup is keyed by machine name, so the certificates issued for "second.test" are
            // taken out by that name.
            var issued = fixture.Container.Resolve<ISecuritySetup>().GenerateNewSecuritySetup(new[] { "second.test" })["second.test"];
            // The package combines the fixture's root and cluster certificates with the newly
            // issued client and service certificates, under the password the unlock below uses.
            var package = new CertPackage.Data("Pa55word", certificates.RootContainer.Certificate, issued.ClientCert, issued.ServiceCert, certificates.ServiceClusterContainer.Certificate, false);

            // Given a system root of its own, the second node keeps its certificate files apart
            // from the fixture's.
            using (var secondNode = PersistenceFixture.CreateNode("second"))
            {
                var setup = secondNode.Resolve<ISecuritySetup>();
                var received = setup.WrapCertData(package);
                Assert.True(received.UnlockPackage("Pa55word"));
                setup.InstallCertPackage(received);
                // Resolved only after the install, so the helper is made from the installed
                // package, as the fixture resolves it after SetupCA.
                secondNode.Resolve<IEncryptionHelper>();

                // A fresh entity decrypts the fixture's cipher text on this node.
                Assert.Equal("s3cret", new DataConnection { PasswordString = written }.Password);
            }
        }

        // The user cache is emptied and fills again with the next request's user; a cache type not kept is not found.
        [Fact]
        public void UserCacheIsInvalidatedAndRebuilt()
        {
            // Each call opens a new scope whose call context is the sa_repository user from the
            // header. The caller disposes it.
            Func<ILifetimeScope> request = () =>
            {
                var scope = fixture.Container.BeginLifetimeScope();
                scope.Resolve<ICallContextInitializer>().Initialize(new NameValueCollection { { "X-Garvovex-User", "UserDirectory=INTERNAL; UserId=sa_repository" } });
                return scope;
            };
            using (var scope = request())
            {
                var management = scope.Resolve<IInternalManagementResource>();
                // The request's user is already cached once the context is initialised, so the
                // size is not zero before invalidation.
                Assert.NotEqual(0, management.GetCacheInfo(CacheType.UserCache).Size);
                management.InvalidateCache(CacheType.UserCache);
                Assert.Equal(0, management.GetCacheInfo(CacheType.UserCache).Size);
                Assert.Throws<EntityNotFoundException>(() => management.InvalidateCache((CacheType)99));
            }
            // A second request, in a new scope, puts its user back into the emptied cache.
            using (var scope = request())
                Assert.NotEqual(0, scope.Resolve<IInternalManagementResource>().GetCacheInfo(CacheType.UserCache).Size);
        }
    }
}
