#if !CLIENT
using System.Xml.Serialization;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Garvovex.Sense.Common;
using Newtonsoft.Json.Linq;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using System.Data.Entity;
using System;
#endif


#if !CLIENT
namespace Repository.Domain.Model
{
    public class InnerCompositeEventOperational : AbstractRepositoryRootObject {
		public  bool Immutable;
		public  ICachedEntity _cache;
		public  Guid _id;
		public  DateTime _createdDate;
		public  DateTime _modifiedDate;
		public  string _modifiedByUserName;
		public  int _timesTriggered;
		public  List<CompositeEvent> _CompositeEvents;
		public  IList<Guid> CompositeEventsIds;
		public override  System.Guid ID { 
            get
            {
			     return _id;;
			}
			set {
				if (Immutable) {
					throw InMemorySetException("CompositeEventOperational", "id");
				}
				_id = value;
			}
		}
        public override  System.DateTime CreatedDate { 
            get
            {
			     return _createdDate;;
			}
			set {
				if (Immutable) {
					throw InMemorySetException("CompositeEventOperational", "createdDate");
				}
				_createdDate = value;
			}
		}
        public override  System.DateTime ModifiedDate { 
            get
            {
			     return _modifiedDate;;
			}
			set {
				if (Immutable) {
					throw InMemorySetException("CompositeEventOperational", "modifiedDate");
				}
				_modifiedDate = value;
			}
		}
        public override  string ModifiedByUserName { 
            get
            {
			     return _modifiedByUserName;;
			}
			set {
				if (Immutable) {
					throw InMemorySetException("CompositeEventOperational", "modifiedByUserName");
				}
				_modifiedByUserName = value;
			}
		}
        public virtual  int TimesTriggered { 
            get
            {
			     return _timesTriggered;;
			}
			set {
				if (Immutable) {
					throw InMemorySetException("CompositeEventOperational", "timesTriggered");
				}
				_timesTriggered = value;
			}
		}
        public virtual  List<CompositeEvent> CompositeEvents { 
            get
            {
			    if(Immutable) {
					lock(CompositeEventsIds) {
						return _cache.Get<CompositeEvent>(CompositeEventsIds);
					}
				}else{
			     	return _CompositeEvents;
				}
			}
			set {
				if (Immutable) {
					throw InMemorySetException("CompositeEventOperational", "CompositeEvents");
				}
				_CompositeEvents = value;
			}
		}
		public  void CompositeEventsIdsAddId(Guid id) {
			lock(CompositeEventsIds) {
				if(!CompositeEventsIds.Contains(id)) {
					CompositeEventsIds.Add(id);
				}
			}
		}
		public  void CompositeEventsIdsDeleteId(Guid id) {
			lock(CompositeEventsIds) {
				if(CompositeEventsIds.Contains(id)) {
					CompositeEventsIds.Remove(id);
				}
			}
		}
		public InnerCompositeEventOperational() {
			_id = new Guid();
			_createdDate = DateTimeUtilities.SQLMinValue;
			_modifiedDate = DateTimeUtilities.SQLMinValue;
			_modifiedByUserName = "";
			_timesTriggered = 0;
		}
		public InnerCompositeEventOperational ToMutable() {
			if(!Immutable) {
				return this;
			}
			return new InnerCompositeEventOperational {
				_cache = this._cache,
				ID = this.ID,
				CreatedDate = this.CreatedDate,
				ModifiedDate = this.ModifiedDate,
				ModifiedByUserName = this.ModifiedByUserName,
				TimesTriggered = this.TimesTriggered,
				CompositeEvents = this.CompositeEvents,
				Privileges = this.Privileges,
				Immutable = false,
			};
		}

        public override Guid GetRelatedObjectID(string propertyName) {
			return Guid.Empty;
        }
    	public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities() {
			return new List<Tuple<Type, Guid>>();
    	}
	}
}
#endif
