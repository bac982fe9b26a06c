using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;

namespace Repository.Core.Engine.Logging
{
    /// <summary>
    /// A string is encoded like this : First a byte (or 4 bytes if configured) indicating string length, followed by the string (without any encoding specs, just raw bytes encoded in utf8).
    /// This class read a given encoding (param sizeLength) of the length and handles the string reading.
    /// </summary>
    public class LogPackageStringParser : ILogPackageStringParser
    {
        /// <summary>
        /// Reads a Log Package message string. This method guards the reads from unconnected streams and throws a LogPackageProtocolException if the message could not be read successfully.
        /// </summary>
        /// <param name="serverStream"></param>
        /// <param name="buffer"></param>
        /// <param name="byteIndex"></param>
        /// <param name="numBytes"></param>
        /// <param name="sizeLength">The width (in bytes) of the string in the protocol</param>
        /// <param name="bufferSize"></param>
        /// <param name="errorMessage">extra explanation to better put the exception</param>
        public string ReadStringEnsureBuffer(INamedPipeServerStreamWrapper serverStream, ref byte[] buffer, ref int byteIndex, ref int numBytes, LogPackageSizeLength sizeLength, int bufferSize, string errorMessage)
        {
            // Convention shared by all methods here: byteIndex is the last consumed byte, and -1
            // means nothing in the buffer has been consumed yet.
            var lengthLength = GetLength(sizeLength);

            if (!EnsureBufferedBytes(serverStream, ref buffer, ref byteIndex, ref numBytes, lengthLength, bufferSize))
            {
                //The ensure-method has a logic depending on message complete - if there is no data to read in a message that could be okay if we are slightly behind. We got a non-broken pipe here so we shouldn't read again and try ensure, we should just abort since the string might be shorter than expected
                throw new LogPackageProtocolException("No data when trying to read from stream. " + errorMessage);
            }

            // The four-byte length is read in machine byte order by BitConverter.
            var numberOfBytesToRead = sizeLength == LogPackageSizeLength.OneByte
                ? buffer[++byteIndex]
                : BitConverter.ToInt32(buffer, ++byteIndex);

            // Leaves the index on the last length byte. For a one-byte length it stays put; for
            // four bytes it moves 3 past the first length byte.
            byteIndex += lengthLength - 1;

            // The bytes are decoded once at the end, so a character split across two reads stays whole.
            var content = new List<byte>();

            // i advances inside the body by however many bytes each pass copies. A zero length
            // skips the loop and returns an empty string.
            for (var i = 0; i < numberOfBytesToRead; )
            {
                if (!EnsureBufferedBytes(serverStream, ref buffer, ref byteIndex, ref numBytes, 1, bufferSize))
                {
                    throw new LogPackageProtocolException("No data when trying to read from stream. " + errorMessage);
                }

                // Takes what is left in the buffer, capped at what the string still needs.
                // Example: numBytes 10 and byteIndex 5 leave 4 bytes (6 to 9); a 7-byte string
                // takes 4 now and 3 after a refill. The ensure call above guarantees count is at
                // least 1, so the loop always progresses.
                var count = Math.Min(numberOfBytesToRead - i, (numBytes - byteIndex - 1));
                content.AddRange(new ArraySegment<byte>(buffer, ++byteIndex, count));
                i = i + count;

                // Puts the index back on the last copied byte to keep the last-consumed
                // convention.
                byteIndex += count - 1;
            }
            return Encoding.UTF8.GetString(content.ToArray());
        }

        private static int GetLength(LogPackageSizeLength sizeLength)
        {
            switch (sizeLength)
            {
                case LogPackageSizeLength.OneByte:
                    return 1;
                case LogPackageSizeLength.FourBytes:
                    return 4;
                default:
                    throw new ArgumentOutOfRangeException("sizeLength");
            }
        }

        /// <summary>
        /// If the buffer doesn't contain enough data. Try reading the next message to extend it.
        /// </summary>
        /// <param name="serverStream"></param>
        /// <param name="buffer"></param>
        /// <param name="byteIndex"></param>
        /// <param name="numBytes"></param>
        /// <param name="expectedLength"></param>
        /// <param name="bufferSize"></param>
        /// <param name="errorMessage"></param>
        public void EnsureBufferedBytes(INamedPipeServerStreamWrapper serverStream, ref byte[] buffer, ref int byteIndex, ref int numBytes, int expectedLength, int bufferSize, string errorMessage)
        {
            // Throwing variant for callers that cannot go on without the bytes.
            if (!EnsureBufferedBytes(serverStream, ref buffer, ref byteIndex, ref numBytes, expectedLength, bufferSize))
            {
                //The ensure-method has a logic depending on message complete - if there is no data to reach in a message that could be okay if we are slightly behind. We got a non-broken pipe here so we shouldn't read again and try ensure, we should just abort since the string might be shorter than expected
                throw new LogPackageProtocolException("No data when trying to read from stream " + errorMessage);
            }
        }

        /// <summary>
        /// If the buffer doesn't contain enough data. Try reading the next message to extend it.
        /// </summary>
        /// <param name="serverStream"></param>
        /// <param name="buffer"></param>
        /// <param name="byteIndex"></param>
        /// <param name="numBytes"></param>
        /// <param name="expectedLength"></param>
        /// <param name="bufferSize"></param>
        /// <returns>true if it was a success, false if there wasn't data to read</returns>
        private bool EnsureBufferedBytes(INamedPipeServerStreamWrapper serverStream, ref byte[] buffer, ref int byteIndex, ref int numBytes, int expectedLength, int bufferSize)
        {
            try
            {
                // Bytes left after the index are numBytes - byteIndex - 1, so this is true when
                // fewer than expectedLength remain.
                if (byteIndex + expectedLength >= numBytes)
                {
                    // This indicates that the message has no more bytes for us to read, 
                    // and yet we attempt to continue reading even though we haven't reached a safe position
                    if (serverStream.IsMessageComplete)
                    {
                        // The current message has no more data, so there is nothing to refill
                        // from.
                        return false;
                    }

                    // Keeps the unconsumed tail so a value split across two reads is joined back
                    // together.
                    var remainingPreviousBuffer = buffer.Skip(byteIndex + 1).ToArray();

                    var newBuffer = new byte[bufferSize];
                    // Only one read is made, and it may return fewer than bufferSize bytes.
                    numBytes = serverStream.Read(newBuffer, 0, bufferSize);

                    buffer = new byte[remainingPreviousBuffer.Length + numBytes];
                    remainingPreviousBuffer.CopyTo(buffer, 0);
                    newBuffer.Take(numBytes).ToArray().CopyTo(buffer, remainingPreviousBuffer.Length);

                    numBytes = numBytes + remainingPreviousBuffer.Length;
                    // -1 makes the caller's next pre-increment land on index 0 of the rebuilt
                    // buffer.
                    byteIndex = -1;

                    // False when even the single refill could not supply expectedLength bytes.
                    return expectedLength <= numBytes;
                }
            }
            catch (Exception e)
            {
                // Any failure, including one from the stream read, reaches callers as a protocol
                // exception.
                throw new LogPackageProtocolException("Problems reading from stream " + e.Message);
            }
            return true;
        }
    }
}
