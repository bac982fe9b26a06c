/*
 * Tracks a user access entry: last use, quarantine state and end, identifiers kept for a deleted
 * user, a related User, and a set of usage records. Reads depend on the Immutable flag. When it is
 * false, User and LicenseUserAccessUsages return stored objects. When it is true, both are
 * resolved from _cache by UserId and LicenseUserAccessUsagesIds, and the guarded setters throw.
 * The collection getter and the add and delete helpers all lock on the id list, so a lookup never
 * overlaps an edit. ToMutable turns a read-only instance into an editable one by resolving related
 * data through the cache.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.ComponentModel.DataAnnotations.Schema;
using Garvovex.Sense.ExtendedFramework;

namespace Repository.Domain.Model
{ 
    public class InnerLicenseUserAccessType : AbstractRepositoryRootObject
    { 	 
	    public bool Immutable;
	    public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
	    public System.Guid _id;
	    public System.DateTime _createdDate;
	    public System.DateTime _modifiedDate;
	    public string _modifiedByUserName;
	    /// <summary>
	    /// This unguarded public field can change on an immutable instance, which changes which
	    /// User the getter returns.
	    /// </summary>
	    public System.Guid UserId;
	    public User _user;
	    public System.DateTime _lastUsed;
	    public bool _quarantined;
	    public System.DateTime _quarantineEnd;
	    public string _deletedUserId;
	    public string _deletedUserDirectory;
	    public System.Collections.Generic.List<LicenseUserAccessUsage> _LicenseUserAccessUsages;
	    /// <summary>
	    /// The constructor leaves this null, and locking on null throws. It must therefore be
	    /// assigned before either id helper runs or the usages getter is read on an immutable
	    /// instance.
	    /// </summary>
	    public System.Collections.Generic.IList<System.Guid> LicenseUserAccessUsagesIds;
	    public override System.Guid ID
	    {
		    get { 
			    return _id; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("LicenseUserAccessType", "id");
			    }			
			    _id = value;
		    }
	    }
	    public override System.DateTime CreatedDate
	    {
		    get { 
			    return _createdDate; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("LicenseUserAccessType", "createdDate");
			    }			
			    _createdDate = value;
		    }
	    }
	    public override System.DateTime ModifiedDate
	    {
		    get { 
			    return _modifiedDate; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("LicenseUserAccessType", "modifiedDate");
			    }			
			    _modifiedDate = value;
		    }
	    }
	    public override string ModifiedByUserName
	    {
		    get { 
			    return _modifiedByUserName; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("LicenseUserAccessType", "modifiedByUserName");
			    }			
			    _modifiedByUserName = value;
		    }
	    }
		/// <summary>
		/// Writes only on change, which ends the same as a plain assignment. There is no Immutable
		/// check.
		/// </summary>
		public void UserIdSetId(System.Guid id)
		{
			if(UserId != id)
			{
				UserId = id;
			}
		}
	    /// <summary>
	    /// Immutable instances read the User from _cache by UserId and ignore _user.
	    /// </summary>
	    public virtual User User
	    {
		    get {
				if(Immutable)
				{
					return _cache.Get<User>(UserId);
				}
				else 
				{
				return _user; 
				}
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("LicenseUserAccessType", "user");
			    }			
			    _user = value;
		    }
	    }
	    public virtual System.DateTime LastUsed
	    {
		    get { 
			    return _lastUsed; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("LicenseUserAccessType", "lastUsed");
			    }			
			    _lastUsed = value;
		    }
	    }
	    public virtual bool Quarantined
	    {
		    get { 
			    return _quarantined; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("LicenseUserAccessType", "quarantined");
			    }			
			    _quarantined = value;
		    }
	    }
	    /// <summary>
	    /// This setter has no Immutable check, so QuarantineEnd stays writable even on a read-only
	    /// instance.
	    /// </summary>
	    public virtual System.DateTime QuarantineEnd
	    {
		    get { 
			    return _quarantineEnd; 
		    }
		    set
		    {
			    _quarantineEnd = value;
		    }
	    }
	    public virtual string DeletedUserId
	    {
		    get { 
			    return _deletedUserId; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("LicenseUserAccessType", "deletedUserId");
			    }			
			    _deletedUserId = value;
		    }
	    }
	    public virtual string DeletedUserDirectory
	    {
		    get { 
			    return _deletedUserDirectory; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("LicenseUserAccessType", "deletedUserDirectory");
			    }			
			    _deletedUserDirectory = value;
		    }
	    }
	    /// <summary>
	    /// Holding the id list's lock during the cache call keeps the two helpers below from
	    /// changing the ids mid-lookup.
	    /// </summary>
	    public virtual List<LicenseUserAccessUsage> LicenseUserAccessUsages
	    {
		    get {
				if(Immutable)
				{
					List<LicenseUserAccessUsage> list;
					lock(LicenseUserAccessUsagesIds)
					{
						list = _cache.Get<LicenseUserAccessUsage>(LicenseUserAccessUsagesIds);
					}
					return(list);
				}
				else 
				{
				return _LicenseUserAccessUsages; 
				}
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("LicenseUserAccessType", "LicenseUserAccessUsages");
			    }			
			    _LicenseUserAccessUsages = value;
		    }
	    }
		/// <summary>
		/// Duplicates are ignored, so adding the same id twice leaves one entry.
		/// </summary>
		public void LicenseUserAccessUsagesIdsAddId(System.Guid id)
		{
			lock(LicenseUserAccessUsagesIds)
			{
				if(!LicenseUserAccessUsagesIds.Contains(id))
				{
					LicenseUserAccessUsagesIds.Add(id);
				}
			}
		}

		/// <summary>
		/// Removing an id that is absent does nothing.
		/// </summary>
		public void LicenseUserAccessUsagesIdsDeleteId(System.Guid id)
		{
			lock(LicenseUserAccessUsagesIds)
			{
				if(LicenseUserAccessUsagesIds.Contains(id))
				{
					LicenseUserAccessUsagesIds.Remove(id);
				}
			}
		}
	


        /// <summary>
        /// _user, _LicenseUserAccessUsages and the id list stay null, and _quarantined stays false.
        /// </summary>
        public            
	    InnerLicenseUserAccessType()
        {
            _id = default(System.Guid);
		    _createdDate = DateTimeUtilities.SQLMinValue;
		    _modifiedDate = DateTimeUtilities.SQLMinValue;
		    _modifiedByUserName = "";
		    _lastUsed = DateTimeUtilities.SQLMinValue;
		    _quarantineEnd = DateTimeUtilities.SQLMinValue;
		    _deletedUserId = "";
		    _deletedUserDirectory = "";
	    }
				public InnerLicenseUserAccessType ToMutable()
			{
				if(!Immutable)
				{
					return(this);
				}
				var mutable = new InnerLicenseUserAccessType();
			mutable._cache = _cache;
				mutable.ID = ID;
				mutable.CreatedDate = CreatedDate;
				mutable.ModifiedDate = ModifiedDate;
				mutable.ModifiedByUserName = ModifiedByUserName;
				// An empty UserId skips the lookup and leaves the copy's _user null. Otherwise the
				// cached User is converted with its own ToMutable.
				if(UserId != Guid.Empty)
				{
					var value = User;
					mutable.User = value == null ? null : value.ToMutable();
				}
				mutable.LastUsed = LastUsed;
				mutable.Quarantined = Quarantined;
				mutable.QuarantineEnd = QuarantineEnd;
				mutable.DeletedUserId = DeletedUserId;
				mutable.DeletedUserDirectory = DeletedUserDirectory;
				// The list returned by the getter is assigned as is. Its elements do not pass
				// through ToMutable, and the copy's LicenseUserAccessUsagesIds stays null.
				mutable.LicenseUserAccessUsages = LicenseUserAccessUsages;
				mutable.Privileges = Privileges;
				mutable.Immutable = false;
				return mutable;
			}
	
		public override Guid GetRelatedObjectID(string propertyName)
		{
			return Guid.Empty;
		}

		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			return new List<Tuple<Type, Guid>>();
		}
    } 
}
