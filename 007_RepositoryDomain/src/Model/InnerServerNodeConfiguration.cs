/*
 * Holds one server node's configuration as a repository object that is either an editable working
 * copy or a frozen snapshot backed by a cache, switched by the public Immutable flag. While
 * Immutable is false, every property reads and writes its own backing field. Once it is true,
 * every setter throws the exception built by InMemorySetException, and each related-object
 * property is resolved on read by passing its stored Guid or Guid list to _cache.Get. The AddId
 * and DeleteId helpers edit those Guid lists under a lock on the list itself, and the getters hold
 * the same lock while they resolve. ToMutable turns a snapshot into a new editable instance.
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
	/// <summary>
	/// Instances start mutable because Immutable defaults to false. Code that freezes one must
	/// first assign _cache and every Ids list, because the immutable getters and ToMutable read
	/// both, and a null list or cache makes them throw.
	/// </summary>
	public class InnerServerNodeConfiguration : AbstractRepositoryRootObject
    {
		/// <summary>
		/// This plain field has no guard of its own. Setting it to true freezes all setters at
		/// once, and setting it back to false enables them again. Nothing in this class sets it to
		/// true.
		/// </summary>
		public bool Immutable;
		/// <summary>
		/// The related-object getters use this resolver only in immutable mode. ToMutable gives the
		/// copy this same instance, so the snapshot and the copy share one cache.
		/// </summary>
		public ICachedEntity _cache;
		public System.Guid _id;
		/// <summary>
		/// Every setter in this class checks Immutable before writing, so a frozen instance throws
		/// and keeps its old value. The exception names the entity as ServerNodeConfiguration and
		/// the property in camel case.
		/// </summary>
		public override System.Guid ID
		{
		   get { return _id; }
		   set
		   {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeConfiguration", "id");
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
					throw InMemorySetException("ServerNodeConfiguration", "createdDate");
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
					throw InMemorySetException("ServerNodeConfiguration", "modifiedDate");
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
					throw InMemorySetException("ServerNodeConfiguration", "modifiedByUserName");
				}
				_modifiedByUserName = value; 
		   }
		}

		/// <summary>
		/// The immutable CustomProperties getter resolves these ids. The constructor leaves the
		/// list null. The list object itself is the lock for the add, delete and getter paths, so
		/// assign it once and do not replace it while other threads may hold that lock.
		/// </summary>
		public IList<System.Guid> CustomPropertiesIds;
		/// <summary>
		/// Only mutable mode reads this backing list. The constructor creates it empty so that
		/// ToMutable can Add converted items directly.
		/// </summary>
		public List<CustomPropertyValue> _customProperties;

		/// <summary>
		/// Adds the id only when it is absent, so repeated calls leave one entry: adding g1 to [g1]
		/// keeps [g1]. The check and the Add share one lock, so two threads cannot both find the id
		/// missing and add it twice.
		/// </summary>
		public void CustomPropertiesIdsAddId(System.Guid id)
		{
			lock (CustomPropertiesIds)
			{
				if (CustomPropertiesIds.Contains(id) == false)
				{
					CustomPropertiesIds.Add(id);
				}
			}
		}

		/// <summary>
		/// Removes the id if it is present and does nothing otherwise. AddId never stores
		/// duplicates, so one Remove clears the id fully. Neither helper checks Immutable, so the
		/// ids can change on a frozen instance.
		/// </summary>
		public void CustomPropertiesIdsDeleteId(System.Guid id)
		{
			lock (CustomPropertiesIds)
			{
				if (CustomPropertiesIds.Contains(id))
				{
					CustomPropertiesIds.Remove(id);
				}
			}
		}

		/// <summary>
		/// In immutable mode, every read calls the cache again with the current ids, so it reflects
		/// AddId and DeleteId calls made since the last read. In mutable mode, it returns the
		/// backing list itself, so changes to that list change this object.
		/// </summary>
		public virtual List<CustomPropertyValue> CustomProperties
		{
		   get {
				List<CustomPropertyValue> result;
			   	if (Immutable)
				{
					// Holding the list's lock while the cache walks it keeps a concurrent AddId or
					// DeleteId from changing the list during the read.
					lock (CustomPropertiesIds)
					{
						result = this._cache.Get<global::Repository.Domain.Model.CustomPropertyValue>(this.CustomPropertiesIds);
					}
				}
				else
				{
					return this._customProperties;
				}
				return result;
			}
		   // Assigning a list replaces only the backing reference and leaves CustomPropertiesIds
		   // unchanged. The two are linked only in immutable mode.
		   set {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeConfiguration", "customProperties");
				}
				this._customProperties = value; 
			}
		}
		public string _name;
		public virtual string Name
		{
		   get { return _name; }
		   set
		   {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeConfiguration", "name");
				}
				_name = value; 
		   }
		}
		public string _hostName;
		public virtual string HostName
		{
		   get { return _hostName; }
		   set
		   {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeConfiguration", "hostName");
				}
				_hostName = value; 
		   }
		}
		public bool _isCentral;
		public virtual bool IsCentral
		{
		   get { return _isCentral; }
		   set
		   {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeConfiguration", "isCentral");
				}
				_isCentral = value; 
		   }
		}
		public NodePurposeEnum _nodePurpose;
		public virtual NodePurposeEnum NodePurpose
		{
		   get { return _nodePurpose; }
		   set
		   {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeConfiguration", "nodePurpose");
				}
				_nodePurpose = value; 
		   }
		}
		public bool _engineEnabled;
		public virtual bool EngineEnabled
		{
		   get { return _engineEnabled; }
		   set
		   {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeConfiguration", "engineEnabled");
				}
				_engineEnabled = value; 
		   }
		}
		public bool _proxyEnabled;
		public virtual bool ProxyEnabled
		{
		   get { return _proxyEnabled; }
		   set
		   {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeConfiguration", "proxyEnabled");
				}
				_proxyEnabled = value; 
		   }
		}
		public bool _printingEnabled;
		public virtual bool PrintingEnabled
		{
		   get { return _printingEnabled; }
		   set
		   {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeConfiguration", "printingEnabled");
				}
				_printingEnabled = value; 
		   }
		}
		public bool _schedulerEnabled;
		public virtual bool SchedulerEnabled
		{
		   get { return _schedulerEnabled; }
		   set
		   {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeConfiguration", "schedulerEnabled");
				}
				_schedulerEnabled = value; 
		   }
		}

		/// <summary>
		/// Tag ids follow the same locking rule as CustomPropertiesIds. The constructor creates
		/// _tags but leaves this list null.
		/// </summary>
		public IList<System.Guid> TagsIds;
		public List<Tag> _tags;

		public void TagsIdsAddId(System.Guid id)
		{
			lock (TagsIds)
			{
				if (TagsIds.Contains(id) == false)
				{
					TagsIds.Add(id);
				}
			}
		}

		public void TagsIdsDeleteId(System.Guid id)
		{
			lock (TagsIds)
			{
				if (TagsIds.Contains(id))
				{
					TagsIds.Remove(id);
				}
			}
		}

		/// <summary>
		/// ToMutable runs each resolved tag through its own ToMutable, so the copy's list holds
		/// converted items rather than the cache's objects.
		/// </summary>
		public virtual List<Tag> Tags
		{
		   get {
				List<Tag> result;
			   	if (Immutable)
				{
					lock (TagsIds)
					{
						result = this._cache.Get<global::Repository.Domain.Model.Tag>(this.TagsIds);
					}
				}
				else
				{
					return this._tags;
				}
				return result;
			}
		   set {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeConfiguration", "tags");
				}
				this._tags = value; 
			}
		}
		public string _temporaryfilepath;
		public virtual string Temporaryfilepath
		{
		   get { return _temporaryfilepath; }
		   set
		   {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeConfiguration", "temporaryfilepath");
				}
				_temporaryfilepath = value; 
		   }
		}

		/// <summary>
		/// Role ids use the same list, lock and cache pattern. The constructor creates _roles but
		/// not this list.
		/// </summary>
		public IList<System.Guid> RolesIds;
		public List<ServerNodeRole> _roles;

		public void RolesIdsAddId(System.Guid id)
		{
			lock (RolesIds)
			{
				if (RolesIds.Contains(id) == false)
				{
					RolesIds.Add(id);
				}
			}
		}

		public void RolesIdsDeleteId(System.Guid id)
		{
			lock (RolesIds)
			{
				if (RolesIds.Contains(id))
				{
					RolesIds.Remove(id);
				}
			}
		}

		public virtual List<ServerNodeRole> Roles
		{
		   get {
				List<ServerNodeRole> result;
			   	if (Immutable)
				{
					lock (RolesIds)
					{
						result = this._cache.Get<global::Repository.Domain.Model.ServerNodeRole>(this.RolesIds);
					}
				}
				else
				{
					return this._roles;
				}
				return result;
			}
		   set {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeConfiguration", "roles");
				}
				this._roles = value; 
			}
		}

		/// <summary>
		/// The immutable ServiceCluster getter reads this single id. Unlike the list ids, it is a
		/// plain field with no lock around reads or writes.
		/// </summary>
		public System.Guid ServiceClusterId;

		/// <summary>
		/// Assigns only when the value differs. Immutable is not checked, so on a frozen instance
		/// the id can still change, and the next ServiceCluster read follows the new id.
		/// </summary>
		public void ServiceClusterIdSetId(System.Guid id)
		{
			if (ServiceClusterId != id)
			{
				ServiceClusterId = id;
			}
		}	

		public ServiceCluster _serviceCluster;
		/// <summary>
		/// Immutable reads resolve the cluster through _cache.Get on every call. Mutable reads
		/// return _serviceCluster, which is kept apart from ServiceClusterId, so setting one does
		/// not update the other.
		/// </summary>
		public virtual ServiceCluster ServiceCluster
		{
		   get { 
				if (Immutable)
				{
					return this._cache.Get<global::Repository.Domain.Model.ServiceCluster>(this.ServiceClusterId);
				}
				else
				{
					return this._serviceCluster;
				} 
			}
		   set {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeConfiguration", "serviceCluster");
				}
				this._serviceCluster = value; 
			}
		}
		public bool _failoverCandidate;
		public virtual bool FailoverCandidate
		{
		   get { return _failoverCandidate; }
		   set
		   {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeConfiguration", "failoverCandidate");
				}
				_failoverCandidate = value; 
		   }
		}

		/// <summary>
		/// Heartbeats and every list after them use the same id list and cache pattern. ToMutable
		/// assigns these lists as the cache returns them, without converting each item.
		/// </summary>
		public List<ServerNodeHeartbeat> _ServerNodeHeartbeats;
		public IList<System.Guid> ServerNodeHeartbeatsIds;

		public void ServerNodeHeartbeatsIdsAddId(System.Guid id)
		{
			lock (ServerNodeHeartbeatsIds)
			{
				if (ServerNodeHeartbeatsIds.Contains(id) == false)
				{
					ServerNodeHeartbeatsIds.Add(id);
				}
			}
		}

		public void ServerNodeHeartbeatsIdsDeleteId(System.Guid id)
		{
			lock (ServerNodeHeartbeatsIds)
			{
				if (ServerNodeHeartbeatsIds.Contains(id))
				{
					ServerNodeHeartbeatsIds.Remove(id);
				}
			}
		}

		public virtual List<ServerNodeHeartbeat> ServerNodeHeartbeats
		{
		   get {
				List<ServerNodeHeartbeat> result;
			   	if (Immutable)
				{
					lock (ServerNodeHeartbeatsIds)
					{
						result = this._cache.Get<global::Repository.Domain.Model.ServerNodeHeartbeat>(this.ServerNodeHeartbeatsIds);
					}
				}
				else
				{
					return this._ServerNodeHeartbeats;
				}
				return result;
			}
		   set {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeConfiguration", "ServerNodeHeartbeats");
				}
				this._ServerNodeHeartbeats = value; 
			}
		}

		public List<ServiceStatus> _ServiceStatuss;
		public IList<System.Guid> ServiceStatussIds;

		public void ServiceStatussIdsAddId(System.Guid id)
		{
			lock (ServiceStatussIds)
			{
				if (ServiceStatussIds.Contains(id) == false)
				{
					ServiceStatussIds.Add(id);
				}
			}
		}

		public void ServiceStatussIdsDeleteId(System.Guid id)
		{
			lock (ServiceStatussIds)
			{
				if (ServiceStatussIds.Contains(id))
				{
					ServiceStatussIds.Remove(id);
				}
			}
		}

		public virtual List<ServiceStatus> ServiceStatuss
		{
		   get {
				List<ServiceStatus> result;
			   	if (Immutable)
				{
					lock (ServiceStatussIds)
					{
						result = this._cache.Get<global::Repository.Domain.Model.ServiceStatus>(this.ServiceStatussIds);
					}
				}
				else
				{
					return this._ServiceStatuss;
				}
				return result;
			}
		   set {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeConfiguration", "ServiceStatuss");
				}
				this._ServiceStatuss = value; 
			}
		}

		public List<EngineService> _EngineServices;
		public IList<System.Guid> EngineServicesIds;

		public void EngineServicesIdsAddId(System.Guid id)
		{
			lock (EngineServicesIds)
			{
				if (EngineServicesIds.Contains(id) == false)
				{
					EngineServicesIds.Add(id);
				}
			}
		}

		public void EngineServicesIdsDeleteId(System.Guid id)
		{
			lock (EngineServicesIds)
			{
				if (EngineServicesIds.Contains(id))
				{
					EngineServicesIds.Remove(id);
				}
			}
		}

		public virtual List<EngineService> EngineServices
		{
		   get {
				List<EngineService> result;
			   	if (Immutable)
				{
					lock (EngineServicesIds)
					{
						result = this._cache.Get<global::Repository.Domain.Model.EngineService>(this.EngineServicesIds);
					}
				}
				else
				{
					return this._EngineServices;
				}
				return result;
			}
		   set {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeConfiguration", "EngineServices");
				}
				this._EngineServices = value; 
			}
		}

		public List<PrintingService> _PrintingServices;
		public IList<System.Guid> PrintingServicesIds;

		public void PrintingServicesIdsAddId(System.Guid id)
		{
			lock (PrintingServicesIds)
			{
				if (PrintingServicesIds.Contains(id) == false)
				{
					PrintingServicesIds.Add(id);
				}
			}
		}

		public void PrintingServicesIdsDeleteId(System.Guid id)
		{
			lock (PrintingServicesIds)
			{
				if (PrintingServicesIds.Contains(id))
				{
					PrintingServicesIds.Remove(id);
				}
			}
		}

		public virtual List<PrintingService> PrintingServices
		{
		   get {
				List<PrintingService> result;
			   	if (Immutable)
				{
					lock (PrintingServicesIds)
					{
						result = this._cache.Get<global::Repository.Domain.Model.PrintingService>(this.PrintingServicesIds);
					}
				}
				else
				{
					return this._PrintingServices;
				}
				return result;
			}
		   set {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeConfiguration", "PrintingServices");
				}
				this._PrintingServices = value; 
			}
		}

		public List<ProxyService> _ProxyServices;
		public IList<System.Guid> ProxyServicesIds;

		public void ProxyServicesIdsAddId(System.Guid id)
		{
			lock (ProxyServicesIds)
			{
				if (ProxyServicesIds.Contains(id) == false)
				{
					ProxyServicesIds.Add(id);
				}
			}
		}

		public void ProxyServicesIdsDeleteId(System.Guid id)
		{
			lock (ProxyServicesIds)
			{
				if (ProxyServicesIds.Contains(id))
				{
					ProxyServicesIds.Remove(id);
				}
			}
		}

		public virtual List<ProxyService> ProxyServices
		{
		   get {
				List<ProxyService> result;
			   	if (Immutable)
				{
					lock (ProxyServicesIds)
					{
						result = this._cache.Get<global::Repository.Domain.Model.ProxyService>(this.ProxyServicesIds);
					}
				}
				else
				{
					return this._ProxyServices;
				}
				return result;
			}
		   set {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeConfiguration", "ProxyServices");
				}
				this._ProxyServices = value; 
			}
		}

		public List<VirtualProxyConfig> _VirtualProxyConfigs;
		public IList<System.Guid> VirtualProxyConfigsIds;

		public void VirtualProxyConfigsIdsAddId(System.Guid id)
		{
			lock (VirtualProxyConfigsIds)
			{
				if (VirtualProxyConfigsIds.Contains(id) == false)
				{
					VirtualProxyConfigsIds.Add(id);
				}
			}
		}

		public void VirtualProxyConfigsIdsDeleteId(System.Guid id)
		{
			lock (VirtualProxyConfigsIds)
			{
				if (VirtualProxyConfigsIds.Contains(id))
				{
					VirtualProxyConfigsIds.Remove(id);
				}
			}
		}

		public virtual List<VirtualProxyConfig> VirtualProxyConfigs
		{
		   get {
				List<VirtualProxyConfig> result;
			   	if (Immutable)
				{
					lock (VirtualProxyConfigsIds)
					{
						result = this._cache.Get<global::Repository.Domain.Model.VirtualProxyConfig>(this.VirtualProxyConfigsIds);
					}
				}
				else
				{
					return this._VirtualProxyConfigs;
				}
				return result;
			}
		   set {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeConfiguration", "VirtualProxyConfigs");
				}
				this._VirtualProxyConfigs = value; 
			}
		}

		public List<RepositoryService> _RepositoryServices;
		public IList<System.Guid> RepositoryServicesIds;

		public void RepositoryServicesIdsAddId(System.Guid id)
		{
			lock (RepositoryServicesIds)
			{
				if (RepositoryServicesIds.Contains(id) == false)
				{
					RepositoryServicesIds.Add(id);
				}
			}
		}

		public void RepositoryServicesIdsDeleteId(System.Guid id)
		{
			lock (RepositoryServicesIds)
			{
				if (RepositoryServicesIds.Contains(id))
				{
					RepositoryServicesIds.Remove(id);
				}
			}
		}

		public virtual List<RepositoryService> RepositoryServices
		{
		   get {
				List<RepositoryService> result;
			   	if (Immutable)
				{
					lock (RepositoryServicesIds)
					{
						result = this._cache.Get<global::Repository.Domain.Model.RepositoryService>(this.RepositoryServicesIds);
					}
				}
				else
				{
					return this._RepositoryServices;
				}
				return result;
			}
		   set {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeConfiguration", "RepositoryServices");
				}
				this._RepositoryServices = value; 
			}
		}

		public List<SchedulerService> _SchedulerServices;
		public IList<System.Guid> SchedulerServicesIds;

		public void SchedulerServicesIdsAddId(System.Guid id)
		{
			lock (SchedulerServicesIds)
			{
				if (SchedulerServicesIds.Contains(id) == false)
				{
					SchedulerServicesIds.Add(id);
				}
			}
		}

		public void SchedulerServicesIdsDeleteId(System.Guid id)
		{
			lock (SchedulerServicesIds)
			{
				if (SchedulerServicesIds.Contains(id))
				{
					SchedulerServicesIds.Remove(id);
				}
			}
		}

		public virtual List<SchedulerService> SchedulerServices
		{
		   get {
				List<SchedulerService> result;
			   	if (Immutable)
				{
					lock (SchedulerServicesIds)
					{
						result = this._cache.Get<global::Repository.Domain.Model.SchedulerService>(this.SchedulerServicesIds);
					}
				}
				else
				{
					return this._SchedulerServices;
				}
				return result;
			}
		   set {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeConfiguration", "SchedulerServices");
				}
				this._SchedulerServices = value; 
			}
		}

		/// <summary>
		/// SyncSessions is the last id-backed list. As with the other lists after Roles, the
		/// constructor does not create its backing field, so a new mutable instance returns null
		/// here until a list is assigned.
		/// </summary>
		public List<SyncSession> _SyncSessions;
		public IList<System.Guid> SyncSessionsIds;

		public void SyncSessionsIdsAddId(System.Guid id)
		{
			lock (SyncSessionsIds)
			{
				if (SyncSessionsIds.Contains(id) == false)
				{
					SyncSessionsIds.Add(id);
				}
			}
		}

		public void SyncSessionsIdsDeleteId(System.Guid id)
		{
			lock (SyncSessionsIds)
			{
				if (SyncSessionsIds.Contains(id))
				{
					SyncSessionsIds.Remove(id);
				}
			}
		}

		public virtual List<SyncSession> SyncSessions
		{
		   get {
				List<SyncSession> result;
			   	if (Immutable)
				{
					lock (SyncSessionsIds)
					{
						result = this._cache.Get<global::Repository.Domain.Model.SyncSession>(this.SyncSessionsIds);
					}
				}
				else
				{
					return this._SyncSessions;
				}
				return result;
			}
		   set {
				if (Immutable)
				{
					throw InMemorySetException("ServerNodeConfiguration", "SyncSessions");
				}
				this._SyncSessions = value; 
			}
		}

		/// <summary>
		/// Sets fixed starting values: the created and modified dates come from
		/// DateTimeUtilities.SQLMinValue, strings are empty rather than null, flags are false and
		/// NodePurpose is Production. Only the custom property, tag and role lists are created. The
		/// cache, every Ids list, ServiceClusterId and the remaining backing lists keep their type
		/// defaults, which is null for the references.
		/// </summary>
		public InnerServerNodeConfiguration()
		{
		
			this._id = new System.Guid();
			
			this._createdDate = DateTimeUtilities.SQLMinValue;
			
			this._modifiedDate = DateTimeUtilities.SQLMinValue;
			
			this._modifiedByUserName = "";
			
			this._customProperties = new List<CustomPropertyValue>();
			
			
			this._name = "";
			
			this._hostName = "";
			
			this._isCentral = false;
			
			this._nodePurpose = NodePurposeEnum.Production;
			
			this._engineEnabled = false;
			
			this._proxyEnabled = false;
			
			this._printingEnabled = false;
			
			this._schedulerEnabled = false;
			
			this._tags = new List<Tag>();
			
			this._temporaryfilepath = "";
			
			this._roles = new List<ServerNodeRole>();
			
			
			
			
			this._failoverCandidate = false;
			
			
			
			
			
			
			
			
			
			
			
			
			
			
			
			
			
			
			

		}

		/// <summary>
		/// Returns this same instance, not a copy, when it is already mutable, so a caller editing
		/// the result may be editing a shared object. Otherwise it builds a new instance and copies
		/// values through the public properties. The setters accept these writes because a new
		/// object starts mutable, and each read on this frozen instance goes through the cache.
		/// </summary>
		public InnerServerNodeConfiguration ToMutable()
		{
			if (this.Immutable == false)
			{
				return this;
			}
			
			InnerServerNodeConfiguration result = new InnerServerNodeConfiguration();
			// The copy uses the shared cache only if its Immutable flag is set to true later.
			// While the copy stays mutable, its getters never touch the cache.
			result._cache = this._cache;
			result.ID = this.ID;
			result.CreatedDate = this.CreatedDate;
			result.ModifiedDate = this.ModifiedDate;
			result.ModifiedByUserName = this.ModifiedByUserName;
			
			// Each custom property is converted with its own ToMutable and added to the list the
			// constructor created. No Ids list is carried over, so the copy's CustomPropertiesIds
			// stays null.
			foreach (CustomPropertyValue listItem in this.CustomProperties)
			{
				result.CustomProperties.Add(listItem.ToMutable());
			}
			
			result.Name = this.Name;
			
			result.HostName = this.HostName;
			
			result.IsCentral = this.IsCentral;
			
			result.NodePurpose = this.NodePurpose;
			
			result.EngineEnabled = this.EngineEnabled;
			
			result.ProxyEnabled = this.ProxyEnabled;
			
			result.PrintingEnabled = this.PrintingEnabled;
			
			result.SchedulerEnabled = this.SchedulerEnabled;
			
			foreach (Tag listItem in this.Tags)
			{
				result.Tags.Add(listItem.ToMutable());
			}
			
			result.Temporaryfilepath = this.Temporaryfilepath;
			
			foreach (ServerNodeRole listItem in this.Roles)
			{
				result.Roles.Add(listItem.ToMutable());
			}
			
			
			
			// The cluster is resolved only when an id is stored; otherwise the copy's
			// ServiceCluster stays null. If the cache returns null for the id, the copy also gets
			// null instead of a failing ToMutable call. ServiceClusterId itself is not copied.
			if (this.ServiceClusterId != System.Guid.Empty)
			{
				ServiceCluster val = this.ServiceCluster;
				result.ServiceCluster = val != null ? val.ToMutable() : null;
			}
			
			result.FailoverCandidate = this.FailoverCandidate;
			
			
			// This list and the eight after it are assigned as the cache returns them, with no
			// ToMutable on each item.
			result.ServerNodeHeartbeats = this.ServerNodeHeartbeats;
			
			
			result.ServiceStatuss = this.ServiceStatuss;
			
			
			result.EngineServices = this.EngineServices;
			
			
			result.PrintingServices = this.PrintingServices;
			
			
			result.ProxyServices = this.ProxyServices;
			
			
			result.VirtualProxyConfigs = this.VirtualProxyConfigs;
			
			
			result.RepositoryServices = this.RepositoryServices;
			
			
			result.SchedulerServices = this.SchedulerServices;
			
			
			result.SyncSessions = this.SyncSessions;
			
			
			
			
			
			
			
			// Privileges comes from the base class and is assigned unchanged.
			result.Privileges = this.Privileges;
			
			// A new object already has Immutable false. This line sets it again as the last step
			// before the editable copy is returned.
			result.Immutable = false;
			return result;
			
		}

        /// <summary>
        /// Returns Guid.Empty for any property name, including null, because the argument is never
        /// read.
        /// </summary>
        public override System.Guid GetRelatedObjectID(string propertyName)
        {
            return System.Guid.Empty;
        }

        /// <summary>
        /// Builds a new empty list on every call, so callers get no related entities and can change
        /// the list without affecting later calls.
        /// </summary>
        public override List<Tuple<Type, System.Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type,System.Guid>>();
        }
	}
}
