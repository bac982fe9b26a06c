using Garvovex.Installer.Domain.Entity;

namespace Garvovex.Installer.Domain.Interfaces
{
    public interface IInstallValidator
    {
        /// <summary>
        /// This function Loads the Ui install settings to decesde if the isntallation can procceed or not.
        /// </summary>
        /// <param name="installManifest"></param>
        /// <returns></returns>
        InstallConfiguration ValidateUiInstall(InstallManifest installManifest);

        /// <summary>
        /// Install and uninstall are checked separately; both return an InstallConfiguration for
        /// the caller to act on.
        /// </summary>
        InstallConfiguration ValidateInstall(InstallManifest manifest);

        InstallConfiguration ValidateUninstall(InstallManifest manifest);
    }
}
