using System.Diagnostics;
using Garvovex.Installer.Utility.Interfaces;

namespace Garvovex.Installer.Utility.FileSystem
{
    public class SystemDependencyManager : ISystemDependencyManager
    {
        public bool IsProcessRunning(string processName)
        {
            // processName is given without the .exe extension; a match by any user on this machine
            // counts.
            return Process.GetProcessesByName(processName).Length > 0;
        }
    }
}
