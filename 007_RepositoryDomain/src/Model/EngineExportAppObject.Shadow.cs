/*
 * Translates an AppObject into an export data contract and back. To copies the id, engine object
 * id, content hash, attributes, name as title, object type as qType, size and blob id, and always
 * leaves qApp null. From writes them back and resolves dst.App from qApp through the cache or
 * EngineApp.From. Every member but qApp feeds equality and the hash.
 */
using System;
using System.Runtime.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.Common.Serialization;

namespace Repository.Domain.Model {
	[DataContract]
	[ShadowObject]
	public class EngineExportAppObject
	{
		[DataMember(Name = "qID")]
		public Guid qID { get; set; }
		[DataMember(Name = "qEngineObjectID")]
		public string qEngineObjectID { get; set; }
		[DataMember(Name = "qContentHash")]
		public string qContentHash { get; set; }
		[DataMember(Name = "qAttributes")]
		public string qAttributes { get; set; }
		[DataMember(Name = "title")]
		public string title { get; set; }
		[DataMember(Name = "qType")]
		public string qType { get; set; }
		/// <summary>
		/// The app is stored as an EngineApp, never set by To and read only in From.
		/// </summary>
		[DataMember(Name = "qApp")]
		public EngineApp qApp { get; set; }
		[DataMember(Name = "qSize")]
		public long qSize { get; set; }
		[DataMember(Name = "qAppObjectBlobId")]
		public string qAppObjectBlobId { get; set; }

        [NonSerialized]
        private SerializationContextFlags _serializationContext;
        public SerializationContextFlags SerializationContext { get { return _serializationContext; } set { _serializationContext = value; } }

        public static EngineExportAppObject To(AppObject src) {
            var result = new EngineExportAppObject();

            result.qID = src.ID;
            result.qEngineObjectID = src.EngineObjectId;
            result.qContentHash = src.ContentHash;
            result.qAttributes = src.Attributes;
            // Name and ObjectType travel under the contract names title and qType.
            result.title = src.Name;
            result.qType = src.ObjectType;
            
            // Because qApp stays null, running this result through From sets dst.App to null.
            result.qApp = null;
            
            result.qSize = src.Size;
            result.qAppObjectBlobId = src.AppObjectBlobId;
            
            result.SerializationContext = src.SerializationContext;

			return result;
		}

		/// <summary>
		/// Members are copied in declaration order, with App handled between ObjectType and Size.
		/// The cache is used only when qApp is present, and it is then handed on to EngineApp.From.
		/// </summary>
		public static void From(EngineExportAppObject src, AppObject dst, ICachedEntity cache)
		{
			dst.ID = src.qID;
			dst.EngineObjectId = src.qEngineObjectID;
			dst.ContentHash = src.qContentHash;
			dst.Attributes = src.qAttributes;
			dst.Name = src.title;
			dst.ObjectType = src.qType;
			
		    // If this shape's cache is initialized, the App is looked up by qApp.qID and swapped
		    // for its ToMutable form; when absent, or without that cache, one is built from the
		    // embedded EngineApp. A null qApp clears dst.App.
		    if (src.qApp != null) {
                // The type argument is this shadow type, so the App lookup depends on this shape's
                // cache state.
                if (cache.IsInitialized<EngineExportAppObject>()) {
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
			dst.AppObjectBlobId = src.qAppObjectBlobId;
		}

		/// <summary>
		/// qSize begins at -1 rather than 0 and qID at Guid.Empty. The strings begin empty and qApp
		/// null.
		/// </summary>
		public EngineExportAppObject() : base()
		{
            qEngineObjectID = "";
            qContentHash = "";
            qAttributes = "";
            title = "";
            qType = "";
            qSize = -1;
            qAppObjectBlobId = "";
        }

		/// <summary>
		/// qApp is skipped, so objects that differ only in their app compare equal. Strings compare
		/// by value through ==.
		/// </summary>
		public override bool Equals(object obj) {
			var x = obj as EngineExportAppObject;
			if (x == null)
				return false;

			if (this.qID != x.qID)
				return false;
			if (this.qEngineObjectID != x.qEngineObjectID)
				return false;
			if (this.qContentHash != x.qContentHash)
				return false;
			if (this.qAttributes != x.qAttributes)
				return false;
			if (this.title != x.title)
				return false;
			if (this.qType != x.qType)
				return false;
			
			if (this.qSize != x.qSize)
				return false;
			if (this.qAppObjectBlobId != x.qAppObjectBlobId)
				return false;

			return true;
		}

		/// <summary>
		/// Covers the same members as Equals, with 0 for each null string. A fresh instance's qSize
		/// of -1 adds 0, because long -1 hashes to (-1) ^ (-1) = 0.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int result = 0;

				result = result ^ (this.qID.GetHashCode() * 397);
				result = result ^ ((this.qEngineObjectID != null ? this.qEngineObjectID.GetHashCode() : 0) * 397);
				result = result ^ ((this.qContentHash != null ? this.qContentHash.GetHashCode() : 0) * 397);
				result = result ^ ((this.qAttributes != null ? this.qAttributes.GetHashCode() : 0) * 397);
				result = result ^ ((this.title != null ? this.title.GetHashCode() : 0) * 397);
				result = result ^ ((this.qType != null ? this.qType.GetHashCode() : 0) * 397);
				
				result = result ^ (this.qSize.GetHashCode() * 397);
				result = result ^ ((this.qAppObjectBlobId != null ? this.qAppObjectBlobId.GetHashCode() : 0) * 397);

			    return result;
			}
		}
	}
}
