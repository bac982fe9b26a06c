/*
 * Defines a content library entity as a thin wrapper whose state lives in an inner object, which
 * is either mutable and holds related objects, or immutable and holds only related IDs plus a
 * cache reference. Every property setter first makes sure the inner object exists, and replaces an
 * immutable one with a mutable copy before writing, so wrappers that share an immutable inner
 * object are detached on their first write. ToImmutable builds the ID-only cached form, ToMutable
 * and GetCopyFromCache wrap it, and SyncRelatedCache and CacheChildRelation keep back-references
 * and child entries in the cache in step. Copy, equality, key and property-dump helpers support
 * persistence and comparison.
 */
namespace Repository.Domain.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Runtime.Serialization;
    using global::Repository.Domain.Attributes;
    using global::Repository.Domain.Model.Interfaces;
    using global::Repository.Domain.Validation;
    using Garvovex.RulesEngine;
    using Garvovex.RulesEngine.Interfaces;
    using Garvovex.Sense.ExtendedFramework;
    using Garvovex.Sense.ExtendedFramework.Attributes;
    using Garvovex.Sense.ExtendedFramework.Extensions;

    [DataContract(Name = nameof(ContentLibrary))]
    [global::Repository.Domain.Attributes.Resource(Name = nameof(ContentLibrary), FullName = nameof(ContentLibrary), Operations = global::Repository.Domain.Attributes.Operations.All)]
    [AllowedSecurityActions((long)(SecurityActions.Read | SecurityActions.Delete | SecurityActions.Update))]
    public class ContentLibrary : AbstractRepositoryRootObject, ICopyable<ContentLibrary>, IValidatable<ContentLibrary>, ICustomPropertiesObject, ICustomPropertyResourceObject, IOwnedObject, IOwnedResourceObject, IKeyedObject<ContentLibrary>, IRebuildableEntity
    {
        /// <summary>
        /// Holds all property state; the wrapper has no other instance fields, so replacing this
        /// reference swaps the whole state at once.
        /// </summary>
        private InnerContentLibrary innerObj;
        /// <summary>
        /// Forwards to the inner object, so the cache reference travels with innerObj and is seen
        /// by every wrapper that points at the same inner object.
        /// </summary>
        private ICachedEntity _cache { get => innerObj._cache; set => innerObj._cache = value; }

        /// <summary>
        /// Throws when the current inner object is immutable. The property setters do not call
        /// this; they copy-on-write instead, so this is for callers that want an explicit failure.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
            {
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
            }
        }


        [Key]
        [InCondensed]
        [StandardProperty]
        [DataMember(Name = "id")]
        public override Guid ID
        {
            // Getters read innerObj without the null check the setters make; every constructor
            // assigns it before any getter can run.
            get => innerObj.ID;

            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerContentLibrary();
                }
                // Copy-on-write: an immutable inner object may be shared with other wrappers (see
                // GetCopyFromCache), so the setter swaps in a mutable copy and writes only to
                // that, leaving the sharers unchanged. The other setters repeat this pattern.
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ID = value;
            }
        }

        [Required]
        [StandardProperty]
        [DataMember(Name = "createdDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime CreatedDate
        {
            get => innerObj.CreatedDate;

            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerContentLibrary();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.CreatedDate = value;
            }
        }

        [Required]
        [StandardProperty]
        [DataMember(Name = "modifiedDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime ModifiedDate
        {
            get => innerObj.ModifiedDate;

            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerContentLibrary();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ModifiedDate = value;
            }
        }

        [Required]
        [StandardProperty]
        [MaxLength()]
        [DataMember(Name = "modifiedByUserName")]
        [DefaultValue("")]
        public override string ModifiedByUserName
        {
            get => innerObj.ModifiedByUserName;

            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerContentLibrary();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ModifiedByUserName = value;
            }
        }
        /// <summary>
        /// Delegates straight to the current inner object without the null or copy-on-write steps
        /// the setters use, so when the inner object is shared with other wrappers, the call acts
        /// on that shared object.
        /// </summary>
        public void CustomPropertiesIdsAddId(Guid id)
        {
            innerObj.CustomPropertiesIdsAddId(id);
        }

        public void CustomPropertiesIdsDeleteId(Guid id)
        {
            innerObj.CustomPropertiesIdsDeleteId(id);
        }

        [global::Repository.Domain.Attributes.Child]
        [DataMember(Name = "customProperties")]
        public virtual List<CustomPropertyValue> CustomProperties
        {
            // CustomProperties is the child collection: GetScalarCopy copies it under childDepth,
            // and Identify, ModifyDate, ModifyUserName and CacheChildRelation cascade into it.
            get => innerObj.CustomProperties;
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerContentLibrary();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.CustomProperties = value;
            }
        }
        /// <summary>
        /// Same direct delegation to the current inner object as CustomPropertiesIdsAddId, with no
        /// copy-on-write.
        /// </summary>
        public void OwnerIdSetId(Guid id)
        {
            innerObj.OwnerIdSetId(id);
        }

        [global::Repository.Domain.Attributes.Reference]
        [SecurityAccessible]
        [DataMember(Name = "owner")]
        public virtual User Owner
        {
            // Owner, Tags, WhiteList and References are references, not children: GetScalarCopy
            // copies them under refDepth, and ToImmutable keeps only their IDs.
            get => innerObj.Owner;

            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerContentLibrary();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Owner = value;
            }
        }

        [Required]
        [Index]
        [InCondensed]
        [SecurityAccessible]
        [MaxLength(100)]
        [DataMember(Name = "name")]
        [DefaultValue("")]
        public virtual string Name
        {
            get => innerObj.Name;

            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerContentLibrary();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Name = value;
            }
        }

        [IsOptional]
        [InCondensed]
        [SecurityAccessible]
        [MaxLength()]
        [DataMember(Name = "type")]
        [DefaultValue("Media")]
        public virtual string Type
        {
            // Defaults to "Media" both in the DefaultValue attribute and in the parameterless
            // constructor.
            get => innerObj.Type;

            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerContentLibrary();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Type = value;
            }
        }
        /// <summary>
        /// Same direct delegation as the other ...IdsAddId methods; it acts on a shared inner
        /// object too.
        /// </summary>
        public void TagsIdsAddId(Guid id)
        {
            innerObj.TagsIdsAddId(id);
        }

        public void TagsIdsDeleteId(Guid id)
        {
            innerObj.TagsIdsDeleteId(id);
        }

        [global::Repository.Domain.Attributes.Reference]
        [IsOptional]
        [DataMember(Name = "tags")]
        public virtual List<Tag> Tags
        {
            get => innerObj.Tags;
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerContentLibrary();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Tags = value;
            }
        }
        /// <summary>
        /// Same direct delegation; it acts on the current inner object without copy-on-write.
        /// </summary>
        public void WhiteListIdSetId(Guid id)
        {
            innerObj.WhiteListIdSetId(id);
        }

        [global::Repository.Domain.Attributes.Reference]
        [DataMember(Name = "whiteList")]
        public virtual FileExtensionWhiteList WhiteList
        {
            get => innerObj.WhiteList;

            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerContentLibrary();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.WhiteList = value;
            }
        }
        /// <summary>
        /// Same direct delegation as the other ID list methods.
        /// </summary>
        public void ReferencesIdsAddId(Guid id)
        {
            innerObj.ReferencesIdsAddId(id);
        }

        public void ReferencesIdsDeleteId(Guid id)
        {
            innerObj.ReferencesIdsDeleteId(id);
        }

        [global::Repository.Domain.Attributes.Reference]
        [IsOptional]
        [DataMember(Name = "references")]
        public virtual List<StaticContentReference> References
        {
            get => innerObj.References;
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerContentLibrary();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.References = value;
            }
        }


        /// <summary>
        /// Assigns every default through the setters; innerObj is created first, so the setters
        /// skip their null branch. Owner and WhiteList stay null, while the collections start empty
        /// rather than null, which the foreach loops in Identify, ModifyDate and ModifyUserName
        /// rely on.
        /// </summary>
        public ContentLibrary()
        {
            innerObj = new InnerContentLibrary();
            ID = default(Guid);
            // SQLMinValue corresponds to the DefaultValue attribute on the date properties.
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            CustomProperties = new List<CustomPropertyValue>();
            Name = "";
            Type = "Media";
            Tags = new List<Tag>();
            References = new List<StaticContentReference>();
        }

        /// <summary>
        /// Chains to this(false), so the object starts with plain defaults and no placeholder
        /// related objects before Copy fills it from the source.
        /// </summary>
        public ContentLibrary(IRepositoryObject repositoryObject)
            : this(false)
        {
            Copy(repositoryObject, this);
        }

        public ContentLibrary(bool populateExtensively)
            : this()
        {
            // Init is empty in this class, so with no override this call does nothing.
            Init(false);
            // When true, attaches one placeholder of each related type, giving a fully shaped
            // object graph; the same flag is also passed to the CustomPropertyValue constructor.
            if (populateExtensively)
            {
                CustomProperties.Add(new CustomPropertyValue(populateExtensively));
                Owner = new User();
                Tags.Add(new Tag());
                WhiteList = new FileExtensionWhiteList();
                References.Add(new StaticContentReference());
            }
        }

        /// <summary>
        /// Copy a scalar model from another source
        /// </summary>
        /// <param name="source">Source to copy from</param>
        /// <param name="includeStandardProperties">
        /// Set to <code>true</code> to include standard properties: ID, CreatedDate, ModifiedDate, ModifiedByUserName
        /// </param>
        /// <param name="includeRefsAndChildren"></param>
        public void CopyFrom(
            ContentLibrary source,
            bool includeStandardProperties = false,
            bool includeRefsAndChildren = false)
        {
            // Fills this instance, passed as the target, from source. Each boolean becomes a depth
            // of -1 (unlimited) or 0 (none), and a fresh ModelInstanceCache is used for this one
            // copy operation.
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        /// <summary>
        /// Get a scalar copy from a model object.
        /// </summary>
        /// <param name="includeStandardProperties">
        /// Set to <code>true</code> to include standard properties:  ID, CreatedDate, ModifiedDate, ModifiedByUserName
        /// </param>
        /// <param name="includeRefsAndChildren"></param>
        /// <returns>New object with all scalar properties copied</returns>
        public ContentLibrary GetScalarCopy(
            bool includeStandardProperties = false,
            bool includeRefsAndChildren = false)
        {
            // true maps to depth -1 for both references and children, false to 0 for both.
            return GetScalarCopy(
                includeStandardProperties,
                includeRefsAndChildren ? -1 : 0,
                includeRefsAndChildren ? -1 : 0);
        }

        /// <summary>
        /// Get a scalar copy from a model object.
        /// </summary>
        /// <param name="includeStandardProperties">
        /// Set to <code>true</code> to include standard properties:  ID, CreatedDate, ModifiedDate, ModifiedByUserName
        /// </param>
        /// <param name="refDepth">Reference depth</param>
        /// <param name="childDepth">Child depth</param>
        /// <returns>New object with all scalar properties copied</returns>
        public ContentLibrary GetScalarCopy(
            bool includeStandardProperties,
            int refDepth,
            int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        /// <summary>
        /// Depth counters: 0 stops that kind of navigation and a positive value allows that many
        /// levels; -1 decrements to -2 and so on, never hitting 0, so it is unlimited. Example:
        /// refDepth 1 copies Owner with refDepth 0, so Owner's own references come back null or
        /// empty. References decrement refDepth and pass childDepth unchanged; children decrement
        /// childDepth and pass refDepth unchanged.
        /// </summary>
        internal ContentLibrary GetScalarCopy(
            ModelInstanceCache instanceCache,
            bool includeStandardProperties,
            int refDepth,
            int childDepth,
            ContentLibrary target = null)
        {
            // With a target, the copy overwrites that object in place; CopyFrom passes this, and
            // the GetOrAdd callbacks pass their dst.
            var newObj = target ?? new ContentLibrary();

            // Without the flag, a new object keeps its constructor defaults for ID, dates and user
            // name.
            if (includeStandardProperties)
            {
                newObj.ID = ID;
                newObj.CreatedDate = CreatedDate;
                newObj.ModifiedDate = ModifiedDate;
                newObj.ModifiedByUserName = ModifiedByUserName;
            }
            newObj.Name = Name;
            newObj.Type = Type;
            // A single reference goes through instanceCache.GetOrAdd with a callback that copies
            // Owner into the supplied dst at one lower refDepth; at refDepth 0 the reference is
            // set to null.
            newObj.Owner =
                refDepth != 0 ?
                instanceCache.GetOrAdd(Owner, dst => Owner?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) :
                default;
            // A null source list and refDepth 0 both end up as a new empty list, so the copy never
            // has a null Tags list.
            newObj.Tags =
                (refDepth == 0 ? (List<Tag>)null : Tags?.Select(src => instanceCache.GetOrAdd(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst))).ToList()) ?? new List<Tag>();
            // Handled like Owner: copied into the cache-supplied dst at one lower refDepth, or
            // null at depth 0.
            newObj.WhiteList =
                refDepth != 0 ?
                instanceCache.GetOrAdd(WhiteList, dst => WhiteList?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) :
                default;
            newObj.References =
                (refDepth == 0 ? (List<StaticContentReference>)null : References?.Select(src => instanceCache.GetOrAdd(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst))).ToList()) ?? new List<StaticContentReference>();
            // Custom properties are children: each item is copied directly rather than through
            // GetOrAdd, at one lower childDepth and the same refDepth.
            newObj.CustomProperties =
                (childDepth == 0 ? (List<CustomPropertyValue>)null : CustomProperties?.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1)).ToList()) ?? new List<CustomPropertyValue>();

            return newObj;
        }

        /// <summary>
        /// Shallow copy: the lists are new but hold the same element instances, Owner and WhiteList
        /// are shared, and Privileges is copied, which GetScalarCopy does not set.
        /// </summary>
        public ContentLibrary GetFullCopy()
        {
            var newObj = new ContentLibrary
            {
                ID = ID,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ModifiedByUserName = ModifiedByUserName
            };

            newObj.CustomProperties.AddRange(CustomProperties);
            newObj.Owner = Owner;
            newObj.Name = Name;
            newObj.Type = Type;
            newObj.Tags.AddRange(Tags);
            newObj.WhiteList = WhiteList;
            newObj.References.AddRange(References);
            newObj.Privileges = Privileges;

            return newObj;
        }

        /// <summary>
        /// Return immutable version of this object if it is mutable, otherwise return current object.
        /// </summary>
        /// <param name="cache">The cache mechanism needed to convert a mutable object to immutable</param>
        /// <param name="includeNavigational"><code>true</code> to include navigational properties in the immutable copy, default: <code>true</code>.</param>
        /// <returns></returns>
        public ContentLibrary ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // An already immutable object is returned as is, so the result may be this same
            // instance.
            if (innerObj.Immutable)
            {
                return this;
            }

            // A cache must come from the argument or be held already; when both exist, the
            // argument wins below.
            if (cache == null && _cache == null)
                throw InMemoryMissingCacheObjectException(nameof(ContentLibrary));

            // The immutable form stores related objects only as single IDs or ID lists taken from
            // each related object's ID; SyncRelatedCache later resolves these through the cache.
            ContentLibrary newObj = new ContentLibrary();
            newObj.innerObj = new InnerContentLibrary();
            newObj.innerObj._cache = cache != null ? cache : _cache;
            // These go through the wrapper setters while the new inner object is still mutable;
            // the fields after them are written to newObj.innerObj directly.
            newObj.ID = ID;
            newObj.CreatedDate = CreatedDate;
            newObj.ModifiedDate = ModifiedDate;
            newObj.ModifiedByUserName = ModifiedByUserName;
            newObj.innerObj.CustomPropertiesIds = new List<Guid>();
            if (!innerObj.Immutable)
            {
                if (CustomProperties != null)
                {
                    newObj.innerObj.CustomPropertiesIds.AddRange(CustomProperties.Select(x => x.ID));
                }
            }
            else
            {
                newObj.innerObj.CustomPropertiesIds.AddRange(innerObj.CustomPropertiesIds);
            }
            if (!innerObj.Immutable)
            {
                // A null Owner leaves OwnerId at the new inner object's own initial value.
                if (Owner != null)
                {
                    newObj.innerObj.OwnerId = Owner.ID;
                }
            }
            else
            {
                newObj.innerObj.OwnerId = innerObj.OwnerId;
            }
            newObj.innerObj.Name = Name;
            newObj.innerObj.Type = Type;
            newObj.innerObj.TagsIds = new List<Guid>();
            if (!innerObj.Immutable)
            {
                if (Tags != null)
                {
                    newObj.innerObj.TagsIds.AddRange(Tags.Select(x => x.ID));
                }
            }
            else
            {
                newObj.innerObj.TagsIds.AddRange(innerObj.TagsIds);
            }
            if (!innerObj.Immutable)
            {
                // A null WhiteList likewise leaves WhiteListId at its initial value.
                if (WhiteList != null)
                {
                    newObj.innerObj.WhiteListId = WhiteList.ID;
                }
            }
            else
            {
                newObj.innerObj.WhiteListId = innerObj.WhiteListId;
            }
            newObj.innerObj.ReferencesIds = new List<Guid>();
            if (!innerObj.Immutable)
            {
                if (References != null)
                {
                    newObj.innerObj.ReferencesIds.AddRange(References.Select(x => x.ID));
                }
            }
            else
            {
                newObj.innerObj.ReferencesIds.AddRange(innerObj.ReferencesIds);
            }
            // Set last, after all fields are written: if it were set earlier, the wrapper setters
            // above would replace the inner object with a mutable copy.
            newObj.innerObj.Immutable = true;

            return newObj;
        }

        public ContentLibrary ToMutable()
        {
            // A mutable object returns itself, not a copy, so edits to the result change the
            // original.
            if (!innerObj.Immutable)
            {
                return this;
            }
            // Wraps a mutable copy of the inner object, leaving the original wrapper and its
            // shared immutable inner object unchanged.
            return new ContentLibrary
            {
                innerObj = innerObj.ToMutable()
            };
        }

        public ContentLibrary GetCopyFromCache()
        {
            // Shares the same inner object with no copying. The first property setter on either
            // wrapper detaches that wrapper through copy-on-write, but the ...IdsAddId and
            // ...IdsDeleteId methods act on the shared object.
            return new ContentLibrary
            {
                innerObj = innerObj
            };
        }


        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
            {
                var sourceObj = (ContentLibrary)source;
            }
        }

        /// <summary>
        /// Updates back-references on related cached objects so they point to this library after
        /// Add, or stop pointing to it after Delete. Any other action type changes nothing, IDs
        /// with no cached object are skipped, and Owner is not touched.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Only the immutable form holds the ID lists iterated below, so a mutable object is
            // rejected.
            if (!innerObj.Immutable)
            {
                throw new Exception("Invalid operation. SyncRelatedCache for ContentLibrary is only for cached objects.");
            }
            if (_cache == null)
            {
                throw new Exception("Object not in cache.");
            }

            foreach (var item in innerObj.CustomPropertiesIds)
            {
                var obj = _cache.Get<CustomPropertyValue>(item);
                if (obj != null)
                {
                    if (syncActionType == SyncActionType.Add)
                    {
                        // A custom property refers to a single library, so Add sets this ID on it
                        // and Delete sets Guid.Empty, rather than editing a list.
                        obj.ContentLibraryIdSetId(ID);
                    }
                    else if (syncActionType == SyncActionType.Delete)
                    {
                        obj.ContentLibraryIdSetId(Guid.Empty);
                    }
                }
            }

            foreach (var item in innerObj.TagsIds)
            {
                var obj = _cache.Get<Tag>(item);
                if (obj != null)
                {
                    if (syncActionType == SyncActionType.Add)
                    {
                        // Tags, the whitelist and references hold lists of library IDs, so exactly
                        // this ID is added or removed.
                        obj.ContentLibrarysIdsAddId(ID);
                    }
                    else if (syncActionType == SyncActionType.Delete)
                    {
                        obj.ContentLibrarysIdsDeleteId(ID);
                    }
                }
            }
            {
                // The same lookup as the lists, but for the single WhiteListId.
                var obj = _cache.Get<FileExtensionWhiteList>(innerObj.WhiteListId);
                if (obj != null)
                {
                    if (syncActionType == SyncActionType.Add)
                    {
                        obj.ContentLibrarysIdsAddId(ID);
                    }
                    else if (syncActionType == SyncActionType.Delete)
                    {
                        obj.ContentLibrarysIdsDeleteId(ID);
                    }
                }
            }
            foreach (var item in innerObj.ReferencesIds)
            {
                var obj = _cache.Get<StaticContentReference>(item);
                if (obj != null)
                {
                    if (syncActionType == SyncActionType.Add)
                    {
                        obj.ContentLibrarysIdsAddId(ID);
                    }
                    else if (syncActionType == SyncActionType.Delete)
                    {
                        obj.ContentLibrarysIdsDeleteId(ID);
                    }
                }
            }
        }

        public void CacheChildRelation(
            object entityObject,
            ICachedEntity cache,
            SyncActionType syncActionType,
            object dbObject)
        {
            // entityObject must be a ContentLibrary; any other type throws InvalidCastException
            // here. Only the child custom properties get cache entries here; references are not
            // cached by this method.
            var container = (ContentLibrary)entityObject;
            switch (syncActionType)
            {
                case SyncActionType.Add:
                    foreach (var item in container.CustomProperties)
                    {
                        // Adds only the children not already cached, so an existing entry is never
                        // added twice.
                        if (cache.Get<CustomPropertyValue>(item.ID) == null)
                        {
                            cache.Add(item);
                        }
                    }
                    break;
                case SyncActionType.Update:
                    // Each current child is updated and its ID recorded, then the children listed
                    // on dbObject but absent now are deleted. Example: old children A, B, C and
                    // new children A, C delete B.
                    IList<Guid> existingIds = new List<Guid>();
                    foreach (var item in container.CustomProperties)
                    {
                        cache.Update(item);
                        existingIds.Add(item.ID);
                    }
                    // Clean up
                    if (dbObject != null)
                    {
                        // Without dbObject no removals happen, so children dropped from the list
                        // stay in the cache.
                        var oldDbObj = (ContentLibrary)dbObject;
                        var toDelete = oldDbObj.CustomProperties.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList();
                        foreach (var id in toDelete)
                        {
                            cache.Delete<CustomPropertyValue>(id);
                        }
                    }
                    break;
                case SyncActionType.Delete:
                    foreach (var item in container.CustomProperties)
                    {
                        // Deletes only the children that are present in the cache.
                        if (cache.Get<CustomPropertyValue>(item.ID) != null)
                        {
                            cache.Delete<CustomPropertyValue>(item.ID);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        public override Guid GetRelatedObjectID(string propertyName)
        {
            // Only Owner and WhiteList are recognized; an unknown name or a null reference yields
            // Guid.Empty.
            switch (propertyName)
            {
                case nameof(Owner):
                    return Owner?.ID ?? Guid.Empty;
                case nameof(WhiteList):
                    return WhiteList?.ID ?? Guid.Empty;
                default:
                    break;
            }
            return Guid.Empty;
        }

        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // Reports only the custom properties and Owner; Tags, WhiteList and References are not
            // included.
            List<Tuple<Type, Guid>> res = new List<Tuple<Type, Guid>>();
            if (CustomProperties != null)
            {
                res.AddRange(
                from x in CustomProperties
                select Tuple.Create(typeof(CustomPropertyValue), x.ID));
            }
            if (Owner != null)
            {
                res.Add(Tuple.Create(typeof(User), Owner.ID));
            }
            return res;
        }

        public override IDictionary<string, string> GetPropertyValues()
        {
            // Collections are omitted. Dates use a fixed-width format down to microseconds that
            // sorts as text, and null strings or missing references become empty strings, so each
            // key is present every time.
            var res = new Dictionary<string, string>();

            res.Add("ID", ID.ToString());
            res.Add(nameof(CreatedDate), CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            res.Add(nameof(ModifiedDate), ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            res.Add(nameof(ModifiedByUserName), ModifiedByUserName ?? string.Empty);
            res.Add(nameof(Name), Name ?? string.Empty);
            res.Add(nameof(Type), Type ?? string.Empty);
            res.Add("Owner.ID", Owner != null ? Owner.ID.ToString() : String.Empty);
            res.Add("WhiteList.ID", WhiteList != null ? WhiteList.ID.ToString() : String.Empty);
            return res;
        }


        public override Guid GetSingleReferenceID(string referenceName)
        {
            // string.Equals here is ordinal and case-sensitive, unlike SetSingleChildOrRef, which
            // lowercases; a null referenceName throws NullReferenceException.
            if (referenceName.Equals(nameof(Owner)) && Owner != null)
            {
                return Owner.ID;
            }
            if (referenceName.Equals(nameof(WhiteList)) && WhiteList != null)
            {
                return WhiteList.ID;
            }
            return Guid.Empty;
        }

        public override void Init(bool initOptional)
        {
        }

        public override bool Equals(object obj)
        {
            // Base equality plus case-sensitive Name and Type; related objects and custom
            // properties take no part.
            var other = obj as ContentLibrary;
            return other != null &&
                base.Equals(other) &&
                (Name == null ? other.Name == null : Name.Equals(other.Name)) &&
                (Type != null ? Type.Equals(other.Type) : other.Type == null);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = base.GetHashCode();
                // Multiplication binds before XOR, so each step is hashCode ^ (fieldHash * 397);
                // unchecked lets the product wrap on overflow instead of throwing.
                hashCode = hashCode ^ (Name != null ? Name.GetHashCode() : 0) * 397;
                hashCode = hashCode ^ (Type != null ? Type.GetHashCode() : 0) * 397;
                return hashCode;
            }
        }

        public bool Validate(IValidator<ContentLibrary> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // A null validator fails fast; otherwise the result and broken rules come from the
            // validator unchanged.
            if (validator == null)
                throw new ArgumentNullException(nameof(validator));

            return validator.IsValid(this, operation, out brokenRules);
        }

        public override void Identify()
        {
            // Cascades to the child custom properties only; references are left alone. The loop
            // throws if CustomProperties has been set to null.
            base.Identify();
            foreach (var x in CustomProperties)
            {
                x.Identify();
            }
        }


        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            // Applies the same date to every custom property, so parent and children share one
            // timestamp.
            base.ModifyDate(modifyDate, modifyDateFlag);
            foreach (var x in CustomProperties)
            {
                x.ModifyDate(modifyDate, modifyDateFlag);
            }
        }

        public override void ModifyUserName(string modifiedByUserName)
        {
            // Propagates the user name to each child custom property, matching ModifyDate.
            base.ModifyUserName(modifiedByUserName);
            foreach (var x in CustomProperties)
            {
                x.ModifyUserName(modifiedByUserName);
            }
        }

        public Expression<Func<ContentLibrary, bool>> GetKeyExpression()
        {
            // Matches on Name case-insensitively by lowercasing both sides; this instance's Name
            // is captured into the expression when it is built.
            return x => x.Name.ToLower().Equals(Name.ToLower());
        }

        public string GetKeyAsUniqueString()
        {
            // Unlike GetKeyExpression, this keeps Name's case, so names differing only in case
            // give different strings; a fixed separator suffix is appended, and a null Name throws
            // NullReferenceException.
            return Name.ToString() +
                "\n\t\n";
        }

        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            // Lowercasing with the invariant culture makes the match case-insensitive; unknown
            // names are ignored, a value of the wrong type throws InvalidCastException at the
            // cast, and assignment goes through the setters, so copy-on-write applies.
            switch (propertyName.ToLower(CultureInfo.InvariantCulture))
            {

                case "owner":
                    Owner = (User)singleChildOrRef;
                    break;

                case "whitelist":
                    WhiteList = (FileExtensionWhiteList)singleChildOrRef;
                    break;

                default:
                    break;
            }

        }
    }
}
