/*
 * Extracts a zip archive into a folder after three checks: the archive must have entries, its
 * total uncompressed size must be at most half the free space on the drive holding the archive,
 * and every entry must resolve inside the destination. Any failure other than
 * PersistenceFailedException is wrapped in one with a zip error message. By default the zip file
 * is deleted afterwards, whether extraction succeeded or not.
 */
using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using Ionic.Zip;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.IO;
using Repository.Core.Exceptions;
using QRS = Repository.Localization.QRS;

namespace Repository.Core.StaticContent
{
    internal class ZipUtil : IZipUtil
    {
        private readonly IFileSystem _fileSystem;

        public ZipUtil(IFileSystem fileSystem)
        {
            _fileSystem = fileSystem;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Likely a false positive; like https://developercommunity.visualstudio.com/content/problem/157003/ca2202-false-posititive-with-try-catch-with-filter.html")]
        public void UnzipFile(string filePath, string destinationFolder, string password = null, bool deleteZipFile = true)
        {
            try
            {
                using (var zip = new ZipFile(filePath))
                {
                    if (!string.IsNullOrEmpty(password))
                    {
                        zip.Password = password;
                    }

                    if(!zip.Entries.Any())
                        throw new PersistenceFailedException(() => QRS.repository_core_staticcontent_zippedappresource_file_is_empty);

                    // Sizes are summed from the entry headers before any bytes are written.
                    // Example: with 10 GB free on the archive's drive, up to 5 GB of uncompressed
                    // content is accepted.
                    if(! IsContentSizeLessThanHalfAvailable(zip.Entries.Sum(z => z.UncompressedSize), filePath))
                        throw new PersistenceFailedException(() => QRS.repository_core_staticcontent_zippedappresource_file_to_big);

                    // This runs before ExtractAll, so no file is written if any entry name would
                    // escape the folder.
                    EnsureEntriesWithinFolder(zip, destinationFolder);

                    zip.ExtractAll(destinationFolder);
                }
            }
            catch (Exception e) when(e.IsNot<PersistenceFailedException>())
            {
                throw new PersistenceFailedException(() => QRS.repository_core_staticcontent_zippedappresource_zip_error, e);
            }
            finally
            {
                // Runs after success and failure alike, so with the default flag the archive is
                // gone even when extraction throws.
                if (deleteZipFile)
                    _fileSystem.FileDelete(filePath);
            }
        }

        private static void EnsureEntriesWithinFolder(ZipFile zip, string destinationFolder)
        {
            var root = Path.GetFullPath(destinationFolder);
            // The trailing separator stops a sibling such as C:\out2 from passing a prefix test
            // against C:\out.
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                root += Path.DirectorySeparatorChar;

            foreach (var entry in zip.Entries)
            {
                // GetFullPath collapses .. segments, so an entry like ..\a.txt resolves above root
                // and fails the prefix check; UnzipFile then wraps the IOException.
                var target = Path.GetFullPath(Path.Combine(root, entry.FileName));
                if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                    throw new IOException("Zip entry '" + entry.FileName + "' resolves outside the destination folder.");
            }
        }

        public bool IsContentSizeLessThanHalfAvailable(long sizeOfContent, string pathOnDisk)
        {
            // Picks the first drive whose name is a case-insensitive prefix of the path, so the
            // path must begin with a drive name such as C:\.
            var drive = DriveInfo.GetDrives().First(d => d.Name.Equals(pathOnDisk.Substring(0, d.Name.Length), StringComparison.OrdinalIgnoreCase));
            var freeSpace = drive.AvailableFreeSpace;

            return sizeOfContent <= (freeSpace / 2);
        }
    }
}
