/*
 * Holds the settings of an OdagService as a repository object whose state lives entirely in a
 * wrapped InnerOdagServiceSettings. Every property setter creates that inner object if it is
 * missing, and replaces it with the result of its ToMutable when it is flagged Immutable, before
 * writing. ToImmutable builds a cache-bound, frozen copy that keeps the referenced user and
 * service only as IDs. SyncRelatedCache then uses that stored user ID to add or remove this
 * object's ID on the cached user. The GetScalarCopy overloads and CopyFrom all funnel into one
 * internal copier that limits how deep references are followed.
 */
#pragma warning disable CS1591

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

using Garvovex.Sense.ExtendedFramework;

using Repository.Domain.Attributes;
using Repository.Domain.Validation;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
	[DataContract]
	[RootObjectType(typeof(OdagService))]
	[Resource(Name = "Settings", FullName = "OdagService.Settings", Operations = Operations.All)]
	[AllowedSecurityActions(15L)]
	public class OdagServiceSettings: AbstractRepositoryObject, ICopyable<OdagServiceSettings>, IValidatable<OdagServiceSettings>, IRebuildableEntity
	{
		/// <summary>
		/// All state sits here and the wrapper only forwards to it. GetCopyFromCache hands the same
		/// inner object to a second wrapper.
		/// </summary>
		InnerOdagServiceSettings innerObj;

		/// <summary>
		/// Kept on the inner object, so wrappers that share an inner object also share its cache.
		/// </summary>
		ICachedEntity _cache
		{
			get { return innerObj._cache; }
			set { innerObj._cache = value; }
		}

		/// <summary>
		/// The property setters below do not call this; they switch to the ToMutable result instead
		/// of throwing.
		/// </summary>
		public void CheckIsMutable()
		{
			if (innerObj.Immutable)
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
		}

		#region Model members

		[Key]
		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		[StandardProperty]
		[DataMember(Name = "id")]
		public override Guid ID
		{
			get { return innerObj.ID; }
			// The getter reads innerObj without a null check, so the setter creates it if needed.
			// When the inner object is flagged Immutable, the setter writes to its ToMutable
			// result rather than to the flagged object. Every setter below repeats this pattern.
			set
			{
				if (innerObj == null)
					innerObj = new InnerOdagServiceSettings();

				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.ID = value;
			}
		}

		[Required]
		[StandardProperty]
		[DataMember(Name = "createdDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime CreatedDate
		{
			get { return innerObj.CreatedDate; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerOdagServiceSettings();

				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.CreatedDate = value;
			}
		}

		[Required]
		[StandardProperty]
		[DataMember(Name = "modifiedDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime ModifiedDate
		{
			get { return innerObj.ModifiedDate; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerOdagServiceSettings();

				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.ModifiedDate = value;
			}
		}

		[Required]
		[StandardProperty]
		[MaxLength]
		[DataMember(Name = "modifiedByUserName")]
		[DefaultValue("")]
		public override string ModifiedByUserName
		{
			get { return innerObj.ModifiedByUserName; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerOdagServiceSettings();

				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.ModifiedByUserName = value;
			}
		}

		[IsOptional]
		[DataMember(Name = "enabled")]
		[DefaultValue(true)]
		public virtual bool Enabled
		{
			get { return innerObj.Enabled; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerOdagServiceSettings();

				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.Enabled = value;
			}
		}

		[IsOptional]
		[DataMember(Name = "dynamicViewEnabled")]
		[DefaultValue(false)]
		public virtual bool DynamicViewEnabled
		{
			get { return innerObj.DynamicViewEnabled; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerOdagServiceSettings();

				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.DynamicViewEnabled = value;
			}
		}

		[IsOptional]
		[DataMember(Name = "logLevel")]
		[DefaultValue(LogLevelEnum.Info)]
		public virtual LogLevelEnum LogLevel
		{
			get { return innerObj.LogLevel; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerOdagServiceSettings();

				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.LogLevel = value;
			}
		}

		[IsOptional]
		[DataMember(Name = "maxConcurrentRequests")]
		[DefaultValue(1)]
		public virtual int MaxConcurrentRequests
		{
			get { return innerObj.MaxConcurrentRequests; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerOdagServiceSettings();

				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.MaxConcurrentRequests = value;
			}
		}

		[IsOptional]
		[DataMember(Name = "purgeOlderThan")]
		[DefaultValue(90)]
		public virtual int PurgeOlderThan
		{
			get { return innerObj.PurgeOlderThan; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerOdagServiceSettings();

				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.PurgeOlderThan = value;
			}
		}

		[IsOptional]
		[DataMember(Name = "allowAnonymousUser")]
		[DefaultValue(false)]
		public virtual bool AllowAnonymousUser
		{
			get { return innerObj.AllowAnonymousUser; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerOdagServiceSettings();

				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.AllowAnonymousUser = value;
			}
		}

		/// <summary>
		/// Writes to innerObj as it stands, without the null check or Immutable swap the property
		/// setters perform.
		/// </summary>
		public void AnonymousProxyUserIdSetId(Guid id)
		{
			innerObj.AnonymousProxyUserIdSetId(id);
		}

		/// <summary>
		/// ToImmutable keeps only this user's ID, and SyncRelatedCache resolves it again through
		/// the cache.
		/// </summary>
		[Reference]
		[IsOptional]
		[DataMember(Name = "anonymousProxyUser")]
		public virtual User AnonymousProxyUser
		{
			get { return innerObj.AnonymousProxyUser; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerOdagServiceSettings();

				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.AnonymousProxyUser = value;
			}
		}

		[IsOptional]
		[DataMember(Name = "anonymousAppCleanup")]
		[DefaultValue(60)]
		public virtual int AnonymousAppCleanup
		{
			get { return innerObj.AnonymousAppCleanup; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerOdagServiceSettings();

				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.AnonymousAppCleanup = value;
			}
		}

		/// <summary>
		/// GetScalarCopy always clears this; GetFullCopy and CopyNavigationalProperties carry the
		/// same instance over.
		/// </summary>
		[Navigational]
		[Required]
		public virtual OdagService OdagService
		{
			get { return innerObj.OdagService; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerOdagServiceSettings();

				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.OdagService = value;
			}
		}

		public void OdagServiceIdSetId(Guid id)
		{
			innerObj.OdagServiceIdSetId(id);
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Defaults are assigned through the setters, so they match the DefaultValue attributes
		/// declared on the properties.
		/// </summary>
		public OdagServiceSettings()
		{
			innerObj = new InnerOdagServiceSettings();
			ID = new Guid();
			CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = "";
			Enabled = true;
			DynamicViewEnabled = false;
			LogLevel = LogLevelEnum.Info;
			MaxConcurrentRequests = 1;
			PurgeOlderThan = 90;
			AllowAnonymousUser = false;
			AnonymousAppCleanup = 60;
			
		}

		/// <summary>
		/// Chains to the populateExtensively=false constructor, so every default is in place before
		/// Copy overwrites from repositoryObject.
		/// </summary>
		public OdagServiceSettings(IRepositoryObject repositoryObject)
			: this(false)
		{
			Copy(repositoryObject, this);
		}

		/// <summary>
		/// Init here is empty. With populateExtensively set, an empty User is attached so the
		/// reference is not null.
		/// </summary>
		public OdagServiceSettings(bool populateExtensively)
			: this()
		{
		    Init(false);

            if (populateExtensively)
			{
					AnonymousProxyUser = new User(){};
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Copies from source into this object by passing this as the target. Depth -1 means
		/// references are followed without limit, and 0 means they are cleared.
		/// </summary>
		public void CopyFrom(OdagServiceSettings source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}

		public OdagServiceSettings GetScalarCopy(
			bool includeStandardProperties = false,
			bool includeRefsAndChildren = false
		)
		{
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		public OdagServiceSettings GetScalarCopy(
			bool includeStandardProperties,
			int refDepth,
			int childDepth
		)
		{
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}

		/// <summary>
		/// When target is given, it is filled in place; otherwise a new default object is used.
		/// Standard properties are copied only on request, so otherwise the copy keeps its own ID
		/// and dates.
		/// </summary>
		internal OdagServiceSettings GetScalarCopy(
			ModelInstanceCache instanceCache,
			bool includeStandardProperties,
			int refDepth,
			int childDepth,
			OdagServiceSettings target = null
			)
		{
			var copy = target ?? new OdagServiceSettings();

			if (includeStandardProperties)
			{
				copy.ID = ID;
				copy.CreatedDate = CreatedDate;
				copy.ModifiedDate = ModifiedDate;
				copy.ModifiedByUserName = ModifiedByUserName;
			}
			copy.Enabled = Enabled;
			copy.DynamicViewEnabled = DynamicViewEnabled;
			copy.LogLevel = LogLevel;
			copy.MaxConcurrentRequests = MaxConcurrentRequests;
			copy.PurgeOlderThan = PurgeOlderThan;
			copy.AllowAnonymousUser = AllowAnonymousUser;
			copy.AnonymousAppCleanup = AnonymousAppCleanup;
			
			// refDepth is decremented for each level: with 1, the user is copied at depth 0, so
			// its own references are cleared. -1 becomes -2, then -3, and never reaches 0, so
			// copying is unbounded. instanceCache.GetOrAdd is keyed by the source user, with the
			// user's own GetScalarCopy as the factory.
			copy.AnonymousProxyUser = refDepth != 0 ? instanceCache.GetOrAdd(AnonymousProxyUser, src => AnonymousProxyUser?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, src)) : null;
			// The owning service is never copied here, whatever the depths.
			copy.OdagService = null;

			return copy;
		}

		/// <summary>
		/// References are not copied: the new object points to the same User and OdagService
		/// instances as this one.
		/// </summary>
		public OdagServiceSettings GetFullCopy()
		{
			return new OdagServiceSettings
			{
				ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				Enabled = Enabled,
				DynamicViewEnabled = DynamicViewEnabled,
				LogLevel = LogLevel,
				MaxConcurrentRequests = MaxConcurrentRequests,
				PurgeOlderThan = PurgeOlderThan,
				AllowAnonymousUser = AllowAnonymousUser,
				AnonymousProxyUser =  AnonymousProxyUser,
				AnonymousAppCleanup = AnonymousAppCleanup,
				OdagService =  this.OdagService
			};
		}

		/// <summary>
		/// Returns this when already frozen. Otherwise it needs a cache, either passed in or
		/// already attached, and the passed one wins.
		/// </summary>
		public OdagServiceSettings ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			if (innerObj.Immutable)
				return this;

			if ((cache == null) && (_cache == null))
			{
				// InMemoryMissingCacheObjectException builds the exception, and it is thrown here.
				throw InMemoryMissingCacheObjectException(nameof(OdagServiceSettings));
			}
			var copy = new OdagServiceSettings();
			copy.innerObj = new InnerOdagServiceSettings();
			copy.innerObj._cache = cache ?? _cache;

			// Base
			copy.ID = ID;
			// These go through the copy's setters, which is fine only because its Immutable flag
			// is not set until the end.
			copy.CreatedDate = CreatedDate;
			copy.ModifiedDate = ModifiedDate;
			copy.ModifiedByUserName = ModifiedByUserName;

			// Properties
			copy.innerObj.Enabled = Enabled;
			copy.innerObj.DynamicViewEnabled = DynamicViewEnabled;
			copy.innerObj.LogLevel = LogLevel;
			copy.innerObj.MaxConcurrentRequests = MaxConcurrentRequests;
			copy.innerObj.PurgeOlderThan = PurgeOlderThan;
			copy.innerObj.AllowAnonymousUser = AllowAnonymousUser;
			// Only the user's ID is stored; with no user, AnonymousProxyUserId keeps its default.
			// The else branch copies the ID from a frozen inner object.
			if (!innerObj.Immutable)
			{
				if (AnonymousProxyUser != null)
				{
					copy.innerObj.AnonymousProxyUserId = AnonymousProxyUser.ID;
				}
			}
			else
			{
				copy.innerObj.AnonymousProxyUserId = innerObj.AnonymousProxyUserId;
			}
			copy.innerObj.AnonymousAppCleanup = AnonymousAppCleanup;
			
			// Navigational Properties.

			if (includeNavigational)
			{
				// OdagService (Required, Navigational)
				if (!innerObj.Immutable)
				{
					// Stored as an ID only when includeNavigational is true; otherwise
					// OdagServiceId stays at its default.
					if (OdagService != null)
					{
						copy.innerObj.OdagServiceId = OdagService.ID;
					}
				}
				else
				{
					copy.innerObj.OdagServiceId = innerObj.OdagServiceId;
				}
			}

			// Set last: if it were set earlier, the setter calls above would have swapped the
			// copy's inner object for a ToMutable result.
			copy.innerObj.Immutable = true;
			return copy;
		}

		/// <summary>
		/// An already-mutable object is returned as is. A frozen one gets a new wrapper around
		/// innerObj.ToMutable(), and its own inner object is left unchanged.
		/// </summary>
		public OdagServiceSettings ToMutable()
		{
			if (!innerObj.Immutable)
				return this;

			var copy = new OdagServiceSettings();
			copy.innerObj = innerObj.ToMutable();
			return copy;
		}

		/// <summary>
		/// The new wrapper shares this object's inner object, including its cache and Immutable
		/// flag.
		/// </summary>
		public OdagServiceSettings GetCopyFromCache()
		{
			var copy = new OdagServiceSettings();
			copy.innerObj = innerObj;
			return copy;
		}

		/// <summary>
		/// A null source is ignored; any other type than OdagServiceSettings throws
		/// InvalidCastException at the cast.
		/// </summary>
		public void CopyNavigationalProperties(object source)
		{
			if (source != null)
			{
				var src = (OdagServiceSettings)source;

				this.OdagService = src.OdagService;
			}
		}

		#endregion

		#region ICacheRelatedMembers

		/// <summary>
		/// Valid only on a frozen object that has a cache. It looks up the user by the stored
		/// AnonymousProxyUserId and adds or deletes this object's ID on that user. Action types
		/// other than Add and Delete do nothing, and so does a user missing from the cache.
		/// </summary>
		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			if (!innerObj.Immutable)
				throw new Exception("Invalid operation. SyncRelatedCache for OdagServiceSettings is only for cached objects.");

			if (_cache == null)
				throw new Exception("Object not in cache.");


			var User1 = _cache.Get<global::Repository.Domain.Model.User>(innerObj.AnonymousProxyUserId);
			if (User1 != null)
			{
				switch (syncActionType)
				{
					case SyncActionType.Add:
						User1.OdagServiceSettingssIdsAddId(ID);
						break;
					case SyncActionType.Delete:
						User1.OdagServiceSettingssIdsDeleteId(ID);
						break;
				}
			};
		}

		/// <summary>
		/// No child relations exist here, so nothing is cached.
		/// </summary>
		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
		{
		}
		
		/// <summary>
		/// Resolves only "AnonymousProxyUser"; any other name, or a null user, yields Guid.Empty.
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			if (propertyName == "AnonymousProxyUser" && AnonymousProxyUser != null)
				return AnonymousProxyUser.ID;
			return Guid.Empty;
		}
		
		#endregion

		#region AbstractRepositoryObject
		
		/// <summary>
		/// No related entities take part in security checks for this object.
		/// </summary>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			return new List<Tuple<Type, Guid>>();
		}
		
		/// <summary>
		/// Builds a flat string map with fixed keys. The dates use a compact sortable format with
		/// microseconds. A null user name becomes an empty string, and so does a missing user's ID
		/// under "AnonymousProxyUser.ID".
		/// </summary>
		public override IDictionary<string,string> GetPropertyValues()
		{
			var result = new Dictionary<string,string>();
			
			result.Add("ID", ID.ToString());
			result.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			result.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			result.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);			
			result.Add("Enabled", Enabled.ToString());
			result.Add("DynamicViewEnabled", DynamicViewEnabled.ToString());
			result.Add("MaxConcurrentRequests", MaxConcurrentRequests.ToString());
			result.Add("PurgeOlderThan", PurgeOlderThan.ToString());
			result.Add("AllowAnonymousUser", AllowAnonymousUser.ToString());
			result.Add("AnonymousAppCleanup", AnonymousAppCleanup.ToString());
			
			result.Add("AnonymousProxyUser.ID", AnonymousProxyUser != null ? AnonymousProxyUser.ID.ToString() : string.Empty);
			
			return result;
		}

		/// <summary>
		/// Same lookup as GetRelatedObjectID, but it calls referenceName.Equals, so a null name
		/// throws NullReferenceException.
		/// </summary>
		public override Guid GetSingleReferenceID(string referenceName)
		{
			if (referenceName.Equals("AnonymousProxyUser") && AnonymousProxyUser != null)
				return AnonymousProxyUser.ID;
				
			return Guid.Empty;
		}

		public override void Init(bool initOptional)
		{
		}

		
		#endregion
				
		#region Validation

		/// <summary>
		/// base.Equals must pass first; then each scalar setting must match. The nested ifs fall
		/// through to false on the first mismatch. The referenced user and service are not
		/// compared.
		/// </summary>
		public override bool Equals(Object obj)
		{
			if (obj is OdagServiceSettings objCast)
			{
				if(base.Equals(objCast))
				{
				if(this.Enabled.Equals(objCast.Enabled))
				if(this.DynamicViewEnabled.Equals(objCast.DynamicViewEnabled))
				if(this.LogLevel.Equals(objCast.LogLevel))
				if(this.MaxConcurrentRequests.Equals(objCast.MaxConcurrentRequests))
				if(this.PurgeOlderThan.Equals(objCast.PurgeOlderThan))
				if(this.AllowAnonymousUser.Equals(objCast.AllowAnonymousUser))
				if(this.AnonymousAppCleanup.Equals(objCast.AnonymousAppCleanup))
				
				return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Multiplication binds tighter than XOR, so each field's hash is multiplied by 397 on its
		/// own and then XORed in. For example, Enabled = true contributes 1 * 397 = 397. The same
		/// fields as Equals are used.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode() 
			^ this.Enabled.GetHashCode() * 397
			^ this.DynamicViewEnabled.GetHashCode() * 397
			^ this.LogLevel.GetHashCode() * 397
			^ this.MaxConcurrentRequests.GetHashCode() * 397
			^ this.PurgeOlderThan.GetHashCode() * 397
			^ this.AllowAnonymousUser.GetHashCode() * 397
			^ this.AnonymousAppCleanup.GetHashCode() * 397
			;
		}

		/// <summary>
		/// A null validator throws ArgumentNullException; otherwise the validator alone decides,
		/// and it fills brokenRules.
		/// </summary>
		public bool Validate(IValidator<OdagServiceSettings> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			if (validator == null)
				throw new ArgumentNullException(nameof(validator));

			return validator.IsValid(this, operation, out brokenRules);
		}
		
		#endregion
		
		#region Identify

		/// <summary>
		/// Only forwards to the base implementation; nothing specific to these settings is
		/// identified.
		/// </summary>
		public override void Identify()
		{
			base.Identify();
		}

		#endregion

		#region Dates


		/// <summary>
		/// Forwards to the base implementation with the same flag, ModifiedDate by default.
		/// </summary>
		public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
		{
			base.ModifyDate(modifyDate, modifyDateFlag);
		}

		#endregion

		#region Users


		/// <summary>
		/// Forwards to the base implementation unchanged.
		/// </summary>
		public override void ModifyUserName(string modifiedByUserName)
		{
			base.ModifyUserName(modifiedByUserName);
		}

		#endregion

		/// <summary>
		/// The name is lowercased with the invariant culture, so any casing of "AnonymousProxyUser"
		/// matches and other names are ignored. The value is assigned through the setter, so the
		/// Immutable swap applies, and a non-User value throws InvalidCastException.
		/// </summary>
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
			propertyName = propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture);
		
			if (propertyName == "anonymousproxyuser")
				AnonymousProxyUser = (User)singleChildOrRef;
		}
	}
}
