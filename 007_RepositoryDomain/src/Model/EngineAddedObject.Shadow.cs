/*
 * Mirrors an AppObject's engine object id and item Guid in a small data contract. To copies them
 * out of an AppObject, From copies them back into an existing one, and two instances are equal
 * when both values match.
 */
using System;
using System.Runtime.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.Common.Serialization;

namespace Repository.Domain.Model {
	[DataContract]
	[ShadowObject]
	public class EngineAddedObject
	{
		[DataMember(Name = "qEngineObjectID")]
		public string qEngineObjectID { get; set; }
		[DataMember(Name = "qItemID")]
		public Guid qItemID { get; set; }

        /// <summary>
        /// The context is kept outside the data contract; To sets it from the source AppObject.
        /// </summary>
        [NonSerialized]
        private SerializationContextFlags _serializationContext;
        public SerializationContextFlags SerializationContext { get { return _serializationContext; } set { _serializationContext = value; } }

        public static EngineAddedObject To(AppObject src) {
            var result = new EngineAddedObject();

            result.qEngineObjectID = src.EngineObjectId;
            result.qItemID = src.ID;
            
            result.SerializationContext = src.SerializationContext;

			return result;
		}

		/// <summary>
		/// Sets only EngineObjectId and ID on dst, leaving the rest of the AppObject alone; cache
		/// is ignored.
		/// </summary>
		public static void From(EngineAddedObject src, AppObject dst, ICachedEntity cache)
		{
			dst.EngineObjectId = src.qEngineObjectID;
			dst.ID = src.qItemID;
		}

		public EngineAddedObject() : base()
		{
            qEngineObjectID = "";
        }

		public override bool Equals(object obj) {
			var x = obj as EngineAddedObject;
			if (x == null)
				return false;

			if (this.qEngineObjectID != x.qEngineObjectID)
				return false;
			if (this.qItemID != x.qItemID)
				return false;

			return true;
		}

		/// <summary>
		/// Hashes the same members Equals compares. A null qEngineObjectID yields a 0 term, so only
		/// qItemID's hash times 397 remains, wrapping unchecked.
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
