// Stand-in for the maker's Garvovex.Sense.Communication.ILocalHostInfoPersistence/LocalHostInfoPersistence and
// LocalHostInfo: this machine's host name as kept in the host file (host.cfg in the system root folder, written by
// IHostFileInitializer).
using System.IO;
using Garvovex.Sense.Common.Security.Logging;
using Garvovex.Sense.IO;

namespace Garvovex.Sense.Communication
{
    public class LocalHostInfo
    {
        public string Hostname { get; set; }
    }

    public interface ILocalHostInfoPersistence
    {
        /// <summary>False while no host file (or an empty one) exists.</summary>
        bool TryGetLocalHostInfo(out LocalHostInfo localHostInfo);
    }

    public class LocalHostInfoPersistence : ILocalHostInfoPersistence
    {
        private readonly ISystemFolderInformation _systemFolderInformation;

        public LocalHostInfoPersistence(ISystemFolderInformation systemFolderInformation)
        {
            _systemFolderInformation = systemFolderInformation;
        }

        public bool TryGetLocalHostInfo(out LocalHostInfo localHostInfo)
        {
            var path = Path.Combine(_systemFolderInformation.GetSystemRootFolder(), HostFileInitializer.HostFileName);
            var hostname = File.Exists(path) ? File.ReadAllText(path).Trim() : null;
            localHostInfo = string.IsNullOrEmpty(hostname) ? null : new LocalHostInfo { Hostname = hostname };
            return localHostInfo != null;
        }
    }
}
