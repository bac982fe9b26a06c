namespace Garvovex.Installer.Domain.Interfaces
{
    /// <summary>
    /// Takes no manifest and returns bool, unlike IInstaller's InstallationResult.
    /// </summary>
    public interface IPatchUninstaller
    {
        /// <summary>
        /// Uninstall OldPatch if the Uses Manifest.json has the below
        /// "BundleUpgradeCode":"81FE68FF-0C44-4DD8-BD7F-8615478BDF5A",
        /// "BaselineVersion"" : "3.1.1"
        /// </summary>
        /// <returns></returns>
        bool UninstallOldPatch();
    }
}
