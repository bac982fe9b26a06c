/*
 * Declares read-only folder paths for the repository's services, connectors, logs, content and
 * temporary data. It also declares three methods that return a folder from an argument.
 */
namespace Repository.Core.Util
{
	public interface IRepositoryFolderInformation
	{
		string ServiceClusterAppFolder { get; }
		/// <summary>
		/// The 32-bit and 64-bit connectors each get their own root folder property.
		/// </summary>
		string Connector32RootFolder { get; }
		string Connector64RootFolder { get; }
		string ArchivedLogsRootFolder { get; }
		string StaticContentRootFolder { get; }

		string SystemRootFolder { get; }
		string RepositoryFolder { get; }
		string ProxyFolder { get; }
		string SchedulerFolder { get; }
		string PrintingServiceFolder { get; }
		string LogFolder { get; }


		string TransactionLogFolder { get; }
		string CustomResourceProviderFolder { get; }
		string TemporaryFolder { get; }
		string BinaryRootFolder { get; }
		string AppImportFolder { get; }
		string DefaultAppFolder { get; }
		string DefaultLibraryDefaultContentFolder { get; }

		string GetTemporaryFolder(string defaultFolder);
		/// <summary>
		/// Unlike the properties, this folder depends on the given Guid.
		/// </summary>
		string GetAppImportFilesFolder(System.Guid id);
		string GetBinaryRootFolder(string defaultFolder);
	}
}
