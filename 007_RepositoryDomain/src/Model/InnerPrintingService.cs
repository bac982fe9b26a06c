/*
 * Holds a printing service record with two single related entities, Settings and
 * ServerNodeConfiguration, and two related lists, custom property values and tags. When Immutable
 * is true, setters throw the inherited InMemorySetException result and navigation getters resolve
 * from _cache. Single items are looked up by their Id field; lists are read by their Id list under
 * a lock on that list. The AddId and DeleteId helpers keep each Id list free of duplicates under
 * the same lock. ToMutable builds an editable copy, converting each related item with its own
 * ToMutable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Garvovex.Sense.ExtendedFramework;


using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
    
    
    
    public class InnerPrintingService : AbstractRepositoryRootObject
    {
        
        public bool Immutable;

        
        public ICachedEntity _cache;

        public System.Guid _id;
        public System.DateTime _createdDate;
        public System.DateTime _modifiedDate;
        public string _modifiedByUserName;
        /// <summary>
        /// The Id lists are never created in this class, so they stay null until assigned from
        /// outside. AddId, DeleteId and frozen list reads all lock on the list object and throw if
        /// it is null.
        /// </summary>
        public IList<System.Guid> CustomPropertiesIds;
        /// <summary>
        /// Unlike the Id lists, the object lists are created empty by the constructor, which is
        /// what lets ToMutable add to the copy's lists directly.
        /// </summary>
        public List<CustomPropertyValue> _customProperties;
        public System.Guid SettingsId;
        public PrintingServiceSettings _settings;
        public System.Guid ServerNodeConfigurationId;
        public ServerNodeConfiguration _serverNodeConfiguration;
        public IList<System.Guid> TagsIds;
        public List<Tag> _tags;

        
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
                    throw InMemorySetException("PrintingService", "id");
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
                    throw InMemorySetException("PrintingService", "createdDate");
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
                    throw InMemorySetException("PrintingService", "modifiedDate");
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
                    throw InMemorySetException("PrintingService", "modifiedByUserName");
                }
                this._modifiedByUserName = value;
            }
        }

        
        /// <summary>
        /// Adds the id only if absent. It runs under the list's lock, so a concurrent DeleteId or
        /// frozen read on the same list waits. Example: with ids [a, b], AddId(a) leaves [a, b] and
        /// AddId(c) gives [a, b, c].
        /// </summary>
        public void CustomPropertiesIdsAddId(System.Guid id)
        {
            lock (this.CustomPropertiesIds)
            {
                if ((this.CustomPropertiesIds.Contains(id) == false))
                {
                    this.CustomPropertiesIds.Add(id);
                }
            }
        }

        
        /// <summary>
        /// Removes the id if present; an absent id is a no-op. Remove drops only the first match,
        /// which is enough while every addition goes through AddId and the list therefore holds no
        /// duplicates.
        /// </summary>
        public void CustomPropertiesIdsDeleteId(System.Guid id)
        {
            lock (this.CustomPropertiesIds)
            {
                if (this.CustomPropertiesIds.Contains(id))
                {
                    this.CustomPropertiesIds.Remove(id);
                }
            }
        }

        /// <summary>
        /// Navigation property. Can be populated through LazyLoading or EagerLoading.
        /// </summary>
        public virtual List<CustomPropertyValue> CustomProperties
     {
         
            get
            {
                List<CustomPropertyValue> retval;
                if ((this.Immutable == true))
                {
                    // Holding the lock during the cache call keeps AddId and DeleteId from
                    // changing the id list while the cache reads it; direct writes to the public
                    // list are not covered.
                    lock (this.CustomPropertiesIds)
                    {
                        retval = this._cache.Get<CustomPropertyValue>(this.CustomPropertiesIds);
                    }
                }
                else
                {
                    // Editable mode returns the stored list itself, so callers adding to it change
                    // this instance's contents.
                    return this._customProperties;
                }
                return retval;
            }

            set
            {
             
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("PrintingService", "customProperties");
                }
                this._customProperties = value;
            }
        }

        
        /// <summary>
        /// Compare-then-assign, not guarded by Immutable; it retargets the frozen Settings lookup.
        /// </summary>
        public void SettingsIdSetId(System.Guid id)
        {
            if ((this.SettingsId != id))
            {
                this.SettingsId = id;
            }
        }

        /// <summary>
        /// Navigation property. Can be populated through LazyLoading or EagerLoading.
        /// </summary>
        public virtual PrintingServiceSettings Settings
     {
         
            get
            {
                if ((this.Immutable == true))
                {
                    // Frozen single-item lookups go to _cache by Id on each read;
                    // ServerNodeConfiguration below works the same way.
                    return this._cache.Get<PrintingServiceSettings>(this.SettingsId);
                }
                return this._settings;
            }

            set
            {
             
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("PrintingService", "settings");
                }
                this._settings = value;
            }
        }

        
        public void ServerNodeConfigurationIdSetId(System.Guid id)
        {
            if ((this.ServerNodeConfigurationId != id))
            {
                this.ServerNodeConfigurationId = id;
            }
        }

        /// <summary>
        /// Navigation property. Can be populated through LazyLoading or EagerLoading.
        /// </summary>
        public virtual ServerNodeConfiguration ServerNodeConfiguration
     {
         
            get
            {
                if ((this.Immutable == true))
                {
                    return this._cache.Get<ServerNodeConfiguration>(this.ServerNodeConfigurationId);
                }
                return this._serverNodeConfiguration;
            }

            set
            {
             
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("PrintingService", "serverNodeConfiguration");
                }
                this._serverNodeConfiguration = value;
            }
        }

        
        /// <summary>
        /// Same add-if-absent rule and lock as CustomPropertiesIdsAddId, applied to TagsIds.
        /// </summary>
        public void TagsIdsAddId(System.Guid id)
        {
            lock (this.TagsIds)
            {
                if ((this.TagsIds.Contains(id) == false))
                {
                    this.TagsIds.Add(id);
                }
            }
        }

        
        /// <summary>
        /// Same remove-if-present rule as CustomPropertiesIdsDeleteId.
        /// </summary>
        public void TagsIdsDeleteId(System.Guid id)
        {
            lock (this.TagsIds)
            {
                if (this.TagsIds.Contains(id))
                {
                    this.TagsIds.Remove(id);
                }
            }
        }

        /// <summary>
        /// Navigation property. Can be populated through LazyLoading or EagerLoading.
        /// </summary>
        public virtual List<Tag> Tags
     {
         
            get
            {
                List<Tag> retval;
                if ((this.Immutable == true))
                {
                    // Same locked cache read as CustomProperties, keyed by TagsIds and typed as
                    // Tag.
                    lock (this.TagsIds)
                    {
                        retval = this._cache.Get<Tag>(this.TagsIds);
                    }
                }
                else
                {
                    return this._tags;
                }
                return retval;
            }

            set
            {
             
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("PrintingService", "tags");
                }
                this._tags = value;
            }
        }

        
        /// <summary>
        /// Creates the two object lists empty but leaves both Id lists, both single Ids and _cache
        /// at their defaults. The instance starts editable.
        /// </summary>
        public InnerPrintingService()
        {
            this._id = new System.Guid();
            this._createdDate = DateTimeUtilities.SQLMinValue;
            this._modifiedDate = DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            this._customProperties = new List<CustomPropertyValue>();
            this._tags = new List<Tag>();
        }

        
        /// <summary>
        /// Returns this when already editable. Otherwise it builds an editable copy that shares the
        /// cache reference and Privileges value, with related items converted by their own
        /// ToMutable. The copy's Id fields and Id lists are not assigned.
        /// </summary>
        public InnerPrintingService ToMutable()
        {
            if ((Immutable == false))
            {
                return this;
            }
            InnerPrintingService retval = new InnerPrintingService();

            retval._cache = this._cache;

            retval.ID = this.ID;
            retval.CreatedDate = this.CreatedDate;
            retval.ModifiedDate = this.ModifiedDate;
            retval.ModifiedByUserName = this.ModifiedByUserName;
            // Reading this.CustomProperties on the frozen source takes the lock on
            // CustomPropertiesIds and fetches the list from _cache, so that Id list must be
            // non-null here.
            foreach (CustomPropertyValue tmp in this.CustomProperties)
            {
                // Because the copy is editable, retval.CustomProperties is the empty list the
                // constructor created, so Add fills the copy's own _customProperties.
                retval.CustomProperties.Add(tmp.ToMutable());
            }
            // Single related items are copied only when their Id is not Guid.Empty, and ?. keeps a
            // null cache result null.
            if ((SettingsId != System.Guid.Empty))
            {
                PrintingServiceSettings tmpSettings = this.Settings;
                retval.Settings = tmpSettings?.ToMutable();
            }
            if ((ServerNodeConfigurationId != System.Guid.Empty))
            {
                ServerNodeConfiguration tmpServerNodeConfiguration = this.ServerNodeConfiguration;
                retval.ServerNodeConfiguration = tmpServerNodeConfiguration?.ToMutable();
            }
            // Tags are converted the same way as custom property values: read through the frozen
            // source's locked lookup on TagsIds and added to the copy's constructor-made list.
            foreach (Tag tmp in this.Tags)
            {
                retval.Tags.Add(tmp.ToMutable());
            }
            retval.Privileges = this.Privileges;

            retval.Immutable = false;

            return retval;
        }

        /// <summary>
        /// Returns Guid.Empty for any property name; the argument is not used.
        /// </summary>
        public override System.Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// A new empty list per call, reporting no security-related entities.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }
    }
}
