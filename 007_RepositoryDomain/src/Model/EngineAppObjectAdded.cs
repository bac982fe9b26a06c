/*
 * Maps an AppObject to a data-contract payload that holds only its engine object ID and item ID,
 * and maps it back. To fills a new payload from the entity. From writes the two values onto an
 * existing entity. Equals and GetHashCode compare by those two values alone.
 */
namespace Repository.Domain.Model
{
    using System;
    using System.Runtime.Serialization;

    using global::Repository.Domain.Attributes;

    using Garvovex.Sense.Common;
    using Garvovex.Sense.Common.Serialization;
    

    [ShadowObject]
    [DataContract]
    public class EngineAppObjectAdded
    {
        public EngineAppObjectAdded()
        {
            // The engine object ID starts empty rather than null until To sets it. A serializer
            // that skips constructors, as the data contract serializer does, will not apply this
            // default.
            qEngineObjectID = "";
        }
        
        [DataMember(Name = "qEngineObjectID")]
        public string qEngineObjectID { get; set; }

        [DataMember(Name = "qItemID")]
        public Guid qItemID { get; set; }

        /// <summary>
        /// This field is not a DataMember, so the data contract serializer does not write it. To
        /// fills it from the source entity.
        /// </summary>
        [NonSerialized]
        private SerializationContextFlags _serializationContext;

        public SerializationContextFlags SerializationContext
        {
            get { return this._serializationContext; }
            set { this._serializationContext = value; }
        }

        public static EngineAppObjectAdded To(AppObject src)
        {
            var dst = new EngineAppObjectAdded() ;

            dst.qEngineObjectID = src.EngineObjectId;
            dst.qItemID = src.ID;
            dst.SerializationContext = src.SerializationContext;

            return dst;
        }

        public static void From(EngineAppObjectAdded src, AppObject dst, global::Repository.Domain.Model.Interfaces.ICachedEntity cache)
        {
            dst.EngineObjectId = src.qEngineObjectID;
            dst.ID = src.qItemID;
        }

        public override bool Equals(object obj)
        {
            var a = obj as EngineAppObjectAdded;

            if (a != null) {
                
                // Null-safe ordinal check: two null IDs match, but a null ID and a set ID do not.
                if (qEngineObjectID == null ? a.qEngineObjectID == null : qEngineObjectID.Equals(a.qEngineObjectID)) {
                    if (qItemID.Equals(a.qItemID)) {
                        return true;
                    }
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            return (qEngineObjectID != null ? qEngineObjectID.GetHashCode() : 0) * 397
                ^ 
                qItemID.GetHashCode() * 397;
        }
    }
}
