/*
 * Opens one entry of the shared zip archive as a readable in-memory stream.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Web.Hosting;
using Ionic.Zip;

namespace Repository.Communication.VirtualPathProvider.Zip
{
    internal class File : VirtualFile
    {
        private readonly ZipFile _file;

        public File(string virtualPath, ZipFile file) : base(virtualPath)
        {
            _file = file;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public override Stream Open()
        {
            // The lookup ignores case by lowering both names with the invariant culture, and the
            // first match is used.
            var entries = _file.Entries.Where(t=>t.FileName.ToLower(System.Globalization.CultureInfo.InvariantCulture) == VirtualPath.ToLower(System.Globalization.CultureInfo.InvariantCulture)).ToList();
            var stream = new MemoryStream();
            // When no entry matches, an empty stream is returned rather than null.
            if (entries.Count > 0)
            {
                ZipEntry ze = entries[0];
                // Presizing the stream to the uncompressed size avoids growth while the entry is
                // extracted.
                stream.SetLength(ze.UncompressedSize);
                // Extraction locks the ZipFile because one instance is shared by every File and
                // Directory built from the same provider.
                lock (_file)
                {
                    ze.Extract(stream);
                }
                // The stream is rewound so the caller reads from the first byte.
                stream.Seek(0, SeekOrigin.Begin);
            }
            return stream;
        }
    }
}
