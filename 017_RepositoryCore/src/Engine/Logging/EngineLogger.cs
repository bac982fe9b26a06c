/*
 * Writes decoded engine log records to per-facility logs under the "Engine" log name. A log
 * manager is built lazily, once, under _createLogLock, either by Initialize or by the first
 * per-facility logger request. Its facility configuration is cached to tell production facilities
 * from non-production ones. Initialize registers each facility's extra columns, turns off the
 * exception column and applies the log levels stored in the local engine service's settings; a
 * change handler registered in the constructor re-applies those levels when that engine service
 * entity changes. Log chooses the columns for a record by its facility's production flag and
 * dispatches to the method for its level.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Garvovex.Sense.Logging.Configuration;
using Repository.Core.Logging;
using Repository.Core.Repository.Notification;
using Repository.Core.Resource.Common;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Engine.Logging
{
    internal class EngineLogger : IEngineLogger
    {
        private const string LOGNAME = "Engine";

        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
        private readonly object _createLogLock = new object();
        /// <summary>
        /// Common leading columns for production facilities, which carry no user identification.
        /// </summary>
        private readonly IList<string> _commonProductionColumns = new List<string>()
            {
                ENGINE_TIMESTAMP,
                ENGINE_VERSION,
            };
        /// <summary>
        /// Common leading columns for non-production facilities, including the user identification
        /// that the parser fills from the package.
        /// </summary>
        private readonly IList<string> _commonNonProductionColumns = new List<string>()
            {
                PROXY_SESSION_ID,
                ACTIVE_USER_DIRECTORY,
                ACTIVE_USER_ID,
                ENGINE_TIMESTAMP,
                ENGINE_THREAD,
                PROCESS_ID,
            };

        public EngineLogger(
            ILocalServiceLookup localServiceLookup, 
            Func<IConfigurationUtil, 
            IQSLoggingConfiguration, IQSLogManagerBase> logManagerBaseProvider, 
            IChangeMonitor changeMonitor, 
            ISecurityWorkScope workScope, 
            IQSLogManager logManager, 
            ISystemFolderInformation systemFolderInformation)
        {
            if (localServiceLookup == null)
            {
                throw new ArgumentNullException("localServiceLookup");
            }
            if (logManagerBaseProvider == null)
            {
                throw new ArgumentNullException("logManagerBaseProvider");
            }
            if (changeMonitor == null)
            {
                throw new ArgumentNullException("changeMonitor");
            }
            if (workScope == null)
            {
                throw new ArgumentNullException("workScope");
            }
            if (logManager == null)
                throw new ArgumentNullException("logManager");

            _localServiceLookup = localServiceLookup;
            _logManagerBaseProvider = logManagerBaseProvider;
            _workScope = workScope;
            _systemFolderInformation = systemFolderInformation;
            // The handler is registered before Initialize runs, so change events can arrive early;
            // the handler ignores them until the log manager exists.
            changeMonitor.RegisterEntityChangedEventHandler(new[] { typeof(EngineService) }, ChangeMonitorOnEntityChanged);
            _logMap = new ConcurrentDictionary<Facility, IQSLog>();
            _repSysLog = logManager.GetLogger(Facility.System, _declaringType);
        }

        /// <summary>
        /// The facility's logger is fetched or created first, which also builds the log manager if
        /// needed, and a debug record is dropped early when that logger has debug disabled.
        /// </summary>
        public void Log(EngineLogItem engineLogItem)
        {
            var log = GetLog(engineLogItem.Facility);
            if (engineLogItem.LogLevel == QSLogLevel.Debug && !log.IsDebugEnabled)
            {
                return;
            }

            // The facility must be present in the log manager's facility configuration.
            bool isProdLog = _configMap[engineLogItem.Facility].IsProductionLog;

            var columnNames = new List<string>();

            // Column names are listed in a fixed order for EngineLogData. Example: a
            // non-production record with header column Foo gives ProxySessionId,
            // ActiveUserDirectory, ActiveUserId, EngineThread, ProcessId, EngineTimestamp, Foo,
            // while a production one gives EngineVersion, EngineTimestamp, Foo.
            if (!isProdLog)
            {
                columnNames.Add(PROXY_SESSION_ID);
                columnNames.Add(ACTIVE_USER_DIRECTORY);
                columnNames.Add(ACTIVE_USER_ID);
                columnNames.Add(ENGINE_THREAD);
                columnNames.Add(PROCESS_ID);
            }
            else
            {
                columnNames.Add(ENGINE_VERSION);
            }

            columnNames.Add(ENGINE_TIMESTAMP);

            // Header names are added in the order the parser stored them.
            if (engineLogItem.HasHeader)
            {
                foreach (Tuple<string, string> field in engineLogItem.Header)
                {
                    columnNames.Add(field.Item1);
                }
            }

            var logData = new EngineLogData(columnNames.ToArray(), isProdLog, engineLogItem);

            Action<ILogData, string> loggerMethod = GetLoggerMethod(engineLogItem, log);
            loggerMethod(logData, engineLogItem.Message);
        }

        /// <summary>
        /// Holds _createLogLock throughout, so it cannot interleave with a concurrent CreateLog or
        /// change event. Each facility in the map must also exist in the log manager's
        /// configuration. Example: a production facility listing message and Foo gets
        /// EngineTimestamp, EngineVersion, Foo. A non-production one listing Message, ActiveUserId
        /// and Bar gets ProxySessionId, ActiveUserDirectory, ActiveUserId, EngineTimestamp,
        /// EngineThread, ProcessId, Bar.
        /// </summary>
        public void Initialize(Dictionary<Facility, IList<string>> facilityColumnMap)
        {
            lock (_createLogLock)
            {
                if (!_logManagerCreated)
                {
                    CreateLogManager();
                    _logManagerCreated = true;
                }

                // Setup the additional columns that prod should alwayas put in log.
                foreach (Facility facility in facilityColumnMap.Keys)
                {
                    var filteredFacilityColumnMap = FilterColumns(facilityColumnMap, facility);

                    if (_configMap[facility].IsProductionLog)
                    {
                        _logManager.SetAdditionalColumns(facility, _commonProductionColumns.Concat(filteredFacilityColumnMap));
                    }
                    else
                    {
                        _logManager.SetAdditionalColumns(facility, _commonNonProductionColumns.Concat(filteredFacilityColumnMap));
                    }
                }

                // These run after the columns are set, on every call of Initialize, so log levels
                // are re-read from the engine service settings each time.
                TurnOffDefaultExceptionColumn();
                InitialSetLogLevel();
            }
        }

        /// <summary>
        /// Matching is case-insensitive. A production facility keeps any user identification
        /// columns it lists, while a non-production one drops them because the common
        /// non-production list already supplies them.
        /// </summary>
        private IEnumerable<string> FilterColumns(Dictionary<Facility, IList<string>> facilityColumnMap, Facility facility)
        {
            if (_configMap[facility].IsProductionLog)
            {
                // Production log can not log  message columns
                return facilityColumnMap[facility].Where(column => !column.Equals("message", StringComparison.OrdinalIgnoreCase));
            }
            // Non prod facilities has common columns for user identification
            return facilityColumnMap[facility].Where(column =>
                                                     !column.Equals("message", StringComparison.OrdinalIgnoreCase)
                                                     && !column.Equals(PROXY_SESSION_ID, StringComparison.OrdinalIgnoreCase)
                                                     && !column.Equals(ACTIVE_USER_DIRECTORY, StringComparison.OrdinalIgnoreCase)
                                                     && !column.Equals(ACTIVE_USER_ID, StringComparison.OrdinalIgnoreCase)
                                                    );
        }

        private void TurnOffDefaultExceptionColumn()
        {
            // Turn of exceptions-column for all facilities
            IDictionary<Facility, LogFacilityConfig> config = _logManager.GetFacilityConfiguration();
            // The whole configuration is read, changed for every facility and written back in one
            // call.
            config.Keys.ToList().ForEach(f => { config[f].HasExceptionColumn = false; });
            _logManager.SetFacilityConfiguration(config);
        }

        /// <summary>
        /// ConcurrentDictionary.GetOrAdd may run CreateLog more than once for the same facility
        /// when threads race, but only one logger is stored and returned.
        /// </summary>
        private IQSLog GetLog(Facility facility)
        {
            return _logMap.GetOrAdd(facility, CreateLog);
        }

        /// <summary>
        /// Serialized by _createLogLock, so the log manager is built at most once even when the
        /// first calls for several facilities arrive together.
        /// </summary>
        private IQSLog CreateLog(Facility facility)
        {
            lock (_createLogLock)
            {
                if (!_logManagerCreated)
                {
                    CreateLogManager();
                    _logManagerCreated = true;
                }
                    
                return _logManager.GetLogger(facility, LOGNAME);
            }
        }

        /// <summary>
        /// Must only run under _createLogLock with _logManagerCreated false; it also sets
        /// _configMap, which Log, Initialize and FilterColumns read.
        /// </summary>
        private void CreateLogManager()
        {
            var configurationUtil = new ConfigurationUtil(_systemFolderInformation, LOGNAME);
            _logManager = _logManagerBaseProvider(configurationUtil, new DefaultLoggingConfiguration());
            _configMap = _logManager.GetFacilityConfiguration();
        }

        private void InitialSetLogLevel()
        {
            // Without a local engine service the log levels are left unchanged and a warning is
            // written.
            var localEngineService = _localServiceLookup.GetWithoutSecurity<EngineService>();
            if (localEngineService == null)
            {
                _repSysLog.Warn(" _localServiceLookup.Get<EngineService>() returned null, initial log level, not set.");
            }
            else
            {
                SetLogLevel(localEngineService.ID);
            }
        }

        /// <summary>
        /// Acts only for EngineService changes whose entity id is the local engine service's id,
        /// and only once the log manager exists; the lock keeps it from racing with Initialize.
        /// </summary>
        private void ChangeMonitorOnEntityChanged(object sender, EntityChangedEventArgs entityChangedEventArgs)
        {
            if (entityChangedEventArgs.ChangeInfo.EntityType == typeof(EngineService))
            {
                var localEngineService = _localServiceLookup.GetWithoutSecurity<EngineService>();
                if (localEngineService == null)
                {
                    _repSysLog.Warn(" _localServiceLookup.Get<EngineService>() returned null, log level, not changed.");
                    return;
                }

                Guid entityId = entityChangedEventArgs.ChangeInfo.EntityID;

                lock (_createLogLock)
                {
                    if (localEngineService.ID == entityId && _logManagerCreated)
                    {
                        SetLogLevel(entityId);
                    }
                }
            }
        }

        private void SetLogLevel(Guid id)
        {
            // Runs with elevated rights to read the engine service settings, then maps each stored
            // verbosity and passes the nine facility levels to the log manager in one call. A
            // verbosity outside the known values throws from MapVerbosityToLogLevel.
            _workScope.WorkElevated<IModelRepository<EngineService>>(repo =>
            {
                EngineServiceSettings engineServicesettings = repo.Get(id, false, 4294967295L).Settings;

                var logLevels = new Dictionary<Facility, QSLogLevel>
                    {
                        { Facility.System, MapVerbosityToLogLevel(engineServicesettings.SystemLogVerbosity) },
                        { Facility.InternalPerformance, MapVerbosityToLogLevel(engineServicesettings.PerformanceLogVerbosity) }, 
                        { Facility.InternalQixPerformance, MapVerbosityToLogLevel(engineServicesettings.QixPerformanceLogVerbosity) }, 
                        { Facility.HttpTraffic, MapVerbosityToLogLevel(engineServicesettings.HttpTrafficLogVerbosity) }, 
                        { Facility.ExternalServicesCalls, MapVerbosityToLogLevel(engineServicesettings.ExternalServicesLogVerbosity) }, 
                        { Facility.Audit, MapVerbosityToLogLevel(engineServicesettings.AuditLogVerbosity) }, 
                        { Facility.Session, MapVerbosityToLogLevel(engineServicesettings.SessionLogVerbosity) },
                        { Facility.ServerSideExtensions, MapVerbosityToLogLevel(engineServicesettings.SseLogVerbosity) },
                        { Facility.Traffic, MapVerbosityToLogLevel(engineServicesettings.TrafficLogVerbosity) }
                    };

                // Store the new log level configuration
                _logManager.SetLogLevel(logLevels);
            });
        }
        
        /// <summary>
        /// Levels without a matching case, such as Off, are written through Info.
        /// </summary>
        private static Action<ILogData, string> GetLoggerMethod(EngineLogItem item, IQSLog log)
        {
            switch (item.LogLevel)
            {
                case QSLogLevel.Info:
                    return log.Info;
                case QSLogLevel.Debug:
                    return log.Debug;
                case QSLogLevel.Warn:
                    return log.Warn;
                case QSLogLevel.Error:
                    return log.Error;
                case QSLogLevel.Fatal:
                    return log.Fatal;
                default:
                    return log.Info;
            }
        }

        /// <summary>
        /// The parser uses this for the package's verbosity byte; a byte with no matching case in
        /// the other overload throws ArgumentOutOfRangeException.
        /// </summary>
        public static QSLogLevel MapVerbosityToLogLevel(
            byte verbosity)
        {
            return MapVerbosityToLogLevel((ServiceLogVerbosityEnum)verbosity);
        }

        /// <summary>
        /// Example: Warning maps to Warn, and Levelnone maps to Off.
        /// </summary>
        public static QSLogLevel MapVerbosityToLogLevel(
            ServiceLogVerbosityEnum verbosity)
        {
            switch (verbosity)
            {
                case ServiceLogVerbosityEnum.Levelnone:
                    return QSLogLevel.Off;
                case ServiceLogVerbosityEnum.Fatal:
                    return QSLogLevel.Fatal;
                case ServiceLogVerbosityEnum.Error:
                    return QSLogLevel.Error;
                case ServiceLogVerbosityEnum.Warning:
                    return QSLogLevel.Warn;
                case ServiceLogVerbosityEnum.Info:
                    return QSLogLevel.Info;
                case ServiceLogVerbosityEnum.Debug:
                    return QSLogLevel.Debug;
                default:
                    throw new ArgumentOutOfRangeException("verbosity");
            }
        }

        private readonly ILocalServiceLookup _localServiceLookup;
        private readonly Func<IConfigurationUtil, IQSLoggingConfiguration, IQSLogManagerBase> _logManagerBaseProvider;
        /// <summary>
        /// One logger per facility, filled lazily by GetLog.
        /// </summary>
        private readonly ConcurrentDictionary<Facility, IQSLog> _logMap;

        /// <summary>
        /// Null until CreateLogManager runs; guarded by _logManagerCreated.
        /// </summary>
        private IQSLogManagerBase _logManager;

        /// <summary>
        /// FLag is true when _logManager instance created.
        /// </summary>
        private bool _logManagerCreated;

        private readonly ISecurityWorkScope _workScope;
        private readonly ISystemFolderInformation _systemFolderInformation;
        /// <summary>
        /// Facility configuration captured when the log manager is built; its IsProductionLog flag
        /// drives column selection.
        /// </summary>
        private IDictionary<Facility, LogFacilityConfig> _configMap;
        private readonly IQSLog _repSysLog;

        public const string ENGINE_TIMESTAMP = "EngineTimestamp";
        public const string ENGINE_VERSION = "EngineVersion";
        public const string ENGINE_THREAD = "EngineThread";
        public const string PROCESS_ID = "ProcessId";

        /// <summary>
        /// These three match the parser's column names, so the values it routes to the item's user
        /// fields reach these columns.
        /// </summary>
        public const string ACTIVE_USER_DIRECTORY = "ActiveUserDirectory";
        public const string ACTIVE_USER_ID = "ActiveUserId";
        public const string PROXY_SESSION_ID = "ProxySessionId";
    }
}
