/*
 * Data-contract shape of a stream sent to the engine, carrying its ID, name and privileges under
 * q-prefixed wire names. To builds one from a Stream, and From writes the three values back onto a
 * Stream. Equals and GetHashCode both work over the same three data members.
 */
using Garvovex.Sense.Common.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using System;
using System.Runtime.Serialization;

namespace Repository.Domain.Model
{
    [DataContract]
    [ShadowObject]
    public class EngineStream
    {
        /// <summary>
        /// Not a data member, so To copies it but it is never part of the serialized contract.
        /// </summary>
        [NonSerialized]
        private SerializationContextFlags _serializationContext;

        #region DataMembers

        [DataMember(Name = "qID")]
        public Guid qID { get; set; }

        [DataMember(Name = "qName")]
        public string qName { get; set; }

        [DataMember(Name = "privileges")]
        public string[] privileges { get; set; }

        #endregion DataMembers

        #region IPersistableObject

        public SerializationContextFlags SerializationContext
        {
            get { return _serializationContext; }
            set { _serializationContext = value; }
        }

        #endregion IPersistableObject

        // Mapping methods
        public static EngineStream To(Stream src)
        {
            // The Privileges array is assigned, not cloned, so the source and the result share one
            // array instance.
            return new Model.EngineStream
            {
                qID = src.ID,
                qName = src.Name,                
                privileges = src.Privileges,
                SerializationContext = src.SerializationContext
            };
        }
        /// <summary>
        /// Only ID, Name and Privileges are written back; the SerializationContext on dst is left
        /// as it was.
        /// </summary>
        public static void From(EngineStream src, Stream dst,
            ICachedEntity cache)
        {
            dst.ID = src.qID;
            dst.Name = src.qName;
            dst.Privileges = src.privileges;
        }

		/// <summary>
		/// A new instance starts with an empty name, not a null one.
		/// </summary>
		public EngineStream()
        {
            qName = "";
        }

        /// <summary>
        /// Returns read properties comparison indication.
        /// </summary>
        /// <param name="obj">The object being compared.</param>
        /// <returns>bool</returns>
        public override bool Equals(object obj)
        {
            EngineStream f = obj as EngineStream;
            if (f != null)
            {
                if (this.qID.Equals(f.qID))
                {
                    // Two null names count as equal; a null on only one side fails the check.
                    if (this.qName == null ? f.qName == null : this.qName.Equals(f.qName))
                    {
                        if (this.privileges != null)
                        {
                            return this.privileges.Equals(f.privileges);
                        }
                        else
                        {
                            return f.privileges == null;
                        }
                    }
                }
            }

            return false;
        }
        public override int GetHashCode()
        {
            // Each part is multiplied by 397 before the XOR, because * binds tighter than ^; a
            // null name or null privileges contributes 0.
            return
                qID.GetHashCode() * 397 ^
                (qName != null ? qName.GetHashCode() : 0) * 397 ^
                (privileges != null ? privileges.GetHashCode() : 0) * 397;
        }
    }
}
