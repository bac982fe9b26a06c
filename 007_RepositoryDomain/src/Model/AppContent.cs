using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using Garvovex.RulesEngine;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using StaticContentReference = Repository.Domain.Model.StaticContentReference;

namespace Repository.Domain.Model
{
    [Resource(Name = "Content", FullName = "App.Content", Operations = Operations.All)]
    [DataContract]
    [AllowedSecurityActions((long)(SecurityActions.Update | SecurityActions.Export | SecurityActions.Read | SecurityActions.Delete))]
    public class AppContent : AbstractRepositoryRootObject, ICopyable<AppContent>, IValidatable<AppContent>, IRebuildableEntity
    {
        private InnerAppContent innerObj;

        /// <summary>
        /// Proxied to the inner object
        /// </summary>
        private ICachedEntity _cache
        {
            get
            {
                return this.innerObj._cache;
            }
            set
            {
                this.innerObj._cache = value;
            }   
        }

        /// <summary>
        /// Throws InvalidOperationException if the object is immutable
        /// </summary>
        public void CheckIsMutable()
        {
            // Only the inner object's flag decides this. A wrapper that shares an inner object
            // through GetCopyFromCache reports the same answer.
            if ((this.innerObj.Immutable))
            {
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
            }
        }
        #region Primitive properties

        /// <summary>
        /// Object identifier
        /// </summary>
        [Key]
        [InCondensed]
		[StandardProperty]
        [DataMember(Name = "id")]
		public override System.Guid ID
		{
			get
			{
				return innerObj.ID;
			}
			set
			{
			    // An instance created by deserialization may skip the constructor, so the inner
			    // object is created lazily here.
			    if (innerObj == null)
                {
                    this.innerObj = new InnerAppContent();    
                }
                // A cached, immutable inner object is never changed in place. It is replaced with
                // a mutable copy before the write, so other holders of the cached instance do not
                // see the change.
                if (this.innerObj.Immutable)
                {
                    this.innerObj = this.innerObj.ToMutable();
                }
                this.innerObj.ID = value;
            }
		}

