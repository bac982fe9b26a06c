/*
 * Holds one session record that belongs to a LicenseAnalyzerTimeAccessUsage. It is a thin wrapper
 * around an inner state object, which can be mutable or frozen for caching. Every property reads
 * from that inner object. Each public setter first creates it if it is missing and, when it is
 * frozen, swaps in a mutable version so writes never land on frozen state. ToImmutable builds a
 * frozen, cache-bound copy that keeps the parent only as an ID, while ToMutable and
 * GetCopyFromCache wrap existing inner state in a new instance. Equality, hashing,
 * GetPropertyValues and the scalar copies leave the parent reference out.
 */
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace Repository.Domain.Model
{
    /// <summary>
    /// The type is registered under LicenseAnalyzerTimeAccessUsage as its root type and exposed as
    /// the Session resource with all operations; all per-instance state lives in innerObj, so two
    /// wrappers can share one inner state.
    /// </summary>
    [DataContract]
    [RootObjectType(typeof(LicenseAnalyzerTimeAccessUsage))]
    [Resource(Name = "Session", FullName = "License.AnalyzerTimeAccessUsage.Session", Operations = Operations.All)]
    [AllowedSecurityActions(15L)]
    public class LicenseAnalyzerTimeAccessUsageSession : AbstractRepositoryObject, ICopyable<LicenseAnalyzerTimeAccessUsageSession>, IValidatable<LicenseAnalyzerTimeAccessUsageSession>, IRebuildableEntity
    {
        /// <summary>
        /// Carries the field values, the Immutable flag, the cache and the parent ID; constructors
        /// and ToImmutable replace it, and setters may swap it out, so a reference taken before a
        /// property write can go stale.
        /// </summary>
        private InnerLicenseAnalyzerTimeAccessUsageSession innerObj;

        /// <summary>
        /// Forwards to innerObj, so the cache travels with the inner state and is seen by every
        /// wrapper sharing it.
        /// </summary>
        private ICachedEntity _cache
        {
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }

        /// <summary>
        /// Throws when the current inner state is frozen; the property setters instead switch to a
        /// mutable copy silently.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }
        [DataMember(Name = "id")]
        [InCondensed]
        [StandardProperty]
        [Key]
        public override Guid ID
        {
            get
            {
                return innerObj.ID;
            }
            // Same pattern as every setter here: create the inner object if absent, replace a
            // frozen one with innerObj.ToMutable(), then write, so a wrapper over cached state
            // writes to its own copy rather than the shared one.
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseAnalyzerTimeAccessUsageSession();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ID = value;
            }
        }
        [DataMember(Name = "createdDate")]
        [StandardProperty]
        [Required]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime CreatedDate
        {
            get
            {
                return innerObj.CreatedDate;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseAnalyzerTimeAccessUsageSession();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.CreatedDate = value;
            }
        }
        [DataMember(Name = "modifiedDate")]
        [StandardProperty]
        [Required]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime ModifiedDate
        {
            get
            {
                return innerObj.ModifiedDate;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseAnalyzerTimeAccessUsageSession();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ModifiedDate = value;
            }
        }
        [DataMember(Name = "modifiedByUserName")]
        [StandardProperty]
        [Required]
        [MaxLength]
        [DefaultValue("")]
        public override string ModifiedByUserName
        {
            get
            {
                return innerObj.ModifiedByUserName;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseAnalyzerTimeAccessUsageSession();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ModifiedByUserName = value;
            }
        }
        [DataMember(Name = "sessionID")]
        [Required]
        [DefaultValue("")]
        [MaxLength]
        public virtual string SessionID
        {
            get
            {
                return innerObj.SessionID;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseAnalyzerTimeAccessUsageSession();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.SessionID = value;
            }
        }
        [DataMember(Name = "latestActivity")]
        [IsOptional]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public virtual DateTime LatestActivity
        {
            get
            {
                return innerObj.LatestActivity;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseAnalyzerTimeAccessUsageSession();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.LatestActivity = value;
            }
        }
        /// <summary>
        /// Optional and indexed, capped at 40 characters by MaxLength; the constructor starts it as
        /// an empty string rather than null.
        /// </summary>
        [DataMember(Name = "serverNodeConfigurationId")]
        [IsOptional]
        [Index]
        [DefaultValue("")]
        [MaxLength(40)]
        public virtual string ServerNodeConfigurationId
        {
            get
            {
                return innerObj.ServerNodeConfigurationId;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseAnalyzerTimeAccessUsageSession();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ServerNodeConfigurationId = value;
            }
        }

        /// <summary>
        /// Holds the parent object itself while mutable; frozen copies from ToImmutable keep only
        /// its ID in innerObj.
        /// </summary>
        [Navigational]
        public virtual LicenseAnalyzerTimeAccessUsage LicenseAnalyzerTimeAccessUsage
        {
            get
            {
                return innerObj.LicenseAnalyzerTimeAccessUsage;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseAnalyzerTimeAccessUsageSession();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.LicenseAnalyzerTimeAccessUsage = value;
            }
        }
        /// <summary>
        /// Writes the parent ID straight into the inner object without the mutable-copy step the
        /// setters use.
        /// </summary>
        public void LicenseAnalyzerTimeAccessUsageIdSetId(Guid id)
        {
            innerObj.LicenseAnalyzerTimeAccessUsageIdSetId(id);
        }

        /// <summary>
        /// Fills every scalar through the setters so new instances match the DefaultValue
        /// attributes: an empty Guid, the framework's SQL minimum date for all three dates, and
        /// empty strings rather than nulls.
        /// </summary>
        public LicenseAnalyzerTimeAccessUsageSession()
        {
            innerObj = new InnerLicenseAnalyzerTimeAccessUsageSession();
            ID = default(Guid);
            CreatedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            ModifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            SessionID = "";
            LatestActivity = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            ServerNodeConfigurationId = "";
        }

        // Build business object from IRepositoryObject
        public LicenseAnalyzerTimeAccessUsageSession(IRepositoryObject repositoryObject)
            : this(false)
        {
            // Runs after the chained constructors have set defaults, so any field Copy does not
            // touch keeps its default value.
            this.Copy(repositoryObject, this);
        }

        /// <summary>
        /// Runs the parameterless defaults first, then Init(false), whose body here is empty.
        /// </summary>
        public LicenseAnalyzerTimeAccessUsageSession(bool populateExtensively): this()
        {
            Init(false);
        }

        /// <summary>
        /// Passes this as the target, so the values from source are written into this instance;
        /// includeRefsAndChildren maps to depth -1 when true and 0 when false.
        /// </summary>
        public void CopyFrom(LicenseAnalyzerTimeAccessUsageSession source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        public LicenseAnalyzerTimeAccessUsageSession GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Maps the flag to depths the same way as CopyFrom: true gives -1 for both depths,
            // false gives 0.
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public LicenseAnalyzerTimeAccessUsageSession GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
        }

        internal LicenseAnalyzerTimeAccessUsageSession GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, LicenseAnalyzerTimeAccessUsageSession target = null)
        {
            // With a target the values are written into it; otherwise a fresh default instance is
            // created.
            var result = target != null ? target : new LicenseAnalyzerTimeAccessUsageSession();
            // Without this flag the result keeps its own ID, dates and user name, for example the
            // defaults of a new instance.
            if (includeStandardProperties)
            {
                result.ID = this.ID;
                result.CreatedDate = this.CreatedDate;
                result.ModifiedDate = this.ModifiedDate;
                result.ModifiedByUserName = this.ModifiedByUserName;
            }
            result.SessionID = this.SessionID;
            result.LatestActivity = this.LatestActivity;
            result.ServerNodeConfigurationId = this.ServerNodeConfigurationId;

            // The parent reference on the result is cleared, so a scalar copy never points at the
            // source's parent.
            result.LicenseAnalyzerTimeAccessUsage = null;
            return result;
        }

        /// <summary>
        /// Unlike GetScalarCopy, this copies the standard fields too and shares the same parent
        /// object instance.
        /// </summary>
        public LicenseAnalyzerTimeAccessUsageSession GetFullCopy()
        {
            return new LicenseAnalyzerTimeAccessUsageSession
            {
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
                SessionID = this.SessionID,
                LatestActivity = this.LatestActivity,
                ServerNodeConfigurationId = this.ServerNodeConfigurationId,
                LicenseAnalyzerTimeAccessUsage = this.LicenseAnalyzerTimeAccessUsage,
            };
        }

        /// <summary>
        /// Returns this unchanged when already frozen; otherwise it needs a cache, taken from the
        /// argument first and the current inner state second.
        /// </summary>
        public LicenseAnalyzerTimeAccessUsageSession ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            if (innerObj.Immutable)
                return this;
            if (cache == null && this._cache == null)
                throw InMemoryMissingCacheObjectException("LicenseAnalyzerTimeAccessUsageSession");
            // A new wrapper receives a fresh inner object, so the frozen copy never shares state
            // with this mutable one.
            LicenseAnalyzerTimeAccessUsageSession result = new LicenseAnalyzerTimeAccessUsageSession();
            result.innerObj = new InnerLicenseAnalyzerTimeAccessUsageSession();
            result.innerObj._cache = cache != null ? cache : this._cache;
            // The standard fields go through the setters, which is fine because the new inner
            // object is not yet frozen.
            result.ID = this.ID;
            result.CreatedDate = this.CreatedDate;
            result.ModifiedDate = this.ModifiedDate;
            result.ModifiedByUserName = this.ModifiedByUserName;
            result.innerObj.SessionID = this.SessionID;
            result.innerObj.LatestActivity = this.LatestActivity;
            result.innerObj.ServerNodeConfigurationId = this.ServerNodeConfigurationId;
            // When included, the parent is stored only as its ID; a null parent leaves the ID
            // unset.
            if (includeNavigational)
            {
                if (!innerObj.Immutable)
                {
                    if (this.LicenseAnalyzerTimeAccessUsage != null)
                        result.innerObj.LicenseAnalyzerTimeAccessUsageId = this.LicenseAnalyzerTimeAccessUsage.ID;
                }
                else
                    result.innerObj.LicenseAnalyzerTimeAccessUsageId = innerObj.LicenseAnalyzerTimeAccessUsageId;
             }
            // Freezing comes last because any setter call after this point would swap the inner
            // object for a mutable copy.
            result.innerObj.Immutable = true;
            return result;
        }

        /// <summary>
        /// Returns this when already mutable; otherwise it wraps a mutable copy of the inner state
        /// in a new instance and leaves the frozen one untouched.
        /// </summary>
        public LicenseAnalyzerTimeAccessUsageSession ToMutable()
        {
            if (!innerObj.Immutable)
                return this;
            return new LicenseAnalyzerTimeAccessUsageSession() { innerObj = innerObj.ToMutable() };
        }

        public LicenseAnalyzerTimeAccessUsageSession GetCopyFromCache()
        {
            // The new wrapper shares the same inner object, including its Immutable flag and
            // cache; its first property write then gives it a private mutable copy if that state
            // is frozen.
            return new LicenseAnalyzerTimeAccessUsageSession() { innerObj = this.innerObj};
        }

        /// <summary>
        /// Null is ignored; any other type throws InvalidCastException from the cast.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
            {
                LicenseAnalyzerTimeAccessUsageSession s = (LicenseAnalyzerTimeAccessUsageSession)source;
                this.LicenseAnalyzerTimeAccessUsage = s.LicenseAnalyzerTimeAccessUsage;
            }
        }

        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Only checks the preconditions: the object must be frozen and hold a cache, otherwise
            // it throws; there is nothing further to synchronise.
            if (!innerObj.Immutable)
                throw new Exception("Invalid operation. SyncRelatedCache for LicenseAnalyzerTimeAccessUsageSession is only for cached objects.");
            if (_cache == null)
                throw new Exception("Object not in cache.");
        }
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }

        /// <summary>
        /// Returns Guid.Empty for any property name.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {

            // Returns a new empty list on each call.
            return new List<Tuple<Type, Guid>>();
        }

        //Serialize
        public override IDictionary<string, string> GetPropertyValues()
        {
            // Dates use a fixed layout: four-digit year, month, day, a literal T, hours, minutes,
            // seconds, a dot and six fractional digits; null strings become empty strings, and the
            // parent reference is not written.
            var dic = new Dictionary<string, string>();

            dic.Add("ID", ID.ToString());
            dic.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            dic.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            dic.Add("ModifiedByUserName", (ModifiedByUserName == null ? string.Empty : ModifiedByUserName.ToString()));
            dic.Add("SessionID", (SessionID == null ? string.Empty : SessionID.ToString()));
            dic.Add("LatestActivity", LatestActivity.ToString("yyyyMMddTHHmmss.ffffff"));
            dic.Add("ServerNodeConfigurationId", (ServerNodeConfigurationId == null ? string.Empty : ServerNodeConfigurationId.ToString()));

            return dic;
        }

        // no many one relationship
        public override Guid GetSingleReferenceID(string referenceName)
        {
           return Guid.Empty;
        }
        public override void Init(bool initOptional)
        {
		}

        public override bool Equals(object obj)
        {
            var compareTo = obj as LicenseAnalyzerTimeAccessUsageSession;

            // Strings compare ordinally and two nulls count as equal; the parent reference is
            // ignored, so sessions under different parents can still be equal.
            return compareTo != null &&
                   base.Equals(compareTo) &&
                   ((SessionID == null && compareTo.SessionID == null) || (SessionID != null && SessionID.Equals(compareTo.SessionID))) &&
                   LatestActivity.Equals(compareTo.LatestActivity) &&
                   ((ServerNodeConfigurationId == null && compareTo.ServerNodeConfigurationId == null) || (ServerNodeConfigurationId != null && ServerNodeConfigurationId.Equals(compareTo.ServerNodeConfigurationId)));
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so each field hash is multiplied by 397
            // before combining; a null string contributes 0, and overflow wraps in the default
            // unchecked context.
            return base.GetHashCode() ^
                   (SessionID != null ? SessionID.GetHashCode() : 0) * 397 ^
                   LatestActivity.GetHashCode() * 397 ^
                   (ServerNodeConfigurationId != null ? ServerNodeConfigurationId.GetHashCode() : 0) * 397; ;
        }

        public bool Validate(IValidator<LicenseAnalyzerTimeAccessUsageSession> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // A null validator throws; otherwise the result and broken rules come straight from
            // the validator.
            if (validator == null)
                throw new ArgumentNullException("validator");
            return validator.IsValid(this, operation, out brokenRules);
        }

        public override void Identify()
        {
            base.Identify();
        }

        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
        }

        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
        }

        /// <summary>
        /// Accepts any property name and does nothing.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
        }
    }
}
