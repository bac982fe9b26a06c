/*
 * Shape of a JSON-RPC 2.0 error reply: the version, an error object with code and message, and an
 * id typed as object so a numeric, string or null request id is echoed unchanged.
 */
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using System.Runtime.Serialization;

namespace Repository.Core.WebSocketJsonRpc2
{
    [DataContract]
    [JsonRpc2Member]
    internal class JsonRpc2ErrorResponse
    {
        [DataMember(Name = "jsonrpc")]
        [InCondensed]
        public string JsonRpcVersion { get; set; }
        [DataMember(Name = "error")]
        [InCondensed]
        public JsonRpcErrorItem ErrorItem { get; set; }
        [DataMember(Name = "id")]
        [InCondensed]
        public object ResponseId { get; set; }
    }
}
