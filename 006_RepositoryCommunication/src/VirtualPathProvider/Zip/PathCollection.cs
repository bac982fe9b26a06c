/*
 * Enumerates the immediate children of a folder inside a zip archive, yielding Directory objects
 * for folder entries and File objects for file entries as the path type allows. Entries are
 * filtered lazily on each enumeration, using the folder path as a case-insensitive prefix.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ionic.Zip;

namespace Repository.Communication.VirtualPathProvider.Zip
{
    /// <summary>
    /// The direct children of a folder inside the zip (entries named "folder/child" or
    /// "folder/child/"), as File and Directory objects, filtered by the path type.
    /// </summary>
    internal class PathCollection : IEnumerable
    {
        private readonly string _virtualPath;
        private readonly VirtualPathType _type;
        private readonly ZipFile _file;

        public PathCollection(string virtualPath, VirtualPathType type, ZipFile file)
        {
            _virtualPath = virtualPath;
            _type = type;
            _file = file;
        }

        public IEnumerator GetEnumerator()
        {
            return Children().GetEnumerator();
        }

        private IEnumerable<object> Children()
        {
            foreach (var entry in _file.Entries.Where(IsDirectChild))
            {
                // VirtualPathType.Files drops folders, Directories drops files, and any other
                // value keeps both.
                if (entry.IsDirectory && _type != VirtualPathType.Files)
                    yield return new Directory(entry.FileName, _file);
                else if (!entry.IsDirectory && _type != VirtualPathType.Directories)
                    yield return new File(entry.FileName, _file);
            }
        }

        private bool IsDirectChild(ZipEntry entry)
        {
            var name = entry.FileName;
            if (name.Length <= _virtualPath.Length || !name.StartsWith(_virtualPath, System.StringComparison.OrdinalIgnoreCase))
                return false;
            // With _virtualPath "docs/", the entry "docs/a.txt" gives "a.txt" and "docs/sub/"
            // gives "sub", so both are direct children. The entry "docs/sub/b.txt" leaves
            // "sub/b.txt" and is rejected, and "docs/" itself fails the length test above.
            var rest = name.Substring(_virtualPath.Length).TrimEnd('/');
            return rest.Length > 0 && rest.IndexOf('/') < 0;
        }
    }
}
