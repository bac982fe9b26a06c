    /*
     * Holds an external program task record that works in one of two modes set by the public
     * Immutable flag. While mutable, each property reads and writes its own backing field. While
     * immutable, every setter throws the exception built by InMemorySetException, and related
     * objects are not stored but looked up through _cache from their ids on every read. The AddId,
     * DeleteId and SetId methods keep those ids and take no account of the mode, and each id list
     * is locked both while it is edited and while the cache reads it. ToMutable turns a read-only
     * instance into an editable one by reading every property through the cache path and assigning
     * the results to a fresh instance.
     */
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Garvovex.Sense.ExtendedFramework;
    using Newtonsoft.Json;
    using Repository.Domain.Model.Interfaces;
    
namespace Repository.Domain.Model
{
    /// <summary>
    /// Wrapper class that allows the generation of an immutable version of this class
    /// The ToMutable() method delivers a mutable version of itself.
    /// </summary>
    public class InnerExternalProgramTask : AbstractRepositoryRootObject
    {
	/// <summary>
        /// Flag if the object is Immutable or Mutable (false == mutable; true == immutable)
        /// </summary>
        public Boolean Immutable;
        /// <summary>
        /// Only read while Immutable is true: every related-object getter resolves its ids through
        /// this, and ToMutable hands the same reference to the copy it builds.
        /// </summary>
        public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
	/// <summary>
        /// ID of the entity
        /// </summary>
        public System.Guid _id;
	/// <summary>
        /// Created Date of the entity
        /// </summary>
        public System.DateTime _createdDate;
	/// <summary>
        /// Date the entity was modified for the last time
        /// </summary>
        public System.DateTime _modifiedDate;
	/// <summary>
        /// User that modified the entity for the last time
        /// </summary>
        public string _modifiedByUserName;
	/// <summary>
        /// Relation between ExternalProgramTask and CustomPropertyValue
        /// </summary>
        public IList<System.Guid> CustomPropertiesIds;
        /// <summary>
        /// The constructor sets this to an empty list, so a fresh mutable instance returns an empty
        /// list here rather than null.
        /// </summary>
        public List<CustomPropertyValue> _customProperties;
        /// <summary>
        /// _path and _parameters both start as empty strings in the constructor, not null.
        /// </summary>
        public string _path;
        public string _parameters;
	/// <summary>
        /// the ID of the related hibernating GarvovexUser
        /// </summary>
        public System.Guid GarvovexUserId;
        /// <summary>
        /// Holds the user only for a mutable instance. A read-only instance resolves GarvovexUserId
        /// through the cache.
        /// </summary>
        public User _garvovexUser;
	/// <summary>
        /// the ID of the related hibernating Operational
        /// </summary>
        public System.Guid OperationalId;
        /// <summary>
        /// Only returned while mutable; a read-only instance resolves OperationalId through the
        /// cache instead.
        /// </summary>
        public ExternalProgramTaskOperational _operational;
        public string _name;
        /// <summary>
        /// The constructor does not set this, so it holds the enum's zero value until assigned.
        /// </summary>
        public TaskTypeEnum _taskType;
        public bool _enabled;
        public int _taskSessionTimeout;
        public int _maxRetries;
	/// <summary>
        /// Relation between ExternalProgramTask and Tag
        /// </summary>
        public IList<System.Guid> TagsIds;
        public List<Tag> _tags;
	/// <summary>
        /// Relation between ExternalProgramTask and CompositeEvent
        /// </summary>
        public List<CompositeEvent> _CompositeEvents;
        /// <summary>
        /// The constructor creates none of the id lists, this one included, and leaves
        /// _CompositeEvents null as well. Each id list must be assigned before its AddId, DeleteId
        /// or read-only getter runs, because those lock on the list and lock throws on null.
        /// </summary>
        public IList<System.Guid> CompositeEventsIds;
	/// <summary>
        /// Relation between ExternalProgramTask and CompositeEventRule
        /// </summary>
        public List<CompositeEventRule> _CompositeEventRules;
        public IList<System.Guid> CompositeEventRulesIds;
	/// <summary>
        /// Relation between ExternalProgramTask and ExecutionSession
        /// </summary>
        public List<ExecutionSession> _ExecutionSessions;
        public IList<System.Guid> ExecutionSessionsIds;
	/// <summary>
        /// Relation between ExternalProgramTask and SchemaEvent
        /// </summary>
        public List<SchemaEvent> _SchemaEvents;
        public IList<System.Guid> SchemaEventsIds;
	
	
	/// <summary>
        /// ID of the entity
        /// </summary>
        public override System.Guid ID
        {
            get { return _id; }
            set
            {
                // Every setter in the class follows this order: check Immutable, then throw before
                // touching the field, so a read-only instance's values never change through
                // properties. The entity name passed is "ExternalProgramTask", not the class name.
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTask", "id"); }
                _id = value;
            }
        }
	/// <summary>
        /// Created Date of the entity
        /// </summary>
        public override System.DateTime CreatedDate
        {
            get { return _createdDate; }
            set
            {
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTask", "createdDate"); }
                _createdDate = value;
            }
        }
	/// <summary>
        /// Date the entity was modified for the last time
        /// </summary>
        public override System.DateTime ModifiedDate
        {
            get { return _modifiedDate; }
            set
            {
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTask", "modifiedDate"); }
                _modifiedDate = value;
            }
        }
	/// <summary>
        /// User that modified the entity for the last time
        /// </summary>
        public override string ModifiedByUserName
        {
            get { return _modifiedByUserName; }
            set
            {
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTask", "modifiedByUserName"); }
                _modifiedByUserName = value;
            }
        }
    
