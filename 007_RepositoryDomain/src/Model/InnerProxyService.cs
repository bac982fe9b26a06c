/*
 * Holds a proxy-service root record together with its custom properties, tags, certificates,
 * settings and server-node configuration. Single relations follow the two-mode pattern: backing
 * fields while Immutable is false, and cache lookups by SettingsId or ServerNodeConfigurationId
 * once it is true. Collection relations pair an object list, used in mutable mode, with an id
 * list, used in immutable mode. The ...AddId and ...DeleteId methods maintain those id lists under
 * a lock on the list itself, and the frozen getters take the same lock while the cache resolves
 * the ids. ToMutable builds an editable deep copy of a frozen instance.
 */
using Repository.Domain.Model.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.ExtendedFramework;

namespace Repository.Domain.Model
{
    public class InnerProxyService : AbstractRepositoryRootObject
    {
        /// <summary>
        /// Starts false; when true, setters throw, and the collection and relation getters switch
        /// from the object fields to _cache lookups by id.
        /// </summary>
        public bool Immutable = false;

        public ICachedEntity _cache;

        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;

        /// <summary>
        /// Read only on the immutable path, while _customProperties serves the mutable path. The
        /// constructor does not create this list, so it must be assigned before the AddId, DeleteId
        /// or frozen getter calls lock on it.
        /// </summary>
        public IList<Guid> CustomPropertiesIds;
        public List<CustomPropertyValue> _customProperties;

        public Guid SettingsId;
        public ProxyServiceSettings _settings;

        public Guid ServerNodeConfigurationId;
        public ServerNodeConfiguration _serverNodeConfiguration;

        /// <summary>
        /// Same split as CustomPropertiesIds: the ids serve frozen reads, and _tags, created in the
        /// constructor, serves editable use.
        /// </summary>
        public IList<Guid> TagsIds;
        public List<Tag> _tags;

        /// <summary>
        /// Neither this list nor ProxyServiceCertificatesIds is created in the constructor, so both
        /// start null until assigned.
        /// </summary>
        public List<ProxyServiceCertificate> _ProxyServiceCertificates;
        public IList<Guid> ProxyServiceCertificatesIds;

