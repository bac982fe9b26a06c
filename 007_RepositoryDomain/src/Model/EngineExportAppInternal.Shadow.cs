/*
 * Converts an AppInternal to an export data contract and back. To copies the id, engine object id,
 * object type, attributes, content hash, name as title, size and blob id, and always leaves qApp
 * null. From restores those values and resolves dst.App from qApp. Equality and hashing use every
 * member except qApp.
 */
using System;
using System.Runtime.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.Common.Serialization;

namespace Repository.Domain.Model {
	[DataContract]
	[ShadowObject]
	public class EngineExportAppInternal
	{
		[DataMember(Name = "qID")]
		public Guid qID { get; set; }
		[DataMember(Name = "qEngineObjectID")]
		public string qEngineObjectID { get; set; }
		[DataMember(Name = "qEngineObjectType")]
		public string qEngineObjectType { get; set; }
		[DataMember(Name = "qAttributes")]
		public string qAttributes { get; set; }
		[DataMember(Name = "qContentHash")]
		public string qContentHash { get; set; }
		[DataMember(Name = "title")]
		public string title { get; set; }
		/// <summary>
		/// The app is an EngineApp, not an export shape. To always leaves it null, and only From
		/// reads it.
		/// </summary>
		[DataMember(Name = "qApp")]
		public EngineApp qApp { get; set; }
		[DataMember(Name = "qSize")]
		public long qSize { get; set; }
		/// <summary>
		/// The contract name here is qAppObjectBlobId, while the domain property it maps to is
		/// AppInternalBlobId.
		/// </summary>
		[DataMember(Name = "qAppObjectBlobId")]
		public string qAppObjectBlobId { get; set; }

        [NonSerialized]
        private SerializationContextFlags _serializationContext;
        public SerializationContextFlags SerializationContext { get { return _serializationContext; } set { _serializationContext = value; } }

        public static EngineExportAppInternal To(AppInternal src) {
            var result = new EngineExportAppInternal();

            result.qID = src.ID;
            result.qEngineObjectID = src.EngineObjectId;
            result.qEngineObjectType = src.EngineObjectType;
            result.qAttributes = src.Attributes;
            result.qContentHash = src.ContentHash;
            // The domain Name is carried as title.
            result.title = src.Name;
            
            // With qApp null, a To result fed straight into From leaves dst.App null.
            result.qApp = null;
            
            result.qSize = src.Size;
            result.qAppObjectBlobId = src.AppInternalBlobId;
            
            result.SerializationContext = src.SerializationContext;

			return result;
		}

		/// <summary>
		/// Members are assigned in declaration order, with App resolved between Name and Size. The
		/// cache is touched only when qApp is non-null, and it is also passed on to EngineApp.From.
		/// </summary>
		public static void From(EngineExportAppInternal src, AppInternal dst, ICachedEntity cache)
		{
			dst.ID = src.qID;
			dst.EngineObjectId = src.qEngineObjectID;
			dst.EngineObjectType = src.qEngineObjectType;
			dst.Attributes = src.qAttributes;
			dst.ContentHash = src.qContentHash;
			dst.Name = src.title;
			
		    // When a cache for this shape is initialized, the App comes from it by qApp.qID,
		    // swapped for its ToMutable form; if it is missing there, or without that cache, the
		    // embedded EngineApp is copied into a new App. A null qApp clears dst.App.
		    if (src.qApp != null) {
                // The lookup is gated on this shadow type's cache state, not on App's.
                if (cache.IsInitialized<EngineExportAppInternal>()) {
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
			// Maps qAppObjectBlobId back onto AppInternalBlobId, the reverse of To.
			dst.AppInternalBlobId = src.qAppObjectBlobId;
		}

		/// <summary>
		/// qSize defaults to -1 rather than 0, and qID to Guid.Empty. The strings default to empty
		/// and qApp to null.
		/// </summary>
		public EngineExportAppInternal() : base()
		{
            qEngineObjectID = "";
            qEngineObjectType = "";
            qAttributes = "";
            qContentHash = "";
            title = "";
            qSize = -1;
            qAppObjectBlobId = "";
        }

		/// <summary>
		/// qApp is ignored, so internals that differ only in their app count as equal. Strings
		/// compare by value, and null matches only null.
		/// </summary>
		public override bool Equals(object obj) {
			var x = obj as EngineExportAppInternal;
			if (x == null)
				return false;

			if (this.qID != x.qID)
				return false;
			if (this.qEngineObjectID != x.qEngineObjectID)
				return false;
			if (this.qEngineObjectType != x.qEngineObjectType)
				return false;
			if (this.qAttributes != x.qAttributes)
				return false;
			if (this.qContentHash != x.qContentHash)
				return false;
			if (this.title != x.title)
				return false;
			
			
			if (this.qSize != x.qSize)
				return false;
			if (this.qAppObjectBlobId != x.qAppObjectBlobId)
				return false;

			return true;
		}

		/// <summary>
		/// Draws on the same members as Equals, with 0 for each null string. For a fresh instance
		/// the qSize term vanishes, since long -1 hashes to (-1) ^ (-1) = 0.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int result = 0;

				result = result ^ (this.qID.GetHashCode() * 397);
				result = result ^ ((this.qEngineObjectID != null ? this.qEngineObjectID.GetHashCode() : 0) * 397);
				result = result ^ ((this.qEngineObjectType != null ? this.qEngineObjectType.GetHashCode() : 0) * 397);
				result = result ^ ((this.qAttributes != null ? this.qAttributes.GetHashCode() : 0) * 397);
				result = result ^ ((this.qContentHash != null ? this.qContentHash.GetHashCode() : 0) * 397);
				result = result ^ ((this.title != null ? this.title.GetHashCode() : 0) * 397);
				
				
				result = result ^ (this.qSize.GetHashCode() * 397);
				result = result ^ ((this.qAppObjectBlobId != null ? this.qAppObjectBlobId.GetHashCode() : 0) * 397);

			    return result;
			}
		}
	}
}
