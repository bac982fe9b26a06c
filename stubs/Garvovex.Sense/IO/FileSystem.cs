// Stand-in for the maker's Garvovex.Sense.IO file system wrapper (IFileSystem, IFileInformation): the file and
// directory calls of the static content, app import/export and log archiving code, on the real file system.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Garvovex.Sense.IO
{
    public interface IFileInformation
    {
        string Name { get; }
        string FullName { get; }
        string Extension { get; }
        string DirectoryName { get; }
        long Length { get; }
        bool Exists { get; }
        System.DateTime LastWriteTimeUtc { get; }
        Stream OpenRead();
        void CopyTo(string destination, bool overwrite = false);
        void MoveTo(string destination);
    }

    public interface IFileSystem
    {
        bool FileExists(string path);
        /// <summary>throwOnError false: a file that cannot be deleted is left, without an exception (as DirectoryDelete).</summary>
        void FileDelete(string path, bool throwOnError = true);
        void FileCopy(string source, string destination, bool overwrite = false);
        void FileMove(string source, string destination);
        void FileSetAttributes(string path, FileAttributes attributes);
        string ReadAllText(string path);
        IFileReader OpenRead(string path, int bufferSize = 4096);
        Stream OpenWrite(string path, int bufferSize = 4096, FileMode mode = FileMode.Create);
        IFileInformation GetFileInfo(string path);
        bool DirectoryExists(string path);
        void CreateDirectory(string path);
        void DirectoryDelete(string path, bool recursive = false, bool throwOnError = false);
        string[] DirectoryGetFiles(string path, string searchPattern = "*", SearchOption searchOption = SearchOption.TopDirectoryOnly);
        IEnumerable<string> EnumerateFiles(string path, string searchPattern = "*", SearchOption searchOption = SearchOption.TopDirectoryOnly);
        IEnumerable<string> EnumerateDirectories(string path, string searchPattern = "*", SearchOption searchOption = SearchOption.TopDirectoryOnly);
        long DirectorySize(string path);
    }

    public class FileInformation : IFileInformation
    {
        private readonly FileInfo _fileInfo;

        public FileInformation(string path)
        {
            _fileInfo = new FileInfo(path);
        }

        public string Name => _fileInfo.Name;
        public string FullName => _fileInfo.FullName;
        public string Extension => _fileInfo.Extension;
        public string DirectoryName => _fileInfo.DirectoryName;
        public long Length => _fileInfo.Length;
        public bool Exists => _fileInfo.Exists;
        public System.DateTime LastWriteTimeUtc => _fileInfo.LastWriteTimeUtc;
        public Stream OpenRead() => _fileInfo.OpenRead();
        public void CopyTo(string destination, bool overwrite = false) => _fileInfo.CopyTo(destination, overwrite);
        public void MoveTo(string destination) => _fileInfo.MoveTo(destination);
    }

    public class FileSystem : IFileSystem
    {
        public bool FileExists(string path) => File.Exists(path);

        public void FileDelete(string path, bool throwOnError = true)
        {
            try
            {
                File.Delete(path);
            }
            catch (System.Exception) when (!throwOnError)
            {
            }
        }

        /// <summary>Copies the file, creating the destination's folder when it is missing.</summary>
        public void FileCopy(string source, string destination, bool overwrite = false)
        {
            var folder = Path.GetDirectoryName(destination);
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
            File.Copy(source, destination, overwrite);
        }

        public void FileMove(string source, string destination) => File.Move(source, destination);

        public void FileSetAttributes(string path, FileAttributes attributes) => File.SetAttributes(path, attributes);

        public string ReadAllText(string path) => File.ReadAllText(path);

        public IFileReader OpenRead(string path, int bufferSize = 4096) =>
            new FileReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read, bufferSize));

        public Stream OpenWrite(string path, int bufferSize = 4096, FileMode mode = FileMode.Create) =>
            new FileStream(path, mode, FileAccess.Write, FileShare.None, bufferSize);

        public IFileInformation GetFileInfo(string path) => new FileInformation(path);

        public bool DirectoryExists(string path) => Directory.Exists(path);

        public void CreateDirectory(string path) => Directory.CreateDirectory(path);

        public void DirectoryDelete(string path, bool recursive = false, bool throwOnError = false)
        {
            try
            {
                Directory.Delete(path, recursive);
            }
            catch (IOException) when (!throwOnError)
            {
            }
            catch (System.UnauthorizedAccessException) when (!throwOnError)
            {
            }
        }

        public string[] DirectoryGetFiles(string path, string searchPattern = "*", SearchOption searchOption = SearchOption.TopDirectoryOnly) =>
            Directory.GetFiles(path, searchPattern, searchOption);

        public IEnumerable<string> EnumerateFiles(string path, string searchPattern = "*", SearchOption searchOption = SearchOption.TopDirectoryOnly) =>
            Directory.EnumerateFiles(path, searchPattern, searchOption);

        public IEnumerable<string> EnumerateDirectories(string path, string searchPattern = "*", SearchOption searchOption = SearchOption.TopDirectoryOnly) =>
            Directory.EnumerateDirectories(path, searchPattern, searchOption);

        public long DirectorySize(string path) =>
            Directory.Exists(path) ? Directory.EnumerateFiles(path, "*", SearchOption.AllDirectories).Sum(file => new FileInfo(file).Length) : 0;
    }

    /// <summary>An opened file: its read stream, closed with the reader.</summary>
    public interface IFileReader : System.IDisposable
    {
        Stream Stream { get; }
    }

    public class FileReader : IFileReader
    {
        public FileReader(Stream stream) => Stream = stream;

        public Stream Stream { get; }

        public void Dispose() => Stream.Dispose();
    }
}
