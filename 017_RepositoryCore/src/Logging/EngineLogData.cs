/*
 * Builds one log record's column values from an engine log item. Production logs get only the
 * engine version, other logs get session, user, thread and process columns instead, and both kinds
 * get the timestamp and every header pair.
 */
namespace Repository.Core.Logging
{
    using System.Globalization;

    using Garvovex.Sense.Common.Logging;

    using global::Repository.Core.Engine.Logging;

    public class EngineLogData : LogData
    {
        public EngineLogData(string[] additionalColumns, bool productionLog, EngineLogItem logItem)
            : base(null, additionalColumns, null)
        {
            if (!productionLog)
            {
                this["ProxySessionId"] = logItem.ProxySessionId;
                this["ActiveUserDirectory"] = logItem.UserDirectory;
                this["ActiveUserId"] = logItem.UserId;
                this["EngineThread"] = logItem.ThreadId.ToString(CultureInfo.InvariantCulture);
                this["ProcessId"] = logItem.ProcessId.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                this["EngineVersion"] = logItem.Version;
            }
            this["EngineTimestamp"] = logItem.Timestamp;
            // Header pairs are written last, so a header whose name matches an earlier column
            // replaces that column's value.
            foreach (var information in logItem.Header)
            {
                this[information.Item1] = information.Item2;
            }
        }
    }
}
