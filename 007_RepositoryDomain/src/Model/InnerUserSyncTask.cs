/*
 * Holds one user sync task: its name, task type, enabled flag, session timeout and retry count. It
 * also links to its user directory, its operational record, custom property values, tags,
 * composite events and rules, execution sessions and schema events. As with the other inner model
 * types, Immutable chooses the mode. When false, the fields and object lists are editable. When
 * true, setters throw and getters fetch related objects from _cache by the stored ids. Single
 * links use a Guid field with a SetId helper, while collections use an id list with locked AddId
 * and DeleteId helpers. ToMutable turns a frozen instance into an editable copy, with deep copies
 * for some links and references for others.
 */
using Repository.Domain.Model.Interfaces;
using System;
using System.Collections.Generic;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Attributes;

namespace Repository.Domain.Model
{
    public class InnerUserSyncTask : AbstractRepositoryRootObject
    {

        public bool Immutable = false;
        
        /// <summary>
        /// Must be non-null before any related-object getter runs while Immutable is true;
        /// ToMutable passes the same reference to the copy.
        /// </summary>
        public ICachedEntity _cache = null;
        
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        /// <summary>
        /// None of the id lists is assigned by the constructor. The lock statements in the helpers
        /// and in the immutable getters throw on null, so these lists must be set before use.
        /// </summary>
        public IList<Guid> CustomPropertiesIds;
        public List<CustomPropertyValue> _customProperties;
        /// <summary>
        /// The Guid link fields stay Guid.Empty until UserDirectoryIdSetId or OperationalIdSetId
        /// runs or they are assigned. ToMutable treats Guid.Empty as meaning no link.
        /// </summary>
        public Guid UserDirectoryId;
        public UserDirectory _userDirectory;
        public Guid OperationalId;
        public UserSyncTaskOperational _operational;
        public string _name;
        public TaskTypeEnum _taskType;
        public bool _enabled;
        public int _taskSessionTimeout;
        public int _maxRetries;
        public IList<Guid> TagsIds;
        public List<Tag> _tags;
        /// <summary>
        /// These four event and session lists have no constructor default, so their getters return
        /// null on a new mutable instance.
        /// </summary>
        public List<CompositeEvent> _CompositeEvents;
        public IList<Guid> CompositeEventsIds;
        public List<CompositeEventRule> _CompositeEventRules;
        public IList<Guid> CompositeEventRulesIds;
        public List<ExecutionSession> _ExecutionSessions;
        public IList<Guid> ExecutionSessionsIds;
        public List<SchemaEvent> _SchemaEvents;
        public IList<Guid> SchemaEventsIds;
        
        public override Guid ID
        {
            get 
            { 
                return _id;
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserSyncTask", "id");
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
                if(Immutable)
                {
                    throw InMemorySetException("UserSyncTask", "createdDate");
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
                if(Immutable)
                {
                    throw InMemorySetException("UserSyncTask", "modifiedDate");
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
                if(Immutable)
                {
                    throw InMemorySetException("UserSyncTask", "modifiedByUserName");
                }
                _modifiedByUserName = value;
            }
        }

        /// <summary>
        /// Adds the id only when absent, so each id appears once. The lock is the list itself, the
        /// same object the CustomProperties getter locks on.
        /// </summary>
        public void CustomPropertiesIdsAddId(Guid id)
        {
            lock(CustomPropertiesIds)
            {
                if(!CustomPropertiesIds.Contains(id))
                {
                    CustomPropertiesIds.Add(id);
                }
            }
        }

        /// <summary>
        /// Deleting an id that is not present does nothing.
        /// </summary>
        public void CustomPropertiesIdsDeleteId(Guid id)
        {
            lock(CustomPropertiesIds)
            {
                if(CustomPropertiesIds.Contains(id))
                {
                    CustomPropertiesIds.Remove(id);
                }
            }
        }

        public virtual List<CustomPropertyValue> CustomProperties
        {
            get 
            { 
                // An immutable read builds the list from the cache for the current ids while
                // holding the list lock. A mutable read returns the live _customProperties list,
                // which callers can change in place.
                if(Immutable)
                {
                    List<CustomPropertyValue> values;
                    lock (CustomPropertiesIds)
                    {
                        values = _cache.Get<CustomPropertyValue>(CustomPropertiesIds);
                    }
                    return values;
                }
                else
                {
                    return _customProperties;
                }
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserSyncTask", "customProperties");
                }
                _customProperties = value;
            }
        }

        /// <summary>
        /// Sets only the id. _userDirectory is left alone, so in mutable mode UserDirectory keeps
        /// returning whatever was last assigned to it.
        /// </summary>
        public void UserDirectoryIdSetId(Guid id)
        {
            if(UserDirectoryId != id)
            {
                UserDirectoryId = id;
            }
        }

        public virtual UserDirectory UserDirectory
        {
            get 
            { 
                if(Immutable)
                {
                    // Resolved from the cache by id on every read.
                    return _cache.Get<UserDirectory>(UserDirectoryId);
                }
                else
                {
                    return _userDirectory;
                }
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserSyncTask", "userDirectory");
                }
                _userDirectory = value;
            }
        }

