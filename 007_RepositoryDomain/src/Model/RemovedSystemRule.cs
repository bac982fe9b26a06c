using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Validation;

namespace Repository.Domain.Model
{
    /// <summary>
    /// A RemovedSystemRule represents a system rule that no longer exists on the Garvovex Sense Server.
    /// </summary>
    [DataContract()]
    [Resource(Name = "RemovedSystemRule", FullName = "RemovedSystemRule", Operations = Attributes.Operations.Get | Attributes.Operations.GetAll | Attributes.Operations.Add | Attributes.Operations.Update | Attributes.Operations.Delete)]
    [AllowedSecurityActions(15L)]
    public class RemovedSystemRule : AbstractRepositoryRootObject, ICopyable<RemovedSystemRule>, IValidatable<RemovedSystemRule>, IRebuildableEntity
    {
        #region properties

        /// <summary>
        /// All state lives in this inner object so that several wrappers can share one cached,
        /// immutable instance.
        /// </summary>
        private InnerRemovedSystemRule innerObj;

        private ICachedEntity _cache
        {
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }

        /// <summary>
        /// Check if current object is allow to be updated
        /// </summary>
        public void CheckIsMutable()
        {
            // Setters do not call this check; they replace an immutable inner object with a
            // mutable copy instead.
            if (this.innerObj.Immutable)
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }

        /// <summary>
        /// [Required] The identifier for the object.
        /// </summary>
        [StandardProperty]
        [DataMember(Name = "id")]
        [Key]
        [InCondensed]
        public override Guid ID
        {
            get { return innerObj.ID; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerRemovedSystemRule();
                // Copy-on-write: a setter on an immutable inner object works on a fresh mutable
                // copy, so the shared cached instance is never changed.
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.ID = value;
            }
        }

