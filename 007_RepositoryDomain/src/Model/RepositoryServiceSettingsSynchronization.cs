using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;

namespace Repository.Domain.Model
{
    /// <summary>
    /// Configuration settings of QSDA service synchronization manager
    /// </summary>
    [DataContract]
    [RootObjectType(typeof(RepositoryService))]
    [global::Repository.Domain.Attributes.Resource(Name = "Synchronization", FullName = "RepositoryService.Settings.Synchronization", Operations = global::Repository.Domain.Attributes.Operations.All)]
    [AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete))]
    public class RepositoryServiceSettingsSynchronization : AbstractRepositoryObject, ICopyable<RepositoryServiceSettingsSynchronization>, IValidatable<RepositoryServiceSettingsSynchronization>, IRebuildableEntity
    {
        /// <summary>
        /// Every property reads and writes through this inner object. Setters swap a frozen one for
        /// a mutable copy before writing, so a frozen instance is never changed in place, but the
        /// outer object then stops being frozen.
        /// </summary>
        private InnerRepositoryServiceSettingsSynchronization innerObj;
        /// <summary>
        /// Kept on the inner object so that copies sharing the inner object (see GetCopyFromCache)
        /// also share the cache reference.
        /// </summary>
        private ICachedEntity _cache
        {
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }

        /// <summary>
        ///     Checks if object is mutable and throws an exception if it's not 
        /// </summary>
        public void CheckIsMutable()
        {
            // Only reports the state. The property setters do not call this; they replace a frozen
            // inner object with a mutable copy instead of throwing.
            if (innerObj.Immutable) throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }

        /// <summary>
        /// Unique identifier of type of Guid used on cache.
        /// </summary>
        [InCondensed]
        [Key]
        [StandardProperty]
        [DataMember(Name = "id")]
        public override Guid ID
        {
            get { return innerObj.ID; }
            set
            {
                // Guards object initializers that replace innerObj; the getters have no such guard
                // and assume innerObj is set.
                if (innerObj == null) innerObj = new InnerRepositoryServiceSettingsSynchronization();
                // Copy-on-write: a frozen inner object may be shared by cached copies, so it is
                // replaced rather than changed.
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.ID = value;
            }
        }

        /// <summary>
        /// Holds information about entity created date and time
        /// </summary>
        [StandardProperty]
        [DataMember(Name = "createdDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        [Required]
        public override DateTime CreatedDate
        {
            get { return innerObj.CreatedDate; }
            set
            {
                if (innerObj == null) innerObj = new InnerRepositoryServiceSettingsSynchronization();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.CreatedDate = value;
            }
        }

        /// <summary>
        /// Holds information about entity last modification date and time
        /// </summary>
        [StandardProperty]
        [DataMember(Name = "modifiedDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        [Required]
        public override DateTime ModifiedDate
        {
            get { return innerObj.ModifiedDate; }
            set
            {
                if (innerObj == null) innerObj = new InnerRepositoryServiceSettingsSynchronization();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.ModifiedDate = value;
            }
        }

        /// <summary>
        /// Holds information about entity last modified user
        /// </summary>
        [StandardProperty]
        [DataMember(Name = "modifiedByUserName")]
        [MaxLength]
        [Required]
        [DefaultValue("")]
        public override string ModifiedByUserName
        {
            get { return innerObj.ModifiedByUserName; }
            set
            {
                if (innerObj == null) innerObj = new InnerRepositoryServiceSettingsSynchronization();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.ModifiedByUserName = value;
            }
        }

        /// <summary>
        /// Sets a certain interval (generally used in conjunction with "SnapshotTimeInterval" in order to save performance) in order to define the time in between synchronized transactions,or the size of services that we want a transaction to be saved (measured by in memory tables footprint).
        /// </summary>
        [DataMember(Name = "synchronizationInterval")]
        [DefaultValue(15000)]
        [Required]
        public virtual Int32 SynchronizationInterval
        {
            get { return innerObj.SynchronizationInterval; }
            set
            {
                if (innerObj == null) innerObj = new InnerRepositoryServiceSettingsSynchronization();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.SynchronizationInterval = value;
            }
        }

        /// <summary>
        /// When set, synchronization manager will be synchronized with database once in the specified elapsed period of time.
        /// </summary>
        [DataMember(Name = "snapshotTimeInterval")]
        [DefaultValue(14400)]
        [Required]
        public virtual Int32 SnapshotTimeInterval
        {
            get { return innerObj.SnapshotTimeInterval; }
            set
            {
                if (innerObj == null) innerObj = new InnerRepositoryServiceSettingsSynchronization();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.SnapshotTimeInterval = value;
            }
        }

        /// <summary>
        /// When set, synchronization manager will be synchronized with database once the cached objects will exceed the specified size.
        /// </summary>
        [DataMember(Name = "snapshotSizeInterval")]
        [DefaultValue(10000)]
        [Required]
        public virtual long SnapshotSizeInterval
        {
            get { return innerObj.SnapshotSizeInterval; }
            set
            {
                if (innerObj == null) innerObj = new InnerRepositoryServiceSettingsSynchronization();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.SnapshotSizeInterval = value;
            }
        }

        /// <summary>
        /// Navigational reference to the parent settings. Scalar copies set it to null, and frozen
        /// copies keep only its ID.
        /// </summary>
        [Navigational]
        [Required]
        public virtual RepositoryServiceSettings RepositoryServiceSettings
        {
            get
            {
                return innerObj.RepositoryServiceSettings;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerRepositoryServiceSettingsSynchronization();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.RepositoryServiceSettings = value;
            }
        }

        /// <summary>
        /// Set RepositoryServiceSettingsId to certain Id
        /// </summary>
        /// <param name="id">Id</param>
        public void RepositoryServiceSettingsIdSetId(Guid id)
        {
            // Writes the ID straight to the inner object, with no copy-on-write step, unlike the
            // property setters.
            innerObj.RepositoryServiceSettingsIdSetId(id);
        }
        

        /// <summary>
        ///     RepositoryServiceSettingsSynchronization object constructor
        /// </summary>
        public RepositoryServiceSettingsSynchronization()
        {
            // Must come first, since the getters below read innerObj without a null check.
            innerObj = new InnerRepositoryServiceSettingsSynchronization();

            // An all-zero ID here means "not yet identified".
            ID = new Guid(@"00000000-0000-0000-0000-000000000000");

            // The SQL minimum date is used instead of DateTime.MinValue, because SQL datetime
            // cannot store dates before 1753.
            CreatedDate = DateTimeUtilities.SQLMinValue;

            ModifiedDate = DateTimeUtilities.SQLMinValue;

            ModifiedByUserName = @"";

            // These defaults must match the DefaultValue attributes on the properties.
            SynchronizationInterval = 15000;

            SnapshotTimeInterval = 14400;

            SnapshotSizeInterval = 10000;
        }
        /// <summary>
        ///     RepositoryServiceSettingsSynchronization object constructor by source copy with all scalar properties(collections will have 0 items) and shallow copy on navigational properties
        /// </summary>
        public RepositoryServiceSettingsSynchronization(IRepositoryObject repositoryObject)
            : this(false)
        {
            // Chains through the bool constructor, so defaults are set and Init runs before the
            // copy overwrites values.
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// The flag is ignored; Init is always called with false.
        /// </summary>
        public RepositoryServiceSettingsSynchronization(bool populateExtensively)
            : this()
        {
            Init(false);
        }

        /// <summary>
        ///     Copies from a source of RepositoryServiceSettingsSynchronization object
        /// </summary>
        public void CopyFrom(RepositoryServiceSettingsSynchronization source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // The depth -1 means unlimited when refs and children are included, and 0 means none.
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        /// <summary>
        ///     Gets a copy of the object with all scalar properties (doesn't include collections and navigational properties)
        /// </summary>
        public RepositoryServiceSettingsSynchronization GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        /// <summary>
        ///     Gets a copy of the object with all scalar properties (doesn't include collections and navigational properties)
        /// </summary>
        public RepositoryServiceSettingsSynchronization GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
        }
        /// <summary>
        ///     Gets a copy of the object with all scalar properties (doesn't include collections and navigational properties)
        /// </summary>
        internal RepositoryServiceSettingsSynchronization GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, RepositoryServiceSettingsSynchronization target = null)
        {
            // When a target is given, it is filled in place, so CopyFrom can reuse this method on
            // itself.
            RepositoryServiceSettingsSynchronization objectCopy = target ?? new RepositoryServiceSettingsSynchronization();
            // When standard properties are left out, a new copy keeps the constructor defaults: an
            // empty ID and the SQL minimum dates.
            if (includeStandardProperties)
            {
                objectCopy.ID = ID;
                objectCopy.CreatedDate = CreatedDate;
                objectCopy.ModifiedDate = ModifiedDate;
                objectCopy.ModifiedByUserName = ModifiedByUserName;
            }

            objectCopy.SynchronizationInterval = SynchronizationInterval;
            objectCopy.SnapshotTimeInterval = SnapshotTimeInterval;
            objectCopy.SnapshotSizeInterval = SnapshotSizeInterval;
            // Always cleared, so a scalar copy never holds the parent reference, whatever the
            // depth arguments say.
            objectCopy.RepositoryServiceSettings = null;

            return objectCopy;
        }

        /// <summary>
        ///     Gets a full deep copy of the object with all properties
        /// </summary>
        public RepositoryServiceSettingsSynchronization GetFullCopy()
        {
            // Despite the name, the navigational reference is shared, not copied deeply.
            RepositoryServiceSettingsSynchronization objectCopy = new RepositoryServiceSettingsSynchronization
            {
                ID = ID,

                CreatedDate = CreatedDate,

                ModifiedDate = ModifiedDate,

                ModifiedByUserName = ModifiedByUserName,

                SynchronizationInterval = SynchronizationInterval,

                SnapshotTimeInterval = SnapshotTimeInterval,

                SnapshotSizeInterval = SnapshotSizeInterval,

                RepositoryServiceSettings = RepositoryServiceSettings,
            };
            return objectCopy;
        }

        /// <summary>
        ///     Gets a copy of this object which immutable (all of its scalar properties and possibly all of its navigational properties)
        /// Could be called only from in-memory objects which include all navigational properties
        /// </summary>
        public RepositoryServiceSettingsSynchronization ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // Freezing is idempotent: a frozen object is returned as it is, and the cache argument
            // is ignored.
            if (innerObj.Immutable)
            {
                return this;
            }
            // A frozen copy needs a cache to resolve its parent by ID later. The cache argument
            // takes precedence over the object's own.
            if (cache == null && _cache == null)
            {
                throw InMemoryMissingCacheObjectException(@"RepositoryServiceSettingsSynchronization");
            }
            RepositoryServiceSettingsSynchronization objectCopy = new RepositoryServiceSettingsSynchronization();
            objectCopy.innerObj = new InnerRepositoryServiceSettingsSynchronization();
            objectCopy.innerObj._cache = cache != null ? cache : _cache;

            objectCopy.ID = ID;
            objectCopy.CreatedDate = CreatedDate;
            objectCopy.ModifiedDate = ModifiedDate;
            objectCopy.ModifiedByUserName = ModifiedByUserName;

            // Writes go to the inner object directly, skipping the setters so they don't trigger
            // copy-on-write. The standard properties above use the setters, which is fine only
            // because the flag is set last.
            objectCopy.innerObj.SynchronizationInterval = SynchronizationInterval;
            objectCopy.innerObj.SnapshotTimeInterval = SnapshotTimeInterval;
            objectCopy.innerObj.SnapshotSizeInterval = SnapshotSizeInterval;

            if (includeNavigational)
            {
                // Always true here, because frozen objects return early. So the parent ID comes
                // from the live reference, and a null parent leaves the ID empty.
                if (!innerObj.Immutable)
                {
                    if (RepositoryServiceSettings != null) objectCopy.innerObj.RepositoryServiceSettingsId = RepositoryServiceSettings.ID;
                }
                else
                {
                    objectCopy.innerObj.RepositoryServiceSettingsId = innerObj.RepositoryServiceSettingsId;
                }
            }
            // Must come last; setting it earlier would make the setters above make copies instead
            // of writing.
            objectCopy.innerObj.Immutable = true;
            return objectCopy;
        }

        /// <summary>
        /// Get instance mutable (non-readonly) RepositoryServiceSettingsSynchronization
        /// </summary>
        /// <returns>RepositoryServiceSettingsSynchronization</returns>
        public RepositoryServiceSettingsSynchronization ToMutable()
        {
            if (!innerObj.Immutable)
            {
                return this;
            }
            // The new outer object gets a mutable inner copy, and the frozen original is left
            // untouched.
            return new RepositoryServiceSettingsSynchronization { innerObj = innerObj.ToMutable() };
        }

        /// <summary>
        /// Get copy of RepositoryServiceSettingsSynchronization from Cache
        /// </summary>
        /// <returns>RepositoryServiceSettingsSynchronization</returns>
        public RepositoryServiceSettingsSynchronization GetCopyFromCache()
        {
            // Shares the same inner object, not a copy, so its frozen state and cache go with it.
            // Writes on the result make a copy, as with any frozen object.
            return new RepositoryServiceSettingsSynchronization { innerObj = innerObj };
        }

        /// <summary>
        ///     Copies navigational properties only from the object source to this instance.
        /// </summary>
        /// <param name="source">The source.</param>
        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
            {
                // Throws InvalidCastException if the source is another type; null is ignored.
                RepositoryServiceSettingsSynchronization objSource = (RepositoryServiceSettingsSynchronization)source;
                RepositoryServiceSettings = objSource.RepositoryServiceSettings;
            }
        }

        /// <summary>
        /// Synchronize all child object in cache that related to this object with action type
        /// This function is only for object in-memory(immutable)
        ///  <param name="syncActionType">Action to do</param>
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Checks only; the type has no children to sync once these preconditions pass.
            if (!innerObj.Immutable)
            {
                throw new Exception("Invalid operation. SyncRelatedCache for RepositoryServiceSettingsSynchronization is only for cached objects.");
            }
            if (_cache == null)
            {
                throw new Exception("Object not in cache.");
            }
        }

        /// <summary>
        /// Cache the child relation of this object
        /// </summary>
        /// <param name="entityObject">Entity object</param>
        /// <param name="cache">In-Memory database</param>
        /// <param name="syncActionType">Action type to do</param>
        /// <param name="dbObject">Database object</param>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
            return;
        }

        /// <summary>
        ///     Gets the related object ID of a certain related object
        /// </summary>
        /// <param name="propertyName">The property name of the related object</param>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            switch (propertyName)
            {
                default://should return empty Guid by default
                    // The type has no related objects, so every name gives Guid.Empty.
                    return Guid.Empty;
            }
        }

        /// <summary>
        /// Get the related objects to be used with a certain object for security actions
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }

        /// <summary>
        ///     Gets the scalar property values
        /// </summary>
        /// <returns>Dictionary of name of the object and its value</returns>
        public override IDictionary<string, string> GetPropertyValues()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("ID", ID.ToString());
            // Fixed format to microseconds, so the values compare and sort as text regardless of
            // culture.
            dictionary.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            dictionary.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            // Null is stored as empty, so null and "" cannot be told apart here.
            dictionary.Add("ModifiedByUserName", ModifiedByUserName ?? String.Empty);
            dictionary.Add("SynchronizationInterval", SynchronizationInterval.ToString());
            dictionary.Add("SnapshotTimeInterval", SnapshotTimeInterval.ToString());
            dictionary.Add("SnapshotSizeInterval", SnapshotSizeInterval.ToString());
            return dictionary;
        }

        /// <summary>
        /// Gets a specified single reference(1...[0|1]) ID.
        /// Relevant for using Extension methods of <see cref="InRepositoryObjectExtension.SingleReferenceId<T>"/>
        /// </summary>
        /// <param name="referenceName">The single reference(1...[0|1]) property name.</param>
        public override Guid GetSingleReferenceID(string referenceName)
        {
            switch (referenceName)
            {
                default://should return empty Guid by default
                    return Guid.Empty;
            }
        }

        public override void Init(bool initOptional)
        {
        }

        /// <summary>
        ///     Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///     true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            RepositoryServiceSettingsSynchronization other = obj as RepositoryServiceSettingsSynchronization;
            if (null != other)
            {
                // The parent reference is not compared; two objects with different parents can
                // still be equal.
                if (base.Equals(other))
                    if (SynchronizationInterval.Equals(other.SynchronizationInterval))
                        if (SnapshotTimeInterval.Equals(other.SnapshotTimeInterval))
                            if (SnapshotSizeInterval.Equals(other.SnapshotSizeInterval))
                                return true;
            }
            return false;
        }

        /// <summary>
        ///     Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for use in
        ///     hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>
        ///     A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // All three values share the multiplier 397 and are combined with XOR, so swapping
            // equal-sized values between fields gives the same hash. This is still consistent with
            // Equals.
            return base.GetHashCode()

                ^ (SynchronizationInterval.GetHashCode() * 397)

 ^ (SnapshotTimeInterval.GetHashCode() * 397)

 ^ (SnapshotSizeInterval.GetHashCode() * 397);
        }

        /// <summary>
        /// Validate the instance
        /// </summary>
        /// <param name="validator">Instance of <see cref="IValidator<RepositoryServiceSettingsSynchronization>"/>, usually the request initiator e.g  service's object repository or communication container</param>
        /// <param name="operation">The persistence operation</param>
        /// <param name="brokenRules">List of <see cref="BrokenRule"/> objects that where found by the validator, or if valid an empty list</param>
        /// <returns>Boolean valid flag</returns>
        public bool Validate(IValidator<RepositoryServiceSettingsSynchronization> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // A validator is required; the rules live in the validator, not in this class.
            if (validator == null)
                throw new ArgumentNullException("validator");
            return validator.IsValid(this, operation, out brokenRules);
        }

        /// <summary>
        /// Identify checked entity.
        /// </summary>
        public override void Identify()
        {
            base.Identify();
        }

        /// <summary>
        /// Set modified date for entity.
        /// </summary>
        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
        }

        /// <summary>
        /// Set modified user name for entity
        /// </summary>
        /// <param name="modifiedByUserName">modifyByUserName, type string</param>
        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
        }

        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {

        }
    }
}
