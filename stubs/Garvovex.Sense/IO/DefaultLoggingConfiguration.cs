// Stand-in for the maker's Garvovex.Sense.IO.DefaultLoggingConfiguration: the logging settings used when nothing
// else is configured (log files in the system log folder, every facility at Info); a service's configuration sets
// where its log configuration lives, its extra columns and file size caps.
using System;
using System.Collections.Generic;
using Garvovex.Sense.Logging;

namespace Garvovex.Sense.IO
{
    public class DefaultLoggingConfiguration : IQSLoggingConfiguration
    {
        public string LogFilePath => new SystemFolderInformation().GetLogFolder();

        public IDictionary<Facility, QSLogLevel> LogLevels { get; } = new Dictionary<Facility, QSLogLevel>();

        public string LogConfigurationFilePath { get; protected set; }

        public ILogDataFacilityMapping AdditionalColumnsLogDataMapping { get; protected set; }

        /// <summary>Facilities whose log file is rolled over at a size, in kilobytes.</summary>
        public IEnumerable<Tuple<Facility, long>> MaxFileSizes { get; protected set; } = new Tuple<Facility, long>[0];
    }
}
