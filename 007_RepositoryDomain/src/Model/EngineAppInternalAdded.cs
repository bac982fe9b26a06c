/*
 * Maps an AppInternal to a data-contract payload that holds only its engine object ID and item ID,
 * and maps it back. To builds a new payload from the entity. From writes both values onto an
 * existing entity. Equals and GetHashCode use the same two values.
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
    public class EngineAppInternalAdded
    {
        public EngineAppInternalAdded()
        {
            qEngineObjectID = "";
        }
        
        [DataMember(Name = "qEngineObjectID")]
        public string qEngineObjectID { get; set; }

        [DataMember(Name = "qItemID")]
        public Guid qItemID { get; set; }

        /// <summary>
        /// This field is not a DataMember, so the data contract serializer does not write it. To
        /// fills it from the source entity's flags.
        /// </summary>
        [NonSerialized]
        private SerializationContextFlags _serializationContext;

        public SerializationContextFlags SerializationContext
        {
            get { return this._serializationContext; }
            set { this._serializationContext = value; }
        }
        
        public static EngineAppInternalAdded To(AppInternal src)
        {
            var dst = new EngineAppInternalAdded() ;

            dst.qEngineObjectID = src.EngineObjectId;
            dst.qItemID = src.ID;
            dst.SerializationContext = src.SerializationContext;

            return dst;
        }

        public static void From(EngineAppInternalAdded src, AppInternal dst, global::Repository.Domain.Model.Interfaces.ICachedEntity cache)
        {
            dst.EngineObjectId = src.qEngineObjectID;
            dst.ID = src.qItemID;
        }

        public override bool Equals(object obj)
        {
            var a = obj as EngineAppInternalAdded;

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
            // Each part is multiplied by 397 and the results are XORed, with a null ID counting as
            // 0. Payloads that are equal under Equals therefore share a hash.
            return (qEngineObjectID != null ? qEngineObjectID.GetHashCode() : 0) * 397
                ^ 
                qItemID.GetHashCode() * 397;
        }
    }
}
