/*
 * Holds the log verbosity levels of a proxy service's settings, with the same two-mode pattern as
 * the other repository objects. While Immutable is false every property reads and writes its
 * backing field. Once it is true each setter throws the exception built by InMemorySetException,
 * and the owning ProxyServiceSettings is looked up through _cache by ProxyServiceSettingsId. Two
 * of the seven levels use AuditActivityLogVerbosityEnum and five use ServiceLogVerbosityEnum, and
 * the constructor gives each a default. ToMutable turns a frozen instance into an editable copy
 * without converting the owning settings object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
    public class InnerProxyServiceSettingsLogVerbosity : AbstractRepositoryObject {
        /// <summary>
        /// Every guarded setter checks this flag, and ToMutable reads it to decide between
        /// returning this object and building a copy.
        /// </summary>
        public Boolean Immutable = false;
        public ICachedEntity _cache;
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public String _modifiedByUserName;
        public AuditActivityLogVerbosityEnum _logVerbosityAuditActivity;
        public AuditActivityLogVerbosityEnum _logVerbosityAuditSecurity;
        public ServiceLogVerbosityEnum _logVerbosityService;
        public ServiceLogVerbosityEnum _logVerbosityAudit;
        public ServiceLogVerbosityEnum _logVerbosityPerformance;
        public ServiceLogVerbosityEnum _logVerbositySecurity;
        public ServiceLogVerbosityEnum _logVerbositySystem;
        /// <summary>
        /// Read only in mutable mode. In immutable mode the ProxyServiceSettings getter ignores it
        /// and uses ProxyServiceSettingsId with the cache.
        /// </summary>
        public ProxyServiceSettings _ProxyServiceSettings;
        
        /// <summary>
        /// Foreign key used for the cache lookup in immutable mode. Only
        /// ProxyServiceSettingsIdSetId or a direct field write changes it, and neither is guarded
        /// by Immutable.
        /// </summary>
        public Guid ProxyServiceSettingsId;

        public override Guid ID { 
            get { return _id; }
            set {
                if (Immutable)
                    throw InMemorySetException("ProxyServiceSettingsLogVerbosity", "id");
                _id = value;
            }
        }

        public override DateTime CreatedDate { 
            get { return _createdDate; }
            set {
                if (Immutable)
                    throw InMemorySetException("ProxyServiceSettingsLogVerbosity", "createdDate");
                _createdDate = value;
            }
        }

        public override DateTime ModifiedDate { 
            get { return _modifiedDate; }
            set {
                if (Immutable)
                    throw InMemorySetException("ProxyServiceSettingsLogVerbosity", "modifiedDate");
                _modifiedDate = value;
            }
        }

        public override String ModifiedByUserName { 
            get { return _modifiedByUserName; }
            set {
                if (Immutable)
                    throw InMemorySetException("ProxyServiceSettingsLogVerbosity", "modifiedByUserName");
                _modifiedByUserName = value;
            }
        }

        /// <summary>
        /// The two audit levels share AuditActivityLogVerbosityEnum, while the five levels below
        /// use ServiceLogVerbosityEnum, so values cannot be copied between the groups without a
        /// conversion.
        /// </summary>
        public virtual AuditActivityLogVerbosityEnum LogVerbosityAuditActivity { 
            get { return _logVerbosityAuditActivity; }
            set {
                if (Immutable)
                    throw InMemorySetException("ProxyServiceSettingsLogVerbosity", "logVerbosityAuditActivity");
                _logVerbosityAuditActivity = value;
            }
        }

        public virtual AuditActivityLogVerbosityEnum LogVerbosityAuditSecurity { 
            get { return _logVerbosityAuditSecurity; }
            set {
                if (Immutable)
                    throw InMemorySetException("ProxyServiceSettingsLogVerbosity", "logVerbosityAuditSecurity");
                _logVerbosityAuditSecurity = value;
            }
        }

        public virtual ServiceLogVerbosityEnum LogVerbosityService { 
            get { return _logVerbosityService; }
            set {
                if (Immutable)
                    throw InMemorySetException("ProxyServiceSettingsLogVerbosity", "logVerbosityService");
                _logVerbosityService = value;
            }
        }

        public virtual ServiceLogVerbosityEnum LogVerbosityAudit { 
            get { return _logVerbosityAudit; }
            set {
                if (Immutable)
                    throw InMemorySetException("ProxyServiceSettingsLogVerbosity", "logVerbosityAudit");
                _logVerbosityAudit = value;
            }
        }

        public virtual ServiceLogVerbosityEnum LogVerbosityPerformance { 
            get { return _logVerbosityPerformance; }
            set {
                if (Immutable)
                    throw InMemorySetException("ProxyServiceSettingsLogVerbosity", "logVerbosityPerformance");
                _logVerbosityPerformance = value;
            }
        }

        public virtual ServiceLogVerbosityEnum LogVerbositySecurity { 
            get { return _logVerbositySecurity; }
            set {
                if (Immutable)
                    throw InMemorySetException("ProxyServiceSettingsLogVerbosity", "logVerbositySecurity");
                _logVerbositySecurity = value;
            }
        }

        public virtual ServiceLogVerbosityEnum LogVerbositySystem { 
            get { return _logVerbositySystem; }
            set {
                if (Immutable)
                    throw InMemorySetException("ProxyServiceSettingsLogVerbosity", "logVerbositySystem");
                _logVerbositySystem = value;
            }
        }

		/// <summary>
		/// Marked Required for validation. The getter returns whatever the cache yields for
		/// ProxyServiceSettingsId when frozen, so a record with an empty id reads a lookup of
		/// Guid.Empty rather than the held object.
		/// </summary>
		[Required]
		public virtual ProxyServiceSettings ProxyServiceSettings { 
            get { return Immutable ? _cache.Get<ProxyServiceSettings>(ProxyServiceSettingsId) : _ProxyServiceSettings; }
            set {
                if (Immutable)
                    throw InMemorySetException("ProxyServiceSettingsLogVerbosity", "ProxyServiceSettings");
				_ProxyServiceSettings = value;
            }
        }

        /// <summary>
        /// Updates only the key and skips the Immutable check, so a frozen instance can be pointed
        /// at other settings. The next ProxyServiceSettings read then resolves the new id.
        /// </summary>
        public void ProxyServiceSettingsIdSetId(Guid id){
            if (ProxyServiceSettingsId != id){
                ProxyServiceSettingsId = id;
            } 
        }




        /// <summary>
        /// Defaults both audit levels to Basic and all five service levels to Info. Any record
        /// built without explicit values logs at those levels; the timestamps start at the SQL
        /// minimum date and the text at an empty string.
        /// </summary>
        public InnerProxyServiceSettingsLogVerbosity(){
            _id = Guid.Empty;
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _logVerbosityAuditActivity = AuditActivityLogVerbosityEnum.Basic;
            _logVerbosityAuditSecurity = AuditActivityLogVerbosityEnum.Basic;
            _logVerbosityService = ServiceLogVerbosityEnum.Info;
            _logVerbosityAudit = ServiceLogVerbosityEnum.Info;
            _logVerbosityPerformance = ServiceLogVerbosityEnum.Info;
            _logVerbositySecurity = ServiceLogVerbosityEnum.Info;
            _logVerbositySystem = ServiceLogVerbosityEnum.Info;
        }




        /// <summary>
        /// Returns this object when already mutable, so the caller gets the same instance, not a
        /// copy.
        /// </summary>
        public InnerProxyServiceSettingsLogVerbosity ToMutable()
        {
            if (!Immutable)
                return this;

            // All assignments run while the new object's Immutable is still false. The final
            // Immutable = false leaves that state unchanged. Moving an Immutable = true above the
            // property lines would make them throw.
            return new InnerProxyServiceSettingsLogVerbosity
            {
                _cache = this._cache,
                ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				LogVerbosityAuditActivity = LogVerbosityAuditActivity,
				LogVerbosityAuditSecurity = LogVerbosityAuditSecurity,
				LogVerbosityService = LogVerbosityService,
				LogVerbosityAudit = LogVerbosityAudit,
				LogVerbosityPerformance = LogVerbosityPerformance,
				LogVerbositySecurity = LogVerbositySecurity,
				LogVerbositySystem = LogVerbositySystem,
				ProxyServiceSettings = ProxyServiceSettings,
                Immutable = false
            };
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

        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }
    }
    }
