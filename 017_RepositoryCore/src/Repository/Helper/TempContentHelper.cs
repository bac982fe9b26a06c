/*
 * Removes the on-disk folders of temporary content items. For each item the stored data location
 * is translated to a disk path, and the directory holding that file is deleted recursively only
 * when it matches the expected local temp folder for the item's ID. A mismatch is logged as an
 * error and the folder is left in place. A failure on one item is logged as a warning and does not
 * stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;

using Repository.Core.Logging;
using Repository.Core.Security.UserManagement;
using Repository.Core.StaticContent;
using Repository.Core.StaticContent.Common;
using Repository.Domain.Model;

namespace Repository.Core.Repository.Helper
{
    public class TempContentHelper : ITempContentHelper
    {
        /// <summary>
        /// Captured once so the logger is named after this class.
        /// </summary>
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;

        private readonly IFileSystem _fileSystem;
        private readonly IStaticContentUtil _staticContentUtil;
        private readonly IStaticContentFolderUtil _staticContentFolderUtil;
        private readonly IFileDataLocationTranslator _fileDataLocationTranslator;
        private readonly IUserContext _userContext;
        private readonly IQSLog _log;

        public TempContentHelper(IFileSystem fileSystem,
                                 IStaticContentUtil staticContentUtil,
                                 IStaticContentFolderUtil staticContentFolderUtil,
                                 IFileDataLocationTranslator fileDataLocationTranslator,
                                 IUserContext userContext,
                                 IQSLogManager logManager)
        {
            _fileSystem = fileSystem;
            _staticContentUtil = staticContentUtil;
            _staticContentFolderUtil = staticContentFolderUtil;
            _fileDataLocationTranslator = fileDataLocationTranslator;
            _userContext = userContext;
            _log = logManager.GetLogger(Facility.ContentLibrary, _declaringType);
        }

        public void TryDeleteTempContentFiles(TempContent item)
        {
            TryDeleteTempContentFiles(new[] { item });
        }
        
        public void TryDeleteTempContentFiles(IEnumerable<TempContent> items)
        {
            foreach (var item in items)
            {
                try
                {
                    var path = _fileDataLocationTranslator.GetDataLocationOnDisk(item.DataLocation);
                    // The folder removed is the parent of the file, not the file itself, so
                    // everything stored beside the file goes too.
                    var directoryName = _fileSystem.GetFileInfo(path)
                                          .DirectoryName;
                    // A folder that no longer exists counts as done and is skipped without
                    // logging.
                    if (!_fileSystem.DirectoryExists(directoryName))
                        continue;
                    // Deletion happens only when the folder equals the one built from the item's
                    // ID, so a data location that points elsewhere never removes an unrelated
                    // folder.
                    if (_staticContentUtil.IsExpectedFolder(directoryName, _staticContentFolderUtil.GetLocalTempContentFolder(item.ID)))
                    {
                        _fileSystem.DirectoryDelete(directoryName, true, true);
                    }
                    else
                    {
                        _log.Error(new QrsLogData(_userContext), "The directory " + directoryName + " was not the expected to temp content " + item.ID + " the folder will NOT be removed.");
                    }
                }
                catch (Exception e)
                {
                    // Catching here keeps one bad item from aborting the loop. The message names
                    // the expected temp folder, not the one derived from the data location.
                    _log.Warn(new QrsLogData(_userContext), "There was a problem deleting the folder or the folder content of " + _staticContentFolderUtil.GetLocalTempContentFolder(item.ID), e);
                }
            }
        }
    }
}
