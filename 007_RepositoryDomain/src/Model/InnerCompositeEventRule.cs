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
    public class InnerCompositeEventRule : AbstractRepositoryObject {
		public  bool Immutable;
		public  ICachedEntity _cache;
		public  Guid _id;
		public  DateTime _createdDate;
		public  DateTime _modifiedDate;
		public  string _modifiedByUserName;
		public  RuleStateEnum _ruleState;
		public  Guid ReloadTaskId;
		public  ReloadTask _reloadTask;
		public  Guid UserSyncTaskId;
		public  UserSyncTask _userSyncTask;
		public  Guid ExternalProgramTaskId;
		public  ExternalProgramTask _externalProgramTask;
		public  Guid OperationalId;
		public  CompositeEventRuleOperational _operational;
		public  CompositeEvent _CompositeEvent;
		public  Guid CompositeEventId;
		public override  System.Guid ID { 
            get
            {
			     return _id;;
			}
			set {
				if (Immutable) {
					throw InMemorySetException("CompositeEventRule", "id");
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
					throw InMemorySetException("CompositeEventRule", "createdDate");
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
					throw InMemorySetException("CompositeEventRule", "modifiedDate");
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
					throw InMemorySetException("CompositeEventRule", "modifiedByUserName");
				}
				_modifiedByUserName = value;
			}
		}
        public virtual  RuleStateEnum RuleState { 
            get
            {
			     return _ruleState;;
			}
			set {
				if (Immutable) {
					throw InMemorySetException("CompositeEventRule", "ruleState");
				}
				_ruleState = value;
			}
		}
		public  void ReloadTaskIdSetId(Guid id) {
			if (ReloadTaskId != id) {
				ReloadTaskId = id;
			}
		}
        public virtual  ReloadTask ReloadTask { 
            get
            {
			    if(Immutable) {
					return _cache.Get<ReloadTask>(ReloadTaskId);
				}else{
			     	return _reloadTask;
				}
			}
			set {
				if (Immutable) {
					throw InMemorySetException("CompositeEventRule", "reloadTask");
				}
				_reloadTask = value;
			}
		}
		public  void UserSyncTaskIdSetId(Guid id) {
			if (UserSyncTaskId != id) {
				UserSyncTaskId = id;
			}
		}
        public virtual  UserSyncTask UserSyncTask { 
            get
            {
			    if(Immutable) {
					return _cache.Get<UserSyncTask>(UserSyncTaskId);
				}else{
			     	return _userSyncTask;
				}
			}
			set {
				if (Immutable) {
					throw InMemorySetException("CompositeEventRule", "userSyncTask");
				}
				_userSyncTask = value;
			}
		}
		public  void ExternalProgramTaskIdSetId(Guid id) {
			if (ExternalProgramTaskId != id) {
				ExternalProgramTaskId = id;
			}
		}
        public virtual  ExternalProgramTask ExternalProgramTask { 
            get
            {
			    if(Immutable) {
					return _cache.Get<ExternalProgramTask>(ExternalProgramTaskId);
				}else{
			     	return _externalProgramTask;
				}
			}
			set {
				if (Immutable) {
					throw InMemorySetException("CompositeEventRule", "externalProgramTask");
				}
				_externalProgramTask = value;
			}
		}
		public  void OperationalIdSetId(Guid id) {
			if (OperationalId != id) {
				OperationalId = id;
			}
		}
        public virtual  CompositeEventRuleOperational Operational { 
            get
            {
			    if(Immutable) {
					return _cache.Get<CompositeEventRuleOperational>(OperationalId);
				}else{
			     	return _operational;
				}
			}
			set {
				if (Immutable) {
					throw InMemorySetException("CompositeEventRule", "operational");
				}
				_operational = value;
			}
		}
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
					throw InMemorySetException("CompositeEventRule", "CompositeEvent");
				}
				_CompositeEvent = value;
			}
		}
		public  void CompositeEventIdSetId(Guid id) {
			if (CompositeEventId != id) {
				CompositeEventId = id;
			}
		}
		public InnerCompositeEventRule() {
			_id = new Guid();
			_createdDate = DateTimeUtilities.SQLMinValue;
			_modifiedDate = DateTimeUtilities.SQLMinValue;
			_modifiedByUserName = "";
			_ruleState = RuleStateEnum.TaskSuccessful;
		}
		public InnerCompositeEventRule ToMutable() {
			if(!Immutable) {
				return this;
			}
			var copy = new InnerCompositeEventRule();
			copy._cache = this._cache;
			copy.ID = this.ID;
			copy.CreatedDate = this.CreatedDate;
			copy.ModifiedDate = this.ModifiedDate;
			copy.ModifiedByUserName = this.ModifiedByUserName;
			copy.RuleState = this.RuleState;
			if (ReloadTaskId != Guid.Empty) {
				var reloadtask = this.ReloadTask;
				copy.ReloadTask = reloadtask == null ? default(ReloadTask) : reloadtask.ToMutable();
			}
			if (UserSyncTaskId != Guid.Empty) {
				var usersynctask = this.UserSyncTask;
				copy.UserSyncTask = usersynctask == null ? default(UserSyncTask) : usersynctask.ToMutable();
			}
			if (ExternalProgramTaskId != Guid.Empty) {
				var externalprogramtask = this.ExternalProgramTask;
				copy.ExternalProgramTask = externalprogramtask == null ? default(ExternalProgramTask) : externalprogramtask.ToMutable();
			}
			if (OperationalId != Guid.Empty) {
				var operational = this.Operational;
				copy.Operational = operational == null ? default(CompositeEventRuleOperational) : operational.ToMutable();
			}
			copy.CompositeEvent = this.CompositeEvent;
			copy.Immutable = false;
			return copy;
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
