/*
 * Caches this host's view of the cluster configuration: the node count, the local and central
 * server node records, and the engine, scheduler, proxy, printing and repository services attached
 * to the local node. Each value is loaded lazily on first read through the work scope, with
 * security checks bypassed, and each is guarded by its own lock object. The local node is found by
 * matching the hostname from local host persistence, and each per-service property depends on it
 * through the node ID. Entity change notifications and database reconnects clear the affected
 * caches, so the next read reloads from the repository.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Communication;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Repository;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Notification;
using Repository.Core.Seeding;
using Repository.Core.Util;
using Repository.Domain;
using Repository.Domain.Model;

namespace Repository.Core
{
    public class SystemInformation : ISystemInformation, IDisposable
    {
        private readonly IWorkScope _workScope;
        private readonly ILocalHostInfoPersistence _localHostInfoPersistence;
        private readonly IRepositoryFolderInformation _repositoryFolderInformation;
        /// <summary>
        /// These cached references stay null until loaded, and null means "not loaded". A property
        /// whose lookup yields null therefore runs the lookup again on its next read.
        /// </summary>
        private ServerNodeConfiguration _localServerNodeConfiguration;
        private ServerNodeConfiguration _centralServerNodeConfiguration;
        private EngineService _localEngineService;
        private SchedulerService _localSchedulerService;
        private ProxyService _localProxyService;
        private PrintingService _localPrintingService;
        private RepositoryService _localRepositoryService;
        private bool _hasSuperUser;
        /// <summary>
        /// -1 marks the count as not loaded. Resets set it back to -1 rather than 0 because 0 is a
        /// valid count.
        /// </summary>
        private int _nodeCount = -1;
        /// <summary>
        /// Each cached field has its own lock, so a slow load of one value does not block readers
        /// of another. Locks are taken in the order service, then local node, then hostname. Resets
        /// take one lock at a time, so that order cannot deadlock.
        /// </summary>
        private readonly object _nodeCountLock = new object();
        private readonly object _localServerNodeConfigurationLock = new object();
        private readonly object _centralServerNodeConfigurationLock = new object();
        private readonly object _localEngineServiceLock = new object();
        private readonly object _localSchedulerServiceLock = new object();
        private readonly object _localProxyServiceLock = new object();
        private readonly object _localPrintingServiceLock = new object();
        private readonly object _localRepositoryServiceLock = new object();
        private string _localHostname;
        private readonly object _localHostnameLock = new object();

        private readonly IQSLog _systemLog;
        private readonly CancellationTokenSource _cancellationTokenSource;

        public SystemInformation(IWorkScope workScope, IChangeMonitor changeMonitor, IQSLogManager logManager, IRepositoryFolderInformation repositoryFolderInformation, ILocalHostInfoPersistence localHostInfoPersistence)
        {
            _workScope = workScope;
            _localHostInfoPersistence = localHostInfoPersistence;
            _repositoryFolderInformation = repositoryFolderInformation;

            // License and VirtualProxyConfig have no cache of their own. A change to either clears
            // the engine service cache or the proxy service cache respectively.
            changeMonitor.RegisterEntityChangedEventHandler(new List<Type>
            {
                typeof(ServerNodeConfiguration),
                typeof(EngineService),
                typeof(ProxyService),
                typeof(RepositoryService),
                typeof(SchedulerService),
                typeof(PrintingService),
                typeof(VirtualProxyConfig),
                typeof(ServiceCluster),
                typeof(License)
            }, OnEntityChanged);

            _systemLog = logManager.GetLogger(Facility.Sys, GetType());
            _cancellationTokenSource = new CancellationTokenSource();
            changeMonitor.DatabaseReconnect += OnDatabaseReconnect;
        }

        public int NodeCount
        {
            get
            {
                lock (_nodeCountLock)
                {
                    // For example, with three ServerNodeConfiguration rows the first read stores
                    // 3. Later reads return 3 without a query until a ServerNodeConfiguration
                    // change or a reconnect sets the field back to -1.
                    if (_nodeCount < 0)
                    {
                        _workScope.Work((ISecurityAwareRepository repository) =>
                        {
                            _nodeCount = repository.GetAllWithoutSecurity<ServerNodeConfiguration>().Count();
                        });
                    }
                    return _nodeCount;
                }
            }
        }

        private string LocalHostname
        {
            get
            {
                lock (_localHostnameLock)
                {
                    // When TryGetLocalHostInfo fails, the field stays null and the lookup is
                    // attempted again on the next read. ResetLocalHostname forces the same after a
                    // successful read.
                    if (_localHostname == null &&
                        _localHostInfoPersistence.TryGetLocalHostInfo(out var hostinfo))
                    {
                        _localHostname = hostinfo.Hostname;
                    }

                    return _localHostname;
                }
            }
        }

        public ServerNodeConfiguration LocalNode
        {
            get
            {
                lock (_localServerNodeConfigurationLock)
                {
                    // Without a known hostname there is nothing to match, so LocalNode stays null
                    // and every per-service property returns null as well.
                    if (_localServerNodeConfiguration == null && LocalHostname != null)
                    {
                        _workScope.Work((ISecurityAwareRepository repository) =>
                        {
                            // Hostnames are compared ignoring case, and the first match wins if
                            // several nodes share a hostname. The predicate reads LocalHostname
                            // for each row, taking its lock each time. What gets cached is the
                            // result of GetCopy, not the object the repository returned.
                            _localServerNodeConfiguration =
                                repository.GetAllWithoutSecurity<ServerNodeConfiguration>()
                                .FirstOrDefault(config => config.HostName.Equals(LocalHostname, StringComparison.OrdinalIgnoreCase))
                                .GetCopy();
                        });
                    }

                    return _localServerNodeConfiguration;
                }
            }
        }

        public ServerNodeConfiguration CentralNode
        {
            get
            {
                lock (_centralServerNodeConfigurationLock)
                {
                    if (_centralServerNodeConfiguration == null)
                    {
                        _workScope.Work((ISecurityAwareRepository repository) =>
                        {
                            // Only nodes flagged IsCentral are fetched. The list is materialised
                            // so it can be counted before SingleOrDefault runs.
                            var cs = repository.GetAllWithoutSecurity<ServerNodeConfiguration>(configuration => configuration.IsCentral)
                                .ToList();

                            // Two or more central nodes make the repository inconsistent. The
                            // condition is logged as fatal and InvalidRepositoryException is
                            // thrown inside the work scope; the cache stays null, so the check
                            // repeats on the next read.
                            if (cs.Any()  && cs.Count() > 1)
                            {
                                var message = "Multiple nodes are set to IsCentral.";
                                _systemLog.Fatal(message);
                                throw new InvalidRepositoryException(message);
                            }

                            // With no central node, SingleOrDefault yields null and that null is
                            // what GetCopy receives. With exactly one, its copy is cached.
                            _centralServerNodeConfiguration =
                                cs.SingleOrDefault().GetCopy();
                        });
                    }

                    return _centralServerNodeConfiguration;
                }
            }
        }

        public EngineService LocalEngineService
        {
            get
            {
                lock (_localEngineServiceLock)
                {
                    // Only the node ID is captured for the query, so services are matched by ID.
                    // Services with no node are excluded by the null check first. SingleOrDefault
                    // throws InvalidOperationException if more than one engine service matches.
                    if (_localEngineService == null && LocalNode != null)
                    {
                        var localNodeId = LocalNode.ID;
                        _workScope.Work((ISecurityAwareRepository repository) =>
                        {
                            _localEngineService = repository.GetAllWithoutSecurity<EngineService>(
                                service => service.ServerNodeConfiguration != null
                                           && service.ServerNodeConfiguration.ID == localNodeId)
                                    .SingleOrDefault()
                                    .GetCopy();
                        });
                    }

                    return _localEngineService;
                }
            }
        }

        public SchedulerService LocalSchedulerService
        {
            get
            {
                lock (_localSchedulerServiceLock)
                {
                    // Same lazy pattern as LocalEngineService, filtered to scheduler services
                    // attached to the local node ID.
                    if (_localSchedulerService == null && LocalNode != null)
                    {
                        var localNodeId = LocalNode.ID;
                        _workScope.Work((ISecurityAwareRepository repository) =>
                        {
                            _localSchedulerService = repository.GetAllWithoutSecurity<SchedulerService>(
                                    service => service.ServerNodeConfiguration != null
                                               && service.ServerNodeConfiguration.ID == localNodeId)
                                .SingleOrDefault()
                                .GetCopy();
                        });
                    }

                    return _localSchedulerService;
                }
            }
        }

        public ProxyService LocalProxyService
        {
            get
            {
                lock (_localProxyServiceLock)
                {
                    // Same pattern for proxy services. This cache is also cleared when a
                    // VirtualProxyConfig changes.
                    if (_localProxyService == null && LocalNode != null)
                    {
                        var localNodeId = LocalNode.ID;
                        _workScope.Work((ISecurityAwareRepository repository) =>
                        {
                            _localProxyService = repository
                                .GetAllWithoutSecurity<ProxyService>(
                                    service => service.ServerNodeConfiguration != null && service.ServerNodeConfiguration.ID == localNodeId)
                                .SingleOrDefault()
                                .GetCopy();
                        });
                    }

                    return _localProxyService;
                }
            }
        }

        public PrintingService LocalPrintingService
        {
            get
            {
                lock (_localPrintingServiceLock)
                {
                    // Same pattern for printing services on the local node; more than one match
                    // makes SingleOrDefault throw.
                    if (_localPrintingService == null && LocalNode != null)
                    {
                        var localNodeId = LocalNode.ID;
                        _workScope.Work((ISecurityAwareRepository repository) =>
                        {
                            _localPrintingService = repository
                                .GetAllWithoutSecurity<PrintingService>(
                                        service => service.ServerNodeConfiguration != null && service.ServerNodeConfiguration.ID == localNodeId)
                                .SingleOrDefault()
                                .GetCopy();
                        });
                    }

                    return _localPrintingService;
                }
            }
        }

        public RepositoryService LocalRepositoryService
        {
            get
            {
                lock (_localRepositoryServiceLock)
                {
                    // Same pattern for repository services on the local node, cleared only by
                    // RepositoryService changes or a reconnect.
                    if (_localRepositoryService == null && LocalNode != null)
                    {
                        var localNodeId = LocalNode.ID;
                        _workScope.Work((ISecurityAwareRepository repository) =>
                        {
                            _localRepositoryService = repository
                                .GetAllWithoutSecurity<RepositoryService>(
                                        service => service.ServerNodeConfiguration != null && service.ServerNodeConfiguration.ID == localNodeId)
                                .SingleOrDefault()
                                .GetCopy();
                        });
                    }

                    return _localRepositoryService;
                }
            }
        }

        public string HostName
        {
            get
            {
                // Takes the local node lock and then reads LocalNode, which takes the same lock
                // again. Monitor locks are re-entrant on the owning thread, so this does not
                // block.
                lock (_localServerNodeConfigurationLock)
                {
                    return LocalNode?.HostName;
                }
            }
        }

        public void ResetLocalHostname()
        {
            lock (_localHostnameLock)
            {
                _localHostname = null;
            }
        }

        public bool HasSuperUser
        {
            get
            {
                // Only a positive result is cached. Once the internal repository service account
                // is found, later reads skip the query; while the account is missing, every read
                // queries again.
                if (_hasSuperUser)
                {
                    return true;
                }

                var user = _workScope.Work((ISecurityAwareRepository repository) => {
                    var userId = SeedConstants.GetServiceAccountName("Repository");
                    return repository.GetWithoutSecurity<User>(x => x.UserDirectory == "INTERNAL" && x.UserId == userId);
                });

                _hasSuperUser = user != null;
                return _hasSuperUser;
            }
        }

        public string AppMigrationHash { get; set; }

        public string GetTemporaryFolder()
        {

            // The configured temporary path is read under the local node lock. When no local node
            // is known, null is passed to GetTemporaryFolder.
            lock (_localServerNodeConfigurationLock)
            {
                var path = LocalNode?.Temporaryfilepath;
                return _repositoryFolderInformation.GetTemporaryFolder(path);
            }

        }

        public string GetBinaryRootFolder()
        {
            return _repositoryFolderInformation.BinaryRootFolder;
        }

        private ServiceCluster GetServiceCluster()
        {
            // Requires a resolvable local node, because LocalNode is dereferenced without a null
            // check. When the node has no cluster, the first cluster in the repository is used
            // instead.
            var serviceCluster = LocalNode.ServiceCluster;
            if (serviceCluster == null)
            {
                serviceCluster = _workScope.Work((ISecurityAwareRepository repository) =>
                {
                    return repository.GetAllWithoutSecurity<ServiceCluster>().FirstOrDefault();
                });
            }
            return serviceCluster;
        }

        private void OnDatabaseReconnect(object sender, EventArgs e)
        {
            // Clears every cache at once, because a reconnect carries no entity type to narrow the
            // reset.
            FullResetCachedProperties();
        }

        //Invalidate local caches when an entity is changed in the database (e.g. update the reload time)
        private void OnEntityChanged(object sender, EntityChangedEventArgs e)
        {
            // Only the changed entity's type is reset. For example, a SchedulerService change
            // clears the scheduler service cache and leaves the local node and the other services
            // cached.
            ResetCachedProperties(new[] { e.ChangeInfo.EntityType });
        }

        private void FullResetCachedProperties()
        {
            // License and VirtualProxyConfig are absent here, but clearing the engine and proxy
            // caches is already covered by EngineService and ProxyService. The local hostname is
            // not cleared; only ResetLocalHostname does that.
            var fullList = new[]
            {
                typeof (ServerNodeConfiguration),
                typeof (EngineService),
                typeof (ProxyService),
                typeof (RepositoryService),
                typeof (SchedulerService),
                typeof (PrintingService),
                typeof (ServiceCluster),
            };

            ResetCachedProperties(fullList);
        }

        private void ResetCachedProperties(IEnumerable<Type> typesToReset)
        {
            foreach (var typeOfEntity in typesToReset)
            {
                // A node change clears the count, the local node and the central node. The
                // per-service caches are not cleared and keep their earlier copies until their own
                // type changes.
                if (typeOfEntity == typeof(ServerNodeConfiguration))
                {
                    lock (_nodeCountLock) _nodeCount = -1;
                    lock (_localServerNodeConfigurationLock) _localServerNodeConfiguration = null;
                    lock (_centralServerNodeConfigurationLock) _centralServerNodeConfiguration = null;
                }

                if (typeOfEntity == typeof(EngineService) || typeOfEntity == typeof(License))
                {
                    lock (_localEngineServiceLock) _localEngineService = null;
                }

                if (typeOfEntity == typeof(ProxyService) || typeOfEntity == typeof(VirtualProxyConfig))
                {
                    lock (_localProxyServiceLock) _localProxyService = null;
                }

                if (typeOfEntity == typeof(RepositoryService))
                {
                    lock (_localRepositoryServiceLock) _localRepositoryService = null;
                }

                if (typeOfEntity == typeof(SchedulerService))
                {
                    lock (_localSchedulerServiceLock) _localSchedulerService = null;
                }

                if (typeOfEntity == typeof(PrintingService))
                {
                    lock (_localPrintingServiceLock) _localPrintingService = null;
                }

                // A cluster change clears both node caches, so node copies that hold a cluster are
                // reloaded on the next read.
                if (typeOfEntity == typeof(ServiceCluster))
                {
                    lock (_localServerNodeConfigurationLock) _localServerNodeConfiguration = null;
                    lock (_centralServerNodeConfigurationLock) _centralServerNodeConfiguration = null;
                }
            }
        }

        #region Implementation of IDisposable

        public void Dispose()
        {
            // The only resource released is the cancellation token source.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_cancellationTokenSource", Justification = "Calling extension method SafeDispose() instead")]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _cancellationTokenSource.SafeDispose();
            }
        }

        #endregion
    }
}
