using Repository.Core.Util;
using System.IO;

namespace Repository.Core.StaticContent.Common
{
	internal class FileDataLocationTranslator : IFileDataLocationTranslator
	{
		private readonly IWebRootPathProvider _rootPathProvider;
		private readonly IRepositoryFolderInformation _repositoryFolderInformation;

		public FileDataLocationTranslator(IWebRootPathProvider rootPathProvider, INodeConfig nodeConfig, IRepositoryFolderInformation repositoryFolderInformation)
		{
			_rootPathProvider = rootPathProvider;
			_repositoryFolderInformation = repositoryFolderInformation;
			// Done in the constructor so the provider's WebRootPath is set before the first
			// translation reads it.
			_rootPathProvider.SetStartupWebRootPath(nodeConfig.CommandLine.WebRootPath);
		}

		public string GetDataLocationOnDisk(string dataLocation)
		{
			// The prefix tests are ordinal and case-sensitive, so "%webroot%" is not recognised; a
			// null dataLocation throws at this first StartsWith.
			if (dataLocation.StartsWith("file://", System.StringComparison.Ordinal))
			{
				return dataLocation.Replace("file://", "");
			}
			else if (dataLocation.StartsWith("%WebRoot%", System.StringComparison.Ordinal))
			{
				//Remove first backslash in "dataLocation"
				dataLocation = dataLocation.Replace("%WebRoot%", "")
										   .TrimStart('\\', Path.DirectorySeparatorChar);

				// The TrimStart above removes all leading backslashes and platform separators
				// because Path.Combine returns its second argument alone when that argument is
				// rooted, which would drop the root folder; e.g. "%WebRoot%\content\x.png" yields
				// WebRootPath joined with "content\x.png".
				return Path.Combine(_rootPathProvider.WebRootPath, dataLocation);
			}
			else if (dataLocation.StartsWith("%ArchivedLogsRoot%", System.StringComparison.Ordinal))
			{
				//Remove first backslash in "dataLocation"
				dataLocation = dataLocation.Replace("%ArchivedLogsRoot%", "")
										   .TrimStart('\\', Path.DirectorySeparatorChar);

				return Path.Combine(_repositoryFolderInformation.ArchivedLogsRootFolder, dataLocation);
			}
			else if (dataLocation.StartsWith("%StaticContentRoot%", System.StringComparison.Ordinal))
			{
				//Remove first backslash in "dataLocation"
				dataLocation = dataLocation.Replace("%StaticContentRoot%", "")
										   .TrimStart('\\', Path.DirectorySeparatorChar);

				return Path.Combine(_repositoryFolderInformation.StaticContentRootFolder, dataLocation);
			}
			else if (dataLocation.StartsWith("%RepositoryRoot%", System.StringComparison.Ordinal))
			{
				//Remove first backslash in "dataLocation"
				dataLocation = dataLocation.Replace("%RepositoryRoot%", "")
										   .TrimStart('\\', Path.DirectorySeparatorChar);

				return Path.Combine(_repositoryFolderInformation.RepositoryFolder, dataLocation);
			}
			else if (dataLocation.StartsWith(DataLocationTokens.CUSTOM_CONNECTORS_64_ROOT, System.StringComparison.Ordinal))
			{
				//Remove first backslash in "dataLocation"
				dataLocation = dataLocation.Replace(DataLocationTokens.CUSTOM_CONNECTORS_64_ROOT, "")
										   .TrimStart('\\', Path.DirectorySeparatorChar);

				return Path.Combine(_repositoryFolderInformation.Connector64RootFolder, dataLocation);
			}
			else if (dataLocation.StartsWith(DataLocationTokens.CUSTOM_CONNECTORS_32_ROOT, System.StringComparison.Ordinal))
			{
				//Remove first backslash in "dataLocation"
				dataLocation = dataLocation.Replace(DataLocationTokens.CUSTOM_CONNECTORS_32_ROOT, "")
										   .TrimStart('\\', Path.DirectorySeparatorChar);

				return Path.Combine(_repositoryFolderInformation.Connector32RootFolder, dataLocation);
			}
			else
			{
				// Unrecognised locations, including plain absolute or relative paths, pass through
				// untouched.
				return dataLocation;
			}
		}

		public string GetScriptLogLocationOnDisk(string relativeLocation)
		{
			// No token is expected here; the relative location is joined directly to the
			// archived-logs root, and a rooted relativeLocation makes Path.Combine return it on
			// its own.
			return Path.Combine(_repositoryFolderInformation.ArchivedLogsRootFolder, relativeLocation);
		}
	}
}
