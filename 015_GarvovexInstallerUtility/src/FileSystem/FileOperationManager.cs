using System;
using System.IO;
using Garvovex.Installer.Utility.Interfaces;
using Garvovex.Installer.Utility.Logging;

namespace Garvovex.Installer.Utility.FileSystem
{
    /// <summary>
    /// File steps on the real file system: new files come from the unpack folder, and backups go
    /// to the backup folder under the same relative path.
    /// </summary>
    public class FileOperationManager : IFileOperationManager
    {
        private readonly string _unpackFolder;
        private readonly string _backupFolder;

        public FileOperationManager(string unpackFolder, string backupFolder)
        {
            _unpackFolder = unpackFolder;
            _backupFolder = backupFolder;
        }

        public bool CopyFileToDestination(string rootFolder, string relativePath)
        {
            // relativePath has to be relative, because Path.Combine drops the folder part when
            // given a rooted path.
            return Copy(Path.Combine(_unpackFolder, relativePath), Path.Combine(rootFolder, relativePath));
        }

        public bool BackupFile(string rootFolder, string relativePath)
        {
            // A backup keeps its relative path under the backup folder, so a restore finds it;
            // backing up one path twice overwrites the first copy.
            return Copy(Path.Combine(rootFolder, relativePath), Path.Combine(_backupFolder, relativePath));
        }

        public bool RestoreFileToDestination(string rootFolder, string relativePath)
        {
            return Copy(Path.Combine(_backupFolder, relativePath), Path.Combine(rootFolder, relativePath));
        }

        public bool RemoveFile(string rootFolder, string relativePath)
        {
            var path = Path.Combine(rootFolder, relativePath);
            // Unlike RemoveFileIfPresent, a missing file counts as a failure here.
            if (!File.Exists(path))
            {
                Logger.AppendToLog($"Error! Removing '{path}' failed. The file does not exist.");
                return false;
            }
            return RemoveFileIfPresent(rootFolder, relativePath);
        }

        public bool RemoveFileIfPresent(string rootFolder, string relativePath)
        {
            var path = Path.Combine(rootFolder, relativePath);
            try
            {
                // A missing file in an existing folder returns true; a missing folder throws and
                // returns false.
                File.Delete(path);
                return true;
            }
            catch (Exception ex)
            {
                Logger.AppendToLog($"Error! Removing '{path}' failed. Details: '{ex.Message}'.");
                return false;
            }
        }

        public Tuple<bool, string> TryOpen(string rootFolder, string relativePath)
        {
            var path = Path.Combine(rootFolder, relativePath);
            try
            {
                // Read-write with no sharing opens only when no other handle holds the file, so
                // success means it can be replaced. The handle closes at once.
                using (File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return Tuple.Create(true, (string)null);
                }
            }
            catch (Exception ex)
            {
                Logger.AppendToLog($"Error! '{path}' can not be opened. Details: '{ex.Message}'.");
                return Tuple.Create(false, ex.Message);
            }
        }

        private static bool Copy(string source, string destination)
        {
            try
            {
                // Creates the whole destination folder chain first, since File.Copy does not.
                Directory.CreateDirectory(Path.GetDirectoryName(destination));
                // Overwrites an existing destination. Every failure is logged and returned as
                // false, never thrown.
                File.Copy(source, destination, true);
                return true;
            }
            catch (Exception ex)
            {
                Logger.AppendToLog($"Error! Copying '{source}' to '{destination}' failed. Details: '{ex.Message}'.");
                return false;
            }
        }
    }
}