        /// <summary>
        /// [Required] The date the object was Created.
        ///
        /// An object that is "created" represents the time the object was created in usually the Platform's data source. So if the platform
        /// is RDBMS, "created" represents the time the object was inserted into a table in the platform's database. For HDFS, "created"
        /// represents the time the HDFS record associated with the object were created.
        /// </summary>
        [StandardProperty]
        [DataMember(Name = "createdDate")]
        [Required()]
        [DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
        public override DateTime CreatedDate
        {
            get { return innerObj.CreatedDate; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerRemovedSystemRule();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.CreatedDate = value;
            }
        }

        /// <summary>
        /// [Required] The date the object was Modified.
        ///
        /// An object that is "modified" represents a modification of an existing created object. This in turn modifies
        /// a record or records in the platform's data source. For RDBMS, this represent an update of the record. For the
        /// case of HDFS, since HDFS records are immutable, meaning they can't be updated in the HDFS; "modified" represents
        /// the creation of new HDFS records that are to be eventually merge with the original HDFS record.
        /// </summary>
        [StandardProperty]
        [DataMember(Name = "modifiedDate")]
        [Required()]
        [DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
        public override DateTime ModifiedDate
        {
            get { return innerObj.ModifiedDate; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerRemovedSystemRule();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.ModifiedDate = value;
            }
        }

        /// <summary>
        /// [Required] UserName of the user that performed the latest modification on the object.
        /// </summary>
        [StandardProperty]
        [DataMember(Name = "modifiedByUserName")]
        [Required()]
        [MaxLength()]
        [DefaultValue("")]
        public override String ModifiedByUserName
        {
            get { return innerObj.ModifiedByUserName; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerRemovedSystemRule();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.ModifiedByUserName = value;
            }
        }

        /// <summary>
        /// The seed id of the Garvovex Sense System rule which is removed from the database
        /// </summary>
        [Required()]
        [DataMember(Name = "seedId")]
        public virtual Guid SeedId
        {
            // Reading this property does not check innerObj for null, unlike the setter.
            get { return innerObj.SeedId; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerRemovedSystemRule();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.SeedId = value;
            }
        }

        /// <summary>
        /// The version of the repository which is removed from the database
        /// </summary>
        [Required()]
        [DataMember(Name = "version")]
        public virtual Int32 Version
        {
            get { return innerObj.Version; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerRemovedSystemRule();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.Version = value;
            }
        }

        #endregion properties

        #region constructor

        /// <summary>
        /// Rules Proxy Constructor
        /// </summary>
        public RemovedSystemRule()
        {
            this.innerObj = new InnerRemovedSystemRule();
            // new Guid() is Guid.Empty, the unsaved placeholder until Identify assigns a real ID.
            this.ID = new Guid();
            // The framework's SQL minimum date matches the 1753 DefaultValue attributes.
            this.CreatedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this.ModifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this.ModifiedByUserName = "";
        }

        /// <summary>
        /// BO Constructor for copying a persistable to an entity
        /// </summary>
        /// <param name="repositoryObject">object to be copied</param>
        public RemovedSystemRule(IRepositoryObject repositoryObject) : this(false)
        {
            // Runs the parameterless constructor first, so every field has a default before the
            // copy.
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// Full Constructor
        /// </summary>
        public RemovedSystemRule(bool populateExtensively)
            : this()
        {
            this.Init(false);
        }

        #endregion constructor

        #region ICopyable

        /// <summary>
        /// Copies from.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="includeStandardProperties">if set to <c>true</c> [include standard properties].</param>
        /// <param name="includeRefsAndChildren">if set to <c>true</c> [include refs and children].</param>
        public void CopyFrom(RemovedSystemRule source, Boolean includeStandardProperties = false, Boolean includeRefsAndChildren = false)
        {
            // includeRefsAndChildren has no effect on this type, since it has no references to
            // follow.
            source.GetScalarCopy(
                    new ModelInstanceCache(),
                    includeStandardProperties,
                    refDepth: includeRefsAndChildren ? -1 : 0,
                    childDepth: includeRefsAndChildren ? -1 : 0,
                    target: this);
        }

        /// <summary>
        /// Gets the scalar copy.
        /// </summary>
        /// <param name="includeStandardProperties">The include standard properties.</param>
        /// <param name="includeRefsAndChildren">The include refs and children.</param>
        /// <returns></returns>
        public RemovedSystemRule GetScalarCopy(Boolean includeStandardProperties = false, Boolean includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, refDepth : includeRefsAndChildren ? -1 : 0, childDepth : includeRefsAndChildren ? -1 : 0);
        }

        /// <summary>
        /// Gets the scalar copy.
        /// </summary>
        /// <param name="includeStandardProperties">if set to <c>true</c> [include standard properties].</param>
        /// <param name="refDepth">The ReferenceObject depth.</param>
        /// <param name="childDepth">The Child depth.</param>
        /// <returns></returns>
        public RemovedSystemRule GetScalarCopy(Boolean includeStandardProperties, int refDepth, int childDepth)
        {
            return this.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
        }

        internal RemovedSystemRule GetScalarCopy(ModelInstanceCache instanceCache, Boolean includeStandardProperties, int refDepth, int childDepth, RemovedSystemRule target = null)
        {
            // With a target the fields are written into that object; otherwise a new one is
            // returned.
            RemovedSystemRule targetObject = target ?? new RemovedSystemRule();

            // ID and audit fields are copied only on request; SeedId and Version are always
            // copied.
            if (includeStandardProperties)
            {
                targetObject.ID = this.ID;
                targetObject.CreatedDate = this.CreatedDate;
                targetObject.ModifiedDate = this.ModifiedDate;
                targetObject.ModifiedByUserName = this.ModifiedByUserName;
            }

            targetObject.SeedId = this.SeedId;
            targetObject.Version = this.Version;

            return targetObject;
        }

        /// <summary>
        /// Gets a full copy of the current model instance.
        /// </summary>
        public RemovedSystemRule GetFullCopy()
        {
            // Every field is a value type or string, so this copy shares no mutable state with the
            // source, apart from whatever Privileges holds.
            var result = new RemovedSystemRule()
            {
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
                SeedId = this.SeedId,
                Version = this.Version,
                Privileges = this.Privileges
            };
            return result;
        }

        /// <summary>
        /// For internal usage to get a copy of mutable object from cached object
        /// </summary>
        public RemovedSystemRule ToImmutable(ICachedEntity cache, Boolean includeNavigational = true)
        {
            // An object that is already immutable is returned as is, without checking the cache
            // argument.
            if (this.innerObj.Immutable == true)
                return this;
            // A cached object must hold a cache; one passed in takes precedence over the one
            // already held.
            if (cache == null && _cache == null)
                throw InMemoryMissingCacheObjectException("RemovedSystemRule");

            RemovedSystemRule result = new RemovedSystemRule();
            result.innerObj = new InnerRemovedSystemRule();
            result.innerObj._cache = cache ?? _cache;
            // These setters write straight into the new inner object, because the Immutable flag
            // is not set until the end.
            result.ID = this.ID ;
            result.CreatedDate = this.CreatedDate ;
            result.ModifiedDate = this.ModifiedDate ;
            result.ModifiedByUserName = this.ModifiedByUserName ;
            result.innerObj.SeedId = this.SeedId ;
            result.innerObj.Version = this.Version ;
            // The flag is set last, after all fields are filled.
            result.innerObj.Immutable = true;
            return result;
        }

        /// <summary>
        /// For internal usage to get a copy of immutable object, which can be updated
        /// </summary>
        public RemovedSystemRule ToMutable()
        {
            // A mutable object is returned itself, not a copy.
            if (this.innerObj.Immutable == false)
                return this;

            RemovedSystemRule result = new RemovedSystemRule();
            result.innerObj = this.innerObj.ToMutable();

            return result;
        }

        /// <summary>
        /// For sharing immutable object between object instances
        /// </summary>
        public RemovedSystemRule GetCopyFromCache()
        {
            // The inner object is shared, not copied; any setter makes this wrapper detach onto
            // its own mutable copy.
            RemovedSystemRule result = new RemovedSystemRule();
            result.innerObj = this.innerObj;

            return result;
        }

        /// <summary>
        /// Copies the navigational properties.
        /// </summary>
        /// <param name="source">The source.</param>
        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
            {
                var typedSource = (RemovedSystemRule)source;
            }
        }
        #endregion
         
        #region ISyncDataCache

        /// <summary>
        /// Sync the related Cached object(s).
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Only cached (immutable) objects may call this. There are no related cached objects
            // to update, so past the checks it does nothing.
            if (!this.innerObj.Immutable)
                throw new Exception("Invalid operation. SyncRelatedCache for RemovedSystemRule is only for cached objects.");

            if (_cache == null)
                throw new Exception("Object not in cache.");
        }
        #endregion

