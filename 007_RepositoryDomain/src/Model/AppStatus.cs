/*
 * Keeps an app status record in an inner storage object that every property reads and writes
 * through: one App reference, a StatusType, an integer StatusValue and a StatusMessage. A wrapper
 * is mutable or an immutable cached form. ToImmutable creates a separate wrapper tied to an
 * ICachedEntity and reduces App to its ID. Setters and ToMutable return to a mutable inner object.
 * SyncRelatedCache adds or removes this status's ID on the owning App in the cache. Copy methods
 * differ in depth and in whether App is shared or duplicated.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Principal;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

using Garvovex.Sense.Logging;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;

#endregion

namespace Repository.Domain.Model
{
    /// <summary>Represent a status of an object. Deprecated.</summary>
    [DataContract]
    [Resource(
        Name = "AppStatus",
        FullName = "AppStatus",
        Operations = Operations.All
    )]
    [AllowedSecurityActions(15L)]
    public class AppStatus : AbstractRepositoryRootObject, ICopyable<AppStatus>, IValidatable<AppStatus>, IRebuildableEntity
    {
        #region INNER_OBJ

        /// <summary>
        /// The only store of state; two wrappers holding the same inner object read and write the
        /// same values.
        /// </summary>
        private InnerAppStatus innerObj;

        /// <summary>
        /// Reads and writes go to the inner object, so a swapped inner object brings its own cache
        /// binding.
        /// </summary>
        private ICachedEntity _cache { get { return innerObj._cache; } set { innerObj._cache = value; } }

        /// <exclude />
        public void CheckIsMutable()
        {
            // For callers that must reject writes on cached instances; the setters never throw and
            // instead move to a mutable inner object.
            if (innerObj.Immutable)
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }

        #endregion INNER_OBJ
        /// <summary>See definition in base class.</summary>
        [Key]
        [InCondensed]        [StandardProperty]
        [DataMember(Name = "id")]
        public override Guid ID
        {
            // Safe to read without a null check because each constructor path assigns innerObj
            // first.
            get { return innerObj.ID; }
            set
            {
                // The shared setter pattern: create a missing inner object, turn an immutable one
                // into its ToMutable() result, then store, so cached state is never written in
                // place.
                if (innerObj == null)
                    innerObj = new InnerAppStatus();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.ID = value;
            }
        }
        /// <summary>See definition in base class.</summary>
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
                    innerObj = new InnerAppStatus();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.CreatedDate = value;
            }
        }
        /// <summary>See definition in base class.</summary>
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
                    innerObj = new InnerAppStatus();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.ModifiedDate = value;
            }
        }
        /// <summary>See definition in base class.</summary>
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
                    innerObj = new InnerAppStatus();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.ModifiedByUserName = value;
            }
        }

        /// <exclude />
        public void AppIdSetId(Guid id)
        {
            // Writes directly to whatever inner object is current, with no switch to a mutable
            // one.
            innerObj.AppIdSetId(id);
        }

        /// <summary>See class summary for description.</summary>
        [Reference]
        [InCondensed]
        [DataMember(Name = "app")]
        public virtual App App
        {
            get { return innerObj.App; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerAppStatus();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                // The object reference lives here; the immutable form keeps just its ID.
                innerObj.App = value;
            }
        }
        /// <summary>See class summary for description.</summary>
        [Required]
        [InCondensed]
        [DataMember(Name = "statusType")]
        public virtual StatusTypeEnum StatusType
        {
            get { return innerObj.StatusType; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerAppStatus();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.StatusType = value;
            }
        }
        /// <summary>See class summary for description.</summary>
        [Required]
        [InCondensed]
        [DataMember(Name = "statusValue")]
        public virtual int StatusValue
        {
            get { return innerObj.StatusValue; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerAppStatus();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.StatusValue = value;
            }
        }
        /// <summary>See class summary for description.</summary>
        [Required]
        [InCondensed]
        [MaxLength]
        [DataMember(Name = "statusMessage")]
        [DefaultValue("")]
        public virtual string StatusMessage
        {
            get { return innerObj.StatusMessage; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerAppStatus();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.StatusMessage = value;
            }
        }

        /// <summary>Initializes a new instance of <see cref="AppStatus" />.</summary>
        public AppStatus()
            : base()
        {
            innerObj = new InnerAppStatus();

            // Uses the setters to give standard properties their empty defaults: empty Guid,
            // DateTimeUtilities.SQLMinValue for both dates, and empty strings.
            this.ID = default(Guid);
            this.CreatedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedByUserName = "";
            // StatusType and StatusValue are left at the new inner object's starting values; only
            // StatusMessage is set, to "".
            this.StatusMessage = "";}

        /// <exclude />
        public AppStatus(IRepositoryObject repositoryObject)
            : this(false)
        {
            // this(false) runs first, through this() and Init(false), then the inherited Copy
            // fills in values from repositoryObject.
            Copy(repositoryObject, this);
        }

        /// <summary>Initializes a new instance of <see cref="AppStatus" />.</summary>
        /// <param name="populateExtensively">
        /// Pre populates components extensively (related entities). By default, sets all
        /// List Properties, creates a new instance and if overridden by callee rule, some more
        /// base on the callee type.
        /// </param>
        public AppStatus(bool populateExtensively)
            : this()
        {
            Init(false);

            if (populateExtensively)
            {
                // Only this path gives App a value at construction, as a new App instance.
                this.App = new App();
            }
        }

        /// <exclude />
        public void CopyFrom(AppStatus source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Copies from source into this. true maps to depth -1, which never decrements to 0, so
            // everything is followed. false maps to 0, which clears this.App.
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        /// <exclude />
        public AppStatus GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        /// <exclude />
        public AppStatus GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            // A new ModelInstanceCache is created here and reused by every nested copy in this
            // call.
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        internal AppStatus GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, AppStatus target = null)
        {
            // A given target keeps its own ID and dates when includeStandardProperties is false; a
            // new one keeps the defaults.
            var t = target??new AppStatus();

            if (includeStandardProperties)
            {
                t.ID = this.ID;
                t.CreatedDate = this.CreatedDate;
                t.ModifiedDate = this.ModifiedDate;
                t.ModifiedByUserName = this.ModifiedByUserName;
            }
        
            t.StatusType = this.StatusType;
            t.StatusValue = this.StatusValue;
            t.StatusMessage = this.StatusMessage;
            // Depth 0 leaves App null. Otherwise App is copied one level shallower via GetOrAdd on
            // the shared instanceCache. Example: refDepth 2 copies App with 1, and App's
            // references with 0.
            t.App = refDepth != 0
                ? instanceCache.GetOrAdd(this.App, (dst) => this.App?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst))
                : null;
            return t;
        }

        /// <exclude />
        public AppStatus GetFullCopy()
        {
            // Always includes standard properties and Privileges; App is the same object, not a
            // copy.
            var t = new AppStatus();
            t.ID = this.ID;
            t.CreatedDate = this.CreatedDate;
            t.ModifiedDate = this.ModifiedDate;
            t.ModifiedByUserName = this.ModifiedByUserName;
            t.App = this.App;
            t.StatusType = this.StatusType;
            t.StatusValue = this.StatusValue;
            t.StatusMessage = this.StatusMessage;
            t.Privileges = Privileges;
            return t;
        }

        /// <exclude />
        public AppStatus ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // Returns the current instance as-is, whatever cache is passed.
            if (innerObj.Immutable)
                return this;

            // Needs a cache from the argument or the inner object; a passed cache takes priority.
            if (cache == null && _cache == null)
                throw InMemoryMissingCacheObjectException("AppStatus");

            var t = new AppStatus();
            // The new wrapper gets its own inner object, separate from this one.
            t.innerObj = new InnerAppStatus();
            t.innerObj._cache = cache ?? _cache;
            // Setters are still usable here because the new inner object is not yet flagged
            // Immutable.
            t.ID = this.ID;
            t.CreatedDate = this.CreatedDate;
            t.ModifiedDate = this.ModifiedDate;
            t.ModifiedByUserName = this.ModifiedByUserName;
        
            if (!innerObj.Immutable) //not to override the ID values collection if it was set already
            {if (this.App != null)
                {
                    // Reduces the reference to its ID, which SyncRelatedCache uses to find the App
                    // in the cache.
                    t.innerObj.AppId = this.App.ID;
                }
            }else{
                t.innerObj.AppId = innerObj.AppId;
            }
            t.innerObj.StatusType = this.StatusType;
            t.innerObj.StatusValue = this.StatusValue;
            t.innerObj.StatusMessage = this.StatusMessage;
            // Flagged last; from here on, any setter on t moves t to a mutable inner object.
            t.innerObj.Immutable = true;
            return t;
        }

        /// <exclude />
        public AppStatus ToMutable()
        {
            // Hands back this same instance when it is already mutable.
            if (!innerObj.Immutable)
                return this;

            var t = new AppStatus();
            t.innerObj = innerObj.ToMutable();
            return t;
        }

        /// <exclude />
        public AppStatus GetCopyFromCache()
        {
            // Both wrappers point at one inner object, so they share values, the Immutable flag
            // and the cache.
            var r = new AppStatus();
            r.innerObj = innerObj;
            return r;
        }

        /// <exclude />
        public void CopyNavigationalProperties(object source)
        {
            if (source == null) return;

            // Throws InvalidCastException for a source that is not an AppStatus.
            var t = (AppStatus)source;
        }

        /// <exclude />
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Requires the immutable form, which stores App as the AppId used below.
            if (!innerObj.Immutable)
                throw new Exception("Invalid operation. SyncRelatedCache for AppStatus is only for cached objects.");

            if (_cache == null)
                throw new Exception("Object not in cache.");

            // A missing App in the cache means no change; only Add and Delete act, on the App's
            // status ID list.
            var App = _cache.Get<App>(innerObj.AppId);
            if (App != null)
            {
                if (syncActionType == SyncActionType.Add)
                    App.AppStatussIdsAddId(ID);
                else if (syncActionType == SyncActionType.Delete)
                    App.AppStatussIdsDeleteId(ID);
            }
        }

        /// <exclude />
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }

        /// <exclude />
        public override Guid GetRelatedObjectID(string propertyName)
        {
            // Exact, case-sensitive match on "App"; an unknown name and a missing App both return
            // Guid.Empty.
            if (propertyName == "App") return App != null ? App.ID : Guid.Empty;
            return Guid.Empty;
        }

        /// <exclude />
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // No security-related entities; the empty list is new each call.
            return new List<Tuple<Type, Guid>>() {};
        }

        /// <exclude />
        public override IDictionary<string, string> GetPropertyValues()
        {
            // Null strings are stored as empty, and StatusValue as decimal text.
            var i = new Dictionary<string, string>();
            i.Add("ID", this.ID.ToString());
            // Compact sortable timestamp: date digits, literal T, time digits, then six fractional
            // digits.
            i.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            i.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            i.Add("ModifiedByUserName", this.ModifiedByUserName ?? String.Empty);
            i.Add("StatusValue", this.StatusValue.ToString());
            i.Add("StatusMessage", this.StatusMessage ?? String.Empty);
            // Present even without an App, as an empty string.
            i.Add("App.ID", (this.App != null ? this.App.ID.ToString() : String.Empty));
            return i;
        }

        /// <exclude />
        public override Guid GetSingleReferenceID(string referenceName)
        {
            // Compares with string.Equals, so a null referenceName throws NullReferenceException.
            if (referenceName.Equals("App")) return App != null ? App.ID : Guid.Empty;
            return Guid.Empty;
        }

        /// <exclude />
        public override void Init(bool initOptional)
        {
        }

        /// <exclude />
        public override bool Equals(object obj)
        {
            var other = obj as AppStatus;
            // After base.Equals, true only when StatusType, StatusValue and StatusMessage all
            // match, with two null messages equal; App is not compared.
            if (other != null && base.Equals(other))
            {
                if (StatusType.Equals(other.StatusType))
                    if (StatusValue.Equals(other.StatusValue))
                        if ((StatusMessage == null && other.StatusMessage == null) || (StatusMessage != null && StatusMessage.Equals(other.StatusMessage)))
                            return true;
                
            }
            return false;
        }

        /// <exclude />
        public override int GetHashCode()
        {
            // Overflow wraps rather than throwing. Each field times 397 is XORed in; for example,
            // StatusValue 3 has hash 3 and contributes 1191.
            unchecked
            {
                var hashCode = base.GetHashCode();
                
                hashCode = hashCode ^ (StatusType.GetHashCode() * 397);
                hashCode = hashCode ^ (StatusValue.GetHashCode() * 397);
                hashCode = hashCode ^ ((StatusMessage != null ? StatusMessage.GetHashCode() : 0) * 397);
                
                return hashCode;
            }
        }

        /// <exclude />
        public bool Validate(IValidator<AppStatus> validator,
            ValidatorPersistenceOperation operation,
            out IEnumerable<IBrokenRule> brokenRules)
        {
            // Rejects a null validator before delegating; the validator supplies both the result
            // and brokenRules.
            if (validator == null)
            {
                throw new ArgumentNullException("validator");
            }

            return validator.IsValid(this, operation, out brokenRules);
        }

        /// <summary>
        /// Identity a new persistent object.
        /// </summary>
        public override void Identify()
        {
            base.Identify();
        }

        /// <summary>
        /// Modified dates of the object. If creating, set modifyDateFlag to both. If updating, set the modifyDateFlag to modifyDate.
        /// </summary>
        /// <param name="modifyDate">The modified date of the object.</param>
        /// <param name="modifyDateFlag">The modified date to update for, the object.</param>
        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
        }

        /// <summary>
        /// Modified dates of the object. If creating, set modifyDateFlag to both. If updating, set the modifyDateFlag to modifyDate.
        /// </summary>
        /// <param name="modifiedByUserName">The username to be set for ModifiedByUserName property of the object.</param>
        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
        }

        /// <exclude />
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            // Lower-cased with the invariant culture so any casing of "app" matches. Other names
            // do nothing. A null name throws, and a non-App value fails the cast.
            propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);
            if (propertyName == "app")
                App = (App)singleChildOrRef;
        }
    }
}
