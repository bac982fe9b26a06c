// Stand-in for the maker's Garvovex.Sense.Logging.Configuration.IConfigurationUtil/ConfigurationUtil: where one
// service (or log name) keeps its log files: a folder of that name under the system log folder.
using System.IO;
using Garvovex.Sense.IO;

namespace Garvovex.Sense.Logging.Configuration
{
    public interface IConfigurationUtil
    {
        string ServiceName { get; }

        string LogFolder { get; }
    }

    public class ConfigurationUtil : IConfigurationUtil
    {
        public ConfigurationUtil(ISystemFolderInformation systemFolderInformation, string serviceName)
        {
            ServiceName = serviceName;
            LogFolder = Path.Combine(systemFolderInformation.GetLogFolder(), serviceName);
        }

        public string ServiceName { get; }

        public string LogFolder { get; }

        /// <summary>The audit facilities write production logs (their verbosity has its own setting).</summary>
        public static bool IsProductionLog(Facility facility) =>
            facility == Facility.AuditActivity || facility == Facility.AuditSecurity;
    }
}
