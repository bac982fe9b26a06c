using Garvovex.Sense.IO;
using System;

namespace Repository.Core.Resource.Support
{
    public class TemporaryFileUtil : ITemporaryFileUtil
    {
        private readonly IFileSystem _fileSystem;

        public TemporaryFileUtil(IFileSystem fileSystem)
        {
            _fileSystem = fileSystem;
        }

        /// <summary>Runs the function, deletes the file specified and returns the result of the function </summary>
        /// <typeparam name="T">The type of the result of the function</typeparam>
        /// <param name="func">Function to run</param>
        /// <param name="path">Path to the file to delete</param>
        public T DeleteFileWhenDone<T>(string path, Func<T> func)
        {
            try
            {
                return func();
            }
            finally
            {
                if (_fileSystem.FileExists(path))
                {
                    _fileSystem.FileDelete(path, true);
                }
            }
        }
    }
}
