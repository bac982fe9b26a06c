/*
 * Holds one data segment of an app: owner, app and file links, a name, a metadata object string, a
 * blob id, an engine object id, a content hash and a size. The public Immutable flag picks between
 * two modes. In the editable mode, each property uses its backing field. In the frozen mode, every
 * setter throws and Owner, App and File are fetched from _cache by OwnerId, AppId and FileId. The
 * id fields change only through their SetId helpers or by direct assignment, never through the
 * object setters. ToMutable produces an editable copy from a frozen instance.
 */
namespace Repository.Domain.Model
{
    using global::Repository.Domain.Model.Interfaces;
    using Garvovex.Sense.ExtendedFramework;
    public class InnerAppDataSegment : AbstractRepositoryRootObject
    {
        /// <summary>
        /// Starts false. Every setter in this class checks it, so a frozen segment cannot be edited
        /// through properties.
        /// </summary>
        public bool Immutable = false;
        public ICachedEntity _cache;
        public System.Guid _id;
        public System.DateTime _createdDate;
        public System.DateTime _modifiedDate;
        public string _modifiedByUserName;
        /// <summary>
        /// OwnerId, AppId and FileId are read only in frozen mode and by ToMutable. In mutable mode
        /// the getters return the object fields, which may refer to other records.
        /// </summary>
        public System.Guid OwnerId;
        public User _owner;
        public string _metaDataObject;
        public string _appDataSegmentBlobId;
        public string _name;
        public string _engineObjectId;
        public System.Guid AppId;
        public App _app;
        public string _contentHash;
        public System.Guid FileId;
        public FileReference _file;
        public long _size;

