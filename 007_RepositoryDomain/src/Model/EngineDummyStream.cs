/*
 * Holds an ID and a name as a data-contract payload. Equals matches two instances when both the ID
 * and the name agree, with the name compared null-safely and ordinally. GetHashCode combines the
 * same two values.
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
    public class EngineDummyStream
    {
        
        [DataMember(Name = "id")]
        public Guid Id { get; set; }


        [DataMember(Name = "name")]
        public string Name { get; set; }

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
            var a = obj as EngineDummyStream;

            if (a != null) {
                if (Id.Equals(a.Id)) {
                    if (Name == null ? a.Name == null : Name.Equals(a.Name)) {
                        return true;
                    }
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            // A null name counts as 0. Both terms are multiplied by 397 and XORed, which keeps the
            // hash consistent with Equals.
            return Id.GetHashCode() * 397
                ^ 
                (Name != null ? Name.GetHashCode() : 0) * 397;
        }
    }
}
