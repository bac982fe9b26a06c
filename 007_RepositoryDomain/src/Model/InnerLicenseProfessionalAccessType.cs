/*
 * Records one professional access assignment for a user. It holds when the assignment was last
 * used, whether it is excess or quarantined and until when, two deleted-user strings, the service
 * that assigned it, and its usages. With Immutable true, guarded setters throw, and User and the
 * usages list come from _cache through UserId and LicenseProfessionalAccessUsagesIds. With it
 * false, they come from fields. ToMutable builds a writable copy: it converts the user with the
 * user's own ToMutable and takes the usage list as returned.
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
    public class InnerLicenseProfessionalAccessType : AbstractRepositoryRootObject
    {
        #region State
        /// <summary>
        /// When true, guarded setters throw and User and the usages list come from _cache by id.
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
        /// Key the immutable User getter looks up; Guid.Empty makes ToMutable skip the user.
        /// </summary>
        public Guid UserId;
        public User _user;
        public DateTime _lastUsed;
        public bool _excess;
        public bool _quarantined;
        public DateTime _quarantineEnd;
        public string _deletedUserId;
        public string _deletedUserDirectory;
        /// <summary>
        /// The constructor sets it to AccessTypeAssignmentService.Repository, and ToMutable copies
        /// it unchanged.
        /// </summary>
        public AccessTypeAssignmentService _assignedByService;
        public List<LicenseProfessionalAccessUsage> _LicenseProfessionalAccessUsages;
        /// <summary>
        /// Ids read in immutable mode and used as the lock for the usage id methods. The
        /// constructor does not set it, so it must be assigned before those methods or the
        /// immutable getter run.
        /// </summary>
        public IList< Guid> LicenseProfessionalAccessUsagesIds;
        #endregion

        #region properties
        public override Guid ID
        {
            get { return this._id; }
            set
            {
                // Guard shared by the setters that have it: immutable instances throw the
                // exception built by InMemorySetException.
                if(this.Immutable)
                    throw InMemorySetException("LicenseProfessionalAccessType", "id");
                this._id = value;
            }
        }

        public override DateTime CreatedDate
        {
            get { return this._createdDate; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseProfessionalAccessType", "createdDate");
                this._createdDate = value;
            }
        }

        public override DateTime ModifiedDate
        {
            get { return this._modifiedDate; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseProfessionalAccessType", "modifiedDate");
                this._modifiedDate = value;
            }
        }

        public override string ModifiedByUserName
        {
            get { return this._modifiedByUserName; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseProfessionalAccessType", "modifiedByUserName");
                this._modifiedByUserName = value;
            }
        }

        /// <summary>
        /// Assigns only when the id differs; the outcome matches a plain assignment.
        /// </summary>
        public void UserIdSetId(Guid id)
        {
            if(this.UserId != id)
                this.UserId = id;
        }

        /// <summary>
        /// Immutable reads look the user up in _cache by UserId. Mutable reads return _user, which
        /// only the setter fills and which does not follow UserId.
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
                    throw InMemorySetException("LicenseProfessionalAccessType", "user");
                this._user = value;
            }
        }

        public virtual DateTime LastUsed
        {
            get { return this._lastUsed; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseProfessionalAccessType", "lastUsed");
                this._lastUsed = value;
            }
        }

        public virtual bool Excess
        {
            get { return this._excess; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseProfessionalAccessType", "excess");
                this._excess = value;
            }
        }

        public virtual bool Quarantined
        {
            get { return this._quarantined; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseProfessionalAccessType", "quarantined");
                this._quarantined = value;
            }
        }

        /// <summary>
        /// This setter has no Immutable check, so QuarantineEnd can change on an immutable instance
        /// while Quarantined cannot.
        /// </summary>
        public virtual DateTime QuarantineEnd
        {
            get { return this._quarantineEnd; }
            set { this._quarantineEnd = value; }
        }

        public virtual string DeletedUserId
        {
            get { return this._deletedUserId; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseProfessionalAccessType", "deletedUserId");
                this._deletedUserId = value;
            }
        }

        public virtual string DeletedUserDirectory
        {
            get { return this._deletedUserDirectory; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseProfessionalAccessType", "deletedUserDirectory");
                this._deletedUserDirectory = value;
            }
        }

        public virtual AccessTypeAssignmentService AssignedByService
        {
            get { return this._assignedByService; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseProfessionalAccessType", "assignedByService");
                this._assignedByService = value;
            }
        }

        /// <summary>
        /// Mutable reads return the held list. Immutable reads fetch the usages for the stored ids
        /// from _cache under the id list's lock, so Add/Delete cannot interleave with the lookup.
        /// </summary>
        public virtual List<LicenseProfessionalAccessUsage> LicenseProfessionalAccessUsages
        {
            get
            {
                if(!this.Immutable)
                    return this._LicenseProfessionalAccessUsages;
                lock(this.LicenseProfessionalAccessUsagesIds)
                {
                    return this._cache.Get<LicenseProfessionalAccessUsage>(this.LicenseProfessionalAccessUsagesIds);
                }
            }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseProfessionalAccessType", "LicenseProfessionalAccessUsages");
                this._LicenseProfessionalAccessUsages = value;
            }
        }

        /// <summary>
        /// Adds the id only when it is absent; two calls with one Guid leave a single entry.
        /// </summary>
        public void LicenseProfessionalAccessUsagesIdsAddId(Guid id)
        {
            lock(this.LicenseProfessionalAccessUsagesIds)
            {
                if(!this.LicenseProfessionalAccessUsagesIds.Contains(id))
                    this.LicenseProfessionalAccessUsagesIds.Add(id);
            }
        }

        /// <summary>
        /// Removes the id when it is present; an unknown id is ignored.
        /// </summary>
        public void LicenseProfessionalAccessUsagesIdsDeleteId(Guid id)
        {
            lock(this.LicenseProfessionalAccessUsagesIds)
            {
                if(this.LicenseProfessionalAccessUsagesIds.Contains(id))
                    this.LicenseProfessionalAccessUsagesIds.Remove(id);
            }
        }
        #endregion

        #region constructor

        /// <summary>
        /// Dates start at SQLMinValue and strings start empty; Excess and Quarantined keep false,
        /// and both usage lists stay null.
        /// </summary>
        public InnerLicenseProfessionalAccessType()
            : base()
        {
            this._id = default(Guid);
            this._createdDate = DateTimeUtilities.SQLMinValue;
            this._modifiedDate = DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            this._lastUsed = DateTimeUtilities.SQLMinValue;
            this._quarantineEnd = DateTimeUtilities.SQLMinValue;
            this._deletedUserId = "";
            this._deletedUserDirectory = "";
            this._assignedByService = AccessTypeAssignmentService.Repository;
            
        }

        #endregion constructor

        #region clone
        /// <summary>
        /// Returns this when already mutable. Otherwise it copies the base fields in the
        /// initializer and sets the rest after it, converting only the user. The copy's UserId and
        /// id list are left unset, because it carries objects instead.
        /// </summary>
        public InnerLicenseProfessionalAccessType ToMutable() 
        {
            if(!this.Immutable)
                return this;
                    
            var _o = new InnerLicenseProfessionalAccessType(){
                _cache = this._cache,
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName};
            // Looks up the user only for a non-empty id. A null cache result stays null rather
            // than being converted.
            if(this.UserId != Guid.Empty)
            {
                var tmp = this.User;
                _o.User = tmp != null ? tmp.ToMutable() : null;
            }
            _o.LastUsed = this.LastUsed;
            _o.Excess = this.Excess;
            _o.Quarantined = this.Quarantined;
            _o.QuarantineEnd = this.QuarantineEnd;
            _o.DeletedUserId = this.DeletedUserId;
            _o.DeletedUserDirectory = this.DeletedUserDirectory;
            _o.AssignedByService = this.AssignedByService;
            // Takes the list the immutable getter returns; unlike the user, its items are not
            // converted with ToMutable.
            _o.LicenseProfessionalAccessUsages = this.LicenseProfessionalAccessUsages;
            _o.Privileges = this.Privileges;
            _o.Immutable = false;
            return _o; 
        }
        #endregion

        #region value-copy
        #endregion value-copy
        
        #region GetRelatedObjectID
        /// <summary>
        /// Returns Guid.Empty regardless of the property name.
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
