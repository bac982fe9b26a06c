namespace Repository.Domain.Model
{
    using System;
    using System.Linq.Expressions;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Dynamic;
    using System.Linq;
    using System.Runtime.Serialization;

    using Newtonsoft.Json;

    using Garvovex.Sense.ExtendedFramework;
    using Garvovex.Sense.ExtendedFramework.Attributes;

    using global::Repository.Domain.Attributes;
    using global::Repository.Domain.Model.Interfaces;
    using global::Repository.Domain.Validation;

    /// <summary>
    /// The table for this POCO is Lock
    /// </summary>
    [DataContract]
    [Resource(Name="Lock", FullName="Lock", Operations = Operations.All)]
    [AllowedSecurityActions(15L)]
    public class Lock : AbstractRepositoryRootObject, ICopyable<Lock>, IValidatable<Lock>, IKeyedObject<Lock>, IRebuildableEntity
    {
        #region Inner Model Support

        /// <summary>
        /// All state lives in this inner object. Replacing it is how an instance switches between
        /// immutable and mutable, and sharing it is how cached copies share state.
        /// </summary>
        private InnerLock innerObj;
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
        /// DB Table: Lock, PropertyName: ID
        /// </summary>
        [Key]
        [InCondensed]
        [DataMember(Name = "id")]
        [StandardProperty]
        public override System.Guid ID
        {
            get { return innerObj.ID; } 
            // Setters never throw on an immutable object. They replace the inner object with a
            // mutable copy, so other wrappers that share the old one keep their values.
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLock();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ID = value;
            }
        }


        /// <summary>
        /// DB Table: Lock, PropertyName: CreatedDate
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
                    innerObj = new InnerLock();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.CreatedDate = value;
            }
        }


        /// <summary>
        /// DB Table: Lock, PropertyName: ModifiedDate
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
                    innerObj = new InnerLock();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ModifiedDate = value;
            }
        }


        /// <summary>
        /// DB Table: Lock, PropertyName: ModifiedByUserName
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
                    innerObj = new InnerLock();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ModifiedByUserName = value;
            }
        }


        /// <summary>
        /// DB Table: Lock, PropertyName: Hostname
        /// </summary>
        [InCondensed()]
        [Required]
        [MaxLength(255)]
        [DataMember(Name = "hostname")]
        [DefaultValue("")]
        public virtual string Hostname
        {
            get { return innerObj.Hostname; } 
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLock();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.Hostname = value;
            }
        }


        /// <summary>
        /// DB Table: Lock, PropertyName: LockType
        /// </summary>
        [InCondensed()]
        [Required]
        [System.ComponentModel.DataAnnotations.Schema.Index]
        [DataMember(Name = "lockType")]
        public virtual LockTypeEnum LockType
        {
            get { return innerObj.LockType; } 
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLock();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.LockType = value;
            }
        }


        /// <summary>
        /// DB Table: Lock, PropertyName: Duration
        /// </summary>
        [InCondensed()]
        [DataMember(Name = "duration")]
        [DefaultValue(10)]
        [IsOptional()]
        public virtual int Duration
        {
            get { return innerObj.Duration; } 
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLock();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.Duration = value;
            }
        }
        
        #endregion



        #region Constructors

        /// <summary>
        /// Default constructor.
        /// Will set default values for columns with default values.
        /// </summary>
        public Lock()
        {
            innerObj = new InnerLock();
            
            // LockType is not assigned here, so it starts at the enum's default value.
            ID = default(System.Guid);
            // SQLMinValue keeps the dates inside the SQL datetime range and matches the 1753
            // DefaultValue on the attribute.
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            Hostname = "";
            // This matches the DefaultValue(10) on the Duration property.
            Duration = 10;
        }
        

        /// <summary>
        /// Copy data between a generic repository object and this instance.
        /// </summary>
        public Lock(IRepositoryObject repositoryObject) : this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// Constructor that lets the caller decide if data type instances should be populated extensively.
        /// </summary>
        public Lock(bool populateExtensively) : this()
        {
            Init(false);
        }

        #endregion

        #region Utilities
        
       /// <summary>
        /// Copies all attribute data from a given object of same type to this instance, and also the standard properties if instructed to.
        /// </summary>
        public void CopyFrom(Lock source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // A depth of -1 means no limit and 0 means scalars only. Lock has no references, so
            // both give the same result.
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }
        
        /// <summary>
        /// Returns a new scalar object of the same type with all attributes of this instance copied to it, and also the standard properties if instructed to.
        /// </summary>
        public Lock GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public Lock GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        internal Lock GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, Lock target = null)
        {
            // When a target is passed it is overwritten in place. ID and audit fields are kept
            // unless includeStandardProperties is true.
            var x = target ?? new Lock();

            if (includeStandardProperties)
            {
                x.ID = this.ID;
                x.CreatedDate = this.CreatedDate;
                x.ModifiedDate = this.ModifiedDate;
                x.ModifiedByUserName = this.ModifiedByUserName;
            }
            
            x.Hostname = this.Hostname;
            x.LockType = this.LockType;
            x.Duration = this.Duration;

            return x;
        }
        
        /// <summary>
        /// Returns a copy including all primary and foreign key attributes, and all navigational properties.
        /// </summary>
        public Lock GetFullCopy()
        {
            return new Lock
            {
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
                Hostname = this.Hostname,
                LockType = this.LockType,
                Duration = this.Duration,
                Privileges = this.Privileges
            };
        }

        /// <summary>
        /// This returns this unchanged when the object is already immutable. The cache argument is
        /// preferred over the object's own cache, and at least one is needed.
        /// </summary>
        public Lock ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            if (innerObj.Immutable) return this;
            if(cache == null && _cache == null)
                throw InMemoryMissingCacheObjectException("Lock");

            var x = new Lock { innerObj = new InnerLock() };
            x.innerObj._cache = cache ?? _cache;

            x.ID = ID;
            x.CreatedDate = CreatedDate;
            x.ModifiedDate = ModifiedDate;
            x.ModifiedByUserName = ModifiedByUserName;
            // These fields are written to the inner object directly, because the wrapper setters
            // would swap in a mutable copy.
            x.innerObj.Hostname = Hostname;
            x.innerObj.LockType = LockType;
            x.innerObj.Duration = Duration;
            // The immutable flag is set only after all fields are filled in.
            x.innerObj.Immutable = true;
            return x;
        }

        public Lock ToMutable()
        {
            if (!innerObj.Immutable) return this;
            // The result gets its own mutable copy, so the cached instance is not altered.
            return new Lock { innerObj = innerObj.ToMutable() };
        }

        public Lock GetCopyFromCache()
        {
            // The result shares the inner object and cache with this instance. Its setters will
            // copy that object before changing it.
            return new Lock { innerObj = innerObj };
        }


        /// <summary>
        /// Copies navigational properties from another run-time instance to this instance.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            if (source == null) return;
            var sourceObj = (Lock)source;
        }

        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Lock has no related cache entries, so after these checks there is nothing to sync.
            if (!innerObj.Immutable)
                throw new Exception("Invalid operation. SyncRelatedCache for Lock is only for cached objects.");
            
            if (this._cache == null)
                throw new Exception("Object not in cache.");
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
            dic.Add("CreatedDate", CreatedDate == null ? string.Empty : CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            dic.Add("ModifiedDate", ModifiedDate == null ? string.Empty : ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            dic.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
            dic.Add("Hostname", Hostname ?? string.Empty);
            // Duration is an int, so the null check never hits and the value is always written as
            // digits.
            dic.Add("Duration", Duration == null ? string.Empty : Duration.ToString());
            return dic;
        }
        

        /// <summary>
        /// Gets the ID of a single-valued reference via its reference name.
        /// </summary>
        public override Guid GetSingleReferenceID(string referenceName)
        {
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
            Lock x = obj as Lock;

            if (x == null) return false;

            if (base.Equals(x))
            {
                // Equality adds Hostname, LockType and Duration to the base comparison.
                if (Hostname == null ? x.Hostname != null : !Hostname.Equals(x.Hostname)) return false;
                if (!LockType.Equals(x.LockType)) return false;
                if (!Duration.Equals(x.Duration)) return false;

                return true;
            }
            return false;
        }
        /// <summary>
        /// Generate an overall-level hash code value for the current instance.
        /// </summary>
        public override int GetHashCode()
        {
            // Every term uses the same multiplier 397 combined with XOR. Equal objects still give
            // equal hashes.
            return (base.GetHashCode()) ^
              (Hostname == null ? 0 : Hostname.GetHashCode()) * 397 ^
              (LockType.GetHashCode()) * 397 ^
              (Duration.GetHashCode()) * 397;
        }
        
        /// <summary>
        /// Validates the current instance against a validator concrete instance and returns the result.
        /// If the operation is ValidatorPersistenceOperation.Delete, relationship exceptions will be ignored.
        /// </summary>
        public bool Validate(IValidator<Lock> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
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
        /// <summary>
        /// Returns an expression matching the unique key of this entity across the entire
        /// system.
        /// </summary>
        /// <returns> The key expression for this entity </returns>
        public Expression<Func<Lock,bool>> GetKeyExpression()
        {
            // The unique key is LockType alone, so only one Lock per type can exist, whatever its
            // host or duration.
            return x => x.LockType == LockType;
        }


        public string GetKeyAsUniqueString()
        {
            // For a given type, the result is its enum name, then a newline, then a tab and a
            // newline. Persisted comparisons rely on this exact layout.
            return
                LockType.ToString() + "\n" +
                "\t\n";
        }
        #endregion



		#region Rebuild entities from back-end DB
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
        }
		#endregion
	}
}
