/*
 * Shapes of a JSON-RPC 2.0 success reply. The outer type carries the version, the result and the
 * id echoed from the request. The inner result carries a resource type name, an isList flag and
 * the payload itself, and the same inner type is reused as each params entry of entity
 * notifications.
 */
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using System.Runtime.Serialization;

namespace Repository.Core.WebSocketJsonRpc2
{
    [DataContract]
    [JsonRpc2Member]
    internal class JsonRpc2ResultResponse<T>
    {
        [DataMember(Name = "jsonrpc")]
        [InCondensed]
        public string JsonRpcVersion { get; set; }
        [DataMember(Name = "result")]
        [InCondensed]
        public JsonRpc2Result<T> Result { get; set; }
        [DataMember(Name = "id")]
        [InCondensed]
        public object ResponseId { get; set; }
    }

    [DataContract]
    [JsonRpc2Member]
    internal class JsonRpc2Result<T>
    {
        [DataMember(Name = "type")]
        [InCondensed]
        public string TypeName { get; set; }
        [DataMember(Name = "isList")]
        [InCondensed]
        public bool IsList { get; set; }
        [DataMember(Name = "value")]
        [InCondensed]
        public T Value { get; set; }
    }
}
