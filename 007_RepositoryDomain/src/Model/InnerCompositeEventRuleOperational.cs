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
    public class InnerCompositeEventRuleOperational : AbstractRepositoryRootObject {
		public  bool Immutable;
		public  ICachedEntity _cache;
		public  Guid _id;
		public  DateTime _createdDate;
		public  DateTime _modifiedDate;
		public  string _modifiedByUserName;
		public  DateTime _timeStamp;
		public  RuleStateEnum _currentState;
		public  List<CompositeEventRule> _CompositeEventRules;
		public  IList<Guid> CompositeEventRulesIds;
		public override  System.Guid ID { 
            get
            {
			     return _id;;
			}
			set {
				if (Immutable) {
					throw InMemorySetException("CompositeEventRuleOperational", "id");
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
					throw InMemorySetException("CompositeEventRuleOperational", "createdDate");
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
					throw InMemorySetException("CompositeEventRuleOperational", "modifiedDate");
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
					throw InMemorySetException("CompositeEventRuleOperational", "modifiedByUserName");
				}
				_modifiedByUserName = value;
			}
		}
        public virtual  System.DateTime TimeStamp { 
            get
            {
			     return _timeStamp;;
			}
			set {
				if (Immutable) {
					throw InMemorySetException("CompositeEventRuleOperational", "timeStamp");
				}
				_timeStamp = value;
			}
		}
        public virtual  RuleStateEnum CurrentState { 
            get
            {
			     return _currentState;;
			}
			set {
				if (Immutable) {
					throw InMemorySetException("CompositeEventRuleOperational", "currentState");
				}
				_currentState = value;
			}
		}
        public virtual  List<CompositeEventRule> CompositeEventRules { 
            get
            {
			    if(Immutable) {
					lock(CompositeEventRulesIds) {
						return _cache.Get<CompositeEventRule>(CompositeEventRulesIds);
					}
				}else{
			     	return _CompositeEventRules;
				}
			}
			set {
				if (Immutable) {
					throw InMemorySetException("CompositeEventRuleOperational", "CompositeEventRules");
				}
				_CompositeEventRules = value;
			}
		}
		public  void CompositeEventRulesIdsAddId(Guid id) {
			lock(CompositeEventRulesIds) {
				if(!CompositeEventRulesIds.Contains(id)) {
					CompositeEventRulesIds.Add(id);
				}
			}
		}
		public  void CompositeEventRulesIdsDeleteId(Guid id) {
			lock(CompositeEventRulesIds) {
				if(CompositeEventRulesIds.Contains(id)) {
					CompositeEventRulesIds.Remove(id);
				}
			}
		}
		public InnerCompositeEventRuleOperational() {
			_id = new Guid();
			_createdDate = DateTimeUtilities.SQLMinValue;
			_modifiedDate = DateTimeUtilities.SQLMinValue;
			_modifiedByUserName = "";
			_timeStamp = DateTimeUtilities.SQLMinValue;
			_currentState = RuleStateEnum.Undefined;
		}
		public InnerCompositeEventRuleOperational ToMutable() {
			if(!Immutable) {
				return this;
			}
			return new InnerCompositeEventRuleOperational {
				_cache = this._cache,
				ID = this.ID,
				CreatedDate = this.CreatedDate,
				ModifiedDate = this.ModifiedDate,
				ModifiedByUserName = this.ModifiedByUserName,
				TimeStamp = this.TimeStamp,
				CurrentState = this.CurrentState,
				CompositeEventRules = this.CompositeEventRules,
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
