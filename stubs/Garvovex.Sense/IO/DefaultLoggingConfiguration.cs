// Stand-in for the maker's Garvovex.Sense.IO.DefaultLoggingConfiguration: the logging settings used when nothing
// else is configured (log files in the system log folder, every facility at Info).
using System.Collections.Generic;
using Garvovex.Sense.Logging;

namespace Garvovex.Sense.IO
{
    public class DefaultLoggingConfiguration : IQSLoggingConfiguration
    {
        public string LogFilePath => new SystemFolderInformation().GetLogFolder();

        public IDictionary<Facility, QSLogLevel> LogLevels { get; } = new Dictionary<Facility, QSLogLevel>();
    }
}
