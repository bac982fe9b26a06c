// Stand-in for the maker's Garvovex.Sense.IO directory wrapper: the directory calls of the log archiving, on the
// real file system.
using System.Collections.Generic;
using System.IO;

namespace Garvovex.Sense.IO
{
    public enum DirectorySearchOption
    {
        TopDirectoryOnly,
        AllDirectories
    }

    public interface IDirectorySystem
    {
        bool Exists(string path);

        void Create(string path);

        IEnumerable<string> EnumerateFiles(string path, DirectorySearchOption searchOption);
    }

    public class DirectorySystem : IDirectorySystem
    {
        public bool Exists(string path)
        {
            return Directory.Exists(path);
        }

        public void Create(string path)
        {
            Directory.CreateDirectory(path);
        }

        public IEnumerable<string> EnumerateFiles(string path, DirectorySearchOption searchOption)
        {
            return Directory.EnumerateFiles(path, "*", searchOption == DirectorySearchOption.AllDirectories
                ? SearchOption.AllDirectories
                : SearchOption.TopDirectoryOnly);
        }
    }
}
