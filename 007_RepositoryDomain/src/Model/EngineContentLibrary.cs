/*
 * Converts a ContentLibrary to a data-contract payload of ID, name and privileges, and converts it
 * back. To fills a new payload and copies the serialization context. From writes the same three
 * values onto an existing entity. Equals and GetHashCode are built from those three members.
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
    public class EngineContentLibrary
    {
        public EngineContentLibrary()
        {
            qName = "";
        }
        
        [DataMember(Name = "qID")]
        public Guid qID { get; set; }

        [DataMember(Name = "qName")]
        public string qName { get; set; }

        [DataMember(Name = "privileges")]
        public string[] privileges { get; set; }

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

        public static EngineContentLibrary To(ContentLibrary src)
        {
            var dst = new EngineContentLibrary() ;

            dst.qID = src.ID;
            dst.qName = src.Name;
            dst.privileges = src.Privileges;
            dst.SerializationContext = src.SerializationContext;

            return dst;
        }

        public static void From(EngineContentLibrary src, ContentLibrary dst, global::Repository.Domain.Model.Interfaces.ICachedEntity cache)
        {
            dst.ID = src.qID;
            dst.Name = src.qName;
            dst.Privileges = src.privileges;
        }

        public override bool Equals(object obj)
        {
            var a = obj as EngineContentLibrary;

            if (a != null) {
                
                if (qID.Equals(a.qID)) {
                    // Names are compared null-safely and ordinally, so names that differ only in
                    // letter case do not match.
                    if (qName == null ? a.qName == null : qName.Equals(a.qName)) {
                        if (privileges == null ? a.privileges == null : privileges.Equals(a.privileges)) {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Each hash is multiplied by 397 and XORed, with null references counting as 0. The
            // terms are the members Equals checks, so equal libraries hash alike.
            return qID.GetHashCode() * 397
                ^ 
                (qName != null ? qName.GetHashCode() : 0) * 397
                ^ 
                (privileges != null ? privileges.GetHashCode() : 0) * 397;
        }
    }
}
