/*
 * Holds a service record whose only related entity is its settings object, using the same freeze
 * scheme as the other entity classes. When Immutable is true, setters throw the inherited
 * InMemorySetException result, and the Settings getter fetches from _cache by SettingsId instead
 * of returning _settings. ToMutable turns a frozen instance back into an editable copy.
 */
using System;
using System.Collections.Generic;

using Garvovex.Sense.ExtendedFramework;


using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
    public class InnerOdagService : AbstractRepositoryRootObject
    {
        
        public bool Immutable;

        
        public ICachedEntity _cache;

        public System.Guid _id;
        public System.DateTime _createdDate;
        public System.DateTime _modifiedDate;
        public string _modifiedByUserName;
        /// <summary>
        /// SettingsId keys the frozen lookup and _settings is the editable-mode object; nothing
        /// here keeps the two in step.
        /// </summary>
        public System.Guid SettingsId;
        public OdagServiceSettings _settings;

        
        public override System.Guid ID
        {
            get
            {
                return this._id;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagService", "id");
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
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagService", "createdDate");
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
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagService", "modifiedDate");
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
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagService", "modifiedByUserName");
                }
                this._modifiedByUserName = value;
            }
        }

        
        /// <summary>
        /// Writes only on change and ignores Immutable, so it can retarget the frozen Settings
        /// lookup.
        /// </summary>
        public void SettingsIdSetId(System.Guid id)
        {
            if ((this.SettingsId != id))
            {
                this.SettingsId = id;
            }
        }

        
        public virtual OdagServiceSettings Settings
        {
            get
            {
                if ((this.Immutable == true))
                {
                    // Frozen reads go to the cache on every call; a null _cache throws
                    // NullReferenceException here.
                    return this._cache.Get<OdagServiceSettings>(this.SettingsId);
                }
                return this._settings;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagService", "settings");
                }
                this._settings = value;
            }
        }

        
        /// <summary>
        /// Dates start at DateTimeUtilities.SQLMinValue and the user name starts non-null.
        /// SettingsId, _settings and _cache keep their defaults, and the instance starts editable.
        /// </summary>
        public InnerOdagService()
        {
            this._id = new System.Guid();
            this._createdDate = DateTimeUtilities.SQLMinValue;
            this._modifiedDate = DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
        }

        
        /// <summary>
        /// Returns this when already editable, not a copy. For a frozen source it builds a new
        /// editable instance that shares the cache, and it copies the scalars and Privileges.
        /// Settings is converted with its ToMutable only when SettingsId is not Guid.Empty, and ?.
        /// passes a null lookup through. The copy's SettingsId is not assigned.
        /// </summary>
        public InnerOdagService ToMutable()
        {
            if ((Immutable == false))
            {
                return this;
            }
            InnerOdagService retval = new InnerOdagService();

            retval._cache = this._cache;

            retval.ID = this.ID;
            retval.CreatedDate = this.CreatedDate;
            retval.ModifiedDate = this.ModifiedDate;
            retval.ModifiedByUserName = this.ModifiedByUserName;
            if ((SettingsId != System.Guid.Empty))
            {
                OdagServiceSettings tmpSettings = this.Settings;
                retval.Settings = tmpSettings?.ToMutable();
            }
            retval.Privileges = this.Privileges;

            retval.Immutable = false;

            return retval;
        }

        /// <summary>
        /// Ignores the argument and always returns Guid.Empty.
        /// </summary>
        public override System.Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// A new empty list per call.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }
    }
}
