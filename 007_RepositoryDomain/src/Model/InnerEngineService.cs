/*
 * An engine-service entity that works in two modes, chosen by the Immutable flag. When mutable,
 * its properties read and write backing fields directly, and related entities (custom property
 * values, settings, server node configuration, tags) are held as object references. When
 * immutable, each property setter throws the exception built by InMemorySetException, and related
 * entities are looked up in the shared _cache using the stored id fields. ToMutable turns an
 * immutable instance into a mutable copy, calling ToMutable on each related entity. The id lists
 * are locked on themselves, so adding or removing ids never interleaves with a cache read of the
 * same list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
    public class InnerEngineService : AbstractRepositoryRootObject
    {
        /// <summary>
        /// Defaults to false, so a newly constructed instance is mutable and its setters accept
        /// values.
        /// </summary>
        public bool Immutable = false;

        /// <summary>
        /// Only read while Immutable is true, so it must be assigned before any related-entity
        /// getter runs on an immutable instance.
        /// </summary>
        public ICachedEntity _cache;

        public Guid _id = Guid.Empty;

        public DateTime _createdDate = DateTimeUtilities.SQLMinValue;

        public DateTime _modifiedDate = DateTimeUtilities.SQLMinValue;

        public string _modifiedByUserName = "";

        /// <summary>
        /// Has no initializer, yet the add and delete helpers and the immutable CustomProperties
        /// getter lock on it. It must be assigned before they are called, because locking on null
        /// throws ArgumentNullException.
        /// </summary>
        public IList<Guid> CustomPropertiesIds;

        public List<CustomPropertyValue> _customProperties = new List<CustomPropertyValue>();

        public Guid SettingsId = Guid.Empty;
        public EngineServiceSettings _settings;

        public Guid ServerNodeConfigurationId = Guid.Empty;
        public ServerNodeConfiguration _serverNodeConfiguration;

        public IList<Guid> TagsIds; // ID of Tags that this entity is linked with

        public List<Tag> _tags = new List<Tag>(); // Tags that this entity is linked with

        public override Guid ID
        {
           get { return _id; }
           set
           {
               if(Immutable)
               {
                   throw InMemorySetException("EngineService", "id");
               }
                _id = value; 
           }
        }

        public override DateTime CreatedDate
        {
            get { return _createdDate; }
            set
            {
                if(Immutable)
                {
                    throw InMemorySetException("EngineService", "createdDate");
                }
                _createdDate = value; 
            }
        }

        public override DateTime ModifiedDate
        {
            get { return _modifiedDate; }
            set
            {
                if(Immutable)
                {
                    throw InMemorySetException("EngineService", "modifiedDate");
                }
                _modifiedDate = value; 
            }
        }

        public override string ModifiedByUserName
        {
            get { return _modifiedByUserName; }
            set
            {
                if(Immutable)
                {
                    throw InMemorySetException("EngineService", "modifiedByUserName");
                }
                _modifiedByUserName = value; 
            }
        }

        /// <summary>
        /// Adds the id only if it is absent, so the list holds each id at most once. No Immutable
        /// check applies here.
        /// </summary>
        public void CustomPropertiesIdsAddId(Guid id) {
            lock (CustomPropertiesIds) {
                if (!CustomPropertiesIds.Contains(id)) {
                    CustomPropertiesIds.Add(id);
                }
            }
        }

        public void CustomPropertiesIdsDeleteId(Guid id) {
            lock (CustomPropertiesIds) {
                if (CustomPropertiesIds.Contains(id)) {
                    CustomPropertiesIds.Remove(id);
                }
            }
        }

        /// <summary>
        /// Mutable instances return the live _customProperties list, so callers can add to it.
        /// Immutable instances return whatever the cache yields for the current ids.
        /// </summary>
        public virtual List<CustomPropertyValue> CustomProperties
        {
            get {
                if (!Immutable) {
                    return _customProperties;
                }
                lock (CustomPropertiesIds) {
                    return _cache.Get<CustomPropertyValue>(CustomPropertiesIds);
                }
            }            
            set
            {
                if(Immutable)
                {
                    throw InMemorySetException("EngineService", "customProperties");
                }
                _customProperties = value; 
            }
        }

        /// <summary>
        /// Changes only the stored id that the immutable Settings getter uses. The _settings
        /// reference is left as it is.
        /// </summary>
        public void SettingsIdSetId(Guid id)
        {
            if (SettingsId != id)
            {
                SettingsId = id;
            }
        }

        public virtual EngineServiceSettings Settings
        {
            // In immutable mode the result depends only on SettingsId, so an id with no cached
            // entry returns whatever _cache.Get gives for it.
            get { return Immutable ? _cache.Get<EngineServiceSettings>(SettingsId) : _settings; }            
            set
            {
                if(Immutable)
                {
                    throw InMemorySetException("EngineService", "settings");
                }
                _settings = value; 
            }
        }

        public void ServerNodeConfigurationIdSetId(Guid id)
        {
            if (ServerNodeConfigurationId != id)
            {
                ServerNodeConfigurationId = id;
            }
        }

        public virtual ServerNodeConfiguration ServerNodeConfiguration
        {
            get { return Immutable ? _cache.Get<ServerNodeConfiguration>(ServerNodeConfigurationId) : _serverNodeConfiguration; }            
            set
            {
                if(Immutable)
                {
                    throw InMemorySetException("EngineService", "serverNodeConfiguration");
                }
                _serverNodeConfiguration = value; 
            }
        }

        /// <summary>
        /// Works like the custom-property helper: an id already present is ignored, and deleting an
        /// absent id does nothing.
        /// </summary>
        public void TagsIdsAddId(Guid id) {
            lock (TagsIds) {
                if (!TagsIds.Contains(id)) {
                    TagsIds.Add(id);
                }
            }
        }

        public void TagsIdsDeleteId(Guid id) {
            lock (TagsIds) {
                if (TagsIds.Contains(id)) {
                    TagsIds.Remove(id);
                }
            }
        }

        public virtual List<Tag> Tags
        {
            get {
                if (!Immutable) {
                    return _tags;
                }
                lock (TagsIds) {
                    return _cache.Get<Tag>(TagsIds);
                }
            }
            
            set
            {
                if(Immutable)
                {
                    throw InMemorySetException("EngineService", "tags");
                }
                _tags = value; 
            }
        }

        public InnerEngineService() : base()
        {
       
        }

        /// <summary>
        /// Returns the same instance when already mutable. Otherwise it copies scalar values,
        /// related entities and Privileges into a fresh instance.
        /// </summary>
        public InnerEngineService ToMutable()
        {
            // if the instance is already mutable, we can't do anything here:
            if(!Immutable)
            {
                return this;
            }

            // lets return an mutable clone of the current immutable object
            var clone = new InnerEngineService();
            // The cache will always be the same since all instances are cached
            clone._cache = _cache;
            
            // The clone's Immutable is still false at this point, so these setters do not throw.
            clone.ID = ID;
            clone.CreatedDate = CreatedDate;
            clone.ModifiedDate = ModifiedDate;
            clone.ModifiedByUserName = ModifiedByUserName;
            // The source collection is read from the cache, because this instance is immutable
            // here. Each item is added to the clone's initially empty _customProperties list.
            foreach (var entity in CustomProperties) {
                clone.CustomProperties.Add(entity.ToMutable());
            }
            // Settings is resolved only when an id is stored. If the cache returns null, the
            // null-conditional call leaves clone.Settings null.
            if (SettingsId != Guid.Empty)
            {
                var related = Settings;
                clone.Settings = related?.ToMutable();
            }
            if (ServerNodeConfigurationId != Guid.Empty)
            {
                var related = ServerNodeConfiguration;
                clone.ServerNodeConfiguration = related?.ToMutable();
            }
            foreach (var entity in Tags) {
                clone.Tags.Add(entity.ToMutable());
            }
            // Privileges is assigned as the same reference rather than converted with ToMutable.
            clone.Privileges = Privileges;
            clone.Immutable = false;
            
            return clone;
        }

        /// <summary>
        /// Returns Guid.Empty for every property name.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName) {
            return Guid.Empty;
        }

        /// <summary>
        /// Returns a new empty list on each call, so this entity reports no security-related
        /// entities.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities() {
            return new List<Tuple<Type, Guid>>();
        }
    }
}
