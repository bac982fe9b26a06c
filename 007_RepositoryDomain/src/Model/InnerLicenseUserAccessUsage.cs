/*
 * Records one usage of a user access type (session, host, node, start time and latest activity)
 * behind an Immutable flag. While the flag is false, the setters write their fields and
 * UserAccessType returns the stored object. When it is true, the setters throw the exception from
 * InMemorySetException and UserAccessType is fetched from _cache by UserAccessTypeId. ToMutable
 * produces an editable copy, resolving the related access type through the cache and converting it
 * with its own ToMutable.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.ComponentModel.DataAnnotations.Schema;
using Garvovex.Sense.ExtendedFramework;

namespace Repository.Domain.Model
{ 
    public class InnerLicenseUserAccessUsage : AbstractRepositoryRootObject
    { 	 
	    public bool Immutable;
	    /// <summary>
	    /// Only immutable reads of UserAccessType use this. It is null after construction, so it
	    /// has to be assigned before those reads.
	    /// </summary>
	    public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
	    public System.Guid _id;
	    public System.DateTime _createdDate;
	    public System.DateTime _modifiedDate;
	    public string _modifiedByUserName;
	    public string _sessionID;
	    /// <summary>
	    /// This field is not guarded by Immutable. On a read-only instance, a new value changes the
	    /// object that UserAccessType returns.
	    /// </summary>
	    public System.Guid UserAccessTypeId;
	    public LicenseUserAccessType _userAccessType;
	    public System.DateTime _useStartTime;
	    public System.DateTime _latestActivity;
	    public string _hostName;
	    public string _serverNodeConfigurationId;
	    public override System.Guid ID
	    {
		    get { 
			    return _id; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("LicenseUserAccessUsage", "id");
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
				    throw InMemorySetException("LicenseUserAccessUsage", "createdDate");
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
				    throw InMemorySetException("LicenseUserAccessUsage", "modifiedDate");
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
				    throw InMemorySetException("LicenseUserAccessUsage", "modifiedByUserName");
			    }			
			    _modifiedByUserName = value;
		    }
	    }
	    public virtual string SessionID
	    {
		    get { 
			    return _sessionID; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("LicenseUserAccessUsage", "sessionID");
			    }			
			    _sessionID = value;
		    }
	    }
		/// <summary>
		/// Writes only on change, which ends the same as a plain assignment. There is no Immutable
		/// check.
		/// </summary>
		public void UserAccessTypeIdSetId(System.Guid id)
		{
			if(UserAccessTypeId != id)
			{
				UserAccessTypeId = id;
			}
		}
	    /// <summary>
	    /// The field and the id are independent: a mutable instance returns _userAccessType
	    /// whatever UserAccessTypeId holds.
	    /// </summary>
	    public virtual LicenseUserAccessType UserAccessType
	    {
		    get {
				if(Immutable)
				{
					return _cache.Get<LicenseUserAccessType>(UserAccessTypeId);
				}
				else 
				{
				return _userAccessType; 
				}
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("LicenseUserAccessUsage", "userAccessType");
			    }			
			    _userAccessType = value;
		    }
	    }
	    public virtual System.DateTime UseStartTime
	    {
		    get { 
			    return _useStartTime; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("LicenseUserAccessUsage", "useStartTime");
			    }			
			    _useStartTime = value;
		    }
	    }
    
	    public virtual System.DateTime LatestActivity
	    {
		    get { 
			    return _latestActivity; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("LicenseUserAccessUsage", "latestActivity");
			    }			
			    _latestActivity = value;
		    }
	    }
	    public virtual string HostName
	    {
		    get { 
			    return _hostName; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("LicenseUserAccessUsage", "hostName");
			    }			
			    _hostName = value;
		    }
	    }
	    public virtual string ServerNodeConfigurationId
	    {
		    get { 
			    return _serverNodeConfigurationId; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("LicenseUserAccessUsage", "serverNodeConfigurationId");
			    }			
			    _serverNodeConfigurationId = value;
		    }
	    }
	


        /// <summary>
        /// Strings start empty and dates start at SQLMinValue. _id is Guid.Empty, and the related
        /// object and cache remain null.
        /// </summary>
        public            
	    InnerLicenseUserAccessUsage()
        {
            _id = default(System.Guid);
		    _createdDate = DateTimeUtilities.SQLMinValue;
		    _modifiedDate = DateTimeUtilities.SQLMinValue;
		    _modifiedByUserName = "";
		    _sessionID = "";
		    _useStartTime = DateTimeUtilities.SQLMinValue;
		    _latestActivity = DateTimeUtilities.SQLMinValue;
		    _hostName = "";
		    _serverNodeConfigurationId = "";
	    }
				/// <summary>
				/// An instance that is already mutable is returned itself, so edits made through
				/// the result affect it directly.
				/// </summary>
				public InnerLicenseUserAccessUsage ToMutable()
			{
				if(!Immutable)
				{
					return(this);
				}
				var mutable = new InnerLicenseUserAccessUsage();
			mutable._cache = _cache;
				mutable.ID = ID;
				mutable.CreatedDate = CreatedDate;
				mutable.ModifiedDate = ModifiedDate;
				mutable.ModifiedByUserName = ModifiedByUserName;
				mutable.SessionID = SessionID;
				// With an empty UserAccessTypeId, no cache call is made and the copy's related
				// object stays null. A null from the cache stays null.
				if(UserAccessTypeId != Guid.Empty)
				{
					var value = UserAccessType;
					mutable.UserAccessType = value == null ? null : value.ToMutable();
				}
				mutable.UseStartTime = UseStartTime;
				mutable.LatestActivity = LatestActivity;
				mutable.HostName = HostName;
				mutable.ServerNodeConfigurationId = ServerNodeConfigurationId;
				// Privileges is handed over by reference assignment.
				mutable.Privileges = Privileges;
				mutable.Immutable = false;
				return mutable;
			}
	
		/// <summary>
		/// Always Guid.Empty, whatever propertyName is passed.
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			return Guid.Empty;
		}

		/// <summary>
		/// Builds a new empty list on each call.
		/// </summary>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			return new List<Tuple<Type, Guid>>();
		}
    } 
}
