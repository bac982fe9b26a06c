/*
 * Takes a file path and a function returning T, and returns a T.
 */
using System;

namespace Repository.Core.Resource.Support
{
    public interface ITemporaryFileUtil
    {
        T DeleteFileWhenDone<T>(string path, Func<T> d);
    }
}
