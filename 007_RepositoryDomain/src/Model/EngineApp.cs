/*
 * Holds an app as a data contract whose wire names come from the DataMember attributes, and maps
 * it to and from the App domain type. To builds a new instance from an App, and From writes values
 * onto an App the caller already has. The SerializationContext setter passes one flag value down
 * to the nested privilege, stream and custom-property objects. The constructor fills defaults.
 * Equals and GetHashCode cover the plain fields and CanCreateDataConnections, but leave out the
 * owner and every nested object.
 */
using Garvovex.Sense.Common.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Repository.Domain.Model
{
	[DataContract]
	[ShadowObject]
	public class EngineApp
	{
		/// <summary>
		/// Carries no DataMember, so it is not part of the contract and is only reached through
		/// SerializationContext.
		/// </summary>
		[NonSerialized]
		private SerializationContextFlags _serializationContext;

		[DataMember(Name = "qID")]
		public System.Guid qID { get; set; }

		[DataMember(Name = "qName")]
		public string qName { get; set; }

		[DataMember(Name = "createdDate")]
		public System.DateTime createdDate { get; set; }

		[DataMember(Name = "modifiedDate")]
		public System.DateTime modifiedDate { get; set; }

		[DataMember(Name = "published")]
		public bool published { get; set; }

		[DataMember(Name = "publishTime")]
		public System.DateTime publishTime { get; set; }

		[DataMember(Name = "privileges")]
		public string[] privileges { get; set; }

		[DataMember(Name = "description")]
		public string description { get; set; }

		[DataMember(Name = "qLastReloadTime")]
		public System.DateTime qLastReloadTime { get; set; }

		[DataMember(Name = "qFileSize")]
		public long qFileSize { get; set; }

		[DataMember(Name = "qThumbnail")]
		public string qThumbnail { get; set; }

		/// <summary>
		/// Holds the domain User itself, not an engine-side wrapper; To copies the reference, and
		/// From copies it back only when it is not null.
		/// </summary>
		[DataMember(Name = "qOwner")]
		public virtual global::Repository.Domain.Model.User qOwner { get; set; }

		[DataMember(Name = "qSavedInProductVersion")]
		public string qSavedInProductVersion { get; set; }

		[DataMember(Name = "qMigrationHash")]
		public string qMigrationHash { get; set; }

		[DataMember(Name = "dynamicColor")]
		public string dynamicColor { get; set; }

		/// <summary>
		/// Neither To nor From touches Create, Stream or QCustomProperties, so they stay null
		/// unless a caller sets them; the SerializationContext setter is their only other use here.
		/// </summary>
		[DataMember(Name = "create")]
		public virtual List<EngineResourcePrivileges> Create { get; set; }

		[DataMember(Name = "stream")]
		public virtual EngineDummyStream Stream { get; set; }

		/// <summary>
		/// Not mapped by To or From, yet it takes part in Equals and GetHashCode.
		/// </summary>
		[DataMember(Name = "canCreateDataConnections")]
		public bool CanCreateDataConnections { get; set; }

		[DataMember(Name = "qCustomProperties")]
		public virtual List<EngineCustomProperty> QCustomProperties { get; set; }

		public SerializationContextFlags SerializationContext
		{
			get
			{
				return _serializationContext;
			}
			// Sets this object's own flag first, then copies the same value into each child that
			// exists at that moment; null collections are skipped. Children attached after this
			// call keep their old flag, so set the context after the graph is filled. In To the
			// initializer assigns it while Create, Stream and QCustomProperties are still null, so
			// only this object's flag is set.
			set
			{
				_serializationContext = value;
				if (Create != null)
					Create.ForEach(x => x.SerializationContext = value);
				if (Stream != null)
					Stream.SerializationContext = value;
				if (QCustomProperties != null)
					QCustomProperties.ForEach(x => x.SerializationContext = value);
			}
		}
		#region To Domain Model

		/// <summary>
		/// Copies each mapped field straight across, so reference values such as privileges and
		/// qOwner are shared with src, not duplicated.
		/// </summary>
		public static EngineApp To(App src)
		{
			return new EngineApp()
			{
				qID = src.ID,
				qName = src.Name,
				createdDate = src.CreatedDate,
				modifiedDate = src.ModifiedDate,
				published = src.Published,
				publishTime = src.PublishTime,
				privileges = src.Privileges,
				description = src.Description,
				qLastReloadTime = src.LastReloadTime,
				qFileSize = src.FileSize,
				qThumbnail = src.Thumbnail,
				qOwner = src.Owner,
				qSavedInProductVersion = src.SavedInProductVersion,
				qMigrationHash = src.MigrationHash,
				dynamicColor = src.DynamicColor,
				SerializationContext = src.SerializationContext,
			};
		}
		/// <summary>
		/// Overwrites the mapped fields of dst in place rather than returning a new App, so any App
		/// field not listed here keeps its earlier value.
		/// </summary>
		public static void From(EngineApp src, App dst, ICachedEntity cache)
		{
			dst.ID = src.qID;
			dst.Name = src.qName;
			dst.CreatedDate = src.createdDate;
			dst.Published = src.published;
			dst.PublishTime = src.publishTime;
			dst.Privileges = src.privileges;
			dst.Description = src.description;
			dst.LastReloadTime = src.qLastReloadTime;
			dst.FileSize = src.qFileSize;
			dst.Thumbnail = src.qThumbnail;
			// A null owner on the engine side leaves dst.Owner as it was instead of clearing it.
			if (src.qOwner != null)
                    { 
                    dst.Owner = src.qOwner;
                }
			dst.SavedInProductVersion = src.qSavedInProductVersion;
			dst.MigrationHash = src.qMigrationHash;
			dst.DynamicColor = src.dynamicColor;
		}

		#endregion

		/// <summary>
		/// qID, createdDate and modifiedDate are not set here, so they keep Guid.Empty and
		/// DateTime.MinValue, and privileges stays null.
		/// </summary>
		public EngineApp()
		{
			// Defaults
			this.qName = "";
			this.published = false;
			// Parses the string with the invariant culture, which yields a DateTime of kind
			// Unspecified, then rebuilds it from its ticks with DateTimeKind.Utc; the clock value
			// is the same and only the Kind changes.
			this.publishTime = new DateTime(((System.DateTime)System.ComponentModel.TypeDescriptor.GetConverter(typeof(System.DateTime)).ConvertFromInvariantString("01/01/1753 00:00:00")).Ticks, DateTimeKind.Utc);
			this.description = "";
			// The same conversion as publishTime, so both fields start with the same UTC value.
			this.qLastReloadTime = new DateTime(((System.DateTime)System.ComponentModel.TypeDescriptor.GetConverter(typeof(System.DateTime)).ConvertFromInvariantString("01/01/1753 00:00:00")).Ticks, DateTimeKind.Utc);
			this.qFileSize = 0L;
			this.qThumbnail = "";
			this.qSavedInProductVersion = "";
			this.qMigrationHash = "";
			this.dynamicColor = "";
		}
		/// <summary>
		/// Strings are compared with string.Equals, which is ordinal, and a null equals only null.
		/// The privileges array is compared by reference, so two arrays with the same items count
		/// as different. The DateTime comparisons look at ticks only, so the Kind does not matter.
		/// </summary>
		public override bool Equals(object obj)
		{
			var that = obj as EngineApp;
			return that != null
			    && this.qID.Equals(that.qID)
			&& (this.qName == null ? that.qName == null : this.qName.Equals(that.qName))
			    && this.createdDate.Equals(that.createdDate)
			    && this.modifiedDate.Equals(that.modifiedDate)
			    && this.published.Equals(that.published)
			    && this.publishTime.Equals(that.publishTime)
			&& (this.privileges == null ? that.privileges == null : this.privileges.Equals(that.privileges))
			&& (this.description == null ? that.description == null : this.description.Equals(that.description))
			    && this.qLastReloadTime.Equals(that.qLastReloadTime)
			    && this.qFileSize.Equals(that.qFileSize)
			&& (this.qThumbnail == null ? that.qThumbnail == null : this.qThumbnail.Equals(that.qThumbnail))
			&& (this.qSavedInProductVersion == null ? that.qSavedInProductVersion == null : this.qSavedInProductVersion.Equals(that.qSavedInProductVersion))
			&& (this.qMigrationHash == null ? that.qMigrationHash == null : this.qMigrationHash.Equals(that.qMigrationHash))
			&& (this.dynamicColor == null ? that.dynamicColor == null : this.dynamicColor.Equals(that.dynamicColor))
			    && this.CanCreateDataConnections.Equals(that.CanCreateDataConnections);
		}

		/// <summary>
		/// XORs each field's hash multiplied by 397, so the result does not depend on the order of
		/// the terms. It hashes exactly the fields Equals compares, which keeps equal objects on
		/// equal hashes; privileges again uses the array reference.
		/// </summary>
		public override int GetHashCode()
		{
			// Lets the multiplications by 397 wrap on overflow instead of throwing in a checked
			// build.
			unchecked
			{
				int hash = 0;
				hash ^= this.qID.GetHashCode() * 397;
				hash ^= (this.qName != null ? this.qName.GetHashCode() : 0) * 397;
				hash ^= this.createdDate.GetHashCode() * 397;
				hash ^= this.modifiedDate.GetHashCode() * 397;
				hash ^= this.published.GetHashCode() * 397;
				hash ^= this.publishTime.GetHashCode() * 397;
				hash ^= (this.privileges != null ? this.privileges.GetHashCode() : 0) * 397;
				hash ^= (this.description != null ? this.description.GetHashCode() : 0) * 397;
				hash ^= this.qLastReloadTime.GetHashCode() * 397;
				hash ^= this.qFileSize.GetHashCode() * 397;
				hash ^= (this.qThumbnail != null ? this.qThumbnail.GetHashCode() : 0) * 397;
				hash ^= (this.qSavedInProductVersion != null ? this.qSavedInProductVersion.GetHashCode() : 0) * 397;
				hash ^= (this.qMigrationHash != null ? this.qMigrationHash.GetHashCode() : 0) * 397;
				hash ^= (this.dynamicColor != null ? this.dynamicColor.GetHashCode() : 0) * 397;
				hash ^= this.CanCreateDataConnections.GetHashCode() * 397;
				return hash;
			}
		}
	}
}
