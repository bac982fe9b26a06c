/*
 * Hashes and validates data given as a buffer, a stream or a path string, with hashes returned as
 * strings.
 */
using Repository.Core.Hashing;
using System.IO;

namespace Repository.Core.IO
{
    public interface IStreamValidator
    {
        string ComputeHash(byte[] buffer);

        string ComputeHash(Stream inputStream);

        string ComputeHash(string path);

        bool Validate(Stream inputStream, string hash);

        bool Validate(string path, string hash);
    }
}
