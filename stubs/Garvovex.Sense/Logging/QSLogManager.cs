// Stand-in for the maker's Garvovex.Sense.Logging.QSLogManager and its loggers: each facility's entries go, one
// tab separated line each (time, level, logger, the log data columns, message, exception), to <facility>.txt in
// the log folder (LogFilePath; the system log folder by default). Entries below a facility's level are dropped.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging.Configuration;

namespace Garvovex.Sense.Logging
{
    public class QSLogManager : IQSLogManager, IQSLogManagerBase
    {
        private readonly ConcurrentDictionary<Facility, LogFacilityConfig> _facilities = new ConcurrentDictionary<Facility, LogFacilityConfig>();
        private readonly object _writeLock = new object();
        private readonly ConcurrentDictionary<Facility, long> _maxFileSizes = new ConcurrentDictionary<Facility, long>();
        private string _logFilePath;
        private string _configurationFilePath;

        public QSLogManager()
            : this(null, new DefaultLoggingConfiguration())
        {
        }

        public QSLogManager(IConfigurationUtil configurationUtil, IQSLoggingConfiguration configuration)
        {
            _logFilePath = configurationUtil?.LogFolder ?? configuration?.LogFilePath ?? Path.Combine(Path.GetTempPath(), "Garvovex", "Log");
            if (configuration?.LogLevels != null)
                SetLogLevel(configuration.LogLevels);
            _configurationFilePath = configuration?.LogConfigurationFilePath;
            if (configuration?.AdditionalColumnsLogDataMapping != null)
                SetAdditionalColumns(configuration.AdditionalColumnsLogDataMapping);
            foreach (var maxFileSize in configuration?.MaxFileSizes ?? Enumerable.Empty<Tuple<Facility, long>>())
                _maxFileSizes[maxFileSize.Item1] = maxFileSize.Item2 * 1024;
        }

        public IGlobalContext GlobalContext { get; } = new LogContextProperties();
        public IThreadContext ThreadContext { get; } = new LogContextProperties();
        public ILogicalThreadContext LogicalThreadContext { get; } = new LogContextProperties();
        public string LogFilePath => _logFilePath;

        public IQSLog GetLogger(Facility facility, Type type) => new QSLog(this, facility, type?.FullName);
        public IQSLog GetLogger(Facility facility, string name) => new QSLog(this, facility, name);
        public IQSLog GetLogger(Facility facility, string domain, string name) => new QSLog(this, facility, domain + "." + name);
        public IQSLog GetLogger(Facility facility, Assembly assembly, string name) => new QSLog(this, facility, name);
        public IQSLog GetLogger(Facility facility, string domain, Type type) => GetLogger(facility, type);
        public IQSLog GetLogger(Facility facility, Assembly assembly, Type type) => GetLogger(facility, type);

        public IDictionary<Facility, LogFacilityConfig> GetFacilityConfiguration() => new Dictionary<Facility, LogFacilityConfig>(_facilities);

        public void SetFacilityConfiguration(IDictionary<Facility, LogFacilityConfig> configuration)
        {
            foreach (var entry in configuration)
                _facilities[entry.Key] = entry.Value;
        }

        public void SetAdditionalColumns(Facility facility, IEnumerable<string> columns) => Config(facility).AdditionalColumns = columns.ToList();

        public void SetAdditionalColumns(ILogDataFacilityMapping config)
        {
            foreach (var entry in config.Map)
                SetAdditionalColumns(entry.Key, entry.Value.Columns);
        }

        public void SetFilterProperties(IEnumerable<Tuple<Facility, Tuple<string, string>>> filterProperties)
        {
        }

        public void SetConfiguration(IQSLoggingConfiguration config)
        {
            _logFilePath = config.LogFilePath ?? _logFilePath;
            SetLogLevel(config.LogLevels);
        }

