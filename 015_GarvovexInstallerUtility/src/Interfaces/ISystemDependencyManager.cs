namespace Garvovex.Installer.Utility.Interfaces
{
    public interface ISystemDependencyManager
    {
        /// <summary>
        /// True when a process with the given name is running.
        /// </summary>
        bool IsProcessRunning(string processName);
    }
}