	/// <summary>
	/// Adds the id only when it is absent, so repeated calls leave a single copy. There is no
	/// Immutable check, so ids can be added to a read-only instance, and the next CustomProperties
	/// read there passes the updated list to the cache.
	/// </summary>
	public void CustomPropertiesIdsAddId(System.Guid id)
        {lock (CustomPropertiesIds) {
            // The Contains check and the Add run under one lock on the list, so they cannot
            // interleave with another add, delete or read-only read of this list on the same
            // object.
            if (!this.CustomPropertiesIds.Contains(id))
            {
                this.CustomPropertiesIds.Add(id);
            }
         }}
        /// <summary>
        /// Removing an id that is not present does nothing; like the add, this works in both modes.
        /// </summary>
        public void CustomPropertiesIdsDeleteId(System.Guid id)
        {lock (CustomPropertiesIds) {
            if (this.CustomPropertiesIds.Contains(id))
            {
                this.CustomPropertiesIds.Remove(id);
            }
         }}
	
	
	/// <summary>
        /// Relation between ExternalProgramTask and CustomPropertyValue
        /// </summary>
        public virtual List<CustomPropertyValue> CustomProperties
        {
            get
            {
                // A mutable instance hands out its own list object, so callers edit the stored
                // list directly; CustomPropertiesIds is neither consulted nor kept in step.
                if (!this.Immutable) { return this._customProperties; }
                // Read-only path: the result comes from _cache.Get for the current ids on each
                // read, under the same lock that the AddId and DeleteId methods take.
                lock (CustomPropertiesIds) {
                    return _cache.Get<CustomPropertyValue>(this.CustomPropertiesIds);
                }
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTask", "customProperties"); }
                this._customProperties = value;
            }
        }
	
	
	
	
	
	/// <summary>
	/// Changes only the id. A mutable instance's GarvovexUser object stays as it was.
	/// </summary>
	public void GarvovexUserIdSetId(System.Guid id)
        {
            // The comparison only skips a redundant write; the result is the same either way. With
            // no Immutable check, on a read-only instance this changes which user the GarvovexUser
            // getter resolves next.
            if (this.GarvovexUserId != id)
            {
                this.GarvovexUserId = id;
            }
         }
	
	
	
	
	/// <summary>
        /// the hibernating GarvovexUser
        /// </summary>
        public virtual User GarvovexUser
        {
            get
            {
                // A read-only instance asks the cache by GarvovexUserId on every call, so the
                // result follows the current id rather than a stored object. ToMutable skips this
                // lookup when the id is Guid.Empty and accepts a null result.
                return this.Immutable ? _cache.Get<User>(this.GarvovexUserId) : this._garvovexUser;
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTask", "garvovexUser"); }
                this._garvovexUser = value;
            }
        }
	
