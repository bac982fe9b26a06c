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
    /// Cleaning agent settings owned by a RepositoryServiceSettings. The back-link is marked
    /// Required.
    /// </summary>
    public class InnerRepositoryServiceSettingsCleaningAgent : AbstractRepositoryObject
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
        /// Gets or sets the ID of the RepositoryServiceSettingsCleaningAgent.
        /// </summary>
        public override Guid ID { get { return _id; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryServiceSettingsCleaningAgent", "id");
                }

                _id = value;
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public DateTime _createdDate;

        /// <summary>
        /// Gets or sets the creation date of the RepositoryServiceSettingsCleaningAgent.
        /// </summary>
        public override DateTime CreatedDate { get { return _createdDate; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryServiceSettingsCleaningAgent", "createdDate");
                }

                _createdDate = value;
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public DateTime _modifiedDate;

        /// <summary>
        /// Gets or sets the modification date of the RepositoryServiceSettingsCleaningAgent.
        /// </summary>
        public override DateTime ModifiedDate { get { return _modifiedDate; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryServiceSettingsCleaningAgent", "modifiedDate");
                }

                _modifiedDate = value;
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public string _modifiedByUserName;

        /// <summary>
        /// Gets or sets the name of the user who last modified the RepositoryServiceSettingsCleaningAgent.
        /// </summary>
        public override string ModifiedByUserName { get { return _modifiedByUserName; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryServiceSettingsCleaningAgent", "modifiedByUserName");
                }

                _modifiedByUserName = value;
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public int _cleaningInterval;

        /// <summary>
        /// Gets or sets the cleaning interval.
        /// </summary>
        public virtual int CleaningInterval { get { return _cleaningInterval; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryServiceSettingsCleaningAgent", "cleaningInterval");
                }

                _cleaningInterval = value;
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public int _databaseCleaningThreshold;

        /// <summary>
        /// Gets or sets the database cleaning threshold.
        /// </summary>
        public virtual int DatabaseCleaningThreshold { get { return _databaseCleaningThreshold; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryServiceSettingsCleaningAgent", "databaseCleaningThreshold");
                }

                _databaseCleaningThreshold = value;
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public int _inMemoryCleaningThreshold;

        /// <summary>
        /// Gets or sets the in-memory cleaning threshold.
        /// </summary>
        public virtual int InMemoryCleaningThreshold { get { return _inMemoryCleaningThreshold; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryServiceSettingsCleaningAgent", "inMemoryCleaningThreshold");
                }

                _inMemoryCleaningThreshold = value;
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public RepositoryServiceSettings _RepositoryServiceSettings;

        /// <summary>
        /// Gets or sets the associated RepositoryServiceSettings.
        /// <para>When read-only, the entity is read from the cache.</para>
        /// </summary>
        [Required]
        public virtual RepositoryServiceSettings RepositoryServiceSettings 
        {
            // Read-only: resolved by RepositoryServiceSettingsId on each read. Writable: the
            // backing field, with the Id ignored.
            get
            {
                if (Immutable) 
                {
                    return _cache.Get<RepositoryServiceSettings>(RepositoryServiceSettingsId);
                } 
                else
                {
                    return _RepositoryServiceSettings;
                }
            }
    
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryServiceSettingsCleaningAgent", "RepositoryServiceSettings");
                }

                _RepositoryServiceSettings = value;
            }
        }

        /// <summary>
        /// Updates the RepositoryServiceSettings reference to a RepositoryServiceSettings with the provided ID.
        /// </summary>
        /// <value>The ID of the associated RepositoryServiceSettings.</value>
        public void RepositoryServiceSettingsIdSetId(Guid id)
        {
            // Writes only when the id differs. The Id field itself has no Immutable guard.
            if (RepositoryServiceSettingsId != id)
            {
                RepositoryServiceSettingsId = id;
            }
        }

        public Guid RepositoryServiceSettingsId;

        /// <summary>
        /// Constructor that sets up GUID and default property values.
        /// </summary>
        public InnerRepositoryServiceSettingsCleaningAgent()
		{
        	// new Guid() is Guid.Empty.
        	this._id = new Guid();
            this._createdDate = DateTimeUtilities.SQLMinValue;
            this._modifiedDate = DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            // Default values: interval 1440, database threshold 7, in-memory threshold 120. No
            // range checks are applied by the setters.
            this._cleaningInterval = 1440;
            this._databaseCleaningThreshold = 7;
            this._inMemoryCleaningThreshold = 120;
        }

        /// <summary>
        /// Converts the current object as an instance with all properties available for writing.
        /// </summary>
        public InnerRepositoryServiceSettingsCleaningAgent ToMutable()
        {
            // A writable instance is returned without copying.
            if (!this.Immutable) return this; 

            // The initializer runs before Immutable could be true, so the setters don't throw.
            return new InnerRepositoryServiceSettingsCleaningAgent
            {
                _cache = this._cache,
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
                CleaningInterval = this.CleaningInterval,
                DatabaseCleaningThreshold = this.DatabaseCleaningThreshold,
                InMemoryCleaningThreshold = this.InMemoryCleaningThreshold,
                RepositoryServiceSettings = this.RepositoryServiceSettings,
                Immutable = false
            };
        }

        /// <summary>
        /// This method should return the GUID of a linked entity. This method is required by the lambda search specification.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            // Always Guid.Empty.
            return Guid.Empty;
        }
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }
    }
}
