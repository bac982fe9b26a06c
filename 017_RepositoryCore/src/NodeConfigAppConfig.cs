/*
 * Supplies the default values for the INodeConfigBase settings, one NodeConfigValue<T> property
 * per setting. Each property is initialised from a plain TimeSpan, int, long, bool or string,
 * which relies on an implicit conversion from T to NodeConfigValue<T>. Most properties are
 * get-only auto-properties, so their value is fixed once the object is constructed. Seven have
 * public setters and can be replaced afterwards. The class holds no logic, only these
 * initialisers.
 */
using System;
using Garvovex.Sense.Common.Configuration;

namespace Repository.Core
{
	public class NodeConfigAppConfig : INodeConfigBase
	{
		/// <summary>
		/// Ninety seconds; every duration default here is built with a TimeSpan.FromX factory, so
		/// the unit is explicit in each initializer.
		/// </summary>
		public NodeConfigValue<TimeSpan> DatabaseCommandTimeout { get; } = TimeSpan.FromSeconds(90);

        /// <summary>
        /// Five minutes, i.e. 300 seconds, more than three times the 90-second command timeout
        /// above.
        /// </summary>
        public NodeConfigValue<TimeSpan> WaitForDatabaseTimeout { get; } = TimeSpan.FromMinutes(5);

        /// <summary>
        /// The default is TimeSpan.Zero; what a zero interval means is decided by the code that
        /// reads it, not here.
        /// </summary>
        public NodeConfigValue<TimeSpan> DatabaseListenerResetFrequency { get; } = TimeSpan.Zero;

        public NodeConfigValue<TimeSpan> FailoverTimeout { get; } = TimeSpan.FromMinutes(10);

        /// <summary>
        /// A count, not a duration; the neighbouring polling and logging intervals default to 30
        /// seconds and zero.
        /// </summary>
        public NodeConfigValue<int> EntityFrameworkQueryCacheSize { get; } = 2;

        public NodeConfigValue<TimeSpan> EntityFrameworkQueryCachePollingInterval { get; } = TimeSpan.FromSeconds(30);

        public NodeConfigValue<TimeSpan> EntityFrameworkQueryCacheLoggingInterval { get; } = TimeSpan.Zero;

        public NodeConfigValue<int> MinNumberOfExecutionResultsToKeepPerTask { get; } = 3;

        public NodeConfigValue<bool> EnableCustomResource { get; } = false;

        /// <summary>
        /// A string default set from a compile-time literal; nothing here reads it from a file or
        /// validates it.
        /// </summary>
        public NodeConfigValue<string> HelpUrlBase { get; } = "http://help.garvovex.com/sense";

        public NodeConfigValue<bool> SingleNodeOnly { get; } = false;

        public NodeConfigValue<bool> UseOptimizedSecurityCache { get; } = true;

        public NodeConfigValue<bool> DisableAuthenticationPortRedirection { get; } = false;

        public NodeConfigValue<TimeSpan> MqMessageExpiryTime { get; } = TimeSpan.FromHours(6);

        public NodeConfigValue<TimeSpan> MqChangeNotificationRegistrationExpiryTime { get; } = TimeSpan.FromHours(1);

        public NodeConfigValue<bool> MqChangeNotificationRegistrationMaintenanceEnabled { get; } = true;

        public NodeConfigValue<int> MqChangeNotificationRegistrationMaintenanceBatchSize { get; } = 5000;

        public NodeConfigValue<bool> EnableDotNetWebSockets { get; } = true;

        public NodeConfigValue<bool> DisableAutomaticBootstrap { get; } = false;

        /// <summary>
        /// The first settable property: unlike the get-only ones, it can be reassigned after
        /// construction, so readers should not assume the value never changes. The 60 carries no
        /// unit in its type, unlike the TimeSpan settings.
        /// </summary>
        public NodeConfigValue<int> DatabaseChannelReceiverKeepAlive { get; set; } = 60;

        /// <summary>
        /// Settable, like the interval below; together the defaults are five attempts and five
        /// minutes.
        /// </summary>
        public NodeConfigValue<int> DataCollectionSenderAttempts { get; set; } = 5;

        public NodeConfigValue<TimeSpan> DataCollectionSenderInterval { get; set; } = TimeSpan.FromMinutes(5);

        public NodeConfigValue<bool> PerformanceLoggerEnabled { get; } = true;

        public NodeConfigValue<TimeSpan> PerformanceLoggerInterval { get; } = TimeSpan.FromMinutes(5);

        public NodeConfigValue<TimeSpan> HeartbeatUpdateInterval { get; } = TimeSpan.FromSeconds(15);

        public NodeConfigValue<TimeSpan> HeartbeatMonitoringInterval { get; } = TimeSpan.FromSeconds(15);

        public NodeConfigValue<bool> ExecutionResultMaintenanceEnabled { get; } = true;

        public NodeConfigValue<int> ExecutionResultMaintenanceBatchSize { get; } = 1000;

        public NodeConfigValue<TimeSpan> ExecutionResultMaintenanceInterval { get; } = TimeSpan.FromHours(12);

        /// <summary>
        /// Twenty-four hours, twice the twelve-hour maintenance interval above.
        /// </summary>
        public NodeConfigValue<TimeSpan> ExecutionResultMaintenanceIncludeEntitiesNotModifiedIn { get; } = TimeSpan.FromHours(24);

