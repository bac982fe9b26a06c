/*
 * Pairs a resource name with a CanCreate flag as a data-contract payload. Two instances are equal
 * when the resource name and the flag both match, with the name compared null-safely and
 * ordinally. GetHashCode combines the same two values.
 */
namespace Repository.Domain.Model
{
    using System;
    using System.Data.Common;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.SqlClient;
    using System.Linq.Expressions;
    using System.Runtime.Serialization;


    using Garvovex.Sense.Common;
    using Garvovex.Sense.Common.Serialization;

    using global::Repository.Domain.Attributes;

    [ShadowObject]
    [DataContract]
    public class EngineResourcePrivileges
    {
        
        [DataMember(Name = "resource")]
        public string Resource { get; set; }


        [DataMember(Name = "canCreate")]
        public bool CanCreate { get; set; }

        /// <summary>
        /// This field is not a DataMember; it holds context flags outside the serialized form.
        /// </summary>
        [NonSerialized]
        private SerializationContextFlags _serializationContext;

        public SerializationContextFlags SerializationContext
        {
            get { return this._serializationContext; }
            set { this._serializationContext = value; }
        }

        public override bool Equals(object obj)
        {
            var a = obj as EngineResourcePrivileges;

            if (a != null) {
                if (Resource == null ? a.Resource == null : Resource.Equals(a.Resource)) {
                    if (CanCreate.Equals(a.CanCreate)) {
                        return true;
                    }
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            // A null resource counts as 0. The resource's hash and the flag's hash are each
            // multiplied by 397 and XORed.
            return (Resource != null ? Resource.GetHashCode() : 0) * 397
                ^ 
                CanCreate.GetHashCode() * 397;
        }
    }
}
