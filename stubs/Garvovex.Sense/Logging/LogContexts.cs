// Stand-in for the maker's Garvovex.Sense.Logging log contexts and settings: global, thread and logical
// thread properties added to every entry, the column sets per facility, the logging configuration and the
// digest used to sign and checksum log files.
using System.Collections.Generic;

namespace Garvovex.Sense.Logging
{
    public interface ILogContextProperties
    {
        object this[string key] { get; set; }
    }

    public interface IGlobalContext : ILogContextProperties
    {
    }

    public interface IThreadContext : ILogContextProperties
    {
    }

    public interface ILogicalThreadContext : ILogContextProperties
    {
    }

    /// <summary>The log data each facility's entries start from.</summary>
    public interface ILogDataFacilityMapping
    {
        IDictionary<Facility, ILogData> Map { get; }
    }

    public class LogDataFacilityMapping : ILogDataFacilityMapping
    {
        public IDictionary<Facility, ILogData> Map { get; } = new Dictionary<Facility, ILogData>();
    }

    /// <summary>Where log files go and at which level each facility logs.</summary>
    public interface IQSLoggingConfiguration
    {
        string LogFilePath { get; }

        IDictionary<Facility, QSLogLevel> LogLevels { get; }

        string LogConfigurationFilePath { get; }

        ILogDataFacilityMapping AdditionalColumnsLogDataMapping { get; }

        IEnumerable<System.Tuple<Facility, long>> MaxFileSizes { get; }
    }

    public interface IDigestAlgorithm
    {
        string Name { get; }

        byte[] ComputeHash(byte[] data);
    }
}
