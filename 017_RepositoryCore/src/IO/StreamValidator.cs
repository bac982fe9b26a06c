using System;
using System.IO;
using Repository.Core.Hashing;

namespace Repository.Core.IO
{
    /// <summary>
    /// Validates a stream against a given hash using an <see cref="IHasher"/>
    /// </summary>
    public class StreamValidator : IStreamValidator
    {
        private readonly IHasher _hasher;

        /// <summary>
        /// Initializes a new instance of the <see cref="StreamValidator"/> class.
        /// </summary>
        /// <param name="hasher">The hasher.</param>
        public StreamValidator(IHasher hasher)
        {
            if (hasher == null) throw new ArgumentNullException(nameof(hasher));
            _hasher = hasher;
        }

        /// <summary>
        /// Computes the hash for the supplied byte array
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        public string ComputeHash(byte[] buffer)
        {
            return _hasher.ComputeHash(buffer);
        }

        /// <summary>
        /// Computes the hash for the supplied stream
        /// </summary>
        /// <param name="inputStream">The stream.</param>
        public string ComputeHash(Stream inputStream)
        {
            return _hasher.ComputeHash(inputStream);
        }

        /// <summary>
        /// Computes the hash for the file at the given path
        /// </summary>
        public string ComputeHash(string path)
        {
            // The file is opened read-only and closed after hashing, even if hashing throws. A
            // missing file makes File.OpenRead throw.
            using (var stream = File.OpenRead(path))
            {
                return ComputeHash(stream);
            }
        }

        /// <summary>
        /// Validates the hash for the supplied stream against the hash given
        /// </summary>
        /// <param name="inputStream">The stream.</param>
        /// <param name="hash">The hash.</param>
        /// <returns>
        ///   <c>true</c> if the hashes match, otherwise <c>false</c>.
        /// </returns>
        public bool Validate(Stream inputStream, string hash)
        {
            var newHash = ComputeHash(inputStream);
            // The string comparison is ordinal and case-sensitive. A hash in another letter case
            // or encoding than the hasher's output does not match, and a null expected hash never
            // matches a non-null result.
            return newHash == hash;
        }

        /// <summary>
        /// Validates the hash of the file at the given path against the hash supplied
        /// </summary>
        public bool Validate(string path, string hash)
        {
            var newHash = ComputeHash(path);
            // The same ordinal, case-sensitive comparison as the stream overload.
            return newHash == hash;
        }
    }
}
