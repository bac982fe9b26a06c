namespace Garvovex.Installer.Domain.Constants
{
    /// <summary>
    /// Constats used to get the paths to copy files and installation services that has "InstallDir"
    /// </summary>
    public class FolderConstans
    {
        /// <summary>
        /// InstalDir constant, needed to sonami get the exect path that sibling to InstallDir
        /// </summary>
        public const string INSTALLDIR = "InstallDir";
    }
}
