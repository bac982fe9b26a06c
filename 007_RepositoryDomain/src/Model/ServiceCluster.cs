using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;

namespace Repository.Domain.Model
{
	[Resource(Name = "ServiceCluster", FullName = "ServiceCluster", Operations = Operations.All)]
	[AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete))]
	[DataContract]
	public class ServiceCluster : AbstractRepositoryRootObject, ICopyable<ServiceCluster>, IValidatable<ServiceCluster>, IRebuildableEntity
	{
		private InnerServiceCluster innerObj;

		/// <summary>
		/// Gets or sets the cache this entity is coming from.
		/// </summary>
		/// <value>
		/// The cache.
		/// </value>
		private ICachedEntity _cache
		{
			get => this.innerObj._cache;
			set => this.innerObj._cache = value;
		}

		/// <summary>
		/// Checks if the current entity is mutable. If it is not then throws an exception.
		/// </summary>
		public void CheckIsMutable()
		{
			if (innerObj.Immutable)
			{
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
			}
		}
		[Key]
		[InCondensed]
		[StandardProperty]
		[DataMember(Name = "id")]
		public override Guid ID
		{
			get
			{
return innerObj.ID; 
			}
			set{
			// A null inner object can only occur while an object initializer runs before the
			// constructor's assignment has a chance to matter; the setter creates one so the write
			// does not fail.
			if(innerObj == null) innerObj = new InnerServiceCluster();
			// Writing to an immutable instance does not throw; it replaces the shared inner object
			// with a mutable copy, so cached readers keep the old values. The same pattern applies
			// to every setter below.
			if (innerObj.Immutable) innerObj = innerObj.ToMutable();this.innerObj.ID = value;
			}
		}
		[Required]
		[StandardProperty]
		[DataMember(Name = "createdDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime CreatedDate
		{
			get
			{
return innerObj.CreatedDate; 
			}
			set{
			if(innerObj == null) innerObj = new InnerServiceCluster();
			if (innerObj.Immutable) innerObj = innerObj.ToMutable();this.innerObj.CreatedDate = value;
			}
		}
		[Required]
		[StandardProperty]
		[DataMember(Name = "modifiedDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime ModifiedDate
		{
			get
			{
return innerObj.ModifiedDate; 
			}
			set{
			if(innerObj == null) innerObj = new InnerServiceCluster();
			if (innerObj.Immutable) innerObj = innerObj.ToMutable();this.innerObj.ModifiedDate = value;
			}
		}
		[Required]
		[StandardProperty]
		[MaxLength()]
		[DataMember(Name = "modifiedByUserName")]
		[DefaultValue("")]
		public override string ModifiedByUserName
		{
			get
			{
return innerObj.ModifiedByUserName; 
			}
			set{
			if(innerObj == null) innerObj = new InnerServiceCluster();
			if (innerObj.Immutable) innerObj = innerObj.ToMutable();this.innerObj.ModifiedByUserName = value;
			}
		}
		[Required]
		[InCondensed]
		[MaxLength(128)]
		[DataMember(Name = "name")]
		[DefaultValue("")]
		public virtual System.String Name
		{
			get
			{
return innerObj.Name; 
			}
			set{
			if(innerObj == null) innerObj = new InnerServiceCluster();
			if (innerObj.Immutable) innerObj = innerObj.ToMutable();this.innerObj.Name = value;
			}
		}
		public void SettingsIdSetId(Guid id){
			this.innerObj.SettingsIdSetId(id);
		}
		
		[Child]
		[DataMember(Name = "settings")]
		public virtual Model.ServiceClusterSettings Settings
		{
			get
			{
return innerObj.Settings; 
			}
			set{
			if(innerObj == null) innerObj = new InnerServiceCluster();
			if (innerObj.Immutable) innerObj = innerObj.ToMutable();this.innerObj.Settings = value;
			}
		}
		
		[Navigational]
		public virtual List<Model.ServerNodeConfiguration> ServerNodeConfigurations
		{
			get
			{
return innerObj.ServerNodeConfigurations; 
			}
			set{
			if(innerObj == null) innerObj = new InnerServiceCluster();
			if (innerObj.Immutable) innerObj = innerObj.ToMutable();this.innerObj.ServerNodeConfigurations = value;
			}
		}
		
		public void ServerNodeConfigurationsIdsAddId(Guid id){
			this.innerObj.ServerNodeConfigurationsIdsAddId(id);
		}
		public void ServerNodeConfigurationsIdsDeleteId(Guid id){
			this.innerObj.ServerNodeConfigurationsIdsDeleteId(id);
		}
		

		/// <summary>
		/// Initializes a new instance of the <see cref="ServiceCluster" /> class.
		/// </summary>
		public ServiceCluster()
		{
			this.innerObj = new InnerServiceCluster();
			// new Guid() is Guid.Empty; a real id is expected to be assigned before the object is
			// saved.
			this.ID = new Guid();
			this.CreatedDate = DateTimeUtilities.SQLMinValue;
			this.ModifiedDate = DateTimeUtilities.SQLMinValue;
			this.ModifiedByUserName = "";
			this.Name = "";
			this.ServerNodeConfigurations = new List<Model.ServerNodeConfiguration>();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:Repository.Domain.Model.ServiceCluster" /> class.
		/// </summary>
		/// <param name="repositoryObject">The instance to copy from.</param>
		public ServiceCluster(IRepositoryObject repositoryObject)
			: this(false)
		{
			// The chained constructor creates a default Settings, which Copy may then overwrite.
			this.Copy(repositoryObject, this);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ServiceCluster"/> class.
		/// </summary>
		/// <param name="populateExtensively">if set to <c>true</c> includes children and reference objects.</param>
		public ServiceCluster(bool populateExtensively) : this()
		{
			// The flag is ignored; Init is always called with false, and Settings is always
			// created.
			Init(false);
		}

		/// <summary>
		/// Copies the specified source into the current object.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="includeStandardProperties">if set to <c>true</c> includes the standard repository object properties.</param>
		/// <param name="includeRefsAndChildren">if set to <c>true</c> includes child and reference objects.</param>
		public void CopyFrom(ServiceCluster source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			// Copies into this instance by passing it as the target; -1 means unlimited depth and
			// 0 means skip children and references.
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}

		/// <summary>Creates a clone of the current object.</summary>
		/// <returns>
		///   <br />
		/// </returns>
		/// <param name="includeStandardProperties">if set to <c>true</c> includes standard repository properties, otherwise they are empty.</param>
		/// <param name="includeRefsAndChildren">if set to <c>true</c> includes copied children and references, otherwise they are null.</param>
		public ServiceCluster GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		/// <summary>
		/// Gets the scalar copy.
		/// </summary>
		/// <param name="includeStandardProperties">
		/// if set to <c>true</c> [include standard properties].
		/// </param>
		/// <param name="refDepth">
		/// Depth to recurse for references, negative means go as far as you can.
		/// </param>
		/// <param name="childDepth">
		/// Depth to recurse for children, negative means go as far as you can.
		/// </param>
		/// <returns>
		/// The scaler copy of the object.
		/// </returns>
		public ServiceCluster GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}

		internal ServiceCluster GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, ServiceCluster target = null)
		{
			ServiceCluster inst = target ?? (new ServiceCluster());

			if (includeStandardProperties)
			{
				inst.ID = this.ID;
				inst.CreatedDate = this.CreatedDate;
				inst.ModifiedDate = this.ModifiedDate;
				inst.ModifiedByUserName = this.ModifiedByUserName;
			}
			inst.Name = this.Name;
			// Settings is copied only while childDepth is non-zero, with one level used up per
			// step; a negative depth never reaches zero, so it copies the whole chain. Example:
			// childDepth 1 copies Settings with depth 0, so the settings' own children are left
			// out.
			inst.Settings = (childDepth != 0) ? this.Settings?.GetScalarCopy(instanceCache: instanceCache, childDepth: (childDepth - 1), refDepth: refDepth, includeStandardProperties: includeStandardProperties) : null;
			// Node configurations are never copied; a scalar copy always starts with an empty
			// list.
			inst.ServerNodeConfigurations = new List<Model.ServerNodeConfiguration>();
			return inst;
		}

		/// <summary>Gets a full copy of this instance.</summary>
		/// <returns>
		/// A copy of this instance including children &amp; references.
		/// </returns>
		public ServiceCluster GetFullCopy()
		{
			// A shallow copy: Settings, the node list and Privileges are the same instances as in
			// this object, not clones.
			return new ServiceCluster
			{ 
				ID = this.ID, 
				CreatedDate = this.CreatedDate, 
				ModifiedDate = this.ModifiedDate, 
				ModifiedByUserName = this.ModifiedByUserName, 
				Name = this.Name, 
				Settings = this.Settings, 
				ServerNodeConfigurations = this.ServerNodeConfigurations, 
				Privileges = this.Privileges
			};
		}

		/// <summary>
		/// Creates an immutable clone of this instance.
		/// </summary>
		/// <param name="cache">The cache.</param>
		/// <param name="includeNavigational">if set to <c>true</c> also call ToImmutable for any navigational properties, otherwise ignores them.</param>
		/// <returns>
		/// An immutable instance of of the current object.
		/// </returns>
		/// <exception cref="ArgumentNullException">If no ICachedEntity is provided or set on the current entity.</exception>
		/// <remarks>
		/// Objects are assigned ICachedEntity when one is provided or taking from the cache, the intent is to reduce the amount of memory used to instantiate objects.
		/// </remarks>
		public ServiceCluster ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			if (innerObj.Immutable)
			{
				return this;
			}
			if (cache == null && _cache == null)
			{
				throw InMemoryMissingCacheObjectException("ServiceCluster");
			}
			// The copy gets a fresh inner object bound to the given cache, or to this entity's
			// cache when none is given; with neither the call throws above, so an immutable
			// instance always has a cache to resolve ids through.
			var instance = new ServiceCluster
			{
				innerObj = new InnerServiceCluster
				{
					_cache = cache ?? _cache,
				},

				ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				Name = Name,
			};


			// This check is always true here, because an immutable receiver returned early;
			// Settings is reduced to its ID, so the immutable copy holds no object references.
			if (!innerObj.Immutable)
			{
				if (Settings != null)
				{
					instance.innerObj.SettingsId = Settings.ID;
				}
			}
			else
			{
				instance.innerObj.SettingsId = innerObj.SettingsId;
			}


			// The id list is always created, even when includeNavigational is false, so readers of
			// an immutable copy see an empty list rather than null.
			instance.innerObj.ServerNodeConfigurationsIds = new List<Guid>();
			if (includeNavigational)
			{
				if (!innerObj.Immutable)
				{
					if (ServerNodeConfigurations != null)
					{
						instance.innerObj.ServerNodeConfigurationsIds.AddRange(ServerNodeConfigurations.Select(x => x.ID));
					}
				}
				else
				{
					instance.innerObj.ServerNodeConfigurationsIds.AddRange(innerObj.ServerNodeConfigurationsIds);
				}
			}

			
			// Set last, after the object initializer has run: the property setters above would
			// otherwise see an immutable inner object and swap in a mutable copy.
			instance.innerObj.Immutable = true;
			return instance;
		}

		/// <summary>
		/// Creates a mutable clone of this instance.
		/// </summary>
		/// <returns>A mutable instance of of the current object.</returns>
		public ServiceCluster ToMutable()
		{
			if (!innerObj.Immutable)
			{
				return this;
			}
			// The inner object is converted, so the new wrapper is detached from the cached
			// instance it came from.
			return
				new ServiceCluster
				{
					innerObj = innerObj.ToMutable()
				};
		}


		/// <summary>
		/// Creates a copy of this instance from cache of what is current in the database.
		/// </summary>
		/// <returns>A copy of this instance from cache.</returns>
		public ServiceCluster GetCopyFromCache()
		{
			// The inner object is shared, not copied: a mutable source and this copy see each
			// other's writes, while an immutable source stays protected by the setters'
			// copy-on-write.
			return
				new ServiceCluster
				{
					innerObj = innerObj,
				};
		}

		/// <summary>
		/// Copies the navigational properties.
		/// </summary>
		/// <param name="source">The source.</param>
		public void CopyNavigationalProperties(object source)
		{
			if (source != null)
			{
				var typedSource = (ServiceCluster)source;
				this.ServerNodeConfigurations = typedSource.ServerNodeConfigurations;
			}
		}

		/// <summary>
		/// Synchronizes the related cache when adding or removing objects from one another.
		/// </summary>
		/// <param name="syncActionType">Type of the synchronize action.</param>
		/// <exception cref="Exception">
		/// Invalid operation. SyncRelatedCache for ServiceCluster is only for cached objects.
		/// or
		/// Object not in cache.
		/// </exception>
		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			// Only cached, immutable instances carry SettingsId; a mutable one holds the Settings
			// object itself.
			if (!innerObj.Immutable)
			{
				throw new Exception("Invalid operation. SyncRelatedCache for ServiceCluster is only for cached objects.");
			}
			if (this._cache == null)
			{
				throw new Exception("Object not in cache.");
			}
			// When the settings entry is not in the cache, nothing is done and no error is raised.
			var target = this._cache.Get<ServiceClusterSettings>(innerObj.SettingsId);
			if(target != null)
			{
				if (syncActionType == SyncActionType.Add)
				{
					// Keeps the back-reference on the cached settings pointing at this cluster,
					// and clears it on delete; Update needs no change because the link is
					// unchanged.
					target.ServiceClusterIdSetId(this.ID);
				}
				else if (syncActionType == SyncActionType.Delete)
				{
					target.ServiceClusterIdSetId(System.Guid.Empty);
				}
			}
		}

		/// <summary>
		/// Caches a child relation.
		/// </summary>
		/// <param name="entityObject">The entity object.</param>
		/// <param name="cache">The cache.</param>
		/// <param name="syncActionType">Type of the synchronize action.</param>
		/// <param name="dbObject">The database object.</param>
		public void CacheChildRelation(Object entityObject, ICachedEntity cache, SyncActionType syncActionType, Object dbObject)
		{
			// The cast throws if entityObject is not a ServiceCluster. The cache is used without a
			// null check, so it must not be null.
			ServiceCluster typedEntity = (ServiceCluster)entityObject;
			if (syncActionType == SyncActionType.Add)
			{
				// Add only inserts settings that are not cached yet, and Update and Delete only
				// touch entries already present, so a repeated call does no harm.
				if(typedEntity.Settings != null && cache.Get<ServiceClusterSettings>(typedEntity.Settings.ID) == null)
				{
					cache.Add(typedEntity.Settings);
				}
			}
			if (syncActionType == SyncActionType.Update)
			{
				if(typedEntity.Settings != null && cache.Get<ServiceClusterSettings>(typedEntity.Settings.ID) != null)
				{
					cache.Update(typedEntity.Settings);
				}
			}
			if (syncActionType == SyncActionType.Delete)
			{
				if(typedEntity.Settings != null && cache.Get<ServiceClusterSettings>(typedEntity.Settings.ID) != null)
				{
					cache.Delete<ServiceClusterSettings>(typedEntity.Settings.ID);
				}
			}
		}

		/// <summary>
		/// Returns a related object guid for a particular property.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		/// <returns>
		///   <br />
		/// </returns>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			if (propertyName == "Settings" && this.Settings != null)
			{
				return Settings.ID;
			}
			return Guid.Empty;
		}

		/// <summary>
		/// Gets the security related entities.
		/// </summary>
		/// <returns>
		///   <br />
		/// </returns>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			return new List<Tuple<Type, Guid>>
			{
			};
		}
		public override IDictionary<string, string> GetPropertyValues()
		{
			var dic = new Dictionary<string, string>();
			// Only scalar properties are listed; Settings and node configurations do not appear.
			dic.Add("ID", ID.ToString());

			// Dates use a fixed, sortable format with microseconds, so listings compare as text,
			// for example 20240102T030405.000000.
			dic.Add("CreatedDate", CreatedDate.ToString(@"yyyyMMddTHHmmss.ffffff"));

			dic.Add("ModifiedDate", ModifiedDate.ToString(@"yyyyMMddTHHmmss.ffffff"));

			dic.Add("ModifiedByUserName", ModifiedByUserName != null ? ModifiedByUserName.ToString() : string.Empty);

			dic.Add("Name", Name != null ? Name.ToString() : string.Empty);

			return dic;
		}
		/// <summary>
		/// Returns a single reference's guid for a particular property.
		/// </summary>
		/// <param name="referenceName">Name of the reference.</param>
		/// <returns>
		///   <br />
		/// </returns>
		public override Guid GetSingleReferenceID(string referenceName)
		{
			if (referenceName.Equals("Settings") && this.Settings != null)
			{
				return Settings.ID;
			}
			return Guid.Empty;
		}

		/// <summary>
		/// Initializes the child objects.
		/// </summary>
		/// <param name="initOptional">if set to <c>true</c> initializes optional child objects.</param>
		public override void Init(bool initOptional = false)
		{
			// initOptional is ignored; Settings is always replaced by a new, unpopulated instance.
			this.Settings = new ServiceClusterSettings(false);
		}

		/// <summary>
		/// Returns a true/false value indicated whether both objects are the same
		/// </summary>
		/// <param name="obj">Object to compare with this instnace.</param>
		/// <returns>
		/// true if both objects are the same, false otherwise.
		/// </returns>
		public override bool Equals(Object obj)
		{
			var compareObj = obj as ServiceCluster;
			if (compareObj != null && base.Equals(compareObj))
			{
                // Only Name is compared here; the base comparison covers the standard properties.
                // Settings and node lists are ignored.
                if (Name != null) { if (!Name.Equals(compareObj.Name)) return false; } else { if (compareObj.Name != null) return false; }
				
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns a hashcode for this object
		/// </summary>
		/// <returns>
		/// Hashcode for this object, which is a computed based on its properties.
		/// </returns>
		public override int GetHashCode()
		{
			int hash = base.GetHashCode();unchecked
			{
                // Multiplying by 397 before the XOR spreads the Name hash so it does not cancel
                // with the base hash; unchecked lets the multiply wrap on overflow instead of
                // throwing.
                hash ^= ((Name != null ? Name.GetHashCode() : 0) * 397);
                } return hash;		}

		/// <summary>
		/// Validates the object for the given persistence operation.
		/// </summary>
		/// <param name="validator">Object validator.</param>
		/// <param name="operation">Validator Persistence operation type.</param>
		/// <param name="brokenRules">Out Broken rules.</param>
		/// <returns>A boolean indiciating the validation was successful. </returns>
		/// <exception cref="ArgumentNullException">validaor</exception>
		public bool Validate(IValidator<ServiceCluster> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			if (validator == null)
			{
				throw new ArgumentNullException("validator");
			}

			return validator.IsValid(this, operation, out brokenRules);
		}
    /// <summary>
		/// Updates all the child/ref object's ID to match the current object's ID.
		/// </summary>
		public override void Identify()
		{
			base.Identify();
			// The settings take the cluster's own ID, so the two always share one key; a null
			// Settings makes this throw.
			this.Settings.ID = this.ID;
			this.Settings.Identify();
		}

		/// <summary>
		/// Updates all the child/ref object's modification dates to match the current object's modification date.
		/// </summary>
		/// <param name="modifyDate">The modify date.</param>
		/// <param name="modifyDateFlag">The modify date flag.</param>
		public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
		{
			base.ModifyDate(modifyDate, modifyDateFlag);
			// Settings must not be null here; the same holds for ModifyUserName below.
			this.Settings.ModifyDate(modifyDate, modifyDateFlag);
		}

		/// <summary>
		/// Updates all the child/ref object's modified by username to match the current object's modified by username.
		/// </summary>
		/// <param name="modifiedByUserName">The modfified by user name.</param>
		public override void ModifyUserName(string modifiedByUserName)
		{
			base.ModifyUserName(modifiedByUserName);
			this.Settings.ModifyUserName(modifiedByUserName);
		}

		/// <summary>
		/// Sets the single child or reference object on the current object.
		/// </summary>
		/// <param name="propertyName">The child or reference property name.</param>
		/// <param name="singleChildOrRef">The single child or reference object.</param>
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
			// Lower-casing with the invariant culture makes the match ignore case; unknown names
			// are ignored silently.
			propertyName = propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture);
			switch (propertyName)
			{
				case "settings":
					// The cast throws if the object is not ServiceClusterSettings.
					this.Settings = (ServiceClusterSettings)singleChildOrRef;
					return;
			}
		}
	}
}
