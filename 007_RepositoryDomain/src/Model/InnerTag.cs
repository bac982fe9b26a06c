/*
 * Holds one tag record and its links to many other kinds of repository objects, and switches
 * between two modes through the public Immutable flag. While Immutable is false, each list
 * property reads and writes its own backing field directly, and the scalar getters always return
 * their fields. Once Immutable is true, every property setter throws the exception built by
 * InMemorySetException, and each list getter resolves its entities from the shared _cache, passing
 * the matching ...Ids list under a lock on that list. The ...IdsAddId and ...IdsDeleteId pairs
 * edit those id lists in either mode, so they change what later immutable reads return. ToMutable
 * turns an immutable tag into an editable one by reading every relation through the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.ExtendedFramework;

using Repository.Domain.Model.Interfaces;
using Repository.Domain.Model;

namespace Repository.Domain.Model
{
	/// <summary>
	/// Each related kind is stored twice: a List&lt;T&gt; field that is the live value while
	/// mutable, and an IList&lt;Guid&gt; of ids used to look entities up in _cache while immutable.
	/// Nothing in this class keeps the two in step: in mutable mode the setters touch only the
	/// List&lt;T&gt; field, and the id methods touch only the id list.
	/// </summary>
	public class InnerTag : AbstractRepositoryRootObject
	{
		#region Properties

		
		/// <summary>
		/// Every setter and every list getter reads this on each call, so changing it alters
		/// behaviour at once. It defaults to false, and nothing in this class sets it to true.
		/// </summary>
		public bool Immutable;
		/// <summary>
		/// Used only when Immutable is true, to turn id lists into entity lists. ToMutable gives
		/// the same reference to the copy it builds, so both share one cache.
		/// </summary>
		public ICachedEntity _cache;
        
        /// <summary>
        /// Backing fields for the base-class overrides below. The constructor gives each one a
        /// default, so a new tag has Guid.Empty, empty strings and SQLMinValue dates rather than
        /// nulls.
        /// </summary>
        public Guid _id;
        public DateTime _createdDate;
		public DateTime _modifiedDate;
		public string _modifiedByUserName;
		public string _name;
		/// <summary>
		/// Each List&lt;T&gt; field below is paired with the IList&lt;Guid&gt; field after it. The
		/// constructor creates neither, so both start as null until they are assigned from outside.
		/// </summary>
		public List<App> _Apps;
		/// <summary>
		/// This is the source for Apps while immutable and the lock object for every access to it.
		/// It must be non-null before AppsIdsAddId, AppsIdsDeleteId or an immutable Apps read,
		/// because lock on a null reference throws ArgumentNullException.
		/// </summary>
		public IList<Guid> AppsIds;
		public List<AppObject> _AppObjects;
		public IList<Guid> AppObjectsIds;
		public List<ContentLibrary> _ContentLibrarys;
		public IList<Guid> ContentLibrarysIds;
		public List<DataConnection> _DataConnections;
		public IList<Guid> DataConnectionsIds;
		public List<Extension> _Extensions;
		public IList<Guid> ExtensionsIds;
		public List<ServerNodeConfiguration> _ServerNodeConfigurations;
		public IList<Guid> ServerNodeConfigurationsIds;
		public List<EngineService> _EngineServices;
		public IList<Guid> EngineServicesIds;
		public List<PrintingService> _PrintingServices;
		public IList<Guid> PrintingServicesIds;
		public List<ProxyService> _ProxyServices;
		public IList<Guid> ProxyServicesIds;
		public List<VirtualProxyConfig> _VirtualProxyConfigs;
		public IList<Guid> VirtualProxyConfigsIds;
		public List<RepositoryService> _RepositoryServices;
		public IList<Guid> RepositoryServicesIds;
		public List<ExternalProgramTask> _ExternalProgramTasks;
		public IList<Guid> ExternalProgramTasksIds;
		public List<ReloadTask> _ReloadTasks;
		public IList<Guid> ReloadTasksIds;
		public List<SchedulerService> _SchedulerServices;
		public IList<Guid> SchedulerServicesIds;
		public List<UserSyncTask> _UserSyncTasks;
		public IList<Guid> UserSyncTasksIds;
		public List<SharedContent> _SharedContents;
		public IList<Guid> SharedContentsIds;
		public List<Stream> _Streams;
		public IList<Guid> StreamsIds;
		public List<SystemRule> _SystemRules;
		public IList<Guid> SystemRulesIds;
		public List<User> _Users;
		public IList<Guid> UsersIds;
		public List<UserDirectory> _UserDirectorys;
		public IList<Guid> UserDirectorysIds;
		public List<WebExtensionLibrary> _WebExtensionLibrarys;
		public IList<Guid> WebExtensionLibrarysIds;
		public List<Widget> _Widgets;
		public IList<Guid> WidgetsIds;
        
       	/// <summary>
       	/// Guarded like every setter in this class. Once Immutable is true, assignment throws the
       	/// exception returned by InMemorySetException with the entity and field names, and _id
       	/// keeps its old value.
       	/// </summary>
       	public override Guid ID
		{
			get
			{
				return _id;
			}
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("Tag","id");
				}
				_id = value;
			}
		}
        
       	/// <summary>
       	/// Reads are never blocked, so an immutable tag still reports its dates. Only assignment is
       	/// refused.
       	/// </summary>
       	public override DateTime CreatedDate
		{
			get
			{
				return _createdDate;
			}
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("Tag","createdDate");
				}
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
				if (Immutable)
				{
					throw InMemorySetException("Tag","modifiedDate");
				}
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
				if (Immutable)
				{
					throw InMemorySetException("Tag","modifiedByUserName");
				}
				_modifiedByUserName = value;
			}
		}
        
       	/// <summary>
       	/// Unlike the four overrides above, Name is declared here as virtual. It defaults to an
       	/// empty string, not null.
       	/// </summary>
       	public virtual string Name
		{
			get
			{
				return _name;
			}
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("Tag","name");
				}
				_name = value;
			}
		}
		
		/// <summary>
		/// The mode decides the source. When mutable, the getter returns the _Apps field itself, so
		/// callers who edit the returned list edit this tag. When immutable, it returns whatever
		/// _cache.Get gives for the ids held at that moment. Example: with Immutable true and
		/// AppsIds holding a and b, the getter asks the cache for exactly those two ids and ignores
		/// _Apps.
		/// </summary>
		public virtual List<App> Apps
		{
			get
			{
				if (Immutable)
				{
                    // Holding the lock keeps AppsIdsAddId and AppsIdsDeleteId from changing
                    // AppsIds while it is being passed to _cache.Get.
                    lock (AppsIds)
                    {
                        return _cache.Get<App>(AppsIds);
                    }
				}
				else
				{
					return _Apps;
				}
			}
			// Assigning while mutable replaces _Apps only. AppsIds is left as it was, so an
			// immutable read would still use the old ids.
			set
			{
				if (Immutable)
				{
                    throw InMemorySetException("Tag", "Apps");
				}
				else
				{
					_Apps = value;
				}
			}
		}
		
		/// <summary>
		/// Adds the id only if it is absent, so the list acts as a set. Starting from [a], adding a
		/// leaves [a] and adding b gives [a, b]. The method does not check Immutable, so it also
		/// works on frozen tags.
		/// </summary>
		public void AppsIdsAddId(System.Guid id)
		{
		    lock (AppsIds)
		    {
		        if (!AppsIds.Contains(id))
		        {
		            AppsIds.Add(id);
		        }
		    }
		}

	    /// <summary>
	    /// Removing an id that is not present does nothing. With [a, b], deleting c leaves [a, b]
	    /// and deleting a leaves [b]. Because the AddId method never inserts duplicates, one Remove
	    /// clears an id that was added through it.
	    /// </summary>
	    public void AppsIdsDeleteId(System.Guid id)
		{
		    lock (AppsIds)
		    {
		        if (AppsIds.Contains(id))
		        {
		            AppsIds.Remove(id);
		        }
		    }
		}
		
		/// <summary>
		/// Same two-mode pattern as Apps. In immutable mode each read calls _cache.Get again with
		/// the ids held at that moment, so an id added by AppObjectsIdsAddId between two reads is
		/// passed on the second one.
		/// </summary>
		public virtual List<AppObject> AppObjects
		{
			get
			{
				if (Immutable)
				{
                    lock (AppObjectsIds)
                    {
                        return _cache.Get<AppObject>(AppObjectsIds);
                    }
				}
				else
				{
					return _AppObjects;
				}
			}
			set
			{
				if (Immutable)
				{
                    throw InMemorySetException("Tag", "AppObjects");
				}
				else
				{
					_AppObjects = value;
				}
			}
		}
		
		public void AppObjectsIdsAddId(System.Guid id)
		{
		    lock (AppObjectsIds)
		    {
		        // Contains and Add run inside one lock, so two threads adding the same id at once
		        // still leave a single copy.
		        if (!AppObjectsIds.Contains(id))
		        {
		            AppObjectsIds.Add(id);
		        }
		    }
		}

	    public void AppObjectsIdsDeleteId(System.Guid id)
		{
		    lock (AppObjectsIds)
		    {
		        if (AppObjectsIds.Contains(id))
		        {
		            AppObjectsIds.Remove(id);
		        }
		    }
		}
		
		/// <summary>
		/// While mutable, this getter returns null until a list is assigned, because the
		/// constructor never sets _ContentLibrarys.
		/// </summary>
		public virtual List<ContentLibrary> ContentLibrarys
		{
			get
			{
				if (Immutable)
				{
                    lock (ContentLibrarysIds)
                    {
                        return _cache.Get<ContentLibrary>(ContentLibrarysIds);
                    }
				}
				else
				{
					return _ContentLibrarys;
				}
			}
			set
			{
				if (Immutable)
				{
                    throw InMemorySetException("Tag", "ContentLibrarys");
				}
				else
				{
					_ContentLibrarys = value;
				}
			}
		}
		
		public void ContentLibrarysIdsAddId(System.Guid id)
		{
		    lock (ContentLibrarysIds)
		    {
		        if (!ContentLibrarysIds.Contains(id))
		        {
		            ContentLibrarysIds.Add(id);
		        }
		    }
		}

	    public void ContentLibrarysIdsDeleteId(System.Guid id)
		{
		    lock (ContentLibrarysIds)
		    {
		        // The check and the removal share one lock, so a concurrent
		        // ContentLibrarysIdsAddId cannot slip in between them.
		        if (ContentLibrarysIds.Contains(id))
		        {
		            ContentLibrarysIds.Remove(id);
		        }
		    }
		}
		
		/// <summary>
		/// Setting this while immutable throws before any assignment, so _DataConnections and
		/// DataConnectionsIds both stay unchanged.
		/// </summary>
		public virtual List<DataConnection> DataConnections
		{
			get
			{
				if (Immutable)
				{
                    lock (DataConnectionsIds)
                    {
                        return _cache.Get<DataConnection>(DataConnectionsIds);
                    }
				}
				else
				{
					return _DataConnections;
				}
			}
			set
			{
				if (Immutable)
				{
                    throw InMemorySetException("Tag", "DataConnections");
				}
				else
				{
					_DataConnections = value;
				}
			}
		}
		
		public void DataConnectionsIdsAddId(System.Guid id)
		{
		    lock (DataConnectionsIds)
		    {
		        if (!DataConnectionsIds.Contains(id))
		        {
		            DataConnectionsIds.Add(id);
		        }
		    }
		}

	    /// <summary>
	    /// With DataConnectionsIds [d1, d2, d3], deleting d2 leaves [d1, d3]. IList.Remove keeps
	    /// the other ids in their order.
	    /// </summary>
	    public void DataConnectionsIdsDeleteId(System.Guid id)
		{
		    lock (DataConnectionsIds)
		    {
		        if (DataConnectionsIds.Contains(id))
		        {
		            DataConnectionsIds.Remove(id);
		        }
		    }
		}
		
		/// <summary>
		/// The returned list is not guarded by the lock once the getter returns. The lock covers
		/// only the cache call, not later use of the result.
		/// </summary>
		public virtual List<Extension> Extensions
		{
			get
			{
				if (Immutable)
				{
                    lock (ExtensionsIds)
                    {
                        return _cache.Get<Extension>(ExtensionsIds);
                    }
				}
				else
				{
					return _Extensions;
				}
			}
			set
			{
				if (Immutable)
				{
                    throw InMemorySetException("Tag", "Extensions");
				}
				else
				{
					_Extensions = value;
				}
			}
		}
		
		public void ExtensionsIdsAddId(System.Guid id)
		{
		    lock (ExtensionsIds)
		    {
		        if (!ExtensionsIds.Contains(id))
		        {
		            ExtensionsIds.Add(id);
		        }
		    }
		}

	    public void ExtensionsIdsDeleteId(System.Guid id)
		{
		    lock (ExtensionsIds)
		    {
		        if (ExtensionsIds.Contains(id))
		        {
		            ExtensionsIds.Remove(id);
		        }
		    }
		}
		
		/// <summary>
		/// The lock object is whatever list ServerNodeConfigurationsIds holds at the time of the
		/// call. Assigning a new list to that field also changes which object later calls lock on.
		/// </summary>
		public virtual List<ServerNodeConfiguration> ServerNodeConfigurations
		{
			get
			{
				if (Immutable)
				{
                    lock (ServerNodeConfigurationsIds)
                    {
                        return _cache.Get<ServerNodeConfiguration>(ServerNodeConfigurationsIds);
                    }
				}
				else
				{
					return _ServerNodeConfigurations;
				}
			}
			set
			{
				if (Immutable)
				{
                    throw InMemorySetException("Tag", "ServerNodeConfigurations");
				}
				else
				{
					_ServerNodeConfigurations = value;
				}
			}
		}
		
		public void ServerNodeConfigurationsIdsAddId(System.Guid id)
		{
		    lock (ServerNodeConfigurationsIds)
		    {
		        if (!ServerNodeConfigurationsIds.Contains(id))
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
		
		/// <summary>
		/// Reading this never changes EngineServicesIds or _EngineServices in either mode. Only the
		/// setter and the two id methods below write state.
		/// </summary>
		public virtual List<EngineService> EngineServices
		{
			get
			{
				if (Immutable)
				{
                    lock (EngineServicesIds)
                    {
                        return _cache.Get<EngineService>(EngineServicesIds);
                    }
				}
				else
				{
					return _EngineServices;
				}
			}
			set
			{
				if (Immutable)
				{
                    throw InMemorySetException("Tag", "EngineServices");
				}
				else
				{
					_EngineServices = value;
				}
			}
		}
		
		/// <summary>
		/// Safe to call repeatedly with the same id. Three calls with e1 on an empty list leave
		/// just [e1].
		/// </summary>
		public void EngineServicesIdsAddId(System.Guid id)
		{
		    lock (EngineServicesIds)
		    {
		        if (!EngineServicesIds.Contains(id))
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
		
		/// <summary>
		/// In immutable mode the type argument PrintingService tells _cache.Get which kind of
		/// entity to return for PrintingServicesIds.
		/// </summary>
		public virtual List<PrintingService> PrintingServices
		{
			get
			{
				if (Immutable)
				{
                    lock (PrintingServicesIds)
                    {
                        return _cache.Get<PrintingService>(PrintingServicesIds);
                    }
				}
				else
				{
					return _PrintingServices;
				}
			}
			set
			{
				if (Immutable)
				{
                    throw InMemorySetException("Tag", "PrintingServices");
				}
				else
				{
					_PrintingServices = value;
				}
			}
		}
		
		public void PrintingServicesIdsAddId(System.Guid id)
		{
		    lock (PrintingServicesIds)
		    {
		        if (!PrintingServicesIds.Contains(id))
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
		
		/// <summary>
		/// As with the other relations, assigning null while mutable is accepted and makes the next
		/// mutable read return null.
		/// </summary>
		public virtual List<ProxyService> ProxyServices
		{
			get
			{
				if (Immutable)
				{
                    lock (ProxyServicesIds)
                    {
                        return _cache.Get<ProxyService>(ProxyServicesIds);
                    }
				}
				else
				{
					return _ProxyServices;
				}
			}
			set
			{
				if (Immutable)
				{
                    throw InMemorySetException("Tag", "ProxyServices");
				}
				else
				{
					_ProxyServices = value;
				}
			}
		}
		
		public void ProxyServicesIdsAddId(System.Guid id)
		{
		    lock (ProxyServicesIds)
		    {
		        if (!ProxyServicesIds.Contains(id))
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
		
		/// <summary>
		/// Immutable reads depend only on VirtualProxyConfigsIds and _cache. A list assigned to
		/// _VirtualProxyConfigs earlier has no effect on them.
		/// </summary>
		public virtual List<VirtualProxyConfig> VirtualProxyConfigs
		{
			get
			{
				if (Immutable)
				{
                    lock (VirtualProxyConfigsIds)
                    {
                        return _cache.Get<VirtualProxyConfig>(VirtualProxyConfigsIds);
                    }
				}
				else
				{
					return _VirtualProxyConfigs;
				}
			}
			set
			{
				if (Immutable)
				{
                    throw InMemorySetException("Tag", "VirtualProxyConfigs");
				}
				else
				{
					_VirtualProxyConfigs = value;
				}
			}
		}
		
		public void VirtualProxyConfigsIdsAddId(System.Guid id)
		{
		    lock (VirtualProxyConfigsIds)
		    {
		        if (!VirtualProxyConfigsIds.Contains(id))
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
		
		/// <summary>
		/// Each relation locks a different id list, so reads of RepositoryServices never wait on
		/// callers working with another relation's ids.
		/// </summary>
		public virtual List<RepositoryService> RepositoryServices
		{
			get
			{
				if (Immutable)
				{
                    lock (RepositoryServicesIds)
                    {
                        return _cache.Get<RepositoryService>(RepositoryServicesIds);
                    }
				}
				else
				{
					return _RepositoryServices;
				}
			}
			set
			{
				if (Immutable)
				{
                    throw InMemorySetException("Tag", "RepositoryServices");
				}
				else
				{
					_RepositoryServices = value;
				}
			}
		}
		
		public void RepositoryServicesIdsAddId(System.Guid id)
		{
		    lock (RepositoryServicesIds)
		    {
		        if (!RepositoryServicesIds.Contains(id))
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
		
		/// <summary>
		/// Entering the lock needs ExternalProgramTasksIds to be non-null, even though the value is
		/// only passed to the cache.
		/// </summary>
		public virtual List<ExternalProgramTask> ExternalProgramTasks
		{
			get
			{
				if (Immutable)
				{
                    lock (ExternalProgramTasksIds)
                    {
                        return _cache.Get<ExternalProgramTask>(ExternalProgramTasksIds);
                    }
				}
				else
				{
					return _ExternalProgramTasks;
				}
			}
			set
			{
				if (Immutable)
				{
                    throw InMemorySetException("Tag", "ExternalProgramTasks");
				}
				else
				{
					_ExternalProgramTasks = value;
				}
			}
		}
		
		public void ExternalProgramTasksIdsAddId(System.Guid id)
		{
		    lock (ExternalProgramTasksIds)
		    {
		        if (!ExternalProgramTasksIds.Contains(id))
		        {
		            ExternalProgramTasksIds.Add(id);
		        }
		    }
		}

	    public void ExternalProgramTasksIdsDeleteId(System.Guid id)
		{
		    lock (ExternalProgramTasksIds)
		    {
		        if (ExternalProgramTasksIds.Contains(id))
		        {
		            ExternalProgramTasksIds.Remove(id);
		        }
		    }
		}
		
		/// <summary>
		/// Switching Immutable from false to true makes this getter stop returning _ReloadTasks and
		/// start using ReloadTasksIds, with no step that copies one into the other.
		/// </summary>
		public virtual List<ReloadTask> ReloadTasks
		{
			get
			{
				if (Immutable)
				{
                    lock (ReloadTasksIds)
                    {
                        return _cache.Get<ReloadTask>(ReloadTasksIds);
                    }
				}
				else
				{
					return _ReloadTasks;
				}
			}
			set
			{
				if (Immutable)
				{
                    throw InMemorySetException("Tag", "ReloadTasks");
				}
				else
				{
					_ReloadTasks = value;
				}
			}
		}
		
		/// <summary>
		/// Duplicate detection relies on Guid equality, so two separately created Guid values with
		/// the same bits count as the same id.
		/// </summary>
		public void ReloadTasksIdsAddId(System.Guid id)
		{
		    lock (ReloadTasksIds)
		    {
		        if (!ReloadTasksIds.Contains(id))
		        {
		            ReloadTasksIds.Add(id);
		        }
		    }
		}

	    public void ReloadTasksIdsDeleteId(System.Guid id)
		{
		    lock (ReloadTasksIds)
		    {
		        if (ReloadTasksIds.Contains(id))
		        {
		            ReloadTasksIds.Remove(id);
		        }
		    }
		}
		
		/// <summary>
		/// The setter's exception carries the property name SchedulerServices, so a failed
		/// assignment can be traced back to this relation.
		/// </summary>
		public virtual List<SchedulerService> SchedulerServices
		{
			get
			{
				if (Immutable)
				{
                    lock (SchedulerServicesIds)
                    {
                        return _cache.Get<SchedulerService>(SchedulerServicesIds);
                    }
				}
				else
				{
					return _SchedulerServices;
				}
			}
			set
			{
				if (Immutable)
				{
                    throw InMemorySetException("Tag", "SchedulerServices");
				}
				else
				{
					_SchedulerServices = value;
				}
			}
		}
		
		public void SchedulerServicesIdsAddId(System.Guid id)
		{
		    lock (SchedulerServicesIds)
		    {
		        if (!SchedulerServicesIds.Contains(id))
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
		
		/// <summary>
		/// Mutable reads hand out the stored list instance, so assigning a list and then adding to
		/// it outside the tag changes what UserSyncTasks returns.
		/// </summary>
		public virtual List<UserSyncTask> UserSyncTasks
		{
			get
			{
				if (Immutable)
				{
                    lock (UserSyncTasksIds)
                    {
                        return _cache.Get<UserSyncTask>(UserSyncTasksIds);
                    }
				}
				else
				{
					return _UserSyncTasks;
				}
			}
			set
			{
				if (Immutable)
				{
                    throw InMemorySetException("Tag", "UserSyncTasks");
				}
				else
				{
					_UserSyncTasks = value;
				}
			}
		}
		
		public void UserSyncTasksIdsAddId(System.Guid id)
		{
		    lock (UserSyncTasksIds)
		    {
		        if (!UserSyncTasksIds.Contains(id))
		        {
		            UserSyncTasksIds.Add(id);
		        }
		    }
		}

	    public void UserSyncTasksIdsDeleteId(System.Guid id)
		{
		    lock (UserSyncTasksIds)
		    {
		        if (UserSyncTasksIds.Contains(id))
		        {
		            UserSyncTasksIds.Remove(id);
		        }
		    }
		}
		
		/// <summary>
		/// In immutable mode any list assigned to _SharedContents earlier stays in memory but is
		/// not returned.
		/// </summary>
		public virtual List<SharedContent> SharedContents
		{
			get
			{
				if (Immutable)
				{
                    lock (SharedContentsIds)
                    {
                        return _cache.Get<SharedContent>(SharedContentsIds);
                    }
				}
				else
				{
					return _SharedContents;
				}
			}
			set
			{
				if (Immutable)
				{
                    throw InMemorySetException("Tag", "SharedContents");
				}
				else
				{
					_SharedContents = value;
				}
			}
		}
		
		public void SharedContentsIdsAddId(System.Guid id)
		{
		    lock (SharedContentsIds)
		    {
		        if (!SharedContentsIds.Contains(id))
		        {
		            SharedContentsIds.Add(id);
		        }
		    }
		}

	    public void SharedContentsIdsDeleteId(System.Guid id)
		{
		    lock (SharedContentsIds)
		    {
		        if (SharedContentsIds.Contains(id))
		        {
		            SharedContentsIds.Remove(id);
		        }
		    }
		}
		
		/// <summary>
		/// Stream here is whatever type the repository model resolves that name to. The pattern is
		/// otherwise the same as the other relations.
		/// </summary>
		public virtual List<Stream> Streams
		{
			get
			{
				if (Immutable)
				{
                    lock (StreamsIds)
                    {
                        return _cache.Get<Stream>(StreamsIds);
                    }
				}
				else
				{
					return _Streams;
				}
			}
			set
			{
				if (Immutable)
				{
                    throw InMemorySetException("Tag", "Streams");
				}
				else
				{
					_Streams = value;
				}
			}
		}
		
		public void StreamsIdsAddId(System.Guid id)
		{
		    lock (StreamsIds)
		    {
		        if (!StreamsIds.Contains(id))
		        {
		            StreamsIds.Add(id);
		        }
		    }
		}

	    /// <summary>
	    /// Deleting from an empty StreamsIds leaves it empty and does not throw, as long as the
	    /// list itself exists.
	    /// </summary>
	    public void StreamsIdsDeleteId(System.Guid id)
		{
		    lock (StreamsIds)
		    {
		        if (StreamsIds.Contains(id))
		        {
		            StreamsIds.Remove(id);
		        }
		    }
		}
		
		/// <summary>
		/// Editing SystemRulesIds through the two methods below is the only way this class offers
		/// to change an immutable tag's rules.
		/// </summary>
		public virtual List<SystemRule> SystemRules
		{
			get
			{
				if (Immutable)
				{
                    lock (SystemRulesIds)
                    {
                        return _cache.Get<SystemRule>(SystemRulesIds);
                    }
				}
				else
				{
					return _SystemRules;
				}
			}
			set
			{
				if (Immutable)
				{
                    throw InMemorySetException("Tag", "SystemRules");
				}
				else
				{
					_SystemRules = value;
				}
			}
		}
		
		public void SystemRulesIdsAddId(System.Guid id)
		{
		    lock (SystemRulesIds)
		    {
		        if (!SystemRulesIds.Contains(id))
		        {
		            SystemRulesIds.Add(id);
		        }
		    }
		}

	    public void SystemRulesIdsDeleteId(System.Guid id)
		{
		    lock (SystemRulesIds)
		    {
		        if (SystemRulesIds.Contains(id))
		        {
		            SystemRulesIds.Remove(id);
		        }
		    }
		}
		
		/// <summary>
		/// As with every relation here, the cache result is returned as is, with no null or
		/// duplicate filtering done in this getter.
		/// </summary>
		public virtual List<User> Users
		{
			get
			{
				if (Immutable)
				{
                    lock (UsersIds)
                    {
                        return _cache.Get<User>(UsersIds);
                    }
				}
				else
				{
					return _Users;
				}
			}
			set
			{
				if (Immutable)
				{
                    throw InMemorySetException("Tag", "Users");
				}
				else
				{
					_Users = value;
				}
			}
		}
		
		public void UsersIdsAddId(System.Guid id)
		{
		    lock (UsersIds)
		    {
		        if (!UsersIds.Contains(id))
		        {
		            UsersIds.Add(id);
		        }
		    }
		}

	    public void UsersIdsDeleteId(System.Guid id)
		{
		    lock (UsersIds)
		    {
		        if (UsersIds.Contains(id))
		        {
		            UsersIds.Remove(id);
		        }
		    }
		}
		
		/// <summary>
		/// Assigning this while immutable throws even if the value equals the current list. The
		/// check looks only at the flag.
		/// </summary>
		public virtual List<UserDirectory> UserDirectorys
		{
			get
			{
				if (Immutable)
				{
                    lock (UserDirectorysIds)
                    {
                        return _cache.Get<UserDirectory>(UserDirectorysIds);
                    }
				}
				else
				{
					return _UserDirectorys;
				}
			}
			set
			{
				if (Immutable)
				{
                    throw InMemorySetException("Tag", "UserDirectorys");
				}
				else
				{
					_UserDirectorys = value;
				}
			}
		}
		
		public void UserDirectorysIdsAddId(System.Guid id)
		{
		    lock (UserDirectorysIds)
		    {
		        if (!UserDirectorysIds.Contains(id))
		        {
		            UserDirectorysIds.Add(id);
		        }
		    }
		}

	    public void UserDirectorysIdsDeleteId(System.Guid id)
		{
		    lock (UserDirectorysIds)
		    {
		        if (UserDirectorysIds.Contains(id))
		        {
		            UserDirectorysIds.Remove(id);
		        }
		    }
		}
		
		/// <summary>
		/// Immutable reads of WebExtensionLibrarys serialize with WebExtensionLibrarysIdsAddId and
		/// WebExtensionLibrarysIdsDeleteId through the shared lock.
		/// </summary>
		public virtual List<WebExtensionLibrary> WebExtensionLibrarys
		{
			get
			{
				if (Immutable)
				{
                    lock (WebExtensionLibrarysIds)
                    {
                        return _cache.Get<WebExtensionLibrary>(WebExtensionLibrarysIds);
                    }
				}
				else
				{
					return _WebExtensionLibrarys;
				}
			}
			set
			{
				if (Immutable)
				{
                    throw InMemorySetException("Tag", "WebExtensionLibrarys");
				}
				else
				{
					_WebExtensionLibrarys = value;
				}
			}
		}
		
		public void WebExtensionLibrarysIdsAddId(System.Guid id)
		{
		    lock (WebExtensionLibrarysIds)
		    {
		        if (!WebExtensionLibrarysIds.Contains(id))
		        {
		            WebExtensionLibrarysIds.Add(id);
		        }
		    }
		}

	    public void WebExtensionLibrarysIdsDeleteId(System.Guid id)
		{
		    lock (WebExtensionLibrarysIds)
		    {
		        if (WebExtensionLibrarysIds.Contains(id))
		        {
		            WebExtensionLibrarysIds.Remove(id);
		        }
		    }
		}
		
		/// <summary>
		/// Widgets follows the same mode rules. A mutable tag needs _Widgets assigned before
		/// callers can enumerate it.
		/// </summary>
		public virtual List<Widget> Widgets
		{
			get
			{
				if (Immutable)
				{
                    lock (WidgetsIds)
                    {
                        return _cache.Get<Widget>(WidgetsIds);
                    }
				}
				else
				{
					return _Widgets;
				}
			}
			set
			{
				if (Immutable)
				{
                    throw InMemorySetException("Tag", "Widgets");
				}
				else
				{
					_Widgets = value;
				}
			}
		}
		
		public void WidgetsIdsAddId(System.Guid id)
		{
		    lock (WidgetsIds)
		    {
		        if (!WidgetsIds.Contains(id))
		        {
		            WidgetsIds.Add(id);
		        }
		    }
		}

	    public void WidgetsIdsDeleteId(System.Guid id)
		{
		    lock (WidgetsIds)
		    {
		        if (WidgetsIds.Contains(id))
		        {
		            WidgetsIds.Remove(id);
		        }
		    }
		}	
        
		#endregion

		/// <summary>
		/// Leaves Immutable false, and leaves _cache and every list and id field null. Only the
		/// five scalar fields get defaults.
		/// </summary>
		public InnerTag()
		{
			//set default values
            _id = Guid.Empty;
            // Both dates start at DateTimeUtilities.SQLMinValue, which is what an unset date reads
            // as on a new tag.
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            // Empty strings rather than null, so a new tag's ModifiedByUserName and Name can be
            // used as strings directly.
            _modifiedByUserName = "";
            _name = "";
		}

        /// <summary>
        /// Returns an editable tag. That is the same instance when it is already mutable. Otherwise
        /// it is a new tag whose relation lists are the entities resolved from the cache at the
        /// time of the call.
        /// </summary>
        public InnerTag ToMutable()
        {
            // No copy is made here, so edits made through the returned object also change the
            // caller's original.
            if (!Immutable)
                return this;

            // The initializer runs the setters on the new object while its Immutable is still
            // false, so none of them throw. The reads on the right go through this object's
            // immutable getters, so each relation is a fresh _cache.Get result for the current
            // ids. The ...Ids fields are not assigned, so they stay null on the copy. Privileges
            // is carried over from the base member as read.
            var ret = new InnerTag()
                {
                    _cache = _cache,
                    ID = this.ID,
                    CreatedDate = this.CreatedDate,
                    ModifiedDate = this.ModifiedDate,
                    ModifiedByUserName = this.ModifiedByUserName,
                    Name = this.Name,
                    Apps = this.Apps,
                    AppObjects = this.AppObjects,
                    ContentLibrarys = this.ContentLibrarys,
                    DataConnections = this.DataConnections,
                    Extensions = this.Extensions,
                    ServerNodeConfigurations = this.ServerNodeConfigurations,
                    EngineServices = this.EngineServices,
                    PrintingServices = this.PrintingServices,
                    ProxyServices = this.ProxyServices,
                    VirtualProxyConfigs = this.VirtualProxyConfigs,
                    RepositoryServices = this.RepositoryServices,
                    ExternalProgramTasks = this.ExternalProgramTasks,
                    ReloadTasks = this.ReloadTasks,
                    SchedulerServices = this.SchedulerServices,
                    UserSyncTasks = this.UserSyncTasks,
                    SharedContents = this.SharedContents,
                    Streams = this.Streams,
                    SystemRules = this.SystemRules,
                    Users = this.Users,
                    UserDirectorys = this.UserDirectorys,
                    WebExtensionLibrarys = this.WebExtensionLibrarys,
                    Widgets = this.Widgets,
                    Privileges = this.Privileges,
                    Immutable = false
                };
            return ret;
        }

        /// <summary>
        /// Returns Guid.Empty for every propertyName, including unknown names and null, so this tag
        /// reports no related object through this method.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// Each call builds a new empty list, so a tag contributes no security-related entities.
        /// Callers can also add to the result without affecting later calls.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }
    }
}
