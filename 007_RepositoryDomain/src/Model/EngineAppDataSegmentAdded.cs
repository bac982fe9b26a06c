/*
 * Records that a data segment was added, carrying only its engine object ID and item ID. To copies
 * those two values and the context from an AppDataSegment, and From writes them back onto one,
 * leaving all of its other fields as they were. The context flag is stored but has no children to
 * pass on to. Equals and GetHashCode use both carried fields.
 */
using Garvovex.Sense.Common.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using System;
using System.Runtime.Serialization;

namespace Repository.Domain.Model
{
	[DataContract]
	[ShadowObject]
	public class EngineAppDataSegmentAdded
	{
		[NonSerialized]
		private SerializationContextFlags _serializationContext;

		[DataMember(Name = "qEngineObjectID")]
		public string qEngineObjectID { get; set; }

		[DataMember(Name = "qItemID")]
		public System.Guid qItemID { get; set; }

		public SerializationContextFlags SerializationContext
		{
			get
			{
				return _serializationContext;
			}
			set
			{
				_serializationContext = value;
			}
		}

		#region To Domain Model

		/// <summary>
		/// qItemID takes the domain ID, so the domain ID travels under the wire name qItemID.
		/// </summary>
		public static EngineAppDataSegmentAdded To(AppDataSegment src)
		{
			return new EngineAppDataSegmentAdded()
			{
				qEngineObjectID = src.EngineObjectId,
				qItemID = src.ID,
				SerializationContext = src.SerializationContext,
			};
		}
		/// <summary>
		/// Only EngineObjectId and ID are overwritten on dst.
		/// </summary>
		public static void From(EngineAppDataSegmentAdded src, AppDataSegment dst, ICachedEntity cache)
		{
			dst.EngineObjectId = src.qEngineObjectID;
			dst.ID = src.qItemID;
		}

		#endregion

		public EngineAppDataSegmentAdded()
		{
			// Defaults
			this.qEngineObjectID = "";
		}
		/// <summary>
		/// Equal when both the engine object ID, compared ordinally with null matching null, and
		/// the item GUID match.
		/// </summary>
		public override bool Equals(object obj)
		{
			var that = obj as EngineAppDataSegmentAdded;
			return that != null
			&& (this.qEngineObjectID == null ? that.qEngineObjectID == null : this.qEngineObjectID.Equals(that.qEngineObjectID))
			    && this.qItemID.Equals(that.qItemID);
		}
		public override int GetHashCode()
		{
			unchecked
			{
				int hash = 0;
				hash ^= (this.qEngineObjectID != null ? this.qEngineObjectID.GetHashCode() : 0) * 397;
				hash ^= this.qItemID.GetHashCode() * 397;
				return hash;
			}
		}
	}
}
