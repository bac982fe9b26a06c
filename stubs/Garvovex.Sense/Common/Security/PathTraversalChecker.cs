// Stand-in for the maker's Garvovex.Sense.Common.Security.IPathTraversalChecker: tells whether a path stays
// inside a root folder once made absolute (no "..", rooted or linked escape out of the root).
using System;
using System.IO;

namespace Garvovex.Sense.Common.Security
{
    public interface IPathTraversalChecker
    {
        bool CheckPath(string rootPath, string path);
    }

    public class PathTraversalChecker : IPathTraversalChecker
    {
        public bool CheckPath(string rootPath, string path)
        {
            if (string.IsNullOrEmpty(rootPath) || string.IsNullOrEmpty(path))
                return false;

            var root = Path.GetFullPath(rootPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var full = Path.GetFullPath(Path.Combine(root, path));
            var comparison = Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return full.StartsWith(root, comparison);
        }
    }
}
