/*
 * Provides extension methods that write a typed log record to one fixed facility, plus console
 * helpers that echo a message to standard output and to a given log. The facility methods start
 * the write on a task and return without waiting for it, and pass the task to IgnoreException
 * instead of awaiting it. Each path ends in the private Log switch, which maps a level to the
 * matching log call.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;

namespace Repository.Core.Logging
{
    /// <summary>
    /// Extensions to IQSLog for easy logging to both Repository Log and Console.
    /// </summary>
    public static class RepositoryLogExtensions
    {
        /// <summary>
        /// Log application data.
        /// </summary>
        public static void LogApplicationData(this IQSLogManager logManager, Type type, QSLogLevel level, QrsApplicationLogData logData, string message)
        {
            // Fetching the logger and writing both happen inside the task, so the caller returns
            // before either runs. The task holds a reference to logData, so changing it afterwards
            // may change what gets written.
            var logTask = Task.Factory.StartNew(() =>
            {
                var log = logManager.GetLogger(Facility.QrsService, type);
                Log(log, level, message, logData);
            });
            logTask.IgnoreException();
        }

        /// <summary>
        /// Log licence data.
        /// </summary>
        public static void LogLicenseData(this IQSLogManager logManager, Type type, QSLogLevel level, LicenseLogData logData, string message, Exception ex = null)
        {
            var logTask = Task.Factory.StartNew(() =>
            {
                var log = logManager.GetLogger(Facility.RepositoryLicense, type);
                Log(log, level, message, logData, ex);
            });
            logTask.IgnoreException();
        }

        public static void LogManagementConsoleData(this IQSLogManager logManager, Type type, QSLogLevel level, ManagementConsoleLogData logData, string message)
        {
            var logTask = Task.Factory.StartNew(() =>
            {
                var log = logManager.GetLogger(Facility.ManagementConsole, type);
                Log(log, level, message, logData);
            });
            logTask.IgnoreException();
        }

        private static void Log(IQSLog log, QSLogLevel level, string message, ILogData logData, Exception ex = null)
        {
            // Off writes nothing. With no default case, any level not listed here is also dropped
            // without output.
            switch (level)
            {
                case QSLogLevel.Off:
                    break;
                case QSLogLevel.Info:
                    log.Info(logData, message, ex);
                    break;
                case QSLogLevel.Debug:
                    log.Debug(logData, message, ex);
                    break;
                case QSLogLevel.Warn:
                    log.Warn(logData, message, ex);
                    break;
                case QSLogLevel.Fatal:
                    log.Fatal(logData, message, ex);
                    break;
                case QSLogLevel.Error:
                    log.Error(logData, message, ex);
                    break;
            }
        }

        /// <summary>
        /// Log to console.
        /// </summary>
        public static void LogConsole(this IQSLog log, QSLogLevel level, Func<object> message)
        {
            // The delegate is called twice, once for the console line and once for the log, so it
            // should be cheap and return the same value each time. A null result prints an empty
            // message and logs a null message, with no log data attached.
            Console.WriteLine("[{0}] {1}", level.ToString().ToUpper(CultureInfo.InvariantCulture), message());
            Log(log, level, message()?.ToString(), null);
        }

        /// <summary>
        /// Log to console with exception.
        /// </summary>
        public static void LogConsole(this IQSLog log, QSLogLevel level, Func<object> message, Exception ex)
        {
            // ex must not be null, because its Message and StackTrace are read directly for the
            // console line. The log call gets only the bare message, with the exception passed
            // separately.
            Console.WriteLine("[{0}] {1}", level.ToString().ToUpper(CultureInfo.InvariantCulture),
                string.Format(CultureInfo.InvariantCulture, "{0}: {1} {2}", message(), ex.Message, ex.StackTrace));
            Log(log, level, message()?.ToString(), null, ex);
        }
    }
}
