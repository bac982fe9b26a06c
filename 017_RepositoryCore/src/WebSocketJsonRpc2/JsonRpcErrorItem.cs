/*
 * The "error" member of a JSON-RPC 2.0 error reply: a numeric code and a message, both filled by
 * CreateErrorResponseFrom from its arguments.
 */
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using System.Runtime.Serialization;

namespace Repository.Core.WebSocketJsonRpc2
{
    [DataContract]
    [JsonRpc2Member]
    internal class JsonRpcErrorItem
    {
        [DataMember(Name = "code")]
        [InCondensed]
        public long Code { get; set; }
        [DataMember(Name = "message")]
        [InCondensed]
        public string ErrorMessage { get; set; }
    }
}
