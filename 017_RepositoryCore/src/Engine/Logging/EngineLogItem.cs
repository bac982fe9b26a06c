/*
 * Holds one engine log record as decoded by the log item parser, and formats it as a single
 * readable line for diagnostics.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;

namespace Repository.Core.Engine.Logging
{
    public class EngineLogItem
    {
        /// <summary>
        /// Header starts as an empty list and Message as an empty string, so a record without
        /// header columns can be logged and printed without null checks.
        /// </summary>
        public EngineLogItem()
        {
            Header = new List<Tuple<string, string>>();
            Message = string.Empty;
        }

        #region Properties
        public string Version { get; set; }
        public string Timestamp { get; set; }
        public QSLogLevel LogLevel { get; set; }
        public int ThreadId { get; set; }
        public Facility Facility { get; set; }
        public string UserDirectory { get; set; }
        public string UserId { get; set; }
        public int ProcessId { get; set; }
        public string ProxySessionId { get; set; }
        /// <summary>
        /// True when the package carried per-column values, which fill Header and the user fields,
        /// rather than only a message.
        /// </summary>
        public bool HasHeader { get; set; }
        public string Message { get; set; }
        public IList<Tuple<string, string>> Header { get; set; }
        #endregion

        /// <summary>
        /// Fields are concatenated in a fixed order, with ProcessId formatted culture-invariantly,
        /// and each header pair is appended last as " name : value".
        /// </summary>
        public override string ToString()
        {
            var ret = new StringBuilder();
            ret.Append("Timestamp: " + Timestamp + " QSLogLevel: " + LogLevel + " Facility: " + Facility + " " +
                       "Version: " + Version);
            ret.Append("UserDirectory: " + UserDirectory + " UserId: " + UserId + " ProcessId: " + ProcessId.AsInvariant() + " ");
            ret.Append("ProxySessionId: " + ProxySessionId + " Message: " + Message + " HasHeader: " +
                       HasHeader);
            ret.Append(" ProcessId: " + ProcessId.AsInvariant() + " " + "Message: " + Message +
                       " HasHeader: " + HasHeader);
            foreach (Tuple<string, string> at in Header)
            {
                ret.Append(" " + at.Item1 + " : " + at.Item2);
            }
            return ret.ToString();
        }
    }
}
