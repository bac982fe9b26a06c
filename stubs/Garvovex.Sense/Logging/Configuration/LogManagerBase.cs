// Stand-in for the maker's Garvovex.Sense.Logging.Configuration: a log manager of its own (as the engine log
// pipe keeps) and the per facility settings of its log files.
using System;
using System.Collections.Generic;

namespace Garvovex.Sense.Logging.Configuration
{
    public class LogFacilityConfig
    {
        public bool HasExceptionColumn { get; set; } = true;

        /// <summary>Whether the facility writes a production log (fewer columns) rather than a trace log.</summary>
        public bool IsProductionLog { get; set; }

        public QSLogLevel LogLevel { get; set; } = QSLogLevel.Info;

        public IList<string> AdditionalColumns { get; set; } = new List<string>();
    }

    public interface IQSLogManagerBase
    {
        IQSLog GetLogger(Facility facility, string name);

        IDictionary<Facility, LogFacilityConfig> GetFacilityConfiguration();

        void SetFacilityConfiguration(IDictionary<Facility, LogFacilityConfig> configuration);

        void SetAdditionalColumns(Facility facility, IEnumerable<string> columns);

        void SetLogLevel(IDictionary<Facility, QSLogLevel> logLevels);
    }
}
