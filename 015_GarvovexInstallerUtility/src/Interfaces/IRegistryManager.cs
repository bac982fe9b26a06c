using Microsoft.Win32;
using Garvovex.Installer.Utility.FileSystem;
using Garvovex.Installer.Utility.Registration;

namespace Garvovex.Installer.Utility.Interfaces
{
    public interface IRegistryManager
    {
        string ReadValue(RegistryKey baseKey, string subKey, string keyName);

        /// <summary>
        /// Adds the patch to Programs and Features.
        /// </summary>
        bool RegisterInstallation(InstallationFile installationFile, string productName, string id, string bundleUpgradeCode, string bundleVersion, string displayName, string baselineDisplayName);

        /// <summary>
        /// Removes the patch from Programs and Features.
        /// </summary>
        bool UnregisterInstallation(string productName);

        /// <summary>
        /// The patch registered under productName, or null when there is none.
        /// </summary>
        InstallerEntity GetRelatedInstallation(string productName);
    }
}
