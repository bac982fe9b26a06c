/*
 * Defines the SharedContent model entity as a thin wrapper over an InnerSharedContent object that
 * holds all of its state. While the entity is mutable, references and children are live objects.
 * ToImmutable turns it into a cached form that keeps only the related objects' IDs and is tied to
 * an ICachedEntity. Property setters switch an immutable inner object to a mutable one before
 * writing, so writes never reach the cached inner object. The copy methods (GetScalarCopy,
 * GetFullCopy, ToMutable, GetCopyFromCache) differ in how deep they copy and in what they share.
 * SyncRelatedCache and CacheChildRelation keep back-references and child entries in the cache in
 * step with add, update and delete actions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Garvovex.RulesEngine;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Attributes;
using Repository.Domain.Exceptions;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Util;
using Repository.Domain.Validation;
using Garvovex.RulesEngine.Interfaces;

namespace Repository.Domain.Model
{
    /// <summary>
    /// Every public property reads and writes through innerObj, so two wrappers holding the same
    /// inner object see the same values until one of them writes.
    /// </summary>
    [DataContract]
    [Resource(Name = "SharedContent", FullName = "SharedContent", Operations = Operations.All)]
  [AllowedSecurityActions(79L)]
    public class SharedContent : AbstractRepositoryRootObject, ICopyable<SharedContent>, IValidatable<SharedContent>, ICustomPropertiesObject, ICustomPropertyResourceObject, IOwnedObject, IOwnedResourceObject, IRebuildableEntity
    {
        #region Immutable

        /// <summary>
        /// Holds all data, the immutable flag and the cache link; the constructors, ToMutable and
        /// GetCopyFromCache replace it wholesale.
        /// </summary>
        InnerSharedContent innerObj;

        
    /// <summary>
    /// Stored on the inner object rather than the wrapper, so wrappers that share one inner object
    /// also share one cache.
    /// </summary>
    ICachedEntity _cache { get { return innerObj._cache; } set { innerObj._cache = value; } }

        /// <summary>
        /// Lets callers reject updates up front; the property setters do not call it and instead
        /// switch to a mutable inner object.
        /// </summary>
        public void CheckIsMutable()
        {
            if (this.innerObj.Immutable) throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }

        #endregion

        #region Properties




    /// <summary>
    /// Every setter in this region follows the same three steps: create an inner object if none
    /// exists, replace an immutable inner object with innerObj.ToMutable(), then assign. Writing a
    /// property on a cached (immutable) instance therefore moves this wrapper onto a new inner
    /// object and leaves the cached one as it was.
    /// </summary>
    [Key]
    [InCondensed]
    [StandardProperty]
    [DataMember(Name = "id")]
    public override Guid ID { get { return innerObj.ID; } set { if (innerObj == null) innerObj = new InnerSharedContent(); if (innerObj.Immutable) innerObj = innerObj.ToMutable(); innerObj.ID = value; } }
            

    [StandardProperty]
    [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
    [DataMember(Name = "createdDate")]
    [Required]
    public override DateTime CreatedDate { get { return innerObj.CreatedDate; } set { if (innerObj == null) innerObj = new InnerSharedContent(); if (innerObj.Immutable) innerObj = innerObj.ToMutable(); innerObj.CreatedDate = value; } }
            

    [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
    [DataMember(Name = "modifiedDate")]
    [StandardProperty]
    [Required]
    public override DateTime ModifiedDate { get { return innerObj.ModifiedDate; } set { if (innerObj == null) innerObj = new InnerSharedContent(); if (innerObj.Immutable) innerObj = innerObj.ToMutable(); innerObj.ModifiedDate = value; } }
            

    [StandardProperty]
    [DefaultValue("")]
    [DataMember(Name = "modifiedByUserName")]
    [MaxLength]
    [Required]
    public override string ModifiedByUserName { get { return innerObj.ModifiedByUserName; } set { if (innerObj == null) innerObj = new InnerSharedContent(); if (innerObj.Immutable) innerObj = innerObj.ToMutable(); innerObj.ModifiedByUserName = value; } }
            

        /// <summary>
        /// These Add/Delete/Set-Id forwarders pass straight to the inner object's ID lists without
        /// the mutable swap the setters do, so they act on whichever inner object is current,
        /// including an immutable cached one.
        /// </summary>
        public void CustomPropertiesIdsAddId(Guid id) { innerObj.CustomPropertiesIdsAddId(id); }

        public void CustomPropertiesIdsDeleteId(Guid id) { innerObj.CustomPropertiesIdsDeleteId(id); }
        
    /// <summary>
    /// Child collection: Identify, ModifyDate, ModifyUserName, CacheChildRelation and
    /// GetScalarCopy's childDepth all cascade into this list and MetaData, but not into the
    /// reference lists.
    /// </summary>
    [Child]
    [DataMember(Name = "customProperties")]
    public virtual List<CustomPropertyValue> CustomProperties { get { return innerObj.CustomProperties; }
            set {
                if (innerObj == null) innerObj = new InnerSharedContent();if (innerObj.Immutable) innerObj = innerObj.ToMutable(); innerObj.CustomProperties = value;
            } }

        public void OwnerIdSetId(Guid id) { innerObj.OwnerIdSetId(id); }

    /// <summary>
    /// Single reference; in the immutable form only OwnerId is kept, taken from Owner.ID in
    /// ToImmutable.
    /// </summary>
    [Reference]
    [DataMember(Name = "owner")]
    [SecurityAccessible]
    public virtual User Owner { get { return innerObj.Owner; }
            set {
                if (innerObj == null) innerObj = new InnerSharedContent();if (innerObj.Immutable) innerObj = innerObj.ToMutable(); innerObj.Owner = value;
            } }
            

    /// <summary>
    /// Name and Type are the only Required fields outside the standard properties, and both default
    /// to the empty string set by the constructor.
    /// </summary>
    [Required]
    [MaxLength(200)]
    [DefaultValue("")]
    [DataMember(Name = "name")]
    [InCondensed]
    [SecurityAccessible]
    public virtual string Name { get { return innerObj.Name; }
            set {
                if (innerObj == null) innerObj = new InnerSharedContent();if (innerObj.Immutable) innerObj = innerObj.ToMutable(); innerObj.Name = value;
            } }
            

    [Required]
    [MaxLength(100)]
    [DefaultValue("")]
    [DataMember(Name = "type")]
    [InCondensed]
    [SecurityAccessible]
    public virtual string Type { get { return innerObj.Type; }
            set {
                if (innerObj == null) innerObj = new InnerSharedContent();if (innerObj.Immutable) innerObj = innerObj.ToMutable(); innerObj.Type = value;
            } }
            

    [MaxLength(512)]
    [DefaultValue("")]
    [DataMember(Name = "description")]
    [InCondensed]
    [IsOptional]
    public virtual string Description { get { return innerObj.Description; }
            set {
                if (innerObj == null) innerObj = new InnerSharedContent();if (innerObj.Immutable) innerObj = innerObj.ToMutable(); innerObj.Description = value;
            } }
            

    [MaxLength(1024)]
    [DefaultValue("")]
    [DataMember(Name = "uri")]
    [InCondensed]
    [IsOptional]
    public virtual string Uri { get { return innerObj.Uri; }
            set {
                if (innerObj == null) innerObj = new InnerSharedContent();if (innerObj.Immutable) innerObj = innerObj.ToMutable(); innerObj.Uri = value;
            } }
            

        public void TagsIdsAddId(Guid id) { innerObj.TagsIdsAddId(id); }

        public void TagsIdsDeleteId(Guid id) { innerObj.TagsIdsDeleteId(id); }
        
    /// <summary>
    /// Reference list: ToImmutable reduces it to TagsIds, and SyncRelatedCache adds or removes this
    /// entity's ID on each Tag found in the cache.
    /// </summary>
    [Reference]
    [DataMember(Name = "tags")]
    [IsOptional]
    public virtual List<Tag> Tags { get { return innerObj.Tags; }
            set {
                if (innerObj == null) innerObj = new InnerSharedContent();if (innerObj.Immutable) innerObj = innerObj.ToMutable(); innerObj.Tags = value;
            } }

        public void WhiteListIdSetId(Guid id) { innerObj.WhiteListIdSetId(id); }

    [Reference]
    [DataMember(Name = "whiteList")]
    public virtual FileExtensionWhiteList WhiteList { get { return innerObj.WhiteList; }
            set {
                if (innerObj == null) innerObj = new InnerSharedContent();if (innerObj.Immutable) innerObj = innerObj.ToMutable(); innerObj.WhiteList = value;
            } }

        public void ReferencesIdsAddId(Guid id) { innerObj.ReferencesIdsAddId(id); }

        public void ReferencesIdsDeleteId(Guid id) { innerObj.ReferencesIdsDeleteId(id); }
        
    [Reference]
    [DataMember(Name = "references")]
    [IsOptional]
    public virtual List<StaticContentReference> References { get { return innerObj.References; }
            set {
                if (innerObj == null) innerObj = new InnerSharedContent();if (innerObj.Immutable) innerObj = innerObj.ToMutable(); innerObj.References = value;
            } }

        public void MetaDataIdsAddId(Guid id) { innerObj.MetaDataIdsAddId(id); }

        public void MetaDataIdsDeleteId(Guid id) { innerObj.MetaDataIdsDeleteId(id); }
        
    /// <summary>
    /// Child collection: in cache sync each SharedContentMetaData gets this entity's ID as its
    /// single parent ID, and Guid.Empty on delete.
    /// </summary>
    [Child]
    [DataMember(Name = "metaData")]
    [InCondensed]
    public virtual List<SharedContentMetaData> MetaData { get { return innerObj.MetaData; }
            set {
                if (innerObj == null) innerObj = new InnerSharedContent();if (innerObj.Immutable) innerObj = innerObj.ToMutable(); innerObj.MetaData = value;
            } }
        #endregion

        #region Constructor

        /// <summary>
        /// Starts with empty strings, empty lists and null single references (Owner, WhiteList), so
        /// code reading the lists can iterate them without null checks on a fresh instance.
        /// </summary>
        public SharedContent()
        {
            //Initialize Inner Object
            innerObj = new InnerSharedContent();

            //Initialize Scalar Properties
            this.ID = Guid.Empty;
            // DateTimeUtilities.SQLMinValue is used here, matching the DefaultValue attributes on
            // the date properties.
            this.CreatedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedByUserName = "";
            //Initialize Children
            this.CustomProperties = new List<CustomPropertyValue>();

            this.Name = "";
            this.Type = "";
            this.Description = "";
            this.Uri = "";
            //singleValueArrays
            this.Tags = new List<Tag>();
            this.References = new List<StaticContentReference>();
            this.MetaData = new List<SharedContentMetaData>();
        }

        /// <summary>
        /// Chains through this(false), which runs the default constructor and the no-op Init, then
        /// lets the base Copy fill the fields from the given repository object.
        /// </summary>
        public SharedContent(IRepositoryObject repositoryObject): this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// Populates all items extensively to support JSON serialization
        /// </summary>
        public SharedContent(bool populateExtensively)
            : this()
        {
            // Init(false) is empty in this class, so only the populateExtensively branch adds
            // anything to the instance.
            Init(false);
            // Puts one sample element into each child and reference collection and one object into
            // each single reference, so a serializer walking this instance meets every nested
            // shape at least once.
            if (populateExtensively)
            {
    //Add child arrays
                this.CustomProperties.Add(new CustomPropertyValue(populateExtensively));
    //Add single reference
                    this.Owner = new User();
    //Add array of references
                    this.Tags.Add(new Tag());
    //Add single reference
                    this.WhiteList = new FileExtensionWhiteList();
    //Add array of references
                    this.References.Add(new StaticContentReference());
    //Add child arrays
                this.MetaData.Add(new SharedContentMetaData(populateExtensively));
            }
        }
        #endregion

        #region ICopyable Members

        /// <summary>
        /// Copies from source into this instance, not the other way round. With
        /// includeRefsAndChildren false both depths are 0, so this instance's Owner and WhiteList
        /// become null and its lists become empty. Standard properties on this instance stay
        /// unchanged unless includeStandardProperties is true.
        /// </summary>
        public void CopyFrom(SharedContent source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties,
                includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        /// <summary>
        /// Maps the boolean to depth -1 (everything) or 0 (no references or children) and starts a
        /// new instance cache.
        /// </summary>
        public SharedContent GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        ///<param name="includeStandardProperties"></param>
        ///<param name="refDepth">Depth to include complete References. Use -1 to include all, use 0 for none, use 1 to include complete single level reference in returned object</param>
        ///<param name="childDepth">Depth to include complete children. Use -1 to include all, use 0 for none, use 1 to include complete single level children objects in returned object</param>
        public SharedContent GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        /// <summary>
        /// Recursive core of every scalar copy. A single instanceCache is passed down through the
        /// whole call so that GetOrAdd can hand back copies already made. When target is given, its
        /// fields are overwritten in place. For example, refDepth 1 and childDepth 0: Owner is
        /// copied with refDepth 0, so the copy's own references come out null or empty, and
        /// CustomProperties and MetaData come out empty. A depth of -1 never reaches 0 by
        /// decrementing, so -1 places no limit on depth.
        /// </summary>
        internal SharedContent GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, SharedContent target = null)
        {
            // Uses the given target when there is one, so CopyFrom can fill an existing instance.
            var scalarObj = target ?? new SharedContent();
            // ID, dates and user name are copied only on request; otherwise a new copy keeps the
            // constructor defaults, and a passed target keeps its own values.
            if (includeStandardProperties)
            {
                scalarObj.ID = this.ID;
                scalarObj.CreatedDate = this.CreatedDate;
                scalarObj.ModifiedDate = this.ModifiedDate;
                scalarObj.ModifiedByUserName = this.ModifiedByUserName;
            }

            scalarObj.Name = this.Name;
            scalarObj.Type = this.Type;
            scalarObj.Description = this.Description;
            scalarObj.Uri = this.Uri;
            // When refDepth is 0, single references become null while the list references below
            // become new empty lists; code reading the copy must handle both.
            scalarObj.Owner = refDepth!=0 ? instanceCache.GetOrAdd(this.Owner, (dst)=> this.Owner?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1 , childDepth,  target: dst)) : null;
            // Each reference is copied one level shallower (refDepth - 1) with the same
            // childDepth.
            scalarObj.Tags = refDepth!=0 && Tags != null ? Tags.Select(src => instanceCache.GetOrAdd(src, (dst) => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst))).ToList() : new List<Tag>();
            scalarObj.WhiteList = refDepth != 0 ? instanceCache.GetOrAdd(this.WhiteList, (dst)=> this.WhiteList?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth,  target: dst)) : null;
            scalarObj.References = refDepth!=0 && References != null ? References.Select(src => instanceCache.GetOrAdd(src, (dst) => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst))).ToList() : new List<StaticContentReference>();
            // Children go one level shallower on childDepth but keep the full refDepth, so a child
            // can still copy its references even when its parent's references were cut off.
            scalarObj.CustomProperties = childDepth!=0 && this.CustomProperties != null ? this.CustomProperties.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth , childDepth - 1) ).ToList() : new List<CustomPropertyValue>();

            scalarObj.MetaData = childDepth != 0 && this.MetaData != null ? this.MetaData.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1)).ToList() : new List<SharedContentMetaData>();
            return scalarObj;
        }

        /// <summary>
        /// Get a full shallow copy of the entity, that is, including all properties and references
        /// </summary>
        public SharedContent GetFullCopy()
        {
            // Only the standard properties go through the initializer; the lists already exist
            // from the default constructor, so the AddRange calls below have something to fill.
            var scalarObj = new SharedContent
            {
                ID = ID,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ModifiedByUserName = ModifiedByUserName
            };
            // The lists are new, but their elements are the same objects as in the source, and
            // Owner and WhiteList are shared, so a change to a child through either entity is
            // visible from both. The source lists must not be null, since AddRange throws on a
            // null argument.
            scalarObj.CustomProperties.AddRange(CustomProperties);
            scalarObj.Owner = Owner;
            scalarObj.Name = Name;
            scalarObj.Type = Type;
            scalarObj.Description = Description;
            scalarObj.Uri = Uri;
            scalarObj.Tags.AddRange(Tags);
            scalarObj.WhiteList = WhiteList;
            scalarObj.References.AddRange(References);
            scalarObj.MetaData.AddRange(MetaData);
            // Privileges is also carried over, which GetScalarCopy does not do.
            scalarObj.Privileges = Privileges;

            return scalarObj;
        }
        #endregion

        #region Immutable

        /// <summary>
        /// Builds a new cached instance whose relations are stored only as ID lists, and marks it
        /// immutable last. The cache argument takes priority over the current _cache, and at least
        /// one of them must be present. For example, Tags holding two tags with IDs A and B gives
        /// TagsIds [A, B].
        /// </summary>
        public SharedContent ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // Returning the same instance keeps an already cached object from being wrapped again.
            if (this.innerObj.Immutable) return this;
            // An immutable object without a cache would have no way to find its related objects by
            // ID, so the conversion stops here.
            if (cache == null && this._cache == null) throw InMemoryMissingCacheObjectException(nameof(SharedContent));
            //Create Immutable copy of cacheObj
            var cacheObj = new SharedContent();
            // Swaps out the inner object built by the constructor, so none of its default lists
            // carry over; the cache link is set before the standard-property setters run.
            cacheObj.innerObj = new InnerSharedContent();
            cacheObj.innerObj._cache = cache != null ? cache : this._cache;
            cacheObj.ID = this.ID;
            cacheObj.CreatedDate = this.CreatedDate;
            cacheObj.ModifiedDate = this.ModifiedDate;
            cacheObj.ModifiedByUserName = this.ModifiedByUserName;
            // Each ID list is created new, so the immutable copy never shares a list with this
            // instance.
            cacheObj.innerObj.CustomPropertiesIds = new List<Guid>();
            if (!innerObj.Immutable)
            {
                if (this.CustomProperties != null) cacheObj.innerObj.CustomPropertiesIds.AddRange(this.CustomProperties.Select(x => x.ID)); //Add IDs
            }
            else
            {
                cacheObj.innerObj.CustomPropertiesIds.AddRange(this.innerObj.CustomPropertiesIds); //Add IDs
            }

            if (!innerObj.Immutable)
            {
                // When Owner is null, OwnerId is left at the new inner object's default.
                if (this.Owner != null) cacheObj.innerObj.OwnerId = this.Owner.ID;
            }
            else
            {
                cacheObj.innerObj.OwnerId = this.innerObj.OwnerId;
            }

            // Scalars are written to the inner object directly rather than through the setters.
            cacheObj.innerObj.Name = this.Name;
            cacheObj.innerObj.Type = this.Type;
            cacheObj.innerObj.Description = this.Description;
            cacheObj.innerObj.Uri = this.Uri;
            cacheObj.innerObj.TagsIds = new List<Guid>();
            if (!innerObj.Immutable)
            {
                if (this.Tags != null) cacheObj.innerObj.TagsIds.AddRange(this.Tags.Select(x => x.ID)); //Add IDs
            }
            else
            {
                cacheObj.innerObj.TagsIds.AddRange(this.innerObj.TagsIds); //Add IDs
            }

            if (!innerObj.Immutable)
            {
                if (this.WhiteList != null) cacheObj.innerObj.WhiteListId = this.WhiteList.ID;
            }
            else
            {
                cacheObj.innerObj.WhiteListId = this.innerObj.WhiteListId;
            }

            cacheObj.innerObj.ReferencesIds = new List<Guid>();
            if (!innerObj.Immutable)
            {
                if (this.References != null) cacheObj.innerObj.ReferencesIds.AddRange(this.References.Select(x => x.ID)); //Add IDs
            }
            else
            {
                cacheObj.innerObj.ReferencesIds.AddRange(this.innerObj.ReferencesIds); //Add IDs
            }

            cacheObj.innerObj.MetaDataIds = new List<Guid>();
            if (!innerObj.Immutable)
            {
                if (this.MetaData != null) cacheObj.innerObj.MetaDataIds.AddRange(this.MetaData.Select(x => x.ID)); //Add IDs
            }
            else
            {
                cacheObj.innerObj.MetaDataIds.AddRange(this.innerObj.MetaDataIds); //Add IDs
            }

            // Set only after every field is filled: from now on any setter call swaps in a mutable
            // inner object instead of changing this one.
            cacheObj.innerObj.Immutable = true;
            return cacheObj;
        }

        /// <summary>
        /// A mutable instance is returned as is, without a copy.
        /// </summary>
        public SharedContent ToMutable()
        {
            if (!innerObj.Immutable) return this;
        // The object initializer runs the default constructor first, so the inner object it builds
        // is thrown away and replaced by the mutable inner object.
        return new SharedContent
            {
            innerObj = this.innerObj.ToMutable(),
            };
        }

        /// <summary>
        /// Makes a new wrapper around the same inner object, with nothing copied; a later setter on
        /// either wrapper moves only that wrapper onto its own mutable inner object.
        /// </summary>
        public SharedContent GetCopyFromCache()
        {
            //Get a shallow copy from the cache

        return new SharedContent
            {
            innerObj = this.innerObj,
            };
        }

        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
            {
                var srcTyped = (SharedContent)source;
            }
        }
        
        /// <summary>
        /// Walks the stored ID lists and fixes the reverse side of each relation in the cache.
        /// Children (CustomProperties, MetaData) get this ID set as their single parent ID on Add
        /// and Guid.Empty on Delete. References (Tags, WhiteList, References) get this ID added to
        /// or removed from their SharedContents ID list. Update changes nothing, IDs with no cached
        /// object are skipped, and Owner is not touched.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Only the immutable form has the ID lists that are read below, so a live instance is
            // rejected.
            if (!innerObj.Immutable) throw new Exception("Invalid operation. SyncRelatedCache for SharedContent is only for cached objects.");
            if (_cache == null) throw new Exception("Object not in cache.");
            foreach (var id in innerObj.CustomPropertiesIds)
            {
                var addressObj = _cache.Get<CustomPropertyValue>(id);
                if (addressObj != null)
                {
                    if (syncActionType == SyncActionType.Add) addressObj.SharedContentIdSetId(this.ID);
                    else if (syncActionType == SyncActionType.Delete) addressObj.SharedContentIdSetId(Guid.Empty);
                    //No Action for Update
                }
            }
            foreach (var id in innerObj.TagsIds)
            {
                var addressObj = _cache.Get<Tag>(id);
                if (addressObj != null)
                {
                    if (syncActionType == SyncActionType.Add) addressObj.SharedContentsIdsAddId(this.ID);
                    else if (syncActionType == SyncActionType.Delete) addressObj.SharedContentsIdsDeleteId(this.ID);
                    //No Action for Update
                }
            }
            {
                // WhiteList is a single reference, so this block looks up one ID instead of
                // looping over a list.
                var addressObj = _cache.Get<FileExtensionWhiteList>(innerObj.WhiteListId);
                if (addressObj != null)
                {
                    if (syncActionType == SyncActionType.Add) addressObj.SharedContentsIdsAddId(this.ID);
                    else if (syncActionType == SyncActionType.Delete) addressObj.SharedContentsIdsDeleteId(this.ID);
                    //No Action for Update
                }
            }
            foreach (var id in innerObj.ReferencesIds)
            {
                var addressObj = _cache.Get<StaticContentReference>(id);
                if (addressObj != null)
                {
                    if (syncActionType == SyncActionType.Add) addressObj.SharedContentsIdsAddId(this.ID);
                    else if (syncActionType == SyncActionType.Delete) addressObj.SharedContentsIdsDeleteId(this.ID);
                    //No Action for Update
                }
            }
            foreach (var id in innerObj.MetaDataIds)
            {
                var addressObj = _cache.Get<SharedContentMetaData>(id);
                if (addressObj != null)
                {
                    if (syncActionType == SyncActionType.Add) addressObj.SharedContentIdSetId(this.ID);
                    else if (syncActionType == SyncActionType.Delete) addressObj.SharedContentIdSetId(Guid.Empty);
                    //No Action for Update
                }
            }
        }

        /// <summary>
        /// Works on entityObject rather than this, applying the same Add, Update or Delete logic
        /// first to CustomProperties and then to MetaData. Add stores only children the cache
        /// lacks, and Delete removes only children the cache has.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
            var obj = (SharedContent)entityObject;
            switch (syncActionType)
            {
                case SyncActionType.Add:
                    foreach (var childObj in obj.CustomProperties)
                    {
                        if (cache.Get<CustomPropertyValue>(childObj.ID) == null)
                            cache.Add(childObj);
                    }
                    break;
                // Updates every current child and records its ID. With dbObject given, children
                // that exist in dbObject but are no longer in the entity are deleted from the
                // cache. For example, if dbObject has X and Y and the entity now has X and Z, the
                // cache updates X and Z and deletes Y.
                case SyncActionType.Update:
                    var existingIds = new List<Guid>();
                    foreach (var childObj in obj.CustomProperties)
                    {
                        cache.Update(childObj);
                        existingIds.Add(childObj.ID);
                    }
                    // Without dbObject, removed children are never detected, and any old child
                    // entries stay in the cache.
                    if (dbObject != null) //sync to DB
                    {
                        //delete related objects
                        var dbsetItems = ((SharedContent)dbObject).CustomProperties.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList();
                        foreach (var id in dbsetItems)
                        {
                            cache.Delete<CustomPropertyValue>(id);
                        }
                    }
                    break;
                case SyncActionType.Delete:
                    foreach (var childObj in obj.CustomProperties)
                    {
                        if (cache.Get<CustomPropertyValue>(childObj.ID) != null)
                            cache.Delete<CustomPropertyValue>(childObj.ID);
                    }
                    break;
            }
            // A second switch statement so that its existingIds is a separate variable from the
            // CustomProperties one.
            switch (syncActionType)
            {
                case SyncActionType.Add:
                    foreach (var childObj in obj.MetaData)
                    {
                        if (cache.Get<SharedContentMetaData>(childObj.ID) == null)
                            cache.Add(childObj);
                    }
                    break;
                case SyncActionType.Update:
                    var existingIds = new List<Guid>();
                    foreach (var childObj in obj.MetaData)
                    {
                        cache.Update(childObj);
                        existingIds.Add(childObj.ID);
                    }
                    if (dbObject != null) //sync to DB
                    {
                        //delete related objects
                        var dbsetItems = ((SharedContent)dbObject).MetaData.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList();
                        foreach (var id in dbsetItems)
                        {
                            cache.Delete<SharedContentMetaData>(id);
                        }
                    }
                    break;
                case SyncActionType.Delete:
                    foreach (var childObj in obj.MetaData)
                    {
                        if (cache.Get<SharedContentMetaData>(childObj.ID) != null)
                            cache.Delete<SharedContentMetaData>(childObj.ID);
                    }
                    break;
            }
        }
        #endregion

        #region ISecurityEntity Members

        /// <summary>
        /// Only "Owner" and "WhiteList" are recognized, with exact casing; any other name, or a
        /// null reference, gives Guid.Empty.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            switch (propertyName)
            {

            case "Owner":        
                if (this.Owner!=null)
                    return Owner.ID;    
                break;
            case "WhiteList":        
                if (this.WhiteList!=null)
                    return WhiteList.ID;    
                break;
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Only CustomProperties and Owner are reported; Tags, WhiteList, References and MetaData
        /// are left out of the list.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            var relatedEntities = new List<Tuple<Type, Guid>>();
            
            if (this.CustomProperties != null) relatedEntities.AddRange(this.CustomProperties.Select(x => new Tuple<Type, Guid>(typeof(CustomPropertyValue), x.ID)));
                    if (this.Owner != null) relatedEntities.Add(new Tuple<Type, Guid>(typeof(User), this.Owner.ID));

            return relatedEntities;
        }
        #endregion

        #region ICustomPropertyResourceObject Members
        /// <summary>
        /// Flattens the scalar fields and the two single-reference IDs into strings. Null strings
        /// and null references become empty strings, so every key is always present.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            // Fixed-width digits with six fractional places, so values compare correctly as
            // strings.
            const string DateFormat = "yyyyMMddTHHmmss.ffffff";
            var dict = new Dictionary<string, string>();
            dict.Add("ID", this.ID.ToString());
            dict.Add("CreatedDate", this.CreatedDate.ToString(DateFormat));
            dict.Add("ModifiedDate", this.ModifiedDate.ToString(DateFormat));
            dict.Add("ModifiedByUserName", this.ModifiedByUserName ?? string.Empty);
            dict.Add("Name", this.Name ?? string.Empty);
            dict.Add("Type", this.Type ?? string.Empty);
            dict.Add("Description", this.Description ?? string.Empty);
            dict.Add("Uri", this.Uri ?? string.Empty);
            // The key names use the "Reference.ID" form, matching the names handled by
            // GetSingleReferenceID.
            dict.Add("Owner.ID", this.Owner != null ? this.Owner.ID.ToString() : string.Empty);
            dict.Add("WhiteList.ID", this.WhiteList != null ? this.WhiteList.ID.ToString() : string.Empty);

            return dict;
        }

        /// <summary>
        /// The same lookup as GetRelatedObjectID: exact, case-sensitive names, and Guid.Empty for
        /// unknown names or null references.
        /// </summary>
        public override Guid GetSingleReferenceID(string referenceName)
        {
            if (referenceName.Equals("Owner") && Owner != null) return Owner.ID;

            if (referenceName.Equals("WhiteList") && WhiteList != null) return WhiteList.ID;

            return Guid.Empty;
        }
        #endregion

        #region IRepositoryModel Members

        public override void Init(bool initOptional)
        {
            //Nothing needed to initialize here
        }
        #endregion

        #region Equals / GetHasCode

        /// <summary>
        /// Requires the base comparison to pass first, then compares Name, Type, Description and
        /// Uri with ordinal string equality; references and children never count toward equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            //Ensure different objects are not equal
            var instance = obj as SharedContent;
            if (instance != null && base.Equals(instance))
            {
                // Each check treats two nulls as equal and null against a value as unequal.
                if (this.Name == null ? instance.Name == null : this.Name.Equals(instance.Name))
                    if (this.Type == null ? instance.Type == null : this.Type.Equals(instance.Type))
                        if (this.Description == null ? instance.Description == null : this.Description.Equals(instance.Description))
                            return this.Uri == null ? instance.Uri == null : this.Uri.Equals(instance.Uri);

            }
            return false;
        }

        /// <summary>
        /// Mixes the same four fields as Equals into the base hash, so objects that Equals
        /// considers equal get the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode()
             ^ (this.Name != null ? this.Name.GetHashCode() : 0)*397 
             ^ (this.Type != null ? this.Type.GetHashCode() : 0)*397 
             ^ (this.Description != null ? this.Description.GetHashCode() : 0)*397 
             ^ (this.Uri != null ? this.Uri.GetHashCode() : 0)*397 
             ;
        }
        #endregion

        #region IValidatable Members
        /// <summary>
        /// Only guards against a null validator; the validator decides the result and the broken
        /// rules.
        /// </summary>
        public bool Validate(IValidator<SharedContent> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            if (validator == null) throw new ArgumentNullException("validator");
            return validator.IsValid(this, operation, out brokenRules);
        }
        #endregion

        #region Identifiable Members

        /// <summary>
        /// Assigns identity to this entity and then to every child, but not to referenced objects,
        /// which have their own identity. Both child lists must be non-null, since foreach throws
        /// on null.
        /// </summary>
        public override void Identify()
        {
            base.Identify();
            foreach (var child in CustomProperties)
            {
                child.Identify();
            }
            foreach (var child in MetaData)
            {
                child.Identify();
            }
        }
        #endregion

        #region IModifiableDate Members

        /// <summary>
        /// Passes the same date and flag down to the children only, so the parent and its
        /// CustomProperties and MetaData stay in step while referenced entities keep their own
        /// dates.
        /// </summary>
        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag  modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
            foreach (var child in CustomProperties)
            {
                child.ModifyDate(modifyDate, modifyDateFlag);
            }
            foreach (var child in MetaData)
            {
                child.ModifyDate(modifyDate, modifyDateFlag);
            }
        }
        #endregion

        #region IModifiableUser Members

        /// <summary>
        /// Like ModifyDate, this reaches only the children and not the references.
        /// </summary>
        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
            foreach (var child in CustomProperties)
            {
                child.ModifyUserName(modifiedByUserName);
            }
            foreach (var child in MetaData)
            {
                child.ModifyUserName(modifiedByUserName);
            }
        }
        #endregion

        #region IRebuildableEntity Members

        /// <summary>
        /// Used through the interface to put a single reference back by property name. A wrong
        /// object type causes an InvalidCastException, and unknown names are ignored.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            // Lower-casing with the invariant culture lets "Owner", "OWNER" and "owner" all match
            // the same branch under any current culture.
            propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);
            
            if (propertyName == "owner")
            {
                    this.Owner = (User)singleChildOrRef;
                }
            else if (propertyName == "whitelist")
            {
                    this.WhiteList = (FileExtensionWhiteList)singleChildOrRef;
                }
        }    
        #endregion
    }
}