        public void OperationalIdSetId(Guid id)
        {
            // Like UserDirectoryIdSetId, this leaves _operational untouched.
            if(OperationalId != id)
            {
                OperationalId = id;
            }
        }

        public virtual UserSyncTaskOperational Operational
        {
            get 
            { 
                if(Immutable)
                {
                    // Resolved from the cache by OperationalId on every read.
                    return _cache.Get<UserSyncTaskOperational>(OperationalId);
                }
                else
                {
                    return _operational;
                }
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserSyncTask", "operational");
                }
                _operational = value;
            }
        }

        public virtual string Name
        {
            get 
            { 
                return _name;
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserSyncTask", "name");
                }
                _name = value;
            }
        }

        public virtual TaskTypeEnum TaskType
        {
            get 
            { 
                return _taskType;
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserSyncTask", "taskType");
                }
                _taskType = value;
            }
        }

        public virtual bool Enabled
        {
            get 
            { 
                return _enabled;
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserSyncTask", "enabled");
                }
                _enabled = value;
            }
        }

        public virtual int TaskSessionTimeout
        {
            get 
            { 
                return _taskSessionTimeout;
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserSyncTask", "taskSessionTimeout");
                }
                _taskSessionTimeout = value;
            }
        }

        public virtual int MaxRetries
        {
            get 
            { 
                return _maxRetries;
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserSyncTask", "maxRetries");
                }
                _maxRetries = value;
            }
        }

        public void TagsIdsAddId(Guid id)
        {
            lock(TagsIds)
            {
                // Same add-if-absent rule as the other id lists.
                if(!TagsIds.Contains(id))
                {
                    TagsIds.Add(id);
                }
            }
        }

        public void TagsIdsDeleteId(Guid id)
        {
            lock(TagsIds)
            {
                if(TagsIds.Contains(id))
                {
                    TagsIds.Remove(id);
                }
            }
        }

        public virtual List<Tag> Tags
        {
            get 
            { 
                if(Immutable)
                {
                    List<Tag> values;
                    lock (TagsIds)
                    {
                        values = _cache.Get<Tag>(TagsIds);
                    }
                    return values;
                }
                else
                {
                    return _tags;
                }
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserSyncTask", "tags");
                }
                _tags = value;
            }
        }

        public virtual List<CompositeEvent> CompositeEvents
        {
            get 
            { 
                if(Immutable)
                {
                    List<CompositeEvent> values;
                    // Every collection getter follows the same pattern: it locks the id list, asks
                    // _cache for those ids, and returns the result.
                    lock (CompositeEventsIds)
                    {
                        values = _cache.Get<CompositeEvent>(CompositeEventsIds);
                    }
                    return values;
                }
                else
                {
                    return _CompositeEvents;
                }
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserSyncTask", "CompositeEvents");
                }
                _CompositeEvents = value;
            }
        }

        public void CompositeEventsIdsAddId(Guid id)
        {
            lock(CompositeEventsIds)
            {
                // Add-if-absent under the same lock the CompositeEvents getter takes.
                if(!CompositeEventsIds.Contains(id))
                {
                    CompositeEventsIds.Add(id);
                }
            }
        }

        public void CompositeEventsIdsDeleteId(Guid id)
        {
            lock(CompositeEventsIds)
            {
                if(CompositeEventsIds.Contains(id))
                {
                    CompositeEventsIds.Remove(id);
                }
            }
        }

        public virtual List<CompositeEventRule> CompositeEventRules
        {
            get 
            { 
                if(Immutable)
                {
                    List<CompositeEventRule> values;
                    lock (CompositeEventRulesIds)
                    {
                        values = _cache.Get<CompositeEventRule>(CompositeEventRulesIds);
                    }
                    return values;
                }
                else
                {
                    return _CompositeEventRules;
                }
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserSyncTask", "CompositeEventRules");
                }
                _CompositeEventRules = value;
            }
        }

        public void CompositeEventRulesIdsAddId(Guid id)
        {
            lock(CompositeEventRulesIds)
            {
                // Add-if-absent under the same lock the CompositeEventRules getter takes.
                if(!CompositeEventRulesIds.Contains(id))
                {
                    CompositeEventRulesIds.Add(id);
                }
            }
        }

        public void CompositeEventRulesIdsDeleteId(Guid id)
        {
            lock(CompositeEventRulesIds)
            {
                if(CompositeEventRulesIds.Contains(id))
                {
                    CompositeEventRulesIds.Remove(id);
                }
            }
        }

        public virtual List<ExecutionSession> ExecutionSessions
        {
            get 
            { 
                if(Immutable)
                {
                    List<ExecutionSession> values;
                    lock (ExecutionSessionsIds)
                    {
                        values = _cache.Get<ExecutionSession>(ExecutionSessionsIds);
                    }
                    return values;
                }
                else
                {
                    return _ExecutionSessions;
                }
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserSyncTask", "ExecutionSessions");
                }
                _ExecutionSessions = value;
            }
        }

        public void ExecutionSessionsIdsAddId(Guid id)
        {
            lock(ExecutionSessionsIds)
            {
                // Add-if-absent under the same lock the ExecutionSessions getter takes.
                if(!ExecutionSessionsIds.Contains(id))
                {
                    ExecutionSessionsIds.Add(id);
                }
            }
        }

        public void ExecutionSessionsIdsDeleteId(Guid id)
        {
            lock(ExecutionSessionsIds)
            {
                if(ExecutionSessionsIds.Contains(id))
                {
                    ExecutionSessionsIds.Remove(id);
                }
            }
        }

        public virtual List<SchemaEvent> SchemaEvents
        {
            get 
            { 
                if(Immutable)
                {
                    List<SchemaEvent> values;
                    lock (SchemaEventsIds)
                    {
                        values = _cache.Get<SchemaEvent>(SchemaEventsIds);
                    }
                    return values;
                }
                else
                {
                    return _SchemaEvents;
                }
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserSyncTask", "SchemaEvents");
                }
                _SchemaEvents = value;
            }
        }

        public void SchemaEventsIdsAddId(Guid id)
        {
            lock(SchemaEventsIds)
            {
                // Add-if-absent under the same lock the SchemaEvents getter takes.
                if(!SchemaEventsIds.Contains(id))
                {
                    SchemaEventsIds.Add(id);
                }
            }
        }

        public void SchemaEventsIdsDeleteId(Guid id)
        {
            lock(SchemaEventsIds)
            {
                if(SchemaEventsIds.Contains(id))
                {
                    SchemaEventsIds.Remove(id);
                }
            }
        }

        public InnerUserSyncTask()
        {
            _id = new Guid();
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _customProperties = new List<CustomPropertyValue> ();
            _name = "";
            // A new task is enabled, with TaskSessionTimeout 1440 and MaxRetries 0; only
            // _customProperties and _tags get empty lists.
            _enabled = true;
            _taskSessionTimeout = 1440;
            _maxRetries = 0;
            _tags = new List<Tag> ();
        }

        public InnerUserSyncTask ToMutable()
        {
            // An instance that is already editable comes back as the same object.
            if (!Immutable)
            {
                return this;
            }
            // ret's Immutable is false from the field initializer, so the setters below accept
            // values.
            InnerUserSyncTask ret = new InnerUserSyncTask();
            ret._cache=_cache;
            ret.ID=ID;
            ret.CreatedDate=CreatedDate;
            ret.ModifiedDate=ModifiedDate;
            ret.ModifiedByUserName=ModifiedByUserName;
            // Each custom property value from the cache is made mutable and added to the empty
            // list that ret's constructor created.
            foreach(var u in CustomProperties)
            {
                ret.CustomProperties.Add(u.ToMutable());
            }
            // For an unset id (Guid.Empty) the cache is not asked and ret.UserDirectory stays
            // null. Otherwise the cached directory, if one comes back, is copied with ToMutable.
            // Neither UserDirectoryId nor OperationalId is copied to ret, so ret carries the
            // objects only.
            if(UserDirectoryId != Guid.Empty) 
            {
                var value = UserDirectory;
                ret.UserDirectory=value!=null?value.ToMutable():null;
            }
            // The operational record follows the same rule.
            if(OperationalId != Guid.Empty) 
            {
                var value = Operational;
                ret.Operational=value!=null?value.ToMutable():null;
            }
            ret.Name=Name;
            ret.TaskType=TaskType;
            ret.Enabled=Enabled;
            ret.TaskSessionTimeout=TaskSessionTimeout;
            ret.MaxRetries=MaxRetries;
            // Tags are deep-copied in the same way as custom properties.
            foreach(var it in Tags)
            {
                ret.Tags.Add(it.ToMutable());
            }
            // The remaining four collections are handed over as the lists the getters return, and
            // their items are not made mutable. ret's id lists are not filled and stay null.
            ret.CompositeEvents = CompositeEvents;
            ret.CompositeEventRules = CompositeEventRules;
            ret.ExecutionSessions = ExecutionSessions;
            ret.SchemaEvents = SchemaEvents;
            // Privileges from the base type is assigned across unchanged.
            ret.Privileges = Privileges;
            ret.Immutable = false;
            return ret;
        }

        /// <summary>
        /// Returns Guid.Empty for any property name.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// Returns a new empty list on each call.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }

    }
}