        public override Guid ID
        {
            get
            {
                return _id;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyService", "id");
                }
                _id = value;
            }
        }
        public override DateTime CreatedDate
        {
            get
            {
                return _createdDate;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyService", "createdDate");
                }
                _createdDate = value;
            }
        }
        public override DateTime ModifiedDate
        {
            get
            {
                return _modifiedDate;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyService", "modifiedDate");
                }
                _modifiedDate = value;
            }
        }
        public override string ModifiedByUserName
        {
            get
            {
                return _modifiedByUserName;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyService", "modifiedByUserName");
                }
                _modifiedByUserName = value;
            }
        }

        /// <summary>
        /// Adds the id only if absent, so the list never holds duplicates through this method. The
        /// lock is on the list instance, which serialises this call with DeleteId and the frozen
        /// CustomProperties read.
        /// </summary>
        public void CustomPropertiesIdsAddId(Guid id)
        {
            lock(CustomPropertiesIds)
            {
                if (!CustomPropertiesIds.Contains(id)) {
                    CustomPropertiesIds.Add(id);
                }
            }
        }
        /// <summary>
        /// Removing an id that is not present is a no-op; the Contains check and the removal run
        /// under one lock, so no other locked call can come between them.
        /// </summary>
        public void CustomPropertiesIdsDeleteId(Guid id)
        {
            lock(CustomPropertiesIds)
            {
                if (CustomPropertiesIds.Contains(id)) {
                    CustomPropertiesIds.Remove(id);
                }
            }
        }
        /// <summary>
        /// In mutable mode it returns the field itself, so callers edit the object's own list. In
        /// frozen mode it takes the lock and asks _cache for all ids at once, passing the list
        /// while no locked add or delete can change it.
        /// </summary>
        public virtual List<CustomPropertyValue> CustomProperties
        {
            get
            {
                List<CustomPropertyValue> result;
                if (Immutable)
                {
                    lock(CustomPropertiesIds)
                    {
                        result = _cache.Get<CustomPropertyValue>(CustomPropertiesIds);
                    }
                }
                else
                {
                    return _customProperties;
                }
                return result;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyService", "customProperties");
                }
                _customProperties = value;
            }
        }

        /// <summary>
        /// Changes the id with no Immutable check, so even a frozen instance can be redirected to
        /// another cached settings object.
        /// </summary>
        public void SettingsIdSetId(Guid id)
        {
            if (SettingsId != id)
            {
                SettingsId = id;
            }
        }
        public virtual ProxyServiceSettings Settings
        {
            get
            {
                if (Immutable)
                {
                    return _cache.Get<ProxyServiceSettings>(SettingsId);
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
                    throw InMemorySetException("ProxyService", "settings");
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
            get
            {
                if (Immutable)
                {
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
                    throw InMemorySetException("ProxyService", "serverNodeConfiguration");
                }
                _serverNodeConfiguration = value;
            }
        }

        /// <summary>
        /// Adds a tag id only if it is not already present, under the same lock used by
        /// TagsIdsDeleteId and the frozen Tags getter.
        /// </summary>
        public void TagsIdsAddId(Guid id)
        {
            lock(TagsIds)
            {
                if (!TagsIds.Contains(id)) {
                    TagsIds.Add(id);
                }
            }
        }
        public void TagsIdsDeleteId(Guid id)
        {
            lock(TagsIds)
            {
                if (TagsIds.Contains(id)) {
                    TagsIds.Remove(id);
                }
            }
        }
        /// <summary>
        /// Editable objects expose the _tags list directly; frozen objects build the result from
        /// _cache under the TagsIds lock.
        /// </summary>
        public virtual List<Tag> Tags
        {
            get
            {
                List<Tag> result;
                if (Immutable)
                {
                    lock(TagsIds)
                    {
                        result = _cache.Get<Tag>(TagsIds);
                    }
                }
                else
                {
                    return _tags;
                }
                return result;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyService", "tags");
                }
                _tags = value;
            }
        }

        /// <summary>
        /// The getter follows the same pattern as Tags. Because _ProxyServiceCertificates is not
        /// created in the constructor, an editable instance returns null here until a list is
        /// assigned.
        /// </summary>
        public virtual List<ProxyServiceCertificate> ProxyServiceCertificates
        {
            get
            {
                List<ProxyServiceCertificate> result;
                if (Immutable)
                {
                    lock(ProxyServiceCertificatesIds)
                    {
                        result = _cache.Get<ProxyServiceCertificate>(ProxyServiceCertificatesIds);
                    }
                }
                else
                {
                    return _ProxyServiceCertificates;
                }
                return result;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyService", "ProxyServiceCertificates");
                }
                _ProxyServiceCertificates = value;
            }
        }
        /// <summary>
        /// Duplicate ids are skipped; the check and the add happen under one lock on
        /// ProxyServiceCertificatesIds.
        /// </summary>
        public void ProxyServiceCertificatesIdsAddId(Guid id)
        {
            lock(ProxyServiceCertificatesIds)
            {
                if (!ProxyServiceCertificatesIds.Contains(id)) {
                    ProxyServiceCertificatesIds.Add(id);
                }
            }
        }
        public void ProxyServiceCertificatesIdsDeleteId(Guid id)
        {
            lock(ProxyServiceCertificatesIds)
            {
                if (ProxyServiceCertificatesIds.Contains(id)) {
                    ProxyServiceCertificatesIds.Remove(id);
                }
            }
        }

        /// <summary>
        /// Creates the custom-property and tag lists so that an editable instance, including one
        /// built by ToMutable, can Add to them at once; the id lists and the certificate list are
        /// left unset.
        /// </summary>
        public InnerProxyService(){
            // Initialize primitive properties
            _id = default(Guid);
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            
            // Initialize collection properties
            _customProperties = new List<CustomPropertyValue>();
            
            _tags = new List<Tag>();
            
        }

        /// <summary>
        /// Returns this if already editable. Otherwise it copies the scalar fields through setters,
        /// which accept the values because the new object starts with Immutable false.
        /// </summary>
        public InnerProxyService ToMutable() {
            if (!Immutable)
            {
                return this;
            }
            InnerProxyService mutableEntity = new InnerProxyService();
            mutableEntity._cache = _cache;
            mutableEntity.ID = ID;
            mutableEntity.CreatedDate = CreatedDate;
            mutableEntity.ModifiedDate = ModifiedDate;
            mutableEntity.ModifiedByUserName = ModifiedByUserName;
            // CustomProperties here reads through the frozen getter, so each cached item is
            // converted with ToMutable and appended to the list the copy's constructor created.
            foreach(var __CustomPropertiesItem in CustomProperties)
            {
                mutableEntity.CustomProperties.Add(__CustomPropertiesItem.ToMutable());
            }
            // Settings is fetched and converted only when SettingsId is set. For example, with
            // SettingsId equal to Guid.Empty the copy keeps a null Settings, and a cache lookup
            // that returns null also leaves null.
            if (SettingsId != Guid.Empty)
            {
                var _Settings = Settings;
                mutableEntity.Settings = (_Settings != null ? _Settings.ToMutable() : null);
            }
            if (ServerNodeConfigurationId != Guid.Empty)
            {
                var _ServerNodeConfiguration = ServerNodeConfiguration;
                mutableEntity.ServerNodeConfiguration = (_ServerNodeConfiguration != null ? _ServerNodeConfiguration.ToMutable() : null);
            }
            // Tags are deep-copied the same way, each turned editable before it is added to the
            // copy's new list.
            foreach(var __TagsItem in Tags)
            {
                mutableEntity.Tags.Add(__TagsItem.ToMutable());
            }
            // Unlike the other collections, the certificate list is assigned as the cache returned
            // it, and its items are not converted with ToMutable.
            mutableEntity.ProxyServiceCertificates = ProxyServiceCertificates;
            // Privileges is inherited from the base root class and is copied by reference.
            mutableEntity.Privileges = Privileges;
            mutableEntity.Immutable = false;
            return mutableEntity;
        }
        
        /// <summary>
        /// Returns Guid.Empty for any propertyName.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// A new empty list is created on every call.
        /// </summary>
        public override System.Collections.Generic.List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new System.Collections.Generic.List<Tuple<Type, Guid>>();
        }
    }
}
