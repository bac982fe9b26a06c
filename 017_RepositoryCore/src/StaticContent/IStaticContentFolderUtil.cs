/*
 * Declares path building for each kind of static content: content libraries and extensions keyed
 * by name, app and shared content keyed by Guid. Each kind has three forms: a logical path to a
 * file, its data location folder, and the data location path of a file within that folder. Temp
 * content instead has a logical path and a data location file path per id and file name, local
 * temp folders per id and at the root, and GetExternalPath converts a given path.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using Repository.Core.Util;

namespace Repository.Core.StaticContent
{
    public interface IStaticContentFolderUtil
    {
        string GetContentLibraryLogicalPath(string libraryName, string filePath);
        string GetContentLibraryDataLocationFolder(string contentLibraryName);
        string GetContentLibraryDataLocationFilePath(string libraryName, string filePath);
        string GetAppContentLogicalPath(Guid appId, string filePath);
        string GetAppContentDataLocationFolder(Guid appId);
        string GetAppContentDataLocationFilePath(Guid appId, string filePath);
        string GetSharedContentLogicalPath(Guid sharedContentId, string filePath);
        string GetSharedContentDataLocationFolder(Guid sharedContentId);
        string GetSharedContentDataLocationFilePath(Guid sharedContentId, string filePath);
        string GetExtensionLogicalPath(string extensionName, string filePath);
        string GetExtensionDataLocationFolder(string extensionName);
        string GetExtensionDataLocationFilePath(string extensionName, string filePath);
        string GetTempContentLogicalPath(Guid id, string fileName);
        string GetTempContentDataLocationFilePath(Guid id, string fileName);
        string GetLocalTempContentFolder(Guid id);
        string GetLocalRootTempContentFolder();
        string GetExternalPath(string path);
    }
}
