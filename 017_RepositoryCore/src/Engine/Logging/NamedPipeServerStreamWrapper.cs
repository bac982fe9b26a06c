/*
 * Adapts a .NET NamedPipeServerStream to the interface used by LogPipeServer and the parsers,
 * forwarding each call to the single pipe instance created in the constructor. The string parser
 * checks IsMessageComplete to decide whether more of the current message can be read, and Dispose
 * disconnects a connected pipe before closing it.
 */
using System;
using System.IO.Pipes;
using System.Threading.Tasks;

namespace Repository.Core.Engine.Logging
{
    public class NamedPipeServerStreamWrapper : INamedPipeServerStreamWrapper, IDisposable
    {
        private const string PIPENAME = "LogPipe"; //This part must be equal on both C++ and C# side

        // 2 way, message mode, asynchronous, with an unlimited number of server instances
        readonly NamedPipeServerStream _serverStream;

        public bool IsConnected
        {
            get { return _serverStream.IsConnected; }
        }

        public bool IsMessageComplete
        {
            get { return _serverStream.IsMessageComplete; }
        }

        public NamedPipeServerStreamWrapper()
        {
            // MaxAllowedServerInstances allows a new instance with this name to be created while
            // an earlier one still exists, as happens when the server listens again. Message mode
            // keeps engine packages as separate messages whose boundaries IsMessageComplete
            // reports.
            _serverStream = new NamedPipeServerStream(PIPENAME,
                                PipeDirection.InOut,
                                NamedPipeServerStream.MaxAllowedServerInstances,
                                // Mono's pipes (Unix domain sockets) carry bytes only.
                                Type.GetType("Mono.Runtime") != null ? PipeTransmissionMode.Byte : PipeTransmissionMode.Message,
                                PipeOptions.Asynchronous);
        }

        public void Disconnect()
        {
            _serverStream.Disconnect();
        }

        public void Close()
        {
            _serverStream.Close();
        }

        public void EndWaitForConnection(IAsyncResult asyncResult)
        {
            _serverStream.EndWaitForConnection(asyncResult);
        }

        public IAsyncResult BeginWaitForConnection(AsyncCallback asyncCallback, object state)
        {
            return _serverStream.BeginWaitForConnection(asyncCallback, state);
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            return _serverStream.Read(buffer, offset, count);
        }

        public Task<int> ReadAsync(byte[] buffer, int offset, int count)
        {
            return _serverStream.ReadAsync(buffer, offset, count);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            _serverStream.Write(buffer, offset, count);
        }

        #region IDisposable-Pattern

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~NamedPipeServerStreamWrapper()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disconnect is only valid on a connected pipe, hence the check before closing.
                if (_serverStream.IsConnected)
                {
                    _serverStream.Disconnect();
                }
                _serverStream.Close();
                _serverStream.Dispose();
            }
        }

        #endregion
    }
}
