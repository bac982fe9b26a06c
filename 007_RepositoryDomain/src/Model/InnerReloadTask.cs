/*
 * Models a reload task that links to an app, an operational record, custom property values, tags
 * and five further collections of related entities. Each reference and collection is held in two
 * forms: object fields used while mutable, and id fields or id lists used with _cache while
 * Immutable is true. The AddId and DeleteId methods maintain the id lists under a lock on the list
 * itself, and the collection getters take the same lock for their cache lookups. ToMutable builds
 * an editable copy, converting the app, operational record, custom properties and tags item by
 * item, and passing the five other collections through unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
    public class InnerReloadTask : AbstractRepositoryRootObject {
        public Boolean Immutable = false;
        public ICachedEntity _cache;
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public String _modifiedByUserName;
        /// <summary>
        /// None of the id lists is created by the constructor. One must be assigned before its
        /// AddId, DeleteId or its immutable-mode getter is used, since locking a null reference
        /// throws ArgumentNullException.
        /// </summary>
        public IList<Guid> CustomPropertiesIds;
        public List<CustomPropertyValue> _customProperties;
        public Guid AppId;
        public App _app;
        public Boolean _isManuallyTriggered;
        public Guid OperationalId;
        public ReloadTaskOperational _operational;
        public Boolean _isPartialReload;
        public String _name;
        public TaskTypeEnum _taskType;
        public Boolean _enabled;
        public Int32 _taskSessionTimeout;
        public Int32 _maxRetries;
        public IList<Guid> TagsIds;
        public List<Tag> _tags;
        public List<CompositeEvent> _CompositeEvents;
        public IList<Guid> CompositeEventsIds;
        public List<CompositeEventRule> _CompositeEventRules;
        public IList<Guid> CompositeEventRulesIds;
        public List<ExecutionSession> _ExecutionSessions;
        public IList<Guid> ExecutionSessionsIds;
        public List<SchemaEvent> _SchemaEvents;
        public IList<Guid> SchemaEventsIds;
        public List<SystemNotification> _SystemNotifications;
        public IList<Guid> SystemNotificationsIds;

        public override Guid ID { 
            get { return _id; }
            set {
                if (Immutable)
                    throw InMemorySetException("ReloadTask", "id");
                _id = value;
            }
        }

        public override DateTime CreatedDate { 
            get { return _createdDate; }
            set {
                if (Immutable)
                    throw InMemorySetException("ReloadTask", "createdDate");
                _createdDate = value;
            }
        }

        public override DateTime ModifiedDate { 
            get { return _modifiedDate; }
            set {
                if (Immutable)
                    throw InMemorySetException("ReloadTask", "modifiedDate");
                _modifiedDate = value;
            }
        }

        public override String ModifiedByUserName { 
            get { return _modifiedByUserName; }
            set {
                if (Immutable)
                    throw InMemorySetException("ReloadTask", "modifiedByUserName");
                _modifiedByUserName = value;
            }
        }

		
		/// <summary>
		/// The Contains check keeps the list free of duplicates. Adding the same id twice leaves
		/// one entry, and the lock stops a concurrent add from slipping in between the check and
		/// the add.
		/// </summary>
		public void CustomPropertiesIdsAddId(Guid id){
			lock (CustomPropertiesIds) {
				if(!CustomPropertiesIds.Contains (id)){
					CustomPropertiesIds.Add (id);
				}
			}
		}

		/// <summary>
		/// Removes the id if present and does nothing otherwise. Because AddId never stores
		/// duplicates, one Remove is enough to drop it fully.
		/// </summary>
		public void CustomPropertiesIdsDeleteId(Guid id){
			lock (CustomPropertiesIds) {
				if(CustomPropertiesIds.Contains (id)){
					CustomPropertiesIds.Remove (id);
				}
			}
		}


		/// <summary>
		/// Mutable instances return _customProperties directly, so callers edit the held list in
		/// place. Frozen instances get the cache's list for the current ids, read under the same
		/// lock the id methods use.
		/// </summary>
		[Required]
        public virtual List<CustomPropertyValue> CustomProperties { 
            get { 

					List<CustomPropertyValue> _value;
					if (Immutable) {
						lock(CustomPropertiesIds){
							_value = _cache.Get<CustomPropertyValue> (CustomPropertiesIds);
						}
					} else { 
						return _customProperties; 
					}
					return _value;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("ReloadTask", "customProperties");
				_customProperties = value;
            }
        }
        /// <summary>
        /// Changes only the foreign key and bypasses the Immutable check. _app is left as it was,
        /// so the two can disagree until App is set too.
        /// </summary>
        public void AppIdSetId(Guid id){
            if (AppId != id){
                AppId = id;
            } 
        }
		[Required]
		public virtual App App { 
            // A frozen task reads its app from the cache by AppId. A value set through the setter
            // before freezing is only seen if AppId names the same app.
            get { return Immutable ? _cache.Get<App>(AppId) : _app; }
            set {
                if (Immutable)
                    throw InMemorySetException("ReloadTask", "app");
				_app = value;
            }
        }

        public virtual Boolean IsManuallyTriggered { 
            get { return _isManuallyTriggered; }
            set {
                if (Immutable)
                    throw InMemorySetException("ReloadTask", "isManuallyTriggered");
                _isManuallyTriggered = value;
            }
        }
        public void OperationalIdSetId(Guid id){
            if (OperationalId != id){
                OperationalId = id;
            } 
        }
		[Required]
		public virtual ReloadTaskOperational Operational { 
            // Same split as App: the cache lookup by OperationalId when frozen, the held
            // _operational when mutable.
            get { return Immutable ? _cache.Get<ReloadTaskOperational>(OperationalId) : _operational; }
            set {
                if (Immutable)
                    throw InMemorySetException("ReloadTask", "operational");
				_operational = value;
            }
        }

        public virtual Boolean IsPartialReload { 
            get { return _isPartialReload; }
            set {
                if (Immutable)
                    throw InMemorySetException("ReloadTask", "isPartialReload");
                _isPartialReload = value;
            }
        }

        public virtual String Name { 
            get { return _name; }
            set {
                if (Immutable)
                    throw InMemorySetException("ReloadTask", "name");
                _name = value;
            }
        }

        public virtual TaskTypeEnum TaskType { 
            get { return _taskType; }
            set {
                if (Immutable)
                    throw InMemorySetException("ReloadTask", "taskType");
                _taskType = value;
            }
        }

        public virtual Boolean Enabled { 
            get { return _enabled; }
            set {
                if (Immutable)
                    throw InMemorySetException("ReloadTask", "enabled");
                _enabled = value;
            }
        }

        public virtual Int32 TaskSessionTimeout { 
            get { return _taskSessionTimeout; }
            set {
                if (Immutable)
                    throw InMemorySetException("ReloadTask", "taskSessionTimeout");
                _taskSessionTimeout = value;
            }
        }

        public virtual Int32 MaxRetries { 
            get { return _maxRetries; }
            set {
                if (Immutable)
                    throw InMemorySetException("ReloadTask", "maxRetries");
                _maxRetries = value;
            }
        }

		
		public void TagsIdsAddId(Guid id){
			lock (TagsIds) {
				if(!TagsIds.Contains (id)){
					TagsIds.Add (id);
				}
			}
		}

		public void TagsIdsDeleteId(Guid id){
			lock (TagsIds) {
				if(TagsIds.Contains (id)){
					TagsIds.Remove (id);
				}
			}
		}


		[Required]
        public virtual List<Tag> Tags { 
            get { 

					List<Tag> _value;
					if (Immutable) {
						lock(TagsIds){
							_value = _cache.Get<Tag> (TagsIds);
						}
					} else { 
						return _tags; 
					}
					return _value;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("ReloadTask", "tags");
				_tags = value;
            }
        }

		/// <summary>
		/// This collection and the four below follow the same pattern as Tags, with no default list
		/// from the constructor. In mutable mode they read null until a list is assigned.
		/// </summary>
		public virtual List<CompositeEvent> CompositeEvents{
			get { 
					List<CompositeEvent> _value;
					if (Immutable) {
						lock(CompositeEventsIds){
							_value = _cache.Get<CompositeEvent> (CompositeEventsIds);
						}
					} else { 
						return _CompositeEvents;
					}
					return _value;
				}
			set {
				if (Immutable)
					throw InMemorySetException("ReloadTask", "CompositeEvents");
				_CompositeEvents = value;
			}
		}


		public void CompositeEventsIdsAddId(Guid id){
			lock (CompositeEventsIds) {
				if(!CompositeEventsIds.Contains (id)){
					CompositeEventsIds.Add (id);
				}
			}
		}

		public void CompositeEventsIdsDeleteId(Guid id){
			lock (CompositeEventsIds) {
				if(CompositeEventsIds.Contains (id)){
					CompositeEventsIds.Remove (id);
				}
			}
		}

		public virtual List<CompositeEventRule> CompositeEventRules{
			get { 
					List<CompositeEventRule> _value;
					if (Immutable) {
						lock(CompositeEventRulesIds){
							_value = _cache.Get<CompositeEventRule> (CompositeEventRulesIds);
						}
					} else { 
						return _CompositeEventRules;
					}
					return _value;
				}
			set {
				if (Immutable)
					throw InMemorySetException("ReloadTask", "CompositeEventRules");
				_CompositeEventRules = value;
			}
		}


		public void CompositeEventRulesIdsAddId(Guid id){
			lock (CompositeEventRulesIds) {
				if(!CompositeEventRulesIds.Contains (id)){
					CompositeEventRulesIds.Add (id);
				}
			}
		}

		public void CompositeEventRulesIdsDeleteId(Guid id){
			lock (CompositeEventRulesIds) {
				if(CompositeEventRulesIds.Contains (id)){
					CompositeEventRulesIds.Remove (id);
				}
			}
		}

		public virtual List<ExecutionSession> ExecutionSessions{
			get { 
					List<ExecutionSession> _value;
					if (Immutable) {
						lock(ExecutionSessionsIds){
							_value = _cache.Get<ExecutionSession> (ExecutionSessionsIds);
						}
					} else { 
						return _ExecutionSessions;
					}
					return _value;
				}
			set {
				if (Immutable)
					throw InMemorySetException("ReloadTask", "ExecutionSessions");
				_ExecutionSessions = value;
			}
		}


		public void ExecutionSessionsIdsAddId(Guid id){
			lock (ExecutionSessionsIds) {
				if(!ExecutionSessionsIds.Contains (id)){
					ExecutionSessionsIds.Add (id);
				}
			}
		}

		public void ExecutionSessionsIdsDeleteId(Guid id){
			lock (ExecutionSessionsIds) {
				if(ExecutionSessionsIds.Contains (id)){
					ExecutionSessionsIds.Remove (id);
				}
			}
		}

		public virtual List<SchemaEvent> SchemaEvents{
			get { 
					List<SchemaEvent> _value;
					if (Immutable) {
						lock(SchemaEventsIds){
							_value = _cache.Get<SchemaEvent> (SchemaEventsIds);
						}
					} else { 
						return _SchemaEvents;
					}
					return _value;
				}
			set {
				if (Immutable)
					throw InMemorySetException("ReloadTask", "SchemaEvents");
				_SchemaEvents = value;
			}
		}


		public void SchemaEventsIdsAddId(Guid id){
			lock (SchemaEventsIds) {
				if(!SchemaEventsIds.Contains (id)){
					SchemaEventsIds.Add (id);
				}
			}
		}

		public void SchemaEventsIdsDeleteId(Guid id){
			lock (SchemaEventsIds) {
				if(SchemaEventsIds.Contains (id)){
					SchemaEventsIds.Remove (id);
				}
			}
		}

		public virtual List<SystemNotification> SystemNotifications{
			get { 
					List<SystemNotification> _value;
					if (Immutable) {
						lock(SystemNotificationsIds){
							_value = _cache.Get<SystemNotification> (SystemNotificationsIds);
						}
					} else { 
						return _SystemNotifications;
					}
					return _value;
				}
			set {
				if (Immutable)
					throw InMemorySetException("ReloadTask", "SystemNotifications");
				_SystemNotifications = value;
			}
		}


		public void SystemNotificationsIdsAddId(Guid id){
			lock (SystemNotificationsIds) {
				if(!SystemNotificationsIds.Contains (id)){
					SystemNotificationsIds.Add (id);
				}
			}
		}

		public void SystemNotificationsIdsDeleteId(Guid id){
			lock (SystemNotificationsIds) {
				if(SystemNotificationsIds.Contains (id)){
					SystemNotificationsIds.Remove (id);
				}
			}
		}



        /// <summary>
        /// Defaults make a new task enabled, not manually triggered, not a partial reload and with
        /// zero retries. TaskSessionTimeout starts at 1440. Only the custom property and tag lists
        /// are created here; the other five collections and all id lists stay null.
        /// </summary>
        public InnerReloadTask(){
            _id = Guid.Empty;
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _customProperties = new List<CustomPropertyValue>();
            _isManuallyTriggered = false;
            _isPartialReload = false;
            _name = "";
            _enabled = true;
            _taskSessionTimeout = 1440;
            _maxRetries = 0;
            _tags = new List<Tag>();
        }




        public InnerReloadTask ToMutable()
        {
            // An already mutable task is returned itself, so changes to the result also change
            // this instance.
            if (!Immutable)
                return this;

            // Immutable stays false on the new object until the end, so none of these guarded
            // setters throws. An earlier Immutable = true here would break every later assignment.
            var temp = new InnerReloadTask
            {
                _cache = this._cache,
                ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				IsManuallyTriggered = IsManuallyTriggered,
				IsPartialReload = IsPartialReload,
				Name = Name,
				TaskType = TaskType,
				Enabled = Enabled,
				TaskSessionTimeout = TaskSessionTimeout,
				MaxRetries = MaxRetries,
                CompositeEvents = CompositeEvents,
		
                CompositeEventRules = CompositeEventRules,
		
                ExecutionSessions = ExecutionSessions,
		
                SchemaEvents = SchemaEvents,
		
                SystemNotifications = SystemNotifications,
		
                Privileges = Privileges,
                Immutable = false
            };
        
				// The copy already has an empty list from its constructor, and each item is
				// converted before being added. For example, two custom property ids resolve to
				// two cached values, and the copy ends with two mutable values.
				foreach(var t in CustomProperties){
					temp.CustomProperties.Add(t.ToMutable());
				}
			
			// The app is converted only when an id is set. With Guid.Empty the copy's App stays
			// null even if _app held an object, and a null cache result stays null.
			if (AppId != Guid.Empty)
            {
                var app = this.App;
                temp.App = (app) != null ? app.ToMutable() : null;
            }
			if (OperationalId != Guid.Empty)
            {
                var operational = this.Operational;
                temp.Operational = (operational) != null ? operational.ToMutable() : null;
            }
        
				// Same as the custom properties: three tag ids in TagsIds produce three converted
				// tags appended to the copy's fresh list.
				foreach(var t in Tags){
					temp.Tags.Add(t.ToMutable());
				}
			
            return temp;
        }

		public override IDictionary<string,string> GetPropertyValues() {
			throw new NotImplementedException ();
		}

		public override Guid GetSingleReferenceID(String referenceName) {
			throw new NotImplementedException ();
		}

		public override Guid GetRelatedObjectID(String propertyName) {
			return Guid.Empty;
		}

        /// <summary>
        /// Each call returns a new empty list, so callers may add to it without affecting later
        /// calls.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }
    }
    }
