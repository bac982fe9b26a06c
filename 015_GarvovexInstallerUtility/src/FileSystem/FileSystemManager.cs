using System;
using System.IO;
using Garvovex.Installer.Utility.Interfaces;

namespace Garvovex.Installer.Utility.FileSystem
{
    public class FileSystemManager : IFileSystemManager
    {
        public bool PackageCacheEntryExists(string id)
        {
            // Checks only that a folder named id exists under "Package Cache" in the common
            // application data folder.
            return Directory.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Package Cache", id));
        }
    }
}
