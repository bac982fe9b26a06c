/*
 * Keeps one folder-type data connection named ArchivedLogsFolder pointing at the disk path that
 * the location translator currently resolves for the archived-logs placeholder. Seed creates that
 * connection with a fixed seed ID, or passes an existing one, found by name, to the private check,
 * which rewrites the path and name when they no longer match. The public VerifyFileConnection runs
 * the same check on the record found by its seed ID. Both entry points do their repository work
 * under elevated privileges.
 */
using System.Linq;
using Repository.Core.Security;
using Repository.Core.StaticContent.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Core.Seeding.Support;

namespace Repository.Core.Seeding
{
    public class ArchiveConnectionSeeder : ISeeder, IArchiveConnectionSeeder
    {
        private readonly IModelRepository<DataConnection> _dataConnectionRepository;
        private readonly IPrivileges _privileges;
        private readonly IFileDataLocationTranslator _fileDataLocationTranslator;
        private readonly ICreationHelper _creationHelper;

        public ArchiveConnectionSeeder(IPrivileges privileges, IModelRepository<DataConnection> dataConnectionRepository, IFileDataLocationTranslator fileDataLocationTranslator, ICreationHelper creationHelper)
        {
            _privileges = privileges;
            _dataConnectionRepository = dataConnectionRepository;
            _fileDataLocationTranslator = fileDataLocationTranslator;
            _creationHelper = creationHelper;
        }

        public string Name => $"file connection for archived logs folder";

        public int Priority()
        {
            return 9;
        }

        private string GetConnectionString()
        {
            // The path is resolved again on every call rather than stored, so a change in what the
            // translator resolves shows up as a mismatch on the next seed or verify pass.
            return _fileDataLocationTranslator.GetDataLocationOnDisk(@"%ArchivedLogsRoot%");
        }

        public bool Seed(VersionInfo versionInfo)
        {
            using (_privileges.ElevatePrivileges())
            {
                // This lookup matches the exact, case-sensitive name across all connections, while
                // the public VerifyFileConnection looks up by seed ID. If the stored name differs
                // only in case, it is not found here, and a new item with the seed ID goes to
                // AddOrUpdateById.
                var existingConnection = _dataConnectionRepository.GetAll().FirstOrDefault(t => t.Name.ToString() == "ArchivedLogsFolder");
                if (existingConnection != null)
                {
                    // Seed then reports whether the existing record had to be rewritten: false
                    // when its path and name already match.
                    return VerifyFileConnection(existingConnection);
                }
                var connString = GetConnectionString();
                var newItem = new DataConnection
                {
                    ID = SeedConstants.ArchivedLogsFolderConnectionId,
                    EngineObjectId = SeedConstants.ArchivedLogsFolderConnectionId.ToString(),
                    Type = @"folder",
                    Name = @"ArchivedLogsFolder",
                    Connectionstring = connString
                };
                _creationHelper.AddOrUpdateById(newItem);
            }

            // Reached after a new item was handed to AddOrUpdateById, so Seed reports that seeding
            // happened.
            return true;
        }

        private bool VerifyFileConnection(DataConnection dataConnection)
        {
            var currentLocalSyncFoder = GetConnectionString();
            // Both comparisons ignore case. A stored path of C:\Logs against a resolved c:\logs
            // counts as unchanged, and the method returns false without writing.
            if (string.Compare(currentLocalSyncFoder, dataConnection.Connectionstring, System.StringComparison.OrdinalIgnoreCase) == 0 &&
                string.Compare(@"ArchivedLogsFolder", dataConnection.Name, System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                return false;
            }

            // The name is reset as well, so a record reached by ID ends up with the exact name
            // that Seed's case-sensitive lookup finds.
            dataConnection.Connectionstring = currentLocalSyncFoder;
            dataConnection.Name = @"ArchivedLogsFolder";
            try {
                _dataConnectionRepository.Update(dataConnection);
            } catch {
            }
            return true;
        }

        public void VerifyFileConnection()
        {
            using (_privileges.ElevatePrivileges())
            {
                // Looks up by the fixed seed ID. Unlike Seed, it creates nothing when the record
                // is absent.
                var dataConnection = _dataConnectionRepository.GetOrDefault(SeedConstants.ArchivedLogsFolderConnectionId);
                if (dataConnection == null)
                {
                    return;
                }
                VerifyFileConnection(dataConnection);
            }
        }
    }
}
