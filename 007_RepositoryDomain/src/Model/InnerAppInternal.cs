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
    /// Auto-generated class implementing inner AppInternal
    /// </summary>
    public class InnerAppInternal : AbstractRepositoryRootObject
    {
        #region Properties
		// This flag is used to make the object instances immutable, i.e.
		// the user cannot affect the internal state of the instances. Any
		// attempts to do so will result in an exception.
        public bool Immutable = false;

        // For immutable instances, this is set to a valid instance.
        public ICachedEntity _cache;

        /// <summary>
        /// Unique key of the record; a new instance starts with Guid.Empty, since new Guid() yields
        /// all zeros.
        /// </summary>
        public Guid _id;

        public DateTime _createdDate;

        public DateTime _modifiedDate;

        public string _modifiedByUserName;

        public string _engineObjectType;

        public string _attributes;

        /// <summary>
        /// Foreign key for App. It is not guarded by the Immutable flag and AppIdSetId can change
        /// it even on a locked instance, which changes what App returns from the cache.
        /// </summary>
        public Guid AppId;

        /// <summary>
        /// Used only while the instance is mutable; once locked, App is read from the shared cache
        /// by AppId instead.
        /// </summary>
        public App _app;

        public string _appInternalBlobId;

        public string _name;

        public string _engineObjectId;

        public string _contentHash;

        public Guid FileId;

        /// <summary>
        /// Used only while the instance is mutable; once locked, File is read from the shared cache
        /// by FileId.
        /// </summary>
        public FileReference _file;

        /// <summary>
        /// Starts at -1 in the constructor, so a negative value means no size has been assigned.
        /// </summary>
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
                if (Immutable) { throw InMemorySetException("AppInternal", "id"); } 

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
                if (Immutable) { throw InMemorySetException("AppInternal", "createdDate"); } 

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
                if (Immutable) { throw InMemorySetException("AppInternal", "modifiedDate"); } 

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
                if (Immutable) { throw InMemorySetException("AppInternal", "modifiedByUserName"); } 

                _modifiedByUserName = value;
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
                if (Immutable) { throw InMemorySetException("AppInternal", "engineObjectType"); } 

                _engineObjectType = value;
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
                if (Immutable) { throw InMemorySetException("AppInternal", "attributes"); } 

                _attributes = value;
            }
        }
        
        /// <summary>
        /// Sets the app id.
        /// </summary>
        public void AppIdSetId(Guid id)
        {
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
                    // While locked, the cached App for AppId is returned and _app is ignored, so
                    // this needs _cache to be set on every locked instance.
                    return _cache.Get<App>(AppId);
                }
                return _app;
            }
            set
            {
                if (Immutable) { throw InMemorySetException("AppInternal", "app"); }
                _app = value;
            }
        }
        
        /// <summary>
        /// Gets or sets appInternalBlobId.
        /// </summary>
        public virtual string AppInternalBlobId
        {
            get
            {
                return _appInternalBlobId;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppInternal", "appInternalBlobId"); } 

                _appInternalBlobId = value;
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
                if (Immutable) { throw InMemorySetException("AppInternal", "name"); } 

                _name = value;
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
                if (Immutable) { throw InMemorySetException("AppInternal", "engineObjectId"); } 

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
                if (Immutable) { throw InMemorySetException("AppInternal", "contentHash"); } 

                _contentHash = value;
            }
        }
        
        /// <summary>
        /// Sets the file id.
        /// </summary>
        public void FileIdSetId(Guid id)
        {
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
                    // While locked, the cached file for FileId is returned and _file is ignored.
                    return _cache.Get<FileReference>(FileId);
                }
                return _file;
            }
            set
            {
                if (Immutable) { throw InMemorySetException("AppInternal", "file"); }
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
                if (Immutable) { throw InMemorySetException("AppInternal", "size"); } 

                _size = value;
            }
        }
        #endregion
        #endregion

        #region Constructor

        public InnerAppInternal()
            : base()
        {
            Immutable = false;

                    
        // Every string field starts as "" rather than null, and both dates start at the SQL
        // minimum value the database can store.
        _id = new Guid();
        _createdDate = DateTimeUtilities.SQLMinValue;
        _modifiedDate = DateTimeUtilities.SQLMinValue;
        _modifiedByUserName = "";
        _engineObjectType = "";
        _attributes = "";
        _appInternalBlobId = "";
        _name = "";
        _engineObjectId = "";
        _contentHash = "";
        // -1 means the size is unknown until it is assigned.
        _size = -1;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns this same instance when it is already mutable, so callers may get a shared
        /// object rather than a copy. A locked instance is copied field by field into a new
        /// editable instance. The linked records are copied through their own ToMutable calls.
        /// </summary>
        public InnerAppInternal ToMutable()
        {
            if(!this.Immutable)
            {
                return this;
            }

            var instance = new InnerAppInternal();
            // The cache is carried over so the copy can be locked again later and still resolve
            // its links.
            instance._cache = this._cache;
            instance.ID = this.ID;
            instance.CreatedDate = this.CreatedDate;
            instance.ModifiedDate = this.ModifiedDate;
            instance.ModifiedByUserName = this.ModifiedByUserName;
            instance.EngineObjectType = this.EngineObjectType;
            instance.Attributes = this.Attributes;
            // The link is copied only when an id is set. With AppId empty, the copy keeps a null
            // App even if _app held a value.
            if(AppId != Guid.Empty)
            {
                var _App = this.App;
                // Each setter on the new instance runs while it is still mutable, so none of these
                // assignments throw.
                instance.App = _App != null ? _App.ToMutable() : null;
            }
            instance.AppInternalBlobId = this.AppInternalBlobId;
            instance.Name = this.Name;
            instance.EngineObjectId = this.EngineObjectId;
            instance.ContentHash = this.ContentHash;
            if(FileId != Guid.Empty)
            {
                var _File = this.File;
                instance.File = _File != null ? _File.ToMutable() : null;
            }
            instance.Size = this.Size;
            instance.Privileges = this.Privileges;

            // The new instance already starts mutable; this line makes that explicit after all the
            // copying.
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
            return Guid.Empty;
        }

        /// <summary>
        /// Returns a list of Tuples. Each tuple consists of a related entity type and the Id of the entity.
        /// On changes to this entity, the related entities should receive an "Entity Item Updated" notification.
        /// </summary>
        /// <returns>List Of(Related entity type, ID)</returns>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }
        #endregion
    }
}
