/*
 * Removes leftovers from the local temp content root: subdirectories that match no TempContent
 * record, and every file the file system lists under the root. Purge checks that the root exists
 * and builds both lists before deleting anything. It deletes directories recursively, then files,
 * and logs a count. Any exception is logged as a warning and not rethrown, so one failed delete
 * ends the pass without reaching the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.StaticContent
{
    internal class TempContentFolderPurger : ITempContentFolderPurger
    {
        /// <summary>
        /// Captured once through reflection and used only to name the logger.
        /// </summary>
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
        private readonly IFileSystem _fileSystem;
        private readonly IModelRepository<TempContent> _tempContentRepository;
        private readonly IStaticContentFolderUtil _staticContentFolderUtil;
        private readonly IQSLog _log;

        public TempContentFolderPurger(
            IFileSystem fileSystem,
            IModelRepository<TempContent> tempContentRepository,
            IStaticContentFolderUtil staticContentFolderUtil,
            IQSLogManager logManager)
        {
            _fileSystem = fileSystem;
            _tempContentRepository = tempContentRepository;
            _staticContentFolderUtil = staticContentFolderUtil;
            _log = logManager.GetLogger(Facility.Repository, _declaringType);
        }

        public IEnumerable<string> DiffList(IEnumerable<string> listToCheck, IEnumerable<string> mainList)
        {
            // Set difference with case-insensitive matching under the current culture. For
            // example, checking [A, b] against [a] yields [b]. Except also yields each remaining
            // path once.
            return listToCheck.Except(mainList, StringComparer.CurrentCultureIgnoreCase);
        }

        public List<string> GetDirectoryPathsToDelete()
        {
            // In-use paths are derived from each record's ID. They match only if
            // GetLocalTempContentFolder produces strings in the same form that
            // EnumerateDirectories returns.
            var tempContentPathsInUse = _tempContentRepository.GetAll()
                .Select(t => _staticContentFolderUtil.GetLocalTempContentFolder(t.ID))
                .ToList();

            var allTempContentPaths =  _fileSystem
                .EnumerateDirectories( _staticContentFolderUtil.GetLocalRootTempContentFolder())
                .ToList();

            return DiffList(allTempContentPaths, tempContentPathsInUse).ToList();
        }

        public List<string> GetFilesToDelete()
        {
            // Files are not matched against any record; every listed file is returned for
            // deletion.
            return   _fileSystem.EnumerateFiles( _staticContentFolderUtil.GetLocalRootTempContentFolder()).ToList();
        }

        public void Purge()
        {
            try
            {
                // A missing root means there is nothing to purge and nothing is logged.
                if (!_fileSystem.DirectoryExists(_staticContentFolderUtil.GetLocalRootTempContentFolder()))
                    return;

                var directoryPathsToDelete = GetDirectoryPathsToDelete();
                var filePathsToDelete = GetFilesToDelete();

                foreach (var path in directoryPathsToDelete)
                {
                    // Recursive delete removes each unmatched folder together with its contents.
                    _fileSystem.DirectoryDelete(path, true);
                }

                foreach (var path in filePathsToDelete)
                {
                    _fileSystem.FileDelete(path);
                }

                // No log line is written when both lists are empty.
                if(directoryPathsToDelete.Any() || filePathsToDelete.Any())
                    _log.Info(directoryPathsToDelete.Count() + " directories and " + filePathsToDelete.Count() + " files was deleted from the tempcontent folder");
            }
            catch (Exception ex)
            {
                _log.Warn("There was an error trying to delete files in the tempcontent folder",ex);
            }
        }
    }
}