	/// <summary>
	/// Like GarvovexUserIdSetId: only the id changes, in either mode, and _operational on a mutable
	/// instance is left as it was.
	/// </summary>
	public void OperationalIdSetId(System.Guid id)
        {
            if (this.OperationalId != id)
            {
                this.OperationalId = id;
            }
         }
	
	
	
	
	/// <summary>
        /// the hibernating Operational
        /// </summary>
        public virtual ExternalProgramTaskOperational Operational
        {
            get
            {
                // Read-only instances resolve OperationalId through the cache on every call;
                // mutable ones return _operational.
                return this.Immutable ? _cache.Get<ExternalProgramTaskOperational>(this.OperationalId) : this._operational;
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTask", "operational"); }
                this._operational = value;
            }
        }
	
	
	
	
	
	/// <summary>
	/// A new instance is always mutable, because Immutable defaults to false; the constructor sets
	/// no cache and no id lists.
	/// </summary>
	public InnerExternalProgramTask () {
            // new Guid() gives Guid.Empty rather than a generated value, so ID stays empty until
            // it is assigned.
            this._id = new System.Guid();
            // Both dates start at DateTimeUtilities.SQLMinValue, not at DateTime.MinValue.
            this._createdDate = DateTimeUtilities.SQLMinValue;
            this._modifiedDate = DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            this._customProperties = new List<CustomPropertyValue>();
            this._path = "";
            this._parameters = "";
            this._name = "";
            // A new task starts enabled.
            this._enabled = true;
            // Defaults: a TaskSessionTimeout of 1440 and a MaxRetries of 0. Neither setter checks
            // a range, so zero or negative values are stored as given.
            this._taskSessionTimeout = 1440;
            this._maxRetries = 0;
            // Only _customProperties and _tags get empty lists here; _CompositeEvents,
            // _CompositeEventRules, _ExecutionSessions and _SchemaEvents stay null.
            this._tags = new List<Tag>();
        }
	
	
	
	
	/// <summary>
        /// Property Name to be modified
        /// </summary>
        public virtual string Name
        {
         
            get
            {
                return this._name;
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTask", "name"); }
                this._name = value;
            }
        }
	
	/// <summary>
        /// Property TaskType to be modified
        /// </summary>
        public virtual TaskTypeEnum TaskType
        {
         
            get
            {
                return this._taskType;
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTask", "taskType"); }
                this._taskType = value;
            }
        }
	
	/// <summary>
        /// Property Enabled to be modified
        /// </summary>
        public virtual Boolean Enabled
        {
         
            get
            {
                return this._enabled;
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTask", "enabled"); }
                this._enabled = value;
            }
        }
	
	/// <summary>
        /// Property TaskSessionTimeout to be modified
        /// </summary>
        public virtual int TaskSessionTimeout
        {
         
            get
            {
                return this._taskSessionTimeout;
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTask", "taskSessionTimeout"); }
                this._taskSessionTimeout = value;
            }
        }
	
	/// <summary>
        /// Property MaxRetries to be modified
        /// </summary>
        public virtual int MaxRetries
        {
         
            get
            {
                return this._maxRetries;
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTask", "maxRetries"); }
                this._maxRetries = value;
            }
        }
	
