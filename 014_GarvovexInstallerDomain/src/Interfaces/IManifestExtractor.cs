using Garvovex.Installer.Domain.Entity;

namespace Garvovex.Installer.Domain.Interfaces
{
    /// <summary>
    /// No parameters, so each implementation decides where the manifest is read.
    /// </summary>
    public interface IManifestExtractor
    {
        /// <summary>
        /// Gets the current Manifest from the DesiredFormat path, 
        /// </summary>
        /// <returns></returns>
        InstallManifest ExtractManifest();
    }
}
