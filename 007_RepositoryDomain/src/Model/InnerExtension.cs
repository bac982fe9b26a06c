    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Garvovex.Sense.ExtendedFramework;
    using Newtonsoft.Json;
    using Repository.Domain.Model.Interfaces;
    
namespace Repository.Domain.Model
{
    /// <summary>
    /// Wrapper class that allows the generation of an immutable version of this class
    /// The ToMutable() method delivers a mutable version of itself.
    /// </summary>
    public class InnerExtension : AbstractRepositoryRootObject
    {
	/// <summary>
        /// Flag if the object is Immutable or Mutable (false == mutable; true == immutable)
        /// </summary>
        public Boolean Immutable;
        /// <summary>
        /// Lookup source for related items while the object is read-only. Every relation getter on
        /// a read-only instance dereferences it, so it must be set before such an instance is read.
        /// </summary>
        public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
	/// <summary>
        /// ID of the entity
        /// </summary>
        public System.Guid _id;
	/// <summary>
        /// Created Date of the entity
        /// </summary>
        public System.DateTime _createdDate;
	/// <summary>
        /// Date the entity was modified for the last time
        /// </summary>
        public System.DateTime _modifiedDate;
	/// <summary>
        /// User that modified the entity for the last time
        /// </summary>
        public string _modifiedByUserName;
	/// <summary>
        /// Relation between Extension and CustomPropertyValue
        /// </summary>
        public IList<System.Guid> CustomPropertiesIds;
        /// <summary>
        /// Backing list used only while mutable. A read-only instance ignores it and resolves
        /// CustomPropertiesIds through the cache instead.
        /// </summary>
        public List<CustomPropertyValue> _customProperties;
	/// <summary>
        /// the ID of the related hibernating Owner
        /// </summary>
        public System.Guid OwnerId;
        /// <summary>
        /// Holds the owner only for a mutable instance. A read-only instance resolves OwnerId
        /// through the cache instead.
        /// </summary>
        public User _owner;
        public string _name;
	/// <summary>
        /// Relation between Extension and Tag
        /// </summary>
        public IList<System.Guid> TagsIds;
        /// <summary>
        /// Backing list read only while mutable. A read-only instance resolves TagsIds through the
        /// cache instead.
        /// </summary>
        public List<Tag> _tags;
	/// <summary>
        /// the ID of the related hibernating WhiteList
        /// </summary>
        public System.Guid WhiteListId;
        /// <summary>
        /// Holds the white list only for a mutable instance. A read-only instance resolves
        /// WhiteListId through the cache instead.
        /// </summary>
        public FileExtensionWhiteList _whiteList;
	/// <summary>
        /// Relation between Extension and StaticContentReference
        /// </summary>
        public IList<System.Guid> ReferencesIds;
        /// <summary>
        /// Backing list read only while mutable. A read-only instance resolves ReferencesIds
        /// through the cache instead.
        /// </summary>
        public List<StaticContentReference> _references;
	
	
	/// <summary>
        /// ID of the entity
        /// </summary>
        public override System.Guid ID
        {
            get { return _id; }
            set
            {
                // Every setter in this class runs the same guard, so a read-only instance can only
                // be changed by first taking a copy through ToMutable.
                if (this.Immutable) { throw InMemorySetException("Extension", "id"); }
                _id = value;
            }
        }
	/// <summary>
        /// Created Date of the entity
        /// </summary>
        public override System.DateTime CreatedDate
        {
            get { return _createdDate; }
            set
            {
                if (this.Immutable) { throw InMemorySetException("Extension", "createdDate"); }
                _createdDate = value;
            }
        }
	/// <summary>
        /// Date the entity was modified for the last time
        /// </summary>
        public override System.DateTime ModifiedDate
        {
            get { return _modifiedDate; }
            set
            {
                if (this.Immutable) { throw InMemorySetException("Extension", "modifiedDate"); }
                _modifiedDate = value;
            }
        }
	/// <summary>
        /// User that modified the entity for the last time
        /// </summary>
        public override string ModifiedByUserName
        {
            get { return _modifiedByUserName; }
            set
            {
                if (this.Immutable) { throw InMemorySetException("Extension", "modifiedByUserName"); }
                _modifiedByUserName = value;
            }
        }
    