	public void TagsIdsAddId(System.Guid id)
        {lock (TagsIds) {
            if (!this.TagsIds.Contains(id))
            {
                this.TagsIds.Add(id);
            }
         }}
        public void TagsIdsDeleteId(System.Guid id)
        {lock (TagsIds) {
            if (this.TagsIds.Contains(id))
            {
                this.TagsIds.Remove(id);
            }
         }}
	
	
	/// <summary>
        /// Relation between ExternalProgramTask and Tag
        /// </summary>
        public virtual List<Tag> Tags
        {
            get
            {
                if (!this.Immutable) { return this._tags; }
                lock (TagsIds) {
                    // Same read-only lookup as CustomProperties. Unlike the four relation lists
                    // below, Tags are also converted item by item in ToMutable.
                    return _cache.Get<Tag>(this.TagsIds);
                }
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTask", "tags"); }
                this._tags = value;
            }
        }
	
	
	/// <summary>
        /// Relation between ExternalProgramTask and CompositeEvent
        /// </summary>
        public virtual List<CompositeEvent> CompositeEvents
        {
            get
            {
                // A mutable instance returns the backing list, which is null until assigned,
                // because the constructor never creates it.
                if (!this.Immutable) { return this._CompositeEvents; }
                lock (CompositeEventsIds) {
                    return _cache.Get<CompositeEvent>(this.CompositeEventsIds);
                }
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTask", "CompositeEvents"); }
                this._CompositeEvents = value;
            }
        }
	
	/// <summary>
	/// Same deduplicating, locked pattern as the other id lists, and it also works on a read-only
	/// instance.
	/// </summary>
	public void CompositeEventsIdsAddId(System.Guid id)
        {lock (CompositeEventsIds) {
            if (!this.CompositeEventsIds.Contains(id))
            {
                this.CompositeEventsIds.Add(id);
            }
         }}
        public void CompositeEventsIdsDeleteId(System.Guid id)
        {lock (CompositeEventsIds) {
            if (this.CompositeEventsIds.Contains(id))
            {
                this.CompositeEventsIds.Remove(id);
            }
         }}
	
	/// <summary>
        /// Relation between ExternalProgramTask and CompositeEventRule
        /// </summary>
        public virtual List<CompositeEventRule> CompositeEventRules
        {
            get
            {
                if (!this.Immutable) { return this._CompositeEventRules; }
                lock (CompositeEventRulesIds) {
                    return _cache.Get<CompositeEventRule>(this.CompositeEventRulesIds);
                }
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTask", "CompositeEventRules"); }
                this._CompositeEventRules = value;
            }
        }
	
	public void CompositeEventRulesIdsAddId(System.Guid id)
        {lock (CompositeEventRulesIds) {
            if (!this.CompositeEventRulesIds.Contains(id))
            {
                this.CompositeEventRulesIds.Add(id);
            }
         }}
        public void CompositeEventRulesIdsDeleteId(System.Guid id)
        {lock (CompositeEventRulesIds) {
            if (this.CompositeEventRulesIds.Contains(id))
            {
                this.CompositeEventRulesIds.Remove(id);
            }
         }}
	
	/// <summary>
        /// Relation between ExternalProgramTask and ExecutionSession
        /// </summary>
        public virtual List<ExecutionSession> ExecutionSessions
        {
            get
            {
                // Mutable path returns the backing list, null on a fresh instance; the read-only
                // path locks ExecutionSessionsIds during the cache lookup.
                if (!this.Immutable) { return this._ExecutionSessions; }
                lock (ExecutionSessionsIds) {
                    return _cache.Get<ExecutionSession>(this.ExecutionSessionsIds);
                }
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTask", "ExecutionSessions"); }
                this._ExecutionSessions = value;
            }
        }
	
	public void ExecutionSessionsIdsAddId(System.Guid id)
        {lock (ExecutionSessionsIds) {
            if (!this.ExecutionSessionsIds.Contains(id))
            {
                this.ExecutionSessionsIds.Add(id);
            }
         }}
        public void ExecutionSessionsIdsDeleteId(System.Guid id)
        {lock (ExecutionSessionsIds) {
            if (this.ExecutionSessionsIds.Contains(id))
            {
                this.ExecutionSessionsIds.Remove(id);
            }
         }}
	
