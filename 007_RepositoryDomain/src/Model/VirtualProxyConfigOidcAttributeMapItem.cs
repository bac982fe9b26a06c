namespace Repository.Domain.Model
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.DataAnnotations;
	using System.Linq;
	using System.Runtime.Serialization;
	using global::Repository.Domain.Attributes;
	using global::Repository.Domain.Model.Interfaces;
	using global::Repository.Domain.Validation;
	using Garvovex.Sense.ExtendedFramework;
	using Garvovex.Sense.ExtendedFramework.Attributes;
	
	/// <summary>
	/// Maps an OpenID Connect (OIDC) attribute to a Sense attribute.
	/// </summary>
	[DataContract]
	[RootObjectType(typeof(VirtualProxyConfig))]
	[Resource(Name="Item", FullName="VirtualProxyConfig.OidcAttributeMap.Item", Operations=Operations.All)]
	[AllowedSecurityActions((long)(SecurityActions.Read | SecurityActions.Create | SecurityActions.Update | SecurityActions.Delete))]
	public class VirtualProxyConfigOidcAttributeMapItem : AbstractRepositoryObject, ICopyable<VirtualProxyConfigOidcAttributeMapItem>, IValidatable<VirtualProxyConfigOidcAttributeMapItem>, IRebuildableEntity
	{
		/// <summary>
		/// All state lives in this inner object so that a cached immutable instance and copies made
		/// by GetCopyFromCache can share one inner object; every property reads and writes through
		/// it.
		/// </summary>
		private InnerVirtualProxyConfigOidcAttributeMapItem innerObj;

		/// <summary>
		/// Object cache used when the object is immutable.
		/// </summary>
		/// <remarks>Throws an exception when attempting to get when the object isn't immutable.</remarks>
		private ICachedEntity _cache
		{
			// The getter dereferences innerObj, so it throws a NullReferenceException only if
			// innerObj has not been assigned; the constructors always assign it.
			get { return innerObj._cache; }
			set { innerObj._cache = value; }
		}

		/// <summary>
		/// Setters never call this check; they swap in a mutable inner copy instead, so callers
		/// that must refuse edits on a cached instance have to call this explicitly.
		/// </summary>
		public void CheckIsMutable()
		{
			if (innerObj.Immutable)
			{
				throw new InvalidOperationException(@"Immutable object is not abled to be updated.");
			}
		}

		/// <summary>
		/// Unique identifier.
		/// </summary>
		[Key]
		[InCondensed]
		[StandardProperty]
		[DataMember(Name="id")]
		public override Guid ID
		{
			get { return innerObj.ID; }
			set
			{
				// Object initializers can run setters before innerObj is assigned, for example the
				// one in ToMutable assigning innerObj itself, so each setter creates the inner
				// object lazily.
				if (this.innerObj == null){innerObj = new InnerVirtualProxyConfigOidcAttributeMapItem();}
				// Writing to an immutable instance does not throw: the setter replaces innerObj
				// with a mutable copy, so this wrapper detaches from the shared cached inner
				// object and other holders of it keep the old value.
				if (this.innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.ID = value;
			}
		}

		/// <summary>
		/// Timestamp when entity was created.
		/// </summary>
		[Required]
		[StandardProperty]
		[DataMember(Name="createdDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime CreatedDate
		{
			get { return innerObj.CreatedDate; }
			set
			{
				if (this.innerObj == null){innerObj = new InnerVirtualProxyConfigOidcAttributeMapItem();}
				if (this.innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.CreatedDate = value;
			}
		}

		/// <summary>
		/// Timestamp when entity was last modified.
		/// </summary>
		[Required]
		[StandardProperty]
		[DataMember(Name="modifiedDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime ModifiedDate
		{
			get { return innerObj.ModifiedDate; }
			set
			{
				if (this.innerObj == null){innerObj = new InnerVirtualProxyConfigOidcAttributeMapItem();}
				if (this.innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.ModifiedDate = value;
			}
		}

		/// <summary>
		/// Name of user who last modified the entity.
		/// </summary>
		[Required]
		[StandardProperty]
		[MaxLength]
		[DataMember(Name="modifiedByUserName")]
		[DefaultValue("")]
		public override String ModifiedByUserName
		{
			get { return innerObj.ModifiedByUserName; }
			set
			{
				if (this.innerObj == null){innerObj = new InnerVirtualProxyConfigOidcAttributeMapItem();}
				if (this.innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.ModifiedByUserName = value;
			}
		}

		/// <summary>
		/// The OIDC attribute path, e.g.: email or test.testGroup
		/// </summary>
		[Required]
		[InCondensed]
		[MaxLength(255)]
		[DataMember(Name="oidcAttribute")]
		[DefaultValue("")]
		public virtual String OidcAttribute
		{
			get { return innerObj.OidcAttribute; }
			set
			{
				if (this.innerObj == null){innerObj = new InnerVirtualProxyConfigOidcAttributeMapItem();}
				if (this.innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.OidcAttribute = value;
			}
		}

		/// <summary>
		/// The Sense attribute path, e.g.: UserDirectory or test.testGroup
		/// </summary>
		[Required]
		[InCondensed]
		[MaxLength(255)]
		[DataMember(Name="senseAttribute")]
		[DefaultValue("")]
		public virtual String SenseAttribute
		{
			get { return innerObj.SenseAttribute; }
			set
			{
				if (this.innerObj == null){innerObj = new InnerVirtualProxyConfigOidcAttributeMapItem();}
				if (this.innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.SenseAttribute = value;
			}
		}

		/// <summary>
		/// Should we validate the value of this attribute when authenticating?
		/// </summary>
		[Required]
		[InCondensed]
		[DataMember(Name="isMandatory")]
		[DefaultValue(false)]
		public virtual Boolean IsMandatory
		{
			get { return innerObj.IsMandatory; }
			set
			{
				if (this.innerObj == null){innerObj = new InnerVirtualProxyConfigOidcAttributeMapItem();}
				if (this.innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.IsMandatory = value;
			}
		}

		/// <summary>
		/// Reference. Virtual Proxy Configuration owning the map.
		/// </summary>
		[Navigational]
		public virtual VirtualProxyConfig VirtualProxyConfig
		{
			get { return innerObj.VirtualProxyConfig; }
			set
			{
				if (this.innerObj == null){innerObj = new InnerVirtualProxyConfigOidcAttributeMapItem();}
				if (this.innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.VirtualProxyConfig = value;
			}
		}

		/// <summary>
		/// Goes straight to innerObj without the immutable check, so on a cached instance this
		/// changes the shared inner object seen by every wrapper from GetCopyFromCache.
		/// </summary>
		public void VirtualProxyConfigIdSetId(Guid id)
		{
			innerObj.VirtualProxyConfigIdSetId(id);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VirtualProxyConfigOidcAttributeMapItem"/> class.
		/// </summary>
		public VirtualProxyConfigOidcAttributeMapItem()
		{
			// innerObj must be assigned before the property setters below run, because they read
			// innerObj.Immutable.
			innerObj = new InnerVirtualProxyConfigOidcAttributeMapItem();
			ID = default(Guid);
			// SQLMinValue matches the DefaultValue attribute of 01/01/1753, the lowest date an SQL
			// Server datetime column accepts, so unsaved entities can still be persisted.
			CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = @"";
			OidcAttribute = @"";
			SenseAttribute = @"";
			IsMandatory = false;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VirtualProxyConfigOidcAttributeMapItem"/> class.
		/// </summary>
		/// <param name="repositoryObject">A repository object to copy from.</param>
		public VirtualProxyConfigOidcAttributeMapItem(IRepositoryObject repositoryObject) : this(false)
		{
			// Copy properties from interface
			base.Copy(repositoryObject, this);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VirtualProxyConfigOidcAttributeMapItem"/> class.
		/// </summary>
		/// <param name="populateExtensively">Whether to initialize optional references and collections.</param>
		public VirtualProxyConfigOidcAttributeMapItem(bool populateExtensively) : this()
		{
			// populateExtensively is ignored; Init is always called with false and its body is
			// empty, so this constructor behaves like the parameterless one.
			this.Init(false);
		}

		/// <summary>
		/// Copy members from source to target. If <paramref name="includeStandardProperties"/> is <c>false</c>, the
		/// standard properties {ID, ModifiedByUserName, CreatedDate and ModifiedDate} are not copied. If
		/// <paramref name="includeRefsAndChildren"/> is <c>true</c>, complete list of children and reference members are
		/// copied, otherwise they are excluded from target.
		/// </summary>
		/// <param name="source">Source instance.</param>
		/// <param name="includeStandardProperties">Whether to include ID, ModifiedByUserName, CreatedDate and ModifiedDate or not. Default is <c>false</c>.</param>
		/// <param name="includeRefsAndChildren">Whether to copy members that represent children or references to other BusinessEntity instances (a shallow copy of such object). Default is <c>false</c>.</param>
		public void CopyFrom(VirtualProxyConfigOidcAttributeMapItem source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			// Depth -1 stands for "copy references and children", 0 for "skip them"; the scalar
			// copy writes into this instance through the target argument instead of allocating a
			// new one.
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, target:this);
		}

		/// <summary>
		/// Similar to copy constructor. If <paramref name="includeStandardProperties"/> is <c>false</c>, the standard 
		/// properties {ID, ModifiedByUserName, CreatedDate and ModifiedDate} are not copied. If false, complete 
		/// list of children and reference members are copied, otherwise they are excluded from the copy.
		/// These are <c>null</c>.
		/// </summary>
		/// <remarks>
		/// GetScalarCopy() does not set any property in this object, even if they are initialized.
		/// </remarks>
		/// <param name="includeStandardProperties">Whether to include ID, ModifiedByUserName, CreatedDate and ModifiedDate or not. Default is <c>false</c>.</param>
		/// <param name="includeRefsAndChildren">Whether to copy members that represent children or references to other BusinessEntity instances (a shallow copy of such object). Default is <c>false</c>.</param>
		/// <returns>A copy of the scalar members.</returns>
		public VirtualProxyConfigOidcAttributeMapItem GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		/// <summary>
		/// Similar to copy constructor. If <paramref name="includeStandardProperties"/> is <c>false</c>, the standard 
		/// properties {ID, ModifiedByUserName, CreatedDate and ModifiedDate} are not copied. If false, complete 
		/// list of children and reference members are copied, otherwise they are excluded from the copy.
		/// These are <c>null</c>.
		/// </summary>
		/// <remarks>
		/// GetScalarCopy() does not set any property in this object, even if they are initialized.
		/// </remarks>
		/// <param name="includeStandardProperties">Whether to include ID, ModifiedByUserName, CreatedDate and ModifiedDate or not. Default is <c>false</c>.</param>
		/// <param name="refDepth">For reference members, controls how deep to copy along the references. If this value is 0, the references won't be copied.</param>
		/// <param name="childDepth">For children members, controls how deep to copy down the children hierarchy. If this value is 0, the children won't be copied.</param>
		/// <returns>A copy of the scalar members.</returns>
		public VirtualProxyConfigOidcAttributeMapItem GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}

		/// <summary>
		/// Similar to copy constructor. If <paramref name="includeStandardProperties"/> is <c>false</c>, the
		/// standard properties {ID, ModifiedByUserName, CreatedDate and ModifiedDate} are not copied. If false,
		/// complete list of children and reference members are copied, otherwise they are excluded from the copy.
		/// </summary>
		/// <param name="instanceCache">A cache of instances for populating children and references only once.</param>
		/// <param name="includeStandardProperties">Whether to include ID, ModifiedByUserName, CreatedDate and ModifiedDate or not. Default is <c>false</c>.</param>
		/// <param name="refDepth">For reference members, controls how deep to copy along the references. If this value is 0, the references won't be copied.</param>
		/// <param name="childDepth">For children members, controls how deep to copy down the children hierarchy. If this value is 0, the children won't be copied.</param>
		/// <param name="target">Target Virtual Proxy Configuration OIDC attribute mapping item.</param>
		/// <returns>Scalar copy of Virtual Proxy Configuration OIDC attribute mapping item.</returns>
		internal VirtualProxyConfigOidcAttributeMapItem GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, VirtualProxyConfigOidcAttributeMapItem target = null)
		{
			// When a target is given it is overwritten in place and returned; without
			// includeStandardProperties its ID and dates are kept as they were.
			VirtualProxyConfigOidcAttributeMapItem retObj = target ?? new VirtualProxyConfigOidcAttributeMapItem();
			if (includeStandardProperties)
			{
				retObj.ID = this.ID;
				retObj.CreatedDate = this.CreatedDate;
				retObj.ModifiedDate = this.ModifiedDate;
				retObj.ModifiedByUserName = this.ModifiedByUserName;
			}
			retObj.OidcAttribute = this.OidcAttribute;
			retObj.SenseAttribute = this.SenseAttribute;
			retObj.IsMandatory = this.IsMandatory;
			// The owning VirtualProxyConfig is always cleared, whatever refDepth says, so a scalar
			// copy never points at the source's owner; instanceCache, refDepth and childDepth are
			// unused.
			retObj.VirtualProxyConfig = null;
			return retObj;
		}

		/// <summary>
		/// Unlike GetScalarCopy this copies the standard properties and shares the same
		/// VirtualProxyConfig instance, so both objects point at one owner.
		/// </summary>
		public VirtualProxyConfigOidcAttributeMapItem GetFullCopy()
		{
			return new VirtualProxyConfigOidcAttributeMapItem
			           {
				ID = this.ID,
				CreatedDate = this.CreatedDate,
				ModifiedDate = this.ModifiedDate,
				ModifiedByUserName = this.ModifiedByUserName,
				OidcAttribute = this.OidcAttribute,
				SenseAttribute = this.SenseAttribute,
				IsMandatory = this.IsMandatory,
				VirtualProxyConfig = this.VirtualProxyConfig
			}
			;
		}

		/// <summary>
		/// Returns this unchanged when already immutable. Otherwise it builds a new cached
		/// instance; the caller's object stays mutable and is not registered anywhere.
		/// </summary>
		public VirtualProxyConfigOidcAttributeMapItem ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			if (innerObj.Immutable)
			{
				return this;
			}

			// A cache is required: the argument wins, and the instance's own cache is only a
			// fallback, which can exist only if this inner object was made immutable before.
			if (cache == null && this._cache == null)
			{
				throw InMemoryMissingCacheObjectException("VirtualProxyConfigOidcAttributeMapItem");
			}

			var returnObj = new VirtualProxyConfigOidcAttributeMapItem();
            // A fresh inner object replaces the one the constructor made, so the cache and flags
            // start clean before Immutable is set.
            returnObj.innerObj = new InnerVirtualProxyConfigOidcAttributeMapItem();
            returnObj.innerObj._cache = cache ?? this._cache;

			// Standard properties go through the setters, which is allowed because Immutable is
			// still false on the new inner object at this point.
			returnObj.ID = this.ID;
			returnObj.CreatedDate = this.CreatedDate;
			returnObj.ModifiedDate = this.ModifiedDate;
			returnObj.ModifiedByUserName = this.ModifiedByUserName;
			// Scalar fields are written on the inner object directly; only the owner's ID is
			// stored, not the VirtualProxyConfig reference.
			returnObj.innerObj.OidcAttribute = this.OidcAttribute;
			returnObj.innerObj.SenseAttribute = this.SenseAttribute;
			returnObj.innerObj.IsMandatory = this.IsMandatory;

			if (includeNavigational)
			{
				// The method returned early for immutable instances, so this test is always true
				// here and the else branch cannot run.
				if (!innerObj.Immutable) // this is a mutable object
				{
					if (this.VirtualProxyConfig != null)
					{
						// With no owner set, VirtualProxyConfigId keeps whatever default the new
						// inner object gives it.
						returnObj.innerObj.VirtualProxyConfigId = this.VirtualProxyConfig.ID;
					}
				}
				else
				{
					// this is an immutable object, use its values of the other immutable object
					returnObj.innerObj.VirtualProxyConfigId = innerObj.VirtualProxyConfigId;
				}
			}

			// Immutable must be set last; the public setters above would otherwise swap the inner
			// object for a mutable copy and lose the cache.
			returnObj.innerObj.Immutable = true;

			return returnObj;
		}

		public VirtualProxyConfigOidcAttributeMapItem ToMutable()
		{
			if (!innerObj.Immutable)
			{
				return this;
			}

			// Mutable copies are made from the inner object, so the cached instance's inner object
			// is left unchanged.
			return new VirtualProxyConfigOidcAttributeMapItem(){innerObj = this.innerObj.ToMutable()};
		}

		public VirtualProxyConfigOidcAttributeMapItem GetCopyFromCache()
		{
			// Shares, rather than copies, the inner object: the result stays immutable and edits
			// through VirtualProxyConfigIdSetId show in both.
			return new VirtualProxyConfigOidcAttributeMapItem {innerObj = this.innerObj};
		}
		/// <summary>
		/// Copy navigational properties from source object.
		/// </summary>
		/// <param name="source">Source object.</param>
		public void CopyNavigationalProperties(object source)
		{
			if (source != null)
			{
				// A non-null source of another type throws InvalidCastException; null is silently
				// ignored.
				VirtualProxyConfigOidcAttributeMapItem sourceCast = (VirtualProxyConfigOidcAttributeMapItem)source;
				this.VirtualProxyConfig = sourceCast.VirtualProxyConfig;
			}
		}

		/// <summary>
		/// Synchronizes the related cache.
		/// </summary>
		/// <exception cref="Exception">
		/// is thrown when modifying the cache of this instance but the instance is not an immutable instance.
		/// </exception>
		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			// Only cached (immutable) instances may sync. This type has no child relations, so
			// after the checks nothing further is done.
			if (!innerObj.Immutable)
			{
				throw new Exception("Invalid operation. SyncRelatedCache for VirtualProxyConfigOidcAttributeMapItem is only for cached objects.");
			}

			if (this._cache == null)
			{
				throw new Exception("Object not in cache.");
			}
		}

		public void CacheChildRelation(Object entityObject, ICachedEntity cache, SyncActionType syncActionType, Object dbObject)
		{
		}

		/// <summary>
		/// Returns Guid.Empty for every property name; this entity exposes no related IDs here.
		/// </summary>
		public override Guid GetRelatedObjectID(String propertyName)
		{
			Guid retVal = Guid.Empty;

			return retVal;
		}

		/// <summary>
		/// Always an empty list, so security checks get no related entities from this item.
		/// </summary>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			return new List<Tuple<Type, Guid>>();
		}

		/// <summary>
		/// Gets the specific property values.
		/// </summary>
		/// <returns></returns>
		public override IDictionary<String, String> GetPropertyValues()
		{
			IDictionary<String, String> dict = new Dictionary<string, string>();
			dict.Add("ID", this.ID.ToString());
			// The fixed pattern gives sortable stamps, e.g. 1753-01-01 becomes
			// "17530101T000000.000000". It uses the current culture's calendar because no format
			// provider is passed.
			dict.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			dict.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			// Null strings are written as empty, so null and "" cannot be told apart in this
			// dictionary.
			dict.Add("ModifiedByUserName", this.ModifiedByUserName ?? String.Empty);
			dict.Add("OidcAttribute", this.OidcAttribute ?? String.Empty);
			dict.Add("SenseAttribute", this.SenseAttribute ?? String.Empty);
			dict.Add("IsMandatory", this.IsMandatory.ToString());
			return dict;
		}
		/// <summary>
		/// Gets the single reference ID.
		/// </summary>
		/// <returns>GUID; empty if single reference is null or the object's GUID</returns>
		public override Guid GetSingleReferenceID(String referenceName)
		{
			// Has no cases; every name, including null, gets Guid.Empty.
			switch (referenceName)
			{
				
				default:
					// Missing or invalid reference name
					return Guid.Empty;
			}
		}

		/// <summary>
		/// Not implemented, this is a stub for virtual functions in a business object.
		/// </summary>
		public override void Init(bool initOptional)
		{
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object"/> is equal to the current 
		/// <see cref="VirtualProxyConfigOidcAttributeMapItem"/> by testing equality of all members.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="System.Object"/> to compare with the current <see cref="Object"/>.
		/// </param>
		/// <returns>
		/// <c>true</c> if the specified <see cref="System.Object"/> is equal to the current
		/// <see cref="Object"/>; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(Object obj)
		{
			VirtualProxyConfigOidcAttributeMapItem objAsRepItem = obj as VirtualProxyConfigOidcAttributeMapItem;

			if(objAsRepItem != null)
			{
				// Standard properties are compared by the base class; after that strings compare
				// ordinally and case-sensitively, and null equals only null. VirtualProxyConfig
				// takes no part.
				if(base.Equals(objAsRepItem))
				{
					if(this.OidcAttribute == null ? objAsRepItem.OidcAttribute == null : this.OidcAttribute.Equals(objAsRepItem.OidcAttribute))
					if(this.SenseAttribute == null ? objAsRepItem.SenseAttribute == null : this.SenseAttribute.Equals(objAsRepItem.SenseAttribute))
					if(this.IsMandatory.Equals(objAsRepItem.IsMandatory))
					return true ;
				}
			}

			return false;
		}
		
		/// <summary>
		/// Gets a hash code representing this business object based on its property members.
		/// </summary>
		/// <returns>
		/// A hash code that represents this instance.
		/// </returns>
		public override int GetHashCode()
		{
			unchecked
			{
                int result = base.GetHashCode();
				// Every field is multiplied by the same 397 before the XOR, so swapping the two
				// string values gives the same hash, e.g. "a"/"b" and "b"/"a". The unchecked block
				// lets the multiplication overflow without throwing.
				result = result ^ ((this.OidcAttribute != null ? this.OidcAttribute.GetHashCode() : 0) * 397);
				result = result ^ ((this.SenseAttribute != null ? this.SenseAttribute.GetHashCode() : 0) * 397);
				result = result ^ (this.IsMandatory.GetHashCode() * 397);
				return result;
			}
		}

		/// <summary>
		/// Validates this instance based on the specified <paramref name="validator"/>.
		/// <para>
		/// Returns true when there are no failures.
		/// </para>
		/// </summary>
		/// <param name="validator">The <see cref="IValidator{T}"/> validator to validate instance.</param>
		/// <param name="brokenRules">List of validation failures when there is a failure.</param>
		/// <param name="operation">Create, update or delete operation?</param>
		/// <returns>
		/// <c>true</c> if validation passes on all properties; otherwise <c>false</c>.
		/// </returns>
		public bool Validate(IValidator<VirtualProxyConfigOidcAttributeMapItem> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			// Only the validator is checked for null; a failing validator reports its results
			// through brokenRules.
			if (validator == null)
			{
				throw new ArgumentNullException("validator");
			}
			return validator.IsValid(this, operation, out brokenRules);
		}

		/// <summary>
		/// Assigns a new GUID to the underlying entity. This should be performed in circumstances when an entity with predefined GUID
		/// needs to be persisted to the database.
		/// </summary>
		public override void Identify()
		{
			base.Identify();
		}

		/// <summary>
		/// Modify entity on mutable which triggers updates to ModifiedDate.
		/// </summary>
		/// <param name="modifyDate">Entity last modified date.</param>
		/// <param name="modifyDateFlag">Modify date flag.</param>
		public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
		{
			base.ModifyDate(modifyDate, modifyDateFlag);
		}

		/// <summary>
		/// Modify entity on mutable which triggers updates to ModifiedByUserName.
		/// </summary>
		/// <param name="modifiedByUserName">Entity modified by user name.</param>
		public override void ModifyUserName(String modifiedByUserName)
		{
			base.ModifyUserName(modifiedByUserName);
		}

		/// <summary>
		/// No property names are handled, so rebuilding never sets VirtualProxyConfig through this
		/// path.
		/// </summary>
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
			switch (propertyName)
			{
                default:
                    // Missing or invalid property name
                    break;
			}
		}
	}
}
