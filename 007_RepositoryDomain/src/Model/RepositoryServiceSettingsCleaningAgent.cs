/*
 * Holds the settings of a cleaning agent that belongs to a RepositoryService settings object:
 * three integer settings, the standard ID, date and user fields, and one required reference to
 * RepositoryServiceSettings. All state lives in a private inner object. Every property setter
 * first makes sure that inner object exists and, if it is flagged immutable, swaps in a mutable
 * copy before writing, so writes through the wrapper never change a shared immutable inner object.
 * ToImmutable builds a frozen, cache-bound copy that keeps the reference only as its ID, while
 * ToMutable and GetCopyFromCache wrap an inner object again for editing.
 */
#pragma warning disable 1591

namespace Repository.Domain.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using Garvovex.Sense.ExtendedFramework;
    using Garvovex.Sense.ExtendedFramework.Attributes;
    using global::Repository.Domain.Attributes;
    using global::Repository.Domain.Model.Interfaces;
    using global::Repository.Domain.Validation;

    /// <summary>
    /// Registered as the CleaningAgent resource under RepositoryService.Settings, with
    /// RepositoryService as root object type and create, read, update and delete all allowed.
    /// </summary>
    [DataContract][RootObjectType(typeof(RepositoryService))] 
    [Resource(Name = "CleaningAgent", FullName = "RepositoryService.Settings.CleaningAgent", Operations = Operations.All)]
    [AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Update | SecurityActions.Read | SecurityActions.Delete))]
    public class RepositoryServiceSettingsCleaningAgent : AbstractRepositoryObject, ICopyable<RepositoryServiceSettingsCleaningAgent>, IValidatable<RepositoryServiceSettingsCleaningAgent>, IRebuildableEntity
    {
        #region Inner Object Handling
        
        /// <summary>
        /// Backing store for every property; the getters read it without a null check, so each
        /// constructor creates it before anything else runs.
        /// </summary>
        private InnerRepositoryServiceSettingsCleaningAgent innerObj;

        /// <summary>
        /// The cache link lives on the inner object, so wrappers that share one inner object (see
        /// GetCopyFromCache) also share the cache.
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
            // Only throws; unlike the setters, nothing here swaps in a mutable copy.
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
                // Copy-on-write step repeated in every setter: a missing inner object is created,
                // and an immutable one is replaced by its mutable copy before the write, so the
                // old immutable inner object, which a cache or another wrapper may hold, keeps its
                // value.
                if (innerObj == null)
                    innerObj = new InnerRepositoryServiceSettingsCleaningAgent();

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
                    innerObj = new InnerRepositoryServiceSettingsCleaningAgent();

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
                    innerObj = new InnerRepositoryServiceSettingsCleaningAgent();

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
                    innerObj = new InnerRepositoryServiceSettingsCleaningAgent();

                if(innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.ModifiedByUserName = value;
            } 
        }
        
        /// <summary>
        /// The default of 1440 here matches the value the parameterless constructor writes.
        /// </summary>
        [Required]
        [DataMember(Name = "cleaningInterval")]
        [DefaultValue(1440)]
        public virtual int CleaningInterval { 
            get
            { 
                return innerObj.CleaningInterval;
            }
            set
            { 
                if (innerObj == null)
                    innerObj = new InnerRepositoryServiceSettingsCleaningAgent();

                if(innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.CleaningInterval = value;
            } 
        }
        
        /// <summary>
        /// The default of 7 matches the value the parameterless constructor writes.
        /// </summary>
        [Required]
        [DataMember(Name = "databaseCleaningThreshold")]
        [DefaultValue(7)]
        public virtual int DatabaseCleaningThreshold { 
            get
            { 
                return innerObj.DatabaseCleaningThreshold;
            }
            set
            { 
                if (innerObj == null)
                    innerObj = new InnerRepositoryServiceSettingsCleaningAgent();

                if(innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.DatabaseCleaningThreshold = value;
            } 
        }
        
        /// <summary>
        /// The default of 120 matches the value the parameterless constructor writes.
        /// </summary>
        [Required]
        [DataMember(Name = "inMemoryCleaningThreshold")]
        [DefaultValue(120)]
        public virtual int InMemoryCleaningThreshold { 
            get
            { 
                return innerObj.InMemoryCleaningThreshold;
            }
            set
            { 
                if (innerObj == null)
                    innerObj = new InnerRepositoryServiceSettingsCleaningAgent();

                if(innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.InMemoryCleaningThreshold = value;
            } 
        }
        #endregion 
        #region refs
        /// <summary>
        /// Required reference to the owning settings object; the mutable form holds the object
        /// itself, while copies made by ToImmutable keep only its ID.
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
                    innerObj = new InnerRepositoryServiceSettingsCleaningAgent();

                if(innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.RepositoryServiceSettings = value;
            } 
        }

        /// <summary>
        /// Hands the ID straight to the inner object, without the copy-on-write step that the
        /// property setters use.
        /// </summary>
        public void RepositoryServiceSettingsIdSetId(Guid id)
        {
            innerObj.RepositoryServiceSettingsIdSetId(id);
        }
        #endregion  
        #region collections
        #endregion  
        #region ctor
        public RepositoryServiceSettingsCleaningAgent()
        {
            // Created first because each setter below reads its Immutable flag; the defaults then
            // written are an empty Guid, SQLMinValue dates, an empty user name and 1440, 7 and 120
            // for the three settings.
            innerObj = new InnerRepositoryServiceSettingsCleaningAgent();
            this.ID = default(Guid);
            this.CreatedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedByUserName = "";
            this.CleaningInterval = 1440;
            this.DatabaseCleaningThreshold = 7;
            this.InMemoryCleaningThreshold = 120;
        }

        /// <summary>
        /// Runs the whole constructor chain, this(false) and then this(), so the defaults are in
        /// place before base.Copy fills in values from the given object.
        /// </summary>
        public RepositoryServiceSettingsCleaningAgent(IRepositoryObject repositoryObject)
            : this(false)
        {
            base.Copy(repositoryObject, this);
        }

        /// <summary>
        /// </summary>
        /// <param name="populateExtensively"></param>
        public RepositoryServiceSettingsCleaningAgent(bool populateExtensively)
            : this()
        {
            // Init has an empty body in this class, so this constructor leaves the same state as
            // the parameterless one for either value of populateExtensively.
            Init(false);
        }
        #endregion

        #region copy methods

        /// <summary>
        /// Values flow from source into this object, because this is passed as the target of
        /// source's GetScalarCopy. The settings are always copied, the standard fields only when
        /// includeStandardProperties is true, and this object's RepositoryServiceSettings is set to
        /// null in every case.
        /// </summary>
        public void CopyFrom(RepositoryServiceSettingsCleaningAgent source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        /// <summary>
        /// Returns a copy of the current object containing only the scalar properties of the source.
        /// </summary>
        /// <param name="includeStandardProperties"></param>
        /// <param name="includeRefsAndChildren"></param>
        /// <returns></returns>
        public RepositoryServiceSettingsCleaningAgent GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Turns the flag into depth -1 when true and 0 when false, for both references and
            // children.
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public RepositoryServiceSettingsCleaningAgent GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        internal RepositoryServiceSettingsCleaningAgent GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, RepositoryServiceSettingsCleaningAgent target = null)
        {
            // Writes into target when one is given, otherwise into a fresh instance with
            // constructor defaults; for example, without includeStandardProperties a fresh copy
            // keeps ID Guid.Empty and the SQLMinValue dates.
            var cp = target ?? new RepositoryServiceSettingsCleaningAgent();

            if (includeStandardProperties)
            {
                cp.ID = this.ID;
                cp.CreatedDate = this.CreatedDate;
                cp.ModifiedDate = this.ModifiedDate;
                cp.ModifiedByUserName = this.ModifiedByUserName;
            }
            cp.CleaningInterval = this.CleaningInterval;
            cp.DatabaseCleaningThreshold = this.DatabaseCleaningThreshold;
            cp.InMemoryCleaningThreshold = this.InMemoryCleaningThreshold;
            // Cleared whatever the depths, so a scalar copy never points to the source's settings
            // object.
            cp.RepositoryServiceSettings = null; 

            return cp;
        }

        /// <summary>
        /// Returns a deep copy of the current object.
        /// </summary>
        /// <returns></returns>
        public RepositoryServiceSettingsCleaningAgent GetFullCopy()
        {
            // Assigns the same RepositoryServiceSettings instance instead of copying it, so the
            // source and the copy share that object.
            return new RepositoryServiceSettingsCleaningAgent
            {
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
                CleaningInterval = this.CleaningInterval,
                DatabaseCleaningThreshold = this.DatabaseCleaningThreshold,
                InMemoryCleaningThreshold = this.InMemoryCleaningThreshold,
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
        public RepositoryServiceSettingsCleaningAgent ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // An object that is already immutable is returned as it is and the cache argument is
            // ignored. Otherwise a cache must come from the argument or from this object, and the
            // argument wins when both exist.
            if (innerObj.Immutable) return this;
            if (cache == null && this._cache == null)
                throw InMemoryMissingCacheObjectException("RepositoryServiceSettingsCleaningAgent");

            // The constructor's default inner object is replaced at once by one that carries the
            // chosen cache.
            var immutableCopy = new RepositoryServiceSettingsCleaningAgent();
            immutableCopy.innerObj = new InnerRepositoryServiceSettingsCleaningAgent { _cache = cache ?? this._cache };
            // The standard fields go through the setters, which write straight into the new inner
            // object because it is not yet flagged immutable; the settings are written to the
            // inner object directly.
            immutableCopy.ID = this.ID;
            immutableCopy.CreatedDate = this.CreatedDate;
            immutableCopy.ModifiedDate = this.ModifiedDate;
            immutableCopy.ModifiedByUserName = this.ModifiedByUserName;
            immutableCopy.innerObj.CleaningInterval = this.CleaningInterval;
            immutableCopy.innerObj.DatabaseCleaningThreshold = this.DatabaseCleaningThreshold;
            immutableCopy.innerObj.InMemoryCleaningThreshold = this.InMemoryCleaningThreshold;

            // With includeNavigational the copy keeps only the referenced object's ID, and a null
            // reference leaves that ID unset; without the flag no reference data is kept.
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

            // Set last because, once the flag is set, any setter call above would have replaced
            // the inner object with a mutable copy.
            immutableCopy.innerObj.Immutable = true;
            return immutableCopy;
        }

        /// <summary>
        /// Returns (if necessary) a mutable version of the current object.
        /// </summary>
        public RepositoryServiceSettingsCleaningAgent ToMutable()
        {
            // A mutable object returns itself, not a copy, so changes to the result change this
            // object. An immutable one gets a new wrapper around the inner object's own mutable
            // copy, so the cached instance stays as it was.
            if (!innerObj.Immutable) return this;

            return new RepositoryServiceSettingsCleaningAgent { innerObj = innerObj.ToMutable() };
        }

        /// <summary>
        /// Returns a mutable version of the current object. This method is particularly convenient when
        /// retrieving objects from the cache.
        /// </summary>
        /// <returns></returns>
        public RepositoryServiceSettingsCleaningAgent GetCopyFromCache()
        {
            // The new wrapper shares this object's inner object instead of copying it. If that
            // inner object is immutable, the first setter call on the wrapper replaces only the
            // wrapper's own inner object; if it is mutable, writes through either wrapper are seen
            // by both.
            return new RepositoryServiceSettingsCleaningAgent { innerObj = this.innerObj };
        }

        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
            {
                // A null source leaves this object unchanged, and a source of another type makes
                // the cast throw InvalidCastException.
                var sourceObj = (RepositoryServiceSettingsCleaningAgent)source;
                this.RepositoryServiceSettings = sourceObj.RepositoryServiceSettings;
            }
        }
        #endregion

        #region cache support
        /// <summary>
        /// Only checks that this is an immutable object with a cache and throws otherwise; no
        /// related cache entries are updated.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (!innerObj.Immutable) 
                throw new Exception("Invalid operation. SyncRelatedCache for RepositoryServiceSettingsCleaningAgent is only for cached objects.");
            if (this._cache == null)
                throw new Exception("Object not in cache.");

        }

        /// <summary>
        /// Empty body: the collections region of this class declares nothing to cache.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }
        #endregion

        #region common
        /// <summary>
        /// Returns Guid.Empty for any property name.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// A new empty list on each call, so one caller's additions never show up in another call's
        /// result.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }
        /// <summary>
        /// Builds one string per scalar field and leaves out the reference. Dates use the
        /// yyyyMMddTHHmmss.ffffff format, so midnight on 1 January 1753 becomes
        /// 17530101T000000.000000, and a null user name becomes an empty string.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            var values = new Dictionary<string, string>();

            values.Add("ID", this.ID.ToString());
            values.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            values.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            values.Add("ModifiedByUserName", this.ModifiedByUserName ?? string.Empty);
            values.Add("CleaningInterval", this.CleaningInterval.ToString());
            values.Add("DatabaseCleaningThreshold", this.DatabaseCleaningThreshold.ToString());
            values.Add("InMemoryCleaningThreshold", this.InMemoryCleaningThreshold.ToString());

            return values;
        }
        /// <summary>
        /// Returns Guid.Empty for every reference name, the settings reference included.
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
        /// The base comparison runs first, then the three settings; the RepositoryServiceSettings
        /// reference takes no part, so two agents under different settings objects can still be
        /// equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as RepositoryServiceSettingsCleaningAgent;
            if (other == null)
                return false;
            if (!base.Equals(other))
                return false;
            if (!CleaningInterval.Equals(other.CleaningInterval))
                return false;
            if (!DatabaseCleaningThreshold.Equals(other.DatabaseCleaningThreshold))
                return false;
            if (!InMemoryCleaningThreshold.Equals(other.InMemoryCleaningThreshold))
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            var result = base.GetHashCode();
            // Each setting's hash (an int hashes to its own value) is multiplied by 397 and XORed
            // in, e.g. 1440 * 397 = 571680, 7 * 397 = 2779 and 120 * 397 = 47640. Only fields that
            // Equals compares contribute, so equal objects get equal hashes.
            result = result ^ (CleaningInterval.GetHashCode() * 397);
            result = result ^ (DatabaseCleaningThreshold.GetHashCode() * 397);
            result = result ^ (InMemoryCleaningThreshold.GetHashCode() * 397);
            return result;
        }
        #endregion 
        #region Validate
        public bool Validate(IValidator<RepositoryServiceSettingsCleaningAgent> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // A null validator throws ArgumentNullException; otherwise both the result and
            // brokenRules come from the validator.
            if (validator == null)
                throw new ArgumentNullException("validator");
            return validator.IsValid(this, operation, out brokenRules);
        }
        #endregion

        #region common

        /// <summary>
        /// Identify, ModifyDate and ModifyUserName only pass through to the base implementations.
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
        /// Ignores every property name and value, so rebuilding through this interface leaves the
        /// settings reference unchanged.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
        }
    }
}

#pragma warning restore 1591
