using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{ 
    /// <summary>
    /// RepositoryService entity. When read-only, linked entities are resolved from _cache by their
    /// Id fields. When writable, they come from the backing fields and the Id fields are not
    /// consulted.
    /// </summary>
    public class InnerRepositoryService : AbstractRepositoryRootObject
    {
        ///<summary>
        /// Put to true to make all the properties read-only.
        ///</summary>
        public bool Immutable = false;

        ///<summary>
        /// A link to the readonly cache in which the object lives.
        ///</summary>
        public ICachedEntity _cache;

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public Guid _id;

        /// <summary>
        /// Gets or sets the ID of the RepositoryService.
        /// </summary>
        public override Guid ID { get { return _id; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryService", "id");
                }

                _id = value;
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public DateTime _createdDate;

        /// <summary>
        /// Gets or sets the creation date of the RepositoryService.
        /// </summary>
        public override DateTime CreatedDate { get { return _createdDate; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryService", "createdDate");
                }

                _createdDate = value;
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public DateTime _modifiedDate;

        /// <summary>
        /// Gets or sets the modification date of the RepositoryService.
        /// </summary>
        public override DateTime ModifiedDate { get { return _modifiedDate; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryService", "modifiedDate");
                }

                _modifiedDate = value;
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public string _modifiedByUserName;

        /// <summary>
        /// Gets or sets the name of the user who last modified the RepositoryService.
        /// </summary>
        public override string ModifiedByUserName { get { return _modifiedByUserName; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryService", "modifiedByUserName");
                }

                _modifiedByUserName = value;
            }
        }

        /// <summary>
        /// Adds the CustomPropertyValue ID to the list.
        /// </summary>
        /// <value>The ID of the associated CustomPropertyValue.</value>
        public void CustomPropertiesIdsAddId(Guid id)
        {
            // The id list itself is the lock object, and the cached getter takes the same lock.
            // CustomPropertiesIds must be assigned before this call, because locking a null
            // reference throws.
            lock(CustomPropertiesIds)
            {
                // The Contains check makes adding an existing id do nothing, so the list holds no
                // duplicates.
                if (!CustomPropertiesIds.Contains(id))
                {
                    CustomPropertiesIds.Add(id);
                }
            }
        }
        /// <summary>
        /// Removes the CustomPropertyValue ID from the list.
        /// </summary>
        /// <value>The ID of the associated CustomPropertyValue.</value>
        public void CustomPropertiesIdsDeleteId(Guid id)
        {
            lock(CustomPropertiesIds)
            {
                // Removing an id that isn't present does nothing.
                if (CustomPropertiesIds.Contains(id))
                {
                    CustomPropertiesIds.Remove(id);
                }
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public IList<Guid> CustomPropertiesIds;

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public List<CustomPropertyValue> _customProperties;


        /// <summary>
        /// Read-only: a list built from _cache for the current CustomPropertiesIds, fetched under
        /// the list lock so no add or remove runs during the lookup. Writable: the backing list
        /// itself, which the constructor creates empty.
        /// </summary>
        public virtual List<CustomPropertyValue> CustomProperties 
        {
            get
            {
                if (Immutable) 
                {
                    List<CustomPropertyValue> childList;
                    lock(CustomPropertiesIds)
                    {
                        childList = _cache.Get<CustomPropertyValue>(CustomPropertiesIds);
                    }
                    return childList;
                } 
                else
                {
                    return _customProperties;
                }
            }

            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryService", "customProperties");
                }

                _customProperties = value;
            }
        }

        /// <summary>
        /// Updates the ServerNodeConfiguration reference to a ServerNodeConfiguration with the provided ID.
        /// </summary>
        /// <value>The ID of the associated ServerNodeConfiguration.</value>
        public void ServerNodeConfigurationIdSetId(Guid id)
        {
            // Writes only when the value differs. Guid.Empty is accepted and means no link.
            if (ServerNodeConfigurationId != id)
            {
                ServerNodeConfigurationId = id;
            }
        }

        /// <summary>
        /// Enpty Guid indicates null value.
        /// </summary>
        public Guid ServerNodeConfigurationId;

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public ServerNodeConfiguration _serverNodeConfiguration;

        /// <summary>
        /// Gets or sets the associated ServerNodeConfiguration.
        /// <para>When read-only, the entity is read from the cache.</para>
        /// </summary>
        public virtual ServerNodeConfiguration ServerNodeConfiguration 
        {
            get
            {
                if (Immutable) 
                {
                    // Looked up on every read by ServerNodeConfigurationId.
                    // _serverNodeConfiguration is ignored while read-only.
                    return _cache.Get<ServerNodeConfiguration>(ServerNodeConfigurationId);
                } 
                else
                {
                    return _serverNodeConfiguration;
                }
            }

            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryService", "serverNodeConfiguration");
                }

                _serverNodeConfiguration = value;
            }
        }

        /// <summary>
        /// Updates the Settings reference to a RepositoryServiceSettings with the provided ID.
        /// </summary>
        /// <value>The ID of the associated RepositoryServiceSettings.</value>
        public void SettingsIdSetId(Guid id)
        {
            // Writes only when the value differs. Guid.Empty means no link.
            if (SettingsId != id)
            {
                SettingsId = id;
            }
        }

        /// <summary>
        /// Enpty Guid indicates null value.
        /// </summary>
        public Guid SettingsId;

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public RepositoryServiceSettings _settings;

        /// <summary>
        /// Gets or sets the associated RepositoryServiceSettings.
        /// <para>When read-only, the entity is read from the cache.</para>
        /// </summary>
        public virtual RepositoryServiceSettings Settings 
        {
            get
            {
                if (Immutable) 
                {
                    // Resolved from the cache by SettingsId on each read.
                    return _cache.Get<RepositoryServiceSettings>(SettingsId);
                } 
                else
                {
                    return _settings;
                }
            }

            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryService", "settings");
                }

                _settings = value;
            }
        }

        /// <summary>
        /// Adds the Tag ID to the list.
        /// </summary>
        /// <value>The ID of the associated Tag.</value>
        public void TagsIdsAddId(Guid id)
        {
            // Same locking and no-duplicate rule as CustomPropertiesIdsAddId.
            lock(TagsIds)
            {
                if (!TagsIds.Contains(id))
                {
                    TagsIds.Add(id);
                }
            }
        }
        /// <summary>
        /// Removes the Tag ID from the list.
        /// </summary>
        /// <value>The ID of the associated Tag.</value>
        public void TagsIdsDeleteId(Guid id)
        {
            lock(TagsIds)
            {
                if (TagsIds.Contains(id))
                {
                    TagsIds.Remove(id);
                }
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public IList<Guid> TagsIds;

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public List<Tag> _tags;


        /// <summary>
        /// Read-only: resolved from _cache under the TagsIds lock. Writable: the backing list.
        /// </summary>
        public virtual List<Tag> Tags 
        {
            get
            {
                if (Immutable) 
                {
                    List<Tag> childList;
                    lock(TagsIds)
                    {
                        childList = _cache.Get<Tag>(TagsIds);
                    }
                    return childList;
                } 
                else
                {
                    return _tags;
                }
            }

            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryService", "tags");
                }

                _tags = value;
            }
        }

        /// <summary>
        /// Constructor that sets up GUID, property collections and default property values.
        /// </summary>
        public InnerRepositoryService()
		{
        	// new Guid() is Guid.Empty, not a fresh id.
        	this._id = new Guid();
            this._createdDate = DateTimeUtilities.SQLMinValue;
            this._modifiedDate = DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
        	// The child lists start empty, not null. ToMutable adds to them through the writable
        	// getters and relies on this.
        	this._customProperties = new List<CustomPropertyValue>();
        	this._tags = new List<Tag>();
        }

        /// <summary>
        /// Converts the current object as an instance with all properties available for writing.
        /// </summary>
        public InnerRepositoryService ToMutable()
        {
            // A writable instance is returned without copying.
            if (!this.Immutable) return this; 

            // Only the scalar fields are set here. Links are filled in below once the copy exists.
            var mutable = new InnerRepositoryService
            {
                _cache = this._cache,
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName
            };

            // Reading this.CustomProperties on a read-only source resolves from the cache. Each
            // child is turned into its own writable copy and added to the copy's empty list.
            foreach (var prop in this.CustomProperties)
            {
                mutable.CustomProperties.Add(prop.ToMutable());
            }
            
            // An empty Id skips the cache lookup and leaves the copy's link null. A non-empty Id
            // that the cache doesn't resolve also gives null.
            if (this.ServerNodeConfigurationId != Guid.Empty)
            {
                var r_serverNodeConfiguration = this.ServerNodeConfiguration;
                mutable.ServerNodeConfiguration = r_serverNodeConfiguration != null ? r_serverNodeConfiguration.ToMutable() : null;
            }
            
            // Same rule for Settings: empty Id or no cache hit leaves it null, otherwise a
            // writable copy of the settings is linked.
            if (this.SettingsId != Guid.Empty)
            {
                var r_settings = this.Settings;
                mutable.Settings = r_settings != null ? r_settings.ToMutable() : null;
            }
            
            // Tags are converted one by one, in the order the cache returns them.
            foreach (var prop in this.Tags)
            {
                mutable.Tags.Add(prop.ToMutable());
            }

            // Privileges is shared by reference with the original.
            mutable.Privileges = this.Privileges;
            // Already false since construction; kept last so that no setter above can throw.
            mutable.Immutable = false;

            return mutable;
        }

        /// <summary>
        /// This method should return the GUID of a linked entity. This method is required by the lambda search specification.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            // Always Guid.Empty for any property name.
            return Guid.Empty;
        }
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }
    }
}
