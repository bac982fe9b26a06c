/*
 * Supplies the folder paths the repository uses. Most come straight from the system folder
 * information, while the app, archived-log and static-content folders come from the stored service
 * cluster's shared persistence settings. The cluster folders are loaded on first use and kept. A
 * change monitor handler drops them whenever a ServiceCluster entity changes, so the next read
 * reloads them. One lock guards both loading and dropping, so a reload and a reset cannot
 * interleave.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.IO;

using Repository.Core.Repository.Common;
using Repository.Core.Repository.Notification;
using Repository.Domain;
using Repository.Domain.Model;

namespace Repository.Core.Util
{
    public class RepositoryFolderInformation : IRepositoryFolderInformation
    {
        private readonly IWorkScope _workScope;
        private readonly ISystemFolderInformation _systemFolderInformation;
        private readonly INodeConfig _nodeConfig;
        /// <summary>
        /// Cached cluster folders; null means not yet loaded or reset by a change.
        /// </summary>
        private ServiceClusterFolders _serviceClusterFolders;
        private readonly object _serviceClusterLock = new object();

        public RepositoryFolderInformation(
            IWorkScope workScope,
            IChangeMonitor changeMonitor,
            ISystemFolderInformation systemFolderInformation,
            INodeConfig nodeConfig)
        {
            _workScope = workScope;
            _systemFolderInformation = systemFolderInformation;
            _nodeConfig = nodeConfig;

            // Registered once at construction, so this object gets ServiceCluster change events
            // for its whole lifetime.
            changeMonitor.RegisterEntityChangedEventHandler(new List<Type>() { typeof(ServiceCluster) },
                OnEntityChanged);
        }

        /// <summary>
        /// The cluster value as stored, with no fallback to a system folder.
        /// </summary>
        public string ServiceClusterAppFolder => ClusterFolders.AppFolder;

        public string Connector32RootFolder
        {
            get
            {
                // A non-blank custom connectors folder on the command line overrides both the
                // 32-bit and the 64-bit root, so both properties then return the same path.
                if (!string.IsNullOrWhiteSpace(_nodeConfig.CommandLine.CustomConnectorsFolder))
                {
                    return _nodeConfig.CommandLine.CustomConnectorsFolder.Value;
                }


                return _systemFolderInformation.GetCustomConnectors32Folder();
            }
        }

        public string Connector64RootFolder
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(_nodeConfig.CommandLine.CustomConnectorsFolder))
                {
                    return _nodeConfig.CommandLine.CustomConnectorsFolder.Value;
                }

                return _systemFolderInformation.GetCustomConnectors64Folder();
            }
        }

        public virtual string ArchivedLogsRootFolder
        {
            get
            {
                // A blank cluster setting falls back to the system archived-logs folder.
                if (!string.IsNullOrWhiteSpace(ClusterFolders.ArchiveLogsRootFolder))
                {
                    return ClusterFolders.ArchiveLogsRootFolder;
                }

                return _systemFolderInformation.GetArchivedLogsFolder();
            }
        }

        public string StaticContentRootFolder
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(ClusterFolders.StaticContentRootFolder))
                {
                    return ClusterFolders.StaticContentRootFolder;
                }

                // Without a cluster setting, the repository folder serves as the static content
                // root.
                return _systemFolderInformation.GetRepositoryFolder();
            }
        }

        private ServiceClusterFolders ClusterFolders
        {
            get
            {
                // Loading runs inside the lock, so concurrent first readers wait for one load
                // instead of each querying the repository.
                lock (_serviceClusterLock)
                {
                    return _serviceClusterFolders ?? (_serviceClusterFolders = GetServiceClusterFolders());
                }
            }
        }

        private ServiceClusterFolders GetServiceClusterFolders()
        {
            var clusterFolders = new ServiceClusterFolders();

            ServiceCluster cluster = null;
            _workScope.Work<ISecurityAwareRepository>(repository =>
            {
                // Reads without security checks and takes the first cluster. At least one stored
                // ServiceCluster is required, because cluster is dereferenced next.
                cluster = repository.GetAllWithoutSecurity<ServiceCluster>().FirstOrDefault()?.GetCopy();
            });
            // cluster is set only inside the callback, so this line relies on Work having run it
            // before returning.
            var sharedPersistenceProperties = cluster.Settings.SharedPersistenceProperties;

            clusterFolders.AppFolder = sharedPersistenceProperties.AppFolder;
            clusterFolders.ArchiveLogsRootFolder = sharedPersistenceProperties.ArchivedLogsRootFolder;
            clusterFolders.StaticContentRootFolder = sharedPersistenceProperties.StaticContentRootFolder;

            return clusterFolders;
        }

        private void OnEntityChanged(object sender, EntityChangedEventArgs e)
        {
            // Ignores events for any other entity type, even though only ServiceCluster was
            // registered.
            if (e.ChangeInfo.EntityType != typeof(ServiceCluster))
            {
                return;
            }

            lock (_serviceClusterLock)
            {
                // Clearing under the same lock means the next ClusterFolders read reloads from the
                // repository.
                _serviceClusterFolders = null;
            }
        }

        public virtual string SystemRootFolder => _systemFolderInformation.GetSystemRootFolder();

        public virtual string RepositoryFolder => _systemFolderInformation.GetRepositoryFolder();

        public virtual string ProxyFolder => _systemFolderInformation.GetProxyFolder();

        public virtual string SchedulerFolder => _systemFolderInformation.GetSchedulerFolder();

        public virtual string PrintingServiceFolder => _systemFolderInformation.GetPrintingServiceFolder();

        public virtual string LogFolder => _systemFolderInformation.GetLogFolder();

        public virtual string TransactionLogFolder => _systemFolderInformation.GetTransactionLogFolder();

        public virtual string CustomResourceProviderFolder => _systemFolderInformation.GetCustomResourceProviderFolder();

        public virtual string TemporaryFolder => _systemFolderInformation.GetTemporaryFolder();

        public virtual string BinaryRootFolder => _systemFolderInformation.GetBinaryRootFolder();

        /// <summary>
        /// The same path as ServiceClusterAppFolder, taken from the cluster settings.
        /// </summary>
        public virtual string AppImportFolder => ServiceClusterAppFolder;

        public virtual string DefaultAppFolder => _systemFolderInformation.GetDefaultAppFolder();

        public virtual string DefaultLibraryDefaultContentFolder => _systemFolderInformation.GetDefaultLibraryDefaultContentFolder();

        public virtual string GetTemporaryFolder(string defaultFolder)
        {
            return _systemFolderInformation.GetTemporaryFolder(defaultFolder);
        }

        public string GetAppImportFilesFolder(Guid id)
        {
            return _systemFolderInformation.GetAppImportFilesFolder(id);
        }

        public string GetBinaryRootFolder(string defaultFolder)
        {
            return _systemFolderInformation.GetBinaryRootFolder(defaultFolder);
        }

        /// <summary>
        /// Plain holder for the three cluster-derived paths, filled once per load.
        /// </summary>
        private class ServiceClusterFolders
        {
            public string AppFolder;
            public string StaticContentRootFolder;
            public string ArchiveLogsRootFolder;
        }
    }
}
