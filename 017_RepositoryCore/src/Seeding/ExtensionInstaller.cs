/*
 * Installs extensions from template folders under the repository folder's
 * DefaultExtensionTemplates directory. Each subfolder name is treated as an extension name. If no
 * stored extension has that name, compared without case, the folder is handed to the extension
 * resource support to create one. The folder is queued for deletion only when the extension can
 * then be found. Queued folders are removed after the loop, and finally an attempt is made to
 * remove the base folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Repository.Core.Security;
using Repository.Core.Resource.Support;
using Repository.Core.Util;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Seeding
{
    internal class ExtensionInstaller : IExtensionInstaller
    {
        private readonly IModelRepository<Extension> _repository;
        private readonly IPrivileges _privileges;
        private readonly IExtensionResourceSupport _extensionResourceSupport;
        private readonly IRepositoryFolderInformation _repositoryFolderInformation;

        public ExtensionInstaller(IModelRepository<Extension> repository, IPrivileges privileges, IExtensionResourceSupport extensionResourceSupport, IRepositoryFolderInformation repositoryFolderInformation)
        {
            _repository = repository;
            _privileges = privileges;
            _extensionResourceSupport = extensionResourceSupport;
            _repositoryFolderInformation = repositoryFolderInformation;
        }

        public void InstallDefaultExtensionTemplates()
        {
            var extensionTemplateBaseFolder = Path.Combine(_repositoryFolderInformation.RepositoryFolder, "DefaultExtensionTemplates");
            if (!Directory.Exists(extensionTemplateBaseFolder))
            {
                return;
            }

            var extensionTemplatesFolders = Directory.GetDirectories(extensionTemplateBaseFolder);
            var foldersToDelete = new List<string>();
            foreach (var folder in extensionTemplatesFolders)
            {
                var references = new List<Extension>();
                var folderName = Path.GetFileName(folder);

                using (_privileges.ElevatePrivileges())
                {
                    // The lookup runs under elevated privileges, and the folder of an already
                    // installed extension is left untouched and never queued for deletion.
                    var extensionNotAlreadyInstalled = !_repository.GetAll(sce => sce.Name.ToLower() == folderName.ToLower()).Any();

                    if (extensionNotAlreadyInstalled)
                    {
                        _extensionResourceSupport.CreateExtension(folderName, false, references, folder);

                        // Querying again confirms that creation actually stored the extension, so
                        // a folder whose install did not produce one stays on disk.
                        var defaultExtensionInstalled = _repository.GetAll(sce => sce.Name.ToLower() == folderName.ToLower()).Any();
                        if (defaultExtensionInstalled)
                        {
                            foldersToDelete.Add(folder);
                        }
                    }
                }
            }

            foreach (var folder in foldersToDelete)
            {
                Directory.Delete(folder, true);
            }
            // This non-recursive delete fails while any template folder remains, for example one
            // skipped as already installed, and that failure is ignored.
            try
            {
                // Attempt to delete the extension template seed folder - not guaranteed to succeed 
                Directory.Delete(extensionTemplateBaseFolder);
            }
            catch (Exception) { }
        }
    }
}
