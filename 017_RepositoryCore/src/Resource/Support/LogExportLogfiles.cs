/*
 * Copies log and configuration files from a log directory tree into an output folder through a
 * caller-supplied writer delegate. GetLogsInFolder copies one tree and either mirrors or flattens
 * its subfolders. LoadAndRead searches downward for base directories that contain
 * Repository/System and copies only their subfolders whose names pass the valid-folder check. A
 * file qualifies as a log when its last write time falls within the start–end window, or as an
 * info file by extension with no date check. Both entry points run the synchronous crawl on the
 * thread pool.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Repository.Core.Resource.Support
{
    public class LogExportLogfiles
    {
        private readonly List<string> _extensions;
        /// <summary>
        /// Called with the source path, the destination path, the renameFile flag and null.
        /// </summary>
        private readonly Action<string, string, bool, string> _fileWriter;
        private readonly string _outputFolder;
        private readonly DateTime _start;
        private readonly DateTime _end;

        /// <summary>
        /// Folder names accepted by CrawlAllLogBaseDirectories. The check is String.Contains on
        /// this whole string, so any substring of an entry passes, e.g. "Service" or an empty name.
        /// </summary>
        private string _validFolders = ",Unknown,All,AppMigration,DataProfiling,Engine,Printing,"
            + "Proxy,Repository,Scheduler,BrokerService,HubService,"
            + "AboutService,CapabilityService,ConnectorRegistryProxy,"
            + "ConverterService,DepGraphService,DownloadPrepService,"
            + "OdagService,WebExtensionService,AppDistributionService," 
            + "EntitlementProvisioningService,HybridDeploymentService,"
            + "HybridSetupConsoleBff,ResourceDistributionService,"
            + "DeploymentBasedWarningsService,"; 
        
        public LogExportLogfiles(Action<string, string, bool, string> fileWriter, string outputFolder,
            DateTime start, DateTime end, string logFolders)
        {
            _fileWriter = fileWriter;
            _outputFolder = outputFolder;
            _start = start;
            _end = end;
            // Info-file extensions used when no filter is given.
            _extensions = new List<string> { ".ini", ".config", ".xml", ".pgo" };
            // Caller-supplied names are appended as given after the trailing comma.
            _validFolders = _validFolders + logFolders;
        }

        public async Task GetLogsInFolder(string logsLocation, string outputFolder, bool renameFile = false,
            string extensionFilter = null, bool flatten = false)
        {
            await Task.Run(() =>
            {
                GetFileDirectories(new DirectorySetting(logsLocation), Path.Combine(_outputFolder, outputFolder),
                    renameFile, extensionFilter, flatten);
            });
        }

        public async Task LoadAndRead(string logsLocation)
        {
            await Task.Run(() =>
            {
                var locations = new[] { new DirectorySetting(logsLocation) };
                foreach (var directory in locations)
                {
                    // The crawl's return value is discarded; the copying is its only effect.
                    CrawlAllLogBaseDirectories(directory);
                }
            });
        }

        private void GetFileDirectories(DirectorySetting rootDir, string outputFilePath, bool renameFile = false,
            string extensionFilter = null, bool flatten = false)
        {
            // A blank or missing directory copies nothing.
            if (!rootDir.Exists)
            {
                return;
            }

            GetFiles(rootDir.Path, outputFilePath, extensionFilter, renameFile);

            foreach (var directory in rootDir.GetDirectories())
            {
                // With flatten, every nested file goes into one output folder, so same-named files
                // from different subfolders get the same destination. Otherwise each subfolder
                // name is appended to the path.
                GetFileDirectories(new DirectorySetting(directory), flatten
                    ? outputFilePath
                    : Path.Combine(outputFilePath, Path.GetFileName(directory) ?? ""), renameFile, extensionFilter,
                    flatten);
            }
        }

        private bool IsLogfile(FileInfo file, string filter)
        {
            // Log files are kept only when their last write time lies within the inclusive
            // start–end window. Info files skip this check.
            if (file.LastWriteTime < _start || file.LastWriteTime > _end)
            {
                return false;
            }
            // Filter "*" accepts any file in the window. A null or empty filter accepts only .log
            // and .txt. Any other filter leaves the decision to IsInfofile.
            return (filter ?? "") == "*" ||
                   (string.IsNullOrEmpty(filter) && (file.Extension.Equals(".log", StringComparison.OrdinalIgnoreCase) ||
                                                     file.Extension.Equals(".txt", StringComparison.OrdinalIgnoreCase)));
        }

        private bool IsInfofile(FileInfo file, string filter)
        {
            // A non-empty filter matches by substring, e.g. ".xml;.json" accepts ".json". A file
            // with no extension has Extension "", which always matches a non-empty filter.
            return string.IsNullOrEmpty(filter) ? _extensions.Contains(file.Extension, StringComparer.OrdinalIgnoreCase) : filter.Contains(file.Extension);
        }

        private void GetFiles(string dir, string outputFilePath, string filter, bool renameFile)
        {
            try
            {
                foreach (var file in new DirectoryInfo(dir).EnumerateFiles().Where(p => IsLogfile(p, filter) || IsInfofile(p, filter)))
                {
                    file.Refresh();
                    // The output folder is created only when a file qualifies, so source folders
                    // with no qualifying files leave no output folder.
                    if (!Directory.Exists(outputFilePath))
                    {
                        Directory.CreateDirectory(outputFilePath);
                    }

                    _fileWriter(file.FullName, Path.Combine(outputFilePath, file.Name), renameFile, null);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private class DirectorySetting
        {
            public DirectorySetting(string path)
            {
                // Null becomes empty, which Exists then reports as missing.
                Path = path?.Trim() ?? string.Empty;
            }

            public string Path { get; }

            public string Name => System.IO.Path.GetFileName(Path);

            public bool Exists => !string.IsNullOrEmpty(Path) && Directory.Exists(Path);

            public bool ChildExists(string childPathPart) => Directory.Exists(System.IO.Path.Combine(Path, childPathPart));

            public string[] GetDirectories() => Directory.GetDirectories(Path);

            public override string ToString() => Path;
        }

        private DirectorySetting CrawlAllLogBaseDirectories(DirectorySetting directory)
        {
            if (directory == null || !directory.Exists)
            {
                return null;
            }

            // A directory is a log base when it has a Repository/System child. The separator is
            // converted for the current OS.
            if (directory.ChildExists("Repository\\System".Replace('\\', Path.DirectorySeparatorChar)))
            {
                foreach (var dir in directory.GetDirectories())
                {
                    var selectedDirectory = new DirectorySetting(dir);
                    if (_validFolders.Contains(selectedDirectory.Name))
                    {
                        // we are in the base folder (all the subfolders marked as valid)
                        var outputFilePath = Path.Combine(_outputFolder,
                                SanitizeFileName(Path.GetFileName(directory.Path)),
                                selectedDirectory.Name ?? "");
                        GetFileDirectories(selectedDirectory, outputFilePath);
                    }
                }
                // Every path returns null, so the caller keeps looping over its other children and
                // every base directory in the tree is processed.
                return null;
            }

            string[] dirs = null;

            var count = 0;
            // Repeats the listing up to ten times while it yields null. An exception from
            // GetDirectories still propagates.
            while (dirs == null && count++ < 10)
            {
                dirs = Directory.GetDirectories(directory.Path);
            }

            // Descends depth-first into non-base folders. A tree with no base directory copies
            // nothing.
            foreach (var dir in dirs ?? new string[] { })
            {
                var result = CrawlAllLogBaseDirectories(new DirectorySetting(dir));
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Splits on invalid file name characters and joins with underscores, e.g. on Windows
        /// "log|2" becomes "log_2".
        /// </summary>
        private string SanitizeFileName(string fileName)
        {
            // Replace current path separator character with a unicode character to keep the hierarchy.
            return string.Join("_", fileName.Replace('\\', '∖').Split(Path.GetInvalidFileNameChars()));
        }
    }
}