        /// <summary>
        /// Holds entity created datetime
        /// </summary>
        [Required]
		[StandardProperty]
        [DataMember(Name = "createdDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override System.DateTime CreatedDate
		{
			get
			{
				return innerObj.CreatedDate;
			}
			set
			{
			    if (innerObj == null)
                {
                    this.innerObj = new InnerAppContent();    
                }
                if (this.innerObj.Immutable)
                {
                    this.innerObj = this.innerObj.ToMutable();
                }
                this.innerObj.CreatedDate = value;
            }
		}

        /// <summary>
        /// Last modified date time
        /// </summary>
        [Required]
		[StandardProperty]
        [DataMember(Name = "modifiedDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override System.DateTime ModifiedDate
		{
			get
			{
				return innerObj.ModifiedDate;
			}
			set
			{
			    if (innerObj == null)
                {
                    this.innerObj = new InnerAppContent();    
                }
                if (this.innerObj.Immutable)
                {
                    this.innerObj = this.innerObj.ToMutable();
                }
                this.innerObj.ModifiedDate = value;
            }
		}

        /// <summary>
        /// Gets the last modified user.
        /// </summary>
        [Required]
		[StandardProperty]
        [MaxLength]
        [DataMember(Name = "modifiedByUserName")]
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
                {
                    this.innerObj = new InnerAppContent();    
                }
                if (this.innerObj.Immutable)
                {
                    this.innerObj = this.innerObj.ToMutable();
                }
                this.innerObj.ModifiedByUserName = value;
            }
		}

        /// <summary>
        /// Sets the ID property
        /// </summary>
        /// <param name="id"></param>
        public void AppIdSetId(System.Guid id)
        {
            this.innerObj.AppIdSetId(id);
        }

        /// <summary> 
        /// Note that this could fail expectedly with an InvalidOperationException
        /// if the inner object is not properly instantiated (especially post deserialization)
        /// </summary>
        [Reference]
		[SecurityAccessible]
		[DataMember(Name = "app")]
		public virtual App App
		{
			get
			{
				return this.innerObj.App;
			}
			set
			{
			    if (innerObj == null)
                {
                    this.innerObj = new InnerAppContent();    
                }
                if (this.innerObj.Immutable)
                {
                    this.innerObj = this.innerObj.ToMutable();
                }
                this.innerObj.App = value;
            }
		}

        /// <summary>
        /// Adds the ID to the list
        /// </summary>
        /// <param name="id"></param>
        public void ReferencesIdsAddId(System.Guid id)
        {
            this.innerObj.ReferencesIdsAddId(id);
        }


        /// <summary>
        /// Removes the ID from the list
        /// </summary>
        /// <param name="id"></param>
        public void ReferencesIdsDeleteId(System.Guid id)
        {
            this.innerObj.ReferencesIdsDeleteId(id);
        }

        /// <summary> 
        /// Note that this could fail with an InvalidOperationException
        /// if the inner object is not properly instantiated (especially post deserialization)
        /// </summary>
        [Reference]
		[IsOptional]
		[DataMember(Name = "references")]
		public virtual List<StaticContentReference> References
		{
			get
			{
				return innerObj.References;
			}
			set
			{
			    if (innerObj == null)
                {
                    this.innerObj = new InnerAppContent();    
                }
                if (this.innerObj.Immutable)
                {
                    this.innerObj = this.innerObj.ToMutable();
                }
                this.innerObj.References = value;
            }
		}

        [IsOptional]
        [NotMapped]
        [InCondensed]
        [DataMember(Name = "maxFileSize")]
		public virtual Int64 MaxFileSize
		{
            get
            {
                return this.innerObj.MaxFileSize;
            }
            set
            {
                // Unlike the other setters, this one neither creates a missing inner object nor
                // leaves an immutable one, so it writes straight into the cached instance.
                innerObj.MaxFileSize = value;
            }
		}

        /// <summary>
        /// Sets the ID property
        /// </summary>
        /// <param name="id"></param>
        public void WhiteListIdSetId(System.Guid id)
        {
            this.innerObj.WhiteListIdSetId(id);
        }

        /// <summary> 
        /// Note that this could fail expectedly with an InvalidOperationException
        /// if the inner object is not properly instantiated (especially post deserialization)
        /// </summary>
        [Reference]
		[DataMember(Name = "whiteList")]
		public virtual FileExtensionWhiteList WhiteList
		{
			get
			{
				return this.innerObj.WhiteList;
			}
			set
			{
			    if (innerObj == null)
                {
                    this.innerObj = new InnerAppContent();    
                }
                if (this.innerObj.Immutable)
                {
                    this.innerObj = this.innerObj.ToMutable();
                }
                this.innerObj.WhiteList = value;
            }
		}

        [IsOptional]
        [NotMapped]
        [InCondensed]
        [DataMember(Name = "remainingLibrarySpace")]
		public virtual Int64 RemainingLibrarySpace
		{
            get
            {
                return this.innerObj.RemainingLibrarySpace;
            }
            set
            {
                // Same as MaxFileSize: no null or immutability handling, so the write goes
                // straight into the inner object.
                innerObj.RemainingLibrarySpace = value;
            }
		}

        #endregion

        #region Get copy methods

        public AppContent()
        {
            // The inner object is created first, because the getters read it without a null check.
            // The setters below would create one on their own, but ToImmutable and ToMutable
            // replace it right after construction.
            this.innerObj = new InnerAppContent();
            this.ID = default(System.Guid);
            this.CreatedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this.ModifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this.ModifiedByUserName = "";
            this.References = new List<StaticContentReference>();
        }

        public AppContent(IRepositoryObject repositoryObject)
            : this(false)
        {
            // This.Copy comes from the base type. Its copy behaviour is not decided in this class.
            this.Copy(repositoryObject, this);
        }

        public AppContent(bool populateExtensively)
		    : this()
        {
			// Init is called with false so that no optional data is loaded. The extensive branch
			// below only fills the relations with empty placeholder objects.
			Init(false);
		    if (populateExtensively)
		    {
                this.App = new App();
                        this.References.Add(new StaticContentReference());
                        this.WhiteList = new FileExtensionWhiteList();
		    }
		}

        /// <summary>
        /// This copies all the properties from the source to the current object.
        /// It also does not include any references or children, only the properties of the current object
        /// For full copy including references and children <see cref="ICopyable{T}.GetFullCopy"/>
        /// </summary>
        public void CopyFrom(AppContent source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Passing true maps to depth -1, which means references and children are followed
            // without limit. False maps to depth 0, which means they are left out.
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, target: this);
        }

        /// <summary>
        /// This returns a copy only with scalar properties be included, not references and child object. <br/>
        /// <br/> if 'includeRefsAndChildren' is set to true, then this will return a deep copy of references and children.
        /// </summary>
        public AppContent GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        /// <summary>
        /// This returns a copy only with scalar properties be included, not references and child object. <br/>
        /// <br/> The 'refDepth' and 'childDepth' integers specify how deep to go on the references and children.
        /// </summary>
        public AppContent GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        // 'target' is used only when doing 'CopyFrom'
        internal AppContent GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, AppContent target = null)
        {
            // When a target is passed, from CopyFrom, it is filled in place. Standard properties
            // are then kept unless asked for, while references are always overwritten, with null
            // when refDepth is 0.
            var newObj = target != null ? target : new AppContent();
            if (includeStandardProperties)
            {
                newObj.ID = this.ID;
                newObj.CreatedDate = this.CreatedDate;
                newObj.ModifiedDate = this.ModifiedDate;
                newObj.ModifiedByUserName = this.ModifiedByUserName;
            }

            newObj.MaxFileSize = this.MaxFileSize;

            newObj.RemainingLibrarySpace = this.RemainingLibrarySpace;

            // A refDepth of 0 leaves App null. A negative depth never reaches 0 when decreased, so
            // -1 means "follow without limit". The instance cache returns the same copy for an
            // object it has already seen, which keeps a shared target from being duplicated.
            newObj.App = refDepth == 0 ? null : 
            instanceCache.GetOrAdd<App>(this.App, (dst => { this.App?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst); }));

