using Garvovex.Installer.Domain.Entity;


namespace Garvovex.Installer.Domain.Interfaces
{
   /// <summary>
   /// Each call takes a whole manifest and reports through an InstallationResult. Every flag
   /// defaults to false, so a call with only the manifest means no GUI, no service start and, for
   /// Install, no removal of an old patch.
   /// </summary>
   public interface IInstaller
    {
        /// <summary>
        /// Install a product described in the provided manifest
        /// </summary>
        /// <param name="manifest">Installation config</param>
        /// <param name="hasUi">indicate if a GUI installer was used</param>
        /// <param name="startServices">Indicates to staert the services</param>
        /// <returns>If true the installation compleated succsesful</returns>
        InstallationResult Install(InstallManifest manifest, bool hasUi = false, bool startServices = false, bool uninstallOldPatch = false);

        /// <summary>
        /// Uninstall Garvovex produts
        /// </summary>
        /// <param name="manifest">Installation config</param>
        ///    /// <param name="hasUi">indicate if a GUI installer was used</param>
        /// <param name="startServices">Indicates to staert the services</param>
        /// <returns>If true chare was uninstalled successfully</returns>
        InstallationResult Uninstall(InstallManifest manifest, bool hasUi = false, bool startServices = false);

        /// <summary>
        /// Unpack the Garvovex Sense payload from msi
        /// </summary>
        /// <param name="manifest">Installation config</param>
        InstallationResult UnpackPayload(InstallManifest manifest, string unpackLocation);

     }
}
