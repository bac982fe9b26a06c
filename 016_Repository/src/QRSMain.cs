/*
 * Starts, runs and stops the Repository service host. Run resets the three static events, logs
 * assembly versions, turns command-line switches and app settings into node configuration, can
 * write a host file, sets up logging, and then calls Main. Main creates or waits for the
 * databases, waits for the startup lock through a timer that retries, validates certificates
 * through the bootstrap handler, sets up Entity Framework, and then blocks inside core.Inner until
 * the shutdown-requested event is set. Stop sets that event and waits up to 30 seconds for the
 * shutdown-completed event, which Main sets on every exit path. Because the events are static,
 * every instance in the process shares them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Security;
using Garvovex.Sense.Common.Security.Certificates;
using Garvovex.Sense.Common.Security.Logging;
using Garvovex.Sense.Common.Security.Privileges;
using Garvovex.Sense.Common.Timers;
using Garvovex.Sense.Communication.Security;
using Garvovex.Sense.Communication.Security.Certificates;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.Logging;
using Garvovex.Sense.Net.Dns;
using Repository.Core;
using Repository.Core.Bootstrap;
using Repository.Core.Certificates;
using Repository.Core.Database;
using Repository.Core.Database.Information;
using Repository.Core.Logging;
using Repository.Core.Migrations;
using Repository.Core.Monitoring;
using Repository.Core.Settings;
using Repository.Domain.Logging;
using Repository.Domain.Model;
using Repository.Domain.Util;

namespace Repository
{
	/// <summary>
	/// Every collaborator comes in through the constructor. The only per-instance state that
	/// changes after construction is the pair of flags for shutdown and database availability.
	/// </summary>
	internal class QRSMain : IQRSMain
	{
		/// <summary>
		/// Holds the switch names without their prefix character. The switch in
		/// AssembleConfiguration matches on string literals with the same values rather than on
		/// these constants, so a constant and its literal must be changed together.
		/// </summary>
		public static class Arguments
		{
			public const string ALLOW_CREATE_HOST_FILE = "allowcreatehostfile";

			/// <summary>
			/// A switch may start with either '-' or '/'. Only one prefix character is removed, so
			/// "--trace" becomes "-trace", which matches no case and is ignored.
			/// </summary>
			public const string FLAG_CHARS = "-/";

			public const string STANDALONE = "standalone";

			public const string ROOT_ADMIN = "rootadmin";

			public const string IS_CENTRAL = "iscentral";

			public const string RECORD_COMMUNICATION = "record";

			public const string ENABLE_API_LOG_CONTEXT = "apilogcontext";

			public const string ENABLE_TRACE_LOG = "trace";

			public const string CREATE_DATABASE = "createdb";

			public const string DISABLE_QUERY_CACHE = "disablequerycache";

			public const string RULE_ENGINE_NO_ACCESS_CONTROL = "ruleenginenoaccesscontrol";

			public const string RULE_ENGINE_CACHE_LAST_RULE = "ruleenginecachelastrule";

			public const string RULE_ENGINE_ALLOW_UPDATE_READONLY_RULE = "ruleengineallowupdatereadonlyrule";

			public const string ENABLE_IPV6 = "enableipv6";

			public const string WEB_ROOT_PATH = "webrootpath";

			public const string BOOTSTRAP = "bootstrap";

			public const string BOOTSTRAP_UNINSTALL = "uninstall";

			public const string BOOTSTRAP_INSTALL = "install";

			public const string BOOTSTRAP_LOGS = "logs";

			public const string RESTORE_HOSTNAME = "restorehostname";

			public const string CUSTOM_CONNECTORS_FOLDER = "customconnectorsfolder";

			public const string TEST_MODE = "testmode";

			public const string SINGLE_NODE_ONLY = "singlenodeonly";

			public const string LOG_COLLECTION_SETUP = "logsetup";

			public const string IN_MEM_TEST_MODE = "inmemtestmode";

			/// <summary>
			/// Returns true and removes the prefix when the first character is in FLAG_CHARS. For
			/// example, "/record" becomes "record" and returns true. "record" returns false and
			/// stays unchanged, so AssembleConfiguration drops it. A null or empty argument returns
			/// false without being touched.
			/// </summary>
			public static bool StripFlagChar(ref string arg)
			{
				if (string.IsNullOrEmpty(arg))
				{
					return false;
				}
				char firstChar = arg[0];
				// Any scans the two prefix characters and compares each one with the argument's
				// first character.
				if (FLAG_CHARS.Any((char ch) => ch == firstChar))
				{
					arg = arg.Substring(1);
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Passed to core.Inner, which returns once this event is set. Only Stop sets it, and Run
		/// resets it so that a new Run does not start out already signalled.
		/// </summary>
		private static readonly ManualResetEvent _shutdownRequestedEvent = new ManualResetEvent(initialState: false);

		/// <summary>
		/// Set by Main's finally block, or by its database catch when startup fails early. Stop
		/// waits on it for at most 30 seconds.
		/// </summary>
		private static readonly ManualResetEvent _shutdownCompletedEvent = new ManualResetEvent(initialState: false);

		/// <summary>
		/// Main blocks on this event until WaitForLock runs its action. Stop sets it as well, so a
		/// Main that is still waiting for the lock is released during shutdown.
		/// </summary>
		private static readonly ManualResetEvent _waitForLockEvent = new ManualResetEvent(initialState: false);

		private readonly IQSLogManager _logManager;

		private readonly ITraceLogger<TraceLogFacility> _traceLogger;

		private readonly Func<ISetupLogFileSecurityAlgorithms> _setupLogFileSecurityAlgorithms;

		private readonly ILogVerbositySettingConverter _logVerbositySettingConverter;

		private readonly Lazy<ISettingsProvider> _settingsProvider;

		private readonly IMutableCoreServiceState _serviceState;

		private readonly ICertSetup _certSetup;

		private readonly ISecuritySetup _securitySetup;

		private readonly IConfigurationCache _configurationCache;

		private readonly IAppSettingsUtil _appSettingsUtil;

		private readonly IWorkScope _workScope;

		private readonly INodeConfig _nodeConfig;

		private readonly ILogMaster _logMaster;

		private readonly IQSLog _systemLog;

		private readonly IDiskCertificateStore _diskCertificateStore;

		private readonly IBootstrapHandler _bootstrapHandler;

		private readonly ISystemPrivileges _systemPrivileges;

		private readonly Func<IOneShotTimer> _oneShotTimerProvider;

		private readonly IDatabaseInitializer _dbInitializer;

		private readonly IEnumerable<ISenseDatabaseInformation> _databaseInformation;

		private readonly IStartupLock _startupLock;

		private readonly IDeletedEntityLog _deletedEntityLog;

		private readonly IRESTEngineGlobalParameters _globalParameters;

		private readonly IPerformanceInfo _performanceInfo;

		/// <summary>
		/// Set by Stop. WaitForLock checks it on each retry, so a pending retry chain runs its
		/// action and ends instead of rescheduling.
		/// </summary>
		private bool _isShutdownRequested;

		/// <summary>
		/// True only after the database phase in Main completes without throwing. It controls
		/// whether Main waits for the startup lock and whether RemoveActiveLock touches the lock.
		/// </summary>
		private bool _databaseAvailable;

		[SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "This needs to be initialized even though it is not used to use static encryption functions")]
		private readonly IEncryptionHelper _encryptionHelper;

		/// <summary>
		/// Only stores the dependencies. The one extra step is asking the log manager for the
		/// Engine-facility logger, keyed by the runtime type, so that logging works before Run is
		/// called.
		/// </summary>
		public QRSMain(IQSLogManager logManager, ITraceLogger<TraceLogFacility> traceLogger, Func<ISetupLogFileSecurityAlgorithms> setupLogFileSecurityAlgorithms, ILogVerbositySettingConverter logVerbositySettingConverter, Lazy<ISettingsProvider> settingsProvider, IAppSettingsUtil appSettingsUtil, IWorkScope workScope, IEncryptionHelper encryptionHelper, IMutableCoreServiceState mutableCoreServiceState, ICertSetup certSetup, ISecuritySetup securitySetup, IConfigurationCache configurationCache, INodeConfig nodeConfig, ILogMaster logMaster, IDiskCertificateStore diskCertificateStore, IBootstrapHandler bootstrapHandler, ISystemPrivileges systemPrivileges, Func<IOneShotTimer> oneShotTimerProvider, IDatabaseInitializer databaseInitializer, IEnumerable<ISenseDatabaseInformation> databaseInformation, IStartupLock startupLock, IDeletedEntityLog deletedEntityLog, IRESTEngineGlobalParameters globalParameters, IPerformanceInfo performanceInfo)
		{
			_logManager = logManager;
			_traceLogger = traceLogger;
			_setupLogFileSecurityAlgorithms = setupLogFileSecurityAlgorithms;
			_logVerbositySettingConverter = logVerbositySettingConverter;
			_settingsProvider = settingsProvider;
			_appSettingsUtil = appSettingsUtil;
			_workScope = workScope;
			_nodeConfig = nodeConfig;
			_logMaster = logMaster;
			_encryptionHelper = encryptionHelper;
			_databaseAvailable = false;
			_serviceState = mutableCoreServiceState;
			_certSetup = certSetup;
			_securitySetup = securitySetup;
			_configurationCache = configurationCache;
			_systemLog = _logManager.GetLogger(Facility.Engine, GetType());
			_diskCertificateStore = diskCertificateStore;
			_bootstrapHandler = bootstrapHandler;
			_systemPrivileges = systemPrivileges;
			_oneShotTimerProvider = oneShotTimerProvider;
			_dbInitializer = databaseInitializer;
			_databaseInformation = databaseInformation;
			_startupLock = startupLock;
			_deletedEntityLog = deletedEntityLog;
			_globalParameters = globalParameters;
			_performanceInfo = performanceInfo;
		}

		/// <summary>
		/// Logs the informational version of each loaded assembly whose name starts with
		/// Repository, Garvovex, LDAP or ODBC, and falls back to the assembly version. Names ending
		/// in Test or Tests are skipped. The dots in the pattern are regex wildcards.
		/// </summary>
		private void LogVersionInfo()
		{
			// Each assembly becomes a (name, version) pair. The name filters run on these pairs,
			// and sorting by name gives a stable log order. For example, Repository.Core passes
			// both filters, Repository.Core.Tests fails the second one, and System.Data fails the
			// first.
			foreach (Tuple<string, string> nameAndVersion in from x in AppDomain.CurrentDomain.GetAssemblies().Select(delegate(Assembly x)
				{
					string name = x.GetName().Name;
					AssemblyInformationalVersionAttribute informationalVersionAttribute = x.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
					// The informational version is preferred. The assembly version attribute is
					// read only when the informational attribute is missing, and version stays
					// null when both are missing.
					string version = ((informationalVersionAttribute != null) ? informationalVersionAttribute.InformationalVersion : null);
					if (version == null)
					{
						AssemblyVersionAttribute versionAttribute = x.GetCustomAttribute<AssemblyVersionAttribute>();
						version = ((versionAttribute != null) ? versionAttribute.Version : null);
					}
					return Tuple.Create(name, version);
				}).Where((Tuple<string, string> x) => Regex.IsMatch(x.Item1, "^(Repository.*|Garvovex.*|LDAP|ODBC)"))
				.Where((Tuple<string, string> x) => !Regex.IsMatch(x.Item1, "Tests?$"))
				.OrderBy((Tuple<string, string> x) => x.Item1)
				select x)
			{
				// A version that is still null is written as <unknown>, so every listed assembly
				// gets a line.
				_systemLog.Info($"Assembly: {nameAndVersion.Item1}, version: {nameAndVersion.Item2 ?? "<unknown>"}");
			}
		}

		/// <summary>
		/// Works in two phases. Command-line switches are written into _nodeConfig.CommandLine,
		/// then app settings are read into _nodeConfig.AppConfig and checked against limits. After
		/// that, values are copied into the global REST parameters, the whole configuration is
		/// logged, and the bootstrap handler and trace facilities are set up. That last step must
		/// come after the switch loop because it reads the Bootstrap and trace values that the loop
		/// sets.
		/// </summary>
		private void AssembleConfiguration(IEnumerable<string> args)
		{
			// Arguments without a prefix character are dropped. Each remaining one is split at its
			// first '=' only, so "logsetup=a=b" gives the name "logsetup" and the value "a=b". A
			// switch that appears twice calls Set twice, in argument order.
			foreach (string[] nameAndValue in from x in args.Select(delegate(string arg)
				{
					if (!Arguments.StripFlagChar(ref arg))
					{
						return null;
					}
					return arg;
				}).Where((string arg) => arg != null)
				select x.Split(new char[1] { '=' }, 2))
			{
				// Only the name is lower-cased, so matching is case-insensitive while values keep
				// their case. Unknown names match no case and are ignored without a message.
				switch (nameAndValue[0].ToLowerInvariant())
				{
				case "standalone":
					_nodeConfig.CommandLine.RunAsStandalone.Set(true);
					break;
				case "rootadmin":
					_nodeConfig.CommandLine.MakeCurrentUserRootAdmin.Set(true);
					break;
				case "iscentral":
					_nodeConfig.CommandLine.IsCentral.Set(true);
					break;
				case "record":
					_nodeConfig.CommandLine.RecordCommunication.Set(true);
					break;
				case "apilogcontext":
					_nodeConfig.CommandLine.EnableApiLogContext.Set(true);
					break;
				case "trace":
				{
					// When the parsed array is empty, the facilities setting is left as it was
					// instead of being set to an empty list.
					TraceLogFacility[] facilities = nameAndValue.ParseMultipleArgsToEnum<TraceLogFacility>();
					if (facilities.Length != 0)
					{
						_nodeConfig.CommandLine.ActiveTraceLogFacilities.Set(facilities);
					}
					break;
				}
				case "createdb":
				{
					// A bare switch means true. "createdb=false" sets false. A value that does not
					// parse, such as "createdb=yes", breaks out before Set, so the setting is not
					// changed.
					bool result = true;
					if (nameAndValue.Length != 1 && !bool.TryParse(nameAndValue[1], out result))
					{
						break;
					}
					_nodeConfig.CommandLine.CreateDatabases.Set(result);
					break;
				}
				case "allowcreatehostfile":
					_nodeConfig.CommandLine.CreateHostFileIfMissing.Set(true);
					break;
				case "testmode":
				{
					// Follows the same rule as trace: when no valid test mode is parsed, nothing
					// is set.
					TestMode[] testModes = nameAndValue.ParseMultipleArgsToEnum<TestMode>();
					if (testModes.Length != 0)
					{
						_nodeConfig.CommandLine.ActiveTestModes.Set(testModes);
					}
					break;
				}
				case "disablequerycache":
					// This is the only switch that turns a setting off. It writes false into the
					// query-cache option.
					_nodeConfig.CommandLine.EnableEntityFrameworkQueryCache.Set(false);
					break;
				case "ruleenginenoaccesscontrol":
					_nodeConfig.CommandLine.RuleEngineNoAccessControl.Set(true);
					break;
				case "ruleenginecachelastrule":
				{
					// Needs exactly one value that parses as a Guid. A bare switch or a malformed
					// Guid leaves the setting untouched.
					if (nameAndValue.Length != 2 || !Guid.TryParse(nameAndValue[1], out var lastRuleId))
					{
						break;
					}
					_nodeConfig.CommandLine.RuleEngineCacheLastRule.Set(lastRuleId);
					break;
				}
				case "ruleengineallowupdatereadonlyrule":
					_nodeConfig.CommandLine.RuleEngineAllowUpdateReadOnlyRule.Set(true);
					break;
				case "singlenodeonly":
					_nodeConfig.CommandLine.SingleNodeOnly.Set(true);
					break;
				case "inmemtestmode":
					// The in-memory test mode also forces single-node mode, so both flags are set
					// together.
					_nodeConfig.CommandLine.SingleNodeOnly.Set(true);
					_nodeConfig.CommandLine.InMemTestMode.Set(true);
					break;
				case "webrootpath":
					// Switches that carry a path or setup value are ignored when the value is
					// missing or empty, for example "webrootpath=".
					if (nameAndValue.Length == 2 && !string.IsNullOrEmpty(nameAndValue[1]))
					{
						_nodeConfig.CommandLine.WebRootPath.Set(nameAndValue[1]);
					}
					break;
				case "logsetup":
					if (nameAndValue.Length == 2 && !string.IsNullOrEmpty(nameAndValue[1]))
					{
						_nodeConfig.CommandLine.LogCollectionSetup.Set(nameAndValue[1]);
					}
					break;
				case "bootstrap":
					// A bare "bootstrap" selects Default. "install", "uninstall" and "logs" are
					// matched without regard to case, and any other non-empty value also falls
					// back to Default. "bootstrap=" with an empty value sets nothing, so the mode
					// stays as before.
					if (nameAndValue.Length == 1)
					{
						_nodeConfig.CommandLine.Bootstrap.Set(BootstrapMode.Default);
					}
					else if (nameAndValue.Length == 2 && !string.IsNullOrEmpty(nameAndValue[1]))
					{
						if (string.Equals(nameAndValue[1], "install", StringComparison.OrdinalIgnoreCase))
						{
							_nodeConfig.CommandLine.Bootstrap.Set(BootstrapMode.Install);
						}
						else if (string.Equals(nameAndValue[1], "uninstall", StringComparison.OrdinalIgnoreCase))
						{
							_nodeConfig.CommandLine.Bootstrap.Set(BootstrapMode.Uninstall);
						}
						else if (string.Equals(nameAndValue[1], "logs", StringComparison.OrdinalIgnoreCase))
						{
							_nodeConfig.CommandLine.Bootstrap.Set(BootstrapMode.Logs);
						}
						else
						{
							_nodeConfig.CommandLine.Bootstrap.Set(BootstrapMode.Default);
						}
					}
					break;
				case "enableipv6":
				{
					// Follows the same parsing as createdb: a bare switch is true, a parseable
					// bool is used as given, and anything else leaves dual mode unchanged.
					bool result = true;
					if (nameAndValue.Length != 1 && !bool.TryParse(nameAndValue[1], out result))
					{
						break;
					}
					_nodeConfig.CommandLine.InternetProtocolDualMode.Set(result);
					break;
				}
				case "restorehostname":
					_nodeConfig.CommandLine.EnableRestoreHostname.Set(true);
					break;
				case "customconnectorsfolder":
					if (nameAndValue.Length == 2 && !string.IsNullOrEmpty(nameAndValue[1]))
					{
						_nodeConfig.CommandLine.CustomConnectorsFolder.Set(nameAndValue[1]);
					}
					break;
				}
			}
			// Each AppConfig value is read by its key name. Some calls also pass a second key
			// name, and some pass a converter from the stored integer to a TimeSpan. For example,
			// a value of 30 becomes 30 seconds here, while FailoverTimeout, which passes null for
			// the second key, turns 30 into 30 minutes.
			_nodeConfig.AppConfig.DatabaseCommandTimeout.ReadFromAppSettings(_appSettingsUtil, "DatabaseCommandTimeout", "PostgresCommandTimeout", (int seconds) => TimeSpan.FromSeconds(seconds));
			_nodeConfig.AppConfig.WaitForDatabaseTimeout.ReadFromAppSettings(_appSettingsUtil, "WaitForDatabaseTimeout", "StartupWaitForDatabaseSeconds", (int seconds) => TimeSpan.FromSeconds(seconds));
			_nodeConfig.AppConfig.DatabaseListenerResetFrequency.ReadFromAppSettings(_appSettingsUtil, "DatabaseListenerResetFrequency");
			_nodeConfig.AppConfig.FailoverTimeout.ReadFromAppSettings(_appSettingsUtil, "FailoverTimeout", null, (int minutes) => TimeSpan.FromMinutes(minutes));
			_nodeConfig.AppConfig.EntityFrameworkQueryCacheSize.ReadFromAppSettings(_appSettingsUtil, "EntityFrameworkQueryCache.Size", "RepositoryCache.Size");
			_nodeConfig.AppConfig.EntityFrameworkQueryCachePollingInterval.ReadFromAppSettings(_appSettingsUtil, "EntityFrameworkQueryCache.PollingInterval", "RepositoryCache.PollingInterval");
			_nodeConfig.AppConfig.EntityFrameworkQueryCacheLoggingInterval.ReadFromAppSettings(_appSettingsUtil, "EntityFrameworkQueryCache.LoggingInterval", "RepositoryCache.LoggingInterval", (int seconds) => TimeSpan.FromSeconds(seconds));
			_nodeConfig.AppConfig.MinNumberOfExecutionResultsToKeepPerTask.ReadFromAppSettings(_appSettingsUtil, "MinNumberOfExecutionResultsToKeepPerTask", "ExecutionResultsAmountKept");
			_nodeConfig.AppConfig.EnableCustomResource.ReadFromAppSettings(_appSettingsUtil, "EnableCustomResource");
			_nodeConfig.AppConfig.HelpUrlBase.ReadFromAppSettings(_appSettingsUtil, "HelpUrlBase");
			_nodeConfig.AppConfig.SingleNodeOnly.ReadFromAppSettings(_appSettingsUtil, "SingleNodeOnly");
			_nodeConfig.AppConfig.UseOptimizedSecurityCache.ReadFromAppSettings(_appSettingsUtil, "UseOptimizedSecurityCache", "OptimizedSecurityCache");
			_nodeConfig.AppConfig.DisableAuthenticationPortRedirection.ReadFromAppSettings(_appSettingsUtil, "DisableAuthenticationPortRedirection");
			_nodeConfig.AppConfig.MqMessageExpiryTime.ReadFromAppSettings(_appSettingsUtil, "Mq.MessageExpiryTime", "MqMessageExpiryTimeInMinutes", (int minutes) => TimeSpan.FromMinutes(minutes));
			_nodeConfig.AppConfig.MqChangeNotificationRegistrationExpiryTime.ReadFromAppSettings(_appSettingsUtil, "Mq.ChangeNotificationRegistrationExpiryTime", "MqChangeNotificationRegistrationExpiryTimeInMinutes", (int minutes) => TimeSpan.FromMinutes(minutes));
			_nodeConfig.AppConfig.MqChangeNotificationRegistrationMaintenanceEnabled.ReadFromAppSettings(_appSettingsUtil, "Mq.ChangeNotificationRegistrationMaintenance.Enabled");
			_nodeConfig.AppConfig.MqChangeNotificationRegistrationMaintenanceBatchSize.ReadFromAppSettings(_appSettingsUtil, "Mq.ChangeNotificationRegistrationMaintenance.BatchSize");
			_nodeConfig.AppConfig.EnableDotNetWebSockets.ReadFromAppSettings(_appSettingsUtil, "EnableDotNetWebSockets");
			_nodeConfig.AppConfig.DisableAutomaticBootstrap.ReadFromAppSettings(_appSettingsUtil, "DisableAutomaticBootstrap");
			_nodeConfig.AppConfig.PerformanceLoggerEnabled.ReadFromAppSettings(_appSettingsUtil, "PerformanceLogger.Enabled");
			_nodeConfig.AppConfig.PerformanceLoggerInterval.ReadFromAppSettings(_appSettingsUtil, "PerformanceLogger.Interval", "PerformanceLoggerIntervalInSeconds", (int seconds) => TimeSpan.FromSeconds(seconds));
			_nodeConfig.AppConfig.HeartbeatUpdateInterval.ReadFromAppSettings(_appSettingsUtil, "Heartbeat.UpdateInterval", "HeartbeatUpdateIntervalInSeconds", (int seconds) => TimeSpan.FromSeconds(seconds));
			_nodeConfig.AppConfig.HeartbeatMonitoringInterval.ReadFromAppSettings(_appSettingsUtil, "Heartbeat.MonitoringInterval", "HeartbeatMonitoringIntervalInSeconds", (int seconds) => TimeSpan.FromSeconds(seconds));
			_nodeConfig.AppConfig.ExecutionResultMaintenanceBatchSize.ReadFromAppSettings(_appSettingsUtil, "ExecutionResultMaintenance.BatchSize");
			_nodeConfig.AppConfig.ExecutionResultMaintenanceEnabled.ReadFromAppSettings(_appSettingsUtil, "ExecutionResultMaintenance.Enabled");
			_nodeConfig.AppConfig.ExecutionResultMaintenanceIncludeEntitiesNotModifiedIn.ReadFromAppSettings(_appSettingsUtil, "ExecutionResultMaintenance.IncludeEntitiesNotModifiedIn");
			_nodeConfig.AppConfig.ExecutionResultMaintenanceInterval.ReadFromAppSettings(_appSettingsUtil, "ExecutionResultMaintenance.Interval");
			_nodeConfig.AppConfig.BackgroundWorkCountLimit.ReadFromAppSettings(_appSettingsUtil, "BackgroundWork.CountLimit");
			_nodeConfig.AppConfig.DeletedEntityLogExcludedEntities.ReadFromAppSettings(_appSettingsUtil, "DeletedEntityLog.ExcludedEntities");
			_nodeConfig.AppConfig.DeletedEntityLogMaintenanceByDateEnabled.ReadFromAppSettings(_appSettingsUtil, "DeletedEntityLogMaintenanceByDate.Enabled");
			_nodeConfig.AppConfig.DeletedEntityLogMaintenanceByDateStartAt.ReadFromAppSettings(_appSettingsUtil, "DeletedEntityLogMaintenanceByDate.StartAt");
			_nodeConfig.AppConfig.DeletedEntityLogMaintenanceByDateInterval.ReadFromAppSettings(_appSettingsUtil, "DeletedEntityLogMaintenanceByDate.Interval");
			_nodeConfig.AppConfig.DeletedEntityLogMaintenanceByDateCleaningThreshold.ReadFromAppSettings(_appSettingsUtil, "DeletedEntityLogMaintenanceByDate.CleaningThreshold");
			_nodeConfig.AppConfig.DeletedEntityLogMaintenanceBySizeEnabled.ReadFromAppSettings(_appSettingsUtil, "DeletedEntityLogMaintenanceBySize.Enabled");
			_nodeConfig.AppConfig.DeletedEntityLogMaintenanceBySizeStartAt.ReadFromAppSettings(_appSettingsUtil, "DeletedEntityLogMaintenanceBySize.StartAt");
			_nodeConfig.AppConfig.DeletedEntityLogMaintenanceBySizeInterval.ReadFromAppSettings(_appSettingsUtil, "DeletedEntityLogMaintenanceBySize.Interval");
			_nodeConfig.AppConfig.DeletedEntityLogMaintenanceBySizeCleaningThreshold.ReadFromAppSettings(_appSettingsUtil, "DeletedEntityLogMaintenanceBySize.CleaningThreshold");
			_nodeConfig.AppConfig.DeletedEntityLogMaintenanceBatchSize.ReadFromAppSettings(_appSettingsUtil, "DeletedEntityLogMaintenance.BatchSize");
			_nodeConfig.AppConfig.SelectionMaintenanceCleaningThreshold.ReadFromAppSettings(_appSettingsUtil, "SelectionMaintenance.CleaningThreshold");
			_nodeConfig.AppConfig.SelectionMaintenanceEnabled.ReadFromAppSettings(_appSettingsUtil, "SelectionMaintenance.Enabled");
			_nodeConfig.AppConfig.SelectionMaintenanceInterval.ReadFromAppSettings(_appSettingsUtil, "SelectionMaintenance.Interval");
			_nodeConfig.AppConfig.ServiceStatusPollInterval.ReadFromAppSettings(_appSettingsUtil, "ServiceStatusPoll.Interval");
			_nodeConfig.AppConfig.TempContentMaintenanceEnabled.ReadFromAppSettings(_appSettingsUtil, "TempContentMaintenance.Enabled");
			_nodeConfig.AppConfig.TempContentMaintenanceInterval.ReadFromAppSettings(_appSettingsUtil, "TempContentMaintenance.Interval");
			_nodeConfig.AppConfig.MqMessageMaintenanceEnabled.ReadFromAppSettings(_appSettingsUtil, "Mq.MessageMaintenance.Enabled");
			_nodeConfig.AppConfig.DisableHubAppListAvailabilityStatusCalculation.ReadFromAppSettings(_appSettingsUtil, "DisableHubAppListAvailabilityStatusCalculation");
			_nodeConfig.AppConfig.LicenseServiceInitializerRequestInterval.ReadFromAppSettings(_appSettingsUtil, "LicenseService.InitializerRequestInterval");
			_nodeConfig.AppConfig.LicenseServiceSyncAccessTypePusherBatchSize.ReadFromAppSettings(_appSettingsUtil, "LicenseServiceSync.AccessTypePusherBatchSize");
			_nodeConfig.AppConfig.LicenseServiceSyncAccessTypePusherRetryInterval.ReadFromAppSettings(_appSettingsUtil, "LicenseServiceSync.AccessTypePusherRetryInterval");
			_nodeConfig.AppConfig.LicenseAccessGroupMaintenanceEnabled.ReadFromAppSettings(_appSettingsUtil, "LicenseAccessGroupMaintenance.Enabled");
			_nodeConfig.AppConfig.LicenseAccessGroupMaintenanceInterval.ReadFromAppSettings(_appSettingsUtil, "LicenseAccessGroupMaintenance.Interval");
			_nodeConfig.AppConfig.UseLegacyExpressionCasingBehavior.ReadFromAppSettings(_appSettingsUtil, "UseLegacyExpressionCasingBehavior");
			_nodeConfig.AppConfig.CacheControlMaxAge.ReadFromAppSettings(_appSettingsUtil, "CacheControlMaxAge");
			_nodeConfig.AppConfig.CertificatesSelfSignedRootBasicConstraintsCA.ReadFromAppSettings(_appSettingsUtil, "Certificates.SelfSignedRoot.BasicConstraintsCA");
			_nodeConfig.AppConfig.DatabaseChannelReceiverKeepAlive.ReadFromAppSettings(_appSettingsUtil, "DatabaseChannelReceiverKeepAlive");
			_nodeConfig.AppConfig.DataCollectionSenderAttempts.ReadFromAppSettings(_appSettingsUtil, "DataCollection.SenderAttempts");
			_nodeConfig.AppConfig.DataCollectionSenderInterval.ReadFromAppSettings(_appSettingsUtil, "DataCollection.SenderInterval");
			_nodeConfig.AppConfig.UseResponseDuplication.ReadFromAppSettings(_appSettingsUtil, "UseResponseDuplication");
			_nodeConfig.AppConfig.UseSecurityCacheForExtensions.ReadFromAppSettings(_appSettingsUtil, "UseSecurityCacheForExtensions");
			_nodeConfig.AppConfig.UseSecurityCacheForReloadTasks.ReadFromAppSettings(_appSettingsUtil, "UseSecurityCacheForReloadTasks");
			_nodeConfig.AppConfig.UseSecurityCacheForReloadTasks.ReadFromAppSettings(_appSettingsUtil, "UseSecurityCacheForSharedContent");
			_nodeConfig.AppConfig.RulesEngineObjectCachingEnabled.ReadFromAppSettings(_appSettingsUtil, "RulesEngineObjectCaching.Enabled");
			_nodeConfig.AppConfig.RulesEngineObjectCachingReadAllThreshold.ReadFromAppSettings(_appSettingsUtil, "RulesEngineObjectCaching.ReadAllThreshold");
			_nodeConfig.AppConfig.ServiceClusterCertificateValidationEnabled.ReadFromAppSettings(_appSettingsUtil, "ServiceClusterCertificateValidation.Enabled");
			_nodeConfig.AppConfig.DosProtector.ReadFromAppSettings(_appSettingsUtil, "UseDosProtector");
			_nodeConfig.AppConfig.OidcAuthenticationEnabled.ReadFromAppSettings(_appSettingsUtil, "OidcAuthenticationEnabled");
			_nodeConfig.AppConfig.HideCustomPropertyDefinition.ReadFromAppSettings(_appSettingsUtil, "HideCustomPropertyDefinition");
			_nodeConfig.AppConfig.IsSessionIdHashEnabled.ReadFromAppSettings(_appSettingsUtil, "IsSessionIdHashEnabled");
			// All limits are applied only after every value has been read. Each call pairs one
			// setting with a limit, a bound kind and the system log. The query-cache polling
			// interval and the by-date start time get both a lower and an upper limit, which gives
			// ranges of 1 second to 23:59:59 and 0 to 23:59:59.
			NodeConfigValueUtil.ValidateAndAdjust<TimeSpan>(() => _nodeConfig.AppConfig.EntityFrameworkQueryCachePollingInterval, TimeSpan.FromSeconds(1.0), Bound.LowerLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<TimeSpan>(() => _nodeConfig.AppConfig.EntityFrameworkQueryCachePollingInterval, new TimeSpan(23, 59, 59), Bound.UpperLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<int>(() => _nodeConfig.AppConfig.MinNumberOfExecutionResultsToKeepPerTask, 1, Bound.LowerLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<TimeSpan>(() => _nodeConfig.AppConfig.FailoverTimeout, TimeSpan.FromMinutes(1.0), Bound.LowerLimit, _systemLog);
			// WaitForDatabases uses this timeout for each database in turn, with a lower limit of
			// 5 seconds.
			NodeConfigValueUtil.ValidateAndAdjust<TimeSpan>(() => _nodeConfig.AppConfig.WaitForDatabaseTimeout, TimeSpan.FromSeconds(5.0), Bound.LowerLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<TimeSpan>(() => _nodeConfig.AppConfig.DatabaseListenerResetFrequency, TimeSpan.Zero, Bound.LowerLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<TimeSpan>(() => _nodeConfig.AppConfig.DeletedEntityLogMaintenanceByDateStartAt, TimeSpan.Zero, Bound.LowerLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<TimeSpan>(() => _nodeConfig.AppConfig.DeletedEntityLogMaintenanceByDateStartAt, new TimeSpan(23, 59, 59), Bound.UpperLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<TimeSpan>(() => _nodeConfig.AppConfig.DeletedEntityLogMaintenanceByDateInterval, TimeSpan.FromMinutes(1.0), Bound.LowerLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<int>(() => _nodeConfig.AppConfig.DeletedEntityLogMaintenanceBatchSize, 1, Bound.LowerLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<TimeSpan>(() => _nodeConfig.AppConfig.SelectionMaintenanceCleaningThreshold, TimeSpan.FromSeconds(1.0), Bound.LowerLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<TimeSpan>(() => _nodeConfig.AppConfig.SelectionMaintenanceInterval, TimeSpan.FromMinutes(1.0), Bound.LowerLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<TimeSpan>(() => _nodeConfig.AppConfig.ServiceStatusPollInterval, TimeSpan.FromSeconds(1.0), Bound.LowerLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<TimeSpan>(() => _nodeConfig.AppConfig.TempContentMaintenanceInterval, TimeSpan.FromMinutes(1.0), Bound.LowerLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<int>(() => _nodeConfig.AppConfig.MqChangeNotificationRegistrationMaintenanceBatchSize, 1, Bound.LowerLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<TimeSpan>(() => _nodeConfig.AppConfig.PerformanceLoggerInterval, TimeSpan.FromSeconds(1.0), Bound.LowerLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<int>(() => _nodeConfig.AppConfig.ExecutionResultMaintenanceBatchSize, 1, Bound.LowerLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<TimeSpan>(() => _nodeConfig.AppConfig.ExecutionResultMaintenanceInterval, TimeSpan.FromMinutes(1.0), Bound.LowerLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<TimeSpan>(() => _nodeConfig.AppConfig.HeartbeatMonitoringInterval, TimeSpan.FromSeconds(1.0), Bound.LowerLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<TimeSpan>(() => _nodeConfig.AppConfig.HeartbeatUpdateInterval, TimeSpan.FromSeconds(1.0), Bound.LowerLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<TimeSpan>(() => _nodeConfig.AppConfig.LicenseServiceInitializerRequestInterval, TimeSpan.FromSeconds(1.0), Bound.LowerLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<int>(() => _nodeConfig.AppConfig.LicenseServiceSyncAccessTypePusherBatchSize, 1, Bound.LowerLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<TimeSpan>(() => _nodeConfig.AppConfig.LicenseServiceSyncAccessTypePusherRetryInterval, TimeSpan.FromSeconds(1.0), Bound.LowerLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<TimeSpan>(() => _nodeConfig.AppConfig.LicenseAccessGroupMaintenanceInterval, TimeSpan.FromMinutes(1.0), Bound.LowerLimit, _systemLog);
			// Counts and ages that may be zero get a lower limit of 0 instead of 1.
			NodeConfigValueUtil.ValidateAndAdjust<int>(() => _nodeConfig.AppConfig.DatabaseChannelReceiverKeepAlive, 0, Bound.LowerLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<int>(() => _nodeConfig.AppConfig.DataCollectionSenderAttempts, 0, Bound.LowerLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<TimeSpan>(() => _nodeConfig.AppConfig.DataCollectionSenderInterval, TimeSpan.FromSeconds(30.0), Bound.LowerLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<int>(() => _nodeConfig.AppConfig.RulesEngineObjectCachingReadAllThreshold, 0, Bound.LowerLimit, _systemLog);
			NodeConfigValueUtil.ValidateAndAdjust<int>(() => _nodeConfig.AppConfig.CacheControlMaxAge, 0, Bound.LowerLimit, _systemLog);
			// Each thread-pool tuning value is read with its current global value as the default,
			// so an absent key keeps what the REST engine already had.
			_globalParameters.HttpConnection.ThreadPool.CreateTempWorkerThreadCondition.X1 = _appSettingsUtil.GetValue("HttpConnection.ThreadPool.CreateTempWorkerThreadCondition.X1", _globalParameters.HttpConnection.ThreadPool.CreateTempWorkerThreadCondition.X1);
			_globalParameters.HttpConnection.ThreadPool.CreateTempWorkerThreadCondition.X2 = _appSettingsUtil.GetValue("HttpConnection.ThreadPool.CreateTempWorkerThreadCondition.X2", _globalParameters.HttpConnection.ThreadPool.CreateTempWorkerThreadCondition.X2);
			_globalParameters.HttpConnection.ThreadPool.CreateTempWorkerThreadCondition.X3 = _appSettingsUtil.GetValue("HttpConnection.ThreadPool.CreateTempWorkerThreadCondition.X3", _globalParameters.HttpConnection.ThreadPool.CreateTempWorkerThreadCondition.X3);
			_globalParameters.HttpConnection.ThreadPool.CreateTempWorkerThreadCondition.X4 = _appSettingsUtil.GetValue("HttpConnection.ThreadPool.CreateTempWorkerThreadCondition.X4", _globalParameters.HttpConnection.ThreadPool.CreateTempWorkerThreadCondition.X4);
			_globalParameters.HttpConnection.ThreadPool.CreateTempWorkerThreadCondition.X5 = _appSettingsUtil.GetValue("HttpConnection.ThreadPool.CreateTempWorkerThreadCondition.X5", _globalParameters.HttpConnection.ThreadPool.CreateTempWorkerThreadCondition.X5);
			_globalParameters.HttpConnection.ThreadPool.InitialTempWorkerThreadLifeSpan.X1 = _appSettingsUtil.GetValue("HttpConnection.ThreadPool.InitialTempWorkerThreadLifeSpan.X1", _globalParameters.HttpConnection.ThreadPool.InitialTempWorkerThreadLifeSpan.X1);
			_globalParameters.HttpConnection.ThreadPool.AdjustTempWorkerThreadLifeSpanCondition.X1 = _appSettingsUtil.GetValue("HttpConnection.ThreadPool.AdjustTempWorkerThreadLifeSpanCondition.X1", _globalParameters.HttpConnection.ThreadPool.AdjustTempWorkerThreadLifeSpanCondition.X1);
			_globalParameters.HttpConnection.ThreadPool.AdjustedTempWorkerThreadLifeSpan.X1 = _appSettingsUtil.GetValue("HttpConnection.ThreadPool.AdjustedTempWorkerThreadLifeSpan.X1", _globalParameters.HttpConnection.ThreadPool.AdjustedTempWorkerThreadLifeSpan.X1);
			// The recording and API log context switches reach the REST engine only through these
			// assignments, so they must stay after the switch loop above.
			_globalParameters.RecordCommunication.Enabled = _nodeConfig.CommandLine.RecordCommunication;
			_globalParameters.RecordCommunication.FilePath = _logManager.LogFilePath;
			_globalParameters.EnableApiLogContext = _nodeConfig.CommandLine.EnableApiLogContext;
			_globalParameters.EnableDosProtector = _nodeConfig.AppConfig.DosProtector;
			// Any active test mode turns off DoS protection, whatever UseDosProtector says.
			if (_nodeConfig.CommandLine.ActiveTestModes.IsSet)
			{
				_globalParameters.EnableDosProtector = false;
			}
			// Logged after all reads and limit checks, so the log shows the values actually used.
			_nodeConfig.Log(_systemLog);
			// The bootstrap handler is initialized only when a bootstrap switch set a mode other
			// than None.
			if (_nodeConfig.CommandLine.Bootstrap.Value != BootstrapMode.None)
			{
				_bootstrapHandler.Initialize();
			}
			// Activates each facility listed by the trace switch. The facility names come from the
			// command line, not from app settings.
			foreach (TraceLogFacility facility in _nodeConfig.CommandLine.ActiveTraceLogFacilities.Value)
			{
				_traceLogger.Activate(facility);
			}
		}

		/// <summary>
		/// Entry point for the service host. terminate is called when Main returns in bootstrap or
		/// standalone mode, and in every mode when startup throws; a hosted service's terminate
		/// stops the service.
		/// </summary>
		public void Run(string[] args, Action<int> terminate)
		{
			// Starts as true so that an exception thrown anywhere in the try block still reaches
			// terminate through the finally block.
			bool shouldTerminate = true;
			try
			{
				// The static events may still be set from an earlier Stop in the same process.
				// Resetting them stops a new run from seeing an old shutdown signal.
				_shutdownRequestedEvent.Reset();
				_shutdownCompletedEvent.Reset();
				_waitForLockEvent.Reset();
				LogVersionInfo();
				AssembleConfiguration(args);
				// The host file is written before Init and before any database or certificate
				// work, so those steps see the chosen host name.
				if (_nodeConfig.CommandLine.CreateHostFileIfMissing)
				{
					EnsureHostFileIsPresent();
				}
				Init();
				_performanceInfo.Initialize();
				Main();
				// After a normal return, terminate is called only in bootstrap or standalone mode.
				shouldTerminate = _nodeConfig.IsBootstrapMode || _nodeConfig.CommandLine.RunAsStandalone;
			}
			catch (Exception ex)
			{
				// The exit code is forced to 1 only in bootstrap or standalone mode. For a hosted
				// service, terminate receives whatever Environment.ExitCode already holds.
				if (_nodeConfig.IsBootstrapMode || _nodeConfig.CommandLine.RunAsStandalone)
				{
					Environment.ExitCode = 1;
				}
				if (_nodeConfig.IsBootstrapMode)
				{
					_systemLog.LogConsole(QSLogLevel.Error, () => "Fatal exception during bootstrap", ex);
				}
				else
				{
					_systemLog.Error("Fatal exception during startup", ex);
					// A database failure has already been logged in Main's own catch before it is
					// rethrown here, so it is recorded a second time.
					_logMaster.AddServiceLogging(_logManager, GetType(), QSLogLevel.Error, UseCase.Installation, ex.HResult, ex.Message, (ex.InnerException != null) ? ex.InnerException.Message : string.Empty);
				}
				DebugUtil.Fail($"Exception in {"Run"}: {ex}");
			}
			finally
			{
				if (_nodeConfig.IsBootstrapMode)
				{
					// Printed after every bootstrap run, whether it succeeded or failed, before
					// terminate is called.
					Console.WriteLine("Bootstrap mode has terminated. Press ENTER to exit..");
				}
				if (shouldTerminate)
				{
					terminate(Environment.ExitCode);
				}
			}
		}

		/// <summary>
		/// The lock is released only when the database phase succeeded. When no database was
		/// reached, this does nothing.
		/// </summary>
		private void RemoveActiveLock()
		{
			if (_databaseAvailable)
			{
				_startupLock.RemoveActiveLock();
			}
		}

		/// <summary>
		/// Checks the databases one after another inside a single work scope, each for up to
		/// WaitForDatabaseTimeout. The first one that is not Open throws, and later databases are
		/// not checked. For example, two databases with a 30-second timeout can take about 60
		/// seconds before startup goes on.
		/// </summary>
		private void WaitForDatabases()
		{
			_workScope.Work(delegate(IDatabaseConnectionFactory databaseConnectionFactory)
			{
				foreach (ISenseDatabaseInformation database in _databaseInformation)
				{
					_systemLog.Info(FormattableString.Invariant($"Waiting up to {_nodeConfig.AppConfig.WaitForDatabaseTimeout.Value.TotalSeconds} seconds for {database.DatabaseName} database to respond.."));
					ConnectionState connectionState = databaseConnectionFactory.CreateDatabaseConnectionMonitor(database.ConnectionString).WaitForDatabase(_nodeConfig.AppConfig.WaitForDatabaseTimeout.Value);
					if (connectionState != ConnectionState.Open)
					{
						throw new Exception($"Expected connection state {ConnectionState.Open} to {database.DatabaseName} database but was {connectionState}");
					}
					_systemLog.Info($"Connected to {database.DatabaseName} database");
				}
			});
		}

		/// <summary>
		/// Runs the action once, as soon as an inactive lock exists, shutdown has been requested,
		/// or this node takes the lock. Otherwise it logs a wait message and schedules itself again
		/// after the interval. Only the first attempt runs on Main's thread; retries run on the
		/// timer's thread while Main blocks on _waitForLockEvent.
		/// </summary>
		private void WaitForLock(Action action, TimeSpan interval)
		{
			if (_startupLock.InactiveLockExists() || _isShutdownRequested)
			{
				action();
				return;
			}
			string waitMessage;
			if (_serviceState.ServiceState != RepositoryServiceState.Uninitialized)
			{
				// When the lock is taken, this node runs the initial configuration. When it is
				// not, lockHolder names the node holding the lock, or is empty when that node is
				// unknown.
				if (_startupLock.TryTakeLock(out string lockHolder))
				{
					action();
					return;
				}
				// For example, a lock holder of "host-a" gives "Waiting for initial configuration
				// to be run by node installed on host-a".
				waitMessage = "Waiting for initial configuration to be run by " + (string.IsNullOrEmpty(lockHolder) ? " other node." : (" node installed on " + lockHolder));
				Console.WriteLine(waitMessage);
				_systemLog.Info(waitMessage);
			}
			else
			{
				// In the Uninitialized state, which ValidateCertificates sets when certificates
				// fail, this node never tries to take the lock. It only rechecks for an inactive
				// lock or a shutdown after each interval.
				waitMessage = "Waiting for initial configuration to be run by a node with certificates.";
				Console.WriteLine(waitMessage);
				_systemLog.Info(waitMessage);
			}
			// The timer gets CancellationToken.None, so the retry chain ends only through one of
			// the three conditions at the top of the method.
			_oneShotTimerProvider().Timeout(delegate
			{
				WaitForLock(action, interval);
			}, interval, CancellationToken.None);
		}

		/// <summary>
		/// In bootstrap mode the table is not created.
		/// </summary>
		private void CreateDeletedEntityLogTable()
		{
			if (!_nodeConfig.IsBootstrapMode)
			{
				_deletedEntityLog.CreateTable();
			}
		}

		/// <summary>
		/// The order matters. First a Main still waiting for the lock is released, then the retry
		/// chain is told to stop, then core.Inner is signalled, and finally this method waits. It
		/// returns after 30 seconds even if Main has not finished.
		/// </summary>
		public void Stop(string reason)
		{
			_logMaster.AddServiceLogging(_logManager, GetType(), QSLogLevel.Info, UseCase.Uninstallation, 0, "Success", "Stopping Repository and calling shutdown events, due to: " + reason);
			_waitForLockEvent.Set();
			_isShutdownRequested = true;
			_shutdownRequestedEvent.Set();
			_shutdownCompletedEvent.WaitOne(TimeSpan.FromSeconds(30.0));
		}

		/// <summary>
		/// Runs the database phase, then the lock wait, certificate bootstrap, persistence setup
		/// and the core loop. In both bootstrap modes that return early, and on any failure after
		/// the database phase, the finally block still releases the lock and sets the completion
		/// event.
		/// </summary>
		internal void Main()
		{
			try
			{
				// The database phase has its own catch, which logs, sets the shutdown-completed
				// event and rethrows before the finally block below. So when the databases fail,
				// RemoveActiveLock does not run from here.
				if (_bootstrapHandler.RequiresDatabaseAccess())
				{
					// With the createdb switch, the databases are created or initialized. Without
					// it, this method only waits for existing ones to respond.
					if (_nodeConfig.CommandLine.CreateDatabases)
					{
						_dbInitializer.InitializeDatabases(_databaseInformation);
					}
					else
					{
						WaitForDatabases();
					}
					// Stays false when the bootstrap handler needs no database. In that case the
					// lock wait is skipped and the finally block does not touch the lock.
					_databaseAvailable = true;
				}
			}
			catch (Exception ex)
			{
				_systemLog.Error("Fatal exception during startup", ex);
				_logMaster.AddServiceLogging(_logManager, GetType(), QSLogLevel.Error, UseCase.Installation, ex.HResult, ex.Message, (ex.InnerException != null) ? ex.InnerException.Message : string.Empty);
				_shutdownCompletedEvent.Set();
				throw;
			}
			try
			{
				if (_databaseAvailable)
				{
					// The action only sets the event. WaitOne then blocks until the action runs,
					// either at once on this thread or later on a timer thread, or until Stop sets
					// the event.
					WaitForLock(delegate
					{
						_waitForLockEvent.Set();
					}, TimeSpan.FromSeconds(10.0));
					_waitForLockEvent.WaitOne();
				}
				// The bitwise OR adds TLS 1.2 and 1.1 and keeps any protocols that were already
				// enabled.
				ServicePointManager.SecurityProtocol = ServicePointManager.SecurityProtocol | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11;
				Bootstrap();
				// Install and Uninstall stop after bootstrapping. Logs and Default go on into the
				// main startup phase.
				if (_nodeConfig.CommandLine.Bootstrap.Value == BootstrapMode.Install || _nodeConfig.CommandLine.Bootstrap.Value == BootstrapMode.Uninstall)
				{
					return;
				}
				_systemLog.LogConsole(QSLogLevel.Info, () => "Entering main startup phase..");
				// EF6 accepts SetConfiguration only before its configuration is first used, so
				// this has to come before the deleted-entity table and the core.
				SetupPersistence();
				CreateDeletedEntityLogTable();
				// core.Inner blocks until _shutdownRequestedEvent is set. The handler is attached
				// before the call and removed after it, so the startup-completed log line is
				// written during this run only.
				_workScope.Work(delegate(ICore core)
				{
					core.SetupCompleted += Core_SetupCompleted;
					core.Inner(_shutdownRequestedEvent);
					core.SetupCompleted -= Core_SetupCompleted;
				});
			}
			finally
			{
				RemoveActiveLock();
				_systemLog.Info("Shutdown completed. Signing off..");
				_shutdownCompletedEvent.Set();
			}
		}

		private void SetupPersistence()
		{
			// The configuration cache is cast to DbConfiguration. The cast throws if the
			// registered object is not one.
			DbConfiguration.SetConfiguration((DbConfiguration)_configurationCache);
		}

		private void Core_SetupCompleted(object sender, EventArgs e)
		{
			_systemLog.Info("Startup phase completed");
		}

		private void EnsureHostFileIsPresent()
		{
			_workScope.Work(delegate (IHostFileInitializer hostFileInitializer, IDns dns)
			{
				// Picks the name with the most dot-separated labels. For example, "srv" has 1 and
				// "srv.dept.local" has 3, so the latter wins. Ties keep the order returned, and an
				// empty result passes null.
				string bestMatchingFqdn = dns.GetHostNamesParallel().OrderByDescending((string s) => s.Split('.').Length).FirstOrDefault();
				hostFileInitializer.SetHostName(bestMatchingFqdn, false);
			});
		}

		/// <summary>
		/// Sets up the log master and the certificate setup's startup service, then calls the
		/// log-file security factory and discards the returned object. It then applies the log
		/// level and re-applies it on every settings change. The first use of
		/// _settingsProvider.Value here also creates the lazy settings provider.
		/// </summary>
		private void Init()
		{
			_logMaster.Initiate(GarvovexService.Repository);
			_certSetup.StartupService = StartupService.Repository;
			_setupLogFileSecurityAlgorithms();
			SetLogLevel(_settingsProvider.Value);
			// The handler is never removed, so each settings change re-reads the verbosity for as
			// long as the provider lives.
			_settingsProvider.Value.SettingsChanged += delegate
			{
				SetLogLevel(_settingsProvider.Value);
			};
			_systemLog.Info("Initializing..");
		}

		/// <summary>
		/// The CertificatesInstalled step runs only when validation succeeds. Validation can throw on a
		/// central node.
		/// </summary>
		private void Bootstrap()
		{
			// The Init state is always sent first, even when certificate validation then fails.
			_bootstrapHandler.Bootstrap(BootstrapState.Init);
			if (ValidateCertificates())
			{
				_bootstrapHandler.Bootstrap(BootstrapState.CertificatesInstalled);
			}
		}

		/// <summary>
		/// A central node whose CA is not set up throws unless the process runs as administrator.
		/// When the root and service certificates are valid but the client one is not, the client
		/// certificate is installed from the disk store, and any failure is logged and then decided
		/// by the final check. A central node with a valid root but a missing or invalid cluster
		/// certificate installs one. A false result sets the Uninitialized state that WaitForLock
		/// reads.
		/// </summary>
		private bool ValidateCertificates()
		{
			if (_nodeConfig.IsCentral && !_securitySetup.IsCACorrectlySetup() && !_systemPrivileges.IsAdministrator())
			{
				throw new SecurityException("Certificates are not correctly installed. Please make sure bootstrap mode has been run.");
			}
			if (_certSetup.RootContainer.IsValid && _certSetup.ServiceContainer.IsValid && !_certSetup.ClientContainer.IsValid)
			{
				_systemLog.Info("Client certificate is not installed for current user, trying to install from local store..");
				try
				{
					_securitySetup.InstallClientCertificate(_diskCertificateStore.GetLocalCertificate(CertType.Client));
				}
				catch (Exception ex)
				{
					_systemLog.Error(ex);
				}
			}
			if (_nodeConfig.IsCentral && _certSetup.RootContainer.IsValid && (_certSetup.ServiceClusterContainer == null || !_certSetup.ServiceClusterContainer.IsValid))
			{
				_securitySetup.InstallServiceClusterCertificate();
			}
			// The cluster-certificate validation setting decides whether the final check also
			// covers the cluster certificate.
			if (!_certSetup.AreCertsCorrectlyInstalled(_nodeConfig.AppConfig.ServiceClusterCertificateValidationEnabled))
			{
				_serviceState.ServiceState = RepositoryServiceState.Uninitialized;
				_logMaster.AddServiceLogging(_logManager, GetType(), QSLogLevel.Info, UseCase.Installation, -1, "Certificates are not correctly installed", "Validating certificates.");
				return false;
			}
			_logMaster.AddServiceLogging(_logManager, GetType(), QSLogLevel.Info, UseCase.Installation, 0, "Success", "Validating certificates.");
			return true;
		}

		private void SetLogLevel(ISettingsProvider settingsProvider)
		{
			// A null verbosity leaves the current log level unchanged. Otherwise the setting is
			// converted and applied to the log manager.
			RepositoryServiceSettingsLogVerbosity repositoryServiceSettingsLogVerbosity = settingsProvider.Get((RepositoryServiceSettings x) => x.LogVerbosity);
			if (repositoryServiceSettingsLogVerbosity != null)
			{
				_logManager.SetLogLevel(_logVerbositySettingConverter.Convert(repositoryServiceSettingsLogVerbosity));
			}
		}
	}
}
