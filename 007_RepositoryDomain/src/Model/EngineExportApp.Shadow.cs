/*
 * Maps an App to a flat export data contract and back. To reads the App's id, name, description,
 * reload time, file size, thumbnail, owner, saved product version and color into the q-prefixed
 * members. From writes them into an existing App. Equals and GetHashCode compare every member
 * except qOwner, so two exports that differ only in owner are equal.
 */
using System;
using System.Runtime.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.Common.Serialization;

namespace Repository.Domain.Model {
	[DataContract]
	[ShadowObject]
	public class EngineExportApp
	{
		[DataMember(Name = "qID")]
		public Guid qID { get; set; }
		[DataMember(Name = "qName")]
		public string qName { get; set; }
		[DataMember(Name = "description")]
		public string description { get; set; }
		[DataMember(Name = "qLastReloadTime")]
		public DateTime qLastReloadTime { get; set; }
		[DataMember(Name = "qFileSize")]
		public long qFileSize { get; set; }
		[DataMember(Name = "qThumbnail")]
		public string qThumbnail { get; set; }
		/// <summary>
		/// The owner is held as the domain User type itself rather than a shadow type. It takes no
		/// part in Equals or GetHashCode.
		/// </summary>
		[DataMember(Name = "qOwner")]
		public virtual User qOwner { get; set; }
		[DataMember(Name = "qSavedInProductVersion")]
		public string qSavedInProductVersion { get; set; }
		[DataMember(Name = "dynamicColor")]
		public string dynamicColor { get; set; }

        [NonSerialized]
        private SerializationContextFlags _serializationContext;
        public SerializationContextFlags SerializationContext { get { return _serializationContext; } set { _serializationContext = value; } }

        public static EngineExportApp To(App src) {
            var result = new EngineExportApp();

            result.qID = src.ID;
            result.qName = src.Name;
            result.description = src.Description;
            result.qLastReloadTime = src.LastReloadTime;
            result.qFileSize = src.FileSize;
            result.qThumbnail = src.Thumbnail;
            
            // The Owner reference is assigned as it stands, with no conversion into a shadow type.
            result.qOwner = src.Owner;
            
            result.qSavedInProductVersion = src.SavedInProductVersion;
            result.dynamicColor = src.DynamicColor;
            
            result.SerializationContext = src.SerializationContext;

			return result;
		}

		/// <summary>
		/// Every member overwrites its dst property, nulls included, except qOwner. The cache
		/// parameter is not read.
		/// </summary>
		public static void From(EngineExportApp src, App dst, ICachedEntity cache)
		{
			dst.ID = src.qID;
			dst.Name = src.qName;
			dst.Description = src.description;
			dst.LastReloadTime = src.qLastReloadTime;
			dst.FileSize = src.qFileSize;
			dst.Thumbnail = src.qThumbnail;
			
		    // A null qOwner leaves dst.Owner unchanged instead of clearing it, unlike every other
		    // member here.
		    if (src.qOwner != null) {
                dst.Owner = src.qOwner;
            }
			
			dst.SavedInProductVersion = src.qSavedInProductVersion;
			dst.DynamicColor = src.dynamicColor;
		}

		/// <summary>
		/// New instances start with empty strings and a zero file size rather than nulls. qID stays
		/// Guid.Empty and qOwner stays null.
		/// </summary>
		public EngineExportApp() : base()
		{
            qName = "";
            description = "";
            // The DateTime TypeConverter parses the string with invariant culture, giving midnight
            // on 1 January 1753. SpecifyKind then tags it as Utc without shifting the clock value.
            qLastReloadTime = (DateTime)System.ComponentModel.TypeDescriptor.GetConverter(typeof(DateTime)).ConvertFromInvariantString("01/01/1753 00:00:00");qLastReloadTime = DateTime.SpecifyKind(qLastReloadTime, DateTimeKind.Utc);
            qFileSize = 0;
            qThumbnail = "";
            qSavedInProductVersion = "";
            dynamicColor = "";
        }

		/// <summary>
		/// qOwner is skipped. Strings compare by value through the string == operator, so null
		/// matches only null.
		/// </summary>
		public override bool Equals(object obj) {
			var x = obj as EngineExportApp;
			if (x == null)
				return false;

			if (this.qID != x.qID)
				return false;
			if (this.qName != x.qName)
				return false;
			if (this.description != x.description)
				return false;
			if (this.qLastReloadTime != x.qLastReloadTime)
				return false;
			if (this.qFileSize != x.qFileSize)
				return false;
			if (this.qThumbnail != x.qThumbnail)
				return false;
			
			
			
			if (this.qSavedInProductVersion != x.qSavedInProductVersion)
				return false;
			if (this.dynamicColor != x.dynamicColor)
				return false;

			return true;
		}

		/// <summary>
		/// Uses the same members as Equals, and each null string adds 0. For example, with every
		/// string null and qFileSize 0 the long hash of 0 is 0, so the result is qID's hash times
		/// 397 XOR qLastReloadTime's hash times 397.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int result = 0;

				result = result ^ (this.qID.GetHashCode() * 397);
				result = result ^ ((this.qName != null ? this.qName.GetHashCode() : 0) * 397);
				result = result ^ ((this.description != null ? this.description.GetHashCode() : 0) * 397);
				result = result ^ (this.qLastReloadTime.GetHashCode() * 397);
				result = result ^ (this.qFileSize.GetHashCode() * 397);
				result = result ^ ((this.qThumbnail != null ? this.qThumbnail.GetHashCode() : 0) * 397);
				
				
				
				result = result ^ ((this.qSavedInProductVersion != null ? this.qSavedInProductVersion.GetHashCode() : 0) * 397);
				result = result ^ ((this.dynamicColor != null ? this.dynamicColor.GetHashCode() : 0) * 397);

			    return result;
			}
		}
	}
}
