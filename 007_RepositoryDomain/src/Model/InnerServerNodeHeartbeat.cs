/*
 * Stores one heartbeat of a server node: a timestamp plus a single reference to a server node
 * configuration. It uses the same Immutable flag scheme as its sibling entities. While the flag is
 * true, every setter throws, and ServerNodeConfiguration is resolved from
 * ServerNodeConfigurationId through _cache on every read. ToMutable gives back an editable
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
namespace Repository.Domain.Model
{
	public class InnerServerNodeHeartbeat : AbstractRepositoryRootObject
    {
		public bool Immutable;
		public ICachedEntity _cache;
		public System.Guid _id;
		public override System.Guid ID
		{
		   get { return _id; }
		   set
		   {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeHeartbeat", "id");
				}
				_id = value;
		   }
		}
		public System.DateTime _createdDate;
		public override System.DateTime CreatedDate
		{
		   get { return _createdDate; }
		   set
		   {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeHeartbeat", "createdDate");
				}
				_createdDate = value; 
		   }
		}
		public System.DateTime _modifiedDate;
		public override System.DateTime ModifiedDate
		{
		   get { return _modifiedDate; }
		   set
		   {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeHeartbeat", "modifiedDate");
				}
				_modifiedDate = value; 
		   }
		}
		public string _modifiedByUserName;
		public override string ModifiedByUserName
		{
		   get { return _modifiedByUserName; }
		   set
		   {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeHeartbeat", "modifiedByUserName");
				}
				_modifiedByUserName = value; 
		   }
		}

		public System.Guid ServerNodeConfigurationId;

		/// <summary>
		/// Immutable is not checked, so the id can change on a frozen heartbeat, and the next
		/// ServerNodeConfiguration read follows the new id.
		/// </summary>
		public void ServerNodeConfigurationIdSetId(System.Guid id)
		{
			if (ServerNodeConfigurationId != id)
			{
				ServerNodeConfigurationId = id;
			}
		}	

		public ServerNodeConfiguration _serverNodeConfiguration;
		/// <summary>
		/// Mutable reads return _serverNodeConfiguration, which is kept separately from
		/// ServerNodeConfigurationId, so assigning one does not update the other.
		/// </summary>
		public virtual ServerNodeConfiguration ServerNodeConfiguration
		{
		   get { 
				if (Immutable)
				{
					return this._cache.Get<global::Repository.Domain.Model.ServerNodeConfiguration>(this.ServerNodeConfigurationId);
				}
				else
				{
					return this._serverNodeConfiguration;
				} 
			}
		   set {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeHeartbeat", "serverNodeConfiguration");
				}
				this._serverNodeConfiguration = value; 
			}
		}
		public System.DateTime _timestamp;
		public virtual System.DateTime Timestamp
		{
		   get { return _timestamp; }
		   set
		   {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeHeartbeat", "timestamp");
				}
				_timestamp = value; 
		   }
		}

		/// <summary>
		/// Timestamp starts at DateTimeUtilities.SQLMinValue, like the created and modified dates.
		/// The cache, ServerNodeConfigurationId and the configuration reference keep their type
		/// defaults.
		/// </summary>
		public InnerServerNodeHeartbeat()
		{
		
			this._id = new System.Guid();
			
			this._createdDate = DateTimeUtilities.SQLMinValue;
			
			this._modifiedDate = DateTimeUtilities.SQLMinValue;
			
			this._modifiedByUserName = "";
			
			
			
			
			
			
			this._timestamp = DateTimeUtilities.SQLMinValue;
			

		}

		/// <summary>
		/// Returns this same instance when it is already mutable. Otherwise it copies the scalars
		/// through the setters of a new, mutable instance and shares _cache with it.
		/// </summary>
		public InnerServerNodeHeartbeat ToMutable()
		{
			if (this.Immutable == false)
			{
				return this;
			}
			
			InnerServerNodeHeartbeat result = new InnerServerNodeHeartbeat();
			result._cache = this._cache;
			result.ID = this.ID;
			result.CreatedDate = this.CreatedDate;
			result.ModifiedDate = this.ModifiedDate;
			result.ModifiedByUserName = this.ModifiedByUserName;
			
			
			// The configuration is resolved and converted only when an id is stored. A null result
			// from the cache leaves the copy's reference null. The copy's
			// ServerNodeConfigurationId is never set.
			if (this.ServerNodeConfigurationId != System.Guid.Empty)
			{
				ServerNodeConfiguration val = this.ServerNodeConfiguration;
				result.ServerNodeConfiguration = val != null ? val.ToMutable() : null;
			}
			
			result.Timestamp = this.Timestamp;
			
			
			result.Privileges = this.Privileges;
			
			result.Immutable = false;
			return result;
			
		}

        public override System.Guid GetRelatedObjectID(string propertyName)
        {
            return System.Guid.Empty;
        }

        public override List<Tuple<Type, System.Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type,System.Guid>>();
        }
	}
}