        public void SetLogConfigurationFilePath(string path) => _configurationFilePath = path;
        public string GetLogConfigurationFilePath() => _configurationFilePath;
        public void SetLogFilePath(string path) => _logFilePath = path;
        public void SetSignatureAlgorithm(IDigestAlgorithm signatureAlgorithm) { }
        public void SetChecksumAlgorithm(IDigestAlgorithm checksumAlgorithm) { }

        public void SetLogLevel(IDictionary<Facility, QSLogLevel> loglevels)
        {
            foreach (var entry in loglevels ?? new Dictionary<Facility, QSLogLevel>())
                Config(entry.Key).LogLevel = entry.Value;
        }

        internal bool IsEnabled(Facility facility, QSLogLevel level) => level != QSLogLevel.Off && level <= Config(facility).LogLevel;

        internal void Write(Facility facility, string logger, QSLogLevel level, ILogData logData, string message, Exception exception)
        {
            var config = Config(facility);
            var columns = logData == null ? string.Empty : string.Join("\t", logData.Columns.Select(column => logData[column] ?? string.Empty));
            var line = string.Join("\t", DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture), level, logger, columns, message,
                config.HasExceptionColumn ? exception?.ToString().Replace(Environment.NewLine, " | ") : null);
            lock (_writeLock)
            {
                Directory.CreateDirectory(_logFilePath);
                var file = Path.Combine(_logFilePath, facility + ".txt");
                // A capped facility's file is rolled over to <facility>.txt.1 once it reaches its size.
                if (_maxFileSizes.TryGetValue(facility, out var maxSize) && File.Exists(file) && new FileInfo(file).Length >= maxSize)
                {
                    File.Delete(file + ".1");
                    File.Move(file, file + ".1");
                }
                File.AppendAllText(file, line + Environment.NewLine);
            }
        }

        private LogFacilityConfig Config(Facility facility) => _facilities.GetOrAdd(facility, _ => new LogFacilityConfig());

        private class LogContextProperties : IGlobalContext, IThreadContext, ILogicalThreadContext
        {
            private readonly ConcurrentDictionary<string, object> _properties = new ConcurrentDictionary<string, object>();

