/*
 * Keeps one usage record of a professional access type (session, host, node, start time and latest
 * activity) and switches behaviour on the Immutable flag. While Immutable is false, each guarded
 * setter writes its backing field and ProfessionalAccessType returns the stored object. Once it is
 * true, those setters throw the exception built by InMemorySetException, and
 * ProfessionalAccessType is looked up in _cache by ProfessionalAccessTypeId instead. ToMutable
 * goes the other way: it builds an editable copy of a read-only instance and resolves the related
 * access type through the cache.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.ComponentModel.DataAnnotations.Schema;
using Garvovex.Sense.ExtendedFramework;

namespace Repository.Domain.Model
{ 
    public class InnerLicenseProfessionalAccessUsage : AbstractRepositoryRootObject
    { 	 
	    /// <summary>
	    /// Nothing in this class sets this to true, so an instance only becomes read-only when a
	    /// caller assigns it.
	    /// </summary>
	    public bool Immutable;
	    /// <summary>
	    /// Must be assigned before ProfessionalAccessType is read on an immutable instance, because
	    /// that getter calls Get on it. ToMutable hands the same reference to the copy.
	    /// </summary>
	    public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
	    public System.Guid _id;
	    public System.DateTime _createdDate;
	    public System.DateTime _modifiedDate;
	    public string _modifiedByUserName;
	    public string _sessionID;
	    /// <summary>
	    /// This public field has no Immutable guard, so it can change on a read-only instance, and
	    /// the getter then resolves the new id.
	    /// </summary>
	    public System.Guid ProfessionalAccessTypeId;
	    public LicenseProfessionalAccessType _professionalAccessType;
	    public System.DateTime _useStartTime;
	    public System.DateTime _latestActivity;
	    public string _hostName;
	    public string _serverNodeConfigurationId;
	    /// <summary>
	    /// The first argument to InMemorySetException names the entity and the second names the
	    /// field, so a rejected write reports which property was touched.
	    /// </summary>
	    public override System.Guid ID
	    {
		    get { 
			    return _id; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("LicenseProfessionalAccessUsage", "id");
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
				    throw InMemorySetException("LicenseProfessionalAccessUsage", "createdDate");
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
				    throw InMemorySetException("LicenseProfessionalAccessUsage", "modifiedDate");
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
				    throw InMemorySetException("LicenseProfessionalAccessUsage", "modifiedByUserName");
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
				    throw InMemorySetException("LicenseProfessionalAccessUsage", "sessionID");
			    }			
			    _sessionID = value;
		    }
	    }
		/// <summary>
		/// Assigns only when the id differs, which ends the same as a plain write. There is no
		/// Immutable check here.
		/// </summary>
		public void ProfessionalAccessTypeIdSetId(System.Guid id)
		{
			if(ProfessionalAccessTypeId != id)
			{
				ProfessionalAccessTypeId = id;
			}
		}
	    /// <summary>
	    /// A mutable instance returns _professionalAccessType and never consults the id. An
	    /// immutable one ignores the field and asks the cache.
	    /// </summary>
	    public virtual LicenseProfessionalAccessType ProfessionalAccessType
	    {
		    get {
				if(Immutable)
				{
					return _cache.Get<LicenseProfessionalAccessType>(ProfessionalAccessTypeId);
				}
				else 
				{
				return _professionalAccessType; 
				}
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("LicenseProfessionalAccessUsage", "professionalAccessType");
			    }			
			    _professionalAccessType = value;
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
				    throw InMemorySetException("LicenseProfessionalAccessUsage", "useStartTime");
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
				    throw InMemorySetException("LicenseProfessionalAccessUsage", "latestActivity");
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
				    throw InMemorySetException("LicenseProfessionalAccessUsage", "hostName");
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
				    throw InMemorySetException("LicenseProfessionalAccessUsage", "serverNodeConfigurationId");
			    }			
			    _serverNodeConfigurationId = value;
		    }
	    }
	


        /// <summary>
        /// Strings start empty and dates start at SQLMinValue. _id is Guid.Empty, and _cache and
        /// _professionalAccessType remain null.
        /// </summary>
        public            
	    InnerLicenseProfessionalAccessUsage()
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
				/// An already mutable instance is returned itself, not copied. A new instance
				/// starts with Immutable false, which is why each setter below accepts its value.
				/// </summary>
				public InnerLicenseProfessionalAccessUsage ToMutable()
			{
				if(!Immutable)
				{
					return(this);
				}
				var mutable = new InnerLicenseProfessionalAccessUsage();
			mutable._cache = _cache;
				mutable.ID = ID;
				mutable.CreatedDate = CreatedDate;
				mutable.ModifiedDate = ModifiedDate;
				mutable.ModifiedByUserName = ModifiedByUserName;
				mutable.SessionID = SessionID;
				// An empty id skips the cache call and leaves the copy's related object null. A
				// null result from the cache is kept as null rather than converted.
				if(ProfessionalAccessTypeId != Guid.Empty)
				{
					var value = ProfessionalAccessType;
					mutable.ProfessionalAccessType = value == null ? null : value.ToMutable();
				}
				mutable.UseStartTime = UseStartTime;
				mutable.LatestActivity = LatestActivity;
				mutable.HostName = HostName;
				mutable.ServerNodeConfigurationId = ServerNodeConfigurationId;
				mutable.Privileges = Privileges;
				mutable.Immutable = false;
				return mutable;
			}
	
		/// <summary>
		/// Ignores propertyName and always returns Guid.Empty.
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			return Guid.Empty;
		}

		/// <summary>
		/// Returns a fresh empty list on every call.
		/// </summary>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			return new List<Tuple<Type, Guid>>();
		}
    } 
}