	/// <summary>
	/// Adds the id at most once, so repeated calls leave a single entry. It locks the list itself,
	/// the same object the CustomProperties getter locks, so an add never overlaps a cache read of
	/// that list. The list must already be assigned, because lock needs a non-null object.
	/// </summary>
	public void CustomPropertiesIdsAddId(System.Guid id)
        {lock (CustomPropertiesIds) {
            if (!this.CustomPropertiesIds.Contains(id))
            {
                this.CustomPropertiesIds.Add(id);
            }
         }}
        /// <summary>
        /// Removing an id that is absent does nothing. Uses the same lock as the add method and the
        /// getter.
        /// </summary>
        public void CustomPropertiesIdsDeleteId(System.Guid id)
        {lock (CustomPropertiesIds) {
            if (this.CustomPropertiesIds.Contains(id))
            {
                this.CustomPropertiesIds.Remove(id);
            }
         }}
	
	
	/// <summary>
        /// Relation between Extension and CustomPropertyValue
        /// </summary>
        public virtual List<CustomPropertyValue> CustomProperties
        {
            get
            {
                // A mutable instance returns its own list, not a copy, so callers that change the
                // returned list change this object.
                if (!this.Immutable) { return this._customProperties; }
                lock (CustomPropertiesIds) {
                    // The cache lookup runs under the lock so that no concurrent add or delete
                    // changes the id list while it is enumerated.
                    return _cache.Get<CustomPropertyValue>(this.CustomPropertiesIds);
                }
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("Extension", "customProperties"); }
                this._customProperties = value;
            }
        }
	
	
	
	
	/// <summary>
	/// Only the id changes here. The Owner object held by a mutable instance is left as it was, so
	/// the two can disagree until Owner is set as well.
	/// </summary>
	public void OwnerIdSetId(System.Guid id)
        {
            if (this.OwnerId != id)
            {
                this.OwnerId = id;
            }
         }
	
	
	
	
	/// <summary>
        /// the hibernating Owner
        /// </summary>
        public virtual User Owner
        {
            get
            {
                // Read-only instances look the owner up on every read. The result depends on the
                // cache at that moment, not on a value stored in this object.
                return this.Immutable ? _cache.Get<User>(this.OwnerId) : this._owner;
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("Extension", "owner"); }
                this._owner = value;
            }
        }
	
	
	
	
	
	/// <summary>
	/// Dates start at DateTimeUtilities.SQLMinValue rather than DateTime.MinValue, and strings
	/// start empty rather than null. The id starts as Guid.Empty. None of the id lists is created
	/// here.
	/// </summary>
	public InnerExtension () {
            this._id = new System.Guid();
            this._createdDate = DateTimeUtilities.SQLMinValue;
            this._modifiedDate = DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            this._customProperties = new List<CustomPropertyValue>();
            this._name = "";
            this._tags = new List<Tag>();
            this._references = new List<StaticContentReference>();
        }
	
	
	
	
	/// <summary>
        /// Property Name to be modified
        /// </summary>
        public virtual string Name
        {
         
            get
            {
                return this._name;
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("Extension", "name"); }
                this._name = value;
            }
        }
	
	public void TagsIdsAddId(System.Guid id)
        {lock (TagsIds) {
            if (!this.TagsIds.Contains(id))
            {
                this.TagsIds.Add(id);
            }
         }}
        public void TagsIdsDeleteId(System.Guid id)
        {lock (TagsIds) {
            if (this.TagsIds.Contains(id))
            {
                this.TagsIds.Remove(id);
            }
         }}
	
	
	/// <summary>
        /// Relation between Extension and Tag
        /// </summary>
        public virtual List<Tag> Tags
        {
            get
            {
                if (!this.Immutable) { return this._tags; }
                lock (TagsIds) {
                    return _cache.Get<Tag>(this.TagsIds);
                }
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("Extension", "tags"); }
                this._tags = value;
            }
        }
	
	
	
	
	/// <summary>
	/// Only the id changes here. A mutable instance's WhiteList object is not touched.
	/// </summary>
	public void WhiteListIdSetId(System.Guid id)
        {
            if (this.WhiteListId != id)
            {
                this.WhiteListId = id;
            }
         }
	
	
	
	
	/// <summary>
        /// the hibernating WhiteList
        /// </summary>
        public virtual FileExtensionWhiteList WhiteList
        {
            get
            {
                return this.Immutable ? _cache.Get<FileExtensionWhiteList>(this.WhiteListId) : this._whiteList;
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("Extension", "whiteList"); }
                this._whiteList = value;
            }
        }
	
	
	/// <summary>
	/// Adds the id at most once. It locks on the list so the add is serialized with the References
	/// getter.
	/// </summary>
	public void ReferencesIdsAddId(System.Guid id)
        {lock (ReferencesIds) {
            if (!this.ReferencesIds.Contains(id))
            {
                this.ReferencesIds.Add(id);
            }
         }}
        public void ReferencesIdsDeleteId(System.Guid id)
        {lock (ReferencesIds) {
            if (this.ReferencesIds.Contains(id))
            {
                this.ReferencesIds.Remove(id);
            }
         }}
	
	
	/// <summary>
        /// Relation between Extension and StaticContentReference
        /// </summary>
        public virtual List<StaticContentReference> References
        {
            get
            {
                if (!this.Immutable) { return this._references; }
                lock (ReferencesIds) {
                    return _cache.Get<StaticContentReference>(this.ReferencesIds);
                }
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("Extension", "references"); }
                this._references = value;
            }
        }
	
	
	
	/// <summary>
        /// Returns the mutable version of the class.
        /// </summary>
        /// <returns>The mutable version of the class.</returns>
        public InnerExtension ToMutable()
        {
            // An already mutable instance is returned as is, so callers may get the same object
            // back rather than a copy.
            if (!this.Immutable) { return this; }
           
            // Before returning, this copy reads every relation through the cache of the read-only
            // source. Each resolved item is turned into its own mutable copy, so the copy holds no
            // read-only items. Setters on the new object pass their guard because its Immutable
            // flag is false until the initializer assigns it explicitly at the end.
            var returnValue =  new InnerExtension
            {
                _cache = this._cache,
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
                CustomProperties = CustomProperties.Aggregate(new List<CustomPropertyValue>(),(l,item) => { l.Add(item.ToMutable()); return l;}),
                Owner = this.OwnerId != System.Guid.Empty ? this.Owner?.ToMutable() : null,
                Name = this.Name,
                Tags = Tags.Aggregate(new List<Tag>(),(l,item) => { l.Add(item.ToMutable()); return l;}),
                WhiteList = this.WhiteListId != System.Guid.Empty ?  this.WhiteList?.ToMutable() : null,
                References = References.Aggregate(new List<StaticContentReference>(),(l,item) => { l.Add(item.ToMutable()); return l;}),

                Privileges = this.Privileges,
                Immutable = false
            };
	    
            return returnValue;
        }

        /// <summary>
        /// Every property name, including null or unknown ones, yields Guid.Empty.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            switch (propertyName)
            {
                default:
                    return Guid.Empty;
            }
        }

        /// <summary>
        /// Returns a new empty list on each call, so callers may add to it without affecting other
        /// calls.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }
    }
}
