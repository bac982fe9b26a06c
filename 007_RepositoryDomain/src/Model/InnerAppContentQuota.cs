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
    /// Auto-generated class implementing inner AppContentQuota
    /// </summary>
    public class InnerAppContentQuota : AbstractRepositoryRootObject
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
        /// Ids of the linked custom property values. They act as the lock object and the cache key
        /// list while the instance is locked, and they are not created in the constructor.
        /// </summary>
        public IList<Guid> CustomPropertiesIds;

        /// <summary>
        /// Used only while mutable; starts empty so ToMutable can append to the copy.
        /// </summary>
        public List<CustomPropertyValue> _customProperties;

        /// <summary>
        /// -1 in the constructor marks a quota that has not been set.
        /// </summary>
        public long _maxFileSize;

        public long _maxLibrarySize;

        #region Public Properties
        public override Guid ID
        {
            get
            {
                return _id;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppContentQuota", "id"); } 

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
                if (Immutable) { throw InMemorySetException("AppContentQuota", "createdDate"); } 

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
                if (Immutable) { throw InMemorySetException("AppContentQuota", "modifiedDate"); } 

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
                if (Immutable) { throw InMemorySetException("AppContentQuota", "modifiedByUserName"); } 

                _modifiedByUserName = value;
            }
        }
        

        /// <summary>
        /// Helper method for adding CustomProperties to the instance.
        /// </summary>
        public void CustomPropertiesIdsAddId(Guid id)
        {
            // Adds under a lock on the id list. An id already present is skipped, so the list
            // holds no duplicates.
            lock (CustomPropertiesIds)
            {
                if (!CustomPropertiesIds.Contains(id))
                {
                    CustomPropertiesIds.Add(id);
                }
            }
        }

        /// <summary>
        /// Helper method for removing CustomProperties from the instance.
        /// </summary>
        public void CustomPropertiesIdsDeleteId(Guid id)
        {
            lock (CustomPropertiesIds)
            {
                if (CustomPropertiesIds.Contains(id))
                {
                    CustomPropertiesIds.Remove(id);
                }
            }
        }


        /// <summary>
        /// Gets or sets customProperties.
        /// </summary>
        public virtual List<CustomPropertyValue> CustomProperties
        {
            get
            {
                if (Immutable)
                {
                    // Locked instances read values from the cache by the current ids, under the
                    // same lock used by add and delete.
                    lock (CustomPropertiesIds)
                    {
                        return _cache.Get<CustomPropertyValue>(CustomPropertiesIds);
                    }
                }
                return _customProperties;
            }
            set
            {
                if (Immutable) { throw InMemorySetException("AppContentQuota", "customProperties"); }
                _customProperties = value;
            }
        }
        
        /// <summary>
        /// Gets or sets maxFileSize.
        /// </summary>
        public virtual long MaxFileSize
        {
            get
            {
                return _maxFileSize;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppContentQuota", "maxFileSize"); } 

                _maxFileSize = value;
            }
        }
        
        /// <summary>
        /// Gets or sets maxLibrarySize.
        /// </summary>
        public virtual long MaxLibrarySize
        {
            get
            {
                return _maxLibrarySize;
            }
                 set
            {
                if (Immutable) { throw InMemorySetException("AppContentQuota", "maxLibrarySize"); } 

                _maxLibrarySize = value;
            }
        }
        #endregion
        #endregion

        #region Constructor

        /// <summary>
        /// Builds an editable, empty quota: dates at the SQL minimum, both limits at -1, and an
        /// empty value list.
        /// </summary>
        public InnerAppContentQuota()
            : base()
        {
            Immutable = false;

                    
        _id = new Guid();
        _createdDate = DateTimeUtilities.SQLMinValue;
        _modifiedDate = DateTimeUtilities.SQLMinValue;
        _modifiedByUserName = "";
        _customProperties = new List<CustomPropertyValue>();
        _maxFileSize = -1;
        _maxLibrarySize = -1;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns this same instance when it is already mutable. Otherwise it copies the quota,
        /// turning each cached custom property value into its own editable copy.
        /// </summary>
        public InnerAppContentQuota ToMutable()
        {
            if(!this.Immutable)
            {
                return this;
            }

            var instance = new InnerAppContentQuota();
            instance._cache = this._cache;
            instance.ID = this.ID;
            instance.CreatedDate = this.CreatedDate;
            instance.ModifiedDate = this.ModifiedDate;
            instance.ModifiedByUserName = this.ModifiedByUserName;
            // Reads through the locked getter, so the values come from the cache and not from
            // _customProperties.
            foreach(var item in CustomProperties)
            {
                instance.CustomProperties.Add(item.ToMutable());
            }
            instance.MaxFileSize = this.MaxFileSize;
            instance.MaxLibrarySize = this.MaxLibrarySize;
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
