/*
 * Wraps an inner storage object for a seed-information record and routes every property read and
 * write through it: one App reference plus SeedId, ProductVersion and Legacy. An instance is
 * either mutable or an immutable cached form. ToImmutable builds a new wrapper bound to an
 * ICachedEntity that keeps only the App's ID. ToMutable and every property setter move back to a
 * mutable inner object. SyncRelatedCache keeps the owning App's ID list in step for cached
 * instances. The GetScalarCopy overloads, CopyFrom and GetFullCopy copy to different depths, while
 * Equals, GetHashCode and GetPropertyValues expose the scalar state.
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
    /// <summary>Represent a seed information. Used within operations <see cref="CaseActionSeedApp3" />,
    /// <see cref="CaseActionSeedLibraryContent" /></summary>
    [DataContract]
    [Resource(
        Name = "AppSeedInfo",
        FullName = "AppSeedInfo",
        Operations = Operations.All
    )]
    [AllowedSecurityActions(15L)]
    public class AppSeedInfo : AbstractRepositoryRootObject, ICopyable<AppSeedInfo>, IValidatable<AppSeedInfo>, IRebuildableEntity
    {
        #region INNER_OBJ

        /// <summary>
        /// Holds all of the entity's state; the public properties are views over it, so wrappers
        /// sharing one inner object (see GetCopyFromCache) see the same values and the same
        /// Immutable flag.
        /// </summary>
        private InnerAppSeedInfo innerObj;

        /// <summary>
        /// Forwards to the inner object, so the cache binding belongs to whichever inner object the
        /// wrapper currently holds.
        /// </summary>
        private ICachedEntity _cache { get { return innerObj._cache; } set { innerObj._cache = value; } }

        /// <exclude />
        public void CheckIsMutable()
        {
            // Throws for immutable instances. The setters never call this; instead they switch to
            // a mutable inner object, so this is the check for callers that must refuse a write
            // rather than switch.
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
            // Getters read innerObj with no null check; every constructor assigns innerObj before
            // anything else, so it is set before any read.
            get { return innerObj.ID; }
            set
            {
                // Each setter follows three steps: create the inner object if missing, replace an
                // immutable one with the result of its ToMutable(), then write, so a write to a
                // cached immutable instance goes to the mutable form.
                if (innerObj == null)
                    innerObj = new InnerAppSeedInfo();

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
                    innerObj = new InnerAppSeedInfo();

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
                    innerObj = new InnerAppSeedInfo();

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
                    innerObj = new InnerAppSeedInfo();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.ModifiedByUserName = value;
            }
        }

        /// <exclude />
        public void AppIdSetId(Guid id)
        {
            // Unlike the property setters, this writes to the current inner object without
            // switching to a mutable one first.
            innerObj.AppIdSetId(id);
        }

        /// <summary>See class summary for description.</summary>
        [Reference]
        [DataMember(Name = "app")]
        public virtual App App
        {
            get { return innerObj.App; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerAppSeedInfo();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                // Stores the whole App object here; ToImmutable later keeps only its ID.
                innerObj.App = value;
            }
        }
        /// <summary>See class summary for description.</summary>
        [Required]
        [DataMember(Name = "seedId")]
        public virtual Guid SeedId
        {
            get { return innerObj.SeedId; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerAppSeedInfo();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.SeedId = value;
            }
        }
        /// <summary>See class summary for description.</summary>
        [Required]
        [MaxLength]
        [DataMember(Name = "productVersion")]
        [DefaultValue("")]
        public virtual string ProductVersion
        {
            get { return innerObj.ProductVersion; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerAppSeedInfo();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.ProductVersion = value;
            }
        }
        /// <summary>See class summary for description.</summary>
        [IsOptional]
        [DataMember(Name = "legacy")]
        [DefaultValue(false)]
        public virtual bool Legacy
        {
            get { return innerObj.Legacy; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerAppSeedInfo();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.Legacy = value;
            }
        }

        /// <summary>Initializes a new instance of <see cref="AppSeedInfo" />.</summary>
        public AppSeedInfo()
            : base()
        {
            innerObj = new InnerAppSeedInfo();

            // Assigns through the setters so every standard property starts at a known value and
            // the Required strings read as empty rather than null.
            this.ID = default(Guid);
            this.CreatedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedByUserName = "";
        
            this.SeedId = default(Guid);
            this.ProductVersion = "";
            // App is not assigned here; only the populateExtensively constructor creates one.
            this.Legacy = false;}

        /// <exclude />
        public AppSeedInfo(IRepositoryObject repositoryObject)
            : this(false)
        {
            // Runs after this(false), which itself runs this() and Init(false), so the inherited
            // Copy overwrites those defaults.
            Copy(repositoryObject, this);
        }

        /// <summary>Initializes a new instance of <see cref="AppSeedInfo" />.</summary>
        /// <param name="populateExtensively">
        /// Pre populates components extensively (related entities). By default, sets all
        /// List Properties, creates a new instance and if overridden by callee rule, some more
        /// base on the callee type.
        /// </param>
        public AppSeedInfo(bool populateExtensively)
            : this()
        {
            // Init is empty in this class, so with populateExtensively false the result matches
            // the parameterless constructor.
            Init(false);

            if (populateExtensively)
            {
                this.App = new App();
            }
        }

        /// <exclude />
        public void CopyFrom(AppSeedInfo source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Writes into this instance by running the source's GetScalarCopy with this as target.
            // A true includeRefsAndChildren becomes depth -1, which decrements to -2, -3 and never
            // reaches 0. False becomes 0, so this.App is set to null even if it had a value.
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        /// <exclude />
        public AppSeedInfo GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        /// <exclude />
        public AppSeedInfo GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            // Each top-level copy gets a fresh ModelInstanceCache, which the recursive overload
            // passes down unchanged.
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        internal AppSeedInfo GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, AppSeedInfo target = null)
        {
            // With no target, the standard properties stay at the constructor defaults when
            // includeStandardProperties is false; a supplied target keeps its own.
            var t = target??new AppSeedInfo();

            if (includeStandardProperties)
            {
                t.ID = this.ID;
                t.CreatedDate = this.CreatedDate;
                t.ModifiedDate = this.ModifiedDate;
                t.ModifiedByUserName = this.ModifiedByUserName;
            }
        
            t.SeedId = this.SeedId;
            t.ProductVersion = this.ProductVersion;
            t.Legacy = this.Legacy;
            // refDepth 0 nulls the reference. Otherwise the App is copied with refDepth - 1
            // through GetOrAdd on the shared instanceCache, and a null App makes the factory yield
            // null. Example: refDepth 1 copies App and passes it 0, so App's own references are
            // dropped.
            t.App = refDepth != 0
                ? instanceCache.GetOrAdd(this.App, (dst) => this.App?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst))
                : null;
            return t;
        }

        /// <exclude />
        public AppSeedInfo GetFullCopy()
        {
            // Unlike GetScalarCopy, this always copies the standard properties and Privileges, and
            // assigns the same App object rather than a copy, so both instances share it.
            var t = new AppSeedInfo();
            t.ID = this.ID;
            t.CreatedDate = this.CreatedDate;
            t.ModifiedDate = this.ModifiedDate;
            t.ModifiedByUserName = this.ModifiedByUserName;
            t.App = this.App;
            t.SeedId = this.SeedId;
            t.ProductVersion = this.ProductVersion;
            t.Legacy = this.Legacy;
            t.Privileges = Privileges;
            return t;
        }

        /// <exclude />
        public AppSeedInfo ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // Returns this same instance and ignores the cache argument.
            if (innerObj.Immutable)
                return this;

            // A cache must come from the argument or the current inner object; the argument wins
            // when both exist.
            if (cache == null && _cache == null)
                throw InMemoryMissingCacheObjectException("AppSeedInfo");

            var t = new AppSeedInfo();
            // A fresh inner object, so later writes to this instance do not reach the cached one.
            t.innerObj = new InnerAppSeedInfo();
            t.innerObj._cache = cache ?? _cache;
            // These go through the setters while t's inner object is not yet flagged Immutable.
            t.ID = this.ID;
            t.CreatedDate = this.CreatedDate;
            t.ModifiedDate = this.ModifiedDate;
            t.ModifiedByUserName = this.ModifiedByUserName;
        
            if (!innerObj.Immutable) //not to override the ID values collection if it was set already
            {if (this.App != null)
                {
                    // Keeps only the App's ID; SyncRelatedCache later finds the App in the cache
                    // by this value.
                    t.innerObj.AppId = this.App.ID;
                }
            }else{
                t.innerObj.AppId = innerObj.AppId;
            }
            t.innerObj.SeedId = this.SeedId;
            t.innerObj.ProductVersion = this.ProductVersion;
            t.innerObj.Legacy = this.Legacy;
            // Set last, so any setter later called on t swaps in a mutable inner object instead of
            // changing the cached one.
            t.innerObj.Immutable = true;
            return t;
        }

        /// <exclude />
        public AppSeedInfo ToMutable()
        {
            if (!innerObj.Immutable)
                return this;

            var t = new AppSeedInfo();
            // Gives a new wrapper around the inner object's mutable form; the called wrapper keeps
            // its own inner object.
            t.innerObj = innerObj.ToMutable();
            return t;
        }

        /// <exclude />
        public AppSeedInfo GetCopyFromCache()
        {
            var r = new AppSeedInfo();
            // Shares the very same inner object, so ID, values, Immutable flag and cache are
            // common to both until a setter on one swaps in a mutable inner object.
            r.innerObj = innerObj;
            return r;
        }

        /// <exclude />
        public void CopyNavigationalProperties(object source)
        {
            if (source == null) return;

            // A source of another type throws InvalidCastException here.
            var t = (AppSeedInfo)source;
        }

        /// <exclude />
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Only immutable instances hold the App as an ID, which the lookup below needs.
            if (!innerObj.Immutable)
                throw new Exception("Invalid operation. SyncRelatedCache for AppSeedInfo is only for cached objects.");

            if (_cache == null)
                throw new Exception("Object not in cache.");

            // Finds the owning App in the same cache by the stored AppId. If it is absent nothing
            // happens, and action types other than Add and Delete are ignored.
            var App = _cache.Get<App>(innerObj.AppId);
            if (App != null)
            {
                if (syncActionType == SyncActionType.Add)
                    App.AppSeedInfosIdsAddId(ID);
                else if (syncActionType == SyncActionType.Delete)
                    App.AppSeedInfosIdsDeleteId(ID);
            }
        }

        /// <exclude />
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }

        /// <exclude />
        public override Guid GetRelatedObjectID(string propertyName)
        {
            // Only the exact, case-sensitive name "App" is recognised; other names and a null App
            // both give Guid.Empty.
            if (propertyName == "App") return App != null ? App.ID : Guid.Empty;
            return Guid.Empty;
        }

        /// <exclude />
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // Builds a new empty list on each call, so no entities feed security checks.
            return new List<Tuple<Type, Guid>>() {};
        }

        /// <exclude />
        public override IDictionary<string, string> GetPropertyValues()
        {
            // Null strings become empty strings and Legacy becomes "True" or "False", so every key
            // always has a value.
            var i = new Dictionary<string, string>();
            i.Add("ID", this.ID.ToString());
            // Gives year, month, day, a literal T, 24-hour time and six fractional-second digits
            // with no separators, so for four-digit years the text sorts in time order.
            i.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            i.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            i.Add("ModifiedByUserName", this.ModifiedByUserName ?? String.Empty);
            i.Add("SeedId", this.SeedId.ToString());
            i.Add("ProductVersion", this.ProductVersion ?? String.Empty);
            i.Add("Legacy", this.Legacy.ToString());
            i.Add("App.ID", (this.App != null ? this.App.ID.ToString() : String.Empty));
            return i;
        }

        /// <exclude />
        public override Guid GetSingleReferenceID(string referenceName)
        {
            // Same rule as GetRelatedObjectID, but string.Equals makes a null referenceName throw
            // NullReferenceException.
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
            var other = obj as AppSeedInfo;
            // base.Equals is checked first; then SeedId, ProductVersion (two nulls count as equal)
            // and Legacy must all match. App is never compared.
            if (other != null && base.Equals(other))
            {
                if (SeedId.Equals(other.SeedId))
                    if ((ProductVersion == null && other.ProductVersion == null) || (ProductVersion != null && ProductVersion.Equals(other.ProductVersion)))
                        return Legacy.Equals(other.Legacy);
                
            }
            return false;
        }

        /// <exclude />
        public override int GetHashCode()
        {
            // unchecked lets overflow wrap instead of throwing; each field is multiplied by 397
            // and XORed in. Example: Legacy true XORs in 1 * 397 = 397, while false XORs in 0 and
            // changes nothing.
            unchecked
            {
                var hashCode = base.GetHashCode();
                
                hashCode = hashCode ^ (SeedId.GetHashCode() * 397);
                hashCode = hashCode ^ ((ProductVersion != null ? ProductVersion.GetHashCode() : 0) * 397);
                hashCode = hashCode ^ (Legacy.GetHashCode() * 397);
                
                return hashCode;
            }
        }

        /// <exclude />
        public bool Validate(IValidator<AppSeedInfo> validator,
            ValidatorPersistenceOperation operation,
            out IEnumerable<IBrokenRule> brokenRules)
        {
            if (validator == null)
            {
                // A null validator is rejected; otherwise the validator decides and fills
                // brokenRules.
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
            // Invariant lower-casing makes the name match in any case. Other names are ignored,
            // and a null name throws. A non-App object throws InvalidCastException, while null
            // clears App.
            propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);
            if (propertyName == "app")
                App = (App)singleChildOrRef;
        }
    }
}
