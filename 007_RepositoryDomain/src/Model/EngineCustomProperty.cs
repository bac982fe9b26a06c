/*
 * Holds one custom property as a data-contract payload: a name, a type and a list of values.
 * Equality and hashing use only the name and type. Two properties with the same name and type but
 * different values therefore count as equal.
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
    public class EngineCustomProperty
    {
        
        [DataMember(Name = "qName")]
        public string QName { get; set; }


        [DataMember(Name = "qType")]
        public string QType { get; set; }

        [DataMember(Name = "qValues")]
        public virtual string[] QValues { get; set; }

        /// <summary>
        /// This field is not a DataMember. EngineDataConnection sets it on each listed property
        /// when its own context is set.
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
            var a = obj as EngineCustomProperty;

            if (a != null) {
                if (QName == null ? a.QName == null : QName.Equals(a.QName)) {
                    if (QType == null ? a.QType == null : QType.Equals(a.QType)) {
                        return true;
                    }
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Null names or types count as 0; each hash is multiplied by 397 and XORed.
            return (QName != null ? QName.GetHashCode() : 0) * 397
                ^ 
                (QType != null ? QType.GetHashCode() : 0) * 397;
        }
    }
}
