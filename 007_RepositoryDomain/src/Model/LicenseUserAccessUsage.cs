namespace Repository.Domain.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Dynamic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;

    using Newtonsoft.Json;

    using Garvovex.Sense.ExtendedFramework;
    using Garvovex.Sense.ExtendedFramework.Attributes;

    using global::Repository.Domain.Attributes;
    using global::Repository.Domain.Model.Interfaces;
    using global::Repository.Domain.Validation;

    /// <summary>
    /// The table for this POCO is LicenseUserAccessUsage
    /// </summary>
    [DataContract]
    [Resource(Name = "UserAccessUsage", FullName = "License.UserAccessUsage", Operations = Operations.All)]
    [AllowedSecurityActions(15L)]
    [Attributes.BaseObjectType(typeof(ILicenseAccessUsage))]
    public class LicenseUserAccessUsage : AbstractRepositoryRootObject, ICopyable<LicenseUserAccessUsage>, IValidatable<LicenseUserAccessUsage>, ILicenseAccessUsage, IRebuildableEntity
    {
        #region Inner Model Support

        /// <summary>
        /// Every property reads and writes through this wrapped object, so swapping it is how
        /// instances turn immutable or mutable, and sharing it is how cached copies share state.
        /// </summary>
        private InnerLicenseUserAccessUsage innerObj;
        /// <summary>
        /// The cache reference lives on the inner object, so two wrappers that share an inner
        /// object also share the cache.
        /// </summary>
        private ICachedEntity _cache
        {
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }

        public void CheckIsMutable()
        {
            if (innerObj.Immutable) throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }

        #endregion

        #region Properties

        /// <summary>
        /// DB Table: LicenseUserAccessUsage, PropertyName: ID
        /// </summary>
        [Key]
        [InCondensed]
        [DataMember(Name = "id")]
        [StandardProperty]
        public override System.Guid ID
        {
            get { return innerObj.ID; } 
            // This setter, like every property setter here, never throws on an immutable object.
            // It swaps in a mutable copy of the inner object first, so a cached instance that
            // shares the old inner object is left unchanged.
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseUserAccessUsage();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ID = value;
            }
        }


        /// <summary>
        /// DB Table: LicenseUserAccessUsage, PropertyName: CreatedDate
        /// </summary>
        [Required]
        [DataMember(Name = "createdDate")]
        [DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
        [StandardProperty]
        public override System.DateTime CreatedDate
        {
            get { return innerObj.CreatedDate; } 
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseUserAccessUsage();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.CreatedDate = value;
            }
        }


        /// <summary>
        /// DB Table: LicenseUserAccessUsage, PropertyName: ModifiedDate
        /// </summary>
        [Required]
        [DataMember(Name = "modifiedDate")]
        [DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
        [StandardProperty]
        public override System.DateTime ModifiedDate
        {
            get { return innerObj.ModifiedDate; } 
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseUserAccessUsage();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ModifiedDate = value;
            }
        }


        /// <summary>
        /// DB Table: LicenseUserAccessUsage, PropertyName: ModifiedByUserName
        /// </summary>
        [Required]
        [MaxLength]
        [DataMember(Name = "modifiedByUserName")]
        [DefaultValue("")]
        [StandardProperty]
        public override string ModifiedByUserName
        {
            get { return innerObj.ModifiedByUserName; } 
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseUserAccessUsage();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ModifiedByUserName = value;
            }
        }


        /// <summary>
        /// DB Table: LicenseUserAccessUsage, PropertyName: SessionID
        /// </summary>
        [Required]
        [MaxLength]
        [DataMember(Name = "sessionID")]
        [DefaultValue("")]
        public virtual string SessionID
        {
            get { return innerObj.SessionID; } 
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseUserAccessUsage();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.SessionID = value;
            }
        }

        
        /// <summary>
        /// DB Table: LicenseUserAccessUsage, PropertyName: UserAccessTypeID
        /// </summary>
        public void UserAccessTypeIdSetId(System.Guid id)
        {
            innerObj.UserAccessTypeIdSetId(id);
        }



        /// <summary>
        /// DB Table: LicenseUserAccessUsage, PropertyName: UserAccessType
        /// </summary>
        [DataMember(Name = "userAccessType")]
        [Reference()]
        public virtual LicenseUserAccessType UserAccessType
        {
            get { return innerObj.UserAccessType; } 
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseUserAccessUsage();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.UserAccessType = value;
            }
        }


        /// <summary>
        /// DB Table: LicenseUserAccessUsage, PropertyName: UseStartTime
        /// </summary>
        [DataMember(Name = "useStartTime")]
        [DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
        [IsOptional()]
        public virtual System.DateTime UseStartTime
        {
            get { return innerObj.UseStartTime; } 
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseUserAccessUsage();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.UseStartTime = value;
            }
        }


        /// <summary>
        /// DB Table: LicenseUserAccessUsage, PropertyName: LatestActivity
        /// </summary>
        [DataMember(Name = "latestActivity")]
        [DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
        [IsOptional()]
        public virtual System.DateTime LatestActivity
        {
            get { return innerObj.LatestActivity; } 
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseUserAccessUsage();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.LatestActivity = value;
            }
        }


        /// <summary>
        /// DB Table: LicenseUserAccessUsage, PropertyName: HostName
        /// </summary>
        [Required]
        [MaxLength(255)]
        [DataMember(Name = "hostName")]
        [DefaultValue("")]
        public virtual string HostName
        {
            get { return innerObj.HostName; } 
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseUserAccessUsage();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.HostName = value;
            }
        }


        /// <summary>
        /// DB Table: LicenseUserAccessUsage, PropertyName: ServerNodeConfigurationId
        /// </summary>
        [DataMember(Name = "serverNodeConfigurationId")]
        [DefaultValue("")]
        [MaxLength(40)]
        [System.ComponentModel.DataAnnotations.Schema.Index]
        [IsOptional()]
        public virtual string ServerNodeConfigurationId
        {
            get { return innerObj.ServerNodeConfigurationId; } 
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseUserAccessUsage();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ServerNodeConfigurationId = value;
            }
        }
        
        #endregion



        #region Constructors

        /// <summary>
        /// Default constructor.
        /// Will set default values for columns with default values.
        /// </summary>
        public LicenseUserAccessUsage()
        {
            innerObj = new InnerLicenseUserAccessUsage();
            
            // Each property setter runs on the new inner object, so these defaults are the
            // starting values for every constructor path.
            ID = default(System.Guid);
            // A DateTime default of DateTime.MinValue (year 1) falls outside the SQL datetime
            // range. SQLMinValue matches the 1753 DefaultValue on the attribute.
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            SessionID = "";
            UseStartTime = DateTimeUtilities.SQLMinValue;
            LatestActivity = DateTimeUtilities.SQLMinValue;
            HostName = "";
            ServerNodeConfigurationId = "";
        }
        

        /// <summary>
        /// Copy data between a generic repository object and this instance.
        /// </summary>
        public LicenseUserAccessUsage(IRepositoryObject repositoryObject) : this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// Constructor that lets the caller decide if data type instances should be populated extensively.
        /// If set to populate extensively, the referenced user access type will be created.
        /// </summary>
        public LicenseUserAccessUsage(bool populateExtensively) : this()
        {
            // Init does nothing on this class, so populateExtensively is the only thing this
            // overload adds.
            Init(false);
            
            if (populateExtensively)
            {
                UserAccessType = new LicenseUserAccessType();
            }
        }

        #endregion

        #region Utilities
        
       /// <summary>
        /// Copies all attribute data from a given object of same type to this instance, and also the standard properties if instructed to.
        /// </summary>
        public void CopyFrom(LicenseUserAccessUsage source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // A depth of -1 never reaches 0 on decrement, so references are followed without
            // limit. A depth of 0 copies scalars only and sets the reference to null.
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }
        
        /// <summary>
        /// Returns a new scalar object of the same type with all attributes of this instance copied to it, and also the standard properties if instructed to.
        /// </summary>
        public LicenseUserAccessUsage GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public LicenseUserAccessUsage GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        /// <summary>
        /// When a target is given it is filled in place. The instance cache maps each source
        /// reference to one copy, so a reference reached twice is copied only once.
        /// </summary>
        internal LicenseUserAccessUsage GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, LicenseUserAccessUsage target = null)
        {
            var x = target ?? new LicenseUserAccessUsage();

            if (includeStandardProperties)
            {
                x.ID = this.ID;
                x.CreatedDate = this.CreatedDate;
                x.ModifiedDate = this.ModifiedDate;
                x.ModifiedByUserName = this.ModifiedByUserName;
            }
            
            x.SessionID = this.SessionID;
            x.UseStartTime = this.UseStartTime;
            x.LatestActivity = this.LatestActivity;
            x.HostName = this.HostName;
            x.ServerNodeConfigurationId = this.ServerNodeConfigurationId;

            // When refDepth is 0 the reference is cleared on the target, not left as it was.
            // CopyFrom without refs therefore nulls UserAccessType on the receiver.
            x.UserAccessType = refDepth != 0 ? instanceCache.GetOrAdd(UserAccessType, dst => UserAccessType?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null;

            return x;
        }
        
        /// <summary>
        /// Returns a copy including all primary and foreign key attributes, and all navigational properties.
        /// </summary>
        public LicenseUserAccessUsage GetFullCopy()
        {
            // The reference and Privileges are shared with this instance, not cloned.
            return new LicenseUserAccessUsage
            {
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
                SessionID = this.SessionID,
                UserAccessType = this.UserAccessType,
                UseStartTime = this.UseStartTime,
                LatestActivity = this.LatestActivity,
                HostName = this.HostName,
                ServerNodeConfigurationId = this.ServerNodeConfigurationId,
                Privileges = this.Privileges
            };
        }

        /// <summary>
        /// This returns this unchanged when the object is already immutable. Otherwise the cache
        /// argument wins over the object's own cache, and one of the two must be present.
        /// </summary>
        public LicenseUserAccessUsage ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            if (innerObj.Immutable) return this;
            if(cache == null && _cache == null)
                throw InMemoryMissingCacheObjectException("LicenseUserAccessUsage");

            var x = new LicenseUserAccessUsage();
            x.innerObj = new InnerLicenseUserAccessUsage();
            x.innerObj._cache = cache ?? _cache;

            x.ID = ID;
            x.CreatedDate = CreatedDate;
            x.ModifiedDate = ModifiedDate;
            x.ModifiedByUserName = ModifiedByUserName;
            // From here on, fields are set on the inner object directly. The wrapper setters would
            // swap in a mutable inner object once Immutable is true, and they would also store the
            // full UserAccessType object.
            x.innerObj.SessionID = SessionID;
            // This check is always true here because the method has already returned for immutable
            // objects. Only the referenced type's ID is stored, and it stays empty when
            // UserAccessType is null.
            if (!innerObj.Immutable)
            {
                if(UserAccessType != null)
                    x.innerObj.UserAccessTypeId = UserAccessType.ID;
            }
            else
            {
                x.innerObj.UserAccessTypeId = innerObj.UserAccessTypeId;
            }
            x.innerObj.UseStartTime = UseStartTime;
            x.innerObj.LatestActivity = LatestActivity;
            x.innerObj.HostName = HostName;
            x.innerObj.ServerNodeConfigurationId = ServerNodeConfigurationId;
            // The immutable flag is set last, so the earlier assignments through the wrapper
            // setters are not redirected to a copy.
            x.innerObj.Immutable = true;
            return x;
        }

        public LicenseUserAccessUsage ToMutable()
        {
            if (!innerObj.Immutable) return this;
            // The new wrapper takes a mutable copy of the inner object, so the cached instance
            // keeps its own state.
            return new LicenseUserAccessUsage { innerObj = innerObj.ToMutable() };
        }

        public LicenseUserAccessUsage GetCopyFromCache()
        {
            // This shares the same inner object, with no copy. Changes through a setter on the
            // result still swap in a new inner object first, so the shared one is not altered.
            return new LicenseUserAccessUsage { innerObj = innerObj };
        }


        /// <summary>
        /// Copies navigational properties from another run-time instance to this instance.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            if (source == null) return;
            var sourceObj = (LicenseUserAccessUsage)source;
        }

        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Only immutable cached objects carry a UserAccessTypeId, which is used to find the
            // related type in the cache.
            if (!innerObj.Immutable)
                throw new Exception("Invalid operation. SyncRelatedCache for LicenseUserAccessUsage is only for cached objects.");
            
            if (this._cache == null)
                throw new Exception("Object not in cache.");

            // When the related type is not cached, this does nothing. Sync action types other than
            // Add and Delete are also ignored.
            var userAccessUsageUserAccessType = _cache.Get<LicenseUserAccessType>(innerObj.UserAccessTypeId);
            if (userAccessUsageUserAccessType != null)
            {
                switch (syncActionType)
                {
                    case SyncActionType.Add:
                        userAccessUsageUserAccessType.LicenseUserAccessUsagesIdsAddId(this.ID);
                        break;
                    case SyncActionType.Delete:
                        userAccessUsageUserAccessType.LicenseUserAccessUsagesIdsDeleteId(this.ID);
                        break;
                }
            }
        }
        
        /// <summary>
        /// Cache one to many relations.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }

        #endregion

        #region Generic Operations

        /// <summary>
        /// Gets the ID of a single-valued reference via its property name.
        /// Returns Guid.Empty if no reference exists.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            if (propertyName == "UserAccessType" && UserAccessType != null)
            {
                return UserAccessType.ID;
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Gets entities that are to be checked for security as part of this object's security check. 
        /// This is an instruction for this object to point to security principles that are affecting access to this object.
        /// If there is no related object, returns an empty collection.
        /// </summary>
        /// <returns>A collection of related entities.</returns>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>(0);
        }
        
        #endregion

        #region Object Equality and Hash Functions
   
        /// <summary>
        /// Returns a dictionary of names of all properties and their values of the current instance.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            var dic = new Dictionary<string, string>();
            dic.Add("ID", ID == null ? string.Empty : ID.ToString());
            // DateTime is a value type, so the null checks never hit. Each value is formatted like
            // 20240102T030405.000000.
            dic.Add("CreatedDate", CreatedDate == null ? string.Empty : CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            dic.Add("ModifiedDate", ModifiedDate == null ? string.Empty : ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            dic.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
            dic.Add("SessionID", SessionID ?? string.Empty);
            dic.Add("UseStartTime", UseStartTime == null ? string.Empty : UseStartTime.ToString("yyyyMMddTHHmmss.ffffff"));
            dic.Add("LatestActivity", LatestActivity == null ? string.Empty : LatestActivity.ToString("yyyyMMddTHHmmss.ffffff"));
            dic.Add("HostName", HostName ?? string.Empty);
            dic.Add("ServerNodeConfigurationId", ServerNodeConfigurationId ?? string.Empty);
            dic.Add("UserAccessType.ID", UserAccessType == null ? string.Empty : UserAccessType.ID.ToString());
            return dic;
        }
        

        /// <summary>
        /// Gets the ID of a single-valued reference via its reference name.
        /// </summary>
        public override Guid GetSingleReferenceID(string referenceName)
        {
            if (referenceName.Equals("UserAccessType") && UserAccessType != null)
            {
                return UserAccessType.ID;
            }

            return Guid.Empty;
        }


        #endregion
        #region Extension Flow and Sub-sub & Partial Methods

        /// <summary>
        /// Init pass with optional param initializer.
        /// </summary>
        public override void Init(bool initOptional)
        {
        }

        /// <summary>
        /// Return true if all properties of the current instance are equal to the corresponding properties of the provided object.
        /// </summary>
        public override bool Equals(object obj)
        {
            LicenseUserAccessUsage x = obj as LicenseUserAccessUsage;

            if (x == null) return false;

            if (base.Equals(x))
            {
                // Equality compares the base properties plus these scalars. UserAccessType is not
                // part of equality or of GetHashCode.
                if (SessionID == null ? x.SessionID != null : !SessionID.Equals(x.SessionID)) return false;
                if (!UseStartTime.Equals(x.UseStartTime)) return false;
                if (!LatestActivity.Equals(x.LatestActivity)) return false;
                if (HostName == null ? x.HostName != null : !HostName.Equals(x.HostName)) return false;
                if (ServerNodeConfigurationId == null ? x.ServerNodeConfigurationId != null : !ServerNodeConfigurationId.Equals(x.ServerNodeConfigurationId)) return false;

                return true;
            }
            return false;
        }
        /// <summary>
        /// Generate an overall-level hash code value for the current instance.
        /// </summary>
        public override int GetHashCode()
        {
            // Every term is multiplied by the same 397 and combined with XOR, so equal values in
            // different fields can cancel each other out. Equal objects still get equal hashes.
            return (base.GetHashCode()) ^
              (SessionID == null ? 0 : SessionID.GetHashCode()) * 397 ^
              (UseStartTime.GetHashCode()) * 397 ^
              (LatestActivity.GetHashCode()) * 397 ^
              (HostName == null ? 0 : HostName.GetHashCode()) * 397 ^
              (ServerNodeConfigurationId == null ? 0 : ServerNodeConfigurationId.GetHashCode()) * 397;
        }
        
        /// <summary>
        /// Validates the current instance against a validator concrete instance and returns the result.
        /// If the operation is ValidatorPersistenceOperation.Delete, relationship exceptions will be ignored.
        /// </summary>
        public bool Validate(IValidator<LicenseUserAccessUsage> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            if (validator == null)
            {
                throw new ArgumentNullException("validator");
            }

            return validator.IsValid(this, operation, out brokenRules);
        }
       
        /// <summary>
        /// Sets ID to a newly generated GUID.
        /// </summary>
        public override void Identify()
        {
            base.Identify();
        }
        
        /// <summary>
        /// Sets CreatedDate and ModifiedDate to the provided value.
        /// </summary>
        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
        }

        /// <summary>
        /// Sets ModifiedByUserName.
        /// </summary>
        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
        }
        #endregion



		#region Rebuild entities from back-end DB
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            // The property name match does not depend on case, so "UserAccessType" and
            // "useraccesstype" both set the reference. Any other name is ignored.
            propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);
            
			// The cast throws InvalidCastException when the value is not a LicenseUserAccessType.
			// A null value clears the reference.
			if (propertyName == "useraccesstype") UserAccessType = (LicenseUserAccessType)singleChildOrRef;
        }
		#endregion
	}
}
