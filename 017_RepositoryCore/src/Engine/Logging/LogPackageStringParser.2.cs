/*
 * Reads strings from log pipe packages whose size field is one or four bytes wide.
 */
using Garvovex.Sense.Logging;

namespace Repository.Core.Engine.Logging
{
    public enum LogPackageSizeLength
    {
        OneByte,
        FourBytes
    }

    public interface ILogPackageStringParser
    {
        string ReadStringEnsureBuffer(INamedPipeServerStreamWrapper serverStream, ref byte[] buffer, ref int byteIndex, ref int numBytes, LogPackageSizeLength sizeLength, int bufferSize, string errorMessage);
        /// <summary>
        /// The buffer, index and count are passed by ref, so a call may replace the buffer and
        /// change the read position and byte count the caller sees.
        /// </summary>
        void EnsureBufferedBytes(INamedPipeServerStreamWrapper serverStream, ref byte[] buffer, ref int byteIndex, ref int numBytes, int expectedbyteArrayLength, int bufferSize, string errorMessage);
    }
}
