/*
 * Holds an external certificate entry of a RepositoryService settings object: an optional name and
 * thumbprint of up to 500 characters each, the standard ID, date and user fields, and a required
 * reference to RepositoryServiceSettings. Values live in a private inner object, and each setter
 * replaces an immutable inner object with a mutable copy before writing, so shared immutable
 * instances stay unchanged. ToImmutable produces a cache-bound frozen copy that keeps the
 * reference as an ID, while ToMutable and GetCopyFromCache give back editable wrappers. Equality,
 * hashing and GetPropertyValues handle a null name or thumbprint explicitly.
 */
#pragma warning disable 1591

namespace Repository.Domain.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using Garvovex.Sense.ExtendedFramework;
    using Garvovex.Sense.ExtendedFramework.Attributes;
    using global::Repository.Domain.Attributes;
    using global::Repository.Domain.Model.Interfaces;
    using global::Repository.Domain.Validation;
    using System.ComponentModel;

    /// <summary>
    /// Registered as the ExternalCert resource under RepositoryService.Settings, with
    /// RepositoryService as root object type and create, read, update and delete all allowed.
    /// </summary>
    [DataContract][RootObjectType(typeof(RepositoryService))] 
    [Resource(Name = "ExternalCert", FullName = "RepositoryService.Settings.ExternalCert", Operations = Operations.All)]
    [AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Update | SecurityActions.Read | SecurityActions.Delete))]
    public class RepositoryServiceSettingsExternalCert : AbstractRepositoryObject, ICopyable<RepositoryServiceSettingsExternalCert>, IValidatable<RepositoryServiceSettingsExternalCert>, IRebuildableEntity
    {
        #region Inner Object Handling
        
        /// <summary>
        /// Backing store for every property; the getters read it without a null check, so each
        /// constructor creates it first.
        /// </summary>
        private InnerRepositoryServiceSettingsExternalCert innerObj;

        /// <summary>
        /// Kept on the inner object, so wrappers sharing an inner object also share its cache.
        /// </summary>
        private ICachedEntity _cache
        {
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }

        /// <summary>
        /// Checks if object is mutable. And throws exception instead.
        /// </summary>
        public void CheckIsMutable()
        {
            // Throws for an immutable object instead of replacing the inner object as the setters
            // do.
            if (innerObj.Immutable)
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }
        #endregion 
        #region scalars
        
        [Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
        [StandardProperty]
        [Key]
        [DataMember(Name = "id")]
        public override Guid ID { 
            get
            { 
                return innerObj.ID;
            }
            set
            { 
                // Same copy-on-write step as every setter: create the inner object if missing, and
                // swap an immutable one for its mutable copy, so a cached or shared immutable
                // inner object is never written to.
                if (innerObj == null)
                    innerObj = new InnerRepositoryServiceSettingsExternalCert();

                if(innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.ID = value;
            } 
        }

        [Required]
        [StandardProperty]
        [DataMember(Name = "createdDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime CreatedDate { 
            get
            { 
                return innerObj.CreatedDate;
            }
            set
            { 
                if (innerObj == null)
                    innerObj = new InnerRepositoryServiceSettingsExternalCert();

                if(innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.CreatedDate = value;
            } 
        }

        [Required]
        [StandardProperty]
        [DataMember(Name = "modifiedDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime ModifiedDate { 
            get
            { 
                return innerObj.ModifiedDate;
            }
            set
            { 
                if (innerObj == null)
                    innerObj = new InnerRepositoryServiceSettingsExternalCert();

                if(innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.ModifiedDate = value;
            } 
        }

        [Required]
        [MaxLength]
        [StandardProperty]
        [DataMember(Name = "modifiedByUserName")]
        [DefaultValue("")]
        public override string ModifiedByUserName { 
            get
            { 
                return innerObj.ModifiedByUserName;
            }
            set
            { 
                if (innerObj == null)
                    innerObj = new InnerRepositoryServiceSettingsExternalCert();

                if(innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.ModifiedByUserName = value;
            } 
        }
        
        /// <summary>
        /// Optional and capped at 500 characters by attribute; the constructor sets it to an empty
        /// string, so it is null only when a caller assigns null.
        /// </summary>
        [IsOptional]
        [MaxLength(500)]
        [DataMember(Name = "name")]
        [DefaultValue("")]
        public virtual string Name { 
            get
            { 
                return innerObj.Name;
            }
            set
            { 
                if (innerObj == null)
                    innerObj = new InnerRepositoryServiceSettingsExternalCert();

                if(innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.Name = value;
            } 
        }
        
        /// <summary>
        /// Same rules as Name: optional, at most 500 characters, empty string by default.
        /// </summary>
        [IsOptional]
        [MaxLength(500)]
        [DataMember(Name = "thumbPrint")]
        [DefaultValue("")]
        public virtual string ThumbPrint { 
            get
            { 
                return innerObj.ThumbPrint;
            }
            set
            { 
                if (innerObj == null)
                    innerObj = new InnerRepositoryServiceSettingsExternalCert();

                if(innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.ThumbPrint = value;
            } 
        }
        #endregion 
        #region refs
        /// <summary>
        /// Required owner reference; as an object in the mutable form, and only as its ID in copies
        /// made by ToImmutable.
        /// </summary>
        [Required]
        [Navigational]
        public virtual RepositoryServiceSettings RepositoryServiceSettings { 
            get
            { 
                return innerObj.RepositoryServiceSettings;
            }
            set
            { 
                if (innerObj == null)
                    innerObj = new InnerRepositoryServiceSettingsExternalCert();

                if(innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.RepositoryServiceSettings = value;
            } 
        }

        /// <summary>
        /// Passes the ID to the inner object directly, without the setters' copy-on-write step.
        /// </summary>
        public void RepositoryServiceSettingsIdSetId(Guid id)
        {
            innerObj.RepositoryServiceSettingsIdSetId(id);
        }
        #endregion  
        #region collections
        #endregion  
        #region ctor
        public RepositoryServiceSettingsExternalCert()
        {
            // Must come first, since each setter below checks the inner object's Immutable flag;
            // both strings then start as empty strings, not null.
            innerObj = new InnerRepositoryServiceSettingsExternalCert();
            this.ID = default(Guid);
            this.CreatedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedByUserName = "";
            this.Name = "";
            this.ThumbPrint = "";
        }

        /// <summary>
        /// Goes through this(false) and this() for defaults before base.Copy takes values from the
        /// given object.
        /// </summary>
        public RepositoryServiceSettingsExternalCert(IRepositoryObject repositoryObject)
            : this(false)
        {
            base.Copy(repositoryObject, this);
        }

        /// <summary>
        /// </summary>
        /// <param name="populateExtensively"></param>
        public RepositoryServiceSettingsExternalCert(bool populateExtensively)
            : this()
        {
            // Init does nothing in this class, so populateExtensively has no effect on the
            // resulting state.
            Init(false);
        }
        #endregion

        #region copy methods

        /// <summary>
        /// Copies from source into this object by making this the target of source's GetScalarCopy;
        /// Name and ThumbPrint are always copied, the standard fields only on request, and the
        /// settings reference of this object ends up null.
        /// </summary>
        public void CopyFrom(RepositoryServiceSettingsExternalCert source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        /// <summary>
        /// Returns a copy of the current object containing only the scalar properties of the source.
        /// </summary>
        /// <param name="includeStandardProperties"></param>
        /// <param name="includeRefsAndChildren"></param>
        /// <returns></returns>
        public RepositoryServiceSettingsExternalCert GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // true becomes depth -1 and false becomes 0, for references and children alike.
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public RepositoryServiceSettingsExternalCert GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        internal RepositoryServiceSettingsExternalCert GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, RepositoryServiceSettingsExternalCert target = null)
        {
            // Without a target, a new instance with constructor defaults is filled, so a copy
            // without standard properties has ID Guid.Empty.
            var cp = target ?? new RepositoryServiceSettingsExternalCert();

            if (includeStandardProperties)
            {
                cp.ID = this.ID;
                cp.CreatedDate = this.CreatedDate;
                cp.ModifiedDate = this.ModifiedDate;
                cp.ModifiedByUserName = this.ModifiedByUserName;
            }
            cp.Name = this.Name;
            cp.ThumbPrint = this.ThumbPrint;
            // Always cleared, so a scalar copy holds no settings reference whatever the depths.
            cp.RepositoryServiceSettings = null; 

            return cp;
        }

        /// <summary>
        /// Returns a deep copy of the current object.
        /// </summary>
        /// <returns></returns>
        public RepositoryServiceSettingsExternalCert GetFullCopy()
        {
            // The settings reference is shared with the source, not cloned; the two strings are
            // immutable values.
            return new RepositoryServiceSettingsExternalCert
            {
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
                Name = this.Name,
                ThumbPrint = this.ThumbPrint,
                RepositoryServiceSettings = this.RepositoryServiceSettings
                      };
        }

        /// <summary>
        /// Returns (if necessary) an immutable version of the current object. This method is particularly convenient 
        /// for handling cache objects.
        /// </summary>
        /// <param name="cache"></param>
        /// <param name="includeNavigational"></param>
        /// <returns></returns>
        public RepositoryServiceSettingsExternalCert ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // Immutable objects come back unchanged. For mutable ones a cache is required, taken
            // from the argument if given, else from this object.
            if (innerObj.Immutable) return this;
            if (cache == null && this._cache == null)
                throw InMemoryMissingCacheObjectException("RepositoryServiceSettingsExternalCert");

            var immutableCopy = new RepositoryServiceSettingsExternalCert();
            // Replaces the default inner object that the constructor made with one bound to the
            // chosen cache.
            immutableCopy.innerObj = new InnerRepositoryServiceSettingsExternalCert { _cache = cache ?? this._cache };
            // Setters are safe to use here because the new inner object is not flagged yet; Name
            // and ThumbPrint go to the inner object directly.
            immutableCopy.ID = this.ID;
            immutableCopy.CreatedDate = this.CreatedDate;
            immutableCopy.ModifiedDate = this.ModifiedDate;
            immutableCopy.ModifiedByUserName = this.ModifiedByUserName;
            immutableCopy.innerObj.Name = this.Name;
            immutableCopy.innerObj.ThumbPrint = this.ThumbPrint;

            // Only the referenced object's ID is kept, and nothing is kept when the reference is
            // null or includeNavigational is false.
            if (includeNavigational)
            {
                if (!this.innerObj.Immutable)
                {
                    if(this.RepositoryServiceSettings!=null)
                        immutableCopy.innerObj.RepositoryServiceSettingsId = this.RepositoryServiceSettings.ID;
                }
                else
                {
                    immutableCopy.innerObj.RepositoryServiceSettingsId = this.innerObj.RepositoryServiceSettingsId;
                }
            }

            // Flagged only after every write, because a setter on a flagged inner object would
            // swap in a mutable copy instead.
            immutableCopy.innerObj.Immutable = true;
            return immutableCopy;
        }

        /// <summary>
        /// Returns (if necessary) a mutable version of the current object.
        /// </summary>
        public RepositoryServiceSettingsExternalCert ToMutable()
        {
            // Returns this object itself when it is mutable, so edits to the result apply here
            // too; otherwise wraps a mutable copy of the inner object.
            if (!innerObj.Immutable) return this;

            return new RepositoryServiceSettingsExternalCert { innerObj = innerObj.ToMutable() };
        }

        /// <summary>
        /// Returns a mutable version of the current object. This method is particularly convenient when
        /// retrieving objects from the cache.
        /// </summary>
        /// <returns></returns>
        public RepositoryServiceSettingsExternalCert GetCopyFromCache()
        {
            // Shares the inner object rather than copying it: with an immutable inner object the
            // wrapper's first write gives it its own copy, with a mutable one both wrappers see
            // each other's writes.
            return new RepositoryServiceSettingsExternalCert { innerObj = this.innerObj };
        }

        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
            {
                // Throws InvalidCastException for a source of another type; a null source is
                // ignored.
                var sourceObj = (RepositoryServiceSettingsExternalCert)source;
                this.RepositoryServiceSettings = sourceObj.RepositoryServiceSettings;
            }
        }
        #endregion

        #region cache support
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Validation only: it throws unless the object is immutable and has a cache, and
            // updates nothing otherwise.
            if (!innerObj.Immutable) 
                throw new Exception("Invalid operation. SyncRelatedCache for RepositoryServiceSettingsExternalCert is only for cached objects.");
            if (this._cache == null)
                throw new Exception("Object not in cache.");

        }

        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }
        #endregion

        #region common
        /// <summary>
        /// Guid.Empty is returned for every property name.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// Each call builds a new empty list.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }
        /// <summary>
        /// Dates are written as yyyyMMddTHHmmss.ffffff. A null Name or ThumbPrint becomes an empty
        /// string, so here null and "" look alike although Equals tells them apart.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            var values = new Dictionary<string, string>();

            values.Add("ID", this.ID.ToString());
            values.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            values.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            values.Add("ModifiedByUserName", this.ModifiedByUserName ?? string.Empty);
            values.Add("Name", this.Name ?? string.Empty);
            values.Add("ThumbPrint", this.ThumbPrint ?? string.Empty);

            return values;
        }
        /// <summary>
        /// Guid.Empty for every reference name.
        /// </summary>
        public override Guid GetSingleReferenceID(string referenceName)
        {
            return Guid.Empty;
        }

        public override void Init(bool initOptional)
        {
        }
        #endregion

        #region Overriding Equals and GetHashCode methods
        
        /// <summary>
        /// After the base comparison only Name and ThumbPrint are compared; the settings reference
        /// is not.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as RepositoryServiceSettingsExternalCert;
            if (other == null)
                return false;
            if (!base.Equals(other))
                return false;
            // Null-aware: two nulls are equal, null and an empty string are not, and two strings
            // must match exactly, case included.
            if (Name == null ? other.Name != null : !Name.Equals(other.Name))
                return false;
            if (ThumbPrint == null ? other.ThumbPrint != null : !ThumbPrint.Equals(other.ThumbPrint))
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            var result = base.GetHashCode();
            // A null string contributes 0. Both strings use the same multiplier 397, so swapping
            // the two values gives the same hash, which still fits Equals because it compares each
            // field separately.
            result = result ^ ((Name != null ? Name.GetHashCode() : 0) * 397);
            result = result ^ ((ThumbPrint != null ? ThumbPrint.GetHashCode() : 0) * 397);
            return result;
        }
        #endregion 
        #region Validate
        public bool Validate(IValidator<RepositoryServiceSettingsExternalCert> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // Throws ArgumentNullException for a null validator; otherwise the validator decides
            // the result and brokenRules.
            if (validator == null)
                throw new ArgumentNullException("validator");
            return validator.IsValid(this, operation, out brokenRules);
        }
        #endregion

        #region common

        /// <summary>
        /// Identify, ModifyDate and ModifyUserName only call the base class.
        /// </summary>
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
        #endregion

        /// <summary>
        /// Does nothing for any property name, so the settings reference is never set through this
        /// interface.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
        }
    }
}

#pragma warning restore 1591
