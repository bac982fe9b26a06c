namespace Garvovex.Installer.Utility.Interfaces
{
    public interface IFileSystemManager
    {
        /// <summary>
        /// Whether the Package Cache holds a folder for the given patch Id.
        /// </summary>
        bool PackageCacheEntryExists(string id);
    }
}
