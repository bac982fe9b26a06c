/*
 * Defines the License repository entity as a wrapper whose properties all read and write one
 * private InnerLicense object, so the entity's whole state can be swapped or shared by replacing a
 * single reference. Persisted string fields carry length limits and empty-string defaults. The
 * NotMapped fields, Product, NumberOfCores, ExpiredReason and the Is* flags, are part of the data
 * contract but are not stored. ToImmutable needs a cache object and produces a flagged, cached
 * instance; writing a persisted property on such an instance first replaces its inner state with
 * the ToMutable result. The copy, equality, hashing and property-dump methods work through the
 * wrapper's properties, and the reference-related overrides return empty results.
 */
namespace Repository.Domain.Model
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;

    using Attributes;
    using Interfaces;
    using Garvovex.Sense.ExtendedFramework;
    using Garvovex.Sense.ExtendedFramework.Attributes;
    using global::Repository.Domain.Validation;

    /// <summary>
    /// Registers the entity as a resource that supports get, add, update and delete. Its permitted
    /// security actions are the four flags Read, Update, Delete and Create, combined into one long
    /// value.
    /// </summary>
    [DataContractAttribute]
    [Resource(Name = "License", FullName = "License", Operations = Operations.Get | Operations.Add | Operations.Update | Operations.Delete)]
    [AllowedSecurityActions((long)(SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete | SecurityActions.Create))]
    public class License : AbstractRepositoryRootObject, ICopyable<License>, IValidatable<License>, IRebuildableEntity
    {
        /// <summary>
        /// Holds all of this wrapper's state, including the Immutable flag and the cache link.
        /// Several License wrappers can point at the same instance, as GetCopyFromCache does. While
        /// that inner object is mutable, a write through one wrapper is seen by the others.
        /// </summary>
        private InnerLicense innerObj;
        /// <summary>
        /// Forwards to the cache reference stored on the inner object, so the cache link moves with
        /// innerObj whenever the inner object is replaced or shared.
        /// </summary>
        private ICachedEntity _cache 
        {
            get { return this.innerObj._cache; } 
            set { this.innerObj._cache = value; }
        }

        /// <summary>
        /// Throws InvalidOperationException when the inner state is flagged immutable. The property
        /// setters do not call it; they switch to a mutable inner object instead.
        /// </summary>
        public void CheckIsMutable()
        {
            if (this.innerObj.Immutable)
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }
        [Key]
        [InCondensed]
        [StandardProperty]
        [DataMember(Name = "id")]
        public override Guid ID 
        {
            get 
            { 
                return this.innerObj.ID; 
            }
            set 
            {
                // innerObj is null when an instance is created without running a constructor, as
                // DataContractSerializer does during deserialization. In that case each persisted
                // property's setter creates the inner object on its first write.
                if (this.innerObj == null) this.innerObj = new InnerLicense();
                // Writing to a cached, immutable instance does not throw. The wrapper replaces its
                // own reference with innerObj.ToMutable() and writes to the returned object, so
                // only this wrapper's reference changes. Every persisted property setter has these
                // same two guards before its write.
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                this.innerObj.ID = value; 
                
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
                return this.innerObj.CreatedDate; 
            }
            set 
            {
                if (this.innerObj == null) this.innerObj = new InnerLicense();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                this.innerObj.CreatedDate = value; 
                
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
                return this.innerObj.ModifiedDate; 
            }
            set 
            {
                if (this.innerObj == null) this.innerObj = new InnerLicense();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                this.innerObj.ModifiedDate = value; 
                
            }
        }
        [Required]
        [MaxLength]
        [StandardProperty]
        [DataMember(Name = "modifiedByUserName")]
        [DefaultValue("")]
        public override String ModifiedByUserName 
        {
            get 
            { 
                return this.innerObj.ModifiedByUserName; 
            }
            set 
            {
                if (this.innerObj == null) this.innerObj = new InnerLicense();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                this.innerObj.ModifiedByUserName = value; 
                
            }
        }
        /// <summary>
        /// Persisted strings are optional and default to empty. Their MaxLength limits are 1023
        /// here, 100 for Serial, Check, Name and Organization, 4096 for Key and 65500 for
        /// KeyDetails.
        /// </summary>
        [IsOptional]
        [MaxLength(1023)]
        [DataMember(Name = "lef")]
        [DefaultValue("")]
		public virtual String Lef 
        {
            get 
            { 
                return this.innerObj.Lef; 
            }
            set 
            {
                if (this.innerObj == null) this.innerObj = new InnerLicense();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                this.innerObj.Lef = value; 
                
            }
        }
        [IsOptional]
        [MaxLength(100)]
        [DataMember(Name = "serial")]
        [DefaultValue("")]
		public virtual String Serial 
        {
            get 
            { 
                return this.innerObj.Serial; 
            }
            set 
            {
                if (this.innerObj == null) this.innerObj = new InnerLicense();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                this.innerObj.Serial = value; 
                
            }
        }
        [IsOptional]
        [MaxLength(100)]
        [DataMember(Name = "check")]
        [DefaultValue("")]
		public virtual String Check 
        {
            get 
            { 
                return this.innerObj.Check; 
            }
            set 
            {
                if (this.innerObj == null) this.innerObj = new InnerLicense();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                this.innerObj.Check = value; 
                
            }
        }
        [IsOptional]
        [MaxLength(4096)]
        [DataMember(Name = "key")]
        [DefaultValue("")]
		public virtual String Key 
        {
            get 
            { 
                return this.innerObj.Key; 
            }
            set 
            {
                if (this.innerObj == null) this.innerObj = new InnerLicense();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                this.innerObj.Key = value; 
                
            }
        }
        [IsOptional]
        [MaxLength(65500)]
        [DataMember(Name = "keyDetails")]
        [DefaultValue("")]
		public virtual String KeyDetails 
        {
            get 
            { 
                return this.innerObj.KeyDetails; 
            }
            set 
            {
                if (this.innerObj == null) this.innerObj = new InnerLicense();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                this.innerObj.KeyDetails = value; 
                
            }
        }
        [IsOptional]
        [MaxLength(100)]
        [DataMember(Name = "name")]
        [DefaultValue("")]
		public virtual String Name 
        {
            get 
            { 
                return this.innerObj.Name; 
            }
            set 
            {
                if (this.innerObj == null) this.innerObj = new InnerLicense();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                this.innerObj.Name = value; 
                
            }
        }
        [IsOptional]
        [MaxLength(100)]
        [DataMember(Name = "organization")]
        [DefaultValue("")]
		public virtual String Organization 
        {
            get 
            { 
                return this.innerObj.Organization; 
            }
            set 
            {
                if (this.innerObj == null) this.innerObj = new InnerLicense();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                this.innerObj.Organization = value; 
                
            }
        }
        /// <summary>
        /// From here on the properties are NotMapped: they are serialized through the data contract
        /// but not mapped to storage. Their setters assign innerObj fields directly.
        /// </summary>
        [NotMapped]
        [IsOptional]
        [DataMember(Name = "product")]
        [DefaultValue(ProductEnum.Standard)]
		public virtual ProductEnum Product 
        {
            get 
            { 
                return this.innerObj.Product; 
            }
            set 
            {
                this.innerObj.Product = value; 
            }
        }

        /// <summary>
        /// -1 is the default core count, both in the attribute and in the parameterless
        /// constructor.
        /// </summary>
        [NotMapped]
        [IsOptional]
        [DataMember(Name = "numberOfCores")]
        [DefaultValue(-1)]
		public virtual int NumberOfCores 
        {
            get 
            { 
                return this.innerObj.NumberOfCores; 
            }
            set 
            {
                this.innerObj.NumberOfCores = value; 
            }
        }

        [NotMapped]
        [IsOptional]
        [DataMember(Name = "isExpired")]
        [DefaultValue(false)]
		public virtual bool IsExpired 
        {
            get 
            { 
                return this.innerObj.IsExpired; 
            }
            set 
            {
                this.innerObj.IsExpired = value; 
            }
        }

        [NotMapped]
        [IsOptional]
        [MaxLength]
        [DataMember(Name = "expiredReason")]
        [DefaultValue("")]
		public virtual String ExpiredReason 
        {
            get 
            { 
                return this.innerObj.ExpiredReason; 
            }
            set 
            {
                this.innerObj.ExpiredReason = value; 
            }
        }

        [NotMapped]
        [IsOptional]
        [DataMember(Name = "isBlacklisted")]
        [DefaultValue(false)]
		public virtual bool IsBlacklisted 
        {
            get 
            { 
                return this.innerObj.IsBlacklisted; 
            }
            set 
            {
                this.innerObj.IsBlacklisted = value; 
            }
        }

        [NotMapped]
        [IsOptional]
        [DataMember(Name = "isInvalid")]
        [DefaultValue(false)]
		public virtual bool IsInvalid 
        {
            get 
            { 
                return this.innerObj.IsInvalid; 
            }
            set 
            {
                this.innerObj.IsInvalid = value; 
            }
        }

        [NotMapped]
        [IsOptional]
        [DataMember(Name = "isSubscription")]
        [DefaultValue(false)]
		public virtual bool IsSubscription 
        {
            get 
            { 
                return this.innerObj.IsSubscription; 
            }
            set 
            {
                this.innerObj.IsSubscription = value; 
            }
        }

        [NotMapped]
        [IsOptional]
        [DataMember(Name = "isCloudServices")]
        [DefaultValue(false)]
		public virtual bool IsCloudServices 
        {
            get 
            { 
                return this.innerObj.IsCloudServices; 
            }
            set 
            {
                this.innerObj.IsCloudServices = value; 
            }
        }

        [NotMapped]
        [IsOptional]
        [DataMember(Name = "isElastic")]
        [DefaultValue(false)]
		public virtual bool IsElastic 
        {
            get 
            { 
                return this.innerObj.IsElastic; 
            }
            set 
            {
                this.innerObj.IsElastic = value; 
            }
        }

        /// <summary>
        /// Creates a fresh inner object, then sets every property through its setter to the value
        /// named in its DefaultValue attribute. The two dates get DateTimeUtilities.SQLMinValue and
        /// ID gets Guid.Empty.
        /// </summary>
        public License()
        {
            this.innerObj = new InnerLicense();
            this.ID = default(Guid);
            this.CreatedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedByUserName = "";
            this.Lef = "";
            this.Serial = "";
            this.Check = "";
            this.Key = "";
            this.KeyDetails = "";
            this.Name = "";
            this.Organization = "";
            this.Product = ProductEnum.Standard;
            this.NumberOfCores = -1;
            this.IsExpired = false;
            this.ExpiredReason = "";
            this.IsBlacklisted = false;
            this.IsInvalid = false;
            this.IsSubscription = false;
            this.IsCloudServices = false;
            this.IsElastic = false;
        }
        /// <summary>
        /// Chains through License(false), and so through the parameterless constructor and
        /// Init(false). Afterwards the base Copy method fills this instance from repositoryObject.
        /// </summary>
        public License(IRepositoryObject repositoryObject)
            : this(false)
        {
            Copy(repositoryObject, this);
        }
        /// <summary>
        /// Runs the parameterless constructor, then Init(false), whose body in this class is empty.
        /// </summary>
        public License(bool populateExtensively)
            : this()
        {
            this.Init(false);
        }

        /// <summary>
        /// Fills this instance from source by calling source's GetScalarCopy with this as the
        /// target, so no new License is allocated. includeRefsAndChildren true becomes a depth of
        /// -1 for both references and children; false becomes 0.
        /// </summary>
        public void CopyFrom(License source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        /// <summary>
        /// A true includeRefsAndChildren becomes refDepth and childDepth of -1, false becomes 0.
        /// The next overload then supplies a new ModelInstanceCache.
        /// </summary>
        public License GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public License GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        /// <summary>
        /// Copies values into target, or into a new License when target is null. Every non-standard
        /// property is always copied, the NotMapped ones included. For example, GetScalarCopy()
        /// with no arguments gives a copy with the same Serial, Key and flags, but with ID
        /// Guid.Empty and both dates at the constructor's SQLMinValue.
        /// </summary>
        internal License GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, License target = null)
        {
            License copy = target ?? new License();
            
            // When this is false and a target is supplied, the target keeps its own ID, dates and
            // user name. That is how CopyFrom leaves this instance's identity alone by default.
            if (includeStandardProperties)
            {
                copy.ID = this.ID;
                copy.CreatedDate = this.CreatedDate;
                copy.ModifiedDate = this.ModifiedDate;
                copy.ModifiedByUserName = this.ModifiedByUserName;
            }
            copy.Lef = this.Lef;
            copy.Serial = this.Serial;
            copy.Check = this.Check;
            copy.Key = this.Key;
            copy.KeyDetails = this.KeyDetails;
            copy.Name = this.Name;
            copy.Organization = this.Organization;
            copy.Product = this.Product;
            copy.NumberOfCores = this.NumberOfCores;
            copy.IsExpired = this.IsExpired;
            copy.ExpiredReason = this.ExpiredReason;
            copy.IsBlacklisted = this.IsBlacklisted;
            copy.IsInvalid = this.IsInvalid;
            copy.IsSubscription = this.IsSubscription;
            copy.IsCloudServices = this.IsCloudServices;
            copy.IsElastic = this.IsElastic;
            return copy;
        }


        /// <summary>
        /// Builds a new License through the ordinary setters and copies every property, standard
        /// ones included. It also copies the base class's Privileges value, which GetScalarCopy
        /// never copies.
        /// </summary>
        public License GetFullCopy()
        {
            return new License
            { 
                ID = this.ID 
                ,
                CreatedDate = this.CreatedDate 
                ,
                ModifiedDate = this.ModifiedDate 
                ,
                ModifiedByUserName = this.ModifiedByUserName 
                ,
                Lef = this.Lef 
                ,
                Serial = this.Serial 
                ,
                Check = this.Check 
                ,
                Key = this.Key 
                ,
                KeyDetails = this.KeyDetails 
                ,
                Name = this.Name 
                ,
                Organization = this.Organization 
                ,
                Product = this.Product 
                ,
                NumberOfCores = this.NumberOfCores 
                ,
                IsExpired = this.IsExpired 
                ,
                ExpiredReason = this.ExpiredReason 
                ,
                IsBlacklisted = this.IsBlacklisted 
                ,
                IsInvalid = this.IsInvalid 
                ,
                IsSubscription = this.IsSubscription 
                ,
                IsCloudServices = this.IsCloudServices 
                ,
                IsElastic = this.IsElastic 
                ,
                Privileges = this.Privileges 
                
            };
        }

        /// <summary>
        /// Returns a cached, immutable counterpart of this entity. An instance that is already
        /// immutable is returned as is. Otherwise a cache must come from the argument or from this
        /// instance, or the base class's missing-cache exception is thrown.
        /// </summary>
        public License ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            if (this.innerObj.Immutable)
                return this;
            if (cache == null && this._cache == null)
                throw base.InMemoryMissingCacheObjectException("License");

            // The object initializer runs after the constructor, so the defaults the constructor
            // wrote are discarded with the replaced inner object. The copy starts from a new
            // InnerLicense.
            License copy = new License { innerObj = new InnerLicense() };

            // The cache argument takes precedence; this instance's cache is used only when none is
            // passed.
            copy.innerObj._cache = cache != null ? cache : this._cache;

            // Standard properties go through the setters, while the other persisted strings are
            // written to the inner object directly. All of these writes happen before the
            // Immutable flag is set at the end.
            copy.ID = this.ID;
            copy.CreatedDate = this.CreatedDate;
            copy.ModifiedDate = this.ModifiedDate;
            copy.ModifiedByUserName = this.ModifiedByUserName;
            copy.innerObj.Lef = this.Lef;
            copy.innerObj.Serial = this.Serial;
            copy.innerObj.Check = this.Check;
            copy.innerObj.Key = this.Key;
            copy.innerObj.KeyDetails = this.KeyDetails;
            copy.innerObj.Name = this.Name;
            copy.innerObj.Organization = this.Organization;
            // Product, NumberOfCores, ExpiredReason and the Is* flags are not copied above. The
            // cached copy therefore holds whatever values the new InnerLicense starts with for
            // those fields.
            copy.innerObj.Immutable = true;
            return copy;
        }

        /// <summary>
        /// A mutable instance is returned as is. An immutable one yields a new wrapper around
        /// innerObj.ToMutable(), so the cached instance keeps its own inner object.
        /// </summary>
        public License ToMutable()
        {
            if (!this.innerObj.Immutable)
                return this;

            return new License { innerObj = this.innerObj.ToMutable() };
        }

        /// <summary>
        /// Returns a second wrapper around the same inner object. It shares that object's state,
        /// Immutable flag and cache link rather than copying them.
        /// </summary>
        public License GetCopyFromCache()
        {
            return new License { innerObj = this.innerObj };
        }

        /// <summary>
        /// Returns when source is null. Any other source is cast to License, so a source of another
        /// type throws InvalidCastException.
        /// </summary>
        public void CopyNavigationalProperties(Object source)
        {
            if (source == null) return;
            License entity = (License)source;
        }

        /// <summary>
        /// Accepts only cached instances. It throws a plain Exception when the inner state is
        /// mutable or has no cache, and otherwise does nothing, since License reports no related
        /// entities.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (!this.innerObj.Immutable)
                throw new Exception("Invalid operation. SyncRelatedCache for License is only for cached objects.");
            if (this._cache == null)
                throw new Exception("Object not in cache.");
        }

        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }
		
        
        /// <summary>
        /// Returns Guid.Empty whatever propertyName is passed.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            // get associated objects id values
            return Guid.Empty;
        }

        /// <summary>
        /// Returns a new, empty list on each call, so no other entity is reported for security
        /// checks on a License.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
			return new List<Tuple<Type, Guid>>();
		}
		
        /// <summary>
        /// Builds a name-to-string map of the persisted properties only, leaving out the NotMapped
        /// ones. Null strings are stored as empty strings, so a null value and "" produce the same
        /// entry.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            // append property values
            var ret = new Dictionary<string, string>();
            ret.Add("ID", this.ID.ToString());
            // Dates use a fixed layout: four-digit year, month, day, a literal T, then hours,
            // minutes, seconds and six fractional digits.
            ret.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            ret.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            ret.Add("ModifiedByUserName", this.ModifiedByUserName ?? string.Empty);
            ret.Add("Lef", this.Lef ?? string.Empty);
            ret.Add("Serial", this.Serial ?? string.Empty);
            ret.Add("Check", this.Check ?? string.Empty);
            ret.Add("Key", this.Key ?? string.Empty);
            ret.Add("KeyDetails", this.KeyDetails ?? string.Empty);
            ret.Add("Name", this.Name ?? string.Empty);
            ret.Add("Organization", this.Organization ?? string.Empty);
            return ret;
        }

        public override Guid GetSingleReferenceID(string referenceName)
        {
            // get associated single references id values
            return Guid.Empty;
        }

        public override void Init(bool initOptional)
        {
        }

        /// <summary>
        /// Returns false for null or any non-License object. Otherwise base.Equals must hold first,
        /// then each non-standard property, NotMapped ones included, must match. Strings are
        /// compared with case-sensitive ordinal String.Equals, and two nulls count as equal.
        /// </summary>
        public override bool Equals(Object obj)
        {
            License inst = obj as License;
            if (inst != null)
            {
                if (!base.Equals(inst))
                    return false;
                if (!(this.Lef == null ? inst.Lef == null : this.Lef.Equals(inst.Lef)))
                    return false;
                if (!(this.Serial == null ? inst.Serial == null : this.Serial.Equals(inst.Serial)))
                    return false;
                if (!(this.Check == null ? inst.Check == null : this.Check.Equals(inst.Check)))
                    return false;
                if (!(this.Key == null ? inst.Key == null : this.Key.Equals(inst.Key)))
                    return false;
                if (!(this.KeyDetails == null ? inst.KeyDetails == null : this.KeyDetails.Equals(inst.KeyDetails)))
                    return false;
                if (!(this.Name == null ? inst.Name == null : this.Name.Equals(inst.Name)))
                    return false;
                if (!(this.Organization == null ? inst.Organization == null : this.Organization.Equals(inst.Organization)))
                    return false;
                if (!(this.Product.Equals(inst.Product)))
                    return false;
                if (!(this.NumberOfCores.Equals(inst.NumberOfCores)))
                    return false;
                if (!(this.IsExpired.Equals(inst.IsExpired)))
                    return false;
                if (!(this.ExpiredReason == null ? inst.ExpiredReason == null : this.ExpiredReason.Equals(inst.ExpiredReason)))
                    return false;
                if (!(this.IsBlacklisted.Equals(inst.IsBlacklisted)))
                    return false;
                if (!(this.IsInvalid.Equals(inst.IsInvalid)))
                    return false;
                if (!(this.IsSubscription.Equals(inst.IsSubscription)))
                    return false;
                if (!(this.IsCloudServices.Equals(inst.IsCloudServices)))
                    return false;
                if (!(this.IsElastic.Equals(inst.IsElastic)))
                    return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts from base.GetHashCode and folds in every property that Equals compares. Equal
        /// instances therefore get equal hashes as long as the base class keeps the same rule.
        /// </summary>
        public override int GetHashCode()
        {
            int result = base.GetHashCode();
            // Multiplication binds tighter than XOR, so each step computes result ^ (hash * 397),
            // wrapping on overflow in an unchecked context. Because XOR ignores order, two true
            // flags cancel. bool.GetHashCode gives 1, so IsExpired and IsBlacklisted both true XOR
            // in 397 twice, leaving the same hash as when both are false.
            result = result ^ (Lef != null ? Lef.GetHashCode() : 0) * 397;
            result = result ^ (Serial != null ? Serial.GetHashCode() : 0) * 397;
            result = result ^ (Check != null ? Check.GetHashCode() : 0) * 397;
            result = result ^ (Key != null ? Key.GetHashCode() : 0) * 397;
            result = result ^ (KeyDetails != null ? KeyDetails.GetHashCode() : 0) * 397;
            result = result ^ (Name != null ? Name.GetHashCode() : 0) * 397;
            result = result ^ (Organization != null ? Organization.GetHashCode() : 0) * 397;
            result = result ^ (Product.GetHashCode()) * 397;
            result = result ^ (NumberOfCores.GetHashCode()) * 397;
            result = result ^ (IsExpired.GetHashCode()) * 397;
            result = result ^ (ExpiredReason != null ? ExpiredReason.GetHashCode() : 0) * 397;
            result = result ^ (IsBlacklisted.GetHashCode()) * 397;
            result = result ^ (IsInvalid.GetHashCode()) * 397;
            result = result ^ (IsSubscription.GetHashCode()) * 397;
            result = result ^ (IsCloudServices.GetHashCode()) * 397;
            result = result ^ (IsElastic.GetHashCode()) * 397;
            return result;
        }

        /// <summary>
        /// Throws ArgumentNullException for a null validator. Otherwise it returns the validator's
        /// verdict for the given operation and passes the validator's broken rules out unchanged.
        /// </summary>
        public bool Validate(IValidator<License> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            if (validator == null)
                throw new ArgumentNullException("validator");

            return validator.IsValid(this, operation, out brokenRules);
        }

        /// <summary>
        /// This override and the ModifyDate and ModifyUserName overrides below only forward to the
        /// base class, adding no License-specific behaviour.
        /// </summary>
        public override void Identify()
        {
            base.Identify();
        }

        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
        }

        public override void ModifyUserName(String modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
        }

        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            // nothing to set here, the entity has no single references or children
        }

	}

}
