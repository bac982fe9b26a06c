/*
 * Keeps a single folder-type data connection, stored under a fixed ID, pointing at the on-disk
 * location of app content data files. Seed ignores the version information: if the connection
 * exists it is checked and corrected, otherwise it is created with the name AttachedFiles and a
 * path template. The template comes from the app content data folder for the empty GUID, with that
 * GUID's text replaced by an <APP_ID> placeholder. The public VerifyFileConnection repeats the
 * check outside seeding and does nothing when the connection is absent.
 */
using System;
using Garvovex.Sense.Logging;
using Garvovex.Sense.Logging.Configuration;
using Repository.Core.Security;
using Repository.Core.Seeding.Support;
using Repository.Core.StaticContent;
using Repository.Core.StaticContent.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Seeding
{
    public class FileConnectionSeeder : ISeeder, IFileConnectionSeeder
    {
        private readonly IModelRepository<DataConnection> _dataConnectionRepository;
        private readonly IPrivileges _privileges;
        private readonly IFileDataLocationTranslator _fileDataLocationTranslator;
        private readonly IStaticContentFolderUtil _staticContentFolderUtil;
        private readonly ICreationHelper _creationHelper;

        public FileConnectionSeeder(IPrivileges privileges, IModelRepository<DataConnection> dataConnectionRepository, IFileDataLocationTranslator fileDataLocationTranslator, IStaticContentFolderUtil staticContentFolderUtil, ICreationHelper creationHelper)
        {
            _privileges = privileges;
            _dataConnectionRepository = dataConnectionRepository;
            _fileDataLocationTranslator = fileDataLocationTranslator;
            _staticContentFolderUtil = staticContentFolderUtil;
            _creationHelper = creationHelper;
        }

        public string Name
        {
            get
            {
                return "file connection for file upload";
            }
        }
        public int Priority()
        {
            return 9;
        }

        private string GetConnectionString()
        {
            // For example, a data location ending in 00000000-0000-0000-0000-000000000000 becomes
            // one ending in <APP_ID>, giving one template for every app.
            string path = _fileDataLocationTranslator.GetDataLocationOnDisk(_staticContentFolderUtil.GetAppContentDataLocationFolder(Guid.Empty));
            Guid emptyGuid = Guid.Empty;
            return path.Replace(emptyGuid.ToString(), "<APP_ID>");
        }

        public bool Seed(VersionInfo versionInfo)
        {
            using (_privileges.ElevatePrivileges())
            {
                var existing = _dataConnectionRepository.GetOrDefault(SeedConstants.FileUploadFolderConnectionId);
                // For an existing connection the result is true only when it had to be corrected,
                // so an unchanged connection reports that no seeding was done.
                if (existing != null)
                {
                    return VerifyFileConnection(existing);
                }
                
                string newConString = GetConnectionString();
                var dataConnection = new DataConnection
                {
                    ID = SeedConstants.FileUploadFolderConnectionId,
                    EngineObjectId = SeedConstants.FileUploadFolderConnectionId.ToString(),
                    Type = "folder",
                    Name = "AttachedFiles",
                    Connectionstring = newConString
                };

                // AddOrUpdateById writes the new connection under the fixed ID, and creating it
                // always reports true.
                _creationHelper.AddOrUpdateById(dataConnection);
            }
            return true;
        }

        private bool VerifyFileConnection (DataConnection dataConnection) {
            string newConString = GetConnectionString();
            // Both the path template and the name are compared without regard to case, so a
            // difference in letter case alone triggers no rewrite.
            if (string.Compare(newConString, dataConnection.Connectionstring, StringComparison.OrdinalIgnoreCase) != 0 || string.Compare("AttachedFiles", dataConnection.Name, StringComparison.OrdinalIgnoreCase) != 0)
            {
                dataConnection.Connectionstring = newConString;
                dataConnection.Name = "AttachedFiles";
                // Errors from the update are swallowed and true is still returned, so the result
                // means a difference was found rather than that it was stored.
                try
                {
                    _dataConnectionRepository.Update(dataConnection);
                }
                catch
                {

                }
                return true;
            }
            return false;
        }

        public void VerifyFileConnection()
        {
            using (_privileges.ElevatePrivileges())
            {
                var existing = _dataConnectionRepository.GetOrDefault(SeedConstants.FileUploadFolderConnectionId);
                if (existing == null) { return; }
                // The true or false result of the check is discarded by this caller.
                VerifyFileConnection(existing);
            }
        }
    }
}
