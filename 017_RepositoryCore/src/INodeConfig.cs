using Garvovex.Sense.Common.Configuration;
using Repository.Core.BackgroundWork;
using Repository.Core.Installer;
using System;

namespace Repository.Core
{
    /// <summary>
    /// Node settings merged from the command line, the app config and the installer.
    /// </summary>
    public interface INodeConfig : INodeConfigBase
    {
        /// <summary>
        /// Node configuration items received at startup from the command line.
        /// </summary>
        NodeConfigCommandLine CommandLine { get; }

        /// <summary>
        /// Node configuration items derived from the app.config file.
        /// </summary>
        NodeConfigAppConfig AppConfig { get; }

        /// <summary>
        /// Node configuration items derived from the installer.
        /// </summary>
        InstallerConfiguration InstallerConfiguration { get; }

        /// <summary>
        /// True when the database is successfully migrated to the latest version.
        /// </summary>
        NodeConfigValue<bool> DatabaseMigrated { get; }

        /// <summary>
        /// Node configuration value indicating if this is the central node. 
        /// </summary>
        NodeConfigCalculatedValue<bool> IsCentral { get; }

        /// <summary>
        /// Node configuration value indicating if this is set to system bootstrap mode. 
        /// </summary>
        NodeConfigCalculatedValue<bool> IsBootstrapMode { get; }

        /// <summary>
        /// Node configuration value indicating the maintenace interval for registrations with single notification filter.
        /// </summary>
        NodeConfigCalculatedValue<TimeSpan> MqChangeNotificationRegistrationMaintenanceInterval { get; }

        /// <summary>
        /// Node configuration value indicating the maintenance interval for deleting expired mq messages.
        /// </summary>
        NodeConfigCalculatedValue<TimeSpan> MqMessageMaintenanceInterval { get; }

        /// <summary>
        /// Node configuration value indicating the database timeout for deleting expired mq messages.
        /// </summary>
        NodeConfigCalculatedValue<TimeSpan> MqMessageMaintenanceDatabaseTimeout { get; }

        /// <summary>
        /// Node configuration value indicating the version of this component.
        /// </summary>
        NodeConfigCalculatedValue<Version> ComponentVersion { get; }

        /// <summary>
        /// Node configuration value indicating if license is in test mode.
        /// </summary>
        NodeConfigCalculatedValue<bool> IsLicenseTestMode { get; }

        /// <summary>
        /// Node configuration value indicating if data collection is in test mode.
        /// </summary>
        NodeConfigCalculatedValue<bool> IsDataCollectionTestMode { get; }

        /// <summary>
        /// Node configuration value indicating if single node only setting, taking into accounting
        /// the Repository/SingleNodeOnly AppSetting and/or if the Installer CoreConnectionMode is IPC.
        /// </summary>
        NodeConfigCompositeValue<bool> SingleNodeOnly { get; }

        /// <summary>
        /// Node configuration value indicating if caching should be used when using the Rules Engine
        /// to avoid having to reload e.g. users and apps repeatedly.
        /// </summary>
        NodeConfigCalculatedValue<bool> RulesEngineObjectCaching { get; }
    }
}
