/*
 * Carries one request per named pipe connection to the local engine. Send picks the test or normal
 * pipe name from node info, connects, and writes the whole request stream. It returns the
 * still-open pipe so that the caller can read the reply and dispose it.
 */
using Repository.Core.Engine.IO;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Pipes;

namespace Repository.Core.Engine.IO
{
    class EngineFileTransport : IEngineFileTransport
    {
        private readonly INodeStaticInfo _nodeInfo;
        private const string ENGINE_PIPE_NAME = @"QVLocalSyncConnection.pip";
        private const string TEST_ENGINE_PIPE_NAME = @"QVLocalSyncTestConnection.pip";
        private const int ENGINE_PIPE_CONNECT_TIMEOUT = 1000;

        public EngineFileTransport(INodeStaticInfo nodeInfo)
        {
            _nodeInfo = nodeInfo;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "NamedPipeClientStream is disposed outside after usage")]
        public Stream Send(Stream stream)
        {
            var pipe = new NamedPipeClientStream(_nodeInfo.UseTestQvfPipe ? TEST_ENGINE_PIPE_NAME : ENGINE_PIPE_NAME);
            // Connect throws TimeoutException if no pipe server accepts within 1000 ms.
            pipe.Connect(ENGINE_PIPE_CONNECT_TIMEOUT);
            stream.CopyTo(pipe);
            return pipe;
        }
    }
}
