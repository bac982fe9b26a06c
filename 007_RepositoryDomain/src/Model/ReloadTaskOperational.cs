using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Validation;


namespace Repository.Domain.Model
{
    /// <summary>
    /// A ReloadTaskOperational holds the operational state of a reload task: the result of its
    /// last execution and the time of its next execution.
    /// </summary>
    [DataContract()]
    [BaseObjectType(typeof(ITaskOperational))]
    [Resource(Name = "ReloadTaskOperational", FullName = "ReloadTaskOperational", Operations = Attributes.Operations.All)]
    [AllowedSecurityActions(15L)]
    public class ReloadTaskOperational : AbstractRepositoryRootObject, ICopyable<ReloadTaskOperational>, IValidatable<ReloadTaskOperational>, ITaskOperational, IRebuildableEntity
    {
        #region properties

        /// <summary>
        /// All state lives in this inner object so that several wrappers can share one cached,
        /// immutable instance; GetCopyFromCache hands the same instance to a new wrapper.
        /// </summary>
        private InnerReloadTaskOperational innerObj;

        /// <summary>
        /// The cache reference is stored on the inner object, so wrappers that share an inner
        /// object also share its cache.
        /// </summary>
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
            // Property setters do not call this check; they swap in a mutable inner object
            // instead, so it is for callers that need updates on an immutable object to fail
            // loudly.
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
                // The null check allows a setter to run before any constructor body has assigned
                // innerObj.
                if (innerObj == null)
                    innerObj = new InnerReloadTaskOperational();
                // Copy-on-write: a setter on an immutable inner object first replaces it with a
                // mutable copy, so the shared cached instance is never changed and this wrapper
                // stops seeing later cache updates.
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
                    innerObj = new InnerReloadTaskOperational();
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
                    innerObj = new InnerReloadTaskOperational();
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
                    innerObj = new InnerReloadTaskOperational();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.ModifiedByUserName = value;
            }
        }

        /// <summary>
        /// Update ID of LastExecutionResult
        /// </summary>
        /// <param name="id"> ID</param>
        public void LastExecutionResultIdSetId(Guid id)
        {
            // Sets only the stored ID of the last result, not the object itself; the cached form
            // keeps references by ID.
            this.innerObj.LastExecutionResultIdSetId(id);
        }

        /// <summary>
        /// The result of the last execution of ReloadTask.
        /// </summary>
        // Reference
        [Reference]
        [IsOptional]
        [DataMember(Name = "lastExecutionResult")]
        [InCondensed]
        public virtual ExecutionResult LastExecutionResult
        {
            get { return innerObj.LastExecutionResult; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerReloadTaskOperational();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.LastExecutionResult = value;
            }
        }

        /// <summary>
        /// The next execution time for the Task
        /// </summary>
        [DataMember(Name = "nextExecution")]
        [DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
        [IsOptional]
        [InCondensed]
        public virtual DateTime NextExecution
        {
            get { return innerObj.NextExecution; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerReloadTaskOperational();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.NextExecution = value;
            }
        }

        /// <summary>
        /// All the tasks using this reload task.
        /// </summary>
        // Navigational
        [Navigational]
        public virtual List<ReloadTask> ReloadTasks
        {
            // Reading this property does not check innerObj for null, unlike the setter.
            get { return innerObj.ReloadTasks; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerReloadTaskOperational();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.ReloadTasks = value;
            }
        }

        #region Collection w/ Navigational

        /// <summary>
        /// Adds a related task to the collection.
        /// </summary>
        /// <param name="id"> ID</param>
        public void ReloadTasksIdsAddId(Guid id)
        {
            // Adds to the ID list that the cached form keeps in place of ReloadTask objects.
            this.innerObj.ReloadTasksIdsAddId(id);
        }

        /// <summary>
        /// Method to delete a related task to the collection.
        /// </summary>
        /// <param name="id"> ID</param>
        public void ReloadTasksIdsDeleteId(Guid id)
        {
            this.innerObj.ReloadTasksIdsDeleteId(id);
        }
        #endregion

        #endregion properties

        #region constructor

        /// <summary>
        /// Rules Proxy Constructor
        /// </summary>
        public ReloadTaskOperational()
        {
            // innerObj is created before the property setters run so that they write into this
            // instance.
            this.innerObj = new InnerReloadTaskOperational();
            // new Guid() is Guid.Empty, which the base class treats as the unsaved placeholder
            // until Identify assigns a real ID.
            this.ID = new Guid();
            // Dates default to the framework's SQL minimum rather than DateTime.MinValue, matching
            // the 1753 DefaultValue attributes.
            this.CreatedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this.ModifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this.ModifiedByUserName = "";
            this.NextExecution = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            // Starts with an empty list, so the navigational collection is never null on a new
            // instance.
            this.ReloadTasks = new List<ReloadTask>();
        }

        /// <summary>
        /// BO Constructor for copying a persistable to an entity
        /// </summary>
        /// <param name="repositoryObject">object to be copied</param>
        public ReloadTaskOperational(IRepositoryObject repositoryObject) : this(false)
        {
            // Chains through the bool constructor with false, so LastExecutionResult is not
            // pre-created before the copy fills it.
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// Full Constructor
        /// </summary>
        public ReloadTaskOperational(bool populateExtensively)
            : this()
        {
            this.Init(false);
            if (populateExtensively)
            {
                // Only the extensive form builds an empty ExecutionResult; otherwise the reference
                // stays null.
                this.LastExecutionResult = new ExecutionResult();
            }
        }

        #endregion constructor

        #region ICopyable

        /// <summary>
        /// Copies from.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="includeStandardProperties">if set to <c>true</c> [include standard properties].</param>
        /// <param name="includeRefsAndChildren">if set to <c>true</c> [include refs and children].</param>
        public void CopyFrom(ReloadTaskOperational source, Boolean includeStandardProperties = false, Boolean includeRefsAndChildren = false)
        {
            // includeRefsAndChildren maps to depth -1, which never reaches the 0 stop in
            // GetScalarCopy, so references are followed without limit; false maps to 0, which
            // copies no references.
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
        public ReloadTaskOperational GetScalarCopy(Boolean includeStandardProperties = false, Boolean includeRefsAndChildren = false)
        {
            // true gives depth -1 (unbounded) and false gives depth 0 (scalars only).
            return GetScalarCopy(includeStandardProperties, refDepth : includeRefsAndChildren ? -1 : 0, childDepth : includeRefsAndChildren ? -1 : 0);
        }

        /// <summary>
        /// Gets the scalar copy.
        /// </summary>
        /// <param name="includeStandardProperties">if set to <c>true</c> [include standard properties].</param>
        /// <param name="refDepth">The ReferenceObject depth.</param>
        /// <param name="childDepth">The Child depth.</param>
        /// <returns></returns>
        public ReloadTaskOperational GetScalarCopy(Boolean includeStandardProperties, int refDepth, int childDepth)
        {
            return this.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
        }

        internal ReloadTaskOperational GetScalarCopy(ModelInstanceCache instanceCache, Boolean includeStandardProperties, int refDepth, int childDepth, ReloadTaskOperational target = null)
        {
            // With a target the copy is written into that object, which is how CopyFrom fills this
            // instance in place.
            ReloadTaskOperational targetObject = target ?? new ReloadTaskOperational();

            // Identity and audit fields are copied only on request, so by default the copy keeps
            // its own ID and dates.
            if (includeStandardProperties)
            {
                targetObject.ID = this.ID;
                targetObject.CreatedDate = this.CreatedDate;
                targetObject.ModifiedDate = this.ModifiedDate;
                targetObject.ModifiedByUserName = this.ModifiedByUserName;
            }

            targetObject.NextExecution = this.NextExecution;
            // At depth 0 the reference is cleared, not left as it was on the target. Otherwise the
            // shared instance cache returns the copy already made for this ExecutionResult, so an
            // object reached twice is copied once and cycles end. Each step lowers refDepth by
            // one; -1 counts down to -2, -3 and so on and never hits 0.
            targetObject.LastExecutionResult = refDepth == 0 ? null : instanceCache
                                              .GetOrAdd(this.LastExecutionResult, dst => {this.LastExecutionResult?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst);});
            // A scalar copy never carries the related tasks; the list is always replaced with an
            // empty one, whatever the depths.
            targetObject.ReloadTasks = new List<ReloadTask>();

            return targetObject;
        }

        /// <summary>
        /// Gets a full copy of the current model instance.
        /// </summary>
        public ReloadTaskOperational GetFullCopy()
        {
            // Unlike GetScalarCopy this is shallow: LastExecutionResult and the ReloadTasks list
            // are the same instances as on the source, so changes to the list show through both
            // objects.
            var result = new ReloadTaskOperational()
            {
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
                LastExecutionResult = this.LastExecutionResult,
                NextExecution = this.NextExecution,
                ReloadTasks = this.ReloadTasks,
                Privileges = this.Privileges
            };
            return result;
        }

        /// <summary>
        /// For internal usage to get a copy of mutable object from cached object
        /// </summary>
        public ReloadTaskOperational ToImmutable(ICachedEntity cache, Boolean includeNavigational = true)
        {
            // An object that is already immutable is returned as is, without checking the cache
            // argument.
            if (this.innerObj.Immutable == true)
                return this;
            // The new immutable object must hold a cache, because the cached form keeps only IDs
            // and looks up related objects there.
            if (cache == null && _cache == null)
                throw InMemoryMissingCacheObjectException("ReloadTaskOperational");

            ReloadTaskOperational result = new ReloadTaskOperational();
            result.innerObj = new InnerReloadTaskOperational();
            // A cache passed in takes precedence over the one already held.
            result.innerObj._cache = cache ?? _cache;
            result.ID = this.ID ;
            result.CreatedDate = this.CreatedDate ;
            result.ModifiedDate = this.ModifiedDate ;
            result.ModifiedByUserName = this.ModifiedByUserName ;
            // Immutable was ruled out at the top, so only the first branch runs here. A null
            // LastExecutionResult leaves the stored ID at its default.
            if (!this.innerObj.Immutable)
            {
                if (this.LastExecutionResult != null)
                {
                    result.innerObj.LastExecutionResultId = this.LastExecutionResult.ID;
                }
            }
            else
                result.innerObj.LastExecutionResultId = this.innerObj.LastExecutionResultId;
            result.innerObj.NextExecution = this.NextExecution ;
            // The ID list is always non-null on a cached object, even when navigational data is
            // left out.
            result.innerObj.ReloadTasksIds = new List<Guid>();
        
            if (includeNavigational)
            {
                if (!this.innerObj.Immutable)
                {
                    // Tasks are stored by ID only, so the cached object holds no references to
                    // mutable ReloadTask instances.
                    if (ReloadTasks != null) result.innerObj.ReloadTasksIds.AddRange(this.ReloadTasks.Select(x => x.ID));
                }
                else
                    result.innerObj.ReloadTasksIds.AddRange(this.innerObj.ReloadTasksIds);
            }
            // The flag is set last; while it is false the setters above write straight into the
            // new inner object and do not copy it.
            result.innerObj.Immutable = true;
            return result;
        }

        /// <summary>
        /// For internal usage to get a copy of immutable object, which can be updated
        /// </summary>
        public ReloadTaskOperational ToMutable()
        {
            // A mutable object is returned itself, not a copy, so callers may end up changing the
            // original.
            if (this.innerObj.Immutable == false)
                return this;

            ReloadTaskOperational result = new ReloadTaskOperational();
            // The inner object makes the mutable copy, so the cached instance is left as it was.
            result.innerObj = this.innerObj.ToMutable();

            return result;
        }

        /// <summary>
        /// For sharing immutable object between object instances
        /// </summary>
        public ReloadTaskOperational GetCopyFromCache()
        {
            ReloadTaskOperational result = new ReloadTaskOperational();
            // Both wrappers point at the same inner object, so no data is copied; any setter call
            // makes the caller's wrapper detach onto its own mutable copy.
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
                var typedSource = (ReloadTaskOperational)source;

                // Lists
                this.ReloadTasks = typedSource.ReloadTasks;
            }
        }
        #endregion
         
        #region ISyncDataCache

        /// <summary>
        /// Sync the related Cached object(s).
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Only cached (immutable) objects can sync, since the link is kept as
            // LastExecutionResultId on the inner object.
            if (!this.innerObj.Immutable)
                throw new Exception("Invalid operation. SyncRelatedCache for ReloadTaskOperational is only for cached objects.");

            if (_cache == null)
                throw new Exception("Object not in cache.");

            // Keeps the back-reference on the cached ExecutionResult in step with this object. If
            // that result is not in the cache, nothing is done; other action types change nothing.
            ExecutionResult lastExecutionResultFromCache = _cache.Get<ExecutionResult>(this.innerObj.LastExecutionResultId);
            if (lastExecutionResultFromCache != null)
            {
                if (syncActionType == SyncActionType.Add)
                    lastExecutionResultFromCache.ReloadTaskOperationalsIdsAddId(this.ID);
                else if (syncActionType == SyncActionType.Delete)
                    lastExecutionResultFromCache.ReloadTaskOperationalsIdsDeleteId(this.ID);
            }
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
            // Only "LastExecutionResult" is known here; any other name, or a null reference, gives
            // Guid.Empty.
            if (propertyName == "LastExecutionResult" && this.LastExecutionResult!=null)
                return this.LastExecutionResult.ID;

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
            // Dates use a fixed sortable format with microseconds, so the string values compare
            // the same under every culture.
            tempDictionary.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            tempDictionary.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            tempDictionary.Add("ModifiedByUserName", this.ModifiedByUserName != null ? this.ModifiedByUserName.ToString() : string.Empty);
            tempDictionary.Add("NextExecution", this.NextExecution.ToString("yyyyMMddTHHmmss.ffffff"));
            // A missing reference is written as an empty string, not as Guid.Empty.
            tempDictionary.Add("LastExecutionResult.ID", this.LastExecutionResult!=null ? this.LastExecutionResult.ID.ToString() : string.Empty);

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
            // Equals is case-sensitive, unlike SetSingleChildOrRef, which lower-cases the name.
            if (referenceName.Equals("LastExecutionResult") && this.LastExecutionResult != null)
                return this.LastExecutionResult.ID;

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
            var other = obj as ReloadTaskOperational;
            // Equality needs the base match and also the same NextExecution; LastExecutionResult
            // and ReloadTasks are ignored.
            if (other != null && base.Equals(other))
            {
                return (this.NextExecution.Equals(other.NextExecution));
            }

            return false;
        }

        /// <summary>
        /// Get the hash code for the object based on the PrimaryKey.
        /// </summary>
        public override int GetHashCode()
        {
            int result = base.GetHashCode();
            // * binds tighter than ^, so this is base ^ (hash * 397). It must use the same fields
            // as Equals.
            result = result ^ this.NextExecution.GetHashCode() * 397;
            return result;
        }

        #endregion IPersistableObject Members

        #region IValidatable Members

        /// <summary>
        /// Validates this instance.
        /// </summary>
        public bool Validate(IValidator<ReloadTaskOperational> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // A missing validator is a programming error and throws; validation failures come back
            // through brokenRules instead.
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
            // Matching is case-insensitive; names are lower-cased with the invariant culture so
            // the result does not depend on the server locale.
            propertyName = propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture);
            // Reference
            if (propertyName == "lastexecutionresult")
                LastExecutionResult = (ExecutionResult)singleChildOrRef;
        }

    }
}
