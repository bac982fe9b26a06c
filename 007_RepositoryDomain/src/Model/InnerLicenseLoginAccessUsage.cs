/*
 * Records one login access usage: its user and access type, its start, stop and latest-activity
 * times, its host and server node, and its sessions. Each reference is kept in two forms. The ids
 * (UserId, LoginAccessTypeId, SessionsIds) are read through _cache when Immutable is true, and the
 * object fields are used while it is false. The SetId and Add/Delete id methods maintain the id
 * side. ToMutable fills the object side of a writable copy, converting the user, the access type
 * and each session with their own ToMutable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;

using Garvovex.Sense.Common;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.Logging;

using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
    public class InnerLicenseLoginAccessUsage : AbstractRepositoryRootObject
    {
        #region State
        /// <summary>
        /// When true, guarded setters throw and the User, LoginAccessType and Sessions getters
        /// resolve through _cache by id.
        /// </summary>
        public Boolean Immutable;
        public ICachedEntity _cache;
        #endregion

        #region private-fields
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        /// <summary>
        /// Key the immutable User getter looks up; Guid.Empty makes ToMutable skip the user
        /// entirely.
        /// </summary>
        public Guid UserId;
        public User _user;
        public DateTime _useStopTime;
        /// <summary>
        /// Session ids read in immutable mode and used as the lock object by the session methods.
        /// The constructor does not set it, so it must be assigned before those methods or the
        /// immutable Sessions getter run.
        /// </summary>
        public IList< Guid> SessionsIds;
        public List<LicenseLoginAccessUsageSession> _sessions;
        /// <summary>
        /// Key for the immutable LoginAccessType getter; Guid.Empty makes ToMutable skip the access
        /// type.
        /// </summary>
        public Guid LoginAccessTypeId;
        public LicenseLoginAccessType _loginAccessType;
        public DateTime _useStartTime;
        public DateTime _latestActivity;
        public string _hostName;
        public string _serverNodeConfigurationId;
        #endregion

        #region properties
        public override Guid ID
        {
            get { return this._id; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessUsage", "id");
                this._id = value;
            }
        }

        public override DateTime CreatedDate
        {
            get { return this._createdDate; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessUsage", "createdDate");
                this._createdDate = value;
            }
        }

        public override DateTime ModifiedDate
        {
            get { return this._modifiedDate; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessUsage", "modifiedDate");
                this._modifiedDate = value;
            }
        }

        public override string ModifiedByUserName
        {
            get { return this._modifiedByUserName; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessUsage", "modifiedByUserName");
                this._modifiedByUserName = value;
            }
        }

        /// <summary>
        /// Assigns only when the value differs, so the end state matches a plain assignment.
        /// </summary>
        public void UserIdSetId(Guid id)
        {
            if(this.UserId != id)
                this.UserId = id;
        }

        /// <summary>
        /// Immutable reads fetch the user from _cache by UserId. Mutable reads return _user, which
        /// only the setter fills and which is not tied to UserId.
        /// </summary>
        public virtual User User
        {
            get
            {
                if(this.Immutable)
                    return this._cache.Get<User>(this.UserId);
                return this._user;
            }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessUsage", "user");
                this._user = value;
            }
        }

        public virtual DateTime UseStopTime
        {
            get { return this._useStopTime; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessUsage", "useStopTime");
                this._useStopTime = value;
            }
        }

        /// <summary>
        /// Adds the id only if it is absent, so repeated calls with one Guid leave a single entry;
        /// the check and the add share one lock.
        /// </summary>
        public void SessionsIdsAddId(Guid id)
        {
            lock(this.SessionsIds)
            {
                if(!this.SessionsIds.Contains(id))
                    this.SessionsIds.Add(id);
            }
        }

        /// <summary>
        /// Removes the id if it is present; otherwise nothing changes.
        /// </summary>
        public void SessionsIdsDeleteId(Guid id)
        {
            lock(this.SessionsIds)
            {
                if(this.SessionsIds.Contains(id))
                    this.SessionsIds.Remove(id);
            }
        }

        /// <summary>
        /// Mutable reads return _sessions. Immutable reads get the sessions for SessionsIds from
        /// _cache while holding that list's lock, so Add/Delete cannot run mid-lookup.
        /// </summary>
        public virtual List<LicenseLoginAccessUsageSession> Sessions
        {
            get
            {
                if(!this.Immutable)
                    return this._sessions;
                lock(this.SessionsIds)
                {
                    return this._cache.Get<LicenseLoginAccessUsageSession>(this.SessionsIds);
                }
            }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessUsage", "sessions");
                this._sessions = value;
            }
        }

        public void LoginAccessTypeIdSetId(Guid id)
        {
            if(this.LoginAccessTypeId != id)
                this.LoginAccessTypeId = id;
        }

        /// <summary>
        /// Same two-mode pattern as User, keyed by LoginAccessTypeId.
        /// </summary>
        public virtual LicenseLoginAccessType LoginAccessType
        {
            get
            {
                if(this.Immutable)
                    return this._cache.Get<LicenseLoginAccessType>(this.LoginAccessTypeId);
                return this._loginAccessType;
            }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessUsage", "loginAccessType");
                this._loginAccessType = value;
            }
        }

        public virtual DateTime UseStartTime
        {
            get { return this._useStartTime; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessUsage", "useStartTime");
                this._useStartTime = value;
            }
        }

        public virtual DateTime LatestActivity
        {
            get { return this._latestActivity; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessUsage", "latestActivity");
                this._latestActivity = value;
            }
        }

        public virtual string HostName
        {
            get { return this._hostName; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessUsage", "hostName");
                this._hostName = value;
            }
        }

        public virtual string ServerNodeConfigurationId
        {
            get { return this._serverNodeConfigurationId; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessUsage", "serverNodeConfigurationId");
                this._serverNodeConfigurationId = value;
            }
        }
        #endregion

        #region constructor

        public InnerLicenseLoginAccessUsage()
            : base()
        {
            this._id = default(Guid);
            this._createdDate = DateTimeUtilities.SQLMinValue;
            this._modifiedDate = DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            this._useStopTime = DateTimeUtilities.SQLMinValue;
            // Starts as an empty list; ToMutable relies on this when it appends converted sessions
            // to the new instance.
            this._sessions = new List<LicenseLoginAccessUsageSession>();
            this._useStartTime = DateTimeUtilities.SQLMinValue;
            this._latestActivity = DateTimeUtilities.SQLMinValue;
            this._hostName = "";
            this._serverNodeConfigurationId = "";
            
        }

        #endregion constructor

        #region clone
        /// <summary>
        /// Returns this when already mutable. Otherwise it builds a copy in steps: plain fields are
        /// copied directly, and related objects are converted. The copy carries objects in its
        /// fields but leaves UserId, LoginAccessTypeId and SessionsIds unset.
        /// </summary>
        public InnerLicenseLoginAccessUsage ToMutable() 
        {
            if(!this.Immutable)
                return this;
                    
            // Only the base fields go in the initializer; the rest follow below, because the
            // related objects need conversion first.
            var _o = new InnerLicenseLoginAccessUsage(){
                _cache = this._cache,
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName};
            // Looks up the user only when an id is stored. A cache result of null is kept as null
            // rather than converted.
            if(this.UserId != Guid.Empty)
            {
                var tmp = this.User;
                _o.User = tmp != null ? tmp.ToMutable() : null;
            }
            _o.UseStopTime = this.UseStopTime;
            // Because this instance is immutable, Sessions here reads from the cache; each session
            // is converted and appended to the copy's empty list.
            foreach(LicenseLoginAccessUsageSession obj in this.Sessions)
            {
                _o.Sessions.Add(obj.ToMutable());
            }
            // Same rule as the user: the lookup runs only for a non-empty id, and a null result
            // stays null.
            if(this.LoginAccessTypeId != Guid.Empty)
            {
                var tmp = this.LoginAccessType;
                _o.LoginAccessType = tmp != null ? tmp.ToMutable() : null;
            }
            _o.UseStartTime = this.UseStartTime;
            _o.LatestActivity = this.LatestActivity;
            _o.HostName = this.HostName;
            _o.ServerNodeConfigurationId = this.ServerNodeConfigurationId;
            _o.Privileges = this.Privileges;
            // Set last; the copy was already writable, so this only restates the default.
            _o.Immutable = false;
            return _o; 
        }
        #endregion

        #region value-copy
        #endregion value-copy
        
        #region GetRelatedObjectID
        /// <summary>
        /// Returns Guid.Empty whatever property name is passed.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }
        #endregion

        #region get security entities
        /// <summary>
        /// Returns a new empty list on every call.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            var result = new List<Tuple<Type, Guid>>();

            return result;
        }
        #endregion
    }
}
