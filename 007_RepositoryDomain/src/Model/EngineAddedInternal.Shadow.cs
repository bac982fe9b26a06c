/*
 * Holds an AppInternal's engine object id and item Guid as a data contract. To reads both from an
 * internal, From writes them back into an existing one, and equality and hashing use just these
 * two members.
 */
using System;
using System.Runtime.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.Common.Serialization;

namespace Repository.Domain.Model {
	[DataContract]
	[ShadowObject]
	public class EngineAddedInternal
	{
		[DataMember(Name = "qEngineObjectID")]
		public string qEngineObjectID { get; set; }
		[DataMember(Name = "qItemID")]
		public Guid qItemID { get; set; }

        /// <summary>
        /// The context is not a DataMember; To copies it over from the AppInternal it reads.
        /// </summary>
        [NonSerialized]
        private SerializationContextFlags _serializationContext;
        public SerializationContextFlags SerializationContext { get { return _serializationContext; } set { _serializationContext = value; } }

        public static EngineAddedInternal To(AppInternal src) {
            var result = new EngineAddedInternal();

            result.qEngineObjectID = src.EngineObjectId;
            result.qItemID = src.ID;
            
            result.SerializationContext = src.SerializationContext;

			return result;
		}

		/// <summary>
		/// Writes EngineObjectId and ID onto dst and nothing more; cache goes unused, and the other
		/// fields of dst are untouched.
		/// </summary>
		public static void From(EngineAddedInternal src, AppInternal dst, ICachedEntity cache)
		{
			dst.EngineObjectId = src.qEngineObjectID;
			dst.ID = src.qItemID;
		}

		public EngineAddedInternal() : base()
		{
            qEngineObjectID = "";
        }

		public override bool Equals(object obj) {
			var x = obj as EngineAddedInternal;
			if (x == null)
				return false;

			if (this.qEngineObjectID != x.qEngineObjectID)
				return false;
			if (this.qItemID != x.qItemID)
				return false;

			return true;
		}

		/// <summary>
		/// Both members used by Equals feed the hash. A null qEngineObjectID contributes 0, so the
		/// result becomes qItemID's hash times 397 under unchecked wraparound.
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
