/*
 * Builds the two path forms used for static content: logical paths with "/" such as
 * "/content/lib/img/a.png", and data-location paths under the literal %StaticContentRoot% token
 * for content libraries, app content, shared content and extensions. Temp content instead goes
 * under the repository folder on disk. GetExternalPath percent-encodes a path while keeping its
 * slashes.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using Repository.Core.Util;

namespace Repository.Core.StaticContent
{
    public class StaticContentFolderUtil : IStaticContentFolderUtil
    {
        private readonly IRepositoryFolderInformation _repositoryFolderInformation;

        public StaticContentFolderUtil(IRepositoryFolderInformation repositoryFolderInformation)
        {
            _repositoryFolderInformation = repositoryFolderInformation;
        }

        public string GetContentLibraryLogicalPath(string libraryName, string filePath)
        {
            return GetPathForReferenceLibrary("content", libraryName, filePath);
        }

        public string GetContentLibraryDataLocationFolder(string contentLibraryName)
        {
            // The %StaticContentRoot% token is kept literally in the returned path.
            return Path.Combine("%StaticContentRoot%", "Content", contentLibraryName);
        }

        /// <summary>
        /// Logical paths use "/" and disk paths the system's separator ("\" on Windows); the leading
        /// separator is trimmed so that Path.Combine does not treat filePath as rooted and drop the folder.
        /// </summary>
        public string GetContentLibraryDataLocationFilePath(string libraryName, string filePath)
        {
            // On Windows "/img/a.png" becomes "img\a.png", giving
            // "%StaticContentRoot%\Content\lib\img\a.png"; elsewhere both slash kinds end up as
            // "/" before the trim.
            filePath = filePath.Replace('/', '\\').Replace('\\', Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar);
            return Path.Combine(GetContentLibraryDataLocationFolder(libraryName), filePath);
        }

        public string GetAppContentLogicalPath(Guid appId, string filePath)
        {
            return GetPathForReferenceLibrary("appcontent", appId.ToString(), filePath);
        }

        public string GetAppContentDataLocationFolder(Guid appId)
        {
            return Path.Combine("%StaticContentRoot%", "AppContent", appId.ToString());
        }

        public string GetAppContentDataLocationFilePath(Guid appId, string filePath)
        {
            // Uses the same normalization as the content library file path.
            filePath = filePath.Replace('/', '\\').Replace('\\', Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar);
            return Path.Combine(GetAppContentDataLocationFolder(appId), filePath);
        }

        public string GetSharedContentLogicalPath(Guid sharedContentId, string filePath)
        {
            return GetPathForReferenceLibrary("sharedcontent", sharedContentId.ToString(), filePath);
        }

        public string GetSharedContentDataLocationFolder(Guid sharedContentId)
        {
            return Path.Combine("%StaticContentRoot%", "SharedContent", sharedContentId.ToString());
        }

        public string GetSharedContentDataLocationFilePath(Guid sharedContentId, string filePath)
        {
            filePath = filePath.Replace('/', '\\').Replace('\\', Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar);
            return Path.Combine(GetSharedContentDataLocationFolder(sharedContentId), filePath);
        }

        public string GetExtensionLogicalPath(string extensionName, string filePath)
        {
            return GetPathForReferenceLibrary("extensions", extensionName, filePath);
        }

        public string GetExtensionDataLocationFolder(string extensionName)
        {
            return Path.Combine("%StaticContentRoot%", "Extensions", extensionName);
        }

        public string GetExtensionDataLocationFilePath(string extensionName, string filePath)
        {
            filePath = filePath.Replace('/', '\\').Replace('\\', Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar);
            return Path.Combine(GetExtensionDataLocationFolder(extensionName), filePath);
        }

        public string GetTempContentLogicalPath(Guid id, string fileName)
        {
            return GetPathForReferenceLibrary("tempcontent", id.ToString(), fileName);
        }

        public string GetTempContentDataLocationFilePath(Guid id, string fileName)
        {
            // fileName is combined as given, with no separator normalization, under the local temp
            // folder for this id.
            return Path.Combine(GetLocalTempContentFolder(id), fileName);
        }

        public string GetLocalTempContentFolder(Guid id)
        {
            return Path.Combine(GetLocalRootTempContentFolder(), id.ToString());
        }

        public string GetLocalRootTempContentFolder()
        {
            return GetRepositorySubFolder("TempContent");
        }

        private string GetRepositorySubFolder(string subFolder)
        {
            return Path.Combine(_repositoryFolderInformation.RepositoryFolder, subFolder);
        }

        private string GetPathForReferenceLibrary(string rootPathName, string libraryName, string filePath)
        {
            // Input may use either slash; with "\img\a.png" this step gives "img/a.png".
            filePath = filePath.Replace('\\', '/').TrimStart('/');
            // Path.Combine may insert either separator, so all of them are changed to "/" and a
            // leading "/" is added: ("content", "lib", "img/a.png") gives
            // "/content/lib/img/a.png".
            return $"/{Path.Combine(rootPathName, libraryName, filePath.Replace('/', '\\')).Replace('\\', '/')}";
        }

        public string GetExternalPath(string path)
        {
            // UrlEncode turns "/" into "%2f" and a space into "+". Those are turned back into "/"
            // and "%20": "/lib/my a.png" becomes "/lib/my%20a.png". A literal "+" is encoded by
            // UrlEncode as "%2b", so the second replace leaves it alone.
            var p1 = HttpUtility.UrlEncode(path);
            var p2 = Regex.Replace(p1, "%2f", "/", RegexOptions.IgnoreCase);
            return Regex.Replace(p2, "[+]", "%20", RegexOptions.IgnoreCase);
        }
    }
}
