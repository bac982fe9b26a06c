using Repository.Domain.Model;

namespace Repository.Core
{
    public interface ISystemInformation
    {
        /// <summary>
        /// Number of server nodes in the cluster.
        /// </summary>
        int NodeCount { get; }

        ServerNodeConfiguration LocalNode { get; }

        ServerNodeConfiguration CentralNode { get; }

        EngineService LocalEngineService { get; }

        SchedulerService LocalSchedulerService { get; }

        ProxyService LocalProxyService { get; }

        PrintingService LocalPrintingService { get; }

        RepositoryService LocalRepositoryService { get; }

        /// <summary>
        /// The cached host name; ResetLocalHostname refreshes it.
        /// </summary>
        string HostName { get; }

        /// <summary>
        /// Tells whether a super user already exists.
        /// </summary>
        bool HasSuperUser { get; }

        string GetTemporaryFolder();

        string GetBinaryRootFolder();

        /// <summary>
        /// Shared between repository instances. Setting the value from one instance will be
        /// propagated to the others. <see cref="SharedPersistenceConfigurationCache"/>.
        /// See <see cref="StopMiddleware"/>.
        /// </summary>
        string AppMigrationHash { get; set; }

        void ResetLocalHostname();
    }
}
