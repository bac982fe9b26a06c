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
    /// External certificate settings owned by a RepositoryServiceSettings. Name and thumbprint are
    /// stored as plain strings.
    /// </summary>
    public class InnerRepositoryServiceSettingsExternalCert : AbstractRepositoryObject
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
        /// Gets or sets the ID of the RepositoryServiceSettingsExternalCert.
        /// </summary>
        public override Guid ID { get { return _id; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryServiceSettingsExternalCert", "id");
                }

                _id = value;
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public DateTime _createdDate;

        /// <summary>
        /// Gets or sets the creation date of the RepositoryServiceSettingsExternalCert.
        /// </summary>
        public override DateTime CreatedDate { get { return _createdDate; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryServiceSettingsExternalCert", "createdDate");
                }

                _createdDate = value;
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public DateTime _modifiedDate;

        /// <summary>
        /// Gets or sets the modification date of the RepositoryServiceSettingsExternalCert.
        /// </summary>
        public override DateTime ModifiedDate { get { return _modifiedDate; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryServiceSettingsExternalCert", "modifiedDate");
                }

                _modifiedDate = value;
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public string _modifiedByUserName;

        /// <summary>
        /// Gets or sets the name of the user who last modified the RepositoryServiceSettingsExternalCert.
        /// </summary>
        public override string ModifiedByUserName { get { return _modifiedByUserName; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryServiceSettingsExternalCert", "modifiedByUserName");
                }

                _modifiedByUserName = value;
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public string _name;

        /// <summary>
        /// Gets or sets the name of the certificate.
        /// </summary>
        public virtual string Name { get { return _name; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryServiceSettingsExternalCert", "name");
                }

                _name = value;
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public string _thumbPrint;

        /// <summary>
        /// Gets or sets the thumbprint of the certificate.
        /// </summary>
        public virtual string ThumbPrint { get { return _thumbPrint; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RepositoryServiceSettingsExternalCert", "thumbPrint");
                }

                _thumbPrint = value;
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
            // Read-only: fetched from the cache by RepositoryServiceSettingsId on every read.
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
                    throw InMemorySetException("RepositoryServiceSettingsExternalCert", "RepositoryServiceSettings");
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
            // Writes only when the id differs. This field isn't guarded by Immutable.
            if (RepositoryServiceSettingsId != id)
            {
                RepositoryServiceSettingsId = id;
            }
        }

        public Guid RepositoryServiceSettingsId;

        /// <summary>
        /// Constructor that sets up GUID and default property values.
        /// </summary>
        public InnerRepositoryServiceSettingsExternalCert()
		{
        	// new Guid() is Guid.Empty.
        	this._id = new Guid();
            this._createdDate = DateTimeUtilities.SQLMinValue;
            this._modifiedDate = DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            // Name and thumbprint start as empty strings, not null.
            this._name = "";
            this._thumbPrint = "";
        }

        /// <summary>
        /// Converts the current object as an instance with all properties available for writing.
        /// </summary>
        public InnerRepositoryServiceSettingsExternalCert ToMutable()
        {
            // A writable instance is returned as is.
            if (!this.Immutable) return this; 

            return new InnerRepositoryServiceSettingsExternalCert
            {
                _cache = this._cache,
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
                Name = this.Name,
                ThumbPrint = this.ThumbPrint,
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
