/*
 * Lets ASP.NET serve files and directories from one zip archive, falling back to the previous
 * provider in the chain when a path is not found inside it. Each query turns the virtual path into
 * an entry name through Util and checks the archive first. All returned File and Directory objects
 * share the single opened ZipFile. The provider reports no file hash and no cache dependency, and
 * Dispose closes the archive.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Caching;
using System.Web.Hosting;
using Ionic.Zip;

namespace Repository.Communication.VirtualPathProvider.Zip
{
    public class Provider : System.Web.Hosting.VirtualPathProvider, IDisposable
    {
        private readonly ZipFile _zipFile;
        private bool _disposed; // To detect redundant calls

        public Provider(string path)
        {
            _zipFile = new ZipFile(path);
        }

        public override bool FileExists(string virtualPath)
        {
            // The archive is checked first; Previous is asked only when the entry is absent and a
            // previous provider is set.
            return LocalFileExists(virtualPath) || ((Previous != null) && Previous.FileExists(virtualPath));
        }

        private bool LocalFileExists(string virtualPath)
        {
            string filePath = Util.VirtualPathToZipPath(virtualPath, true);
            // The entry name must match ignoring case, and the first match must not be a directory
            // entry.
            var zipEntries = _zipFile.Entries.Where(t => t.FileName.ToLower(System.Globalization.CultureInfo.InvariantCulture) == filePath.ToLower(System.Globalization.CultureInfo.InvariantCulture)).ToList();
            return zipEntries.Count != 0 && !zipEntries[0].IsDirectory;
        }

        public override bool DirectoryExists(string virtualDir)
        {
            return LocalDirectoryExists(virtualDir) || ((Previous != null) && Previous.DirectoryExists(virtualDir));
        }

        private bool LocalDirectoryExists(string virtualDir)
        {
            // The directory form ends in "/", and it is passed to SelectEntries as a selection
            // string.
            string directoryPath = Util.VirtualPathToZipPath(virtualDir, false);
            var zipEntries = new System.Collections.Generic.List<ZipEntry>();
            try
            {
                // A selection string that SelectEntries cannot handle throws, and the throw is
                // treated as not found: the empty list makes the method return false.
                zipEntries = _zipFile.SelectEntries(directoryPath).ToList();
            }
            catch (Exception)
            {
                // ignore since it might not be found
            }

            // Only the first selected entry is checked, and it must be a directory entry.
            return zipEntries.Count != 0 && zipEntries[0].IsDirectory;
        }

        public override VirtualFile GetFile(string virtualPath)
        {
            if (LocalFileExists(virtualPath))
            {
                // File receives the converted entry name rather than the original virtual path, so
                // its Open compares against zip entry names.
                virtualPath = Util.VirtualPathToZipPath(virtualPath, true);
                return new File(virtualPath, _zipFile);
            }
            return ((Previous != null) ? Previous.GetFile(virtualPath) : null);
        }

        public override VirtualDirectory GetDirectory(string virtualDir)
        {
            if (LocalDirectoryExists(virtualDir))
            {
                virtualDir = Util.VirtualPathToZipPath(virtualDir, false);
                return new Directory(virtualDir, _zipFile);
            }
            return ((Previous != null) ? Previous.GetDirectory(virtualDir) : null);
        }

        /// <summary>
        /// Returning null means no content hash is supplied for these paths.
        /// </summary>
        public override string GetFileHash(string virtualPath, IEnumerable virtualPathDependencies)
        {
            return null;
        }

        /// <summary>
        /// No cache dependency is created, so nothing tracks changes to the archive.
        /// </summary>
        public override CacheDependency GetCacheDependency(
            string virtualPath,
            IEnumerable virtualPathDependencies,
            DateTime utcStart)
        {
            return null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The _disposed flag makes repeated calls do nothing. Exceptions are swallowed, and if
        /// closing the archive throws, _disposed stays false.
        /// </summary>
        private void Dispose(bool disposing)
        {
            try
            {
                if (_disposed)
                    return;
                if (disposing)
                    _zipFile.Dispose();
                _disposed = true;
            }
            catch
            {
                // swallow
            }
        }
    }
}
