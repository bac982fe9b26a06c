/*
 * Five entity classes share one pattern. Each keeps its values in public fields and exposes them
 * through properties, and most setters throw once the Immutable flag is set. While immutable, an
 * object resolves its references to other entities through the shared _cache by stored id; a
 * mutable object instead holds direct object references, which its getters return as they are.
 * ToMutable moves from the first state to the second: it builds an editable copy of a frozen
 * instance and turns single referenced entities into mutable copies too. Before an instance is
 * used in the frozen state, its _cache and its id lists must be assigned, because the frozen
 * getters read both.
 */
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model.Interfaces;
using Garvovex.RulesEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Repository.Domain.Model
{
    /// <summary>
    /// Holds one access type record: an optional user, a last-used time, excess and quarantine
    /// values, two deleted-user strings, the assigning service and a list of usages. When Immutable
    /// is set, User and LicenseAnalyzerAccessUsages are read from _cache through UserId and
    /// LicenseAnalyzerAccessUsagesIds. Otherwise they are read from _user and
    /// _LicenseAnalyzerAccessUsages.
    /// </summary>
    public class InnerLicenseAnalyzerAccessType : AbstractRepositoryRootObject
    {
        #region Attributes
        /// <summary>
        /// Selects the mode. While true, guarded setters throw and reference getters read through
        /// _cache. It is a plain public field, so any caller can change it; in the code shown it is
        /// only ever cleared, in ToMutable.
        /// </summary>
        public bool Immutable;
        /// <summary>
        /// Lookup source for referenced entities while Immutable is set. ToMutable hands the same
        /// reference on to the copy it builds.
        /// </summary>
        public ICachedEntity _cache;

        /// <summary>
        /// These backing fields are public, so writing one directly skips the Immutable check that
        /// the matching property setter performs.
        /// </summary>
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        /// <summary>
        /// Foreign key for User. The frozen User getter looks the user up by this id, and ToMutable
        /// uses it to decide whether there is a user to copy.
        /// </summary>
        public Guid UserId;
        public User _user;
        public DateTime _lastUsed;
        public Boolean _excess;
        public Boolean _quarantined;
        public DateTime _quarantineEnd;
        public string _deletedUserId;
        public string _deletedUserDirectory;
        public AccessTypeAssignmentService _assignedByService;
        /// <summary>
        /// Two forms of the same relation: the object list serves the mutable mode and the id list
        /// the frozen mode. The id list is also the lock object for every access to it, so it must
        /// be non-null before the getter, AddId or DeleteId runs; the constructor does not create
        /// it.
        /// </summary>
        public List<LicenseAnalyzerAccessUsage> _LicenseAnalyzerAccessUsages;
        public IList<Guid> LicenseAnalyzerAccessUsagesIds;
        #endregion
        #region Properties
        /// <summary>
        /// As in the other guarded setters of this class, the check runs before the assignment, so
        /// a rejected write leaves the old value in place.
        /// </summary>
        public override Guid ID 
        {
            get 
            {
                return _id;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerAccessType", "id");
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
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerAccessType", "createdDate");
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
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerAccessType", "modifiedDate");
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
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerAccessType", "modifiedByUserName");
                _modifiedByUserName = value;
            }
        }
        /// <summary>
        /// Changes only the stored id, not _user, and has no Immutable check. On a frozen instance
        /// the next User read therefore resolves the new id from the cache, while a mutable
        /// instance keeps returning whatever _user holds.
        /// </summary>
        public void UserIdSetId(Guid id)
        {
            if (UserId != id)
            {
                UserId = id;
            }
        }
        /// <summary>
        /// A frozen instance queries _cache by UserId on every read, so the result follows the
        /// cache contents and the current id. A mutable instance returns the object field and never
        /// consults the cache.
        /// </summary>
        virtual public User User 
        { 
            get 
            {
				if (this.Immutable)
					return _cache.Get<User>(UserId);					
				else
                	return _user;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerAccessType", "user");
                _user = value;
            }
		}
        virtual public DateTime LastUsed 
        { 
            get 
            {
                    return _lastUsed;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerAccessType", "lastUsed");
                _lastUsed = value;
            }
        }
        virtual public Boolean Excess 
        { 
            get 
            {
                    return _excess;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerAccessType", "excess");
                _excess = value;
            }
        }
        virtual public Boolean Quarantined 
        { 
            get 
            {
                    return _quarantined;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerAccessType", "quarantined");
                _quarantined = value;
            }
        }
        /// <summary>
        /// Unlike the other setters in this class, this one has no Immutable check, so
        /// QuarantineEnd can also be changed on a frozen instance.
        /// </summary>
        virtual public DateTime QuarantineEnd 
        { 
            get 
            {
                    return _quarantineEnd;
            }
            set 
            {
                _quarantineEnd = value;
            }
        }
        virtual public string DeletedUserId 
        { 
            get 
            {
                    return _deletedUserId;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerAccessType", "deletedUserId");
                _deletedUserId = value;
            }
        }
        virtual public string DeletedUserDirectory 
        { 
            get 
            {
                    return _deletedUserDirectory;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerAccessType", "deletedUserDirectory");
                _deletedUserDirectory = value;
            }
        }
        virtual public AccessTypeAssignmentService AssignedByService 
        { 
            get 
            {
                    return _assignedByService;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerAccessType", "assignedByService");
                _assignedByService = value;
            }
        }
        /// <summary>
        /// In the frozen mode, builds the list from _cache for the ids held at the moment of the
        /// call. In the mutable mode, returns the stored list reference itself, so a caller that
        /// adds to it changes this object's state.
        /// </summary>
        virtual public List<LicenseAnalyzerAccessUsage> LicenseAnalyzerAccessUsages 
        { 
            get 
            {
                List<LicenseAnalyzerAccessUsage> licenseAnalyzerAccessUsages; 
				if (this.Immutable)
                {
                    // Holding the same lock that AddId and DeleteId take keeps the id list from
                    // changing while the cache reads it.
                    lock (LicenseAnalyzerAccessUsagesIds)
                    {
                        licenseAnalyzerAccessUsages = _cache.Get<LicenseAnalyzerAccessUsage>(LicenseAnalyzerAccessUsagesIds);
                    }
                }
                else
                    return  _LicenseAnalyzerAccessUsages;
                return licenseAnalyzerAccessUsages;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerAccessType", "LicenseAnalyzerAccessUsages");
                _LicenseAnalyzerAccessUsages = value;
            }
        }
        /// <summary>
        /// Adds an id under the list's lock and skips ids already present, so each id is held at
        /// most once; adding A twice leaves one A. There is no Immutable check, so the usage set of
        /// a frozen instance can still grow.
        /// </summary>
        public void LicenseAnalyzerAccessUsagesIdsAddId(Guid id)
        {
            lock (LicenseAnalyzerAccessUsagesIds)
            {
                if (!LicenseAnalyzerAccessUsagesIds.Contains(id))
                {
                    LicenseAnalyzerAccessUsagesIds.Add(id);
                }
            }
        }
        /// <summary>
        /// Removes an id under the same lock, and an id that is absent is ignored rather than
        /// raising an error. Because AddId never stores duplicates, one removal drops the id
        /// completely.
        /// </summary>
        public void LicenseAnalyzerAccessUsagesIdsDeleteId(Guid id)
        {
            lock (LicenseAnalyzerAccessUsagesIds)
            {
                if (LicenseAnalyzerAccessUsagesIds.Contains(id))
                {
                    LicenseAnalyzerAccessUsagesIds.Remove(id);
                }
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Creates a mutable instance. Strings are set to empty and dates to
        /// DateTimeUtilities.SQLMinValue rather than left null or at DateTime's default, and the
        /// assigning service defaults to Repository. Neither usage list nor the id list is created
        /// here, and _cache stays null, so these must be supplied before the instance is used in
        /// the frozen mode.
        /// </summary>
        public InnerLicenseAnalyzerAccessType()
        {
            _id = new Guid();
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _lastUsed = DateTimeUtilities.SQLMinValue;
            _quarantineEnd = DateTimeUtilities.SQLMinValue;
            _deletedUserId = "";
            _deletedUserDirectory = "";
            _assignedByService = AccessTypeAssignmentService.Repository;
        }
        #endregion
        #region toMutable
        /// <summary>
        /// Produces an editable version. A mutable instance is returned unchanged, so the caller
        /// may get the same object back rather than a copy. A frozen instance is copied field by
        /// field through the public setters.
        /// </summary>
        public InnerLicenseAnalyzerAccessType ToMutable()
        {
            if (!this.Immutable)
                return this;
            // A new instance starts with Immutable false, which is what lets the guarded setter
            // calls below succeed.
            var result = new InnerLicenseAnalyzerAccessType();
            result._cache = this._cache;            
            result.ID = ID;
            result.CreatedDate = CreatedDate;
            result.ModifiedDate = ModifiedDate;
            result.ModifiedByUserName = ModifiedByUserName;
            // The user is copied only when an id is set. The getter then reads it from the cache
            // and converts it with its own ToMutable, and a null from the cache leaves User null.
            // With an empty UserId the copy's User stays null. UserId itself is not carried over,
            // because the mutable copy reads _user instead.
            if(UserId != Guid.Empty)
            {
                var userTmp = this.User;
                result.User = userTmp != null ? userTmp.ToMutable() : null;
            }
            result.LastUsed = LastUsed;
            result.Excess = Excess;
            result.Quarantined = Quarantined;
            result.QuarantineEnd = QuarantineEnd;
            result.DeletedUserId = DeletedUserId;
            result.DeletedUserDirectory = DeletedUserDirectory;
            result.AssignedByService = AssignedByService;
            // The list returned by the frozen getter is assigned as a whole. Unlike User, its
            // elements are not passed through ToMutable, and LicenseAnalyzerAccessUsagesIds is not
            // copied.
            result.LicenseAnalyzerAccessUsages = LicenseAnalyzerAccessUsages;
            // Privileges comes from the base class and is carried over along with the record's own
            // values.
            result.Privileges = Privileges;
            result.Immutable = false;
            return result;
        }
        #endregion
        /// <summary>
        /// Returns Guid.Empty for any property name, so no property of this class is reported as
        /// holding a related-object id.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }
        /// <summary>
        /// Returns a new empty list on each call, so this entity names no related entities for
        /// security checks.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }

    }
    /// <summary>
    /// Holds one use of an access type: a session id, a start time, a latest activity time, a host
    /// name, a server node configuration id and the owning access type. When frozen, the owning
    /// access type is read from _cache by AnalyzerAccessTypeId. The class keeps no id list, so
    /// unlike its parent it takes no locks.
    /// </summary>
    public class InnerLicenseAnalyzerAccessUsage : AbstractRepositoryRootObject
    {
        #region Attributes
        public bool Immutable;
        public ICachedEntity _cache;

        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        public string _sessionID;
        /// <summary>
        /// Foreign key for AnalyzerAccessType. It drives the cache lookup in the frozen mode, and
        /// ToMutable uses it to decide whether the parent is copied.
        /// </summary>
        public Guid AnalyzerAccessTypeId;
        public LicenseAnalyzerAccessType _analyzerAccessType;
        public DateTime _useStartTime;
        public DateTime _latestActivity;
        public string _hostName;
        public string _serverNodeConfigurationId;
        #endregion
        #region Properties
        public override Guid ID 
        {
            get 
            {
                return _id;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerAccessUsage", "id");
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
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerAccessUsage", "createdDate");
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
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerAccessUsage", "modifiedDate");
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
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerAccessUsage", "modifiedByUserName");
                _modifiedByUserName = value;
            }
        }
        virtual public string SessionID 
        { 
            get 
            {
                    return _sessionID;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerAccessUsage", "sessionID");
                _sessionID = value;
            }
        }
        /// <summary>
        /// Updates only the id and has no Immutable check. A frozen instance resolves the new
        /// parent on its next AnalyzerAccessType read, while _analyzerAccessType is left as it was.
        /// </summary>
        public void AnalyzerAccessTypeIdSetId(Guid id)
        {
            if (AnalyzerAccessTypeId != id)
            {
                AnalyzerAccessTypeId = id;
            }
        }
        /// <summary>
        /// Returns the cached parent looked up by id in the frozen mode and the stored reference
        /// otherwise. Nothing here keeps the id and the stored reference in step.
        /// </summary>
        virtual public LicenseAnalyzerAccessType AnalyzerAccessType 
        { 
            get 
            {
				if (this.Immutable)
					return _cache.Get<LicenseAnalyzerAccessType>(AnalyzerAccessTypeId);					
				else
                	return _analyzerAccessType;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerAccessUsage", "analyzerAccessType");
                _analyzerAccessType = value;
            }
		}
        virtual public DateTime UseStartTime 
        { 
            get 
            {
                    return _useStartTime;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerAccessUsage", "useStartTime");
                _useStartTime = value;
            }
        }
        virtual public DateTime LatestActivity 
        { 
            get 
            {
                    return _latestActivity;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerAccessUsage", "latestActivity");
                _latestActivity = value;
            }
        }
        virtual public string HostName 
        { 
            get 
            {
                    return _hostName;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerAccessUsage", "hostName");
                _hostName = value;
            }
        }
        virtual public string ServerNodeConfigurationId 
        { 
            get 
            {
                    return _serverNodeConfigurationId;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerAccessUsage", "serverNodeConfigurationId");
                _serverNodeConfigurationId = value;
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Creates a mutable instance with empty strings and SQLMinValue dates. _cache remains
        /// null, so it must be assigned before the instance is used in the frozen mode.
        /// </summary>
        public InnerLicenseAnalyzerAccessUsage()
        {
            _id = new Guid();
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _sessionID = "";
            _useStartTime = DateTimeUtilities.SQLMinValue;
            _latestActivity = DateTimeUtilities.SQLMinValue;
            _hostName = "";
            _serverNodeConfigurationId = "";
        }
        #endregion
        #region toMutable
        /// <summary>
        /// Returns this when already mutable. Otherwise it copies each value through the setters of
        /// a fresh instance, whose Immutable flag starts false.
        /// </summary>
        public InnerLicenseAnalyzerAccessUsage ToMutable()
        {
            if (!this.Immutable)
                return this;
            var result = new InnerLicenseAnalyzerAccessUsage();
            result._cache = this._cache;            
            result.ID = ID;
            result.CreatedDate = CreatedDate;
            result.ModifiedDate = ModifiedDate;
            result.ModifiedByUserName = ModifiedByUserName;
            result.SessionID = SessionID;
            // The parent access type is fetched from the cache and converted with its own
            // ToMutable. With an empty id, or a null from the cache, the copy has no parent.
            // AnalyzerAccessTypeId is not carried over to the copy.
            if(AnalyzerAccessTypeId != Guid.Empty)
            {
                var analyzerAccessTypeTmp = this.AnalyzerAccessType;
                result.AnalyzerAccessType = analyzerAccessTypeTmp != null ? analyzerAccessTypeTmp.ToMutable() : null;
            }
            result.UseStartTime = UseStartTime;
            result.LatestActivity = LatestActivity;
            result.HostName = HostName;
            result.ServerNodeConfigurationId = ServerNodeConfigurationId;
            // Privileges from the base class is copied in the same way as in the access type
            // class.
            result.Privileges = Privileges;
            result.Immutable = false;
            return result;
        }
        #endregion
        /// <summary>
        /// Behaves as in the access type class: no property name maps to a related id.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }
        /// <summary>
        /// A new empty list each call, so no security-related entities are reported.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }

    }
    /// <summary>
    /// Holds a time-based access type: a name, three minute counters, a number of assigned units
    /// and its time usages. When frozen, the time usages are read from _cache through
    /// LicenseAnalyzerTimeAccessUsagesIds. It has no single entity reference, so ToMutable converts
    /// no nested object.
    /// </summary>
    public class InnerLicenseAnalyzerTimeAccessType : AbstractRepositoryRootObject
    {
        #region Attributes
        public bool Immutable;
        public ICachedEntity _cache;

        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        public string _name;
        /// <summary>
        /// The counters are stored independently, and none is computed from the others in this
        /// class. For example, with AssignedMinutes 60 and UsedMinutes 20, RemainingMinutes keeps
        /// whatever value was last assigned to it rather than being worked out as 40.
        /// </summary>
        public Int32 _usedMinutes;
        public Int32 _remainingMinutes;
        public Int32 _assignedMinutes;
        public Int32 _assignedUnits;
        public List<LicenseAnalyzerTimeAccessUsage> _LicenseAnalyzerTimeAccessUsages;
        public IList<Guid> LicenseAnalyzerTimeAccessUsagesIds;
        #endregion
        #region Properties
        public override Guid ID 
        {
            get 
            {
                return _id;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessType", "id");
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
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessType", "createdDate");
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
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessType", "modifiedDate");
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
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessType", "modifiedByUserName");
                _modifiedByUserName = value;
            }
        }
        virtual public string Name 
        { 
            get 
            {
                    return _name;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessType", "name");
                _name = value;
            }
        }
        /// <summary>
        /// UsedMinutes, RemainingMinutes and AssignedMinutes have no Immutable check, so they can
        /// be updated on a frozen instance; Name and AssignedUnits cannot.
        /// </summary>
        virtual public Int32 UsedMinutes 
        { 
            get 
            {
                    return _usedMinutes;
            }
            set 
            {
                _usedMinutes = value;
            }
        }
        virtual public Int32 RemainingMinutes 
        { 
            get 
            {
                    return _remainingMinutes;
            }
            set 
            {
                _remainingMinutes = value;
            }
        }
        virtual public Int32 AssignedMinutes 
        { 
            get 
            {
                    return _assignedMinutes;
            }
            set 
            {
                _assignedMinutes = value;
            }
        }
        virtual public Int32 AssignedUnits 
        { 
            get 
            {
                    return _assignedUnits;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessType", "assignedUnits");
                _assignedUnits = value;
            }
        }
        /// <summary>
        /// Follows the same split as the other usage list. Frozen reads query _cache while holding
        /// the id list's lock, and mutable reads return the stored list reference.
        /// </summary>
        virtual public List<LicenseAnalyzerTimeAccessUsage> LicenseAnalyzerTimeAccessUsages 
        { 
            get 
            {
                List<LicenseAnalyzerTimeAccessUsage> licenseAnalyzerTimeAccessUsages; 
				if (this.Immutable)
                {
                    lock (LicenseAnalyzerTimeAccessUsagesIds)
                    {
                        licenseAnalyzerTimeAccessUsages = _cache.Get<LicenseAnalyzerTimeAccessUsage>(LicenseAnalyzerTimeAccessUsagesIds);
                    }
                }
                else
                    return  _LicenseAnalyzerTimeAccessUsages;
                return licenseAnalyzerTimeAccessUsages;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessType", "LicenseAnalyzerTimeAccessUsages");
                _LicenseAnalyzerTimeAccessUsages = value;
            }
        }
        /// <summary>
        /// Adds under the id list's lock and ignores duplicates. There is no Immutable check, and
        /// the list must already be assigned, or the lock itself fails.
        /// </summary>
        public void LicenseAnalyzerTimeAccessUsagesIdsAddId(Guid id)
        {
            lock (LicenseAnalyzerTimeAccessUsagesIds)
            {
                if (!LicenseAnalyzerTimeAccessUsagesIds.Contains(id))
                {
                    LicenseAnalyzerTimeAccessUsagesIds.Add(id);
                }
            }
        }
        /// <summary>
        /// Removes under the same lock; an id that is not present is ignored.
        /// </summary>
        public void LicenseAnalyzerTimeAccessUsagesIdsDeleteId(Guid id)
        {
            lock (LicenseAnalyzerTimeAccessUsagesIds)
            {
                if (LicenseAnalyzerTimeAccessUsagesIds.Contains(id))
                {
                    LicenseAnalyzerTimeAccessUsagesIds.Remove(id);
                }
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Creates a mutable instance. The minute and unit counters keep their default of zero.
        /// Neither _LicenseAnalyzerTimeAccessUsages nor the id list is created, so the frozen
        /// getter and the id methods need the id list assigned first.
        /// </summary>
        public InnerLicenseAnalyzerTimeAccessType()
        {
            _id = new Guid();
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _name = "";
        }
        #endregion
        #region toMutable
        /// <summary>
        /// Returns this if already mutable; otherwise builds a copy with an object initializer.
        /// </summary>
        public InnerLicenseAnalyzerTimeAccessType ToMutable()
        {
            if (!this.Immutable)
                return this;
            // The initializer runs its assignments in the listed order through the setters. A
            // fresh instance is not frozen, so none of them throw, and Immutable = false comes
            // last. The time usage list is passed over as fetched from the cache, without
            // converting its elements, and the id list is not copied.
            return new InnerLicenseAnalyzerTimeAccessType() 
            {
                _cache = this._cache, 
                ID = ID, 
                CreatedDate = CreatedDate, 
                ModifiedDate = ModifiedDate, 
                ModifiedByUserName = ModifiedByUserName, 
                Name = Name, 
                UsedMinutes = UsedMinutes, 
                RemainingMinutes = RemainingMinutes, 
                AssignedMinutes = AssignedMinutes, 
                AssignedUnits = AssignedUnits, 
                LicenseAnalyzerTimeAccessUsages = LicenseAnalyzerTimeAccessUsages, 
                Privileges = Privileges, 
                Immutable = false
            };
        }
        #endregion
        /// <summary>
        /// No property name maps to a related id here either.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }
        /// <summary>
        /// A new empty list each call.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }

    }
    /// <summary>
    /// Holds one period of use of a time access type: a user, start and stop times, a latest
    /// activity time, host and server node configuration ids, and a list of sessions. When frozen,
    /// the user, the time access type and the sessions come from _cache through UserId,
    /// AnalyzerTimeAccessTypeId and SessionsIds.
    /// </summary>
    public class InnerLicenseAnalyzerTimeAccessUsage : AbstractRepositoryRootObject
    {
        #region Attributes
        public bool Immutable;
        public ICachedEntity _cache;

        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        public Guid UserId;
        public User _user;
        public DateTime _useStopTime;
        /// <summary>
        /// Sessions exist in two forms: SessionsIds for the frozen mode and _sessions for the
        /// mutable mode, which the constructor creates as an empty list. SessionsIds is not created
        /// by the constructor and serves as the lock object, so it must be set before
        /// SessionsIdsAddId, SessionsIdsDeleteId or a frozen Sessions read.
        /// </summary>
        public IList<Guid> SessionsIds;
        public List<LicenseAnalyzerTimeAccessUsageSession> _sessions;
        public Guid AnalyzerTimeAccessTypeId;
        public LicenseAnalyzerTimeAccessType _analyzerTimeAccessType;
        public DateTime _useStartTime;
        public DateTime _latestActivity;
        public string _hostName;
        public string _serverNodeConfigurationId;
        #endregion
        #region Properties
        public override Guid ID 
        {
            get 
            {
                return _id;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessUsage", "id");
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
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessUsage", "createdDate");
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
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessUsage", "modifiedDate");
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
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessUsage", "modifiedByUserName");
                _modifiedByUserName = value;
            }
        }
        /// <summary>
        /// Changes only the id, without an Immutable check. The frozen User getter picks up the new
        /// id on its next read, and _user is left untouched.
        /// </summary>
        public void UserIdSetId(Guid id)
        {
            if (UserId != id)
            {
                UserId = id;
            }
        }
        /// <summary>
        /// Frozen reads look the user up in _cache by UserId on every call; mutable reads return
        /// _user.
        /// </summary>
        virtual public User User 
        { 
            get 
            {
				if (this.Immutable)
					return _cache.Get<User>(UserId);					
				else
                	return _user;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessUsage", "user");
                _user = value;
            }
		}
        virtual public DateTime UseStopTime 
        { 
            get 
            {
                    return _useStopTime;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessUsage", "useStopTime");
                _useStopTime = value;
            }
        }
        /// <summary>
        /// Adds a session id under the list's lock and skips duplicates; this is also allowed on
        /// frozen instances.
        /// </summary>
        public void SessionsIdsAddId(Guid id)
        {
            lock (SessionsIds)
            {
                if (!SessionsIds.Contains(id))
                {
                    SessionsIds.Add(id);
                }
            }
        }
        /// <summary>
        /// Removes a session id under the lock; absent ids are ignored.
        /// </summary>
        public void SessionsIdsDeleteId(Guid id)
        {
            lock (SessionsIds)
            {
                if (SessionsIds.Contains(id))
                {
                    SessionsIds.Remove(id);
                }
            }
        }
        /// <summary>
        /// Frozen reads build the session list from _cache while holding the SessionsIds lock.
        /// Mutable reads return _sessions itself, which ToMutable relies on when it appends
        /// sessions to a new copy.
        /// </summary>
        virtual public List<LicenseAnalyzerTimeAccessUsageSession> Sessions 
        { 
            get 
            {
                List<LicenseAnalyzerTimeAccessUsageSession> sessions; 
				if (this.Immutable)
                {
                    lock (SessionsIds)
                    {
                        sessions = _cache.Get<LicenseAnalyzerTimeAccessUsageSession>(SessionsIds);
                    }
                }
                else
                    return  _sessions;
                return sessions;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessUsage", "sessions");
                _sessions = value;
            }
        }
        /// <summary>
        /// Updates only the foreign key, with no Immutable check; _analyzerTimeAccessType is not
        /// changed.
        /// </summary>
        public void AnalyzerTimeAccessTypeIdSetId(Guid id)
        {
            if (AnalyzerTimeAccessTypeId != id)
            {
                AnalyzerTimeAccessTypeId = id;
            }
        }
        /// <summary>
        /// Resolved from the cache by AnalyzerTimeAccessTypeId in the frozen mode, otherwise the
        /// stored reference.
        /// </summary>
        virtual public LicenseAnalyzerTimeAccessType AnalyzerTimeAccessType 
        { 
            get 
            {
				if (this.Immutable)
					return _cache.Get<LicenseAnalyzerTimeAccessType>(AnalyzerTimeAccessTypeId);					
				else
                	return _analyzerTimeAccessType;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessUsage", "analyzerTimeAccessType");
                _analyzerTimeAccessType = value;
            }
		}
        virtual public DateTime UseStartTime 
        { 
            get 
            {
                    return _useStartTime;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessUsage", "useStartTime");
                _useStartTime = value;
            }
        }
        virtual public DateTime LatestActivity 
        { 
            get 
            {
                    return _latestActivity;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessUsage", "latestActivity");
                _latestActivity = value;
            }
        }
        virtual public string HostName 
        { 
            get 
            {
                    return _hostName;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessUsage", "hostName");
                _hostName = value;
            }
        }
        virtual public string ServerNodeConfigurationId 
        { 
            get 
            {
                    return _serverNodeConfigurationId;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessUsage", "serverNodeConfigurationId");
                _serverNodeConfigurationId = value;
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Unlike the other constructors in this file, this one creates the mutable session list,
        /// so a new instance can take sessions through Sessions.Add at once. SessionsIds and _cache
        /// remain unset.
        /// </summary>
        public InnerLicenseAnalyzerTimeAccessUsage()
        {
            _id = new Guid();
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _useStopTime = DateTimeUtilities.SQLMinValue;
            _sessions = new List<LicenseAnalyzerTimeAccessUsageSession>();
            _useStartTime = DateTimeUtilities.SQLMinValue;
            _latestActivity = DateTimeUtilities.SQLMinValue;
            _hostName = "";
            _serverNodeConfigurationId = "";
        }
        #endregion
        #region toMutable
        /// <summary>
        /// Returns this if mutable. Otherwise it builds a copy that also converts its user, its
        /// time access type and each session into mutable objects.
        /// </summary>
        public InnerLicenseAnalyzerTimeAccessUsage ToMutable()
        {
            if (!this.Immutable)
                return this;
            var result = new InnerLicenseAnalyzerTimeAccessUsage();
            result._cache = this._cache;            
            result.ID = ID;
            result.CreatedDate = CreatedDate;
            result.ModifiedDate = ModifiedDate;
            result.ModifiedByUserName = ModifiedByUserName;
            // The user is resolved and converted only when UserId is set. A null from the cache
            // leaves the copy's User null, and the id itself is not copied.
            if(UserId != Guid.Empty)
            {
                var userTmp = this.User;
                result.User = userTmp != null ? userTmp.ToMutable() : null;
            }
            result.UseStopTime = UseStopTime;
            // Each session the cache returns for this instance's SessionsIds is converted with
            // ToMutable. It is appended, in the order returned, to the copy's own list, which is
            // the empty list created by the constructor and reached through the mutable Sessions
            // getter. SessionsIds is not copied.
            foreach (var sessionsTmp in Sessions)
            {
               result.Sessions.Add(sessionsTmp.ToMutable());
            }
            // The time access type is resolved and converted the same way as the user. An empty
            // id, or a null from the cache, leaves the copy without one.
            if(AnalyzerTimeAccessTypeId != Guid.Empty)
            {
                var analyzerTimeAccessTypeTmp = this.AnalyzerTimeAccessType;
                result.AnalyzerTimeAccessType = analyzerTimeAccessTypeTmp != null ? analyzerTimeAccessTypeTmp.ToMutable() : null;
            }
            result.UseStartTime = UseStartTime;
            result.LatestActivity = LatestActivity;
            result.HostName = HostName;
            result.ServerNodeConfigurationId = ServerNodeConfigurationId;
            // Privileges from the base class is carried over before the copy is returned.
            result.Privileges = Privileges;
            result.Immutable = false;
            return result;
        }
        #endregion
        /// <summary>
        /// No property name maps to a related id.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }
        /// <summary>
        /// A new empty list each call.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }

    }
    /// <summary>
    /// Holds one session within a time usage: a session id, a latest activity time, a server node
    /// configuration id and a back reference to the owning usage. When frozen, the back reference
    /// is read from _cache by LicenseAnalyzerTimeAccessUsageId. It derives from
    /// AbstractRepositoryObject rather than the root base used by the other four classes.
    /// </summary>
    public class InnerLicenseAnalyzerTimeAccessUsageSession : AbstractRepositoryObject
    {
        #region Attributes
        public bool Immutable;
        public ICachedEntity _cache;

        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        public string _sessionID;
        public DateTime _latestActivity;
        public string _serverNodeConfigurationId;
        /// <summary>
        /// Back reference to the owning usage: the object field serves the mutable mode and the id
        /// the frozen mode.
        /// </summary>
        public LicenseAnalyzerTimeAccessUsage _LicenseAnalyzerTimeAccessUsage;
        public Guid LicenseAnalyzerTimeAccessUsageId;
        #endregion
        #region Properties
        public override Guid ID 
        {
            get 
            {
                return _id;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessUsageSession", "id");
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
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessUsageSession", "createdDate");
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
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessUsageSession", "modifiedDate");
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
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessUsageSession", "modifiedByUserName");
                _modifiedByUserName = value;
            }
        }
        virtual public string SessionID 
        { 
            get 
            {
                    return _sessionID;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessUsageSession", "sessionID");
                _sessionID = value;
            }
        }
        virtual public DateTime LatestActivity 
        { 
            get 
            {
                    return _latestActivity;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessUsageSession", "latestActivity");
                _latestActivity = value;
            }
        }
        virtual public string ServerNodeConfigurationId 
        { 
            get 
            {
                    return _serverNodeConfigurationId;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessUsageSession", "serverNodeConfigurationId");
                _serverNodeConfigurationId = value;
            }
        }
        /// <summary>
        /// Frozen reads look up the owning usage in the cache by id; mutable reads return the
        /// stored field.
        /// </summary>
        virtual public LicenseAnalyzerTimeAccessUsage LicenseAnalyzerTimeAccessUsage 
        { 
            get 
            {
				if (this.Immutable)
					return _cache.Get<LicenseAnalyzerTimeAccessUsage>(LicenseAnalyzerTimeAccessUsageId);					
				else
                	return _LicenseAnalyzerTimeAccessUsage;
            }
            set 
            {
                if (this.Immutable)
                    throw InMemorySetException("LicenseAnalyzerTimeAccessUsageSession", "LicenseAnalyzerTimeAccessUsage");
                _LicenseAnalyzerTimeAccessUsage = value;
            }
        }
        /// <summary>
        /// Changes only the id, with no Immutable check, so a frozen session can be repointed to
        /// another parent usage.
        /// </summary>
        public void LicenseAnalyzerTimeAccessUsageIdSetId(Guid id)
        {
            if (LicenseAnalyzerTimeAccessUsageId != id)
            {
                LicenseAnalyzerTimeAccessUsageId = id;
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Creates a mutable instance with empty strings and a SQLMinValue date. _cache and the
        /// parent reference are left unset.
        /// </summary>
        public InnerLicenseAnalyzerTimeAccessUsageSession()
        {
            _id = new Guid();
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _sessionID = "";
            _latestActivity = DateTimeUtilities.SQLMinValue;
            _serverNodeConfigurationId = "";
        }
        #endregion
        #region toMutable
        /// <summary>
        /// Returns this when already mutable; otherwise copies through an object initializer whose
        /// setters succeed because the new instance is not frozen.
        /// </summary>
        public InnerLicenseAnalyzerTimeAccessUsageSession ToMutable()
        {
            if (!this.Immutable)
                return this;
            // The parent usage is copied exactly as the frozen getter returns it from the cache,
            // without ToMutable, so the mutable session refers to the cached parent object.
            // LicenseAnalyzerTimeAccessUsageId is not carried over.
            return new InnerLicenseAnalyzerTimeAccessUsageSession() 
            {
                _cache = this._cache, 
                ID = ID, 
                CreatedDate = CreatedDate, 
                ModifiedDate = ModifiedDate, 
                ModifiedByUserName = ModifiedByUserName, 
                SessionID = SessionID, 
                LatestActivity = LatestActivity, 
                ServerNodeConfigurationId = ServerNodeConfigurationId, 
                LicenseAnalyzerTimeAccessUsage = this.LicenseAnalyzerTimeAccessUsage, 
                Immutable = false
            };
        }
        #endregion
        /// <summary>
        /// No property name maps to a related id.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }
        /// <summary>
        /// A new empty list each call.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }

    }
}
