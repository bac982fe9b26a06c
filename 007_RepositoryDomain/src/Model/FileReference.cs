using Newtonsoft.Json;
using Garvovex.RulesEngine;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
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
    [DataContract]
    [Resource(Name = "FileReference", FullName = "FileReference", Operations = (Operations)65528)]
    [AllowedSecurityActions(15L)]
    public class FileReference: AbstractRepositoryRootObject, Interfaces.ICopyable<FileReference>, IValidatable<FileReference>, IRebuildableEntity
    {
        /// <summary>
        /// All state lives in this inner object. The wrapper only decides when to swap it for a
        /// mutable copy.
        /// </summary>
        private InnerFileReference innerObj;

        private Interfaces.ICachedEntity _cache
        {
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }

        public void CheckIsMutable()
        {
            // Lets callers reject changes up front. The setters themselves do not throw on a
            // frozen object; they copy it instead.
            if (innerObj.Immutable)
            {
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
            }
        }

        [Key]
        [InCondensed]
        [StandardProperty]
        [DataMember(Name = "id")]
        public override Guid ID {
            get { return innerObj.ID; }
            set
            {
                // Guards against an unset inner object, for example when a setter runs before the
                // constructor body has assigned one.
                if (innerObj == null) innerObj = new InnerFileReference();
                // Copy-on-write: a setter on a frozen instance first swaps in a mutable inner
                // object, so the shared cached data is never changed. Every setter below follows
                // this same pattern.
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.ID = value;
            }
        }

        [Required]
        [StandardProperty]
        [DataMember(Name = "createdDate")]
        [DefaultValue(typeof (DateTime), "01/01/1753 00:00:00")]
        public override DateTime CreatedDate {
            get { return innerObj.CreatedDate; }
            set
            {
                if (innerObj == null) innerObj = new InnerFileReference();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.CreatedDate = value;
            }
        }

        [Required]
        [StandardProperty]
        [DataMember(Name = "modifiedDate")]
        [DefaultValue(typeof (DateTime), "01/01/1753 00:00:00")]
        public override DateTime ModifiedDate {
            get { return innerObj.ModifiedDate; }
            set
            {
                if (innerObj == null) innerObj = new InnerFileReference();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.ModifiedDate = value;
            }
        }

        [Required]
        [StandardProperty]
        [MaxLength]
        [DataMember(Name = "modifiedByUserName")]
        [DefaultValue("")]
        public override string ModifiedByUserName {
            get { return innerObj.ModifiedByUserName; }
            set
            {
                if (innerObj == null) innerObj = new InnerFileReference();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.ModifiedByUserName = value;
            }
        }

        [Required]
        [MaxLength]
        [InCondensed]
        [DataMember(Name = "location")]
        [DefaultValue("")]
        public virtual string Location {
            get { return innerObj.Location; }
            set
            {
                if (innerObj == null) innerObj = new InnerFileReference();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.Location = value;
            }
        }

        [Required]
        [InCondensed]
        [DataMember(Name = "size")]
        [DefaultValue(-1)]
        public virtual long Size {
            get { return innerObj.Size; }
            set
            {
                if (innerObj == null) innerObj = new InnerFileReference();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.Size = value;
            }
        }

        [Required]
        [InCondensed]
        [MaxLength]
        [DataMember(Name = "hash")]
        [DefaultValue("")]
        public virtual string Hash {
            get { return innerObj.Hash; }
            set
            {
                if (innerObj == null) innerObj = new InnerFileReference();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.Hash = value;
            }
        }

        [Required]
        [DataMember(Name = "syncDirection")]
        [DefaultValue(SyncDirectionEnum.BiDirectional)]
        public virtual SyncDirectionEnum SyncDirection {
            get { return innerObj.SyncDirection; }
            set
            {
                if (innerObj == null) innerObj = new InnerFileReference();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.SyncDirection = value;
            }
        }

        [IsOptional]
        [InCondensed]
        [DataMember(Name = "fileType")]
        public virtual FileTypeEnum FileType {
            get { return innerObj.FileType; }
            set
            {
                if (innerObj == null) innerObj = new InnerFileReference();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.FileType = value;
            }
        }

        /// <summary>
        /// Note: This list is to be used for reading only. For manipulation of the list use AppDataSegmentsIdsAddId or AppDataSegmentsIdsDeleteId functions instead.
        /// </summary>
        [Navigational]
        public virtual List<AppDataSegment> AppDataSegments {
            get { return innerObj.AppDataSegments; }
            set
            {
                if (innerObj == null) innerObj = new InnerFileReference();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.AppDataSegments = value;
            }
        }

        public void AppDataSegmentsIdsAddId(Guid id)
        {
            // Goes straight to the inner object with no copy-on-write step, unlike the setters, so
            // it acts on whichever inner object is current, frozen or not.
            innerObj.AppDataSegmentsIdsAddId(id);
        }

        public void AppDataSegmentsIdsDeleteId(Guid id)
        {
            innerObj.AppDataSegmentsIdsDeleteId(id);
        }

        /// <summary>
        /// Note: This list is to be used for reading only. For manipulation of the list use AppInternalsIdsAddId or AppInternalsIdsDeleteId functions instead.
        /// </summary>
        [Navigational]
        public virtual List<AppInternal> AppInternals {
            get { return innerObj.AppInternals; }
            set
            {
                if (innerObj == null) innerObj = new InnerFileReference();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.AppInternals = value;
            }
        }

        public void AppInternalsIdsAddId(Guid id)
        {
            innerObj.AppInternalsIdsAddId(id);
        }

        public void AppInternalsIdsDeleteId(Guid id)
        {
            innerObj.AppInternalsIdsDeleteId(id);
        }

        /// <summary>
        /// Note: This list is to be used for reading only. For manipulation of the list use AppObjectsIdsAddId or AppObjectsIdsDeleteId functions instead.
        /// </summary>
        [Navigational]
        public virtual List<AppObject> AppObjects {
            get { return innerObj.AppObjects; }
            set
            {
                if (innerObj == null) innerObj = new InnerFileReference();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.AppObjects = value;
            }
        }

        public void AppObjectsIdsAddId(Guid id)
        {
            innerObj.AppObjectsIdsAddId(id);
        }

        public void AppObjectsIdsDeleteId(Guid id)
        {
            innerObj.AppObjectsIdsDeleteId(id);
        }

        /// <summary>
        /// Note: This list is to be used for reading only. For manipulation of the list use StaticContentReferencesIdsAddId or StaticContentReferencesIdsDeleteId functions instead. 
        /// </summary>
        [Navigational]
        [SecurityAccessible]
        public virtual List<StaticContentReference> StaticContentReferences {
            get { return innerObj.StaticContentReferences; }
            set
            {
                if (innerObj == null) innerObj = new InnerFileReference();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.StaticContentReferences = value;
            }
        }

        public void StaticContentReferencesIdsAddId(Guid id)
        {
            innerObj.StaticContentReferencesIdsAddId(id);
        }

        public void StaticContentReferencesIdsDeleteId(Guid id)
        {
            innerObj.StaticContentReferencesIdsDeleteId(id);
        }

        #region Constructors
		
        public FileReference()
        {
            innerObj = new InnerFileReference();
            // new Guid() is the all-zero Guid. The ID stays unset until one is assigned.
            ID = new Guid();
            // These defaults match the DefaultValue attributes on the properties, so serialized
            // defaults and constructed objects agree.
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            Location = "";
            // -1 is the default marking an unknown size, in line with the DefaultValue(-1)
            // attribute.
            Size = -1;
            Hash = "";
            SyncDirection = SyncDirectionEnum.BiDirectional;
            // Every list starts empty rather than null, so the readers below can enumerate them
            // without a null check.
            AppDataSegments = new List<AppDataSegment>();
            AppInternals = new List<AppInternal>();
            AppObjects = new List<AppObject>();
            StaticContentReferences = new List<StaticContentReference>();

        }

        public FileReference(IRepositoryObject repositoryObject) : this(false)
        {
            // Runs after the chained constructors have set the defaults, so any field the copy
            // does not write keeps its default value.
            this.Copy(repositoryObject, this);
        }

		/// <summary>
        /// Initializes a new instance of the <see cref="FileReference" /> class.
        /// </summary>
        /// <param name="populateExtensively">If true then all lists are initialized as empty lists.</param>
        public FileReference(bool populateExtensively) : this()
        {
            Init(false);
        }
		
        #endregion

        #region ICopyable Copy, Get and To Operations
        /// <summary>
        /// Creates a copy of the data of an existing object. All children and lists will be ignored.
        /// </summary>
        /// <param name="source">Source object to copy.</param>
        /// <param name="includeStandardProperties">Whether to include standard properties.</param>
        /// <param name="includeRefsAndChildren">Whether to include reference and child (child) objects. Set to 
        /// false and all reference and child objects will not be populated. For backwards compatibility,
		/// it is set to false by default.</param>
        public void CopyFrom(FileReference source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // The copy runs from source into this. Passing this as the target means this
            // instance's fields are overwritten rather than a new object being returned.
            source.GetScalarCopy(

                    new ModelInstanceCache(), 
                    includeStandardProperties, 
                    includeRefsAndChildren ? -1 : 0, // refDepth
                    includeRefsAndChildren ? -1 : 0, // childDepth
                    this);
        }

        /// <summary>
        /// Creates a copy of the data of the current object. All children are not populated. For backwards compatibility,
        /// includeRefsAndChildren is set to false by default.
        /// </summary>
        /// <param name="includeStandardProperties">Whether to include standard properties.</param>
        /// <param name="includeRefsAndChildren">Whether to include reference and child (children) objects. Set to 
        /// false and no reference and child objects will be returned. For backwards compatibility,
		/// it is set to false by default.</param>
        /// <returns>Copy of current class data without any children elements.</returns>
        public FileReference GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        /// <summary>
        /// Creates a copy of the data of the current object. All children are not populated. For backwards compatibility,
        /// includeRefsAndChildren is set to false by default.
        /// </summary>
        /// <param name="includeStandardProperties">Whether to include standard properties.</param>
        /// <param name="refDepth">Indicates upto which level  of depth the reference objects to populate. If the value is 0, then no reference objects will be populated.
        /// If value is -1 then all objects will be populdated until a cycle is reached.</param>
        /// <param name="childDepth">Indicates upto which level  of depth the child objects to populate. If the value is 0, then no child objects (including list) will be populated.
        /// If value is -1 then all objects will be populdated until a cycle is reached.</param>      
        /// <returns>Copy of current class data without any children elements.</returns>
        public FileReference GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
        }

        /// <summary>
        /// Creates a copy of the data of the current object. All children are not populated.
        /// </summary>
        /// <param name="includeStandardProperties">Whether to include standard properties.</param>
        /// <param name="refDepth">Indicates upto which level  of depth the reference objects to populate. If the value is 0, then no reference objects will be populated.
        ///     If value is -1 then all objects will be populated until a cycle is reached.</param>
        /// <param name="childDepth">Indicates upto which level  of depth the child objects to populate. If the value is 0, then no child objects (including list) will be populated.
        /// If value is -1 then all objects will be populated until a cycle is reached.</param>        
        /// <param name="target">Target object to copy to. If target is null a new object will be created.</param>
        /// <returns>Copy of current class data without any children elements.</returns>
        internal FileReference GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, FileReference target = null)
        {
            // When a target is given, it is filled in place and returned; otherwise a new object
            // is made. The instance cache and the depth arguments are not read here.
            var copy = target ?? new FileReference();
            // ID, the dates and the user name are copied only when standard properties are
            // requested. Otherwise the target keeps its own values, which for a new object are the
            // constructor defaults.
            if (includeStandardProperties)
            {
                copy.ID = ID;
            }

            if (includeStandardProperties)
            {
                copy.CreatedDate = CreatedDate;
            }

            if (includeStandardProperties)
            {
                copy.ModifiedDate = ModifiedDate;
            }

            if (includeStandardProperties)
            {
                copy.ModifiedByUserName = ModifiedByUserName;
            }
            
            copy.Location = Location;
            copy.Size = Size;
            copy.Hash = Hash;
            copy.SyncDirection = SyncDirection;
            copy.FileType = FileType;
            // The lists are always replaced with new empty ones, whatever the depths are. Passing
            // -1 still yields no related objects.
            copy.AppDataSegments = new List<AppDataSegment>();
            copy.AppInternals = new List<AppInternal>();
            copy.AppObjects = new List<AppObject>();
            copy.StaticContentReferences = new List<StaticContentReference>();

            
            return copy;
        }

        /// <summary>
        /// Creates a copy of the data of the current object. All children are populated.
        /// </summary>
        /// <returns>Copy of current class data with all children elements.</returns>
        public FileReference GetFullCopy()
        {
            // The navigational lists and Privileges are assigned by reference. The copy shares the
            // same list instances, so changing a list through either object is seen by both.
            return new FileReference
            {
                ID = ID,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ModifiedByUserName = ModifiedByUserName,
                Location = Location,
                Size = Size,
                Hash = Hash,
                SyncDirection = SyncDirection,
                FileType = FileType,
                AppDataSegments = AppDataSegments,
                AppInternals = AppInternals,
                AppObjects = AppObjects,
                StaticContentReferences = StaticContentReferences,
                Privileges = Privileges
            };
        }

        /// <summary>
        /// Returns an immutable object of the current object and optionally all child objects. If the current object is already
        /// immutable, it is returned without any deep copies being made.
        /// </summary>
        /// <returns>An immutable deep copy of the current object, on only one level if includeNavigational is set to false.</returns>
        public FileReference ToImmutable(
                ICachedEntity cache,
                bool includeNavigational = true
            )
        {
            // An object that is already frozen is returned as is. Callers may get back the same
            // instance rather than a copy, and the cache argument is ignored in that case.
            if (innerObj.Immutable)
            {
                return this;
            }
            
            // Freezing needs a cache from one of the two sources. Without one the frozen copy
            // could not resolve its related objects, so this fails early instead.
            if (cache == null && _cache == null)
            {
                throw InMemoryMissingCacheObjectException("FileReference");
            }
            

            // The copy gets a fresh inner object, and its fields are written directly, so the new
            // wrapper never shares state with this mutable instance.
            var copy = new FileReference {innerObj = new InnerFileReference()};
            // A cache passed in takes priority over the one already held. The frozen copy keeps
            // it, so later cache syncing can find where the object lives.
            copy.innerObj._cache = cache ?? _cache;

            // Properties
            copy.ID = ID;
            
            
            copy.CreatedDate = CreatedDate;
            
            
            copy.ModifiedDate = ModifiedDate;
            
            
            copy.ModifiedByUserName = ModifiedByUserName;
            

            // Scalar Properties
            copy.innerObj.Location = Location;
            copy.innerObj.Size = Size;
            copy.innerObj.Hash = Hash;
            copy.innerObj.SyncDirection = SyncDirection;
            copy.innerObj.FileType = FileType;

            // List<AppDataSegment> AppDataSegments
            copy.innerObj.AppDataSegmentsIds = new List<Guid>();
            // List<AppInternal> AppInternals
            copy.innerObj.AppInternalsIds = new List<Guid>();
            // List<AppObject> AppObjects
            copy.innerObj.AppObjectsIds = new List<Guid>();
            // List<StaticContentReference> StaticContentReferences
            copy.innerObj.StaticContentReferencesIds = new List<Guid>();
            
            // Only the ids of related objects are kept, not the objects themselves. With
            // includeNavigational false, all four id lists stay empty but are never null.
            if (includeNavigational)
            {
                if (innerObj.Immutable)
                {
                    copy.innerObj.AppDataSegmentsIds.AddRange(innerObj.AppDataSegmentsIds);
                }
                else
                {
                    if (AppDataSegments != null)
                    {
                        // Reads the live lists through the public getters. A null list leaves its
                        // id list empty instead of throwing. Every element must be non-null, or
                        // the selector throws.
                        copy.innerObj.AppDataSegmentsIds.AddRange(AppDataSegments.Select(x => x.ID));
                    }
                }
                if (innerObj.Immutable)
                {
                    copy.innerObj.AppInternalsIds.AddRange(innerObj.AppInternalsIds);
                }
                else
                {
                    if (AppInternals != null)
                    {
                        copy.innerObj.AppInternalsIds.AddRange(AppInternals.Select(x => x.ID));
                    }
                }
                if (innerObj.Immutable)
                {
                    copy.innerObj.AppObjectsIds.AddRange(innerObj.AppObjectsIds);
                }
                else
                {
                    if (AppObjects != null)
                    {
                        copy.innerObj.AppObjectsIds.AddRange(AppObjects.Select(x => x.ID));
                    }
                }
                if (innerObj.Immutable)
                {
                    copy.innerObj.StaticContentReferencesIds.AddRange(innerObj.StaticContentReferencesIds);
                }
                else
                {
                    if (StaticContentReferences != null)
                    {
                        copy.innerObj.StaticContentReferencesIds.AddRange(StaticContentReferences.Select(x => x.ID));
                    }
                }
                
            }

            // The flag is set last, after all fields are written. The direct inner writes above do
            // not depend on it, and any setter called after this point swaps in a mutable inner
            // object instead of changing this copy.
            copy.innerObj.Immutable = true;
            
            return copy;
        }

        /// <summary>
        /// Returns a mutable copy of the current object. If the current object is already mutable, it is returned without copying.
        /// </summary>
        /// <returns>A mutable deep copy of the current object.</returns>
        public FileReference ToMutable()
        {
            if (!innerObj.Immutable)
            {
                return this;
            }

            // The new wrapper gets a mutable inner object built from the frozen one. The cached
            // instance keeps its frozen inner object and is left unchanged.
            return new FileReference {innerObj = innerObj.ToMutable()};
        }

        public FileReference GetCopyFromCache()
        {
            // The new wrapper holds the same inner object as this one. Both see the same data, and
            // a setter on either one replaces only that wrapper's inner object with a mutable
            // version.
            return new FileReference {innerObj = innerObj};
        }

        #endregion

        /// <summary>
        /// Copies the navigational properties from an object of the same type.
        /// </summary>
        /// <param name="source">Source object to copy navigational properties from.</param>
        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
            {
                // A hard cast: a source of another type throws InvalidCastException, while null is
                // skipped. The lists are shared by reference, not copied.
                var t = (FileReference)source;
                
                    // These assignments go through the setters, so a frozen target is first
                    // swapped to a mutable inner object.
                    AppDataSegments = t.AppDataSegments;
                            
                        AppInternals = t.AppInternals;
                            
                        AppObjects = t.AppObjects;
                            
                        StaticContentReferences = t.StaticContentReferences;
                    
            }
        }

        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Only frozen, cached instances may be synced. A mutable object is rejected before the
            // cache is checked.
            if (!innerObj.Immutable) 
            {
                throw new Exception("Invalid operation. SyncRelatedCache for FileReference is only for cached objects.");
            }

            // The cache comes from the inner object, so a frozen instance made without one, for
            // example through ToMutable and then back, fails here.
            if (_cache == null)
            {
                throw new Exception("Object not in cache.");
            }
            
        }

        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }

        public override Guid GetRelatedObjectID(string propertyName)
        {
            switch (propertyName)
            {
                default:
                    // No property has a single related object, so every name, including unknown
                    // ones, maps to the empty Guid.
                    return Guid.Empty;
            }
        }

        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // An empty list is always returned: no other entity takes part in this object's
            // security checks.
            List<Tuple<Type, Guid>> securityRelatedEntities = new List<Tuple<Type, Guid>>();
            

            return securityRelatedEntities;
        }

        public override IDictionary<string, string> GetPropertyValues()
        {
            Dictionary<string, string> ret = new Dictionary<string, string>();
            
            // Standard Key Properties
            ret.Add("ID", ID.ToString());
            // A fixed, culture-independent format with microseconds, so the same date always gives
            // the same string. For example, 1753-01-01 00:00:00 becomes "17530101T000000.000000".
            ret.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            ret.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            // Null strings are stored as empty strings, so a null value and an empty one give the
            // same entry.
            ret.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
            
            // Custom other Properties
            ret.Add("Location", Location ?? string.Empty);

            // Custom Composite Properties
            ret.Add("Size", Size.ToString());
            ret.Add("Hash", Hash ?? string.Empty);
            return ret;
        }

        public override Guid GetSingleReferenceID(string referenceName)
        {
            switch (referenceName)
            {
                default:
                    return Guid.Empty;
            }
        }

        public override void Init(bool initOptional)
        {
        }
        
                
        public override bool Equals(object obj)
        {
            FileReference other = obj as FileReference;

            // The base fields are compared first. After that, only the scalar file fields are
            // compared, so the related lists never affect equality.
            if (other != null && base.Equals(other))
            {
                
                // Compares with ordinal, case-sensitive string equality, and two null values count
                // as equal.
                if (this.Location == null ? other.Location == null : this.Location.Equals(other.Location))
                {
                    if (this.Size.Equals(other.Size))
                    {
                        if (this.Hash == null ? other.Hash == null : this.Hash.Equals(other.Hash))
                        {
                            if (this.SyncDirection.Equals(other.SyncDirection))
                            {
                                if (this.FileType.Equals(other.FileType))
                                {
                                    return true;
                                }
                                
                            }
                            
                        }
                        
                    }
                    
                }

            }

            return false;
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so each field hash is multiplied by 397 on
            // its own and then all the results are XORed. It uses the same fields as Equals, so
            // equal objects give equal hashes.
            return base.GetHashCode()
                     ^ (Location != null ? Location.GetHashCode() : 0) * 397
                     ^ Size.GetHashCode() * 397
                     ^ (Hash != null ? Hash.GetHashCode() : 0) * 397
                     ^ SyncDirection.GetHashCode() * 397
                     ^ FileType.GetHashCode() * 397;
        }

        /// <summary>
        /// Validates the current instance of an object.
        /// </summary>
        /// <param name="validator">Validator to use when validating. Cannot be null.</param>
        /// <param name="operation">Database operation for which to perform validation. Allows the validator to
        ///     take operation-specific logic when validating.</param>
        /// <param name="brokenRules">An enumerable set of BrokenRules to return after validation.</param>
        /// <returns>True if valid; false otherwise.</returns>
        public bool Validate(IValidator<FileReference> validator,
            ValidatorPersistenceOperation operation,
            out IEnumerable<Validation.IBrokenRule> brokenRules)
        {
            if (validator == null)
            {
                // The validator is required. The broken rules and the result come entirely from
                // it.
                throw new ArgumentNullException("validator");
            }
            return validator.IsValid(this, operation, out brokenRules);
        }

        /// <summary>
        /// Identify all related entities (both static and dynamic)
        /// </summary>
        public override void Identify()
        {
            base.Identify();
        }

        /// <summary>
        /// Sets the object's <c>ModifiedDate</c> or <c>CreatedDate</c> (or both) to the specified date and optionally cascades to all child objects.
        /// </summary>
        /// <param name="modifyDate">Date to set object to.</param>
        /// <param name="modifyDateFlag">Modify date flag to choose whether to modify the CreatedDate, ModifiedDate, or both.</param>
        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
        }

        /// <summary>
        /// Sets object's human-readable user name to given name ('modifiedByUserName').
        /// </summary>
        /// <param name="modifiedByUserName">Human-readable user name to set to.</param>
        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
        }

        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            switch (propertyName)
            {
                default:
                    // No single child or reference exists to rebuild, so every property name is
                    // ignored.
                    return;
            }
        }
        
        
    }
}
