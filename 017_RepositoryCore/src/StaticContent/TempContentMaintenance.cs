/*
 * Background work that cleans the local temp content root. It deletes every top-level folder that
 * does not belong to a TempContent entity still in the repository, and every top-level file. The
 * repository is reached through WorkDisabled on the security work scope. Any exception while
 * listing or deleting is logged as a warning and ends that pass early. The work then marks itself
 * complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Repository.Core.BackgroundWork;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Format = Garvovex.Sense.ExtendedFramework.Extensions.Format;
using SearchOption = System.IO.SearchOption;

namespace Repository.Core.StaticContent
{
    [UsedImplicitly]
    public class TempContentMaintenance : BackgroundWorkBase
    {
        public TempContentMaintenance(ISecurityWorkScope workScope, IFileSystem fileSystem,
                                      IStaticContentFolderUtil staticContentFolderUtil, IQSLogManager logManager)
            : base("Temp Content Maintenance", "Removal of files and sub-folders in TempContent folder.")
        {
            _workScope = workScope;
            _fileSystem = fileSystem;
            _staticContentFolderUtil = staticContentFolderUtil;
            _log = logManager.GetLogger(Facility.Unknown, GetType());
        }

        protected internal override void PerformExecution()
        {
            _workScope.WorkDisabled<IModelRepository<TempContent>>(tempContentRepository =>
            {
                try
                {
                    // If the root folder is missing there is nothing to clean, and the enumeration
                    // below is never attempted.
                    if (!_fileSystem.DirectoryExists(_staticContentFolderUtil.GetLocalRootTempContentFolder()))
                    {
                        return;
                    }

                    // Both lists are fully built before any deletion starts.
                    var directoryPathsToDelete = GetDirectoryPathsToDelete(tempContentRepository);
                    var filesToDelete = GetFilesToDelete();

                    foreach (var directory in directoryPathsToDelete)
                    {
                        // The catch sits outside the loops, so the first failed deletion stops all
                        // the remaining ones until the next run.
                        _fileSystem.DirectoryDelete(directory, recursive: true);
                    }

                    foreach (var file in filesToDelete)
                    {
                        _fileSystem.FileDelete(file);
                    }

                    // A summary is logged only when something was found to delete.
                    if (directoryPathsToDelete.Any() || filesToDelete.Any())
                    {
                        _log.Info(Format.AsInvariant(
                            $"{directoryPathsToDelete.Count()} directories and {filesToDelete.Count()} files was deleted from the tempcontent folder"));
                    }
                }
                catch (Exception ex)
                {
                    _log.Warn("There was an error trying to delete files in the tempcontent folder", ex);
                }
            });

            IsComplete = true;
        }

        private List<string> GetDirectoryPathsToDelete(IModelRepository<TempContent> tempContentRepository)
        {
            // These are the folder paths expected for each TempContent entity currently in the
            // repository.
            var list = tempContentRepository.GetAll().Select(t => _staticContentFolderUtil.GetLocalTempContentFolder(t.ID)).ToList();
            var fileList = _fileSystem.EnumerateDirectories(_staticContentFolderUtil.GetLocalRootTempContentFolder(), "*", SearchOption.TopDirectoryOnly).ToList();
            // The result keeps folders on disk that match no expected path. For example, if the
            // disk holds A and B and the repository expects a, only B is deleted. The match works
            // on whole path strings and ignores case under the current culture.
            return DiffList(fileList, list).ToList();
        }

        private List<string> GetFilesToDelete()
        {
            // Only files directly in the root are listed; files inside kept folders are left
            // alone.
            return _fileSystem.EnumerateFiles(_staticContentFolderUtil.GetLocalRootTempContentFolder(), "*", SearchOption.TopDirectoryOnly).ToList();
        }

        private IEnumerable<string> DiffList(IEnumerable<string> listToCheck, IEnumerable<string> mainList)
        {
            var comparer = StringComparer.CurrentCultureIgnoreCase;
            return listToCheck.Except(mainList, comparer).ToList();
        }

        
        private readonly ISecurityWorkScope _workScope;
        private readonly IFileSystem _fileSystem;
        private readonly IStaticContentFolderUtil _staticContentFolderUtil;
        private readonly IQSLog _log;
    }
}