            // When refDepth is 0, or the source list is null, the copy gets an empty list rather
            // than null.
            newObj.References = (refDepth == 0 ? null : this.References?.Select(src => instanceCache.GetOrAdd(src, (dst) => { src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst);} )).ToList()) ??  new List<StaticContentReference>();

            newObj.WhiteList = refDepth == 0 ? null : 
            instanceCache.GetOrAdd<FileExtensionWhiteList>(this.WhiteList, (dst => { this.WhiteList?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst); }));

            return newObj;
        }

        /// <summary>
        /// This returns a copy of all properties,  references and child objects.
        /// This MAY NOT Be cloned in circular references,  For example if a copy of a parent will include a copy of its children,
        /// which also include copies of their parents. If you encounter such case then you can choose between:<br />
        /// a) Copy only the properties and references (but not the children), <see cref="GetScalarCopy(bool, int, int)">(Click for more info)</see> <br />
        /// b) Copy only the properties and children (but not the references), <see cref="GetScalarCopy(bool, int, int)">(Click for more info)</see> <br />
        /// </summary>
        public AppContent GetFullCopy()
        {
            // Note! Do not create new deep copies of instances that are in the cache. 
            // Getting infinite loops due to objects referencing another object and the other object referencing back. 
            // We expect the guys using this to know what they are doing.
            // Also, setting relations to instances that are on the cache makes that cache invalid because of the
            // way the SQL is generated.

            var newObj = new AppContent
            {
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
                App = this.App
            };

                    // The list is new, but it holds the same reference instances as the source.
                    // App and WhiteList are shared in the same way rather than deep copied.
                    newObj.References.AddRange(this.References);
            newObj.MaxFileSize = this.MaxFileSize;

            newObj.WhiteList = this.WhiteList;

            newObj.RemainingLibrarySpace = this.RemainingLibrarySpace;

            // Copy Accessors
            newObj.Privileges = this.Privileges;

            return newObj;
        }

        /// <summary>
        /// Returns an instance that is immutable.<br/>
        /// An immutable instance is an instance that is detached from the cache
        /// while containing all the same relations and properties it had when retrieved from the cache.<br/>
        /// Use this method in a using({}) statement when you want to safely access/read an object for verification.
        /// </summary>
        /// <returns>An instance (detached from the cache) with relations to nested instances which are also detached from the cache (ToImmutable).</returns>
        /// <param name="includeNavigational">If set to true, the navigational properties will be set if the inverse of each navigational
        /// property exists on the cache</param>
        public AppContent ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // A snapshot is returned as it is rather than copied again.
            if ((innerObj.Immutable)) 
            { 
                return this; 
            }
            // A snapshot has to carry a cache for later SyncRelatedCache calls. The cache that is
            // passed in wins, and the current one is the fallback.
            if (cache == null && this._cache == null)
            {
                throw InMemoryMissingCacheObjectException("AppContent");
            }
            var newObj = new AppContent();
            newObj.innerObj = new InnerAppContent();
            newObj.innerObj._cache = cache ?? this._cache;
            newObj.ID = this.ID;
            newObj.CreatedDate = this.CreatedDate;
            newObj.ModifiedDate = this.ModifiedDate;
            newObj.ModifiedByUserName = this.ModifiedByUserName;
			// get ID
			if (!this.innerObj.Immutable) 
			{
                 // A null App leaves AppId at its default value, so the snapshot then points at no
                 // parent.
                 if (this.App != null)
			        newObj.innerObj.AppId = this.App.ID;
            } else {
                newObj.innerObj.AppId = this.innerObj.AppId;
            }
            // get Ids
            newObj.innerObj.ReferencesIds = new List<Guid>();
			if (!this.innerObj.Immutable) 
			{
                 if (this.References != null)
			        newObj.innerObj.ReferencesIds.AddRange(this.References.Select(x => x.ID));
            } else {
                newObj.innerObj.ReferencesIds.AddRange(this.innerObj.ReferencesIds);
            }
            // get ID
			if (!this.innerObj.Immutable) 
			{
                 if (this.WhiteList != null)
			        newObj.innerObj.WhiteListId = this.WhiteList.ID;
            } else {
                newObj.innerObj.WhiteListId = this.innerObj.WhiteListId;
            }

            // The flag is set last, because every setter above swaps an immutable inner object for
            // a mutable copy. Setting it first would make the ID and date assignments go to a
            // replacement object.
            newObj.innerObj.Immutable = true;
            return newObj;
        }

        /// <summary>
        /// Returns an instance that is mutable.<br/>
        /// Navigational properties & Children will not be retrieved from the cache and will be null.
        /// </summary>
        /// <returns>An instance (attached or detached to the cache) with no relations to nested instances.</returns>
        public AppContent ToMutable()
        {
            if ((!this.innerObj.Immutable)) 
            { 
                return this; 
            }
            // The new wrapper gets a mutable copy of the inner object, so changes to it never
            // reach the shared cached instance.
            return new AppContent() { innerObj = innerObj.ToMutable() };
        }

        /// <summary>
        /// Returns the internal inner object to copy from the cache across requests
        /// Used internally for caching of frequently used data
        /// </summary>
        public AppContent GetCopyFromCache()
        {
            // The inner object is shared, not copied, so both wrappers see the same state and the
            // same Immutable flag. A setter on an immutable one swaps in its own mutable copy and
            // leaves the other alone.
            return new AppContent() { innerObj = innerObj };
        }

        /// <summary>
        /// Copies the navigational properties (references/children).<br/>
        /// This is NOT type-safe! It should only be invoked To make copies out of the caching objects.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            // The source is cast but never used. A source that is not an AppContent still throws
            // InvalidCastException.
            if (source != null)
            {
                var sourceObject = (AppContent)source;
            }
        }

        /// <summary>
        /// Syncs the related entities in the cache so that their navigational properties
        /// point to the mutable version of the entity, instead.<br/>
        /// i.e. entity.Dogs.ID = Dog.ID; Dog.Cat = entity;
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Only the immutable snapshot holds the AppId, ReferencesIds and WhiteListId lists
            // that this walk reads, so a mutable instance is rejected.
            if (!this.innerObj.Immutable)
            {
                throw new Exception("Invalid operation. SyncRelatedCache for AppContent is only for cached objects.");
            }
            // The related entries are looked up in the cache attached by ToImmutable; without it
            // there is nothing to sync against.
            if (_cache == null)
            {
                throw new Exception("Object not in cache.");
            }
            // parent
			var app = this._cache.Get<App>(innerObj.AppId);
			// The parent App may be missing from the cache; then there is nothing to keep in step
			// and the sync quietly goes on.
			if (app != null)
			{
				switch (syncActionType)
				{
					case SyncActionType.Add:
					    app.AppContentsIdsAddId(this.ID);
						break;
					case SyncActionType.Delete:
					    app.AppContentsIdsDeleteId(this.ID);
						break;
				}
			}

            // childs
            foreach (var referenceId in this.innerObj.ReferencesIds)
            {
                // 'Cache.Get<>()' may return null if referred object is like deleted or something (maybe due to async issues across many threads):
                var reference = this._cache.Get<StaticContentReference>(referenceId);
                // A referenced item can be gone from the cache while its ID is still listed here,
                // so it is skipped instead of failing the whole sync.
                if (reference == null)
                {
                    continue;
                }
                switch (syncActionType)
                {
                    case SyncActionType.Add:
                        reference.AppContentsIdsAddId(this.ID);
                        break;
                    case SyncActionType.Delete:
                        reference.AppContentsIdsDeleteId(this.ID);
                        break;
                }
            }

            // parent
			var whiteList = this._cache.Get<FileExtensionWhiteList>(innerObj.WhiteListId);
			// Same rule as the App parent: a white list that is not in the cache is left alone.
			if (whiteList != null)
			{
				switch (syncActionType)
				{
					case SyncActionType.Add:
					    whiteList.AppContentsIdsAddId(this.ID);
						break;
					case SyncActionType.Delete:
					    whiteList.AppContentsIdsDeleteId(this.ID);
						break;
				}
			}

        }

        /// <summary>
        /// Caches a child relation.<br/>
        /// i.e. entity.Dogs.Add(dog); dog.Cat = entity; <see cref="ICachedEntity"/>
        /// The 'dbObject' is passed for backward compatibility and is not commonly used
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
            // Not HasMany RELATIONSHIPS for: AppContent
        }
        #endregion

        #region Relationship and Collections Helper Methods

        /// <summary>
        /// Returns ONLY the entity (other) ID in the relationship.<br/>
        /// If you want to get the whole entity, merge it with the one in the cache, since it is not loaded 100% when coming from the other direction.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            switch (propertyName)
            {
                case "App":
                    // An unknown property name, or a missing relation, gives Guid.Empty instead of
                    // throwing.
                    if (this.App != null)
                    {
                        return this.App.ID;
                    }
                    break;

                case "WhiteList":
                    if (this.WhiteList != null)
                    {
                        return this.WhiteList.ID;
                    }
                    break;

                default:
                    break;
            }

            return Guid.Empty;
        }


        /// <summary>
        /// Gets the entities that this entity has to check
        /// for security <see cref="RollupSecurityAttribute"/>
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            var securityRelatedIds = new List<Tuple<Type, Guid>>();
                        // Only the owning App counts for security roll-up. WhiteList and
                        // References are not checked.
                        if (this.App != null)
            {
                securityRelatedIds.Add(new Tuple<Type, Guid>(typeof(App), this.App.ID));
            }

            return securityRelatedIds;
        }

        /// <summary>
        /// Returns all properties and their values in a dictionary.<br />
        /// This is used by the <see cref="DifferenceUtil"/>.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            var propertyValues = new Dictionary<string, string>();
			propertyValues.Add("ID", this.ID.ToString());
			// A fixed format with microseconds gives the difference tool a stable text to compare,
			// whatever the culture.
			propertyValues.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			propertyValues.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			// A null value and an empty value both give an empty string, so a change between them
			// is not reported as a difference.
			propertyValues.Add("ModifiedByUserName", this.ModifiedByUserName != null ? this.ModifiedByUserName.ToString() : String.Empty);
			propertyValues.Add("App.ID", this.App != null ? this.App.ID.ToString() : String.Empty);
			propertyValues.Add("WhiteList.ID", this.WhiteList != null ? this.WhiteList.ID.ToString() : String.Empty);
            return propertyValues;
        }

        /// <summary>
        /// Returns the ID of the navigational property
        /// </summary>
        public override Guid GetSingleReferenceID(string referenceName)
        {
            // The name match here is exact and case-sensitive, unlike SetSingleChildOrRef, which
            // lowercases the name first.
            if (referenceName.Equals("App") && this.App != null) { return this.App.ID; }
            if (referenceName.Equals("WhiteList") && this.WhiteList != null) { return this.WhiteList.ID; }
            return Guid.Empty;
        }
        #endregion

        /// <summary>
        /// Initializes the object. If 'initOptional' is true, then it can be honored for
        /// initialization of a big chunk of data and many children or the like
        /// consequently, when 'initOptional' is true then additional database calls will be made
        /// </summary>
        /// <param name="initOptional">Used to avoid automatic infinite recursion (for example).</param>
        public override void Init(bool initOptional)
        {    
        }

        /// <summary>
        /// Returns true if both objects match property by property
        /// </summary>		
        public override bool Equals(object obj)
        {
            var pObj = obj as AppContent;
            if (pObj != null)
            {
            
                // Only MaxFileSize and RemainingLibrarySpace are compared here. References, App
                // and WhiteList do not affect equality.
                if (base.Equals(pObj))
                {
                    if ((this.MaxFileSize.Equals(pObj.MaxFileSize)))
                    {
                        return this.RemainingLibrarySpace.Equals(pObj.RemainingLibrarySpace);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the hashcode of this instance
        /// </summary>		
        public override int GetHashCode()
        {
            // The hash has to follow Equals, so it uses the same two extra fields on top of the
            // base hash.
            return base.GetHashCode()
				^ this.MaxFileSize.GetHashCode() * 397
				^ this.RemainingLibrarySpace.GetHashCode() * 397;
        }

        /// <summary>
        /// Validate whether the the current instance is valid
        /// </summary>
        /// <param name="validator">The implementation of the validator to apply.</param>
        /// <param name="operation"></param>
        /// <param name="brokenRules">An collection of string messages with validation errors.</param>
        public bool Validate(IValidator<AppContent> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // A missing validator is a caller error, not a broken rule, so it throws instead of
            // returning false.
            if (validator == null)
            {
                throw new ArgumentNullException("validator");
            }

            return validator.IsValid(this, operation, out brokenRules);
        }

        public override void Identify()
        {
            base.Identify();
        }

        /// <summary>
        /// Sets the flag specified
        /// </summary>
        /// <param name="modifyDate"></param>
        /// <param name="modifyDateFlag"></param>
        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
        }

        /// <summary>
        /// Modify userName
        /// </summary>
        /// <param name="modifiedByUserName"></param>
        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
        }

        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            // The name is matched without regard to case. Unknown names are ignored, and a value
            // of the wrong type throws InvalidCastException.
            switch (propertyName.ToLower(CultureInfo.InvariantCulture))
            {
                case "app":
                    this.App = (App)singleChildOrRef;
                    break;
                case "whitelist":
                    this.WhiteList = (FileExtensionWhiteList)singleChildOrRef;
                    break;
                default:
                    break;
            }
        }
    }
}
