/*
 * Holds an app data segment as a data contract and maps it to and from the AppDataSegment domain
 * type. To leaves the nested app empty. From resolves the nested app into dst.App, either through
 * the cache or by building a new App with EngineApp.From, which passes the same cache along. The
 * constructor sets defaults, and Equals and GetHashCode cover every contract field except qApp.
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
	public class EngineAppDataSegment
	{
		[NonSerialized]
		private SerializationContextFlags _serializationContext;

		[DataMember(Name = "qID")]
		public System.Guid qID { get; set; }

		[DataMember(Name = "qEngineObjectID")]
		public string qEngineObjectID { get; set; }

		[DataMember(Name = "qContentHash")]
		public string qContentHash { get; set; }

		[DataMember(Name = "qMetaDataObject")]
		public string qMetaDataObject { get; set; }

		[DataMember(Name = "title")]
		public string title { get; set; }

		/// <summary>
		/// To always sets this to null; From reads it to decide what dst.App becomes.
		/// </summary>
		[DataMember(Name = "qApp")]
		public EngineApp qApp { get; set; }

		[DataMember(Name = "privileges")]
		public string[] privileges { get; set; }

		[DataMember(Name = "createdDate")]
		public System.DateTime createdDate { get; set; }

		[DataMember(Name = "modifiedDate")]
		public System.DateTime modifiedDate { get; set; }

		/// <summary>
		/// Starts at -1 from the constructor, unlike EngineApp.qFileSize, which starts at 0.
		/// </summary>
		[DataMember(Name = "qSize")]
		public long qSize { get; set; }

		[DataMember(Name = "qAppDataSegmentBlobId")]
		public string qAppDataSegmentBlobId { get; set; }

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
		/// The domain Name goes into title, and the app reference is not carried over, so a segment
		/// built here serializes without a nested app.
		/// </summary>
		public static EngineAppDataSegment To(AppDataSegment src)
		{
			return new EngineAppDataSegment()
			{
				qID = src.ID,
				qEngineObjectID = src.EngineObjectId,
				qContentHash = src.ContentHash,
				qMetaDataObject = src.MetaDataObject,
				title = src.Name,
				qApp = null,
				privileges = src.Privileges,
				createdDate = src.CreatedDate,
				modifiedDate = src.ModifiedDate,
				qSize = src.Size,
				qAppDataSegmentBlobId = src.AppDataSegmentBlobId,
				SerializationContext = src.SerializationContext,
			};
		}
		/// <summary>
		/// Writes onto an existing dst. The cache branch is chosen by IsInitialized for
		/// EngineAppDataSegment, not for App.
		/// </summary>
		public static void From(EngineAppDataSegment src, AppDataSegment dst, ICachedEntity cache)
		{
			dst.ID = src.qID;
			dst.EngineObjectId = src.qEngineObjectID;
			dst.ContentHash = src.qContentHash;
			dst.MetaDataObject = src.qMetaDataObject;
			dst.Name = src.title;
			if (src.qApp != null)
			{
				// With an initialized cache, only qApp.qID is used to look up the app. A cache
				// miss builds it from the nested engine data. A hit is taken through ToMutable
				// before it is stored on dst.
				if (cache.IsInitialized<EngineAppDataSegment>())
				{
					// Looks the app up by its ID alone; the other nested fields matter only on a
					// miss.
					dst.App = cache.Get<App>(src.qApp.qID);
					if (dst.App == null)
					{
						// On a miss a fresh App is filled from the nested engine app, so dst gets
						// an app object even when the cache has none.
						dst.App = new App();
						EngineApp.From(src.qApp, dst.App, cache);
					}
					else
						dst.App = dst.App.ToMutable();
				}
				else
				{
					// With no initialized cache, each call builds its own App, so two segments
					// pointing to one app get separate App objects.
					dst.App = new App();
					EngineApp.From(src.qApp, dst.App, cache);
				}
			}
			else
				dst.App = null;
			dst.Privileges = src.privileges;
			dst.CreatedDate = src.createdDate;
			dst.Size = src.qSize;
			dst.AppDataSegmentBlobId = src.qAppDataSegmentBlobId;
		}

		#endregion

		/// <summary>
		/// qID keeps Guid.Empty, and privileges and both dates are left at their type defaults.
		/// </summary>
		public EngineAppDataSegment()
		{
			// Defaults
			this.qEngineObjectID = "";
			this.qContentHash = "";
			this.qMetaDataObject = "";
			this.title = "";
			this.qApp = null;
			// The only non-empty default here; an unset segment reads as -1, not 0.
			this.qSize = (-1L);
			this.qAppDataSegmentBlobId = "";
		}
		/// <summary>
		/// qApp is not compared, so segments that differ only in their app are equal; privileges is
		/// compared by array reference, and strings are compared ordinally with null matching only
		/// null.
		/// </summary>
		public override bool Equals(object obj)
		{
			var that = obj as EngineAppDataSegment;
			return that != null
			    && this.qID.Equals(that.qID)
			&& (this.qEngineObjectID == null ? that.qEngineObjectID == null : this.qEngineObjectID.Equals(that.qEngineObjectID))
			&& (this.qContentHash == null ? that.qContentHash == null : this.qContentHash.Equals(that.qContentHash))
			&& (this.qMetaDataObject == null ? that.qMetaDataObject == null : this.qMetaDataObject.Equals(that.qMetaDataObject))
			&& (this.title == null ? that.title == null : this.title.Equals(that.title))
			&& (this.privileges == null ? that.privileges == null : this.privileges.Equals(that.privileges))
			    && this.createdDate.Equals(that.createdDate)
			    && this.modifiedDate.Equals(that.modifiedDate)
			    && this.qSize.Equals(that.qSize)
			&& (this.qAppDataSegmentBlobId == null ? that.qAppDataSegmentBlobId == null : this.qAppDataSegmentBlobId.Equals(that.qAppDataSegmentBlobId));
		}
		/// <summary>
		/// Uses the same fields as Equals, each hash multiplied by 397 and XORed in, so equal
		/// segments get equal hashes whatever their qApp.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int hash = 0;
				hash ^= this.qID.GetHashCode() * 397;
				hash ^= (this.qEngineObjectID != null ? this.qEngineObjectID.GetHashCode() : 0) * 397;
				hash ^= (this.qContentHash != null ? this.qContentHash.GetHashCode() : 0) * 397;
				hash ^= (this.qMetaDataObject != null ? this.qMetaDataObject.GetHashCode() : 0) * 397;
				hash ^= (this.title != null ? this.title.GetHashCode() : 0) * 397;
				hash ^= (this.privileges != null ? this.privileges.GetHashCode() : 0) * 397;
				hash ^= this.createdDate.GetHashCode() * 397;
				hash ^= this.modifiedDate.GetHashCode() * 397;
				hash ^= this.qSize.GetHashCode() * 397;
				hash ^= (this.qAppDataSegmentBlobId != null ? this.qAppDataSegmentBlobId.GetHashCode() : 0) * 397;
				return hash;
			}
		}
	}
}
