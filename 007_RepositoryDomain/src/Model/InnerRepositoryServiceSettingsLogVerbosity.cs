/*
 * Holds one set of log verbosity levels that belongs to a RepositoryServiceSettings parent, with
 * one enum-typed level per logging area. Each value lives in a public backing field behind a
 * property. Once Immutable is true, every setter throws the exception built by
 * InMemorySetException, so a frozen instance can only be read. While frozen, the parent reference
 * is not read from its field but fetched from _cache by RepositoryServiceSettingsId. ToMutable is
 * the way back to an editable object: it copies every property into a fresh instance and leaves
 * the frozen one untouched.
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
    /// <summary>
    /// Overrides the ID and audit-stamp properties, GetRelatedObjectID and
    /// GetSecurityRelatedEntities of AbstractRepositoryObject, and adds no relations of its own to
    /// either of those two lookups.
    /// </summary>
    public class InnerRepositoryServiceSettingsLogVerbosity: AbstractRepositoryObject
    {
        /// <summary>
        /// Gives every field a default, so a new instance is usable without further assignment;
        /// Immutable keeps the language default of false, so the setters on a new instance do not
        /// throw.
        /// </summary>
        public InnerRepositoryServiceSettingsLogVerbosity() 
        {
			// new Guid() is Guid.Empty, not a freshly generated value, so the ID stays empty until
			// a caller assigns one.
			_id = new Guid();
            // Both audit dates start at DateTimeUtilities.SQLMinValue, as in the other model
            // classes here.
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            // The two audit areas use AuditActivityLogVerbosityEnum and start at Basic. The
            // license area has its own LogVerbosityLicenseEnum. All other areas use
            // ServiceLogVerbosityEnum and start at Info.
            _logVerbosityAuditActivity = AuditActivityLogVerbosityEnum.Basic;
            _logVerbosityAuditSecurity = AuditActivityLogVerbosityEnum.Basic;
            _logVerbosityService = ServiceLogVerbosityEnum.Info;
            _logVerbosityApplication = ServiceLogVerbosityEnum.Info;
            _logVerbosityAudit = ServiceLogVerbosityEnum.Info;
            _logVerbosityLicense = LogVerbosityLicenseEnum.Info;
            _logVerbosityManagementConsole = ServiceLogVerbosityEnum.Info;
            _logVerbosityPerformance = ServiceLogVerbosityEnum.Info;
            _logVerbositySecurity = ServiceLogVerbosityEnum.Info;
            _logVerbositySynchronization = ServiceLogVerbosityEnum.Info;
            _logVerbositySystem = ServiceLogVerbosityEnum.Info;
            _logVerbosityUserManagement = ServiceLogVerbosityEnum.Info;
            _logVerbosityRuleAudit = ServiceLogVerbosityEnum.Info;
}


        /// <summary>
        /// When true, every setter in this class throws and the parent reference is read through
        /// _cache; ToMutable returns an editable copy instead of clearing this flag.
        /// </summary>
        public bool Immutable;
        /// <summary>
        /// Read only by the RepositoryServiceSettings getter while Immutable is true, so a frozen
        /// instance with a null _cache throws NullReferenceException there; ToMutable hands the
        /// same cache to its copy.
        /// </summary>
        public ICachedEntity _cache;

        /// <summary>
        /// The backing fields are public, so writing them directly skips the Immutable check that
        /// the properties enforce.
        /// </summary>
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        public AuditActivityLogVerbosityEnum _logVerbosityAuditActivity;
        public AuditActivityLogVerbosityEnum _logVerbosityAuditSecurity;
        public ServiceLogVerbosityEnum _logVerbosityService;
        public ServiceLogVerbosityEnum _logVerbosityApplication;
        public ServiceLogVerbosityEnum _logVerbosityAudit;
        public LogVerbosityLicenseEnum _logVerbosityLicense;
        public ServiceLogVerbosityEnum _logVerbosityManagementConsole;
        public ServiceLogVerbosityEnum _logVerbosityPerformance;
        public ServiceLogVerbosityEnum _logVerbositySecurity;
        public ServiceLogVerbosityEnum _logVerbositySynchronization;
        public ServiceLogVerbosityEnum _logVerbositySystem;
        public ServiceLogVerbosityEnum _logVerbosityUserManagement;
        public ServiceLogVerbosityEnum _logVerbosityRuleAudit;
        /// <summary>
        /// Holds the parent only while the object is mutable; a frozen instance ignores this field
        /// and resolves the parent from RepositoryServiceSettingsId instead.
        /// </summary>
        public RepositoryServiceSettings _RepositoryServiceSettings;
        /// <summary>
        /// Key of the parent settings object, used for the cache lookup; it is a plain field with
        /// no Immutable check, so it can be changed on a frozen instance.
        /// </summary>
        public Guid RepositoryServiceSettingsId;

        public override Guid ID 
        {
			get 
            {
                return _id;
            }
            set 
            {
                // Every setter follows this pattern: it checks Immutable first and throws with the
                // entity name and the camel-case property name, so the field is left unchanged
                // when the write is refused.
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsLogVerbosity", "id");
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
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsLogVerbosity", "createdDate");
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
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsLogVerbosity", "modifiedDate");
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
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsLogVerbosity", "modifiedByUserName");
                _modifiedByUserName = value;
            }
        }

        /// <summary>
        /// The verbosity properties are virtual, while the four audit-stamp properties above
        /// override members of the base class; none of the setters checks the enum value beyond the
        /// Immutable flag.
        /// </summary>
        public virtual AuditActivityLogVerbosityEnum LogVerbosityAuditActivity 
        {
			get 
            {
                return _logVerbosityAuditActivity;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsLogVerbosity", "logVerbosityAuditActivity");
                _logVerbosityAuditActivity = value;
            }
        }

        public virtual AuditActivityLogVerbosityEnum LogVerbosityAuditSecurity 
        {
			get 
            {
                return _logVerbosityAuditSecurity;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsLogVerbosity", "logVerbosityAuditSecurity");
                _logVerbosityAuditSecurity = value;
            }
        }

        public virtual ServiceLogVerbosityEnum LogVerbosityService 
        {
			get 
            {
                return _logVerbosityService;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsLogVerbosity", "logVerbosityService");
                _logVerbosityService = value;
            }
        }

        public virtual ServiceLogVerbosityEnum LogVerbosityApplication 
        {
			get 
            {
                return _logVerbosityApplication;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsLogVerbosity", "logVerbosityApplication");
                _logVerbosityApplication = value;
            }
        }

        public virtual ServiceLogVerbosityEnum LogVerbosityAudit 
        {
			get 
            {
                return _logVerbosityAudit;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsLogVerbosity", "logVerbosityAudit");
                _logVerbosityAudit = value;
            }
        }

        /// <summary>
        /// The license level is the only one typed LogVerbosityLicenseEnum, so a
        /// ServiceLogVerbosityEnum value from a neighbouring property cannot be assigned to it
        /// without an explicit cast.
        /// </summary>
        public virtual LogVerbosityLicenseEnum LogVerbosityLicense 
        {
			get 
            {
                return _logVerbosityLicense;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsLogVerbosity", "logVerbosityLicense");
                _logVerbosityLicense = value;
            }
        }

        public virtual ServiceLogVerbosityEnum LogVerbosityManagementConsole 
        {
			get 
            {
                return _logVerbosityManagementConsole;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsLogVerbosity", "logVerbosityManagementConsole");
                _logVerbosityManagementConsole = value;
            }
        }

        public virtual ServiceLogVerbosityEnum LogVerbosityPerformance 
        {
			get 
            {
                return _logVerbosityPerformance;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsLogVerbosity", "logVerbosityPerformance");
                _logVerbosityPerformance = value;
            }
        }

        public virtual ServiceLogVerbosityEnum LogVerbositySecurity 
        {
			get 
            {
                return _logVerbositySecurity;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsLogVerbosity", "logVerbositySecurity");
                _logVerbositySecurity = value;
            }
        }

        public virtual ServiceLogVerbosityEnum LogVerbositySynchronization 
        {
			get 
            {
                return _logVerbositySynchronization;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsLogVerbosity", "logVerbositySynchronization");
                _logVerbositySynchronization = value;
            }
        }

        public virtual ServiceLogVerbosityEnum LogVerbositySystem 
        {
			get 
            {
                return _logVerbositySystem;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsLogVerbosity", "logVerbositySystem");
                _logVerbositySystem = value;
            }
        }

        public virtual ServiceLogVerbosityEnum LogVerbosityUserManagement 
        {
			get 
            {
                return _logVerbosityUserManagement;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsLogVerbosity", "logVerbosityUserManagement");
                _logVerbosityUserManagement = value;
            }
        }

        public virtual ServiceLogVerbosityEnum LogVerbosityRuleAudit 
        {
			get 
            {
                return _logVerbosityRuleAudit;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsLogVerbosity", "logVerbosityRuleAudit");
                _logVerbosityRuleAudit = value;
            }
        }

        /// <summary>
        /// [Required] marks the parent as mandatory for DataAnnotations validation; nothing in this
        /// class checks it.
        /// </summary>
        [Required]
        public virtual RepositoryServiceSettings RepositoryServiceSettings 
        {
			get 
            {
                // While frozen, each read performs a new cache lookup by
                // RepositoryServiceSettingsId, and the _RepositoryServiceSettings field is not
                // consulted.
                if (Immutable) {
                    return _cache.Get<RepositoryServiceSettings>(RepositoryServiceSettingsId);
                }
                return _RepositoryServiceSettings;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsLogVerbosity", "RepositoryServiceSettings");
                _RepositoryServiceSettings = value;
            }
        }

        /// <summary>
        /// Assigns the key only when it differs, so the end state is the same as a plain
        /// assignment; it makes no Immutable check and does not touch the parent object.
        /// </summary>
        public void RepositoryServiceSettingsIdSetId(Guid id)
        {
            if (this.RepositoryServiceSettingsId != id)
            {
                this.RepositoryServiceSettingsId = id;
            }
        }
        /// <summary>
        /// Returns this when already mutable, so the caller may receive the same instance rather
        /// than a copy, and later edits then affect it.
        /// </summary>
        public InnerRepositoryServiceSettingsLogVerbosity ToMutable() {
            if (Immutable == false) return this;
            // The new instance starts with Immutable false, which is why the property setters
            // below can copy values without throwing.
            var _obj = new InnerRepositoryServiceSettingsLogVerbosity();
            _obj._cache = _cache;
            _obj.ID = ID;
            _obj.CreatedDate = CreatedDate;
            _obj.ModifiedDate = ModifiedDate;
            _obj.ModifiedByUserName = ModifiedByUserName;
            _obj.LogVerbosityAuditActivity = LogVerbosityAuditActivity;
            _obj.LogVerbosityAuditSecurity = LogVerbosityAuditSecurity;
            _obj.LogVerbosityService = LogVerbosityService;
            _obj.LogVerbosityApplication = LogVerbosityApplication;
            _obj.LogVerbosityAudit = LogVerbosityAudit;
            _obj.LogVerbosityLicense = LogVerbosityLicense;
            _obj.LogVerbosityManagementConsole = LogVerbosityManagementConsole;
            _obj.LogVerbosityPerformance = LogVerbosityPerformance;
            _obj.LogVerbositySecurity = LogVerbositySecurity;
            _obj.LogVerbositySynchronization = LogVerbositySynchronization;
            _obj.LogVerbositySystem = LogVerbositySystem;
            _obj.LogVerbosityUserManagement = LogVerbosityUserManagement;
            _obj.LogVerbosityRuleAudit = LogVerbosityRuleAudit;
            // Reading the property on the frozen source resolves the parent through _cache, so the
            // copy stores the cached object in its field; the parent itself is shared, not copied.
            _obj.RepositoryServiceSettings = this.RepositoryServiceSettings;
            // Immutable is already false from construction; this line states the result
            // explicitly.
            _obj.Immutable = false;
            return _obj;   
        }

        /// <summary>
        /// Has only a default branch, so it returns Guid.Empty for every propertyName, including
        /// null.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName) {
            switch(propertyName) {
            default: return Guid.Empty;
            }
        }

        /// <summary>
        /// Builds a new empty list on each call, so a caller can add to the result without
        /// affecting other callers.
        /// </summary>
        public override List<Tuple<Type,Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type,Guid>>()
            {
            };
        }
    }
}
