/*
 * Describes one change to an app data segment as an operation, the item's ID and an optional full
 * segment. Setting SerializationContext also sets it on the segment when one is present. Equals
 * and GetHashCode use only the operation and the item ID.
 */
using Garvovex.Sense.Common.Serialization;
using Repository.Domain.Attributes;
using System;
using System.Runtime.Serialization;

namespace Repository.Domain.Model
{
	[DataContract]
	[ShadowObject]
	public class EngineAppDataSegmentChange
	{
		[NonSerialized]
		private SerializationContextFlags _serializationContext;

		[DataMember(Name = "qOperation")]
		public QOperationEnum QOperation { get; set; }

		[DataMember(Name = "qItemID")]
		public System.Guid QItemID { get; set; }

		[DataMember(Name = "qItem")]
		public virtual EngineAppDataSegment QItem { get; set; }

		public SerializationContextFlags SerializationContext
		{
			get
			{
				return _serializationContext;
			}
			// A null QItem is skipped, so entries without a full segment are still valid here.
			set
			{
				_serializationContext = value;
				if (QItem != null)
                    {
                    QItem.SerializationContext = value;
                }
			}
		}
		/// <summary>
		/// QItem is ignored, so two entries with the same operation and ID are equal even if their
		/// segments differ.
		/// </summary>
		public override bool Equals(object obj)
		{
			var that = obj as EngineAppDataSegmentChange;
			return that != null
			    && this.QOperation.Equals(that.QOperation)
			    && this.QItemID.Equals(that.QItemID);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				int hash = 0;
				hash ^= this.QOperation.GetHashCode() * 397;
				hash ^= this.QItemID.GetHashCode() * 397;
				return hash;
			}
		}
	}
}
