// Stand-in for the maker's connector SDK logging service (Garvovex.Connectors.Common.LoggingService):
// configures log4net's rolling log file for the connector and hands out its logger.
using System;
using System.IO;
using System.Reflection;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;

namespace Garvovex.Connectors.Common
{
    public static class LoggingService
    {
        /// <summary>
        /// Logs to %LocalAppData%/{program}/Log/{environmentFlag or program}.log.
        /// </summary>
        public static void Configure(string environmentFlag, string loggingLevel, string loggingFormat, string maximumFileSize, int maxSizeRollBackups)
        {
            var program = (Assembly.GetEntryAssembly() ?? typeof(LoggingService).Assembly).GetName();
            GlobalContext.Properties["productVersion"] = program.Version.ToString();
            GlobalContext.Properties["hostname"] = Environment.MachineName;
            var layout = new PatternLayout(loggingFormat);
            layout.ActivateOptions();
            var appender = new RollingFileAppender
            {
                File = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), program.Name, "Log", (environmentFlag ?? program.Name) + ".log"),
                Layout = layout,
                MaximumFileSize = maximumFileSize,
                MaxSizeRollBackups = maxSizeRollBackups,
                RollingStyle = RollingFileAppender.RollingMode.Size,
                Threshold = LogManager.GetRepository().LevelMap[loggingLevel] ?? Level.Info
            };
            appender.ActivateOptions();
            log4net.Config.BasicConfigurator.Configure(appender);
        }

        public static ILog GetLog()
        {
            return LogManager.GetLogger(typeof(LoggingService));
        }
    }
}
