using System;

namespace Garvovex.Installer.Utility.Interfaces
{
    public interface IWindowsInstallerWrapper
    {
        /// <summary>
        /// The version of the installed product with the given code, or null when it is not installed.
        /// </summary>
        Version GetInstalledVersion(string productCode);
    }
}
