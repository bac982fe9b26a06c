// Stand-in for the maker's Garvovex.Sense.Common.Security.Logging.IHostFileInitializer: the host file (host.cfg in
// the system root folder) holds the host name the services go by; SetHostName writes it, keeping an existing file
// unless told to overwrite.
using System.IO;
using Garvovex.Sense.IO;

namespace Garvovex.Sense.Common.Security.Logging
{
    public interface IHostFileInitializer
    {
        void SetHostName(string hostName, bool overwrite);
    }

    public class HostFileInitializer : IHostFileInitializer
    {
        public const string HostFileName = "host.cfg";

        private readonly ISystemFolderInformation _systemFolderInformation;

        public HostFileInitializer(ISystemFolderInformation systemFolderInformation)
        {
            _systemFolderInformation = systemFolderInformation;
        }

        public void SetHostName(string hostName, bool overwrite)
        {
            var path = Path.Combine(_systemFolderInformation.GetSystemRootFolder(), HostFileName);
            if (string.IsNullOrEmpty(hostName) || (File.Exists(path) && !overwrite))
            {
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, hostName);
        }
    }
}
