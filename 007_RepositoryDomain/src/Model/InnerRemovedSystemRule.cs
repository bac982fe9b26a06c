using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{ 
    /// <summary>
    /// RemovedSystemRule entity. When Immutable is true every setter throws, and ToMutable is the
    /// only way to get a writable copy.
    /// </summary>
    public class InnerRemovedSystemRule : AbstractRepositoryRootObject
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
        /// Gets or sets the ID of the RemovedSystemRule.
        /// </summary>
        public override Guid ID { get { return _id; } 
            set 
            {
                if (Immutable) 
                {
                    // Once Immutable is set, even the id is fixed, so a read-only instance can't
                    // be re-keyed.
                    throw InMemorySetException("RemovedSystemRule", "id");
                }

                _id = value;
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public DateTime _createdDate;

        /// <summary>
        /// Gets or sets the creation date of the RemovedSystemRule.
        /// </summary>
        public override DateTime CreatedDate { get { return _createdDate; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RemovedSystemRule", "createdDate");
                }

                _createdDate = value;
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public DateTime _modifiedDate;

        /// <summary>
        /// Gets or sets the modification date of the RemovedSystemRule.
        /// </summary>
        public override DateTime ModifiedDate { get { return _modifiedDate; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RemovedSystemRule", "modifiedDate");
                }

                _modifiedDate = value;
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public string _modifiedByUserName;

        /// <summary>
        /// Gets or sets the name of the user who last modified the RemovedSystemRule.
        /// </summary>
        public override string ModifiedByUserName { get { return _modifiedByUserName; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RemovedSystemRule", "modifiedByUserName");
                }

                _modifiedByUserName = value;
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public Guid _seedId;

        /// <summary>
        /// Gets or sets the SeedId of a RemovedSystemRule.
        /// </summary>
        public virtual Guid SeedId { get { return _seedId; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RemovedSystemRule", "seedId");
                }

                _seedId = value;
            }
        }

        ///<summary>
        /// Field that holds value of the related property
        ///</summary>
        public int _version;

        /// <summary>
        /// Gets or sets the Version of the RemovedSystemRule.
        /// </summary>
        /// <value>The Version of the RemovedSystemRule.</value>
        public virtual int Version { get { return _version; } 
            set 
            {
                if (Immutable) 
                {
                    throw InMemorySetException("RemovedSystemRule", "version");
                }

                _version = value;
            }
        }

        /// <summary>
        /// Constructor that sets up GUID and default property values.
        /// </summary>
        public InnerRemovedSystemRule()
		{
        	// new Guid() gives Guid.Empty, not a generated value, so the id stays empty until
        	// something assigns it.
        	this._id = new Guid();
            // Both dates start at DateTimeUtilities.SQLMinValue rather than DateTime.MinValue.
            this._createdDate = DateTimeUtilities.SQLMinValue;
            this._modifiedDate = DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
        }

        /// <summary>
        /// Converts the current object as an instance with all properties available for writing.
        /// </summary>
        public InnerRemovedSystemRule ToMutable()
        {
            // An already writable instance is returned as is, so changes made by the caller affect
            // that same object, not a copy.
            if (!this.Immutable) return this; 

            // The initializer runs while the new instance still has Immutable false, so the
            // setters accept the values. Immutable = false is set last and only confirms the
            // default.
            return new InnerRemovedSystemRule
            {
                _cache = this._cache,
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
                SeedId = this.SeedId,
                Version = this.Version,
                Privileges = this.Privileges,
                Immutable = false
            };
        }

        /// <summary>
        /// This method should return the GUID of a linked entity. This method is required by the lambda search specification.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            // Always Guid.Empty, whatever propertyName is given.
            return Guid.Empty;
        }
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // A new empty list on every call.
            return new List<Tuple<Type, Guid>>();
        }
    }
}
