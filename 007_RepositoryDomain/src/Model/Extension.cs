/*
 * Models an Extension record as a thin wrapper whose properties all read and write one
 * InnerExtension object, so one wrapper type serves both as an ordinary editable object and as a
 * front for frozen, cached state. Property setters never write into an immutable inner object:
 * they first swap in whatever its ToMutable returns. CheckIsMutable throws instead. ToImmutable
 * reduces related objects to ID lists and attaches a cache. SyncRelatedCache then uses those IDs
 * to update back-references in cached Tags, whitelists, static references and custom property
 * values, while CacheChildRelation keeps the owned CustomProperties cached on add, update and
 * delete. GetScalarCopy walks references and children to bounded depths, sharing one
 * ModelInstanceCache across the walk.
 */
namespace Repository.Domain.Model;

using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Text;
using System.Globalization;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;

using Garvovex.RulesEngine;
using global::Repository.Domain.Attributes;
using global::Repository.Domain.Model.Interfaces;
using global::Repository.Domain.Validation;

/// <summary>
/// Metadata to define Extensions
/// </summary>
[DataContract]
[Resource(Name = "Extension", FullName = "Extension", Operations = Operations.All)]
[AllowedSecurityActions((long)(SecurityActions.Update | SecurityActions.Delete))]
public class Extension : AbstractRepositoryRootObject, ICopyable<Extension>, IValidatable<Extension>, ICustomPropertiesObject, Garvovex.RulesEngine.Interfaces.ICustomPropertyResourceObject, IOwnedObject, Garvovex.RulesEngine.Interfaces.IOwnedResourceObject, IKeyedObject<Extension>, IRebuildableEntity
{
    /// <summary>
    /// Holds every property value, the immutability flag and the cache link; the wrapper stores no
    /// data itself. Two wrappers sharing one inner object (see GetCopyFromCache) therefore see the
    /// same state until one of them swaps it out. Getters assume it is non-null, which every
    /// constructor ensures.
    /// </summary>
    InnerExtension innerObj;
    /// <summary>
    /// Forwards to the inner object so the cache reference travels with the state rather than the
    /// wrapper; ToImmutable and SyncRelatedCache read it through here.
    /// </summary>
    ICachedEntity _cache { get { return innerObj._cache; } set { innerObj._cache = value; } }

    /// <summary>
    /// Guard for code that must refuse to edit a frozen instance; it throws rather than swapping in
    /// a mutable inner object as the property setters do.
    /// </summary>
    public void CheckIsMutable()
    {
        if (innerObj.Immutable)
        {
            throw new System.InvalidOperationException("Immutable object is not abled to be updated.");
        }
    }

