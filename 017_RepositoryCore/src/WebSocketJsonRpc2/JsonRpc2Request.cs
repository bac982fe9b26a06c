/*
 * Incoming JSON-RPC 2.0 request read by CreateRequestFrom; params is an untyped array, and id is
 * an object so it can be returned in the reply as received.
 */
using Repository.Domain.Attributes;
using System.Runtime.Serialization;

namespace Repository.Core.WebSocketJsonRpc2
{
    [DataContract]
    [JsonRpc2Member]
    public class JsonRpc2Request
    {
        [DataMember(Name = "jsonrpc")]
        public string JsonRpcVersion { get; set; }
        [DataMember(Name = "method")]
        public string Method { get; set; }
        [DataMember(Name = "params")]
        public object[] Parameters { get; set; }
        [DataMember(Name = "id")]
        public object RequestId { get; set; }
    }
}