            public object this[string key]
            {
                get => _properties.TryGetValue(key, out var value) ? value : null;
                set => _properties[key] = value;
            }
        }
    }

    public class QSLog : IQSLog
    {
        private readonly QSLogManager _manager;
        private readonly Facility _facility;
        private readonly string _name;

        public QSLog(QSLogManager manager, Facility facility, string name)
        {
            _manager = manager;
            _facility = facility;
            _name = name;
        }

        public bool IsDebugEnabled => _manager.IsEnabled(_facility, QSLogLevel.Debug);
        public bool IsInfoEnabled => _manager.IsEnabled(_facility, QSLogLevel.Info);
        public bool IsWarnEnabled => _manager.IsEnabled(_facility, QSLogLevel.Warning);
        public bool IsErrorEnabled => _manager.IsEnabled(_facility, QSLogLevel.Error);
        public bool IsFatalEnabled => _manager.IsEnabled(_facility, QSLogLevel.Fatal);

        public void Error(object message, Exception exception) => Write(QSLogLevel.Error, null, () => message, exception);
        public void Info(object message) => Write(QSLogLevel.Info, null, () => message, null);
        public void Debug(object message) => Write(QSLogLevel.Debug, null, () => message, null);
        public void Debug(ILogData logData, object message) => Write(QSLogLevel.Debug, logData, () => message, null);
        public void Debug(object message, Exception exception) => Write(QSLogLevel.Debug, null, () => message, exception);
        public void Debug(ILogData logData, object message, Exception exception) => Write(QSLogLevel.Debug, logData, () => message, exception);
        public void DebugFormat(string format, params object[] args) => Write(QSLogLevel.Debug, null, () => string.Format(CultureInfo.InvariantCulture, format, args), null);
        public void DebugFormat(string format, object arg0) => Write(QSLogLevel.Debug, null, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0 }), null);
        public void DebugFormat(string format, object arg0, object arg1) => Write(QSLogLevel.Debug, null, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0, arg1 }), null);
        public void DebugFormat(string format, object arg0, object arg1, object arg2) => Write(QSLogLevel.Debug, null, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0, arg1, arg2 }), null);
        public void DebugFormat(IFormatProvider provider, string format, params object[] args) => Write(QSLogLevel.Debug, null, () => string.Format(provider, format, args), null);
        public void DebugFormat(ILogData logData, string format, object arg0) => Write(QSLogLevel.Debug, logData, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0 }), null);
        public void DebugFormat(ILogData logData, string format, object arg0, object arg1) => Write(QSLogLevel.Debug, logData, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0, arg1 }), null);
        public void DebugFormat(ILogData logData, string format, object arg0, object arg1, object arg2) => Write(QSLogLevel.Debug, logData, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0, arg1, arg2 }), null);
        public void DebugFormat(ILogData logData, string format, params object[] args) => Write(QSLogLevel.Debug, logData, () => string.Format(CultureInfo.InvariantCulture, format, args), null);
        public void DebugFormat(ILogData logData, IFormatProvider provider, string format, params object[] args) => Write(QSLogLevel.Debug, logData, () => string.Format(provider, format, args), null);
        public void Info(ILogData logData, object message) => Write(QSLogLevel.Info, logData, () => message, null);
        public void Info(object message, Exception exception) => Write(QSLogLevel.Info, null, () => message, exception);
        public void Info(ILogData logData, object message, Exception exception) => Write(QSLogLevel.Info, logData, () => message, exception);
        public void InfoFormat(string format, params object[] args) => Write(QSLogLevel.Info, null, () => string.Format(CultureInfo.InvariantCulture, format, args), null);
        public void InfoFormat(string format, object arg0) => Write(QSLogLevel.Info, null, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0 }), null);
        public void InfoFormat(string format, object arg0, object arg1) => Write(QSLogLevel.Info, null, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0, arg1 }), null);
        public void InfoFormat(string format, object arg0, object arg1, object arg2) => Write(QSLogLevel.Info, null, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0, arg1, arg2 }), null);
        public void InfoFormat(IFormatProvider provider, string format, params object[] args) => Write(QSLogLevel.Info, null, () => string.Format(provider, format, args), null);
        public void InfoFormat(ILogData logData, string format, object arg0) => Write(QSLogLevel.Info, logData, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0 }), null);
        public void InfoFormat(ILogData logData, string format, object arg0, object arg1) => Write(QSLogLevel.Info, logData, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0, arg1 }), null);
        public void InfoFormat(ILogData logData, string format, object arg0, object arg1, object arg2) => Write(QSLogLevel.Info, logData, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0, arg1, arg2 }), null);
        public void InfoFormat(ILogData logData, string format, params object[] args) => Write(QSLogLevel.Info, logData, () => string.Format(CultureInfo.InvariantCulture, format, args), null);
        public void InfoFormat(ILogData logData, IFormatProvider provider, string format, params object[] args) => Write(QSLogLevel.Info, logData, () => string.Format(provider, format, args), null);
        public void Warn(object message) => Write(QSLogLevel.Warning, null, () => message, null);
        public void Warn(ILogData logData, object message) => Write(QSLogLevel.Warning, logData, () => message, null);
        public void Warn(object message, Exception exception) => Write(QSLogLevel.Warning, null, () => message, exception);
        public void Warn(ILogData logData, object message, Exception exception) => Write(QSLogLevel.Warning, logData, () => message, exception);
        public void WarnFormat(string format, params object[] args) => Write(QSLogLevel.Warning, null, () => string.Format(CultureInfo.InvariantCulture, format, args), null);
        public void WarnFormat(string format, object arg0) => Write(QSLogLevel.Warning, null, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0 }), null);
        public void WarnFormat(string format, object arg0, object arg1) => Write(QSLogLevel.Warning, null, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0, arg1 }), null);
        public void WarnFormat(string format, object arg0, object arg1, object arg2) => Write(QSLogLevel.Warning, null, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0, arg1, arg2 }), null);
        public void WarnFormat(IFormatProvider provider, string format, params object[] args) => Write(QSLogLevel.Warning, null, () => string.Format(provider, format, args), null);
        public void WarnFormat(ILogData logData, string format, object arg0) => Write(QSLogLevel.Warning, logData, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0 }), null);
        public void WarnFormat(ILogData logData, string format, object arg0, object arg1) => Write(QSLogLevel.Warning, logData, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0, arg1 }), null);
        public void WarnFormat(ILogData logData, string format, object arg0, object arg1, object arg2) => Write(QSLogLevel.Warning, logData, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0, arg1, arg2 }), null);
        public void WarnFormat(ILogData logData, string format, params object[] args) => Write(QSLogLevel.Warning, logData, () => string.Format(CultureInfo.InvariantCulture, format, args), null);
        public void WarnFormat(ILogData logData, IFormatProvider provider, string format, params object[] args) => Write(QSLogLevel.Warning, logData, () => string.Format(provider, format, args), null);
        public void Error(object message) => Write(QSLogLevel.Error, null, () => message, null);
        public void Error(ILogData logData, object message) => Write(QSLogLevel.Error, logData, () => message, null);
        public void Error(ILogData logData, object message, Exception exception) => Write(QSLogLevel.Error, logData, () => message, exception);
        public void ErrorFormat(string format, params object[] args) => Write(QSLogLevel.Error, null, () => string.Format(CultureInfo.InvariantCulture, format, args), null);
        public void ErrorFormat(string format, object arg0) => Write(QSLogLevel.Error, null, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0 }), null);
        public void ErrorFormat(string format, object arg0, object arg1) => Write(QSLogLevel.Error, null, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0, arg1 }), null);
        public void ErrorFormat(string format, object arg0, object arg1, object arg2) => Write(QSLogLevel.Error, null, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0, arg1, arg2 }), null);
        public void ErrorFormat(IFormatProvider provider, string format, params object[] args) => Write(QSLogLevel.Error, null, () => string.Format(provider, format, args), null);
        public void ErrorFormat(ILogData logData, string format, object arg0) => Write(QSLogLevel.Error, logData, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0 }), null);
        public void ErrorFormat(ILogData logData, string format, object arg0, object arg1) => Write(QSLogLevel.Error, logData, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0, arg1 }), null);
        public void ErrorFormat(ILogData logData, string format, object arg0, object arg1, object arg2) => Write(QSLogLevel.Error, logData, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0, arg1, arg2 }), null);
        public void ErrorFormat(ILogData logData, string format, params object[] args) => Write(QSLogLevel.Error, logData, () => string.Format(CultureInfo.InvariantCulture, format, args), null);
        public void ErrorFormat(ILogData logData, IFormatProvider provider, string format, params object[] args) => Write(QSLogLevel.Error, logData, () => string.Format(provider, format, args), null);
        public void Fatal(object message) => Write(QSLogLevel.Fatal, null, () => message, null);
        public void Fatal(ILogData logData, object message) => Write(QSLogLevel.Fatal, logData, () => message, null);
        public void Fatal(object message, Exception exception) => Write(QSLogLevel.Fatal, null, () => message, exception);
        public void Fatal(ILogData logData, object message, Exception exception) => Write(QSLogLevel.Fatal, logData, () => message, exception);
        public void FatalFormat(string format, params object[] args) => Write(QSLogLevel.Fatal, null, () => string.Format(CultureInfo.InvariantCulture, format, args), null);
        public void FatalFormat(string format, object arg0) => Write(QSLogLevel.Fatal, null, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0 }), null);
        public void FatalFormat(string format, object arg0, object arg1) => Write(QSLogLevel.Fatal, null, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0, arg1 }), null);
        public void FatalFormat(string format, object arg0, object arg1, object arg2) => Write(QSLogLevel.Fatal, null, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0, arg1, arg2 }), null);
        public void FatalFormat(IFormatProvider provider, string format, params object[] args) => Write(QSLogLevel.Fatal, null, () => string.Format(provider, format, args), null);
        public void FatalFormat(ILogData logData, string format, object arg0) => Write(QSLogLevel.Fatal, logData, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0 }), null);
        public void FatalFormat(ILogData logData, string format, object arg0, object arg1) => Write(QSLogLevel.Fatal, logData, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0, arg1 }), null);
        public void FatalFormat(ILogData logData, string format, object arg0, object arg1, object arg2) => Write(QSLogLevel.Fatal, logData, () => string.Format(CultureInfo.InvariantCulture, format, new object[] { arg0, arg1, arg2 }), null);
        public void FatalFormat(ILogData logData, string format, params object[] args) => Write(QSLogLevel.Fatal, logData, () => string.Format(CultureInfo.InvariantCulture, format, args), null);
        public void FatalFormat(ILogData logData, IFormatProvider provider, string format, params object[] args) => Write(QSLogLevel.Fatal, logData, () => string.Format(provider, format, args), null);
        public void Debug(Func<object> message) => Write(QSLogLevel.Debug, null, message, null);
        public void Debug(ILogData logData, Func<object> message) => Write(QSLogLevel.Debug, logData, message, null);
        public void Debug(Func<object> message, Exception exception) => Write(QSLogLevel.Debug, null, message, exception);
        public void Debug(ILogData logData, Func<object> message, Exception exception) => Write(QSLogLevel.Debug, logData, message, exception);
        public void Info(Func<object> message) => Write(QSLogLevel.Info, null, message, null);
        public void Info(ILogData logData, Func<object> message) => Write(QSLogLevel.Info, logData, message, null);
        public void Info(Func<object> message, Exception exception) => Write(QSLogLevel.Info, null, message, exception);
        public void Info(ILogData logData, Func<object> message, Exception exception) => Write(QSLogLevel.Info, logData, message, exception);
        public void Warn(Func<object> message) => Write(QSLogLevel.Warning, null, message, null);
        public void Warn(ILogData logData, Func<object> message) => Write(QSLogLevel.Warning, logData, message, null);
        public void Warn(Func<object> message, Exception exception) => Write(QSLogLevel.Warning, null, message, exception);
        public void Warn(ILogData logData, Func<object> message, Exception exception) => Write(QSLogLevel.Warning, logData, message, exception);
        public void Error(Func<object> message) => Write(QSLogLevel.Error, null, message, null);
        public void Error(ILogData logData, Func<object> message) => Write(QSLogLevel.Error, logData, message, null);
        public void Error(Func<object> message, Exception exception) => Write(QSLogLevel.Error, null, message, exception);
        public void Error(ILogData logData, Func<object> message, Exception exception) => Write(QSLogLevel.Error, logData, message, exception);
        public void Fatal(Func<object> message) => Write(QSLogLevel.Fatal, null, message, null);
        public void Fatal(ILogData logData, Func<object> message) => Write(QSLogLevel.Fatal, logData, message, null);
        public void Fatal(Func<object> message, Exception exception) => Write(QSLogLevel.Fatal, null, message, exception);
        public void Fatal(ILogData logData, Func<object> message, Exception exception) => Write(QSLogLevel.Fatal, logData, message, exception);

        private void Write(QSLogLevel level, ILogData logData, Func<object> message, Exception exception)
        {
            if (!_manager.IsEnabled(_facility, level))
                return;
            _manager.Write(_facility, _name, level, logData, Convert.ToString(message?.Invoke(), CultureInfo.InvariantCulture), exception);
        }
    }
}
