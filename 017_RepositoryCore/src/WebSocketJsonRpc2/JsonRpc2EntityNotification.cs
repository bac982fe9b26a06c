/*
 * Shape of a JSON-RPC 2.0 notification: the "jsonrpc" version, a "method" name and a "params"
 * array of typed results, with no id member.
 */
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using System.Runtime.Serialization;

namespace Repository.Core.WebSocketJsonRpc2
{
    [DataContract]
    [JsonRpc2Member]
    internal class JsonRpc2EntityNotification<T>
    {
        [DataMember(Name = "jsonrpc")]
        [InCondensed]
        public string JsonRpcVersion { get; set; }

        [DataMember(Name = "method")]
        [InCondensed]
        public string Method { get; set; }

        [DataMember(Name = "params")]
        [InCondensed]
        public JsonRpc2Result<T>[] Params { get; set; }
    }
}
