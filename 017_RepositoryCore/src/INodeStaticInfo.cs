using System;
using Repository.Domain.Model;
using Repository.Domain.Repository;

namespace Repository.Core
{
    /// <summary>
    /// Node-wide startup values and flags for this repository instance.
    /// </summary>
    public interface INodeStaticInfo
    {
        void Lock();

        RepositoryCapabilities Capabilities { get; }

        bool IsCentral { get; set; }
        bool IsFirstStartup { get; set; }
        bool AbnormalShutdownIdentified { get; set; }

        bool DatabaseMigrated { get; set; } // True if database has been migrated to a new database scheme.

        bool InTestMode { get; set; } // True if we have started the service in test.
        
        bool RecordRESTRequests { get; set; }
        bool Startup_IsStandaloneExe { get; set; } // True if this is a service used as a standalone component. The service will not be installed, nor use service commands.
        bool Startup_CreateDatabase { get; set; } // True if a new database should be creatd during startup.
        bool Startup_CurrentUserAsRootAdmin { get; set; } // True if no rootadmin account exist, the one starting up the service is used as such. --appBootstrapRootAdmin
        bool Startup_AllowCreateHostFile { get; set; } // True if a new host file should be created during startup, if it does not exist.  --installHostFileCreate
        bool Startup_CacheEnabled { get; set; }
        bool EnableRestoreHostname { get; set; } // Enable changing hostname for restore
        bool UseTestQvfPipe { get; set; } // True if we should use the session process to fetch QVF meta data from disk.
        string CollectInfoUrl { get; set; } // Specifies the Url from where to collect hardware and software requirements
        bool Startup_RuleEngineNoAccessControl { get; set; } // True if all rules should be evaluated, no user-based access control.
        Guid Startup_RuleEngineCacheLastRule { get; set; } // If set in a test eval, the cache will be set to indicate that all evaluated LastRule has been updated.
        bool Startup_RuleEngineAllowUpdateReadOnlyRule { get; set; } //If set to true will update read only rules.
        bool DualMode { get; set; } // Specifies if Repository is running with dual mode(old api and new API) on (true) or off (fasle).
        string Startup_WebRootPath { get; set; } // Path to the web root folder.
        BootstrapMode Bootstrap { get; set; } // Defines how this Repository instance is bootstrapped. 
        int DatabaseTimeout { get; set; } // Defines the command timeout for database queries in seconds. If timeout a DbException will be thrown, default 600 sec.
        TimeSpan WaitForDatabase { get; set; } // Defines how long the server should wait for that the database should be avaliable. Used when starting a distributed system when the database is running in containers.
        int ExecutionResultsAmountKept { get; set; }
        /// <summary>
        /// When true, CleaningAgentSubscriber registers a separate ExecutionResult cleaning agent.
        /// </summary>
        bool RunExecutionResultsTriggeredCleaningAgent { get; set; }
        /// <summary>
        /// Run interval of that agent, in minutes. It is read on each Start and not taken from the
        /// settings provider.
        /// </summary>
        int ExecutionResultsCleaningAgentIntervalInMinutes { get; set; }
        /// <summary>
        /// Age in days used as the hard delete threshold by that agent.
        /// </summary>
        int ExecutionResultsDatabaseCleaningThresholdInDays { get; set; }
        ReadAccessControlMode ReadAccessControlOperationMode { get; set; }
        bool License30 { get; set; }
        bool PublishFromHubEnabled { get; set; }
        bool SingleNodeOnly { get; set; }

        bool InMemTestMode { get; set; } // For performance tests to not save anything to db and memory.
        void ValidateSingleNodeOnly();
    }
}
