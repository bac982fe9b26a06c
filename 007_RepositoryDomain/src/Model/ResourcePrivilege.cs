/*
 * Holds a resource name and a flag for whether it may be created, serialized under the names
 * resource and canCreate. Equality and hashing use only these two members; the serialization
 * context flags sit outside the contract and are ignored by both.
 */
using System;
using System.Runtime.Serialization;
using Garvovex.Sense.Common.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
    [DataContract]
    [ShadowObject]
    public class ResourcePrivilege
    {
        [DataMember(Name = "resource")]
        public string Resource { get; set; }
        [DataMember(Name = "canCreate")]
        public bool CanCreate { get; set; }

        [NonSerialized]
        private SerializationContextFlags _serializationContext;

        public SerializationContextFlags SerializationContext
        {
            get { return _serializationContext; }
            set { _serializationContext = value; }
        }

        public override bool Equals(object obj)
        {
            var other = obj as ResourcePrivilege;
            return other != null &&
                    (Resource == null ? other.Resource == null : Resource.Equals(other.Resource)) &&
                    CanCreate.Equals(other.CanCreate);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Example: a null Resource with CanCreate false gives 0 ^ 0 = 0, and with
                // CanCreate true gives 0 ^ (1 * 397) = 397.
                var hashCode = (Resource != null ? Resource.GetHashCode() : 0) * 397;
                hashCode = hashCode ^ CanCreate.GetHashCode() * 397;
                return hashCode;
            }
        }
    }
}
