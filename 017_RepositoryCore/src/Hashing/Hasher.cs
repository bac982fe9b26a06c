using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Repository.Core.Hashing
{
    /// <summary>
    /// SHA-256 hashes as lower-case hexadecimal text; strings are hashed as UTF-8, and a super hash is the hash of the
    /// given hashes joined in their order.
    /// </summary>
    public class Hasher : IHasher
    {
        public string ComputeHash(Stream stream)
        {
            using (var sha = SHA256.Create())
            {
                return ToText(sha.ComputeHash(stream));
            }
        }

        public string ComputeHash(byte[] buffer)
        {
            using (var sha = SHA256.Create())
            {
                return ToText(sha.ComputeHash(buffer));
            }
        }

        public string ComputeHash(string data) => ComputeHash(Encoding.UTF8.GetBytes(data));

        public string ComputeSuperHash(IEnumerable<string> hashes) => ComputeHash(string.Concat(hashes));

        public bool ValidateHash(Stream stream, string hash) => ComputeHash(stream) == hash;

        public bool ValidateHash(byte[] data, string hash) => ComputeHash(data) == hash;

        public bool ValidateHash(string data, string hash) => ComputeHash(data) == hash;

        public bool ValidateSuperHash(IEnumerable<string> hashes, string superHash) => ComputeSuperHash(hashes) == superHash;

        private static string ToText(byte[] hash) => string.Concat(hash.Select(b => b.ToString("x2")));
    }
}
