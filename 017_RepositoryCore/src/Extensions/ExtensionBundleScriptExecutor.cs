/*
 * Runs an optional extension-bundle script configured for the node, as one-off background work.
 * PerformExecution reads the script path from the installer configuration and splits it into
 * folder and file name. It quietly stops when no path is set, and logs and stops when the folder
 * or file name is empty or the file is missing. Otherwise it starts the script hidden, waits for
 * it to exit and logs the outcome. Every path, including failures, ends by marking the work
 * complete.
 */
using System;
using System.Diagnostics;
using System.IO;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Repository.Core.BackgroundWork;

namespace Repository.Core.Extensions
{
    public class ExtensionBundleScriptExecutor : BackgroundWorkBase
    {
        private static IQSLog _systemLog;
        private readonly IFileSystem _fileSystem;
        private readonly INodeConfig _nodeConfig;
        private readonly ISystemFolderInformation _systemFolderInformation;

        public ExtensionBundleScriptExecutor(IQSLogManager logManager, IFileSystem fileSystem, INodeConfig nodeConfig, ISystemFolderInformation systemFolderInformation)
            : base("Extension Bundle Script Executor")
        {
            _systemLog = logManager.GetLogger(Facility.System, GetType());
            _fileSystem = fileSystem;
            _nodeConfig = nodeConfig;
            _systemFolderInformation = systemFolderInformation;
        }

        protected internal override void PerformExecution()
        {
            try
            {
                var scriptLocation = _nodeConfig.InstallerConfiguration.ExtensionBundles.Script;

                if (String.IsNullOrEmpty(scriptLocation))
                {
                    return;
                }

                // A bare file name such as "bundle.cmd" yields an empty folder, so it is rejected
                // here. "C:\scripts\bundle.cmd" gives the folder "C:\scripts" and the file
                // "bundle.cmd".
                var executableFolder = Path.GetDirectoryName(scriptLocation);

                if (String.IsNullOrEmpty(executableFolder))
                {
                    _systemLog.Info("No path provided for the extension bundle script");
                    return;
                }

                // A path ending in a directory separator has an empty file name and is rejected
                // below.
                var executable = Path.GetFileName(scriptLocation);

                if (String.IsNullOrEmpty(executable))
                {
                    _systemLog.Info("No filename provided for the extension bundle script");
                    return;
                }

                if (!_fileSystem.FileExists(scriptLocation))
                {
                    _systemLog.InfoFormat("Extension bundle script was not found at the following location: {0}", scriptLocation);
                    return;
                }

                int exitCode;

                // With UseShellExecute set to true, the working directory is also where the shell
                // looks for the file name. That is why the path was split rather than passed
                // whole.
                using (var proc = new Process())
                {
                    proc.StartInfo.WorkingDirectory = executableFolder;
                    proc.StartInfo.FileName = executable;
                    proc.StartInfo.CreateNoWindow = true;
                    proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    proc.StartInfo.UseShellExecute = true;
                    proc.Start();
                    // This blocks the background worker until the script ends, with no timeout.
                    proc.WaitForExit();
                    exitCode = proc.ExitCode;
                }

                // A nonzero exit code is logged at Info level, pointing to the log folder rather
                // than to the script's output.
                if (exitCode == 0)
                {
                    _systemLog.Info("Extension bundle script has been executed successfully");
                }
                else
                {
                    _systemLog.InfoFormat(
                        "Something went wrong when executing extension bundle script (exit code: {0}), more information can be found in the log file which is located here: {1}",
                        exitCode, _systemFolderInformation.GetLogFolder());
                }

                return;
            }
            catch (Exception ex)
            {
                // Failures such as the process not starting are logged as a warning and not
                // rethrown.
                _systemLog.Warn("Failed to execute extension bundle script", ex);
            }
            finally
            {
                IsComplete = true;
            }
        }
    }
}
