using System;
using System.Threading.Tasks;

namespace Repository.Core.Engine.Logging
{
    /// <summary>
    /// Represents a log pipe that an underlying server pipe and connection.
    /// </summary>
    public interface INamedPipeServerStreamWrapper
    {
        /// <summary>
        /// Begins an asynchronous wait for a client; EndWaitForConnection finishes it with the same
        /// result.
        /// </summary>
        IAsyncResult BeginWaitForConnection(AsyncCallback asyncCallback, object state);

        /// <summary>
        /// Drops the current client so the pipe can accept another.
        /// </summary>
        void Disconnect();

        void Close();

        void Dispose();

        void EndWaitForConnection(IAsyncResult asyncResult);

        /// <summary>
        /// Gets specifying if the client is connected.
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// Gets specifying if the message read is complete.
        /// </summary>
        bool IsMessageComplete { get; }

        /// <summary>
        /// Reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes
        /// read.
        /// </summary>
        /// <param name="buffer">
        /// A byte array. When this method returns, the buffer contains the specified byte array with the values between offset and
        /// (offset + count - 1) replaced by the bytes read from the current source.
        /// </param>
        /// <param name="offset">The zero-based byte offset in buffer at which to begin storing the data read from the current stream. </param>
        /// <param name="count">The maximum number of bytes to be read from the current stream. </param>
        /// <returns>
        /// The total number of bytes read into the buffer. This can be less than the number of bytes requested if that many bytes
        /// are not currently available, or zero (0) if the end of the stream has been reached.
        /// </returns>
        int Read(byte[] buffer, int offset, int count);

        /// <summary>
        /// Asynchronous Read; a result of 0 means the stream has ended.
        /// </summary>
        Task<int> ReadAsync(byte[] buffer, int offset, int count);

        /// <summary>
        /// Writes a sequence of bytes to the current stream and advances the current position within this stream by the number of bytes
        /// written.
        /// </summary>
        /// <param name="buffer">An array of bytes. This method copies count bytes from buffer to the current stream.</param>
        /// <param name="offset">The zero-based byte offset in buffer at which to begin copying bytes to the current stream. </param>
        /// <param name="count">The number of bytes to be written to the current stream. </param>
        void Write(byte[] buffer, int offset, int count);
    }
}
