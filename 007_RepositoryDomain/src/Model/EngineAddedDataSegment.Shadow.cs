/*
 * Carries an AppDataSegment's engine object id and item Guid as a two-member data contract. To
 * builds one from a segment, and From writes the two values back into an existing segment. Equals
 * and GetHashCode compare by those two values.
 */
using System;
using System.Runtime.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.Common.Serialization;

namespace Repository.Domain.Model {
	[DataContract]
	[ShadowObject]
	public class EngineAddedDataSegment
	{
		[DataMember(Name = "qEngineObjectID")]
		public string qEngineObjectID { get; set; }
		[DataMember(Name = "qItemID")]
		public Guid qItemID { get; set; }

        /// <summary>
        /// This is not a DataMember, so the context stays in memory only; To takes it from the
        /// source segment.
        /// </summary>
        [NonSerialized]
        private SerializationContextFlags _serializationContext;
        public SerializationContextFlags SerializationContext { get { return _serializationContext; } set { _serializationContext = value; } }

        public static EngineAddedDataSegment To(AppDataSegment src) {
            var result = new EngineAddedDataSegment();

            result.qEngineObjectID = src.EngineObjectId;
            result.qItemID = src.ID;
            
            result.SerializationContext = src.SerializationContext;

			return result;
		}

		/// <summary>
		/// Only EngineObjectId and ID on dst are overwritten; every other segment field keeps its
		/// value, and cache is not read.
		/// </summary>
		public static void From(EngineAddedDataSegment src, AppDataSegment dst, ICachedEntity cache)
		{
			dst.EngineObjectId = src.qEngineObjectID;
			dst.ID = src.qItemID;
		}

		public EngineAddedDataSegment() : base()
		{
            qEngineObjectID = "";
        }

		public override bool Equals(object obj) {
			var x = obj as EngineAddedDataSegment;
			if (x == null)
				return false;

			if (this.qEngineObjectID != x.qEngineObjectID)
				return false;
			if (this.qItemID != x.qItemID)
				return false;

			return true;
		}

		/// <summary>
		/// The same two members as Equals feed the hash, so equal objects hash alike. A null
		/// qEngineObjectID adds 0, leaving qItemID's hash times 397, wrapped by unchecked.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int result = 0;

				result = result ^ ((this.qEngineObjectID != null ? this.qEngineObjectID.GetHashCode() : 0) * 397);
				result = result ^ (this.qItemID.GetHashCode() * 397);

			    return result;
			}
		}
	}
}