        public NodeConfigValue<int> BackgroundWorkCountLimit { get; } = 3;

        public NodeConfigValue<bool> UseResponseDuplication { get; } = true;

        public NodeConfigValue<bool> UseSecurityCacheForExtensions { get; } = true;

        /// <summary>
        /// Settable, while the extensions flag above is get-only; the shared-content flag below is
        /// also settable and is the only one of these three that defaults to false.
        /// </summary>
        public NodeConfigValue<bool> UseSecurityCacheForReloadTasks { get; set; } = true;

        public NodeConfigValue<bool> UseSecurityCacheForSharedContent { get; set; } = false;

        /// <summary>
        /// A single string holding three entity names separated by semicolons; splitting it is left
        /// to whoever reads the value.
        /// </summary>
        public NodeConfigValue<string> DeletedEntityLogExcludedEntities { get; } = "TempContent;ExecutionResultDetail;FileReference";

        public NodeConfigValue<bool> DeletedEntityLogMaintenanceByDateEnabled { get; } = true;

        /// <summary>
        /// A two-hour TimeSpan; the by-size job below starts at four hours, and both repeat every
        /// 24 hours.
        /// </summary>
        public NodeConfigValue<TimeSpan> DeletedEntityLogMaintenanceByDateStartAt { get; } = TimeSpan.FromHours(2);

        public NodeConfigValue<TimeSpan> DeletedEntityLogMaintenanceByDateInterval { get; } = TimeSpan.FromHours(24);

        /// <summary>
        /// Forty-five days, i.e. 1,080 hours.
        /// </summary>
        public NodeConfigValue<TimeSpan> DeletedEntityLogMaintenanceByDateCleaningThreshold { get; } = TimeSpan.FromDays(45);

        public NodeConfigValue<bool> DeletedEntityLogMaintenanceBySizeEnabled { get; } = true;

        /// <summary>
        /// Typed as long rather than int; the default 1024 carries no unit in its type.
        /// </summary>
        public NodeConfigValue<long> DeletedEntityLogMaintenanceBySizeCleaningThreshold { get; } = 1024;

        public NodeConfigValue<TimeSpan> DeletedEntityLogMaintenanceBySizeStartAt { get; } = TimeSpan.FromHours(4);

        public NodeConfigValue<TimeSpan> DeletedEntityLogMaintenanceBySizeInterval { get; } = TimeSpan.FromHours(24);

        public NodeConfigValue<int> DeletedEntityLogMaintenanceBatchSize { get; } = 5000;

        public NodeConfigValue<bool> SelectionMaintenanceEnabled { get; } = true;

        public NodeConfigValue<TimeSpan> SelectionMaintenanceInterval { get; } = TimeSpan.FromHours(4);

        /// <summary>
        /// Two hours, half of the four-hour selection interval above.
        /// </summary>
        public NodeConfigValue<TimeSpan> SelectionMaintenanceCleaningThreshold { get; } = TimeSpan.FromHours(2);

        public NodeConfigValue<TimeSpan> ServiceStatusPollInterval { get; } = TimeSpan.FromSeconds(15);

        public NodeConfigValue<bool> TempContentMaintenanceEnabled { get; } = true;

        public NodeConfigValue<TimeSpan> TempContentMaintenanceInterval { get; } = TimeSpan.FromHours(12);

        public NodeConfigValue<bool> MqMessageMaintenanceEnabled { get; } = true;

        public NodeConfigValue<bool> DisableHubAppListAvailabilityStatusCalculation { get; } = false;

        /// <summary>
        /// Three seconds, the shortest non-zero duration among these defaults.
        /// </summary>
        public NodeConfigValue<TimeSpan> LicenseServiceInitializerRequestInterval { get; } = TimeSpan.FromSeconds(3);

        public NodeConfigValue<int> LicenseServiceSyncAccessTypePusherBatchSize { get; } = 1000;

        public NodeConfigValue<TimeSpan> LicenseServiceSyncAccessTypePusherRetryInterval { get; } = TimeSpan.FromSeconds(30);

        public NodeConfigValue<bool> LicenseAccessGroupMaintenanceEnabled { get; } = true;

        public NodeConfigValue<TimeSpan> LicenseAccessGroupMaintenanceInterval { get; } = TimeSpan.FromDays(1);

        public NodeConfigValue<bool> UseLegacyExpressionCasingBehavior { get; } = false;

        public NodeConfigValue<bool> CertificatesSelfSignedRootBasicConstraintsCA { get; } = true;

        public NodeConfigValue<bool> RulesEngineObjectCachingEnabled { get; } = true;

        public NodeConfigValue<int> RulesEngineObjectCachingReadAllThreshold { get; } = 10;

        public NodeConfigValue<bool> ServiceClusterCertificateValidationEnabled { get; } = false;

        public NodeConfigValue<bool> DosProtector { get; } = true;

        public NodeConfigValue<bool> OidcAuthenticationEnabled { get; } = true;

        /// <summary>
        /// Settable, like CacheControlMaxAge below.
        /// </summary>
        public NodeConfigValue<bool> HideCustomPropertyDefinition { get; set; } = true;

        public NodeConfigValue<bool> IsSessionIdHashEnabled { get; } = true;

        /// <summary>
        /// The last settable property; its 60 is a plain int with no unit in its type.
        /// </summary>
        public NodeConfigValue<int> CacheControlMaxAge { get; set; } = 60;
    }
}
