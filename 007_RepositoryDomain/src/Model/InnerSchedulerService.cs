/*
 * Represents a scheduler service root object linked to a server node configuration, its settings,
 * custom property values, tags and execution sessions. Each link is kept twice: as an object or
 * list field used while the instance is mutable, and as a Guid or Guid list used to resolve the
 * same link from _cache once Immutable is true. The AddId and DeleteId helpers maintain the Guid
 * lists under a lock on the list itself, and the frozen list getters take that same lock while
 * resolving. ToMutable rebuilds an editable object, converting custom properties, tags and the
 * single links to mutable copies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model.Interfaces;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repository.Domain.Model
{
    /// <summary>
    /// Derives from AbstractRepositoryRootObject, unlike the settings classes; the Privileges value
    /// copied in ToMutable comes from that base.
    /// </summary>
    public class InnerSchedulerService: AbstractRepositoryRootObject
    {
        /// <summary>
        /// Creates empty object lists for custom properties and tags but leaves every Guid list and
        /// _ExecutionSessions null. The AddId, DeleteId and frozen list getters lock on a Guid
        /// list, and lock on null throws ArgumentNullException, so those lists must be assigned
        /// first.
        /// </summary>
        public InnerSchedulerService() 
        {
			_id = new Guid();
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _customProperties = new List<CustomPropertyValue>();
            _tags = new List<Tag>();
}


        public bool Immutable;
        public ICachedEntity _cache;

        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        /// <summary>
        /// Key list for CustomProperties, and also the object locked by its helpers and by the
        /// frozen getter.
        /// </summary>
        public IList<Guid> CustomPropertiesIds;
        public List<CustomPropertyValue> _customProperties;
        public Guid ServerNodeConfigurationId;
        public ServerNodeConfiguration _serverNodeConfiguration;
        public Guid SettingsId;
        public SchedulerServiceSettings _settings;
        public IList<Guid> TagsIds;
        public List<Tag> _tags;
        public List<ExecutionSession> _ExecutionSessions;
        public IList<Guid> ExecutionSessionsIds;

        public override Guid ID 
        {
			get 
            {
                return _id;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("SchedulerService", "id");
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
                if (Immutable) throw this.InMemorySetException("SchedulerService", "createdDate");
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
                if (Immutable) throw this.InMemorySetException("SchedulerService", "modifiedDate");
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
                if (Immutable) throw this.InMemorySetException("SchedulerService", "modifiedByUserName");
                _modifiedByUserName = value;
            }
        }
        /// <summary>
        /// Adds the key only if absent, so this method never creates a duplicate; the check and the
        /// add run under one lock, so two callers cannot both pass the check for the same key.
        /// </summary>
        public void CustomPropertiesIdsAddId(Guid id) {
            lock(CustomPropertiesIds) {
                if (!CustomPropertiesIds.Contains(id)) {
                    CustomPropertiesIds.Add(id);
                }
            }
        }

        /// <summary>
        /// Removing a key that is not present does nothing; Remove deletes only the first match,
        /// which is the only one when keys come through CustomPropertiesIdsAddId.
        /// </summary>
        public void CustomPropertiesIdsDeleteId(Guid id) {
            lock(CustomPropertiesIds) {
                if (CustomPropertiesIds.Contains(id)) {
                    CustomPropertiesIds.Remove(id);
                }
            }
        }
        public virtual List<CustomPropertyValue> CustomProperties 
        {
			get 
            {
                List<CustomPropertyValue> _dm;
                // While frozen, the whole key list is passed to the cache under the lock, so the
                // helpers cannot change it during the lookup; the mutable _customProperties field
                // is ignored.
                if (Immutable) {
                    lock(this.CustomPropertiesIds) {
                         _dm = _cache.Get<CustomPropertyValue>(this.CustomPropertiesIds); }
                    return _dm;
                }
                return _customProperties;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("SchedulerService", "customProperties");
                _customProperties = value;
            }
        }

        /// <summary>
        /// Writes the key only when it differs, with the same end state as a plain assignment and
        /// no Immutable check.
        /// </summary>
        public void ServerNodeConfigurationIdSetId(Guid id)
        {
            if (this.ServerNodeConfigurationId != id)
            {
                this.ServerNodeConfigurationId = id;
            }
        }
        public virtual ServerNodeConfiguration ServerNodeConfiguration 
        {
			get 
            {
                // Frozen reads resolve the configuration from _cache by ServerNodeConfigurationId.
                if (Immutable) {
                    return _cache.Get<ServerNodeConfiguration>(ServerNodeConfigurationId);
                }
                return _serverNodeConfiguration;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("SchedulerService", "serverNodeConfiguration");
                _serverNodeConfiguration = value;
            }
        }

        public void SettingsIdSetId(Guid id)
        {
            if (this.SettingsId != id)
            {
                this.SettingsId = id;
            }
        }
        public virtual SchedulerServiceSettings Settings 
        {
			get 
            {
                if (Immutable) {
                    return _cache.Get<SchedulerServiceSettings>(SettingsId);
                }
                return _settings;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("SchedulerService", "settings");
                _settings = value;
            }
        }

        public void TagsIdsAddId(Guid id) {
            lock(TagsIds) {
                if (!TagsIds.Contains(id)) {
                    TagsIds.Add(id);
                }
            }
        }

        public void TagsIdsDeleteId(Guid id) {
            lock(TagsIds) {
                if (TagsIds.Contains(id)) {
                    TagsIds.Remove(id);
                }
            }
        }
        public virtual List<Tag> Tags 
        {
			get 
            {
                List<Tag> _dm;
                if (Immutable) {
                    lock(this.TagsIds) {
                         _dm = _cache.Get<Tag>(this.TagsIds); }
                    return _dm;
                }
                return _tags;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("SchedulerService", "tags");
                _tags = value;
            }
        }

        /// <summary>
        /// Resolved the same way as the other lists, but the constructor creates no backing list
        /// for it, so on a new mutable instance it reads as null.
        /// </summary>
        public virtual List<ExecutionSession> ExecutionSessions 
        {
			get 
            {
                List<ExecutionSession> _dm;
                if (Immutable) {
                    lock(this.ExecutionSessionsIds) {
                         _dm = _cache.Get<ExecutionSession>(this.ExecutionSessionsIds); }
                    return _dm;
                }
                return _ExecutionSessions;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("SchedulerService", "ExecutionSessions");
                _ExecutionSessions = value;
            }
        }
        public void ExecutionSessionsIdsAddId(Guid id) {
            lock(ExecutionSessionsIds) {
                if (!ExecutionSessionsIds.Contains(id)) {
                    ExecutionSessionsIds.Add(id);
                }
            }
        }

        public void ExecutionSessionsIdsDeleteId(Guid id) {
            lock(ExecutionSessionsIds) {
                if (ExecutionSessionsIds.Contains(id)) {
                    ExecutionSessionsIds.Remove(id);
                }
            }
        }
        /// <summary>
        /// Returns this when not frozen; otherwise builds a new editable instance from the values
        /// below.
        /// </summary>
        public InnerSchedulerService ToMutable() {
            if (Immutable == false) return this;
            var _obj = new InnerSchedulerService();
            _obj._cache = _cache;
            _obj.ID = ID;
            _obj.CreatedDate = CreatedDate;
            _obj.ModifiedDate = ModifiedDate;
            _obj.ModifiedByUserName = ModifiedByUserName;
            // Reading CustomProperties on the frozen source resolves each value from the cache;
            // each value is converted with its own ToMutable and added to the empty list the
            // constructor made for the copy.
            foreach (var _objDM in CustomProperties) {
               _obj.CustomProperties.Add(_objDM.ToMutable()); }
            // The single links are copied only when their key is set; a cache lookup that yields
            // null leaves the copy's field null rather than throwing.
            if( ServerNodeConfigurationId != Guid.Empty ){
                var t = ServerNodeConfiguration;
                _obj.ServerNodeConfiguration = t != null ? t.ToMutable() : null;
            }
            if( SettingsId != Guid.Empty ){
                var t = Settings;
                _obj.Settings = t != null ? t.ToMutable() : null;
            }
            foreach (var _objDM in Tags) {
               _obj.Tags.Add(_objDM.ToMutable()); }
            // Execution sessions are handed over as the same list without converting the items, so
            // the copy and the source share that list.
            _obj.ExecutionSessions = ExecutionSessions;
            // Privileges is a base-class member and is carried over as is.
            _obj.Privileges = Privileges;
            _obj.Immutable = false;
            return _obj;   
        }

        /// <summary>
        /// Default-only switch, so it returns Guid.Empty for every name.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName) {
            switch(propertyName) {
            default: return Guid.Empty;
            }
        }

        /// <summary>
        /// Returns a new empty list on each call; this class reports no security-related entities.
        /// </summary>
        public override List<Tuple<Type,Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type,Guid>>()
            {
            };
        }
    }
}
