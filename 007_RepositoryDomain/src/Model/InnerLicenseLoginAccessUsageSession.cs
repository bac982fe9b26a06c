/*
 * Represents one session that belongs to a login access usage, with a session id string, its
 * latest activity time and a server node id. It follows the same two-mode pattern as the usage.
 * While Immutable is false, properties read and write their fields. Once it is true, every setter
 * throws, and the parent usage is fetched from _cache through LicenseLoginAccessUsageId. ToMutable
 * gives a writable copy that holds the parent as an object instead of by id.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

using Garvovex.Sense.Common;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.Logging;

using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
    public class InnerLicenseLoginAccessUsageSession : AbstractRepositoryObject
    {
        #region State
        /// <summary>
        /// When true, every setter here throws and the parent getter reads from _cache.
        /// </summary>
        public Boolean Immutable;
        public ICachedEntity _cache;
        #endregion

        #region private-fields
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        public string _sessionID;
        public DateTime _latestActivity;
        public string _serverNodeConfigurationId;
        public LicenseLoginAccessUsage _LicenseLoginAccessUsage;
        /// <summary>
        /// Key the immutable parent getter uses for its cache lookup.
        /// </summary>
        public Guid LicenseLoginAccessUsageId;
        #endregion

        #region properties
        public override Guid ID
        {
            get { return this._id; }
            set
            {
                // Each setter here applies this guard: immutable instances reject writes with the
                // exception from InMemorySetException.
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessUsageSession", "id");
                this._id = value;
            }
        }

        public override DateTime CreatedDate
        {
            get { return this._createdDate; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessUsageSession", "createdDate");
                this._createdDate = value;
            }
        }

        public override DateTime ModifiedDate
        {
            get { return this._modifiedDate; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessUsageSession", "modifiedDate");
                this._modifiedDate = value;
            }
        }

        public override string ModifiedByUserName
        {
            get { return this._modifiedByUserName; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessUsageSession", "modifiedByUserName");
                this._modifiedByUserName = value;
            }
        }

        public virtual string SessionID
        {
            get { return this._sessionID; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessUsageSession", "sessionID");
                this._sessionID = value;
            }
        }

        public virtual DateTime LatestActivity
        {
            get { return this._latestActivity; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessUsageSession", "latestActivity");
                this._latestActivity = value;
            }
        }

        public virtual string ServerNodeConfigurationId
        {
            get { return this._serverNodeConfigurationId; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessUsageSession", "serverNodeConfigurationId");
                this._serverNodeConfigurationId = value;
            }
        }

        /// <summary>
        /// Immutable reads fetch the parent from _cache by LicenseLoginAccessUsageId. Mutable reads
        /// return the field the setter filled, which is separate from the id.
        /// </summary>
        public virtual LicenseLoginAccessUsage LicenseLoginAccessUsage
        {
            get
            {
                if(this.Immutable)
                    return this._cache.Get<LicenseLoginAccessUsage>(this.LicenseLoginAccessUsageId);
                return this._LicenseLoginAccessUsage;
            }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessUsageSession", "LicenseLoginAccessUsage");
                this._LicenseLoginAccessUsage = value;
            }
        }

        /// <summary>
        /// Writes only on change; the outcome equals a plain assignment.
        /// </summary>
        public void LicenseLoginAccessUsageIdSetId(Guid id)
        {
            if(this.LicenseLoginAccessUsageId != id)
                this.LicenseLoginAccessUsageId = id;
        }
        #endregion

        #region constructor

        /// <summary>
        /// Dates start at SQLMinValue and strings start empty; the parent reference and its id keep
        /// their defaults.
        /// </summary>
        public InnerLicenseLoginAccessUsageSession()
            : base()
        {
            this._id = default(Guid);
            this._createdDate = DateTimeUtilities.SQLMinValue;
            this._modifiedDate = DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            this._sessionID = "";
            this._latestActivity = DateTimeUtilities.SQLMinValue;
            this._serverNodeConfigurationId = "";
            
        }

        #endregion constructor

        #region clone
        /// <summary>
        /// Returns this when already mutable. The copy's parent is the object the immutable getter
        /// returns from the cache, not converted with ToMutable. LicenseLoginAccessUsageId is not
        /// copied, so the copy's id stays Guid.Empty.
        /// </summary>
        public InnerLicenseLoginAccessUsageSession ToMutable() 
        {
            if(!this.Immutable)
                return this;
                    
            return new InnerLicenseLoginAccessUsageSession{
                _cache = this._cache,
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
                SessionID = this.SessionID,
                LatestActivity = this.LatestActivity,
                ServerNodeConfigurationId = this.ServerNodeConfigurationId,
                LicenseLoginAccessUsage = this.LicenseLoginAccessUsage,
                Immutable = false
            };
        }
        #endregion

        #region value-copy
        #endregion value-copy
        
        #region GetRelatedObjectID
        /// <summary>
        /// Returns Guid.Empty for every property name.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }
        #endregion

        #region get security entities
        /// <summary>
        /// Returns a fresh empty list each time.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            var result = new List<Tuple<Type, Guid>>();

            return result;
        }
        #endregion
    }
}
