using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{ 
    /// <summary>
    /// RepositoryServiceSettings entity with four optional one-to-one links and a required
    /// back-link to its RepositoryService.
    /// </summary>
    public class InnerRepositoryServiceSettings : AbstractRepositoryObject
    {
        ///<summary>
        /// Put to true to make all the properties read-only.
        ///</summary>
        public bool Immutable = false;

        ///<summary>
        /// A link to the readonly cache in which the object lives.
        ///</summary>
        public ICachedEntity _cache;

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public Guid _id;

        /// <summary>
        /// Gets or sets the ID of the RepositoryServiceSettings.
        /// </summary>
        public override Guid ID { get { return _id; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryServiceSettings", "id");
                }

                _id = value;
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public DateTime _createdDate;

        /// <summary>
        /// Gets or sets the creation date of the RepositoryServiceSettings.
        /// </summary>
        public override DateTime CreatedDate { get { return _createdDate; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryServiceSettings", "createdDate");
                }

                _createdDate = value;
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public DateTime _modifiedDate;

        /// <summary>
        /// Gets or sets the modification date of the RepositoryServiceSettings.
        /// </summary>
        public override DateTime ModifiedDate { get { return _modifiedDate; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryServiceSettings", "modifiedDate");
                }

                _modifiedDate = value;
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public string _modifiedByUserName;

        /// <summary>
        /// Gets or sets the name of the user who last modified the RepositoryServiceSettings.
        /// </summary>
        public override string ModifiedByUserName { get { return _modifiedByUserName; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryServiceSettings", "modifiedByUserName");
                }

                _modifiedByUserName = value;
            }
        }

        /// <summary>
        /// Updates the ExternalCertificate reference to a RepositoryServiceSettingsExternalCert with the provided ID.
        /// </summary>
        /// <value>The ID of the associated RepositoryServiceSettingsExternalCert.</value>
        public void ExternalCertificateIdSetId(Guid id)
        {
            // Writes only on change. Guid.Empty means there is no external certificate.
            if (ExternalCertificateId != id)
            {
                ExternalCertificateId = id;
            }
        }

        /// <summary>
        /// Enpty Guid indicates null value.
        /// </summary>
        public Guid ExternalCertificateId;

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public RepositoryServiceSettingsExternalCert _externalCertificate;

        /// <summary>
        /// Gets or sets the associated RepositoryServiceSettingsExternalCert.
        /// <para>When read-only, the entity is read from the cache.</para>
        /// </summary>
        public virtual RepositoryServiceSettingsExternalCert ExternalCertificate 
        {
            get
            {
                if (Immutable) 
                {
                    // Resolved from the cache by ExternalCertificateId on each read while
                    // read-only.
                    return _cache.Get<RepositoryServiceSettingsExternalCert>(ExternalCertificateId);
                } 
                else
                {
                    return _externalCertificate;
                }
            }

            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryServiceSettings", "externalCertificate");
                }

                _externalCertificate = value;
            }
        }

        /// <summary>
        /// Updates the Synchronization reference to a RepositoryServiceSettingsSynchronization with the provided ID.
        /// </summary>
        /// <value>The ID of the associated RepositoryServiceSettingsSynchronization.</value>
        public void SynchronizationIdSetId(Guid id)
        {
            // Writes only on change. Guid.Empty means no synchronization settings.
            if (SynchronizationId != id)
            {
                SynchronizationId = id;
            }
        }

        /// <summary>
        /// Enpty Guid indicates null value.
        /// </summary>
        public Guid SynchronizationId;

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public RepositoryServiceSettingsSynchronization _synchronization;

        /// <summary>
        /// Gets or sets the associated RepositoryServiceSettingsSynchronization.
        /// <para>When read-only, the entity is read from the cache.</para>
        /// </summary>
        public virtual RepositoryServiceSettingsSynchronization Synchronization 
        {
            get
            {
                if (Immutable) 
                {
                    return _cache.Get<RepositoryServiceSettingsSynchronization>(SynchronizationId);
                } 
                else
                {
                    return _synchronization;
                }
            }

            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryServiceSettings", "synchronization");
                }

                _synchronization = value;
            }
        }

        /// <summary>
        /// Updates the CleaningAgent reference to a RepositoryServiceSettingsCleaningAgent with the provided ID.
        /// </summary>
        /// <value>The ID of the associated RepositoryServiceSettingsCleaningAgent.</value>
        public void CleaningAgentIdSetId(Guid id)
        {
            // Writes only on change. Guid.Empty means no cleaning agent settings.
            if (CleaningAgentId != id)
            {
                CleaningAgentId = id;
            }
        }

        /// <summary>
        /// Enpty Guid indicates null value.
        /// </summary>
        public Guid CleaningAgentId;

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public RepositoryServiceSettingsCleaningAgent _cleaningAgent;

        /// <summary>
        /// Gets or sets the associated RepositoryServiceSettingsCleaningAgent.
        /// <para>When read-only, the entity is read from the cache.</para>
        /// </summary>
        public virtual RepositoryServiceSettingsCleaningAgent CleaningAgent 
        {
            get
            {
                if (Immutable) 
                {
                    return _cache.Get<RepositoryServiceSettingsCleaningAgent>(CleaningAgentId);
                } 
                else
                {
                    return _cleaningAgent;
                }
            }

            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryServiceSettings", "cleaningAgent");
                }

                _cleaningAgent = value;
            }
        }

        /// <summary>
        /// Updates the LogVerbosity reference to a RepositoryServiceSettingsLogVerbosity with the provided ID.
        /// </summary>
        /// <value>The ID of the associated RepositoryServiceSettingsLogVerbosity.</value>
        public void LogVerbosityIdSetId(Guid id)
        {
            // Writes only on change. Guid.Empty means no log verbosity settings.
            if (LogVerbosityId != id)
            {
                LogVerbosityId = id;
            }
        }

        /// <summary>
        /// Enpty Guid indicates null value.
        /// </summary>
        public Guid LogVerbosityId;

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public RepositoryServiceSettingsLogVerbosity _logVerbosity;

        /// <summary>
        /// Gets or sets the associated RepositoryServiceSettingsLogVerbosity.
        /// <para>When read-only, the entity is read from the cache.</para>
        /// </summary>
        public virtual RepositoryServiceSettingsLogVerbosity LogVerbosity 
        {
            get
            {
                if (Immutable) 
                {
                    return _cache.Get<RepositoryServiceSettingsLogVerbosity>(LogVerbosityId);
                } 
                else
                {
                    return _logVerbosity;
                }
            }

            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryServiceSettings", "logVerbosity");
                }

                _logVerbosity = value;
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public bool _useRuleTrace;

        /// <summary>
        /// Gets or sets whether rule tracing is used.
        /// </summary>
        public virtual bool UseRuleTrace { get { return _useRuleTrace; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryServiceSettings", "useRuleTrace");
                }

                _useRuleTrace = value;
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public RepositoryService _RepositoryService;

        /// <summary>
        /// Gets or sets the associated RepositoryService.
        /// <para>When read-only, the entity is read from the cache.</para>
        /// </summary>
        [Required]
        public virtual RepositoryService RepositoryService 
        {
            // Read-only: resolved by RepositoryServiceId, which is a bare field outside the
            // Immutable guard. Writable: _RepositoryService.
            get
            {
                if (Immutable) 
                {
                    return _cache.Get<RepositoryService>(RepositoryServiceId);
                } 
                else
                {
                    return _RepositoryService;
                }
            }
    
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryServiceSettings", "RepositoryService");
                }

                _RepositoryService = value;
            }
        }

        /// <summary>
        /// Updates the RepositoryService reference to a RepositoryService with the provided ID.
        /// </summary>
        /// <value>The ID of the associated RepositoryService.</value>
        public void RepositoryServiceIdSetId(Guid id)
        {
            if (RepositoryServiceId != id)
            {
                RepositoryServiceId = id;
            }
        }

        public Guid RepositoryServiceId;

        /// <summary>
        /// Constructor that sets up GUID and default property values.
        /// </summary>
        public InnerRepositoryServiceSettings()
		{
        	// new Guid() is Guid.Empty. UseRuleTrace defaults to false.
        	this._id = new Guid();
            this._createdDate = DateTimeUtilities.SQLMinValue;
            this._modifiedDate = DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            this._useRuleTrace = false;
        }

        /// <summary>
        /// Converts the current object as an instance with all properties available for writing.
        /// </summary>
        public InnerRepositoryServiceSettings ToMutable()
        {
            // A writable instance is returned as is, with no copy.
            if (!this.Immutable) return this; 

            var mutable = new InnerRepositoryServiceSettings
            {
                _cache = this._cache,
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName
            };

            // Each link is looked up only when its Id is non-empty. A null lookup result leaves
            // the copy's link null.
            if (this.ExternalCertificateId != Guid.Empty)
            {
                var r_externalCertificate = this.ExternalCertificate;
                mutable.ExternalCertificate = r_externalCertificate != null ? r_externalCertificate.ToMutable() : null;
            }
            
            if (this.SynchronizationId != Guid.Empty)
            {
                var r_synchronization = this.Synchronization;
                mutable.Synchronization = r_synchronization != null ? r_synchronization.ToMutable() : null;
            }
            
            if (this.CleaningAgentId != Guid.Empty)
            {
                var r_cleaningAgent = this.CleaningAgent;
                mutable.CleaningAgent = r_cleaningAgent != null ? r_cleaningAgent.ToMutable() : null;
            }
            
            if (this.LogVerbosityId != Guid.Empty)
            {
                var r_logVerbosity = this.LogVerbosity;
                mutable.LogVerbosity = r_logVerbosity != null ? r_logVerbosity.ToMutable() : null;
            }
            
            // Set after the links, while the copy is still writable.
            mutable.UseRuleTrace = this.UseRuleTrace;
            // The back-reference is copied exactly as read, not converted with ToMutable, so on a
            // read-only source it may be the read-only RepositoryService instance from the cache.
            mutable.RepositoryService = this.RepositoryService;
            mutable.Immutable = false;

            return mutable;
        }

        /// <summary>
        /// This method should return the GUID of a linked entity. This method is required by the lambda search specification.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            // Always Guid.Empty for any property name.
            return Guid.Empty;
        }
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }
    }
}
