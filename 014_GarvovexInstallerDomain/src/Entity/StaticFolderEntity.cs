namespace Garvovex.Installer.Domain.Entity
{
    /// <summary>
    /// A folder listed in the manifest as one removed on a product uninstallation.
    /// </summary>
    public class StaticFolderEntity
    {
    }
}