    /// <summary>
    /// The Id of the object
    /// </summary>
    [Key]
    [InCondensed]
    [StandardProperty]
    [DataMember(Name = "id")]
    public override System.Guid ID
    {
        get { return innerObj.ID; }
        // Every setter in this class follows this pattern: create the inner object if it is
        // missing, and if it is immutable, replace it with what its ToMutable returns, so the
        // write goes to that returned object instead of the immutable one.
        set
        {
            if (innerObj == null)
            {
                innerObj = new InnerExtension();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.ID = value;
        }
    }

    /// <summary>
    /// The time the object is created. Please do not set this directly
    /// </summary>
    [Required()]
    [StandardProperty]
    [DataMember(Name = "createdDate")]
    [DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
    public override System.DateTime CreatedDate
    {
        get { return innerObj.CreatedDate; }
        set
        {
            if (innerObj == null)
            {
                innerObj = new InnerExtension();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.CreatedDate = value;
        }
    }

    /// <summary>
    /// The time the object is last modified. Please do not set this directly
    /// </summary>
    [Required()]
    [StandardProperty]
    [DataMember(Name = "modifiedDate")]
    [DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
    public override System.DateTime ModifiedDate
    {
        get { return innerObj.ModifiedDate; }
        set
        {
            if (innerObj == null)
            {
                innerObj = new InnerExtension();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.ModifiedDate = value;
        }
    }

    /// <summary>
    /// The userName of the user who last modified the object. Please do not set this directly
    /// </summary>
    [Required()]
    [StandardProperty]
    [MaxLength()]
    [DataMember(Name = "modifiedByUserName")]
    [DefaultValue("")]
    public override System.String ModifiedByUserName
    {
        get { return innerObj.ModifiedByUserName; }
        set
        {
            if (innerObj == null)
            {
                innerObj = new InnerExtension();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.ModifiedByUserName = value;
        }
    }

    /// <summary>
    /// Unlike the property setters, these ID helpers do no Immutable check or swap. They change the
    /// current inner object in place, including one shared with other wrappers through
    /// GetCopyFromCache.
    /// </summary>
    public void CustomPropertiesIdsAddId(System.Guid id)
    {
        this.innerObj.CustomPropertiesIdsAddId(id);
    }
    
    public void CustomPropertiesIdsDeleteId(System.Guid id)
    {
        this.innerObj.CustomPropertiesIdsDeleteId(id);
    }
    
    /// <summary>
    /// Owned children. Identify, ModifyDate, ModifyUserName and CacheChildRelation cascade into
    /// this list, and GetScalarCopy limits it by childDepth rather than refDepth. Those cascades
    /// iterate it without a null check, so it must not be set to null.
    /// </summary>
    [Child]
    [DataMember(Name = "customProperties")]
    public virtual System.Collections.Generic.List<CustomPropertyValue> CustomProperties
    {
        get { return innerObj.CustomProperties; }
        set
        {
            if (innerObj == null)
            {
                innerObj = new InnerExtension();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.CustomProperties = value;
        }
    }

    public void OwnerIdSetId(System.Guid id)
    {
        this.innerObj.OwnerIdSetId(id);
    }
    
    /// <summary>
    /// Single reference. ToImmutable keeps only its ID, and GetRelatedObjectID,
    /// GetSingleReferenceID and SetSingleChildOrRef handle it under the name Owner;
    /// SyncRelatedCache does not touch it.
    /// </summary>
    [Reference]
    [SecurityAccessible]
    [DataMember(Name = "owner")]
    public virtual User Owner
    {
        get { return innerObj.Owner; }
        set
        {
            if (innerObj == null)
            {
                innerObj = new InnerExtension();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.Owner = value;
        }
    }

    /// <summary>
    /// Name acts as the key: GetKeyExpression matches it case-insensitively, while Equals and
    /// GetHashCode compare it exactly, case included.
    /// </summary>
    [Required()]
    [Index]
    [InCondensed]
    [SecurityAccessible]
    [MaxLength(200)]
    [DataMember(Name = "name")]
    [DefaultValue("")]
    public virtual System.String Name
    {
        get { return innerObj.Name; }
        set
        {
            if (innerObj == null)
            {
                innerObj = new InnerExtension();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.Name = value;
        }
    }

    /// <param name="id">Required element Id</param>
    public void TagsIdsAddId(System.Guid id)
    {
        this.innerObj.TagsIdsAddId(id);
    }
    
    /// <param name="id">Required element Id</param>
    public void TagsIdsDeleteId(System.Guid id)
    {
        this.innerObj.TagsIdsDeleteId(id);
    }
    
    /// <summary>
    /// An optional list of Tags.
    /// </summary>
    [Reference]
    [IsOptional]
    [DataMember(Name = "tags")]
    public virtual System.Collections.Generic.List<Tag> Tags
    {
        get { return innerObj.Tags; }
        set
        {
            if (innerObj == null)
            {
                innerObj = new InnerExtension();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.Tags = value;
        }
    }

    public void WhiteListIdSetId(System.Guid id)
    {
        this.innerObj.WhiteListIdSetId(id);
    }
    
    /// <summary>
    /// Single reference tracked in both directions: ToImmutable stores its ID, and SyncRelatedCache
    /// adds or removes this Extension's ID in the cached whitelist's own Extensions list.
    /// </summary>
    [Reference]
    [DataMember(Name = "whiteList")]
    public virtual FileExtensionWhiteList WhiteList
    {
        get { return innerObj.WhiteList; }
        set
        {
            if (innerObj == null)
            {
                innerObj = new InnerExtension();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.WhiteList = value;
        }
    }

    public void ReferencesIdsAddId(System.Guid id)
    {
        this.innerObj.ReferencesIdsAddId(id);
    }
    
    public void ReferencesIdsDeleteId(System.Guid id)
    {
        this.innerObj.ReferencesIdsDeleteId(id);
    }
    
    /// <summary>
    /// An optional list of static content references.
    /// </summary>
    [Reference]
    [IsOptional]
    [DataMember(Name = "references")]
    public virtual System.Collections.Generic.List<StaticContentReference> References
    {
        get { return innerObj.References; }
        set
        {
            if (innerObj == null)
            {
                innerObj = new InnerExtension();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.References = value;
        }
    }

    /// <summary>
    /// Gives each scalar and list property a non-null starting value (empty strings, empty lists
    /// and the SQL minimum date from DateTimeUtilities), so items can be added to the lists
    /// straight away; Owner and WhiteList stay null. ToMutable, GetCopyFromCache and ToImmutable
    /// call this constructor too, so there these defaults are built and then replaced.
    /// </summary>
    public Extension()
    {
        this.innerObj = new InnerExtension();
        ID = new System.Guid();
        CreatedDate = DateTimeUtilities.SQLMinValue;
        ModifiedDate = DateTimeUtilities.SQLMinValue;
        ModifiedByUserName = "";
        CustomProperties = new System.Collections.Generic.List<CustomPropertyValue>();
        Name = "";
        Tags = new System.Collections.Generic.List<Tag>();
        References = new System.Collections.Generic.List<StaticContentReference>();
    }

    /// <summary>
    /// Runs the default and bool constructors first, then hands the given object and this instance
    /// to base.Copy.
    /// </summary>
    public Extension(IRepositoryObject repositoryObject) : this(false)
    {
        base.Copy(repositoryObject, this);
    }

    public Extension(bool populateExtensively) : this()
    {
        // Init is empty in this class, so this call has no effect unless a subclass overrides it.
        Init(false);

        // Builds a populated sample holding one placeholder of each related type; the custom
        // property value receives the same flag.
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
    /// Copies source into this instance by passing this as the target. With includeRefsAndChildren
    /// false, both depths are 0, so Owner and WhiteList on this become null and the three lists are
    /// replaced with empty ones, discarding what this held.
    /// </summary>
    public void CopyFrom(Extension source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
    {
        source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
    }

    /// <summary>
    /// True maps both depths to -1, which means unlimited: each level passes depth - 1, so -1
    /// becomes -2, -3 and so on without ever reaching 0.
    /// </summary>
    public Extension GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
    {
        return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
    }

    public Extension GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
    {
        return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
    }

    /// <summary>
    /// Depth rules: 0 stops that kind of link, a positive n follows it n levels, and a negative
    /// value never stops. References (Owner, Tags, WhiteList, References) use refDepth and pass
    /// childDepth on unchanged; CustomProperties use childDepth and pass refDepth on unchanged. For
    /// example, refDepth 1 copies Owner by calling its GetScalarCopy with refDepth 0, so the copied
    /// Owner gets no references of its own. The same instanceCache is passed to every nested call.
    /// </summary>
    internal Extension GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, Extension target = null)
    {
        // With a target, the values are written into it; otherwise a fresh Extension holding
        // constructor defaults is filled.
        Extension newObject = target ?? new Extension();

        if (includeStandardProperties)
        {
            newObject.ID = this.ID;
            newObject.CreatedDate = this.CreatedDate;
            newObject.ModifiedDate = this.ModifiedDate;
            newObject.ModifiedByUserName = this.ModifiedByUserName;
        }
        newObject.Name = this.Name;
        // GetOrAdd receives the source object and a callback; the callback's argument is handed to
        // the source's GetScalarCopy as the target to fill. At depth 0 the reference is set to
        // null.
        newObject.Owner = refDepth != 0 ? instanceCache.GetOrAdd<User>(this.Owner, src =>
        {
            this.Owner?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, src);
        }) : null;
        // A null source list yields an empty list rather than null, and depth 0 also yields an
        // empty list.
        newObject.Tags = refDepth != 0 ? this.Tags?.Select(src => instanceCache.GetOrAdd<Tag>(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst))).ToList() ?? new List<Tag>() : new List<Tag>();
        newObject.WhiteList = refDepth != 0 ? instanceCache.GetOrAdd<FileExtensionWhiteList>(this.WhiteList, src =>
        {
            this.WhiteList?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, src);
        }) : null;
        newObject.References = refDepth != 0 ? this.References?.Select(src => instanceCache.GetOrAdd<StaticContentReference>(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst))).ToList() ?? new List<StaticContentReference>() : new List<StaticContentReference>();
        // Children are copied directly rather than through instanceCache.GetOrAdd, each with
        // childDepth reduced by one.
        newObject.CustomProperties = childDepth != 0 ? this.CustomProperties?.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1)).ToList() ?? new List<CustomPropertyValue>() : new List<CustomPropertyValue>();

        return newObject;
    }

    /// <summary>
    /// A shallow copy. Standard properties and Name are copied, and the three lists are new but
    /// hold the same element objects. Owner, WhiteList and Privileges refer to the same instances,
    /// and no depth limits or instance cache are involved.
    /// </summary>
    public Extension GetFullCopy()
    {
        Extension newObject = new Extension
        {
            ID = this.ID,
            CreatedDate = this.CreatedDate,
            ModifiedDate = this.ModifiedDate,
            ModifiedByUserName = this.ModifiedByUserName
        };

        newObject.CustomProperties.AddRange(this.CustomProperties);
        newObject.Owner = this.Owner;
        newObject.Name = this.Name;
        newObject.Tags.AddRange(this.Tags);
        newObject.WhiteList = this.WhiteList;
        newObject.References.AddRange(this.References);
        newObject.Privileges = Privileges;

        return newObject;
    }

    /// <summary>
    /// Returns a read-only version of this object
    /// </summary>
    public Extension ToImmutable(ICachedEntity cache, bool includeNavigational = true)
    {
        if (innerObj.Immutable)
        {
            return this;
        }

        // Freezing needs a cache, taken from the argument or else from the current inner object;
        // the argument wins when both are present.
        if (cache == null && _cache == null)
        {
            throw InMemoryMissingCacheObjectException("Extension");
        }

        // Builds a new inner object rather than reusing this one, so later edits to this instance
        // do not reach the frozen copy. Standard properties go through the setters, which is
        // allowed because the new inner object is not yet immutable.
        Extension newObject = new Extension();
        newObject.innerObj = new InnerExtension();
        newObject.innerObj._cache = cache ?? _cache;
        newObject.ID = this.ID;
        newObject.CreatedDate = this.CreatedDate;
        newObject.ModifiedDate = this.ModifiedDate;
        newObject.ModifiedByUserName = this.ModifiedByUserName;
        // Related objects are reduced to ID lists and single IDs. Each child and reference
        // contributes its ID, a null list leaves its ID list empty, and a null Owner or WhiteList
        // leaves that ID at its default.
        newObject.innerObj.CustomPropertiesIds = new System.Collections.Generic.List<System.Guid>();
        if (!this.innerObj.Immutable)
        {
            if (this.CustomProperties != null)
                {
                    newObject.innerObj.CustomPropertiesIds.AddRange(this.CustomProperties.Select<CustomPropertyValue, System.Guid>(x => x.ID));
                }
            }
            else
            {
                newObject.innerObj.CustomPropertiesIds.AddRange(this.innerObj.CustomPropertiesIds);
            }
            if (!this.innerObj.Immutable)
            {
                if (this.Owner != null)
                {
                    newObject.innerObj.OwnerId = this.Owner.ID;
                }
            }
            else
            {
                newObject.innerObj.OwnerId = this.innerObj.OwnerId;
            }
            newObject.innerObj.Name = this.Name;
            newObject.innerObj.TagsIds = new System.Collections.Generic.List<System.Guid>();
            if (!this.innerObj.Immutable)
            {
                if (this.Tags != null)
                {
                    newObject.innerObj.TagsIds.AddRange(this.Tags.Select<Tag, System.Guid>(x => x.ID));
                }
            }
            else
            {
                newObject.innerObj.TagsIds.AddRange(this.innerObj.TagsIds);
            }
            if (!this.innerObj.Immutable)
            {
                if (this.WhiteList != null)
                {
                    newObject.innerObj.WhiteListId = this.WhiteList.ID;
                }
            }
            else
            {
                newObject.innerObj.WhiteListId = this.innerObj.WhiteListId;
            }
            newObject.innerObj.ReferencesIds = new System.Collections.Generic.List<System.Guid>();
            if (!this.innerObj.Immutable)
            {
                if (this.References != null)
                {
                    newObject.innerObj.ReferencesIds.AddRange(this.References.Select<StaticContentReference, System.Guid>(x => x.ID));
                }
            }
            else
            {
                newObject.innerObj.ReferencesIds.AddRange(this.innerObj.ReferencesIds);
            }

        // Set last, because the setters used above would otherwise swap the inner object for a
        // mutable one.
        newObject.innerObj.Immutable = true;

        return newObject;
    }
    
    /// <summary>
    /// Returns a modifiable version of this object
    /// </summary>
    public Extension ToMutable()
    {
        if (!innerObj.Immutable)
        {
            return this;
        }
        
        // Returns a new wrapper around what the inner object's ToMutable returns; this wrapper
        // keeps its immutable inner object for the cache.
        return new Extension { innerObj = innerObj.ToMutable() };
    }

    /// <summary>
    /// Returns the cached copy of this object from cache
    /// </summary>
    public Extension GetCopyFromCache()
    {
        // The new wrapper shares this inner object and its cache. If that inner object is
        // immutable, the first property set on either wrapper gives that wrapper its own mutable
        // inner object; if it is not, writes through one wrapper show in the other.
        return new Extension { innerObj = innerObj };
    }

    public void CopyNavigationalProperties(object source)
    {
        if (source != null)
        {
            Extension x = (Extension)source;
        }
    }

    /// <summary>
    /// Keeps the inverse links in cached entities in step with this frozen instance, using the ID
    /// lists built by ToImmutable. Add writes this ID into each related entity and Delete removes
    /// it; any other action type changes nothing, and IDs with no cached entity are skipped.
    /// </summary>
    public void SyncRelatedCache(SyncActionType syncActionType)
    {
        if (!innerObj.Immutable)
        {
            throw new System.Exception("Invalid operation. SyncRelatedCache for Extension is only for cached objects.");
        }

        if (_cache == null)
        {
            throw new System.Exception("Object not in cache.");
        }
        
        foreach (var eachId in innerObj.CustomPropertiesIds)
        {
            var entity = _cache.Get<CustomPropertyValue>(eachId);

            if (entity != null)
            {
                // A custom property value holds a single Extension ID, so Add sets it to this ID
                // and Delete sets it to Guid.Empty.
                if (syncActionType == SyncActionType.Add)
                {
                    entity.ExtensionIdSetId(this.ID);
                }
                else if (syncActionType == SyncActionType.Delete)
                {
                    entity.ExtensionIdSetId(System.Guid.Empty);
                }
            }
        }
        foreach (var eachId in innerObj.TagsIds)
        {
            var entity = _cache.Get<Tag>(eachId);

            if (entity != null)
            {
                if (syncActionType == SyncActionType.Add)
                {
                    entity.ExtensionsIdsAddId(this.ID);
                }
                else if (syncActionType == SyncActionType.Delete)
                {
                    entity.ExtensionsIdsDeleteId(this.ID);
                }
            }
        }
        {
            // WhiteList is single, so it is looked up once by WhiteListId instead of in a loop;
            // when the cache returns null for that ID, nothing is updated.
            var entity = _cache.Get<FileExtensionWhiteList>(innerObj.WhiteListId);

            if (entity != null)
            {
                if (syncActionType == SyncActionType.Add)
                {
                    entity.ExtensionsIdsAddId(this.ID);
                }
                else if (syncActionType == SyncActionType.Delete)
                {
                    entity.ExtensionsIdsDeleteId(this.ID);
                }
            }
        }
        foreach (var eachId in innerObj.ReferencesIds)
        {
            var entity = _cache.Get<StaticContentReference>(eachId);

            if (entity != null)
            {
                if (syncActionType == SyncActionType.Add)
                {
                    entity.ExtensionsIdsAddId(this.ID);
                }
                else if (syncActionType == SyncActionType.Delete)
                {
                    entity.ExtensionsIdsDeleteId(this.ID);
                }
            }
        }
    }
    
    /// <summary>
    /// Keeps the owned CustomProperties of entityObject in the given cache. Add caches children
    /// that are not already present. Update refreshes each current child and removes those dbObject
    /// still lists but the entity no longer has. Delete removes cached children.
    /// </summary>
    public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
    {
        var entity = (Extension)entityObject;

        switch (syncActionType)
        {
            case SyncActionType.Add:

                foreach (var child in entity.CustomProperties)
                {
                    if (cache.Get<CustomPropertyValue>(child.ID) == null)
                    {
                        cache.Add<CustomPropertyValue>(child);
                    }
                }
                break;
            case SyncActionType.Update:

                System.Collections.Generic.IList<System.Guid> existingIds = new System.Collections.Generic.List<System.Guid>();
                foreach (var child in entity.CustomProperties)
                {
                    cache.Update<CustomPropertyValue>(child);
                    existingIds.Add(child.ID);
                }

                // Example: dbObject lists A and B, and the entity now lists B and C; B and C were
                // updated above, and A is deleted here. With a null dbObject, removed children
                // stay cached.
                if (dbObject != null)
                {
                    System.Collections.Generic.List<System.Guid> deleteList = ((Extension)dbObject).CustomProperties.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList();
                    foreach (var id in deleteList)
                    {
                        cache.Delete<CustomPropertyValue>(id);
                    }
                }

                break;
            case SyncActionType.Delete:

                foreach (var child in entity.CustomProperties)
                {
                    if (cache.Get<CustomPropertyValue>(child.ID) != null)
                    {
                        cache.Delete<CustomPropertyValue>(child.ID);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Only Owner and WhiteList are answered; any other name, or a null reference, gives
    /// Guid.Empty.
    /// </summary>
    public override System.Guid GetRelatedObjectID(string propertyName)
    {
        switch (propertyName)
        {
            case "Owner":
                if (this.Owner != null)
                {
                    return this.Owner.ID;
                }
                break;
            case "WhiteList":
                if (this.WhiteList != null)
                {
                    return this.WhiteList.ID;
                }
                break;
        }
        return Guid.Empty;
    }

    /// <summary>
    /// Reports the custom property values and the owner as security-related; tags, the whitelist
    /// and static references are not included.
    /// </summary>
    public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
    {
        List<Tuple<Type, Guid>> entities = new List<Tuple<Type, Guid>>();
        if (CustomProperties != null)
        {
            entities.AddRange(CustomProperties.Select(x => new Tuple<Type, Guid>(typeof(CustomPropertyValue), x.ID)));
        }
        if (Owner != null)
        {
            entities.Add(new Tuple<Type, Guid>(typeof(User), Owner.ID));
        }
        return entities;
    }

    /// <summary>
    /// Flattens the scalar values and single reference IDs into strings; null strings and null
    /// references become empty strings. Dates use the custom pattern yyyyMMddTHHmmss.ffffff, in
    /// which T is copied literally and ffffff gives millionths of a second.
    /// </summary>
    public override System.Collections.Generic.IDictionary<System.String, System.String> GetPropertyValues()
    {
        System.Collections.Generic.Dictionary<System.String, System.String> propertyValues = new System.Collections.Generic.Dictionary<System.String, System.String>();
        propertyValues.Add("ID", this.ID.ToString());
        propertyValues.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
        propertyValues.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
        propertyValues.Add("ModifiedByUserName", this.ModifiedByUserName == null ? string.Empty : this.ModifiedByUserName);
        propertyValues.Add("Name", this.Name == null ? string.Empty : this.Name);
        propertyValues.Add("Owner.ID", this.Owner == null ? string.Empty : this.Owner.ID.ToString());
        propertyValues.Add("WhiteList.ID", this.WhiteList == null ? string.Empty : this.WhiteList.ID.ToString());

        return propertyValues;
    }
    
    /// <summary>
    /// Matching here is case-sensitive, unlike SetSingleChildOrRef, which lowercases the name with
    /// the invariant culture.
    /// </summary>
    public override System.Guid GetSingleReferenceID(string referenceName)
    {
        if (referenceName.Equals("Owner") && Owner != null)
        {
            return this.Owner.ID;
        }
        if (referenceName.Equals("WhiteList") && WhiteList != null)
        {
            return this.WhiteList.ID;
        }
        return System.Guid.Empty;
    }
    
    public override void Init(bool initOptional)
    {
    }
    
    /// <summary>
    /// Equal only when the base comparison passes and Name matches exactly, case included; two null
    /// Names count as equal.
    /// </summary>
    public override System.Boolean Equals(System.Object obj)
    {
        Extension that = obj as Extension;
        if (that == null)
        {
            return false;
        }

        if (!base.Equals(that))
        {
            return false;
        }
        
        if (Name != null)
        {
            if (!Name.Equals(that.Name))
            {
                return false;
            }
        }
        else if (that.Name != null)
        {
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// Mixes the Name hash into the base hash, so objects equal under Equals get the same value
    /// provided the base hash agrees with base.Equals. Unchecked lets the multiplication by 397
    /// wrap on overflow instead of throwing, and a null Name leaves the base hash unchanged.
    /// </summary>
    public override int GetHashCode()
    {
        int hashCode = base.GetHashCode();
        unchecked
        {
            if (Name != null)
                hashCode = hashCode ^ (Name.GetHashCode() * 397);
        }

        return hashCode;
    }
    
    /// <summary>
    /// Delegates to the given validator, which fills brokenRules; a null validator throws before
    /// any check runs.
    /// </summary>
    public bool Validate(IValidator<Extension> validator, ValidatorPersistenceOperation operation, out System.Collections.Generic.IEnumerable<IBrokenRule> brokenRules)
    {
        if (validator == null)
        {
            throw new System.ArgumentNullException("validator");
        }

        return validator.IsValid(this, operation, out brokenRules);
    }
    
    /// <summary>
    /// Identify, ModifyDate and ModifyUserName each apply to this object through the base class and
    /// then to every custom property value; references such as Owner or Tags are not touched.
    /// </summary>
    public override void Identify()
    {
        base.Identify();
        foreach (var child in CustomProperties)
        {
            child.Identify();
        }
    }
    
    public override void ModifyDate(System.DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
    {
        base.ModifyDate(modifyDate, modifyDateFlag);
        foreach (var child in CustomProperties)
        {
            child.ModifyDate(modifyDate, modifyDateFlag);
        }
    }
    
    public override void ModifyUserName(System.String modifiedByUserName)
    {
        base.ModifyUserName(modifiedByUserName);
        foreach (var child in CustomProperties)
        {
            child.ModifyUserName(modifiedByUserName);
        }
    }

    /// <summary>
    /// Gets the key expression for Extension
    /// </summary>
    public Expression<Func<Extension, bool>> GetKeyExpression()
    {
        // Both sides are lowercased, so names that differ only in case match. this.Name is
        // captured from the instance, so it must be non-null when the expression is evaluated.
        return x => x.Name.ToLower().Equals(this.Name.ToLower());
    }
    
    /// <summary>
    /// The key composition delimitor. We assume this is something that will not be used in the data. 
    /// </summary>
    const string KEY_DELIMITOR = "\n\t\n";
    
    /// <summary>
    /// The composed key as a string for naming constraints in the database.
    /// </summary>
    public string GetKeyAsUniqueString()
    {
        // Produces Name followed by the delimiter; for example, Name pdf gives pdf plus newline,
        // tab, newline. Unlike GetKeyExpression, it keeps the original case, and a null Name
        // throws.
        StringBuilder keyId = new StringBuilder();
        keyId.Append(this.Name.ToString() + KEY_DELIMITOR);
        return keyId.ToString();
    }

    void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
    {
        // Sets a single reference by property name, matched case-insensitively; names other than
        // owner and whitelist are ignored, and a value of the wrong type throws
        // InvalidCastException.
        switch (propertyName.ToLower(CultureInfo.InvariantCulture))
        {
            case "owner":
                Owner = (User)singleChildOrRef;
                break;
            case "whitelist":
                WhiteList = (FileExtensionWhiteList)singleChildOrRef;
                break;
        }
    }
}
