using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Security;
using System.Security.Cryptography.X509Certificates;

using Repository.Domain.Model;

using Garvovex.Sense.ExtendedFramework;




namespace Repository.Domain.Model
{
	/// <summary>
	/// Entity type SystemInfo detailed information.
	/// </summary>
	public class InnerSystemInfo : AbstractRepositoryRootObject
	{
		/// <summary>
		/// While true, every setter throws; a new instance starts editable.
		/// </summary>
		public bool Immutable = false;

		public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
		public System.Guid _id;
		public System.DateTime _createdDate;
		public System.DateTime _modifiedDate;
		public string _modifiedByUserName;
		public long _seedDataVersion;
		public string _productVersion;
		public string _defaultAppVersion;


		/// <summary>
		/// Readonly in mutable object. Required. Unique entity ID.
		/// </summary>
		public override System.Guid ID { 
			get {
				return _id;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemInfo", "id"); 
				}
				_id = value;
			}
		}
		

		/// <summary>
		/// Readonly in mutable object. Specifies the entity creation time.
		/// </summary>
		public override System.DateTime CreatedDate { 
			get {
				return _createdDate;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemInfo", "createdDate"); 
				}
				_createdDate = value;
			}
		}
		

		/// <summary>
		/// Readonly in mutable object. Specifies the entity last updated time.
		/// </summary>
		public override System.DateTime ModifiedDate { 
			get {
				return _modifiedDate;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemInfo", "modifiedDate"); 
				}
				_modifiedDate = value;
			}
		}
		

		/// <summary>
		/// Readonly in mutable object. Specifies the user that last modified the entity.
		/// </summary>
		public override string ModifiedByUserName { 
			get {
				return _modifiedByUserName;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemInfo", "modifiedByUserName"); 
				}
				_modifiedByUserName = value;
			}
		}
		

		/// <summary>
		/// Readonly in mutable object. Required. Version number of the applied seed.
		/// </summary>
		public virtual long SeedDataVersion { 
			get {
				return _seedDataVersion;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemInfo", "seedDataVersion"); 
				}
				_seedDataVersion = value;
			}
		}
		

		/// <summary>
		/// Readonly in mutable object. Required. The version of QRS.
		/// </summary>
		public virtual string ProductVersion { 
			get {
				return _productVersion;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemInfo", "productVersion"); 
				}
				_productVersion = value;
			}
		}
		

		/// <summary>
		/// Readonly in mutable object. Required. The version of the last deployed Default app.
		/// </summary>
		public virtual string DefaultAppVersion { 
			get {
				return _defaultAppVersion;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemInfo", "defaultAppVersion"); 
				}
				_defaultAppVersion = value;
			}
		}
		
		/// <summary>
		/// SeedDataVersion starts at zero, the version strings at "" and dates at
		/// DateTimeUtilities.SQLMinValue.
		/// </summary>
		public InnerSystemInfo()
		{
			// Init properties
			_id = new System.Guid();
			_createdDate = DateTimeUtilities.SQLMinValue;
			_modifiedDate = DateTimeUtilities.SQLMinValue;
			_modifiedByUserName = "";
			_productVersion = "";
			_defaultAppVersion = "";

		}
		/// <summary>
		/// Creates a mutable copy of the current object.
		/// </summary>
		public InnerSystemInfo ToMutable()
		{
			// An already editable object is returned without copying.
			if(!Immutable)
			{
				return this;
			}
		
			// A plain field copy, since this entity holds no linked items to convert.
			var newEntity = new InnerSystemInfo();
			newEntity._cache = _cache;
			newEntity.ID = this.ID;
			newEntity.CreatedDate = this.CreatedDate;
			newEntity.ModifiedDate = this.ModifiedDate;
			newEntity.ModifiedByUserName = this.ModifiedByUserName;
			newEntity.SeedDataVersion = this.SeedDataVersion;
			newEntity.ProductVersion = this.ProductVersion;
			newEntity.DefaultAppVersion = this.DefaultAppVersion;
			// Privileges is shared by reference, not copied.
			newEntity.Privileges = this.Privileges;

			// Set only after the copy is filled in, since the setters reject writes once it is
			// true.
			newEntity.Immutable = false;		
			return newEntity;
		}

		/// <summary>
		/// No related ids exist here; always Guid.Empty.
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			return Guid.Empty;
		}
		public override System.Collections.Generic.List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			return new List<Tuple<Type, Guid>>();
		}

		#region Helper methods for collections

		#endregion

		

		#region Helper methods for references

		#endregion

	}
}
