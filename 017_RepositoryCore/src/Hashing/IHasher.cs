/*
 * Computes hash strings from streams, byte arrays or strings, and a combined super hash from
 * several hashes. The Validate methods check data against an expected hash.
 */
using System.Collections.Generic;
using System.IO;

namespace Repository.Core.Hashing
{
    public interface IHasher
    {
        string ComputeHash(Stream stream);

        string ComputeHash(byte[] buffer);

        string ComputeHash(string data);

        string ComputeSuperHash(IEnumerable<string> hashes);

        bool ValidateHash(Stream stream, string hash);

        bool ValidateHash(byte[] data, string hash);

        bool ValidateHash(string data, string hash);

        bool ValidateSuperHash(IEnumerable<string> hashes, string superHash);
    }
}
