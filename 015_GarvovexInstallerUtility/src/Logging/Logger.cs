using System;
using System.IO;

namespace Garvovex.Installer.Utility.Logging
{
    /// <summary>
    /// The installer log: one time-stamped line per message, appended to Garvovex.Installer.log in
    /// the temp folder.
    /// </summary>
    public static class Logger
    {
        private static readonly string LogFile = Path.Combine(Path.GetTempPath(), "Garvovex.Installer.log");
        private static readonly object Sync = new object();

        public static void AppendToLog(string message)
        {
            lock (Sync)
            {
                File.AppendAllText(LogFile, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {message}{Environment.NewLine}");
            }
        }
    }
}