        #region IChangeTrackedDataCache

        /// <summary>
        /// Notify about change in Child
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }

        #endregion

        #region IModelObject

        /// <summary>
        /// Returns the ID of the related object given the name of the navigational property
        /// that links them together, if any such property exists. This method can only
        /// disclose information about relationships that exists from this object outwards;
        /// no traversal of relationships starting on the other side of the relationship
        /// are allowed by this routine.
        /// </summary>
        /// <param name="propertyName">The name of the navigational property that leads to the
        /// requested related object</param>
        /// <returns>The ID of the requested related object, or non-placeholder Guid.Empty if
        /// this object has not been "saved" yet</returns>
        public override Guid GetRelatedObjectID(String propertyName)
        {

            // This type has no navigational properties, so every name gives Guid.Empty.
            return Guid.Empty;
        }
        /// <summary>
        /// Returns list of all security-related entities for this object. May return
        /// zero-length collection if there are none.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            List<System.Tuple<Type, Guid>> tuples = new List<Tuple<Type, Guid>>();

            return tuples;
        }

        /// <summary>
        /// Get all the non reference, non child attribute properties as key,
        /// value pairs.
        /// </summary>
        /// <returns>a dictionary of key and value pairs, where the key would
        /// be the name of the property and the value would be the string
        /// representation of the property value.</returns>
        public override IDictionary<String, String> GetPropertyValues()
        {
            IDictionary<String, String> tempDictionary = new Dictionary<String, String>();
            tempDictionary.Add("ID", this.ID.ToString());
            tempDictionary.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            tempDictionary.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            // A null user name is written as an empty string.
            tempDictionary.Add("ModifiedByUserName", this.ModifiedByUserName != null ? this.ModifiedByUserName.ToString() : string.Empty);
            tempDictionary.Add("SeedId", this.SeedId.ToString());
            tempDictionary.Add("Version", this.Version.ToString());

            return tempDictionary;
        }
        /// <summary>
        /// Returns the ID of the object given the name of a single reference that exist
        /// from this object outwards. This method can only
        /// disclose information about references that exists from this object outwards;
        /// no traversal of relationships starting on the other side of the relationship
        /// are allowed by this routine.
        /// </summary>
        /// <param name="referenceName">The name of the navigational reference property that leads to the
        /// requested related object</param>
        /// <returns>The ID of the requested related object, or non-placeholder Guid.Empty if
        /// this object has not been "saved" yet</returns>
        public override Guid GetSingleReferenceID(string referenceName)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// Initializes all navigational properties to an empty collection. If
        /// initOptional is not set to false, it will also initialize complex
        /// objects that were not instantiated in the constructor.
        ///
        /// </summary>
        public override void Init(bool initOptional)
        {

        }

        #endregion IModelObject

        #region IPersistableObject Members

        /// <summary>
        /// Objects will be considered equal if either
        ///  - The ID on both objects are not the placeholder (Guid.Empty) and match
        /// OR - The primary key (the primary unique identifier of the object) on the
        /// derived object matches, so long as the primary key is not is not the ID
        /// property on the BusinessObject
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as RemovedSystemRule;
            if (other != null && base.Equals(other))
            {
                // Two records for the same rule are equal only if SeedId and Version also match.
                return (this.SeedId.Equals(other.SeedId) && this.Version.Equals(other.Version));
            }

            return false;
        }

        /// <summary>
        /// Get the hash code for the object based on the PrimaryKey.
        /// </summary>
        public override int GetHashCode()
        {
            int result = base.GetHashCode();
            // * binds before ^, so each field adds base ^ (hash * 397); keep these in step with
            // Equals.
            result = result ^ this.SeedId.GetHashCode() * 397;
            // Version uses the same 397 multiplier as SeedId, so equal hashes of the two fields
            // cancel each other in the XOR.
            result = result ^ this.Version.GetHashCode() * 397;
            return result;
        }

        #endregion IPersistableObject Members

        #region IValidatable Members

        /// <summary>
        /// Validates this instance.
        /// </summary>
        public bool Validate(IValidator<RemovedSystemRule> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // A missing validator throws; validation failures come back through brokenRules.
            if (validator == null)
                throw new ArgumentNullException("validator");
            return validator.IsValid(this, operation, out brokenRules);
        }
        #endregion

        #region method overrides

        /// <summary>
        /// Assigns a guid as an ID if one hasn't been assigned
        /// </summary>
        public override void Identify()
        {
            base.Identify();
        }

        /// <summary>
        /// Modifies the date on the instance.
        /// </summary>
        /// <param name="modifyDate">The date of the modification</param>
        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
        }

        /// <summary>
        /// Modifies the user name.
        /// </summary>
        /// <param name="modifiedByUserName">Name of the modified by user.</param>
        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
        }

        #endregion method overrides

        /// <summary>
        /// Sets the single child relation property.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="singleChildOrRef"></param>
        void IRebuildableEntity.SetSingleChildOrRef(String propertyName, object singleChildOrRef)
        {
        }

    }
}
