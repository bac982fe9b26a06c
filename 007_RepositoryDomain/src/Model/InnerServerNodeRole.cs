/*
 * Stores a server node role: a Definition value plus a list of server node configurations. It
 * follows the same Immutable flag scheme as its siblings: setters throw while the object is
 * frozen, and the configuration list is then resolved from ServerNodeConfigurationsIds through
 * _cache under a lock on that id list. ToMutable returns an editable instance built with an object
 * initializer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
namespace Repository.Domain.Model
{
	public class InnerServerNodeRole : AbstractRepositoryRootObject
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
					throw InMemorySetException("ServerNodeRole", "id");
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
					throw InMemorySetException("ServerNodeRole", "createdDate");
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
					throw InMemorySetException("ServerNodeRole", "modifiedDate");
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
					throw InMemorySetException("ServerNodeRole", "modifiedByUserName");
				}
				_modifiedByUserName = value; 
		   }
		}
		public DefinitionEnum _definition;
		public virtual DefinitionEnum Definition
		{
		   get { return _definition; }
		   set
		   {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeRole", "definition");
				}
				_definition = value; 
		   }
		}

		public List<ServerNodeConfiguration> _ServerNodeConfigurations;
		/// <summary>
		/// The constructor leaves both this id list and _ServerNodeConfigurations null. Assign the
		/// list before using the add or delete helpers or an immutable read, because each of them
		/// locks on it.
		/// </summary>
		public IList<System.Guid> ServerNodeConfigurationsIds;

		/// <summary>
		/// Adds an id only when it is absent, so duplicates never build up, and the later single
		/// Remove in DeleteId clears an id completely. Neither helper checks Immutable.
		/// </summary>
		public void ServerNodeConfigurationsIdsAddId(System.Guid id)
		{
			lock (ServerNodeConfigurationsIds)
			{
				if (ServerNodeConfigurationsIds.Contains(id) == false)
				{
					ServerNodeConfigurationsIds.Add(id);
				}
			}
		}

		public void ServerNodeConfigurationsIdsDeleteId(System.Guid id)
		{
			lock (ServerNodeConfigurationsIds)
			{
				if (ServerNodeConfigurationsIds.Contains(id))
				{
					ServerNodeConfigurationsIds.Remove(id);
				}
			}
		}

		public virtual List<ServerNodeConfiguration> ServerNodeConfigurations
		{
		   get {
				List<ServerNodeConfiguration> result;
			   	if (Immutable)
				{
					lock (ServerNodeConfigurationsIds)
					{
						// The lock keeps the ids stable while the cache builds the list from them.
						result = this._cache.Get<global::Repository.Domain.Model.ServerNodeConfiguration>(this.ServerNodeConfigurationsIds);
					}
				}
				else
				{
					return this._ServerNodeConfigurations;
				}
				return result;
			}
		   set {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeRole", "ServerNodeConfigurations");
				}
				this._ServerNodeConfigurations = value; 
			}
		}

		/// <summary>
		/// Sets only the id, the two dates and the user name. Definition keeps its enum type's
		/// default value.
		/// </summary>
		public InnerServerNodeRole()
		{
		
			this._id = new System.Guid();
			
			this._createdDate = DateTimeUtilities.SQLMinValue;
			
			this._modifiedDate = DateTimeUtilities.SQLMinValue;
			
			this._modifiedByUserName = "";
			
			
			
			
			
			
			
			
			
			
			
			
			
			
			
			
			
			
			
			

		}

		public InnerServerNodeRole ToMutable()
		{
			if (this.Immutable == false)
			{
				return this;
			}
			
			// The initializer assigns properties in order after the constructor runs, on an
			// instance whose Immutable is still false, so no setter throws. Immutable = false is
			// assigned last. The configuration list is taken as the cache returns it, without
			// ToMutable on each item, and ServerNodeConfigurationsIds is not copied.
			return new InnerServerNodeRole
			{
				_cache = this._cache,
				ID = this.ID,
				CreatedDate = this.CreatedDate,
				ModifiedDate = this.ModifiedDate,
				ModifiedByUserName = this.ModifiedByUserName,
				Definition = this.Definition,
				ServerNodeConfigurations = this.ServerNodeConfigurations,
				Privileges = this.Privileges,
                Immutable = false
			};
			
		}

        /// <summary>
        /// Returns Guid.Empty for any property name, because the argument is never read.
        /// </summary>
        public override System.Guid GetRelatedObjectID(string propertyName)
        {
            return System.Guid.Empty;
        }

        /// <summary>
        /// Builds a new empty list on every call, so this role reports no related entities.
        /// </summary>
        public override List<Tuple<Type, System.Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type,System.Guid>>();
        }
	}
}
