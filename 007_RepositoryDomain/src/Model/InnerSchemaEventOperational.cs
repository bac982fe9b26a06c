/*
 * Holds the run-time state of a schedule trigger: a target time, the last event time, the next
 * execution time, a trigger counter, and the SchemaEvent records linked to it. Editable instances
 * keep the linked events as a list object. Frozen ones use only SchemaEventsIds and rebuild the
 * list from _cache on each read. The id add and delete methods lock the id list around their check
 * and update, and setters throw once Immutable is true. ToMutable copies a frozen instance into an
 * editable one.
 */
namespace Repository.Domain.Model {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations;
	using System.Linq;
	
    public class InnerSchemaEventOperational : AbstractRepositoryRootObject {
        public bool Immutable;
        public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
        public System.Guid _id;
        public System.DateTime _createdDate;
        public System.DateTime _modifiedDate;
        public System.String _modifiedByUserName;
        public System.DateTime _target;
        public System.DateTime _lastEventDate;
        public System.DateTime _nextExecution;
        public System.Int32 _timesTriggered;
        public System.Collections.Generic.List<SchemaEvent> _SchemaEvents;
        /// <summary>
        /// The source of the links in frozen mode, and also the lock object for reads and updates.
        /// The constructor does not create it, so it must be assigned before the add, delete or
        /// frozen-read paths run, because lock on null throws.
        /// </summary>
        public System.Collections.Generic.IList<System.Guid> SchemaEventsIds;
        public override System.Guid ID {
            get {
                return _id;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEventOperational", "id");
                _id = value;
            }
        }
        public override System.DateTime CreatedDate {
            get {
                return _createdDate;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEventOperational", "createdDate");
                _createdDate = value;
            }
        }
        public override System.DateTime ModifiedDate {
            get {
                return _modifiedDate;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEventOperational", "modifiedDate");
                _modifiedDate = value;
            }
        }
        public override System.String ModifiedByUserName {
            get {
                return _modifiedByUserName;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEventOperational", "modifiedByUserName");
                _modifiedByUserName = value;
            }
        }
        public virtual System.DateTime Target {
            get {
                return _target;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEventOperational", "target");
                _target = value;
            }
        }
        public virtual System.DateTime LastEventDate {
            get {
                return _lastEventDate;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEventOperational", "lastEventDate");
                _lastEventDate = value;
            }
        }
        public virtual System.DateTime NextExecution {
            get {
                return _nextExecution;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEventOperational", "nextExecution");
                _nextExecution = value;
            }
        }
        public virtual System.Int32 TimesTriggered {
            get {
                return _timesTriggered;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEventOperational", "timesTriggered");
                _timesTriggered = value;
            }
        }
        public virtual List<SchemaEvent> SchemaEvents {
            get {
				// The lock stops SchemaEventsIdsAddId and SchemaEventsIdsDeleteId from changing
				// the id list while the cache reads it. The method returns the cache's result as
				// given.
				if (Immutable) {
                	List<SchemaEvent> tmp;
					lock (SchemaEventsIds) {
						tmp = _cache.Get<SchemaEvent>(SchemaEventsIds);
					}
					return tmp;
				}
                else
					return _SchemaEvents;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEventOperational", "SchemaEvents");
                _SchemaEvents = value;
            }
        }
        /// <summary>
        /// Skips an id that is already present, so adding the same id twice leaves one entry.
        /// Neither this method nor the delete checks Immutable.
        /// </summary>
        public void SchemaEventsIdsAddId(System.Guid id)
        {
            lock(SchemaEventsIds)
            	if (!SchemaEventsIds.Contains(id))
            		SchemaEventsIds.Add(id);
        }
        /// <summary>
        /// The Contains check makes removing an absent id a no-op.
        /// </summary>
        public void SchemaEventsIdsDeleteId(System.Guid id)
        {
            lock(SchemaEventsIds)
            	if (SchemaEventsIds.Contains(id))
            		SchemaEventsIds.Remove(id);
        }
        /// <summary>
        /// The dates start at SQLMinValue and the counter at 0. Neither SchemaEventsIds nor
        /// _SchemaEvents is created here.
        /// </summary>
        public InnerSchemaEventOperational() {
            _id = new System.Guid();
            _createdDate = global::Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            _modifiedDate = global::Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _target = global::Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            _lastEventDate = global::Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            _nextExecution = global::Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            _timesTriggered = 0;
		}
        public InnerSchemaEventOperational ToMutable()
        {
            if (!Immutable)
                return this;
            // The copy takes SchemaEvents as read from this frozen instance, which is the cached
            // list, and the elements pass through without being converted. Privileges comes from
            // the base type. Immutable=false is assigned last.
            return new InnerSchemaEventOperational() {_cache = _cache,ID=ID,CreatedDate=CreatedDate,ModifiedDate=ModifiedDate,ModifiedByUserName=ModifiedByUserName,Target=Target,LastEventDate=LastEventDate,NextExecution=NextExecution,TimesTriggered=TimesTriggered,SchemaEvents=this.SchemaEvents,Privileges=this.Privileges,Immutable=false};
        }
        /// <summary>
        /// Ignores propertyName and returns Guid.Empty for every name.
        /// </summary>
        public override System.Guid GetRelatedObjectID(string propertyName) {
            
            return System.Guid.Empty;
        }
        /// <summary>
        /// Returns a new empty list on each call.
        /// </summary>
        public override System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>> GetSecurityRelatedEntities() {
            return new System.Collections.Generic.List<Tuple<Type, Guid>>();
        }
    }
}
