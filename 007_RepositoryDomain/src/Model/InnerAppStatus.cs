using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime;
using Newtonsoft.Json;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model.Interfaces;


namespace Repository.Domain.Model
{
    /// <summary>
    /// Auto-generated class implementing inner AppStatus
    /// </summary>
    public class InnerAppStatus : AbstractRepositoryRootObject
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
        /// Foreign key for App. It is not guarded by the Immutable flag and selects the cached App
        /// while the instance is locked.
        /// </summary>
        public Guid AppId;

        public App _app;

        /// <summary>
        /// Not set in the constructor, so it starts at the enum's zero value, and StatusValue
        /// starts at 0.
        /// </summary>
        public StatusTypeEnum _statusType;

        public int _statusValue;

        public string _statusMessage;

        #region Public Properties
        public override Guid ID
        {
            get
            {
                return _id;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppStatus", "id"); } 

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
                if (Immutable) { throw InMemorySetException("AppStatus", "createdDate"); } 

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
                if (Immutable) { throw InMemorySetException("AppStatus", "modifiedDate"); } 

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
                if (Immutable) { throw InMemorySetException("AppStatus", "modifiedByUserName"); } 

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
        /// Gets or sets app.
        /// </summary>
        public virtual App App
        {
            get
            {
                if (Immutable)
                {
                    // While locked, the App is resolved from the cache by AppId rather than taken
                    // from _app.
                    return _cache.Get<App>(AppId);
                }
                return _app;
            }
            set
            {
                if (Immutable) { throw InMemorySetException("AppStatus", "app"); }
                _app = value;
            }
        }
        
        /// <summary>
        /// Gets or sets statusType.
        /// </summary>
        public virtual StatusTypeEnum StatusType
        {
            get
            {
                return _statusType;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppStatus", "statusType"); } 

                _statusType = value;
            }
        }
        
        /// <summary>
        /// Gets or sets statusValue.
        /// </summary>
        public virtual int StatusValue
        {
            get
            {
                return _statusValue;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppStatus", "statusValue"); } 

                _statusValue = value;
            }
        }
        
        /// <summary>
        /// Gets or sets statusMessage.
        /// </summary>
        public virtual string StatusMessage
        {
            get
            {
                return _statusMessage;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppStatus", "statusMessage"); } 

                _statusMessage = value;
            }
        }
        #endregion
        #endregion

        #region Constructor

        /// <summary>
        /// Only the strings and dates get explicit defaults; the status type and value keep their
        /// zero defaults.
        /// </summary>
        public InnerAppStatus()
            : base()
        {
            Immutable = false;

                    
        _id = new Guid();
        _createdDate = DateTimeUtilities.SQLMinValue;
        _modifiedDate = DateTimeUtilities.SQLMinValue;
        _modifiedByUserName = "";
        _statusMessage = "";
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns this same instance when it is already mutable. Otherwise it makes an editable
        /// copy with the same status fields and an editable App resolved from the cache.
        /// </summary>
        public InnerAppStatus ToMutable()
        {
            if(!this.Immutable)
            {
                return this;
            }

            var instance = new InnerAppStatus();
            instance._cache = this._cache;
            instance.ID = this.ID;
            instance.CreatedDate = this.CreatedDate;
            instance.ModifiedDate = this.ModifiedDate;
            instance.ModifiedByUserName = this.ModifiedByUserName;
            // The App is copied only when AppId is set; otherwise the copy's App stays null.
            if(AppId != Guid.Empty)
            {
                var _App = this.App;
                instance.App = _App != null ? _App.ToMutable() : null;
            }
            instance.StatusType = this.StatusType;
            instance.StatusValue = this.StatusValue;
            instance.StatusMessage = this.StatusMessage;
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
