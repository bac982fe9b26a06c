/*
 * Holds a scheduler service's own settings: its type, an engine concurrency limit, an engine
 * timeout, an owned log verbosity object and the required back-reference to its SchedulerService.
 * Under the same freeze rule as the other model classes, setters throw once Immutable is true, and
 * both links are then resolved from _cache by LogVerbosityId and SchedulerServiceId. ToMutable
 * converts the owned log verbosity to a mutable copy but keeps the parent as a shared reference.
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
    public class InnerSchedulerServiceSettings: AbstractRepositoryObject
    {
        /// <summary>
        /// The setters do no range check, so zero or negative engine values are accepted. No log
        /// verbosity object is created, so LogVerbosity stays null and LogVerbosityId stays
        /// Guid.Empty until assigned.
        /// </summary>
        public InnerSchedulerServiceSettings() 
        {
			_id = new Guid();
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _schedulerServiceType = SchedulerServiceTypeEnum.Slave;
            _maxConcurrentEngines = 4;
            _engineTimeout = 30;
}


        public bool Immutable;
        public ICachedEntity _cache;

        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        public SchedulerServiceTypeEnum _schedulerServiceType;
        public int _maxConcurrentEngines;
        public int _engineTimeout;
        /// <summary>
        /// Key of the owned log verbosity object; ToMutable treats Guid.Empty here as no link and
        /// skips the copy.
        /// </summary>
        public Guid LogVerbosityId;
        public SchedulerServiceSettingsLogVerbosity _logVerbosity;
        /// <summary>
        /// Back-reference to the owning service, used while mutable; a frozen instance reads it
        /// through SchedulerServiceId.
        /// </summary>
        public SchedulerService _SchedulerService;
        public Guid SchedulerServiceId;

        public override Guid ID 
        {
			get 
            {
                return _id;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("SchedulerServiceSettings", "id");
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
                if (Immutable) throw this.InMemorySetException("SchedulerServiceSettings", "createdDate");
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
                if (Immutable) throw this.InMemorySetException("SchedulerServiceSettings", "modifiedDate");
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
                if (Immutable) throw this.InMemorySetException("SchedulerServiceSettings", "modifiedByUserName");
                _modifiedByUserName = value;
            }
        }

        public virtual SchedulerServiceTypeEnum SchedulerServiceType 
        {
			get 
            {
                return _schedulerServiceType;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("SchedulerServiceSettings", "schedulerServiceType");
                _schedulerServiceType = value;
            }
        }

        public virtual int MaxConcurrentEngines 
        {
			get 
            {
                return _maxConcurrentEngines;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("SchedulerServiceSettings", "maxConcurrentEngines");
                _maxConcurrentEngines = value;
            }
        }

        public virtual int EngineTimeout 
        {
			get 
            {
                return _engineTimeout;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("SchedulerServiceSettings", "engineTimeout");
                _engineTimeout = value;
            }
        }

        /// <summary>
        /// Writes only when the key differs, with the same end state as a plain assignment;
        /// Immutable does not block it.
        /// </summary>
        public void LogVerbosityIdSetId(Guid id)
        {
            if (this.LogVerbosityId != id)
            {
                this.LogVerbosityId = id;
            }
        }
        public virtual SchedulerServiceSettingsLogVerbosity LogVerbosity 
        {
			get 
            {
                // Frozen reads ask the cache for the object under LogVerbosityId, so _cache must
                // be set or this throws NullReferenceException.
                if (Immutable) {
                    return _cache.Get<SchedulerServiceSettingsLogVerbosity>(LogVerbosityId);
                }
                return _logVerbosity;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("SchedulerServiceSettings", "logVerbosity");
                _logVerbosity = value;
            }
        }

        /// <summary>
        /// [Required] only marks the reference for DataAnnotations validation; nothing here
        /// enforces it.
        /// </summary>
        [Required]
        public virtual SchedulerService SchedulerService 
        {
			get 
            {
                if (Immutable) {
                    return _cache.Get<SchedulerService>(SchedulerServiceId);
                }
                return _SchedulerService;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("SchedulerServiceSettings", "SchedulerService");
                _SchedulerService = value;
            }
        }

        public void SchedulerServiceIdSetId(Guid id)
        {
            if (this.SchedulerServiceId != id)
            {
                this.SchedulerServiceId = id;
            }
        }
        /// <summary>
        /// Returns this when not frozen; otherwise copies the scalar values through the setters of
        /// a new, unfrozen instance.
        /// </summary>
        public InnerSchedulerServiceSettings ToMutable() {
            if (Immutable == false) return this;
            var _obj = new InnerSchedulerServiceSettings();
            _obj._cache = _cache;
            _obj.ID = ID;
            _obj.CreatedDate = CreatedDate;
            _obj.ModifiedDate = ModifiedDate;
            _obj.ModifiedByUserName = ModifiedByUserName;
            _obj.SchedulerServiceType = SchedulerServiceType;
            _obj.MaxConcurrentEngines = MaxConcurrentEngines;
            _obj.EngineTimeout = EngineTimeout;
            // The owned log verbosity is copied only when its key is set, and a null cache result
            // leaves the copy's field null.
            if( LogVerbosityId != Guid.Empty ){
                var t = LogVerbosity;
                _obj.LogVerbosity = t != null ? t.ToMutable() : null;
            }
            // The parent service is resolved through the cache and shared, not converted, so the
            // copy points to the same SchedulerService object.
            _obj.SchedulerService = this.SchedulerService;
            _obj.Immutable = false;
            return _obj;   
        }

        /// <summary>
        /// Only a default branch, so it returns Guid.Empty for every property name.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName) {
            switch(propertyName) {
            default: return Guid.Empty;
            }
        }

        /// <summary>
        /// Returns a new empty list on each call.
        /// </summary>
        public override List<Tuple<Type,Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type,Guid>>()
            {
            };
        }
    }
}
