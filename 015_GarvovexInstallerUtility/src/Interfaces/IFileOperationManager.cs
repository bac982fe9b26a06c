using System;

namespace Garvovex.Installer.Utility.Interfaces
{
    /// <summary>
    /// The file steps of the file actions. Each takes the action's root folder and the file's path
    /// relative to it, and reports failure as false instead of throwing.
    /// </summary>
    public interface IFileOperationManager
    {
        /// <summary>
        /// Copies the file from the unpack folder to the root folder, overwriting it.
        /// </summary>
        bool CopyFileToDestination(string rootFolder, string relativePath);

        /// <summary>
        /// Copies the file from the root folder to the backup folder.
        /// </summary>
        bool BackupFile(string rootFolder, string relativePath);

        /// <summary>
        /// Copies the file from the backup folder back to the root folder.
        /// </summary>
        bool RestoreFileToDestination(string rootFolder, string relativePath);

        /// <summary>
        /// Deletes the file; fails when it is not there.
        /// </summary>
        bool RemoveFile(string rootFolder, string relativePath);

        /// <summary>
        /// Deletes the file when it is there; a missing file counts as removed.
        /// </summary>
        bool RemoveFileIfPresent(string rootFolder, string relativePath);

        /// <summary>
        /// Whether the file can be opened for exclusive writing, and if not, what holds it.
        /// </summary>
        Tuple<bool, string> TryOpen(string rootFolder, string relativePath);
    }
}
