/*
 * Maps an AppDataSegment to an export data contract and back. To copies the id, engine object id,
 * content hash, metadata, name as title, size and blob id, and always leaves qApp null. From
 * writes those values back and fills dst.App from qApp, either through the cache or through
 * EngineApp.From. Equality and hashing cover every member except qApp.
 */
using System;
using System.Runtime.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.Common.Serialization;

namespace Repository.Domain.Model {
	[DataContract]
	[ShadowObject]
	public class EngineExportAppDataSegment
	{
		[DataMember(Name = "qID")]
		public Guid qID { get; set; }
		[DataMember(Name = "qEngineObjectID")]
		public string qEngineObjectID { get; set; }
		[DataMember(Name = "qContentHash")]
		public string qContentHash { get; set; }
		[DataMember(Name = "qMetaDataObject")]
		public string qMetaDataObject { get; set; }
		[DataMember(Name = "title")]
		public string title { get; set; }
		/// <summary>
		/// The app is typed as EngineApp rather than an export shape. To never fills it; only From
		/// reads it.
		/// </summary>
		[DataMember(Name = "qApp")]
		public EngineApp qApp { get; set; }
		[DataMember(Name = "qSize")]
		public long qSize { get; set; }
		[DataMember(Name = "qAppDataSegmentBlobId")]
		public string qAppDataSegmentBlobId { get; set; }

        [NonSerialized]
        private SerializationContextFlags _serializationContext;
        public SerializationContextFlags SerializationContext { get { return _serializationContext; } set { _serializationContext = value; } }

        public static EngineExportAppDataSegment To(AppDataSegment src) {
            var result = new EngineExportAppDataSegment();

            result.qID = src.ID;
            result.qEngineObjectID = src.EngineObjectId;
            result.qContentHash = src.ContentHash;
            result.qMetaDataObject = src.MetaDataObject;
            // The domain Name travels under the contract member title.
            result.title = src.Name;
            
            // Since qApp stays null here, passing this result straight to From sets dst.App to
            // null.
            result.qApp = null;
            
            result.qSize = src.Size;
            result.qAppDataSegmentBlobId = src.AppDataSegmentBlobId;
            
            result.SerializationContext = src.SerializationContext;

			return result;
		}

		/// <summary>
		/// Members are written in declaration order, with App resolved between Name and Size. The
		/// cache is consulted only when qApp is set, and it is also handed on to EngineApp.From.
		/// </summary>
		public static void From(EngineExportAppDataSegment src, AppDataSegment dst, ICachedEntity cache)
		{
			dst.ID = src.qID;
			dst.EngineObjectId = src.qEngineObjectID;
			dst.ContentHash = src.qContentHash;
			dst.MetaDataObject = src.qMetaDataObject;
			dst.Name = src.title;
			
		    // With qApp present and a cache initialized for this shape, the App is resolved by
		    // qApp.qID and replaced by its ToMutable form; when it is not found there, or without
		    // that cache, one is built from the embedded EngineApp. An absent qApp clears dst.App.
		    if (src.qApp != null) {
                // The type argument is this shadow type, not App. So whether the lookup by id
                // happens depends on this segment shape's cache state.
                if (cache.IsInitialized<EngineExportAppDataSegment>()) {
                    dst.App = cache.Get<App>(src.qApp.qID);
                    if (dst.App == null) {
                        dst.App = new App();
                        EngineApp.From(src.qApp, dst.App, cache);
                    }
                    else dst.App = dst.App.ToMutable();
                }
                else {
                    dst.App = new App();
                    EngineApp.From(src.qApp, dst.App, cache);
                }
            }
            else dst.App = null;
			
			dst.Size = src.qSize;
			dst.AppDataSegmentBlobId = src.qAppDataSegmentBlobId;
		}

		/// <summary>
		/// qSize starts at -1 rather than 0, qID at Guid.Empty, qApp at null, and every string at
		/// empty.
		/// </summary>
		public EngineExportAppDataSegment() : base()
		{
            qEngineObjectID = "";
            qContentHash = "";
            qMetaDataObject = "";
            title = "";
            qSize = -1;
            qAppDataSegmentBlobId = "";
        }

		/// <summary>
		/// qApp is left out, so segments that differ only in their app compare equal.
		/// </summary>
		public override bool Equals(object obj) {
			var x = obj as EngineExportAppDataSegment;
			if (x == null)
				return false;

			if (this.qID != x.qID)
				return false;
			if (this.qEngineObjectID != x.qEngineObjectID)
				return false;
			if (this.qContentHash != x.qContentHash)
				return false;
			if (this.qMetaDataObject != x.qMetaDataObject)
				return false;
			if (this.title != x.title)
				return false;
			
			
			if (this.qSize != x.qSize)
				return false;
			if (this.qAppDataSegmentBlobId != x.qAppDataSegmentBlobId)
				return false;

			return true;
		}

		/// <summary>
		/// Hashes the same members Equals compares, with 0 for each null string. For a fresh
		/// instance the qSize term is 0, because long -1 hashes to (-1) ^ (-1) = 0.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int result = 0;

				result = result ^ (this.qID.GetHashCode() * 397);
				result = result ^ ((this.qEngineObjectID != null ? this.qEngineObjectID.GetHashCode() : 0) * 397);
				result = result ^ ((this.qContentHash != null ? this.qContentHash.GetHashCode() : 0) * 397);
				result = result ^ ((this.qMetaDataObject != null ? this.qMetaDataObject.GetHashCode() : 0) * 397);
				result = result ^ ((this.title != null ? this.title.GetHashCode() : 0) * 397);
				
				
				result = result ^ (this.qSize.GetHashCode() * 397);
				result = result ^ ((this.qAppDataSegmentBlobId != null ? this.qAppDataSegmentBlobId.GetHashCode() : 0) * 397);

			    return result;
			}
		}
	}
}
