/*
 * Holds one app object record as a domain entity that works in two modes, chosen by the public
 * Immutable flag. While mutable, every property reads and writes its own backing field, including
 * the related Owner, App, File and Tags objects. Once Immutable is set, each property setter
 * throws through InMemorySetException, and the related-object getters ignore their backing fields
 * and resolve OwnerId, AppId, FileId and TagsIds through the shared _cache instead. ToMutable
 * turns a frozen instance back into an editable deep copy, and the two security overrides report
 * no related object and no related entities.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model.Interfaces;


namespace Repository.Domain.Model
{
    /// <summary>
    /// Auto-generated class implementing inner AppObject
    /// </summary>
    public class InnerAppObject : AbstractRepositoryRootObject
    {
        #region Properties
		// This flag is used to make the object instances immutable, i.e.
		// the user cannot affect the internal state of the instances. Any
		// attempts to do so will result in an exception.
        public bool Immutable = false;

        // For immutable instances, this is set to a valid instance.
        public ICachedEntity _cache;

        public Guid _id;

        public DateTime _createdDate;

        public DateTime _modifiedDate;

        public string _modifiedByUserName;

        /// <summary>
        /// Key that the Owner getter resolves through _cache, but only while Immutable is true.
        /// ToMutable also tests it against Guid.Empty to decide whether to look up the owner at
        /// all.
        /// </summary>
        public Guid OwnerId;

        /// <summary>
        /// Read only while mutable; in immutable mode the Owner getter ignores this field and
        /// returns the cached User for OwnerId instead.
        /// </summary>
        public User _owner;

        public string _engineObjectType;

        public string _description;

        public string _attributes;

        public string _objectType;

        public DateTime _publishTime;

        public bool _published;

        public bool _approved;

        /// <summary>
        /// Tag keys resolved through _cache in immutable mode, and also the object locked by the
        /// tag helpers and the Tags getter. The constructor leaves it null, so it must be assigned
        /// before any of them run, because lock on a null reference throws ArgumentNullException.
        /// </summary>
        public IList<Guid> TagsIds;

        /// <summary>
        /// Tag list used in mutable mode; the constructor starts it empty, and ToMutable fills the
        /// copy's list through this field.
        /// </summary>
        public List<Tag> _tags;

        public string _sourceObject;

        public string _draftObject;

        public string _name;

        public Guid AppId;

        public App _app;

        public string _appObjectBlobId;

        public string _engineObjectId;

        public string _contentHash;

        public Guid FileId;

        public FileReference _file;

        public long _size;

        #region Public Properties
        public override Guid ID
        {
            get
            {
                return _id;
            }
                 set
            {
                // Every setter in this class follows this guard: a frozen instance refuses the
                // write by throwing what InMemorySetException builds from the entity and field
                // names, before the backing field is touched.
                if (Immutable) { throw InMemorySetException("AppObject", "id"); } 

                _id = value;
            }
        }
        
        
        /// <summary>
        /// Gets or sets createdDate.
        /// </summary>
        public override DateTime CreatedDate
        {
            get
            {
                return _createdDate;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppObject", "createdDate"); } 

                _createdDate = value;
            }
        }
        
        /// <summary>
        /// Gets or sets modifiedDate.
        /// </summary>
        public override DateTime ModifiedDate
        {
            get
            {
                return _modifiedDate;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppObject", "modifiedDate"); } 

                _modifiedDate = value;
            }
        }
        
        /// <summary>
        /// Gets or sets modifiedByUserName.
        /// </summary>
        public override string ModifiedByUserName
        {
            get
            {
                return _modifiedByUserName;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppObject", "modifiedByUserName"); } 

                _modifiedByUserName = value;
            }
        }
        
        /// <summary>
        /// Sets the owner id.
        /// </summary>
        public void OwnerIdSetId(Guid id)
        {
            // The comparison only skips an assignment that would change nothing. Unlike the
            // property setters, this method does not check Immutable, so it changes which User the
            // Owner getter returns even on a frozen instance.
            if (OwnerId != id)
            {
                OwnerId = id;
            }
        }

        /// <summary>
        /// Gets or sets owner.
        /// </summary>
        public virtual User Owner
        {
            get
            {
                // Frozen instances look the owner up by OwnerId on every read, so changing OwnerId
                // changes the result without touching _owner.
                if (Immutable)
                {
                    return _cache.Get<User>(OwnerId);
                }
                return _owner;
            }
            set
            {
                if (Immutable) { throw InMemorySetException("AppObject", "owner"); }
                _owner = value;
            }
        }
        
        /// <summary>
        /// Gets or sets engineObjectType.
        /// </summary>
        public virtual string EngineObjectType
        {
            get
            {
                return _engineObjectType;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppObject", "engineObjectType"); } 

                _engineObjectType = value;
            }
        }
        
        /// <summary>
        /// Gets or sets description.
        /// </summary>
        public virtual string Description
        {
            get
            {
                return _description;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppObject", "description"); } 

                _description = value;
            }
        }
        
        /// <summary>
        /// Gets or sets attributes.
        /// </summary>
        public virtual string Attributes
        {
            get
            {
                return _attributes;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppObject", "attributes"); } 

                _attributes = value;
            }
        }
        
        /// <summary>
        /// Gets or sets objectType.
        /// </summary>
        public virtual string ObjectType
        {
            get
            {
                return _objectType;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppObject", "objectType"); } 

                _objectType = value;
            }
        }
        
        /// <summary>
        /// Gets or sets publishTime.
        /// </summary>
        public virtual DateTime PublishTime
        {
            get
            {
                return _publishTime;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppObject", "publishTime"); } 

                _publishTime = value;
            }
        }
        
        /// <summary>
        /// Gets or sets published.
        /// </summary>
        public virtual bool Published
        {
            get
            {
                return _published;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppObject", "published"); } 

                _published = value;
            }
        }
        
        /// <summary>
        /// Gets or sets approved.
        /// </summary>
        public virtual bool Approved
        {
            get
            {
                return _approved;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppObject", "approved"); } 

                _approved = value;
            }
        }
        

        /// <summary>
        /// Helper method for adding Tags to the instance.
        /// </summary>
        public void TagsIdsAddId(Guid id)
        {
            // Locking the list itself serializes this check-then-add with removals and with the
            // immutable Tags read. Without the lock, two callers could both find the id missing
            // and add it twice.
            lock (TagsIds)
            {
                // Duplicates are ignored: adding id A twice to an empty list leaves [A].
                if (!TagsIds.Contains(id))
                {
                    TagsIds.Add(id);
                }
            }
        }

        /// <summary>
        /// Helper method for removing Tags from the instance.
        /// </summary>
        public void TagsIdsDeleteId(Guid id)
        {
            lock (TagsIds)
            {
                // Removing an id that is absent does nothing. Remove drops only the first match,
                // and that is the only match when every id came through TagsIdsAddId.
                if (TagsIds.Contains(id))
                {
                    TagsIds.Remove(id);
                }
            }
        }


        /// <summary>
        /// Gets or sets tags.
        /// </summary>
        public virtual List<Tag> Tags
        {
            get
            {
                if (Immutable)
                {
                    // The lock covers only the cache lookup, not the caller's later use of the
                    // list it returns.
                    lock (TagsIds)
                    {
                        return _cache.Get<Tag>(TagsIds);
                    }
                }
                // While mutable, the stored list itself is returned, so callers can add to it
                // directly, as ToMutable does on its copy.
                return _tags;
            }
            set
            {
                if (Immutable) { throw InMemorySetException("AppObject", "tags"); }
                _tags = value;
            }
        }
        
        /// <summary>
        /// Gets or sets sourceObject.
        /// </summary>
        public virtual string SourceObject
        {
            get
            {
                return _sourceObject;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppObject", "sourceObject"); } 

                _sourceObject = value;
            }
        }
        
        /// <summary>
        /// Gets or sets draftObject.
        /// </summary>
        public virtual string DraftObject
        {
            get
            {
                return _draftObject;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppObject", "draftObject"); } 

                _draftObject = value;
            }
        }
        
        /// <summary>
        /// Gets or sets name.
        /// </summary>
        public virtual string Name
        {
            get
            {
                return _name;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppObject", "name"); } 

                _name = value;
            }
        }
        
        /// <summary>
        /// Sets the app id.
        /// </summary>
        public void AppIdSetId(Guid id)
        {
            // Same pattern as OwnerIdSetId: no Immutable check, and AppId is the key the App
            // getter uses once the instance is frozen.
            if (AppId != id)
            {
                AppId = id;
            }
        }

        /// <summary>
        /// Gets or sets app.
        /// </summary>
        public virtual App App
        {
            get
            {
                if (Immutable)
                {
                    return _cache.Get<App>(AppId);
                }
                return _app;
            }
            set
            {
                if (Immutable) { throw InMemorySetException("AppObject", "app"); }
                _app = value;
            }
        }
        
        /// <summary>
        /// Gets or sets appObjectBlobId.
        /// </summary>
        public virtual string AppObjectBlobId
        {
            get
            {
                return _appObjectBlobId;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppObject", "appObjectBlobId"); } 

                _appObjectBlobId = value;
            }
        }
        
        /// <summary>
        /// Gets or sets engineObjectId.
        /// </summary>
        public virtual string EngineObjectId
        {
            get
            {
                return _engineObjectId;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppObject", "engineObjectId"); } 

                _engineObjectId = value;
            }
        }
        
        /// <summary>
        /// Gets or sets contentHash.
        /// </summary>
        public virtual string ContentHash
        {
            get
            {
                return _contentHash;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppObject", "contentHash"); } 

                _contentHash = value;
            }
        }
        
        /// <summary>
        /// Sets the file id.
        /// </summary>
        public void FileIdSetId(Guid id)
        {
            // Same pattern again: FileId is what the File getter resolves through _cache in
            // immutable mode.
            if (FileId != id)
            {
                FileId = id;
            }
        }

        /// <summary>
        /// Gets or sets file.
        /// </summary>
        public virtual FileReference File
        {
            get
            {
                if (Immutable)
                {
                    return _cache.Get<FileReference>(FileId);
                }
                return _file;
            }
            set
            {
                if (Immutable) { throw InMemorySetException("AppObject", "file"); }
                _file = value;
            }
        }
        
        /// <summary>
        /// Gets or sets size.
        /// </summary>
        public virtual long Size
        {
            get
            {
                return _size;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppObject", "size"); } 

                _size = value;
            }
        }
        #endregion
        #endregion

        #region Constructor

        public InnerAppObject()
            : base()
        {
            // Every new instance starts mutable, so the defaults below and any later property
            // writes are accepted.
            Immutable = false;

                    
        // Scalar fields start at fixed defaults: strings empty, dates at
        // DateTimeUtilities.SQLMinValue, flags false and _size at -1. OwnerId, AppId, FileId,
        // TagsIds, _owner, _app and _file are not set here and keep their language defaults.
        _id = new Guid();
        _createdDate = DateTimeUtilities.SQLMinValue;
        _modifiedDate = DateTimeUtilities.SQLMinValue;
        _modifiedByUserName = "";
        _engineObjectType = "";
        _description = "";
        _attributes = "";
        _objectType = "";
        _publishTime = DateTimeUtilities.SQLMinValue;
        _published = false;
        _approved = false;
        // An empty list rather than null lets mutable callers and ToMutable add tags without a
        // null check.
        _tags = new List<Tag>();
        _sourceObject = "";
        _draftObject = "";
        _name = "";
        _appObjectBlobId = "";
        _engineObjectId = "";
        _contentHash = "";
        _size = -1;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns an editable version of this entity. A mutable source comes back as the same
        /// instance, so writes to the result also change the source. A frozen source yields a new
        /// instance whose related objects are converted with their own ToMutable.
        /// </summary>
        public InnerAppObject ToMutable()
        {
            if(!this.Immutable)
            {
                return this;
            }

            // The new instance is mutable from its constructor, which is why the property setters
            // below can copy values into it without throwing.
            var instance = new InnerAppObject();
            // The copy shares the same cache reference as the source.
            instance._cache = this._cache;
            instance.ID = this.ID;
            instance.CreatedDate = this.CreatedDate;
            instance.ModifiedDate = this.ModifiedDate;
            instance.ModifiedByUserName = this.ModifiedByUserName;
            // Reading this.Owner goes through the cache because the source is frozen. The lookup
            // is skipped when OwnerId is Guid.Empty, leaving the copy's owner null, and a null
            // cache result also gives a null owner.
            if(OwnerId != Guid.Empty)
            {
                var _Owner = this.Owner;
                instance.Owner = _Owner != null ? _Owner.ToMutable() : null;
            }
            instance.EngineObjectType = this.EngineObjectType;
            instance.Description = this.Description;
            instance.Attributes = this.Attributes;
            instance.ObjectType = this.ObjectType;
            instance.PublishTime = this.PublishTime;
            instance.Published = this.Published;
            instance.Approved = this.Approved;
            // Each cached tag is converted with its own ToMutable and appended to the copy's empty
            // list. For example, three ids that resolve to three tags give the copy a list of
            // three mutable tags.
            foreach(var item in Tags)
            {
                instance.Tags.Add(item.ToMutable());
            }
            instance.SourceObject = this.SourceObject;
            instance.DraftObject = this.DraftObject;
            instance.Name = this.Name;
            // The App and File branches below follow the same rules as the owner for an empty id
            // and a null cache result.
            if(AppId != Guid.Empty)
            {
                var _App = this.App;
                instance.App = _App != null ? _App.ToMutable() : null;
            }
            instance.AppObjectBlobId = this.AppObjectBlobId;
            instance.EngineObjectId = this.EngineObjectId;
            instance.ContentHash = this.ContentHash;
            if(FileId != Guid.Empty)
            {
                var _File = this.File;
                instance.File = _File != null ? _File.ToMutable() : null;
            }
            instance.Size = this.Size;
            // Privileges comes from the base class and is assigned as it stands.
            instance.Privileges = this.Privileges;

            // The copy ends mutable. Its key fields OwnerId, AppId, FileId and TagsIds are never
            // assigned above, so its related data lives only in _owner, _tags, _app and _file.
            instance.Immutable = false;

            return instance;
        }

        /// <summary>
        /// Returns the related object ID. Implemented to support security related methods.
        /// </summary>
        /// <param name="propertyName">Navigation property name</param>
        /// <returns>Guid.Empty</returns>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            // Ignores propertyName and returns Guid.Empty for every input, including null.
            return Guid.Empty;
        }

        /// <summary>
        /// Returns a list of Tuples. Each tuple consists of a related entity type and the Id of the entity.
        /// On changes to this entity, the related entities should receive an "Entity Item Updated" notification.
        /// </summary>
        /// <returns>List Of(Related entity type, ID)</returns>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // A new empty list on each call, so this entity names no related entities to notify,
            // and changing one result does not affect later calls.
            return new List<Tuple<Type, Guid>>();
        }
        #endregion
    }
}
