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
    /// Auto-generated class implementing inner AppSeedInfo
    /// </summary>
    public class InnerAppSeedInfo : AbstractRepositoryRootObject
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
        /// Foreign key for App. It is not guarded by the Immutable flag and decides which cached
        /// App a locked instance returns.
        /// </summary>
        public Guid AppId;

        public App _app;

        /// <summary>
        /// Separate from the record ID; starts as Guid.Empty.
        /// </summary>
        public Guid _seedId;

        public string _productVersion;

        public bool _legacy;

        #region Public Properties
        public override Guid ID
        {
            get
            {
                return _id;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppSeedInfo", "id"); } 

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
                if (Immutable) { throw InMemorySetException("AppSeedInfo", "createdDate"); } 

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
                if (Immutable) { throw InMemorySetException("AppSeedInfo", "modifiedDate"); } 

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
                if (Immutable) { throw InMemorySetException("AppSeedInfo", "modifiedByUserName"); } 

                _modifiedByUserName = value;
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
        /// Gets or sets App.
        /// </summary>
        public virtual App App
        {
            get
            {
                if (Immutable)
                {
                    // While locked, the App comes from the cache by AppId and _app is ignored.
                    return _cache.Get<App>(AppId);
                }
                return _app;
            }
            set
            {
                if (Immutable) { throw InMemorySetException("AppSeedInfo", "app"); }
                _app = value;
            }
        }
        
        /// <summary>
        /// Gets or sets seedId.
        /// </summary>
        public virtual Guid SeedId
        {
            get
            {
                return _seedId;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppSeedInfo", "seedId"); } 

                _seedId = value;
            }
        }
        
        /// <summary>
        /// Gets or sets productVersion.
        /// </summary>
        public virtual string ProductVersion
        {
            get
            {
                return _productVersion;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppSeedInfo", "productVersion"); } 

                _productVersion = value;
            }
        }
        
        /// <summary>
        /// Gets or sets legacy.
        /// </summary>
        public virtual bool Legacy
        {
            get
            {
                return _legacy;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppSeedInfo", "legacy"); } 

                _legacy = value;
            }
        }
        #endregion
        #endregion

        #region Constructor

        /// <summary>
        /// Strings start as "", dates at the SQL minimum, the seed id as Guid.Empty and Legacy as
        /// false.
        /// </summary>
        public InnerAppSeedInfo()
            : base()
        {
            Immutable = false;

                    
        _id = new Guid();
        _createdDate = DateTimeUtilities.SQLMinValue;
        _modifiedDate = DateTimeUtilities.SQLMinValue;
        _modifiedByUserName = "";
        _seedId = new Guid();
        _productVersion = "";
        _legacy = false;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns this same instance when it is already mutable. Otherwise it makes an editable
        /// copy, converting the cached App through its own ToMutable.
        /// </summary>
        public InnerAppSeedInfo ToMutable()
        {
            if(!this.Immutable)
            {
                return this;
            }

            var instance = new InnerAppSeedInfo();
            instance._cache = this._cache;
            instance.ID = this.ID;
            instance.CreatedDate = this.CreatedDate;
            instance.ModifiedDate = this.ModifiedDate;
            instance.ModifiedByUserName = this.ModifiedByUserName;
            // With an empty AppId the copy's App stays null, even if the source's _app held a
            // value.
            if(AppId != Guid.Empty)
            {
                var _App = this.App;
                instance.App = _App != null ? _App.ToMutable() : null;
            }
            instance.SeedId = this.SeedId;
            instance.ProductVersion = this.ProductVersion;
            instance.Legacy = this.Legacy;
            instance.Privileges = this.Privileges;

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
