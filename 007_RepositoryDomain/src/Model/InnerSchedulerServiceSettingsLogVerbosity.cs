/*
 * Holds one set of log verbosity levels linked to a scheduler service settings record, and works
 * in two modes chosen by the public Immutable flag. While the flag is false, every property reads
 * and writes its backing field. Once it is true, every setter throws instead, and the
 * SchedulerServiceSettings link is fetched from _cache through SchedulerServiceSettingsId rather
 * than from the field. ToMutable turns a frozen instance into a new editable copy. The link id and
 * the link object are separate fields, and assigning one never updates the other.
 */
namespace Repository.Domain.Model {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations;
	
    public class InnerSchedulerServiceSettingsLogVerbosity : AbstractRepositoryObject {
        /// <summary>
        /// False by default, so a freshly constructed instance is editable. Every setter checks it
        /// before writing, but among the getters only the relation getter does.
        /// </summary>
        public bool Immutable;
        /// <summary>
        /// Read only when Immutable is true, to look up the linked settings record by id. ToMutable
        /// hands the same reference to the copy.
        /// </summary>
        public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
        public System.Guid _id;
        public System.DateTime _createdDate;
        public System.DateTime _modifiedDate;
        public System.String _modifiedByUserName;
        public AuditActivityLogVerbosityEnum _logVerbosityAuditActivity;
        public AuditActivityLogVerbosityEnum _logVerbosityAuditSecurity;
        public ServiceLogVerbosityEnum _logVerbosityService;
        public ServiceLogVerbosityEnum _logVerbosityApplication;
        public ServiceLogVerbosityEnum _logVerbosityAudit;
        public ServiceLogVerbosityEnum _logVerbosityPerformance;
        public ServiceLogVerbosityEnum _logVerbositySecurity;
        public ServiceLogVerbosityEnum _logVerbositySystem;
        public ServiceLogVerbosityEnum _logVerbosityTaskExecution;
        public SchedulerServiceSettings _SchedulerServiceSettings;
        /// <summary>
        /// Key for the cache lookup in frozen mode. Assigning the SchedulerServiceSettings property
        /// leaves it unchanged, so it is set directly or through SchedulerServiceSettingsIdSetId.
        /// </summary>
        public System.Guid SchedulerServiceSettingsId;
        public override System.Guid ID {
            get {
                return _id;
            }
            set {
                // Every setter below follows this pattern: when frozen, it passes the entity name
                // and field name to InMemorySetException and throws what that returns, so the
                // field keeps its old value.
                if (Immutable)
                    throw InMemorySetException("SchedulerServiceSettingsLogVerbosity", "id");
                _id = value;
            }
        }
        public override System.DateTime CreatedDate {
            get {
                return _createdDate;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchedulerServiceSettingsLogVerbosity", "createdDate");
                _createdDate = value;
            }
        }
        public override System.DateTime ModifiedDate {
            get {
                return _modifiedDate;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchedulerServiceSettingsLogVerbosity", "modifiedDate");
                _modifiedDate = value;
            }
        }
        public override System.String ModifiedByUserName {
            get {
                return _modifiedByUserName;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchedulerServiceSettingsLogVerbosity", "modifiedByUserName");
                _modifiedByUserName = value;
            }
        }
        /// <summary>
        /// The two audit channels use AuditActivityLogVerbosityEnum and the other seven use
        /// ServiceLogVerbosityEnum. The constructor starts them at Basic and Info respectively.
        /// </summary>
        public virtual AuditActivityLogVerbosityEnum LogVerbosityAuditActivity {
            get {
                return _logVerbosityAuditActivity;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchedulerServiceSettingsLogVerbosity", "logVerbosityAuditActivity");
                _logVerbosityAuditActivity = value;
            }
        }
        public virtual AuditActivityLogVerbosityEnum LogVerbosityAuditSecurity {
            get {
                return _logVerbosityAuditSecurity;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchedulerServiceSettingsLogVerbosity", "logVerbosityAuditSecurity");
                _logVerbosityAuditSecurity = value;
            }
        }
        public virtual ServiceLogVerbosityEnum LogVerbosityService {
            get {
                return _logVerbosityService;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchedulerServiceSettingsLogVerbosity", "logVerbosityService");
                _logVerbosityService = value;
            }
        }
        public virtual ServiceLogVerbosityEnum LogVerbosityApplication {
            get {
                return _logVerbosityApplication;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchedulerServiceSettingsLogVerbosity", "logVerbosityApplication");
                _logVerbosityApplication = value;
            }
        }
        public virtual ServiceLogVerbosityEnum LogVerbosityAudit {
            get {
                return _logVerbosityAudit;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchedulerServiceSettingsLogVerbosity", "logVerbosityAudit");
                _logVerbosityAudit = value;
            }
        }
        public virtual ServiceLogVerbosityEnum LogVerbosityPerformance {
            get {
                return _logVerbosityPerformance;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchedulerServiceSettingsLogVerbosity", "logVerbosityPerformance");
                _logVerbosityPerformance = value;
            }
        }
        public virtual ServiceLogVerbosityEnum LogVerbositySecurity {
            get {
                return _logVerbositySecurity;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchedulerServiceSettingsLogVerbosity", "logVerbositySecurity");
                _logVerbositySecurity = value;
            }
        }
        public virtual ServiceLogVerbosityEnum LogVerbositySystem {
            get {
                return _logVerbositySystem;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchedulerServiceSettingsLogVerbosity", "logVerbositySystem");
                _logVerbositySystem = value;
            }
        }
        public virtual ServiceLogVerbosityEnum LogVerbosityTaskExecution {
            get {
                return _logVerbosityTaskExecution;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchedulerServiceSettingsLogVerbosity", "logVerbosityTaskExecution");
                _logVerbosityTaskExecution = value;
            }
        }
		/// <summary>
		/// [Required] lets DataAnnotations validation reject an instance whose settings reference
		/// reads as null.
		/// </summary>
		[Required]
        public virtual SchedulerServiceSettings SchedulerServiceSettings {
            get {
				// Frozen instances ignore _SchedulerServiceSettings and ask the cache by
				// SchedulerServiceSettingsId on every read, so the result is whatever the cache
				// holds for that id at the time.
				if (Immutable)
                	return _cache.Get<SchedulerServiceSettings>(SchedulerServiceSettingsId);
                return _SchedulerServiceSettings;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchedulerServiceSettingsLogVerbosity", "SchedulerServiceSettings");
                _SchedulerServiceSettings = value;
            }
        }
        /// <summary>
        /// Assigns only when the id differs, which leaves the same end state as plain assignment.
        /// There is no Immutable check, so the id behind a frozen instance's lookup can still be
        /// changed here.
        /// </summary>
        public void SchedulerServiceSettingsIdSetId(System.Guid id)
        {
            if(SchedulerServiceSettingsId != id)
                 SchedulerServiceSettingsId = id;
        }
        /// <summary>
        /// Sets ID to the default Guid, both dates to the SQLMinValue helper's value, the user name
        /// to empty, the audit-activity levels to Basic and the service levels to Info. Immutable
        /// stays false.
        /// </summary>
        public InnerSchedulerServiceSettingsLogVerbosity() {
            _id = new System.Guid();
            _createdDate = global::Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            _modifiedDate = global::Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
			_logVerbosityAuditActivity = AuditActivityLogVerbosityEnum.Basic;
			_logVerbosityAuditSecurity = AuditActivityLogVerbosityEnum.Basic;
			_logVerbosityService = ServiceLogVerbosityEnum.Info;
			_logVerbosityApplication = ServiceLogVerbosityEnum.Info;
			_logVerbosityAudit = ServiceLogVerbosityEnum.Info;
			_logVerbosityPerformance = ServiceLogVerbosityEnum.Info;
			_logVerbositySecurity = ServiceLogVerbosityEnum.Info;
			_logVerbositySystem = ServiceLogVerbosityEnum.Info;
			_logVerbosityTaskExecution = ServiceLogVerbosityEnum.Info;
		}
        /// <summary>
        /// An instance that is already editable comes back as the same object, so callers must not
        /// assume they hold a separate copy.
        /// </summary>
        public InnerSchedulerServiceSettingsLogVerbosity ToMutable()
        {
            if (!Immutable)
                return this;
            // The initializer runs while the new object's Immutable is still false, so every
            // setter succeeds, and Immutable=false is assigned last. SchedulerServiceSettings is
            // read through this instance's getter, so the copy holds the cached object, not an
            // editable copy of it.
            return new InnerSchedulerServiceSettingsLogVerbosity() {_cache = _cache,ID=ID,CreatedDate=CreatedDate,ModifiedDate=ModifiedDate,ModifiedByUserName=ModifiedByUserName,LogVerbosityAuditActivity=LogVerbosityAuditActivity,LogVerbosityAuditSecurity=LogVerbosityAuditSecurity,LogVerbosityService=LogVerbosityService,LogVerbosityApplication=LogVerbosityApplication,LogVerbosityAudit=LogVerbosityAudit,LogVerbosityPerformance=LogVerbosityPerformance,LogVerbositySecurity=LogVerbositySecurity,LogVerbositySystem=LogVerbositySystem,LogVerbosityTaskExecution=LogVerbosityTaskExecution,SchedulerServiceSettings=this.SchedulerServiceSettings,Immutable=false};
        }
        /// <summary>
        /// Ignores propertyName and returns Guid.Empty for every name.
        /// </summary>
        public override System.Guid GetRelatedObjectID(string propertyName) {
            
            return System.Guid.Empty;
        }
        /// <summary>
        /// Returns a new empty list on each call, so a caller can add to it without affecting later
        /// results.
        /// </summary>
        public override System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>> GetSecurityRelatedEntities() {
            return new System.Collections.Generic.List<Tuple<Type, Guid>>();
        }
    }
}
