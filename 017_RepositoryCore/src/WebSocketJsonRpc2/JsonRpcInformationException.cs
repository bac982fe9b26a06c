using System;

namespace Repository.Core.WebSocketJsonRpc2
{
    /// <summary>
    /// A failure the JSON-RPC websocket handler answers with an error response carrying
    /// ErrorCode (for example -32001 not found, -32002 access denied) instead of closing the
    /// session.
    /// </summary>
    [Serializable]
    public class JsonRpcInformationException : Exception
    {
        public JsonRpcInformationException(string message, int errorCode)
            : base(message)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; }
    }
}
