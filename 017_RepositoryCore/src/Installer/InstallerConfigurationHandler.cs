using Newtonsoft.Json;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using System;
using System.IO;

namespace Repository.Core.Installer
{
    /// <summary>
    /// Handles configuration (residing in qrs-configuration.json) that is set during installation of Garvovex Sense.
    /// This implementation should (in theory) not cause any errors at all, since a failed read/write to the config file
    /// should just be ignored. The reason is probably that in most cases a QRS won't have this file.
    /// </summary>
    public class InstallerConfigurationHandler : IInstallerConfigurationHandler
    {
        /// <summary>
        /// The file is looked for under the system root folder, in the Installation subfolder.
        /// </summary>
        private const string INSTALLATION_FOLDER_NAME = "Installation";
        private const string QRS_CONFIGURATION_FILE_NAME = "qrs-configuration.json";

        /// <summary>
        /// This is static but assigned in the constructor, so the most recently built handler
        /// decides which logger all instances use.
        /// </summary>
        private static IQSLog _systemLog;
        private readonly IFileSystem _fileSystem;
        private readonly ISystemFolderInformation _systemFolderInformation;

        public InstallerConfigurationHandler(IQSLogManager logManager, ISystemFolderInformation systemFolderInformation, IFileSystem fileSystem)
        {
            _systemLog = logManager.GetLogger(Facility.Repository, GetType());
            _systemFolderInformation = systemFolderInformation;
            _fileSystem = fileSystem;
        }

        private string ConfigurationFilePath =>
            Path.Combine(_systemFolderInformation.GetSystemRootFolder(), INSTALLATION_FOLDER_NAME, QRS_CONFIGURATION_FILE_NAME);

        /// <summary>
        /// Never throws. A missing file, an unreadable file or invalid JSON all give an empty
        /// configuration whose sections are null.
        /// </summary>
        public InstallerConfiguration Read()
        {
            try
            {
                if (_fileSystem.FileExists(ConfigurationFilePath))
                {
                    // Existence is checked through IFileSystem but the file is read through File
                    // directly.
                    var fileContent = File.ReadAllText(ConfigurationFilePath);
                    // An empty or whitespace-only file deserializes to null and is returned as it
                    // is, so callers can still get null here.
                    var installerConfiguration = JsonConvert.DeserializeObject<InstallerConfiguration>(fileContent);
                    _systemLog.Info("Installer configuration successfully read");
                    return installerConfiguration;
                }
            }
            catch (Exception e)
            {
                _systemLog.Warn(Format.AsInvariant($"Not able to read {ConfigurationFilePath}"), e);
            }

            return new InstallerConfiguration();
        }

        /// <summary>
        /// Never throws: a serialization or IO failure is only logged as a warning and the file
        /// keeps its previous state.
        /// </summary>
        public void Write(InstallerConfiguration configuration)
        {
            try
            {
                var fileContent = JsonConvert.SerializeObject(configuration);
                // Replaces the whole file; WriteAllText does not create the Installation folder if
                // it is missing.
                File.WriteAllText(ConfigurationFilePath, fileContent);
                _systemLog.Info(Format.AsInvariant($"Configuration written to {ConfigurationFilePath}"));
            }
            catch (Exception e)
            {
                _systemLog.Warn(Format.AsInvariant($"Not able to save {ConfigurationFilePath}"), e);
            }
        }
    }
}