	/// <summary>
        /// Relation between ExternalProgramTask and SchemaEvent
        /// </summary>
        public virtual List<SchemaEvent> SchemaEvents
        {
            get
            {
                // Same pattern as the other relation lists: the backing list while mutable, a
                // locked cache lookup while read-only.
                if (!this.Immutable) { return this._SchemaEvents; }
                lock (SchemaEventsIds) {
                    return _cache.Get<SchemaEvent>(this.SchemaEventsIds);
                }
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTask", "SchemaEvents"); }
                this._SchemaEvents = value;
            }
        }
	
	public void SchemaEventsIdsAddId(System.Guid id)
        {lock (SchemaEventsIds) {
            if (!this.SchemaEventsIds.Contains(id))
            {
                this.SchemaEventsIds.Add(id);
            }
         }}
        public void SchemaEventsIdsDeleteId(System.Guid id)
        {lock (SchemaEventsIds) {
            if (this.SchemaEventsIds.Contains(id))
            {
                this.SchemaEventsIds.Remove(id);
            }
         }}
	
	
	/// <summary>
        /// Property Path to be modified
        /// </summary>
        public virtual string Path
        {
         
            get
            {
                return this._path;
            }
            set
            {
                // Path and Parameters are stored as given, without validation; null is accepted,
                // while the constructor default is an empty string.
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTask", "path"); }
                this._path = value;
            }
        }
	
	/// <summary>
        /// Property Parameters to be modified
        /// </summary>
        public virtual string Parameters
        {
         
            get
            {
                return this._parameters;
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTask", "parameters"); }
                this._parameters = value;
            }
        }
	
	
	
	/// <summary>
        /// Returns the mutable version of the class.
        /// </summary>
        /// <returns>The mutable version of the class.</returns>
        public InnerExternalProgramTask ToMutable()
        {
            // An instance that is already mutable is returned itself, not copied, so edits to the
            // result change this object.
            if (!this.Immutable) { return this; }
           
            // Initializer assignments run in order on a new instance whose Immutable is still
            // false, so every setter accepts its value. Each getter on this runs in read-only mode
            // and fetches from the cache. CustomProperties and Tags become new lists holding each
            // item's ToMutable result, while the four event and session lists are assigned exactly
            // as the cache returns them. GarvovexUser and Operational are looked up only when
            // their id is not Guid.Empty, and a null from the cache becomes null.
            var returnValue =  new InnerExternalProgramTask
            {
                _cache = this._cache,
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
                CustomProperties = CustomProperties.Aggregate(new List<CustomPropertyValue>(),(l,item) => { l.Add(item.ToMutable()); return l;}),
                Path = this.Path,
                Parameters = this.Parameters,
                GarvovexUser = this.GarvovexUserId != System.Guid.Empty ? this.GarvovexUser?.ToMutable() : null,
                Operational = this.OperationalId != System.Guid.Empty ? this.Operational?.ToMutable() : null,
                Name = this.Name,
                TaskType = this.TaskType,
                Enabled = this.Enabled,
                TaskSessionTimeout = this.TaskSessionTimeout,
                MaxRetries = this.MaxRetries,
                Tags = Tags.Aggregate(new List<Tag>(),(l,item) => { l.Add(item.ToMutable()); return l;}),
                CompositeEvents = this.CompositeEvents,
                CompositeEventRules = this.CompositeEventRules,
                ExecutionSessions = this.ExecutionSessions,
                SchemaEvents = this.SchemaEvents,

                Privileges = this.Privileges,
                Immutable = false
            };
	    
            // The copy holds objects, not ids: GarvovexUserId, OperationalId and every Ids list
            // stay at their defaults in it, while Privileges is assigned from this instance.
            return returnValue;
        }

        public override Guid GetRelatedObjectID(string propertyName)
        {
            // There are no case labels, so every property name, null included, falls to default
            // and yields Guid.Empty.
            switch (propertyName)
            {
                default:
                    return Guid.Empty;
            }
        }

        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // Builds a new empty list on each call, so this task reports no related entities, and
            // a caller that changes the result affects no later call.
            return new List<Tuple<Type, Guid>>();
        }
    }
}
