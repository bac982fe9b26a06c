namespace Repository.Domain.Model
{
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using Attributes;
using Interfaces;
using Validation;
using Garvovex.RulesEngine;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;

	/// <summary>
	/// A definition of the CloudCredentials entity
	/// </summary>
	[DataContract]
	[Resource(Name = "CloudCredentials", FullName = "CloudCredentials", Operations = Operations.All)]
	[AllowedSecurityActions(79L)]
	public class CloudCredentials : AbstractRepositoryRootObject, ICopyable<CloudCredentials>, IValidatable<CloudCredentials>, IOwnedObject, Garvovex.RulesEngine.Interfaces.IOwnedResourceObject, IRebuildableEntity
		{

		#region Private variables

		private InnerCloudCredentials innerObj;

		private ICachedEntity _cache
		{
			// Wrappers that share an inner object also share its cache.
			get { return innerObj._cache; }
			set { innerObj._cache = value; }
		}

		/// <summary>
		/// Check if object is immutable and throw exception, otherwise do nothing.
		/// </summary>
		/// <exception cref="InvalidOperationException">Immutable object is not abled to be updated.</exception>
		public void CheckIsMutable()
		{
			// Only immutable cached instances throw here. A mutable object passes silently.
			if (innerObj.Immutable)
			{
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
			}
		}

		#endregion //PrivateVariables

		#region Base Entity Properties

		/// <summary>
		/// Get or set id value.
		/// </summary>
		[Key]
		[InCondensed]
		[StandardProperty]
		[DataMember(Name = "id")]

		public override Guid ID
		{
			get { return innerObj.ID; }
			set
			{
				// Every setter follows this order. It first creates the inner object if it is
				// missing. If the inner object is an immutable cached one, it swaps in a mutable
				// copy before writing, so other wrappers that share the cached inner object never
				// see the change.
				if (innerObj == null)
				{
					innerObj = new InnerCloudCredentials();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.ID = value;
			}
		}

		/// <summary>
		/// Get or set createdDate value.
		/// </summary>
		[Required]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		[StandardProperty]
		[DataMember(Name = "createdDate")]

		public override DateTime CreatedDate
		{
			get { return innerObj.CreatedDate; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerCloudCredentials();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.CreatedDate = value;
			}
		}

		/// <summary>
		/// Get or set modifiedDate value.
		/// </summary>
		[Required]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		[StandardProperty]
		[DataMember(Name = "modifiedDate")]

		public override DateTime ModifiedDate
		{
			get { return innerObj.ModifiedDate; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerCloudCredentials();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.ModifiedDate = value;
			}
		}

		/// <summary>
		/// Get or set modifiedByUserName value.
		/// </summary>
		[Required]
		[DefaultValue("")]
		[MaxLength]
		[StandardProperty]
		[DataMember(Name = "modifiedByUserName")]

		public override String ModifiedByUserName
		{
			get { return innerObj.ModifiedByUserName; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerCloudCredentials();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.ModifiedByUserName = value;
			}
		}

		#endregion //BaseEntityProperties

		#region Properties

		/// <summary>
		/// Get or set name value.
		/// </summary>
		[SecurityAccessible]
		[Required]
		[DefaultValue("")]
		[MaxLength(255)]
		[InCondensed]
		[DataMember(Name = "name")]
		public virtual String Name
		{
			get { return innerObj.Name; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerCloudCredentials();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.Name = value;
			}
		}

		/// <summary>
		/// Sets the id for owner property.
		/// </summary>
		public void OwnerIdSetId(Guid id)
		{
			innerObj.OwnerIdSetId(id);
		}

		/// <summary>
		/// Get or set owner value.
		/// </summary>
		[SecurityAccessible]
		[Reference]
		[DataMember(Name = "owner")]

		public virtual User Owner
		{
			get { return innerObj.Owner; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerCloudCredentials();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.Owner = value; 
			}
		}

		/// <summary>
		/// Sets the id for stream property.
		/// </summary>
		public void StreamIdSetId(Guid id)
		{
			innerObj.StreamIdSetId(id);
		}

		/// <summary>
		/// Get or set stream value.
		/// </summary>
		[SecurityAccessible]
		[Reference]
		[DataMember(Name = "stream")]

		public virtual Stream Stream
		{
			get { return innerObj.Stream; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerCloudCredentials();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.Stream = value; 
			}
		}

		/// <summary>
		/// Get or set authenticationId value.
		/// </summary>
		[Required]
		[DefaultValue("")]
		[MaxLength(511)]
		[DataMember(Name = "authenticationId")]
		public virtual String AuthenticationId
		{
			get { return innerObj.AuthenticationId; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerCloudCredentials();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.AuthenticationId = value;
			}
		}

		[DefaultValue("")]
		[MaxLength]
		[CipherText]
		public String AuthenticationKeyString
		{
			get { return innerObj.AuthenticationKeyString; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerCloudCredentials();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.AuthenticationKeyString = value;
			}
		}


		
		/// <summary>
		/// Get or set authenticationKey value.
		/// </summary>
		[Required]
		[NotMapped]
		[PlainText]
		[DataMember(Name = "authenticationKey")]
			

		public virtual String AuthenticationKey
		{
			get { return innerObj.AuthenticationKey; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerCloudCredentials();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.AuthenticationKey = value;
			}
		}
		public bool ShouldSerializeAuthenticationKey()
		{
			// The plain key is written only when one of the low three bits of SerializationContext
			// is set. For example, 5 or 4 gives true, and 8 or 0 gives false. Serializers that
			// follow the ShouldSerialize naming convention use this to skip the key.
			return ((int)SerializationContext & 7) != 0;
		}

		/// <summary>
		/// Get or set cloudUri value.
		/// </summary>
		[Required]
		[InCondensed]
		[DefaultValue("https://www.qlikcloud.com")]
		[DataMember(Name = "cloudUri")]
		public virtual String CloudUri
		{
			get { return innerObj.CloudUri; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerCloudCredentials();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.CloudUri = value;
			}
		}

		/// <summary>
		/// Get or set syncInterval value.
		/// </summary>
		[DefaultValue(3600)]
		[IsOptional]
		[DataMember(Name = "syncInterval")]
		public virtual int SyncInterval
		{
			get { return innerObj.SyncInterval; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerCloudCredentials();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.SyncInterval = value;
			}
		}

		/// <summary>
		/// Get or set apiPath value.
		/// </summary>
		[DefaultValue("api/v1/apps")]
		[IsOptional]
		[MaxLength(511)]
		[DataMember(Name = "apiPath")]
		public virtual String ApiPath
		{
			get { return innerObj.ApiPath; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerCloudCredentials();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.ApiPath = value;
			}
		}

		/// <summary>
		/// Get or set cloudAppSyncStatuss value.
		/// </summary>
		[Navigational]
		public virtual List<CloudAppSyncStatus> CloudAppSyncStatuss
		{
			get { return innerObj.CloudAppSyncStatuss; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerCloudCredentials();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.CloudAppSyncStatuss = value;
			}
		}

		/// <summary>
		/// Sets the id for CloudAppSyncStatuss property.
		/// </summary>
		public void CloudAppSyncStatussIdsAddId(Guid id)
		{
			innerObj.CloudAppSyncStatussIdsAddId(id);
		}
		/// <summary>
		/// Deletes the id for CloudAppSyncStatuss property.
		/// </summary>
		public void CloudAppSyncStatussIdsDeleteId(Guid id)
		{
			innerObj.CloudAppSyncStatussIdsDeleteId(id);
		}

		/// <summary>
		/// Get or set cloudStreamSyncStatuss value.
		/// </summary>
		[Navigational]
		public virtual List<CloudStreamSyncStatus> CloudStreamSyncStatuss
		{
			get { return innerObj.CloudStreamSyncStatuss; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerCloudCredentials();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.CloudStreamSyncStatuss = value;
			}
		}

		/// <summary>
		/// Sets the id for CloudStreamSyncStatuss property.
		/// </summary>
		public void CloudStreamSyncStatussIdsAddId(Guid id)
		{
			innerObj.CloudStreamSyncStatussIdsAddId(id);
		}
		/// <summary>
		/// Deletes the id for CloudStreamSyncStatuss property.
		/// </summary>
		public void CloudStreamSyncStatussIdsDeleteId(Guid id)
		{
			innerObj.CloudStreamSyncStatussIdsDeleteId(id);
		}

		#endregion

		#region Constructors

		public CloudCredentials()
		{
			//Inits the Values of the Props
			innerObj = new InnerCloudCredentials();
			// The defaults go through the setters and match the DefaultValue attributes, for
			// example 3600 for SyncInterval and the 1753 date for both dates.
			ID = default(Guid);
			CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = "";
			Name = "";
			AuthenticationId = "";
			CloudUri = "https://www.qlikcloud.com";
			SyncInterval = 3600;
			ApiPath = "api/v1/apps";
			CloudAppSyncStatuss = new List<CloudAppSyncStatus>();
			CloudStreamSyncStatuss = new List<CloudStreamSyncStatus>();

		}

		/// <summary>
		/// Owner and Stream stay null here unless base.Copy sets them, because populateExtensively
		/// is false.
		/// </summary>
		public CloudCredentials(IRepositoryObject repositoryObject) : this(false)
		{
			base.Copy(repositoryObject, this);
		}

		/// <summary>
		/// Used to construct an empty model that also has the option of recursively constructing all of its ref-properties (*-*, *-1) and child-properties (1-*), all the way down the object tree.
		/// </summary>
		/// <param name="populateExtensively"></param>
		public CloudCredentials(bool populateExtensively) : this()
		{
			// Init is empty in this class.
			Init(false);
			if (populateExtensively)
			{
				Owner = new User();
				Stream = new Stream();
			}
		}

		#endregion

		#region Copy

		public CloudCredentials GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			// Passing true maps to depth -1. Each level then passes -2, -3 and so on, never 0, so
			// references are followed all the way down.
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		/// <summary>
		/// Used to get a copy of an instanced object with its maintained properties and the corresponding navigational objects defined by the provided depths.
		/// </summary>
		/// <param name="includeStandardProperties"></param>
		/// <param name="refDepth"></param>
		/// <param name="childDepth"></param>
		/// <returns></returns>
		public CloudCredentials GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}

		internal CloudCredentials GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, CloudCredentials target = null)
		{
			// Passing a target fills an existing instance instead of creating a new one.
			var copy = target ?? new CloudCredentials();
			if (includeStandardProperties)
			{
				copy.ID = ID;
				copy.CreatedDate = CreatedDate;
				copy.ModifiedDate = ModifiedDate;
				copy.ModifiedByUserName = ModifiedByUserName;
			}
			copy.Name = Name;
			copy.AuthenticationId = AuthenticationId;
			// Only the stored cipher form is copied. The plain AuthenticationKey is not set on the
			// copy.
			copy.AuthenticationKeyString = AuthenticationKeyString;
			copy.CloudUri = CloudUri;
			copy.SyncInterval = SyncInterval;
			copy.ApiPath = ApiPath;
			// With refDepth 0, references become null. Otherwise each reference is copied with one
			// less depth, so refDepth 1 copies Owner but leaves Owner's own references null. All
			// nested copies share one instanceCache.
			copy.Owner = refDepth == 0 ? null
				: instanceCache.GetOrAdd(Owner, dst => Owner?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));
			copy.Stream = refDepth == 0 ? null
				: instanceCache.GetOrAdd(Stream, dst => Stream?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));
			copy.CloudAppSyncStatuss = new List<CloudAppSyncStatus>();
			// This copy does not populate the related list.
			copy.CloudStreamSyncStatuss = new List<CloudStreamSyncStatus>();
			// This copy does not populate the related list.
			return copy;
		}

		/// <summary>
		/// The following method performs a shallow copy of the object
		/// </summary>
		/// <returns></returns>
		public CloudCredentials GetFullCopy()
		{
			//Copy Properties
			var copy = new CloudCredentials
				{
				ID = this.ID,
				CreatedDate = this.CreatedDate,
				ModifiedDate = this.ModifiedDate,
				ModifiedByUserName = this.ModifiedByUserName,
				Name = this.Name,
				Owner = this.Owner,
				Stream = Stream,
				AuthenticationId = this.AuthenticationId,
				AuthenticationKey = this.AuthenticationKey,
				CloudUri = this.CloudUri,
				SyncInterval = this.SyncInterval,
				ApiPath = this.ApiPath,
				CloudAppSyncStatuss = this.CloudAppSyncStatuss,
				CloudStreamSyncStatuss = this.CloudStreamSyncStatuss,
				Privileges = this.Privileges,
			};
			return copy;
		}

		/// <summary>
		/// Creates an immutable copy of the object to be used with caching.
		/// </summary>
		/// <param name="cache">The cache in which to store the object. This may be omitted only if the object is already stored in a cache.</param>
		/// <param name="includeNavigational"></param>
		/// <returns></returns>
		public CloudCredentials ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			// An object that is already immutable is returned as is; no second copy is made.
			if (innerObj.Immutable)
			{
				return this;
			}
			// A cache is required, either passed in or already attached. When both exist, the
			// argument wins.
			if (cache == null && _cache == null)
			{
				throw InMemoryMissingCacheObjectException("CloudCredentials");
			}

			var cached = new CloudCredentials();
			cached.innerObj = new InnerCloudCredentials();
			cached.innerObj._cache = cache ?? _cache;

			//Copy Properties
			cached.ID = this.ID;
			cached.CreatedDate = this.CreatedDate;
			cached.ModifiedDate = this.ModifiedDate;
			cached.ModifiedByUserName = this.ModifiedByUserName;
			cached.innerObj.Name = this.Name;
			if (!innerObj.Immutable)
			{
				if (Owner != null)
				{
					// In the cached form, references are kept only as IDs. When Owner is null,
					// OwnerId keeps its default value.
					cached.innerObj.OwnerId = Owner.ID;
				}
			}
			else
			{
				cached.innerObj.OwnerId = innerObj.OwnerId;
			}
			if (!innerObj.Immutable)
			{
				if (Stream != null)
				{
					cached.innerObj.StreamId = Stream.ID;
				}
			}
			else
			{
				cached.innerObj.StreamId = innerObj.StreamId;
			}
			cached.innerObj.AuthenticationId = AuthenticationId;
			cached.innerObj.AuthenticationKey = AuthenticationKey;
			cached.innerObj.CloudUri = CloudUri;
			cached.innerObj.SyncInterval = SyncInterval;
			cached.innerObj.ApiPath = ApiPath;
			// Both ID lists start empty, so with includeNavigational false the cached entry holds
			// no child IDs.
			cached.innerObj.CloudAppSyncStatussIds = new List<Guid>();
			cached.innerObj.CloudStreamSyncStatussIds = new List<Guid>();

			if (includeNavigational)
			{
				if (!innerObj.Immutable)
				{
					if (CloudAppSyncStatuss != null)
					{
						ListExtensions.AddRange(cached.innerObj.CloudAppSyncStatussIds, CloudAppSyncStatuss.Select(x => x.ID));
					}
				}
				else
				{
					ListExtensions.AddRange(cached.innerObj.CloudAppSyncStatussIds, innerObj.CloudAppSyncStatussIds);
				}
				if (!innerObj.Immutable)
				{
					if (CloudStreamSyncStatuss != null)
					{
						ListExtensions.AddRange(cached.innerObj.CloudStreamSyncStatussIds, CloudStreamSyncStatuss.Select(x => x.ID));
					}
				}
				else
				{
					ListExtensions.AddRange(cached.innerObj.CloudStreamSyncStatussIds, innerObj.CloudStreamSyncStatussIds);
				}
			}

			// Immutable is set only after every field is written. While it is false, the setters
			// above write straight into this inner object and do not swap it for a mutable copy.
			cached.innerObj.Immutable = true;
			return cached;
		}

		/// <summary>
		/// Creates an mutable copy of the object to be used to update cache.
		/// </summary>
		/// <returns></returns>
		public CloudCredentials ToMutable()
		{
			// A mutable object returns itself, not a copy.
			if (!innerObj.Immutable)
			{
				return this;
			}
			// The new wrapper gets its own mutable inner copy, so the cached instance stays
			// immutable.
			return new CloudCredentials() { innerObj = innerObj.ToMutable(),  };
		}

		public CloudCredentials GetCopyFromCache()
		{
			// The new wrapper shares this inner object instead of copying it. When the inner
			// object is immutable, any setter on the wrapper first swaps in a mutable copy. When
			// it is mutable, changes show through both wrappers.
			return new CloudCredentials { innerObj = innerObj,  };
		}

		public void CopyNavigationalProperties(object source)
		{
			if (source != null)
			{
				// A source of any other type throws InvalidCastException. The lists are assigned
				// by reference, not copied.
				var src = (CloudCredentials)source;
				CloudAppSyncStatuss = src.CloudAppSyncStatuss;
				CloudStreamSyncStatuss = src.CloudStreamSyncStatuss;
			}
		}

		#endregion //Copy

		#region Cache Handeling

		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			// Only cached, immutable objects may do this, and they must have a cache attached.
			if (!innerObj.Immutable) throw new Exception("Invalid operation. SyncRelatedCache for CloudCredentials is only for cached objects.");

			if (_cache == null) throw new Exception("Object not in cache.");
		}

		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
		{
		}

		#endregion

		#region Security

		public override Guid GetRelatedObjectID(string propertyName)
		{
			// Matching is case-sensitive. An unknown name or a null reference gives Guid.Empty.
			switch (propertyName)
			{
				case "Owner":
					if (Owner != null)
					{
						return Owner.ID;
					}
					break;
				case "Stream":
					if (Stream != null)
					{
						return Stream.ID;
					}
					break;
			}
			return Guid.Empty;
		}

		/// <summary>
		/// For security checks (merging the security rules into a privilege string for strict 1-to-many child properties)
		/// </summary>
		/// <returns></returns>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			List<Tuple<Type, Guid>> list = new List<Tuple<Type, Guid>>();
			if (Owner != null)
			{
				list.Add(Tuple.Create(typeof(User), Owner.ID));
			}
			if (Stream != null)
			{
				list.Add(Tuple.Create(typeof(Stream), Stream.ID));
			}
			return list;
		}

		#endregion

		#region References and Values
		/// <summary>
		/// Returns a list of tuples for each property with the format: (fullSelectablePropertyName, stringValue)
		/// </summary>
		/// <returns></returns>
		public override IDictionary<string, string> GetPropertyValues()
		{
			// Null strings become empty strings. The plain AuthenticationKey is included. Dates
			// are formatted with the current culture.
			Dictionary<string, string> values = new Dictionary<string, string>();
			values.Add("ID", ID.ToString());
			values.Add("CreatedDate", CreatedDate.ToString());
			values.Add("ModifiedDate", ModifiedDate.ToString());
			values.Add("ModifiedByUserName", (ModifiedByUserName != null ? ModifiedByUserName.ToString() : string.Empty));
			values.Add("Name", (Name != null ? Name.ToString() : string.Empty));			
			values.Add("AuthenticationId", (AuthenticationId != null ? AuthenticationId.ToString() : string.Empty));
			values.Add("AuthenticationKey", (AuthenticationKey != null ? AuthenticationKey.ToString() : string.Empty));
			values.Add("CloudUri", (CloudUri != null ? CloudUri.ToString() : string.Empty));
			values.Add("SyncInterval", SyncInterval.ToString());
			values.Add("ApiPath", (ApiPath != null ? ApiPath.ToString() : string.Empty));
			values.Add("Owner.ID", (Owner == null ? string.Empty : Owner.ID.ToString()));
			values.Add("Stream.ID", (Stream == null ? string.Empty : Stream.ID.ToString()));
			return values;
		}
		public override Guid GetSingleReferenceID(string referenceName)
		{
			// A null referenceName throws NullReferenceException. Unknown names and null
			// references give Guid.Empty.
			if (referenceName.Equals("Owner"))
			{
				if (Owner != null)
				{
					return Owner.ID;
				}
			}
			if (referenceName.Equals("Stream"))
			{
				if (Stream != null)
				{
					return Stream.ID;
				}
			}
			return Guid.Empty;
		}

		#endregion

		#region Relational

		#endregion //Relational

		#region Method

		public override void Init(bool initOptional)
		{
		}

		public override bool Equals(object obj)
		{
			var toCompare = obj as CloudCredentials;

			// Base equality must hold first. Owner, Stream, both lists and AuthenticationKeyString
			// are not compared.
			if (toCompare != null && base.Equals(toCompare))
				return ((Name == null) ? (toCompare.Name == null) : Name.Equals(toCompare.Name))
					&& ((AuthenticationId == null) ? (toCompare.AuthenticationId == null) : AuthenticationId.Equals(toCompare.AuthenticationId))
					&& ((AuthenticationKey == null) ? (toCompare.AuthenticationKey == null) : AuthenticationKey.Equals(toCompare.AuthenticationKey))
					&& ((CloudUri == null) ? (toCompare.CloudUri == null) : CloudUri.Equals(toCompare.CloudUri))
					&& SyncInterval.Equals(toCompare.SyncInterval)
					&& ((ApiPath == null) ? (toCompare.ApiPath == null) : ApiPath.Equals(toCompare.ApiPath));
			return false;
		}

		public override int GetHashCode()
		{
			// Multiplication binds before XOR, so each field hash is multiplied by 397 on its own
			// and then all are XORed. The same fields as in Equals are used, plus the base hash.
			return base.GetHashCode() ^
				(Name != null ? Name.GetHashCode() : 0) * 397 ^
				(AuthenticationId != null ? AuthenticationId.GetHashCode() : 0) * 397 ^
				(AuthenticationKey != null ? AuthenticationKey.GetHashCode() : 0) * 397 ^
				(CloudUri != null ? CloudUri.GetHashCode() : 0) * 397 ^
				SyncInterval.GetHashCode() * 397 ^
				(ApiPath != null ? ApiPath.GetHashCode() : 0) * 397;
		}

		public bool Validate(Validation.IValidator<CloudCredentials> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			// The result and broken rules come only from the validator. A null validator throws
			// ArgumentNullException.
			if (validator == null)
				throw new ArgumentNullException("validator");
			return validator.IsValid(this, operation, out brokenRules);
		}

		/// <summary>
		/// Establishes an identity for this object for the purpose of persistence.
		/// </summary>
		/// <remarks>
		/// If called on a new object (the object's ID is equal to default GUID), then it will assign an ID to it.
		/// <para />
		/// If called on an existing object, it does nothing and returns.
		/// </remarks>
		public override void Identify()
        {
            base.Identify();
		}

        /// <inheritdoc/>
		/// <summary>
		/// Used to update the date of the model, causes the ModifiyDate to be updated and likely the CreateDate as well dependent on flag.
		/// </summary>
		/// <remarks> Like <see cref="Identify"/>, this method should only be called by the Repository layer.</remarks>
		public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
		}

        /// <inheritdoc/>
		/// <summary>
		/// Used to update the modified user name of the model, causes the ModifiedUserName to be updated.
		/// </summary>
		/// <remarks> Like <see cref="Identify"/>, this method should only be called by the Repository layer.</remarks>
		public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
		}

		#endregion //Method

		#region Metadata classes

		#endregion //MetadataClasses

		#region Rebuilding (limited to read-only objects)

		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
			// Names are matched without regard to case, using the invariant culture. Unknown names
			// are ignored, a value of the wrong type throws InvalidCastException, and a null name
			// throws.
			switch (propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture))
			{
				case "owner":
					Owner = (User)singleChildOrRef;
					break;
				case "stream":
					Stream = (Stream)singleChildOrRef;
					break;
			}
		}

		#endregion //Rebuilding (limited to read-only objects)
	}
}
