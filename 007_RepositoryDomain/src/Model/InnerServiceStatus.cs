using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using Garvovex.Sense.ExtendedFramework;
using System.Linq.Expressions;
using System.Data.Entity;
using System.Data.Entity.Infrastructure.Annotations;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Common.CommandTrees;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using Newtonsoft.Json;
using Repository.Domain;
using System.ComponentModel.DataAnnotations.Schema;
using Repository.Domain;
using Repository.Domain.Exceptions;
using Garvovex.Sense.UserDirectoryConnector;

namespace Repository.Domain.Model
{
    /// <summary>
    /// Inner class that expose internal properties that are virtualized (and thus has internal references in them which limits mockablity)
    /// </summary>   
public class InnerServiceStatus : AbstractRepositoryRootObject
{
    //ivars
    public  bool Immutable; public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache; public System.Guid _id; public System.DateTime _createdDate; public System.DateTime _modifiedDate; public string _modifiedByUserName; public System.Guid ServerNodeConfigurationId; public global::Repository.Domain.Model.ServerNodeConfiguration _serverNodeConfiguration; public global::Repository.Domain.Model.ServiceTypeEnum _serviceType; public global::Repository.Domain.Model.ServiceStateEnum _serviceState; public System.DateTime _timestamp;
	/// <summary>
/// Gets or sets the  Id of the ServiceStatus. 
/// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        public override  System.Guid ID
        {
            // Returns the backing field in both modes; only the setter checks Immutable.
            get { return _id; }
            set {
			// Every setter follows this rule: on an immutable instance any assignment throws, so
			// changes must go through the copy returned by ToMutable.
			if (Immutable)
				throw InMemorySetException("ServiceStatus", "id" );
				_id = value; }
        }
	/// <summary>
/// Gets or sets the creation date of the ServiceStatus. 
/// This information is read only 
/// </summary>
        public override  System.DateTime CreatedDate
        {
            get { return _createdDate; }
            set {
			if (Immutable)
				throw InMemorySetException("ServiceStatus", "createdDate" );
				_createdDate = value; }
        }
	/// <summary>
/// Gets or sets the value that holds information about when the  ServiceStatus instance was last changed
/// </summary>
        public override  System.DateTime ModifiedDate
        {
            get { return _modifiedDate; }
            set {
			if (Immutable)
				throw InMemorySetException("ServiceStatus", "modifiedDate" );
				_modifiedDate = value; }
        }
	/// <summary>
/// Gets or sets the value that that holds the Windows user that last changed the ServiceStatus instance.
/// </summary>
        public override  string ModifiedByUserName
        {
            get { return _modifiedByUserName; }
            set {
			if (Immutable)
				throw InMemorySetException("ServiceStatus", "modifiedByUserName" );
				_modifiedByUserName = value; }
        }
        /// <summary>
        /// Assigns only when the ID differs, so setting the same ID again changes nothing. This
        /// writes the key field directly and does not touch the Immutable flag or the cached
        /// navigation.
        /// </summary>
        public void ServerNodeConfigurationIdSetId( System.Guid id)
        {
			if (ServerNodeConfigurationId != id)  {
             ServerNodeConfigurationId = id;
			}
        }

    	/// <summary>
/// Gets or sets the  ServerNodeConfiguration of the ServiceStatus. 
/// </summary>
		[Newtonsoft.Json.JsonIgnoreAttribute]
		
[System.ComponentModel.DataAnnotations.Schema.ForeignKey("ServerNodeConfigurationId")]		
[System.ComponentModel.DataAnnotations.Required]
		
        public virtual  global::Repository.Domain.Model.ServerNodeConfiguration ServerNodeConfiguration
        {
            // An immutable instance keeps no object reference and resolves the related record from
            // the cache by ServerNodeConfigurationId on every read. A mutable instance returns
            // only the field set through the setter, and ignores the ID.
            get { if (Immutable) return _cache.Get<ServerNodeConfiguration>(ServerNodeConfigurationId); else return _serverNodeConfiguration; }
            set {
			if (Immutable)
				throw InMemorySetException("ServiceStatus", "serverNodeConfiguration" );
			else
			 _serverNodeConfiguration = value; }
        }

	/// <summary>
/// Gets or sets the  ServiceType of the ServiceStatus. 
/// </summary>
        
        public virtual  global::Repository.Domain.Model.ServiceTypeEnum ServiceType
        {
            get { return _serviceType; }
            set {
			if (Immutable)
				throw InMemorySetException("ServiceStatus", "serviceType" );
				_serviceType = value; }
        }

	/// <summary>
/// Gets or sets the  ServiceState of the ServiceStatus. 
/// </summary>
        
        public virtual  global::Repository.Domain.Model.ServiceStateEnum ServiceState
        {
            get { return _serviceState; }
            set {
			if (Immutable)
				throw InMemorySetException("ServiceStatus", "serviceState" );
				_serviceState = value; }
        }

	/// <summary>
/// Gets or sets the  Timestamp of the ServiceStatus. 
/// </summary>
        
        public virtual  System.DateTime Timestamp
        {
            get { return _timestamp; }
            set {
			if (Immutable)
				throw InMemorySetException("ServiceStatus", "timestamp" );
				_timestamp = value; }
        }

        /// <summary>
        /// Defaults are Guid.Empty for the ID, the SQL minimum date for all date fields and an
        /// empty user name, so a fresh instance holds no nulls in these fields.
        /// </summary>
        public InnerServiceStatus (): base()   
		{
		_id = new System.Guid() ;
		_createdDate = DateTimeUtilities.SQLMinValue;
		_modifiedDate = DateTimeUtilities.SQLMinValue;
		_modifiedByUserName = "";
		_timestamp = DateTimeUtilities.SQLMinValue;
		}

        /// <summary>
        /// Returns the same instance when it is already mutable. Otherwise it builds a new instance
        /// that shares the cache and has copies of the values read through this instance's getters.
        /// </summary>
        public InnerServiceStatus ToMutable()
        {
            if (!Immutable)
			{
			return this;
			}
            InnerServiceStatus result = new InnerServiceStatus ();
            result._cache = this._cache;
			// The new instance starts with Immutable false, so these setters do not throw.
			// Immutable is set explicitly only at the end.
			result.ID = ID;
			result.CreatedDate = CreatedDate;
			result.ModifiedDate = ModifiedDate;
			result.ModifiedByUserName = ModifiedByUserName;
			// An empty ID means no related record, so no cache lookup is made and the result's
			// navigation stays null.
			if (ServerNodeConfigurationId != System.Guid.Empty)
			{
				var ServerNodeConfigurationVar = ServerNodeConfiguration;
				// The cache may return null for an ID it does not hold. In that case null is kept
				// rather than calling ToMutable on it.
				result.ServerNodeConfiguration = ServerNodeConfigurationVar == null ? (null) : ServerNodeConfigurationVar.ToMutable();
			}
			result.ServiceType = ServiceType;
			result.ServiceState = ServiceState;
			result.Timestamp = Timestamp;
			result.Privileges = Privileges;
			result.Immutable = false;
            return result;
        }
        
/// <summary>
/// Returns Guid.Empty for any property name.
/// </summary>
public override Guid GetRelatedObjectID(string propertyName)
{
return System.Guid.Empty;
}
				/// <summary>
		/// Returns list of entities which are associated with entity for rules evaluation
		/// </summary>
		/// <returns>list of entities</returns>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities ()
		        {				return new List<Tuple<Type, Guid>>();
		        }
    }
}
