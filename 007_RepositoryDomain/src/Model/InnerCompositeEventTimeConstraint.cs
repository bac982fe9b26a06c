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
    public class InnerCompositeEventTimeConstraint : AbstractRepositoryObject {
		public  bool Immutable;
		public  ICachedEntity _cache;
		public  Guid _id;
		public  DateTime _createdDate;
		public  DateTime _modifiedDate;
		public  string _modifiedByUserName;
		public  int _days;
		public  int _hours;
		public  int _minutes;
		public  int _seconds;
		public  CompositeEvent _CompositeEvent;
		public  Guid CompositeEventId;
		public override  System.Guid ID { 
            get
            {
			     return _id;;
			}
			set {
				if (Immutable) {
					throw InMemorySetException("CompositeEventTimeConstraint", "id");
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
					throw InMemorySetException("CompositeEventTimeConstraint", "createdDate");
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
					throw InMemorySetException("CompositeEventTimeConstraint", "modifiedDate");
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
					throw InMemorySetException("CompositeEventTimeConstraint", "modifiedByUserName");
				}
				_modifiedByUserName = value;
			}
		}
        public virtual  int Days { 
            get
            {
			     return _days;;
			}
			set {
				if (Immutable) {
					throw InMemorySetException("CompositeEventTimeConstraint", "days");
				}
				_days = value;
			}
		}
        public virtual  int Hours { 
            get
            {
			     return _hours;;
			}
			set {
				if (Immutable) {
					throw InMemorySetException("CompositeEventTimeConstraint", "hours");
				}
				_hours = value;
			}
		}
        public virtual  int Minutes { 
            get
            {
			     return _minutes;;
			}
			set {
				if (Immutable) {
					throw InMemorySetException("CompositeEventTimeConstraint", "minutes");
				}
				_minutes = value;
			}
		}
        public virtual  int Seconds { 
            get
            {
			     return _seconds;;
			}
			set {
				if (Immutable) {
					throw InMemorySetException("CompositeEventTimeConstraint", "seconds");
				}
				_seconds = value;
			}
		}
		[Required]
        public virtual  CompositeEvent CompositeEvent { 
            get
            {
			    if(Immutable) {
					return _cache.Get<CompositeEvent>(CompositeEventId);
				}else{
			     	return _CompositeEvent;
				}
			}
			set {
				if (Immutable) {
					throw InMemorySetException("CompositeEventTimeConstraint", "CompositeEvent");
				}
				_CompositeEvent = value;
			}
		}
		public  void CompositeEventIdSetId(Guid id) {
			if (CompositeEventId != id) {
				CompositeEventId = id;
			}
		}
		public InnerCompositeEventTimeConstraint() {
			_id = new Guid();
			_createdDate = DateTimeUtilities.SQLMinValue;
			_modifiedDate = DateTimeUtilities.SQLMinValue;
			_modifiedByUserName = "";
			_days = 0;
			_hours = 6;
			_minutes = 0;
			_seconds = 0;
		}
		public InnerCompositeEventTimeConstraint ToMutable() {
			if(!Immutable) {
				return this;
			}
			return new InnerCompositeEventTimeConstraint {
				_cache = this._cache,
				ID = this.ID,
				CreatedDate = this.CreatedDate,
				ModifiedDate = this.ModifiedDate,
				ModifiedByUserName = this.ModifiedByUserName,
				Days = this.Days,
				Hours = this.Hours,
				Minutes = this.Minutes,
				Seconds = this.Seconds,
				CompositeEvent = this.CompositeEvent,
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
