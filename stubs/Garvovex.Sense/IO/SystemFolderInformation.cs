// Stand-in for the maker's Garvovex.Sense.IO.ISystemFolderInformation: where the service keeps its folders. The
// root comes from the GarvovexSystemRoot app setting (a folder under the temporary path when unset); the other
// folders lie under it.
using System.Configuration;
using System.IO;

namespace Garvovex.Sense.IO
{
    public interface ISystemFolderInformation
    {
        string GetSystemRootFolder();
        string GetRepositoryFolder();
        string GetLogFolder();
        string GetArchivedLogsFolder();
        string GetTransactionLogFolder();
        string GetTemporaryFolder();
        string GetBinaryRootFolder();
        string GetAppImportFilesFolder();
        /// <summary>The folder given (a node's configured path) or, when none is given, the default one.</summary>
        string GetTemporaryFolder(string configuredFolder);
        string GetBinaryRootFolder(string configuredFolder);
        /// <summary>The import files folder of one app.</summary>
        string GetAppImportFilesFolder(System.Guid appId);
        string GetDefaultAppFolder();
        string GetDefaultLibraryDefaultContentFolder();
        string GetCustomConnectors32Folder();
        string GetCustomConnectors64Folder();
        string GetCustomResourceProviderFolder();
        string GetPrintingServiceFolder();
        string GetProxyFolder();
        string GetSchedulerFolder();
    }

    public class SystemFolderInformation : ISystemFolderInformation
    {
        public const string SystemRootSetting = "GarvovexSystemRoot";

        public string GetSystemRootFolder() =>
            ConfigurationManager.AppSettings[SystemRootSetting] ?? Path.Combine(Path.GetTempPath(), "Garvovex", "Sense");

        public string GetRepositoryFolder() => Under("Repository");
        public string GetLogFolder() => Under("Log");
        public string GetArchivedLogsFolder() => Under("ArchivedLogs");
        public string GetTransactionLogFolder() => Under(Path.Combine("Repository", "TransactionLogs"));
        public string GetTemporaryFolder() => Under("Temp");
        public string GetBinaryRootFolder() => Under("Apps");
        public string GetAppImportFilesFolder() => Under(Path.Combine("Apps", "Import"));
        public string GetTemporaryFolder(string configuredFolder) => string.IsNullOrEmpty(configuredFolder) ? GetTemporaryFolder() : configuredFolder;
        public string GetBinaryRootFolder(string configuredFolder) => string.IsNullOrEmpty(configuredFolder) ? GetBinaryRootFolder() : configuredFolder;
        public string GetAppImportFilesFolder(System.Guid appId) => Path.Combine(GetAppImportFilesFolder(), appId.ToString());
        public string GetDefaultAppFolder() => Under(Path.Combine("Repository", "DefaultApps"));
        public string GetDefaultLibraryDefaultContentFolder() => Under(Path.Combine("Repository", "Content", "Default"));
        public string GetCustomConnectors32Folder() => Under(Path.Combine("CustomData", "32"));
        public string GetCustomConnectors64Folder() => Under(Path.Combine("CustomData", "64"));
        public string GetCustomResourceProviderFolder() => Under("CustomResourceProviders");
        public string GetPrintingServiceFolder() => Under("Printing");
        public string GetProxyFolder() => Under("Proxy");
        public string GetSchedulerFolder() => Under("Scheduler");

        private string Under(string folder) => Path.Combine(GetSystemRootFolder(), folder);
    }
}