        public override System.Guid ID
        {
            get
            {
                return this._id;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AppDataSegment", "id");
                }
                this._id = value;
            }
        }
        public override System.DateTime CreatedDate
        {
            get
            {
                return this._createdDate;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AppDataSegment", "createdDate");
                }
                this._createdDate = value;
            }
        }
        public override System.DateTime ModifiedDate
        {
            get
            {
                return this._modifiedDate;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AppDataSegment", "modifiedDate");
                }
                this._modifiedDate = value;
            }
        }
        public override string ModifiedByUserName
        {
            get
            {
                return this._modifiedByUserName;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AppDataSegment", "modifiedByUserName");
                }
                this._modifiedByUserName = value;
            }
        }
        /// <summary>
        /// Assigns when the id differs. There is no Immutable check, so a frozen segment can be
        /// relinked and the next Owner read resolves the new id.
        /// </summary>
        public void OwnerIdSetId(System.Guid id)
        {
            if (this.OwnerId != id)
            {
                this.OwnerId = id;
            }
        }
        /// <summary>
        /// When frozen, each read returns whatever the cache gives for OwnerId. When mutable, it
        /// returns _owner, which is null until set.
        /// </summary>
        public virtual User Owner
        {
            get
            {
                if (this.Immutable)
                {
                    return this._cache.Get<User>(this.OwnerId);
                }
                return this._owner;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AppDataSegment", "owner");
                }
                this._owner = value;
            }
        }
        public virtual string MetaDataObject
        {
            get
            {
                return this._metaDataObject;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AppDataSegment", "metaDataObject");
                }
                this._metaDataObject = value;
            }
        }
        public virtual string AppDataSegmentBlobId
        {
            get
            {
                return this._appDataSegmentBlobId;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AppDataSegment", "appDataSegmentBlobId");
                }
                this._appDataSegmentBlobId = value;
            }
        }
        public virtual string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AppDataSegment", "name");
                }
                this._name = value;
            }
        }
        public virtual string EngineObjectId
        {
            get
            {
                return this._engineObjectId;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AppDataSegment", "engineObjectId");
                }
                this._engineObjectId = value;
            }
        }
        public void AppIdSetId(System.Guid id)
        {
            if (this.AppId != id)
            {
                this.AppId = id;
            }
        }
        public virtual App App
        {
            get
            {
                if (this.Immutable)
                {
                    return this._cache.Get<App>(this.AppId);
                }
                return this._app;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AppDataSegment", "app");
                }
                this._app = value;
            }
        }
        public virtual string ContentHash
        {
            get
            {
                return this._contentHash;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AppDataSegment", "contentHash");
                }
                this._contentHash = value;
            }
        }
        /// <summary>
        /// Works like the other SetId helpers: a plain id update allowed in both modes that leaves
        /// _file as it was.
        /// </summary>
        public void FileIdSetId(System.Guid id)
        {
            if (this.FileId != id)
            {
                this.FileId = id;
            }
        }
        public virtual FileReference File
        {
            get
            {
                if (this.Immutable)
                {
                    return this._cache.Get<FileReference>(this.FileId);
                }
                return this._file;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AppDataSegment", "file");
                }
                this._file = value;
            }
        }
        /// <summary>
        /// Guarded like the other setters. Its default is -1, not 0.
        /// </summary>
        public virtual long Size
        {
            get
            {
                return this._size;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AppDataSegment", "size");
                }
                this._size = value;
            }
        }
        /// <summary>
        /// Strings start empty, dates at SQLMinValue and _size at -1. The three link ids stay
        /// Guid.Empty, and the linked objects and _cache stay null.
        /// </summary>
        public InnerAppDataSegment()
        {
            this._id = System.Guid.Empty;
            this._createdDate = DateTimeUtilities.SQLMinValue;
            this._modifiedDate = DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            this._metaDataObject = "";
            this._appDataSegmentBlobId = "";
            this._name = "";
            this._engineObjectId = "";
            this._contentHash = "";
            this._size = -1;
        }
        /// <summary>
        /// Returns this when the instance is already editable, so the result may be the caller's
        /// own object. Otherwise a new instance, mutable from its initializer, is filled through
        /// its setters.
        /// </summary>
        public InnerAppDataSegment ToMutable()
        {
            if (!this.Immutable)
            {
                return this;
            }
            InnerAppDataSegment f = new InnerAppDataSegment();
            f._cache = this._cache;
            f.ID = this.ID;
            f.CreatedDate = this.CreatedDate;
            f.ModifiedDate = this.ModifiedDate;
            f.ModifiedByUserName = this.ModifiedByUserName;
            // Each link is copied only when its id is non-empty, and a null cache result becomes
            // null on the copy. For example, with OwnerId set, AppId at Guid.Empty and FileId set,
            // the copy gets Owner and File converted by their ToMutable and App left null. The
            // copy's id fields all stay Guid.Empty.
            if (this.OwnerId != System.Guid.Empty)
            {
                User m = this.Owner;
                f.Owner = m != null ? m.ToMutable() : null;
            }
            f.MetaDataObject = this.MetaDataObject;
            f.AppDataSegmentBlobId = this.AppDataSegmentBlobId;
            f.Name = this.Name;
            f.EngineObjectId = this.EngineObjectId;
            if (this.AppId != System.Guid.Empty)
            {
                App n = this.App;
                f.App = n != null ? n.ToMutable() : null;
            }
            f.ContentHash = this.ContentHash;
            if (this.FileId != System.Guid.Empty)
            {
                FileReference p = this.File;
                f.File = p != null ? p.ToMutable() : null;
            }
            f.Size = this.Size;
            // Privileges is carried over from the base class as read.
            f.Privileges = this.Privileges;
            f.Immutable = false;
            return f;
        }
        /// <summary>
        /// Returns Guid.Empty for any property name.
        /// </summary>
        public override System.Guid GetRelatedObjectID(string propertyName)
        {
            return System.Guid.Empty;
        }
        /// <summary>
        /// Returns a new empty list on each call, so this segment reports no related entities.
        /// </summary>
        public override System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>> GetSecurityRelatedEntities()
        {
            return new System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>>();
        }
    }
}
