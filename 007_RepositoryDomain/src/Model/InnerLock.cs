/*
 * Stores a lock record with a host name, a LockTypeEnum value and an integer duration, all behind
 * the Immutable flag. The setters write while the flag is false and throw the exception from
 * InMemorySetException once it is true. ToMutable returns an editable copy of a read-only
 * instance.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.ComponentModel.DataAnnotations.Schema;
using Garvovex.Sense.ExtendedFramework;

namespace Repository.Domain.Model
{ 
    public class InnerLock : AbstractRepositoryRootObject
    { 	 
	    public bool Immutable;
	    public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
	    public System.Guid _id;
	    public System.DateTime _createdDate;
	    public System.DateTime _modifiedDate;
	    public string _modifiedByUserName;
	    public string _hostname;
	    /// <summary>
	    /// The constructor does not set this, so it starts as the enum value whose underlying
	    /// number is zero.
	    /// </summary>
	    public LockTypeEnum _lockType;
	    /// <summary>
	    /// Starts at 10 rather than zero, and ToMutable carries the current value over.
	    /// </summary>
	    public int _duration;
	    public override System.Guid ID
	    {
		    get { 
			    return _id; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("Lock", "id");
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
				    throw InMemorySetException("Lock", "createdDate");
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
				    throw InMemorySetException("Lock", "modifiedDate");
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
				    throw InMemorySetException("Lock", "modifiedByUserName");
			    }			
			    _modifiedByUserName = value;
		    }
	    }
	    public virtual string Hostname
	    {
		    get { 
			    return _hostname; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("Lock", "hostname");
			    }			
			    _hostname = value;
		    }
	    }
	    public virtual LockTypeEnum LockType
	    {
		    get { 
			    return _lockType; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("Lock", "lockType");
			    }			
			    _lockType = value;
		    }
	    }
	    public virtual int Duration
	    {
		    get { 
			    return _duration; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("Lock", "duration");
			    }			
			    _duration = value;
		    }
	    }
	


        /// <summary>
        /// The host name and user name start empty, both dates start at SQLMinValue, and the
        /// duration starts at 10.
        /// </summary>
        public            
	    InnerLock()
        {
            _id = default(System.Guid);
		    _createdDate = DateTimeUtilities.SQLMinValue;
		    _modifiedDate = DateTimeUtilities.SQLMinValue;
		    _modifiedByUserName = "";
		    _hostname = "";
		    _duration = 10;
	    }
				/// <summary>
				/// Already mutable instances are returned unchanged. For a read-only one, the
				/// initializer assigns in order on a new instance whose Immutable is false, so each
				/// guarded setter accepts its value. The trailing Immutable = false restates that.
				/// </summary>
				public InnerLock ToMutable()
			{
				if(!Immutable)
				{
					return(this);
				}
				var mutable = new InnerLock() {
				_cache = _cache,
				ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				Hostname = Hostname,
				LockType = LockType,
				Duration = Duration,
				Privileges = Privileges,
				Immutable = false};
				return mutable;
			}
	
		/// <summary>
		/// Returns Guid.Empty for any property name.
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			return Guid.Empty;
		}

		/// <summary>
		/// Returns a new empty list, so a lock reports no security-related entities.
		/// </summary>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			return new List<Tuple<Type, Guid>>();
		}
    } 
}
