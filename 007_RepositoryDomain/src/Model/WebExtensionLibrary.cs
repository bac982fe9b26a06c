/*
 * Defines a repository entity that keeps all of its state in one private inner object and exposes
 * it through delegating properties. Every setter makes sure that inner object exists and, if it is
 * immutable, swaps it for the result of its ToMutable before writing. ToImmutable produces a
 * cache-bound instance in which related entities are held only as ID lists, and ToMutable and
 * GetCopyFromCache build new wrappers around an inner object. The GetScalarCopy overloads copy
 * scalars and follow references and children down to given depths through a shared
 * ModelInstanceCache. SyncRelatedCache and CacheChildRelation keep cached custom property values
 * and tags in step when the library is added, updated or deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Runtime.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Garvovex.Sense.Common;
using Garvovex.Sense.Logging;
using Repository.Domain.Exceptions;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Interfaces;

namespace Repository.Domain.Model
{
    /// <summary>
    /// <para>
    /// WebExtensionLibrary entity.
    /// </para>
    /// </summary>
    [DataContract, Resource(Name = "WebExtensionLibrary", FullName = "WebExtensionLibrary", Operations = Operations.All)]
    [AllowedSecurityActions(79L)]
    public class WebExtensionLibrary : AbstractRepositoryRootObject, ICopyable<WebExtensionLibrary>, IValidatable<WebExtensionLibrary>, ICustomPropertiesObject, ICustomPropertyResourceObject, IOwnedObject, IOwnedResourceObject, IRebuildableEntity
    {
        #region Relation property(ies) definitions.

        /// <summary>
        /// Sole holder of every property value, the immutability flag and the cache; replacing this
        /// field swaps all of the object's state at once, and wrappers built by GetCopyFromCache
        /// point at the same instance.
        /// </summary>
        private InnerWebExtensionLibrary innerObj;

        // cache property.
        private ICachedEntity _cache
        {
            // The cache belongs to the current inner object, so it follows innerObj whenever a
            // setter or ToMutable replaces that object.
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }

        /// <summary>
        /// Only reports immutability by throwing; it never converts, unlike the property setters,
        /// which silently move to a mutable inner object.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }
        #endregion
        #region Property WebExtensionLibrary ID definitions.
        /// <summary>
        /// <para>
        /// Unique identifier of the web extension library.
        /// </para>
        /// </summary>
        [Key, InCondensed, StandardProperty, DataMember(Name = "id")]
        public override Guid ID
        {
            // Getters rely on a constructor having already set innerObj; only the setters create
            // it on demand.
            get { return innerObj.ID; }
            set
            {
                // The null check must come before the Immutable check, which would otherwise
                // dereference null; an immutable inner object is replaced by its ToMutable result,
                // so the write lands on that object and this wrapper's innerObj is reassigned.
                if (innerObj == null)
                    innerObj = new InnerWebExtensionLibrary();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.ID = value;
            }
        }
        #endregion
        #region Property WebExtensionLibrary CreatedDate definitions.
        /// <summary>
        /// <para>
        /// UTC datetime stamp specifying when the web extension library was created.
        /// </para>
        /// </summary>
        [Required, StandardProperty, DataMember(Name = "createdDate"), DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime CreatedDate
        {
            get { return innerObj.CreatedDate; }
            set
            {
                // Same guard sequence as ID: create if missing, leave immutable state, then write.
                if (innerObj == null)
                    innerObj = new InnerWebExtensionLibrary();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.CreatedDate = value;
            }
        }
        #endregion
        #region Property WebExtensionLibrary ModifiedDate definitions.
        /// <summary>
        /// <para>
        /// UTC datetime stamp specifying when the web extension library was last modified.
        /// </para>
        /// </summary>
        [Required, StandardProperty, DataMember(Name = "modifiedDate"), DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime ModifiedDate
        {
            get { return innerObj.ModifiedDate; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerWebExtensionLibrary();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.ModifiedDate = value;
            }
        }
        #endregion
        #region Property WebExtensionLibrary ModifiedByUserName definitions.
        /// <summary>
        /// <para>
        /// Userdirectory:username string identifying who last modified the web extension library.
        /// </para>
        /// </summary>
        [Required, StandardProperty, MaxLength, DataMember(Name = "modifiedByUserName"), DefaultValue("")]
        public override string ModifiedByUserName
        {
            get { return innerObj.ModifiedByUserName; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerWebExtensionLibrary();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.ModifiedByUserName = value;
            }
        }
        #endregion
        #region Property WebExtensionLibrary CustomProperties definitions.

        /// <summary>
        /// Forwards straight to the inner object's ID list without the null or immutability
        /// handling that the property setters apply.
        /// </summary>
        public void CustomPropertiesIdsAddId(Guid id)
        {
            innerObj.CustomPropertiesIdsAddId(id);
        }

        public void CustomPropertiesIdsDeleteId(Guid id)
        {
            innerObj.CustomPropertiesIdsDeleteId(id);
        }

        /// <summary>
        /// <para>
        /// List of custom properties for this resource.
        /// </para>
        /// </summary>
        [Child, DataMember(Name = "customProperties")]
        public virtual List<CustomPropertyValue> CustomProperties
        {
            // Returns the inner object's list; callers adding to it, as the populating constructor
            // does, change this object's children directly.
            get { return innerObj.CustomProperties; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerWebExtensionLibrary();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.CustomProperties = value;
            }
        }
        #endregion
        #region Property WebExtensionLibrary Owner definitions.
        /// <summary>
        /// Sets only the stored owner ID on the inner object; it does not assign an Owner object.
        /// </summary>
        public void OwnerIdSetId(Guid id)
        {
            innerObj.OwnerIdSetId(id);
        }

        /// <summary>
        /// <para>
        /// Owner of the object.
        /// </para>
        /// </summary>
        [Reference, SecurityAccessible, DataMember(Name = "owner")]
        public virtual User Owner
        {
            get { return innerObj.Owner; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerWebExtensionLibrary();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.Owner = value;
            }
        }
        #endregion
        #region Property WebExtensionLibrary Name definitions.
        /// <summary>
        /// <para>
        /// Name of the web extension library.
        /// </para>
        /// </summary>
        [Required, InCondensed, SecurityAccessible, MaxLength, DataMember(Name = "name"), DefaultValue("")]
        public virtual string Name
        {
            // Name is Required and InCondensed, and together with Description and Image it is one
            // of the three fields compared by Equals and mixed into GetHashCode.
            get { return innerObj.Name; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerWebExtensionLibrary();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.Name = value;
            }
        }
        #endregion
        #region Property WebExtensionLibrary Description definitions.
        /// <summary>
        /// <para>
        /// Optional description of the web extension library.
        /// </para>
        /// </summary>
        [IsOptional, InCondensed, MaxLength, DataMember(Name = "description"), DefaultValue("")]
        public virtual string Description
        {
            get { return innerObj.Description; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerWebExtensionLibrary();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.Description = value;
            }
        }
        #endregion
        #region Property WebExtensionLibrary Tags definitions.

        /// <summary>
        /// Like the custom property ID helpers, this passes the tag ID to the inner object
        /// unchanged.
        /// </summary>
        public void TagsIdsAddId(Guid id)
        {
            innerObj.TagsIdsAddId(id);
        }

        public void TagsIdsDeleteId(Guid id)
        {
            innerObj.TagsIdsDeleteId(id);
        }

        /// <summary>
        /// <para>
        /// Tags for this web extension library.
        /// </para>
        /// </summary>
        [Reference, IsOptional, DataMember(Name = "tags")]
        public virtual List<Tag> Tags
        {
            get { return innerObj.Tags; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerWebExtensionLibrary();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.Tags = value;
            }
        }
        #endregion
        #region Property WebExtensionLibrary Image definitions.
        /// <summary>
        /// <para>
        /// Image preview.
        /// </para>
        /// </summary>
        [IsOptional, InCondensed, MaxLength, DataMember(Name = "image"), DefaultValue("")]
        public virtual string Image
        {
            get { return innerObj.Image; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerWebExtensionLibrary();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.Image = value;
            }
        }
        #endregion
        #region Property WebExtensionLibrary Widgets definitions.
        /// <summary>
        /// <para>
        /// Widgets that belong to the web extension library.
        /// </para>
        /// </summary>
        [Navigational]
        public virtual List<Widget> Widgets
        {
            // Has no DataMember attribute, so under the class's DataContract it is left out of
            // serialization; it is also left empty by GetScalarCopy.
            get { return innerObj.Widgets; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerWebExtensionLibrary();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.Widgets = value;
            }
        }

        /// <summary>
        /// Widget IDs are added to the inner object only; nothing here checks or converts
        /// immutability.
        /// </summary>
        public void WidgetsIdsAddId(Guid id)
        {
            innerObj.WidgetsIdsAddId(id);
        }

        public void WidgetsIdsDeleteId(Guid id)
        {
            innerObj.WidgetsIdsDeleteId(id);
        }
        #endregion

        #region Constructors.

        /// <summary>
        /// <para>
        /// Default constructor.
        /// </para>
        /// </summary>
        public WebExtensionLibrary() : base()
        {
            // The inner object is created first so that the defaults below go through setters that
            // find it present.
            innerObj = new InnerWebExtensionLibrary();

            this.ID = default(Guid);
            // Both dates start at DateTimeUtilities.SQLMinValue rather than DateTime.MinValue, and
            // the ID starts as Guid.Empty until Identify or a copy assigns one.
            this.CreatedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedByUserName = "";
            // Every collection starts as an empty list, so code walking CustomProperties or Tags
            // on a new instance never meets null.
            this.CustomProperties = new List<CustomPropertyValue>();
            this.Name = "";
            this.Description = "";
            this.Tags = new List<Tag>();
            this.Image = "";
            this.Widgets = new List<Widget>();
        }

        /// <summary>
        /// <para>
        /// Populates the object's properties from another known object with the same base definition.
        /// </para>
        /// </summary>
        public WebExtensionLibrary(IRepositoryObject repositoryObject) : this(false)
        {
            // this(false) runs the default constructor and Init(false) before Copy fills the
            // properties from repositoryObject.
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// <para>
        /// Initializes the WebExtensionLibrary object with default values. The populateExtensively
        /// parameter controls whether to populate one level of child and referenced collections.
        /// </para>
        /// </summary>
        public WebExtensionLibrary(bool populateExtensively) : this()
        {
            // Init is overridden in this class with an empty body, so this call leaves the
            // defaults as they are.
            Init(false);
            // With populateExtensively true, new WebExtensionLibrary(true) ends with one custom
            // property value, a new User as Owner, one Tag and no widgets; with false, every list
            // stays empty and Owner is not set here.
            if (populateExtensively)
            {
                this.CustomProperties.Add(new CustomPropertyValue(populateExtensively));  // one-to-many [CustomProperty]

                this.Owner = new User();  // one-to-one reference.

                this.Tags.Add(new Tag());  // one-to-many [Tag]
            }
        }

        #endregion
        #region Indexed Access logic: WebExtensionLibrary.
        #region Collection - CustomProperties - logic.

        #endregion
        #region Collection - Tags - logic.

        #endregion
        #region Collection - Widgets - logic.

        /// <summary>
        /// <para>
        /// Copy all of the basic non-reference and non-child properties of the source.
        /// </para>
        /// </summary>
        public void CopyFrom(WebExtensionLibrary source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Copies into this instance, so with includeRefsAndChildren false Owner becomes null
            // and Tags and CustomProperties become empty lists, overwriting what was there; a
            // depth of -1 never reaches 0 when decremented (-1, -2, ...), so references and
            // children are followed without a depth cutoff.
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        /// <summary>
        /// <para>
        /// Gets a copy of this instance with only scalar properties initialized. You can optionally choose to include reference and child properties.
        /// </para>
        /// </summary>
        public WebExtensionLibrary GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Maps the flag to depths: true gives -1 for both, which has no cutoff, and false
            // gives 0, which stops at scalars.
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        /// <summary>
        /// <para>
        /// Gets a copy of this instance with only scalar properties and references to the specified depth, and child properties to the specified depth.
        /// </para>
        /// </summary>
        public WebExtensionLibrary GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            // A fresh ModelInstanceCache is made for each top-level copy and passed to every
            // recursive call beneath it.
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        /// <summary>
        /// When target is given it is filled in place and returned; otherwise a new default
        /// instance is used, so with includeStandardProperties false a new copy keeps Guid.Empty
        /// and SQLMinValue dates.
        /// </summary>
        internal WebExtensionLibrary GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, WebExtensionLibrary target = null)
        {
            var copy = target != null ? target : new WebExtensionLibrary();

            if (includeStandardProperties)
            {
                copy.ID = this.ID;
                copy.CreatedDate = this.CreatedDate;
                copy.ModifiedDate = this.ModifiedDate;
                copy.ModifiedByUserName = this.ModifiedByUserName;
            }
            copy.Name = this.Name;
            copy.Description = this.Description;
            copy.Image = this.Image;

            // refDepth 0 gives a null Owner; otherwise the owner is copied with refDepth - 1 and
            // the same childDepth, so refDepth 1 copies the owner but none of the owner's own
            // references.
            copy.Owner = refDepth == 0 ? null : instanceCache.GetOrAdd(this.Owner, dst => this.Owner?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));
            // Tags follow the same refDepth rule; the trailing ?? turns both depth 0 and a null
            // source list into an empty list.
            copy.Tags = (refDepth == 0 ? null : this.Tags?.Select(src => instanceCache.GetOrAdd(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst))).ToList()) ?? new List<Tag>();
            // Custom property values are children: childDepth drops by one while refDepth passes
            // unchanged, and each is copied directly rather than through instanceCache.GetOrAdd.
            copy.CustomProperties = (childDepth == 0 ? null : this.CustomProperties?.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1)).ToList()) ?? new List<CustomPropertyValue>();
            
            // Widgets are never copied by this method, whatever the depths.
            copy.Widgets = new List<Widget>();
            
            return copy;
        }
        #endregion
        #endregion

        /// <summary>
        /// Custom properties and tags are appended into the lists the constructor created, while
        /// Owner, Widgets and Privileges are assigned directly; none of the items themselves are
        /// cloned.
        /// </summary>
        public WebExtensionLibrary GetFullCopy()
        {
            var copy = new WebExtensionLibrary {
                    ID = this.ID,
                    CreatedDate = this.CreatedDate,
                    ModifiedDate = this.ModifiedDate,
                    ModifiedByUserName = this.ModifiedByUserName
                };

            copy.CustomProperties.AddRange(this.CustomProperties);
            copy.Owner = this.Owner;
            copy.Name = this.Name;
            copy.Description = this.Description;
            copy.Tags.AddRange(this.Tags);
            copy.Image = this.Image;
            copy.Widgets = this.Widgets;
            copy.Privileges = this.Privileges;

            return copy;
        }

        #region Relation property handling methods

        /// <summary>
        /// Returns this unchanged when already immutable; otherwise builds a new instance whose
        /// relations are recorded only as ID lists, and leaves this instance mutable.
        /// </summary>
        public WebExtensionLibrary ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            if (innerObj.Immutable)
            {
                // already immutable
                return this;
            }
            // A cache is needed from either the argument or the current inner object; at 485 the
            // argument wins when both exist.
            if (cache == null && this._cache == null)
            {
                throw InMemoryMissingCacheObjectException("WebExtensionLibrary");
            }
            
            // create immutable version
            var result = new WebExtensionLibrary();
            result.innerObj = new InnerWebExtensionLibrary();
            result.innerObj._cache = cache != null ? cache : this._cache;

            // These public setters find the new inner object not yet immutable, so they write in
            // place; this is why Immutable is only set at the end.
            result.ID = this.ID;
            result.CreatedDate = this.CreatedDate;
            result.ModifiedDate = this.ModifiedDate;
            result.ModifiedByUserName = this.ModifiedByUserName;
            // Custom properties are reduced to their IDs, and a null list gives an empty ID list
            // rather than null.
            result.innerObj.CustomPropertiesIds = new List<Guid>();
            if (!innerObj.Immutable)
            {
                if (this.CustomProperties != null)
                    result.innerObj.CustomPropertiesIds.AddRange(this.CustomProperties.Select(x => x.ID));
            }
            else
            {
                result.innerObj.CustomPropertiesIds.AddRange(innerObj.CustomPropertiesIds);
            }

            if (!innerObj.Immutable)
            {
                // With a null Owner, OwnerId is not assigned here and keeps whatever value the new
                // inner object starts with.
                if (this.Owner != null)
                    result.innerObj.OwnerId = this.Owner.ID;
            }
            else
                result.innerObj.OwnerId = innerObj.OwnerId;

            // Scalar fields are written to the inner object directly rather than through the
            // setters.
            result.innerObj.Name = this.Name;
            result.innerObj.Description = this.Description;
            result.innerObj.TagsIds = new List<Guid>();
            if (!innerObj.Immutable)
            {
                if (this.Tags != null)
                    result.innerObj.TagsIds.AddRange(this.Tags.Select(x => x.ID));
            }
            else
            {
                result.innerObj.TagsIds.AddRange(innerObj.TagsIds);
            }

            result.innerObj.Image = this.Image;
            // With includeNavigational false, WidgetsIds stays an empty list, so the immutable
            // copy records no widgets.
            result.innerObj.WidgetsIds = new List<Guid>();
            if (includeNavigational)
            {
                if (!innerObj.Immutable)
                {
                    if (this.Widgets != null)
                        result.innerObj.WidgetsIds.AddRange(this.Widgets.Select(x => x.ID));
                }
                else
                {
                    result.innerObj.WidgetsIds.AddRange(innerObj.WidgetsIds);
                }
            }

            // Set last: if it were set earlier, any later setter call on result would replace
            // result.innerObj with a mutable one.
            result.innerObj.Immutable = true;
            
            return result;
        }

        /// <summary>
        /// Returns this when already mutable; otherwise a new wrapper gets the inner object's
        /// ToMutable result, and this instance's innerObj is not reassigned.
        /// </summary>
        public WebExtensionLibrary ToMutable()
        {
            if (!innerObj.Immutable)
            {
                // already mutable
                return this;
            }
            // create mutable version
            var result = new WebExtensionLibrary();
            result.innerObj = innerObj.ToMutable();
            return result;
        }

        /// <summary>
        /// The new wrapper shares this instance's inner object. A later setter call on either
        /// wrapper reassigns only that wrapper's innerObj when the shared object is immutable, and
        /// leaves the other wrapper's field as it was.
        /// </summary>
        public WebExtensionLibrary GetCopyFromCache()
        {
            var result = new WebExtensionLibrary();
            result.innerObj = innerObj;
            return result;
        }

        /// <summary>
        /// A null source is ignored; a non-null source that is not a WebExtensionLibrary throws
        /// InvalidCastException on the cast. Only Widgets is taken over.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
            {
                var src = (WebExtensionLibrary)source;
                Widgets = src.Widgets; 
            }
        }

        /// <summary>
        /// Works only on an immutable instance with a cache, and walks the stored ID lists rather
        /// than object lists. IDs whose item is missing from the cache are skipped, and any action
        /// other than Add or Delete matches no case and changes nothing.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (!innerObj.Immutable)
                throw new Exception("Invalid operation. SyncRelatedCache for WebExtensionLibrary is only for cached objects.");

            if (_cache == null)
                throw new Exception("Object not in cache.");
            
            #region one-to-many sync

            // One-to-many: Add points each cached custom property value back at this library's ID,
            // and Delete clears that link to Guid.Empty.
            foreach (var itemID in innerObj.CustomPropertiesIds)
            {
                var item = _cache.Get<CustomPropertyValue>(itemID);
                if (item != null)
                {
                    switch (syncActionType)
                    {
                        case SyncActionType.Add:
                            {
                                item.WebExtensionLibraryIdSetId(this.ID);
                            }
                            break;
                        case SyncActionType.Delete:
                            {
                                item.WebExtensionLibraryIdSetId(Guid.Empty);
                            }
                            break;
                    }
                }
            }
            #endregion

            #region many-to-many sync

            // Many-to-many: each cached tag gains or loses this library's ID in its own list,
            // leaving the tag's other libraries untouched.
            foreach (var itemID in innerObj.TagsIds)
            {
                var item = _cache.Get<Tag>(itemID);
                if (item != null)
                {
                    switch (syncActionType)
                    {
                        case SyncActionType.Add:
                            {
                                item.WebExtensionLibrarysIdsAddId(this.ID);
                            }
                            break;
                        case SyncActionType.Delete:
                            {
                                item.WebExtensionLibrarysIdsDeleteId(this.ID);
                            }
                            break;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Only CustomProperties are cascaded into the given cache; Owner and Tags are references
        /// and are not added, updated or deleted here.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
            var entity = (WebExtensionLibrary)entityObject;
            switch(syncActionType)
            {
                case SyncActionType.Add:
                    #region One-To-Many
                    // Add inserts only items the cache does not already hold, so existing cached
                    // entries are kept as they are.
                    foreach (var item in entity.CustomProperties)
                    {
                        if (cache.Get<CustomPropertyValue>(item.ID) == null)
                            cache.Add<CustomPropertyValue>(item);
                    }
                    #endregion

                    break;
                case SyncActionType.Update:
                    #region One-To-Many
                    // Update writes every current item and records its ID so that entries dropped
                    // since the stored version can be found next.
                    var existingIds = new List<Guid>();
                    foreach (var item in entity.CustomProperties)
                    {
                        cache.Update<CustomPropertyValue>(item);
                        existingIds.Add(item.ID);
                    }

                    if (dbObject != null)
                    {
                        // Removes cached children that the stored version had but the new one
                        // lacks: a stored list {A, B} against a current list {B, C} updates B and
                        // C, then deletes A. With a null dbObject nothing is removed.
                        var removedItems = ((WebExtensionLibrary)dbObject).CustomProperties.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList();
                        foreach (var id in removedItems)
                        {
                            cache.Delete<CustomPropertyValue>(id);
                        }
                    }
                    #endregion
                    
                    break;
                case SyncActionType.Delete:
                    #region One-To-Many
                    // Delete removes only children the cache currently holds.
                    foreach (var item in entity.CustomProperties)
                    {
                        if (cache.Get<CustomPropertyValue>(item.ID) != null)
                            cache.Delete<CustomPropertyValue>(item.ID);
                    }
                    #endregion
                    
                    break;
            }
        }
        #endregion

        #region ICachableEntity interface

        /// <summary>
        /// Only the exact, case-sensitive name "Owner" is recognized; any other name, or a null
        /// Owner, gives Guid.Empty.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            if (propertyName == "Owner" && Owner != null)
                return Owner.ID;
            
            return Guid.Empty;
        }
        #endregion

        #region ISecurityRelated interface methods

        /// <summary>
        /// Lists the custom property values and the owner; tags and widgets are not reported as
        /// security-related.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            var referencedEntities = new List<Tuple<Type, Guid>> { };
            if (this.CustomProperties != null)
                referencedEntities.AddRange(this.CustomProperties.Select(x => new Tuple<Type, Guid>(typeof(CustomPropertyValue), x.ID)));
            if (this.Owner != null)
                   referencedEntities.Add(new Tuple<Type, Guid>(typeof(User), this.Owner.ID));
            return referencedEntities;
        }
        #endregion

        #region Artifact update logic

        /// <summary>
        /// Returns values of properties in the current instance as a list of key-values pairs representing property name and string representation of its value.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            // Only scalar values and the owner ID are recorded; the collections are not.
            var dictionary = new Dictionary<string, string>
            {
            };
            dictionary.Add("ID", ID.ToString());
            // The format gives a four-digit year, month, day, a literal T, hours, minutes,
            // seconds, and six fractional digits.
            dictionary.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            dictionary.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            // Null strings are stored as empty strings, so a null Name and an empty Name produce
            // the same entry.
            dictionary.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
            dictionary.Add("Name", Name ?? string.Empty);
            dictionary.Add("Description", Description ?? string.Empty);
            dictionary.Add("Image", Image ?? string.Empty);

            // The owner appears under the key "Owner.ID", and as an empty string when there is no
            // owner.
            dictionary.Add("Owner.ID", Owner != null ? Owner.ID.ToString() : string.Empty);
            return dictionary;
        }
        #endregion
        #region IRelatedEntity interface methods

        public override Guid GetSingleReferenceID(string referenceName)
        {
            // referenceName must not be null, since Equals is called on it; as in
            // GetRelatedObjectID, only "Owner" matches.
            if (referenceName.Equals("Owner") && Owner != null)
                return Owner.ID;
            return Guid.Empty;
        }
        #endregion
        #region Entity optional references init method.

        public override void Init(bool initOptional)
        {
        }
        #endregion

        #region Equals and hash methods.
        /// <summary>
        /// After base.Equals, only Name, Description and Image are compared, each with
        /// case-sensitive string Equals and with two nulls counting as equal; owner, tags and other
        /// collections do not take part.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as WebExtensionLibrary;
            bool equal = other != null && base.Equals(other);
            if (equal)
            {
                equal = Name == null ? other.Name == null : Name.Equals(other.Name);
                if (equal)
                {
                    equal = Description == null ? other.Description == null : Description.Equals(other.Description);
                    if (equal)
                    {
                        equal = Image == null ? other.Image == null : Image.Equals(other.Image);
                    }
                }
            }
            return equal;
        }
        #endregion
        #region Instance GetHashCode method.

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so this is base ^ (Name hash * 397) ^
            // (Description hash * 397) ^ (Image hash * 397), with 0 for a null field; it covers
            // the same fields as Equals.
            return base.GetHashCode() ^ (Name != null ? Name.GetHashCode() : 0) * 397 ^ (Description != null ? Description.GetHashCode() : 0) * 397 ^ (Image != null ? Image.GetHashCode() : 0) * 397;
        }
        #endregion
        #region Instance Validate method.

        public bool Validate(IValidator<WebExtensionLibrary> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // A null validator throws; otherwise the result and brokenRules come straight from the
            // validator.
            if (validator == null)
                throw new ArgumentNullException("validator");

            return validator.IsValid(this, operation, out brokenRules);
        }
        #endregion
        #region Child object modifier methods.
        #region Identify Method
        /// <summary>
        /// Assign new IDs to this object and all its relations.  The CreatedDate and ModifiedDate properties are updated automatically.
        /// </summary>
        public override void Identify()
        {
            // After base.Identify, each custom property value is re-identified as well;
            // CustomProperties must not be null, and referenced objects such as Owner and Tags
            // keep their IDs.
            base.Identify();
            foreach (var item in CustomProperties)
            {
                item.Identify();
            }
        }
        #endregion
        #region Date Stamping Method

        /// <summary>
        /// Set the ModifiedDate property on this object and its' relations recursively.
        /// </summary>
        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            // The date stamp spreads only to custom property values, the owned children, using the
            // same flag.
            base.ModifyDate(modifyDate, modifyDateFlag);
            foreach (var item in CustomProperties)
            {
                item.ModifyDate(modifyDate, modifyDateFlag);
            }
        }
        #endregion
        #region Provenance Tag Method

        /// <summary>
        /// Set the ModifiedByUserName property on this object and its' relations recursively.
        /// </summary>
        public override void ModifyUserName(string modifiedByUserName)
        {
            // As with dates, the user name reaches custom property values but not referenced tags
            // or the owner.
            base.ModifyUserName(modifiedByUserName);
            foreach (var item in CustomProperties)
            {
                item.ModifyUserName(modifiedByUserName);
            }
        }

        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            // Lower-casing with the invariant culture lets "Owner", "owner" and "OWNER" all match;
            // any other name is ignored.
            propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);
            switch (propertyName)
            {
                case "owner":
                    // A null value clears Owner; a non-null value that is not a User throws
                    // InvalidCastException.
                    Owner = (User)singleChildOrRef;
                    break;
            }
        }
        #endregion

        #endregion
    }
}
