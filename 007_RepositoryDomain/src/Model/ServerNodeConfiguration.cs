/*
 * Defines the server node configuration entity as a thin wrapper whose state lives in an inner
 * object that is either mutable or immutable. Every property setter first makes sure that inner
 * state exists and is mutable, replacing a frozen one with a mutable copy, so writes never change
 * shared cached state. ToImmutable freezes an instance for caching by reducing references and
 * collections to id lists bound to a cache, and ToMutable thaws one again. GetScalarCopy copies
 * scalars and follows references and children only to a requested depth. SyncRelatedCache and
 * CacheChildRelation keep related cached objects' back-references and owned custom property values
 * in step after an add, update or delete.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Newtonsoft.Json;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Validation;


namespace Repository.Domain.Model
{
	/// <summary>
	/// The attributes expose the type as a resource with add, get and update operations, state
	/// which security and sync actions are allowed, and name the data-contract members used in
	/// serialization.
	/// </summary>
	[DataContract]
	[Resource(Name = "ServerNodeConfiguration", FullName = "ServerNodeConfiguration", Operations = Operations.Add|Operations.Get|Operations.Update)]
	[AllowedSecurityActions((long)(SecurityActions.Update | SecurityActions.Read | SecurityActions.Delete | SecurityActions.Export))]
	[AllowedSyncActions((long)SyncActions.Sync)]
	 public class ServerNodeConfiguration : AbstractRepositoryRootObject, ICopyable<ServerNodeConfiguration>, IValidatable<ServerNodeConfiguration>, ICustomPropertiesObject, ICustomPropertyResourceObject, IRebuildableEntity
	{
		/// <summary>
		/// Holds all of the entity's state, including its immutability flag and cache link; two
		/// wrappers can share one instance, as GetCopyFromCache shows.
		/// </summary>
		private InnerServerNodeConfiguration innerObj;
		/// <summary>
		/// Forwards to the inner state, so the cache link moves with that state when a wrapper
		/// swaps or shares it.
		/// </summary>
		private ICachedEntity _cache
		{
			get
			{
				return innerObj._cache;
			}
			set
			{
				innerObj._cache = value;
			}
		}

		/// <summary>
		/// Throws InvalidOperationException when the inner state is frozen; the setters do not call
		/// it, because they swap in a mutable copy instead of refusing the write.
		/// </summary>
		public void CheckIsMutable()
		{
			if (this.innerObj.Immutable)throw new System.InvalidOperationException("Immutable object is not abled to be updated.");
		}
		[Key]
 [InCondensed]
[StandardProperty]
		[DataMember(Name = "id")]
	   public override System.Guid ID 
		{
			  get
			  {
				  return this.innerObj.ID;
			  }
			  // Every setter in this class follows this pattern: create inner state if there is
			  // none, replace frozen state with its mutable copy, then write. The replacement only
			  // touches this wrapper's reference, so other wrappers sharing the frozen state keep
			  // the old value.
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.ID = value;
			  }
          }

		[StandardProperty]
		[Required]
		[DataMember(Name = "createdDate")]
		  [DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
	   public override System.DateTime CreatedDate 
		{
			  get
			  {
				  return this.innerObj.CreatedDate;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.CreatedDate = value;
			  }
          }

		[StandardProperty]
		[Required]
		[DataMember(Name = "modifiedDate")]
		  [DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
	   public override System.DateTime ModifiedDate 
		{
			  get
			  {
				  return this.innerObj.ModifiedDate;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.ModifiedDate = value;
			  }
          }

		[StandardProperty]
		[Required]
		[DataMember(Name = "modifiedByUserName")]
		  [DefaultValue((string)(@""))]
[MaxLength]
	   public override System.String ModifiedByUserName 
		{
			  get
			  {
				  return this.innerObj.ModifiedByUserName;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.ModifiedByUserName = value;
			  }
          }

		/// <summary>
		/// The id-list helpers delegate straight to the inner state and, unlike the setters, do not
		/// replace frozen state, so they edit whatever inner object the wrapper holds in place.
		/// SyncRelatedCache calls the same-named methods on cached related objects.
		/// </summary>
		public void CustomPropertiesIdsAddId(System.Guid id) 
		{
			this.innerObj.CustomPropertiesIdsAddId(id);
		}

		public void CustomPropertiesIdsDeleteId(System.Guid id) 
		{
			this.innerObj.CustomPropertiesIdsDeleteId(id);
		}
		/// <summary>
		/// A child collection: CacheChildRelation adds, updates and deletes these values in the
		/// cache together with the owner, and Identify, ModifyDate and ModifyUserName cascade into
		/// them.
		/// </summary>
		[DataMember(Name = "customProperties")]
[Child]
	   public virtual System.Collections.Generic.List<CustomPropertyValue> CustomProperties 
		{
			  get
			  {
				  return this.innerObj.CustomProperties;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.CustomProperties = value;
			  }
          }

		[DataMember(Name = "name")]
		  [DefaultValue((string)(@""))]
[InCondensed]
[SecurityAccessible]
[Required]
[MaxLength(255)]
	   public virtual System.String Name 
		{
			  get
			  {
				  return this.innerObj.Name;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.Name = value;
			  }
          }


		[DataMember(Name = "hostName")]
		  [DefaultValue((string)(@""))]
[InCondensed]
[Required]
[MaxLength(255)]
	   public virtual System.String HostName 
		{
			  get
			  {
				  return this.innerObj.HostName;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.HostName = value;
			  }
          }


		[DataMember(Name = "isCentral")]
		  [DefaultValue((bool)(false))]
[IsOptional]
[SecurityAccessible]
	   public virtual System.Boolean IsCentral 
		{
			  get
			  {
				  return this.innerObj.IsCentral;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.IsCentral = value;
			  }
          }


		[DataMember(Name = "nodePurpose")]
		  [DefaultValue(NodePurposeEnum.Production)]
[IsOptional]
[SecurityAccessible]
	   public virtual NodePurposeEnum NodePurpose 
		{
			  get
			  {
				  return this.innerObj.NodePurpose;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.NodePurpose = value;
			  }
          }


		[DataMember(Name = "engineEnabled")]
		  [DefaultValue((bool)(false))]
[IsOptional]
	   public virtual System.Boolean EngineEnabled 
		{
			  get
			  {
				  return this.innerObj.EngineEnabled;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.EngineEnabled = value;
			  }
          }


		[DataMember(Name = "proxyEnabled")]
		  [DefaultValue((bool)(false))]
[IsOptional]
	   public virtual System.Boolean ProxyEnabled 
		{
			  get
			  {
				  return this.innerObj.ProxyEnabled;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.ProxyEnabled = value;
			  }
          }


		[DataMember(Name = "printingEnabled")]
		  [DefaultValue((bool)(false))]
[IsOptional]
	   public virtual System.Boolean PrintingEnabled 
		{
			  get
			  {
				  return this.innerObj.PrintingEnabled;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.PrintingEnabled = value;
			  }
          }


		[DataMember(Name = "schedulerEnabled")]
		  [DefaultValue((bool)(false))]
[IsOptional]
	   public virtual System.Boolean SchedulerEnabled 
		{
			  get
			  {
				  return this.innerObj.SchedulerEnabled;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.SchedulerEnabled = value;
			  }
          }

		public void TagsIdsAddId(System.Guid id) 
		{
			this.innerObj.TagsIdsAddId(id);
		}

		public void TagsIdsDeleteId(System.Guid id) 
		{
			this.innerObj.TagsIdsDeleteId(id);
		}
		/// <summary>
		/// A reference collection: GetScalarCopy copies it only while refDepth is not zero, and
		/// ToImmutable keeps just the tag ids.
		/// </summary>
		[DataMember(Name = "tags")]
[Reference]
[IsOptional]
	   public virtual System.Collections.Generic.List<Tag> Tags 
		{
			  get
			  {
				  return this.innerObj.Tags;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.Tags = value;
			  }
          }

		[DataMember(Name = "temporaryfilepath")]
		  [DefaultValue((string)(@""))]
[InCondensed]
[IsOptional]
[MaxLength(255)]
	   public virtual System.String Temporaryfilepath 
		{
			  get
			  {
				  return this.innerObj.Temporaryfilepath;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.Temporaryfilepath = value;
			  }
          }

		public void RolesIdsAddId(System.Guid id) 
		{
			this.innerObj.RolesIdsAddId(id);
		}

		public void RolesIdsDeleteId(System.Guid id) 
		{
			this.innerObj.RolesIdsDeleteId(id);
		}
		/// <summary>
		/// Treated like Tags, including the id-only form after ToImmutable and the back-reference
		/// updates in SyncRelatedCache.
		/// </summary>
		[DataMember(Name = "roles")]
[Reference]
[IsOptional]
[InCondensed]
	   public virtual System.Collections.Generic.List<ServerNodeRole> Roles 
		{
			  get
			  {
				  return this.innerObj.Roles;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.Roles = value;
			  }
          }

		public void ServiceClusterIdSetId(System.Guid id) 
		{
			this.innerObj.ServiceClusterIdSetId(id);
		}
		/// <summary>
		/// A single reference: ToImmutable keeps only its id, and GetRelatedObjectID,
		/// GetSingleReferenceID and SetSingleChildOrRef recognise it by name.
		/// </summary>
		[DataMember(Name = "serviceCluster")]
[Reference]
[InCondensed]
	   public virtual ServiceCluster ServiceCluster
		{
			  get
			  {
				  return this.innerObj.ServiceCluster;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.ServiceCluster = value;
			  }
          }

		[DataMember(Name = "failoverCandidate")]
		  [DefaultValue((bool)(false))]
[IsOptional]
	   public virtual System.Boolean FailoverCandidate 
		{
			  get
			  {
				  return this.innerObj.FailoverCandidate;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.FailoverCandidate = value;
			  }
          }

		/// <summary>
		/// The navigational collections are never copied by GetScalarCopy, which resets them to
		/// empty lists; GetFullCopy and CopyNavigationalProperties share the list objects by
		/// reference; ToImmutable keeps their ids only when includeNavigational is true.
		/// </summary>
		[Navigational]
		public virtual System.Collections.Generic.List<ServerNodeHeartbeat> ServerNodeHeartbeats 
		{
			  get
			  {
				  return this.innerObj.ServerNodeHeartbeats;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.ServerNodeHeartbeats = value;
			  }
          }

		public void ServerNodeHeartbeatsIdsAddId(System.Guid id) 
		{
			this.innerObj.ServerNodeHeartbeatsIdsAddId(id);
		}

		public void ServerNodeHeartbeatsIdsDeleteId(System.Guid id) 
		{
			this.innerObj.ServerNodeHeartbeatsIdsDeleteId(id);
		}
		[Navigational]
		public virtual System.Collections.Generic.List<ServiceStatus> ServiceStatuss 
		{
			  get
			  {
				  return this.innerObj.ServiceStatuss;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.ServiceStatuss = value;
			  }
          }

		public void ServiceStatussIdsAddId(System.Guid id) 
		{
			this.innerObj.ServiceStatussIdsAddId(id);
		}

		public void ServiceStatussIdsDeleteId(System.Guid id) 
		{
			this.innerObj.ServiceStatussIdsDeleteId(id);
		}
		[Navigational]
		public virtual System.Collections.Generic.List<EngineService> EngineServices 
		{
			  get
			  {
				  return this.innerObj.EngineServices;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.EngineServices = value;
			  }
          }

		public void EngineServicesIdsAddId(System.Guid id) 
		{
			this.innerObj.EngineServicesIdsAddId(id);
		}

		public void EngineServicesIdsDeleteId(System.Guid id) 
		{
			this.innerObj.EngineServicesIdsDeleteId(id);
		}
		[Navigational]
		public virtual System.Collections.Generic.List<PrintingService> PrintingServices 
		{
			  get
			  {
				  return this.innerObj.PrintingServices;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.PrintingServices = value;
			  }
          }

		public void PrintingServicesIdsAddId(System.Guid id) 
		{
			this.innerObj.PrintingServicesIdsAddId(id);
		}

		public void PrintingServicesIdsDeleteId(System.Guid id) 
		{
			this.innerObj.PrintingServicesIdsDeleteId(id);
		}
		[Navigational]
		public virtual System.Collections.Generic.List<ProxyService> ProxyServices 
		{
			  get
			  {
				  return this.innerObj.ProxyServices;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.ProxyServices = value;
			  }
          }

		public void ProxyServicesIdsAddId(System.Guid id) 
		{
			this.innerObj.ProxyServicesIdsAddId(id);
		}

		public void ProxyServicesIdsDeleteId(System.Guid id) 
		{
			this.innerObj.ProxyServicesIdsDeleteId(id);
		}
		[Navigational]
		public virtual System.Collections.Generic.List<VirtualProxyConfig> VirtualProxyConfigs 
		{
			  get
			  {
				  return this.innerObj.VirtualProxyConfigs;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.VirtualProxyConfigs = value;
			  }
          }

		public void VirtualProxyConfigsIdsAddId(System.Guid id) 
		{
			this.innerObj.VirtualProxyConfigsIdsAddId(id);
		}

		public void VirtualProxyConfigsIdsDeleteId(System.Guid id) 
		{
			this.innerObj.VirtualProxyConfigsIdsDeleteId(id);
		}
		[Navigational]
		public virtual System.Collections.Generic.List<RepositoryService> RepositoryServices 
		{
			  get
			  {
				  return this.innerObj.RepositoryServices;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.RepositoryServices = value;
			  }
          }

		public void RepositoryServicesIdsAddId(System.Guid id) 
		{
			this.innerObj.RepositoryServicesIdsAddId(id);
		}

		public void RepositoryServicesIdsDeleteId(System.Guid id) 
		{
			this.innerObj.RepositoryServicesIdsDeleteId(id);
		}
		[Navigational]
		public virtual System.Collections.Generic.List<SchedulerService> SchedulerServices 
		{
			  get
			  {
				  return this.innerObj.SchedulerServices;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.SchedulerServices = value;
			  }
          }

		public void SchedulerServicesIdsAddId(System.Guid id) 
		{
			this.innerObj.SchedulerServicesIdsAddId(id);
		}

		public void SchedulerServicesIdsDeleteId(System.Guid id) 
		{
			this.innerObj.SchedulerServicesIdsDeleteId(id);
		}
		[Navigational]
		public virtual System.Collections.Generic.List<SyncSession> SyncSessions 
		{
			  get
			  {
				  return this.innerObj.SyncSessions;
			  }
			  set
			  {
			  if (this.innerObj == null)
			  {
			  this.innerObj = new InnerServerNodeConfiguration();
			  }
			  if(this.innerObj.Immutable)
			  {
			  this.innerObj = this.innerObj.ToMutable();
			  }
			  this.innerObj.SyncSessions = value;
			  }
          }

		public void SyncSessionsIdsAddId(System.Guid id) 
		{
			this.innerObj.SyncSessionsIdsAddId(id);
		}

		public void SyncSessionsIdsDeleteId(System.Guid id) 
		{
			this.innerObj.SyncSessionsIdsDeleteId(id);
		}
		
		
        /// <summary>
        /// The inner state is created before any assignment, so none of the setters below has to
        /// build it. All lists start empty rather than null, which the AddRange calls in
        /// GetFullCopy and the foreach loops over CustomProperties rely on.
        /// </summary>
        public ServerNodeConfiguration()
        {
			this.innerObj = new InnerServerNodeConfiguration();
			this.ID = default(System.Guid);
			// Both dates start at DateTimeUtilities.SQLMinValue rather than DateTime.MinValue.
			this.CreatedDate = DateTimeUtilities.SQLMinValue;
			this.ModifiedDate = DateTimeUtilities.SQLMinValue;
			this.ModifiedByUserName = @"";
			this.CustomProperties = new List<CustomPropertyValue>();
			this.Name = @"";
			this.HostName = @"";
			this.IsCentral = false;
			this.NodePurpose = NodePurposeEnum.@Production;
			this.EngineEnabled = false;
			this.ProxyEnabled = false;
			this.PrintingEnabled = false;
			this.SchedulerEnabled = false;
			this.Tags = new List<Tag>();
			this.Temporaryfilepath = @"";
			this.Roles = new List<ServerNodeRole>();
			this.FailoverCandidate = false;
			this.ServerNodeHeartbeats = new List<ServerNodeHeartbeat>();
			this.ServiceStatuss = new List<ServiceStatus>();
			this.EngineServices = new List<EngineService>();
			this.PrintingServices = new List<PrintingService>();
			this.ProxyServices = new List<ProxyService>();
			this.VirtualProxyConfigs = new List<VirtualProxyConfig>();
			this.RepositoryServices = new List<RepositoryService>();
			this.SchedulerServices = new List<SchedulerService>();
			this.SyncSessions = new List<SyncSession>();
        }
        
		/// <summary>
		/// Builds a default instance through the bool constructor with no extra population, then
		/// passes the source and this instance to Copy to fill it in.
		/// </summary>
		public ServerNodeConfiguration(IRepositoryObject repositoryObject) : this(false)
        {
			Copy(repositoryObject, this);
        }
        
		/// <summary>
		/// Init is empty in this class, so the call has no effect here. With populateExtensively
		/// set, exactly one placeholder is added to CustomProperties, Tags and Roles and a new
		/// ServiceCluster is assigned; the navigational lists stay empty.
		/// </summary>
		public ServerNodeConfiguration(bool populateExtensively) : this()
		{
			Init(false);
			if (populateExtensively)
			{
				// for custom properties add one with extensive population too
				this.CustomProperties.Add(new CustomPropertyValue(populateExtensively));
					// for tags add one with extensive population too
this.Tags.Add(new Tag());
	
				// for roles add one with extensive population too
				this.Roles.Add(new ServerNodeRole());
										// for serviceCluster add one with extensive population too
									this.ServiceCluster = new ServiceCluster();
								

			}
		}
		
		
		/// <summary>
		/// Copies from source into this instance by running source's GetScalarCopy with this as the
		/// target. Passing true maps both depths to -1; each level subtracts one, so -1 becomes -2
		/// and so on and never reaches the zero that stops recursion, which means references and
		/// children are followed without limit.
		/// </summary>
		public void CopyFrom(ServerNodeConfiguration source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			ModelInstanceCache instanceCache = new ModelInstanceCache();
			source.GetScalarCopy(instanceCache, includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}

		/// <summary>
		/// Same mapping as CopyFrom: false gives depth 0, so no reference or child is copied and
		/// those lists come back empty, while true gives -1, which means no depth limit.
		/// </summary>
		public ServerNodeConfiguration GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		/// <summary>
		/// Starts a fresh ModelInstanceCache for this one copy operation, so objects copied earlier
		/// in other calls are not reused.
		/// </summary>
		public ServerNodeConfiguration GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}

		/// <summary>
		/// Copies into target, or into a new instance when target is null. The same instanceCache
		/// is passed to every nested copy, so each GetOrAdd call in one operation works against one
		/// cache. With refDepth 1, for example, Tags are copied and each tag is copied with
		/// refDepth 0, so the tags' own references are not followed.
		/// </summary>
		internal ServerNodeConfiguration GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, ServerNodeConfiguration target = null)
		{
			ServerNodeConfiguration copiedObj = target ?? new ServerNodeConfiguration();

			// Standard properties are copied only on request; otherwise a new copy keeps the
			// default empty id and SQL minimum dates set by the constructor.
			if (includeStandardProperties)
			{
				copiedObj.ID = ID;
				copiedObj.CreatedDate = CreatedDate;
				copiedObj.ModifiedDate = ModifiedDate;
				copiedObj.ModifiedByUserName = ModifiedByUserName;
				
			}

			// Scalars are always copied. Writing through the target's setters means a frozen
			// target is first swapped for a mutable copy.
			copiedObj.Name = Name;
			copiedObj.HostName = HostName;
			copiedObj.IsCentral = IsCentral;
			copiedObj.NodePurpose = NodePurpose;
			copiedObj.EngineEnabled = EngineEnabled;
			copiedObj.ProxyEnabled = ProxyEnabled;
			copiedObj.PrintingEnabled = PrintingEnabled;
			copiedObj.SchedulerEnabled = SchedulerEnabled;
					copiedObj.Temporaryfilepath = Temporaryfilepath;
						copiedObj.FailoverCandidate = FailoverCandidate;
							
            // A null source list or refDepth 0 gives null, and the trailing ?? turns that into an
            // empty list, so the copy never holds a null Tags list.
            copiedObj.Tags = (this.Tags == null || refDepth == 0
                ? null
                : this.Tags
                    .Select( src => instanceCache.GetOrAdd(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)))
                    .ToList()) ?? new List<Tag>();

			copiedObj.Roles = (this.Roles == null || refDepth == 0
			    ? null
			    : this.Roles
			        .Select(src => instanceCache.GetOrAdd(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)))
			        .ToList()) ?? new List<ServerNodeRole>();

			// With refDepth 0 the reference is cleared. Otherwise GetOrAdd is called with the
			// current ServiceCluster, and the null-conditional call means a null reference is
			// never dereferenced.
			copiedObj.ServiceCluster = refDepth == 0
							                ? null
							                :  instanceCache.GetOrAdd(ServiceCluster, dst => ServiceCluster?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));
					
				{
					// Children go by childDepth instead of refDepth: each custom property is
					// copied with childDepth reduced by one and refDepth passed on unchanged.
					copiedObj.CustomProperties = (this.CustomProperties == null || childDepth == 0
					    ? null
					    : this.CustomProperties.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1)).ToList()) ?? new List<CustomPropertyValue>();
				}
									// Navigational collections are always emptied on the copy,
									// whatever the depths, including on a target passed in by
									// CopyFrom.
									copiedObj.ServerNodeHeartbeats = new List<ServerNodeHeartbeat>();
							copiedObj.ServiceStatuss = new List<ServiceStatus>();
							copiedObj.EngineServices = new List<EngineService>();
							copiedObj.PrintingServices = new List<PrintingService>();
							copiedObj.ProxyServices = new List<ProxyService>();
							copiedObj.VirtualProxyConfigs = new List<VirtualProxyConfig>();
							copiedObj.RepositoryServices = new List<RepositoryService>();
							copiedObj.SchedulerServices = new List<SchedulerService>();
							copiedObj.SyncSessions = new List<SyncSession>();

			return copiedObj;
		}
		
		/// <summary>
		/// Despite the name this is shallow. Scalars are copied, CustomProperties, Tags and Roles
		/// get new lists that hold the same element objects, and the ServiceCluster, navigational
		/// list and Privileges references are shared with this instance.
		/// </summary>
		public ServerNodeConfiguration GetFullCopy()
		{
			var copy = new ServerNodeConfiguration()
			{
				ID = this.ID,
				CreatedDate = this.CreatedDate,
				ModifiedDate = this.ModifiedDate,
				ModifiedByUserName = this.ModifiedByUserName,
			};
			// AddRange into the constructor's empty list, so adding to or removing from the copy's
			// list does not change the original's list.
			copy.CustomProperties.AddRange(this.CustomProperties);
			copy.Name = this.Name;
			copy.HostName = this.HostName;
			copy.IsCentral = this.IsCentral;
			copy.NodePurpose = this.NodePurpose;
			copy.EngineEnabled = this.EngineEnabled;
			copy.ProxyEnabled = this.ProxyEnabled;
			copy.PrintingEnabled = this.PrintingEnabled;
			copy.SchedulerEnabled = this.SchedulerEnabled;
			copy.Tags.AddRange(this.Tags);
			copy.Temporaryfilepath = this.Temporaryfilepath;
			copy.Roles.AddRange(this.Roles);
			copy.ServiceCluster = this.ServiceCluster;
			copy.FailoverCandidate = this.FailoverCandidate;
			// Plain assignment, so both instances now hold the same list object and a change made
			// through either one is seen by both.
			copy.ServerNodeHeartbeats = this.ServerNodeHeartbeats;
			copy.ServiceStatuss = this.ServiceStatuss;
			copy.EngineServices = this.EngineServices;
			copy.PrintingServices = this.PrintingServices;
			copy.ProxyServices = this.ProxyServices;
			copy.VirtualProxyConfigs = this.VirtualProxyConfigs;
			copy.RepositoryServices = this.RepositoryServices;
			copy.SchedulerServices = this.SchedulerServices;
			copy.SyncSessions = this.SyncSessions;
			copy.Privileges = this.Privileges;

			return copy;
		}

		
		/// <summary>
		/// Returns this unchanged when already frozen. Otherwise builds a new instance with fresh
		/// inner state bound to a cache, where every reference and collection is stored only as a
		/// list of ids.
		/// </summary>
		public ServerNodeConfiguration ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			// already immutable -> just return, no need to clone
			if (this.innerObj.Immutable) return this;

			// A cache is required from the argument or from this instance; the argument wins when
			// both are set.
			if (cache == null && _cache == null) throw InMemoryMissingCacheObjectException("ServerNodeConfiguration");
			var copy = new ServerNodeConfiguration();

			// Replaces the state created by the constructor, so none of the constructor's defaults
			// carry over apart from what is written below.
			copy.innerObj = new InnerServerNodeConfiguration();

			copy.innerObj._cache = cache != null ? cache : this._cache;

			// These go through the setters, which is fine because the new inner state stays
			// mutable until the final step.
			copy.ID = this.ID;
			copy.CreatedDate = this.CreatedDate;
			copy.ModifiedDate = this.ModifiedDate;
			copy.ModifiedByUserName = this.ModifiedByUserName;
			// Stores only the ids of the custom property values. With an empty list, or a null
			// one, the copy ends up with an empty id list.
			copy.innerObj.CustomPropertiesIds = new List<System.Guid>();
			if (!this.innerObj.Immutable)
			{
				if (this.CustomProperties != null)
				{
					copy.innerObj.CustomPropertiesIds.AddRange(this.CustomProperties.Select(x => x.ID));
				}
			}
			else
			{
				copy.innerObj.CustomPropertiesIds.AddRange(this.innerObj.CustomPropertiesIds);
			}
			// Scalars are written straight to the inner state, skipping the setters' mutability
			// check.
			copy.innerObj.Name = this.Name;
			copy.innerObj.HostName = this.HostName;
			copy.innerObj.IsCentral = this.IsCentral;
			copy.innerObj.NodePurpose = this.NodePurpose;
			copy.innerObj.EngineEnabled = this.EngineEnabled;
			copy.innerObj.ProxyEnabled = this.ProxyEnabled;
			copy.innerObj.PrintingEnabled = this.PrintingEnabled;
			copy.innerObj.SchedulerEnabled = this.SchedulerEnabled;
			copy.innerObj.TagsIds = new List<System.Guid>();
			if (!this.innerObj.Immutable)
			{
				if (this.Tags != null)
				{
					copy.innerObj.TagsIds.AddRange(this.Tags.Select(x => x.ID));
				}
			}
			else
			{
				copy.innerObj.TagsIds.AddRange(this.innerObj.TagsIds);
			}
			copy.innerObj.Temporaryfilepath = this.Temporaryfilepath;
			copy.innerObj.RolesIds = new List<System.Guid>();
			if (!this.innerObj.Immutable)
			{
				if (this.Roles != null)
				{
					copy.innerObj.RolesIds.AddRange(this.Roles.Select(x => x.ID));
				}
			}
			else
			{
				copy.innerObj.RolesIds.AddRange(this.innerObj.RolesIds);
			}
			// The cluster is reduced to its id; when there is no cluster, ServiceClusterId is left
			// at whatever the new inner state starts with.
			if (!this.innerObj.Immutable)
			{
				if (this.ServiceCluster != null)
				{
					copy.innerObj.ServiceClusterId = this.ServiceCluster.ID;
				}
			}
			else
			{
				copy.innerObj.ServiceClusterId = this.innerObj.ServiceClusterId;
			}
			copy.innerObj.FailoverCandidate = this.FailoverCandidate;
			// The navigational id lists are always created, so with includeNavigational false they
			// are empty rather than null.
			copy.innerObj.ServerNodeHeartbeatsIds = new List<System.Guid>();
			copy.innerObj.ServiceStatussIds = new List<System.Guid>();
			copy.innerObj.EngineServicesIds = new List<System.Guid>();
			copy.innerObj.PrintingServicesIds = new List<System.Guid>();
			copy.innerObj.ProxyServicesIds = new List<System.Guid>();
			copy.innerObj.VirtualProxyConfigsIds = new List<System.Guid>();
			copy.innerObj.RepositoryServicesIds = new List<System.Guid>();
			copy.innerObj.SchedulerServicesIds = new List<System.Guid>();
			copy.innerObj.SyncSessionsIds = new List<System.Guid>();
			if (includeNavigational)
			{
				if (!this.innerObj.Immutable)
				{
					if (this.ServerNodeHeartbeats != null)
					{
						copy.innerObj.ServerNodeHeartbeatsIds.AddRange(this.ServerNodeHeartbeats.Select(x => x.ID));
					}
				}
				else
				{
					copy.innerObj.ServerNodeHeartbeatsIds.AddRange(this.innerObj.ServerNodeHeartbeatsIds);
				}

				if (!this.innerObj.Immutable)
				{
					if (this.ServiceStatuss != null)
					{
						copy.innerObj.ServiceStatussIds.AddRange(this.ServiceStatuss.Select(x => x.ID));
					}
				}
				else
				{
					copy.innerObj.ServiceStatussIds.AddRange(this.innerObj.ServiceStatussIds);
				}

				if (!this.innerObj.Immutable)
				{
					if (this.EngineServices != null)
					{
						copy.innerObj.EngineServicesIds.AddRange(this.EngineServices.Select(x => x.ID));
					}
				}
				else
				{
					copy.innerObj.EngineServicesIds.AddRange(this.innerObj.EngineServicesIds);
				}

				if (!this.innerObj.Immutable)
				{
					if (this.PrintingServices != null)
					{
						copy.innerObj.PrintingServicesIds.AddRange(this.PrintingServices.Select(x => x.ID));
					}
				}
				else
				{
					copy.innerObj.PrintingServicesIds.AddRange(this.innerObj.PrintingServicesIds);
				}

				if (!this.innerObj.Immutable)
				{
					if (this.ProxyServices != null)
					{
						copy.innerObj.ProxyServicesIds.AddRange(this.ProxyServices.Select(x => x.ID));
					}
				}
				else
				{
					copy.innerObj.ProxyServicesIds.AddRange(this.innerObj.ProxyServicesIds);
				}

				if (!this.innerObj.Immutable)
				{
					if (this.VirtualProxyConfigs != null)
					{
						copy.innerObj.VirtualProxyConfigsIds.AddRange(this.VirtualProxyConfigs.Select(x => x.ID));
					}
				}
				else
				{
					copy.innerObj.VirtualProxyConfigsIds.AddRange(this.innerObj.VirtualProxyConfigsIds);
				}

				if (!this.innerObj.Immutable)
				{
					if (this.RepositoryServices != null)
					{
						copy.innerObj.RepositoryServicesIds.AddRange(this.RepositoryServices.Select(x => x.ID));
					}
				}
				else
				{
					copy.innerObj.RepositoryServicesIds.AddRange(this.innerObj.RepositoryServicesIds);
				}

				if (!this.innerObj.Immutable)
				{
					if (this.SchedulerServices != null)
					{
						copy.innerObj.SchedulerServicesIds.AddRange(this.SchedulerServices.Select(x => x.ID));
					}
				}
				else
				{
					copy.innerObj.SchedulerServicesIds.AddRange(this.innerObj.SchedulerServicesIds);
				}

				if (!this.innerObj.Immutable)
				{
					if (this.SyncSessions != null)
					{
						copy.innerObj.SyncSessionsIds.AddRange(this.SyncSessions.Select(x => x.ID));
					}
				}
				else
				{
					copy.innerObj.SyncSessionsIds.AddRange(this.innerObj.SyncSessionsIds);
				}
			}


			// Freezing comes last, because every setter called above would otherwise have swapped
			// this new inner state for a mutable copy.
			copy.innerObj.Immutable = true;
			return copy;
		}

		/// <summary>
		/// Returns this when already mutable. Otherwise returns a new wrapper around a mutable copy
		/// of the inner state, leaving the frozen original, and any cache entry holding it,
		/// untouched.
		/// </summary>
		public ServerNodeConfiguration ToMutable()
		{
			// already mutable -> just return, no need to clone
			if (!this.innerObj.Immutable) return this;

			var copy = new ServerNodeConfiguration();

			// Replaces the inner state made by the constructor, so the returned wrapper reflects
			// only the frozen source's data.
			copy.innerObj = this.innerObj.ToMutable();
							

			return copy;
		}

		/// <summary>
		/// The new wrapper shares this inner state instead of copying it. While that state is
		/// frozen, a setter on either wrapper swaps in a private mutable copy, so the other wrapper
		/// is unaffected; if it is mutable, writes through one wrapper show in both.
		/// </summary>
		public ServerNodeConfiguration GetCopyFromCache()
		{
			var copy = new ServerNodeConfiguration();
			copy.innerObj = this.innerObj;
			return copy;

		}
		
		/// <summary>
		/// A null source is ignored, and a source of any other type makes the cast throw
		/// InvalidCastException. The nine navigational list objects are shared with the source, not
		/// copied.
		/// </summary>
		public void CopyNavigationalProperties(object source)
		{
			if (source != null)
			{
				var repositoryObj = (ServerNodeConfiguration) source;
				this.ServerNodeHeartbeats = repositoryObj.ServerNodeHeartbeats;
				this.ServiceStatuss = repositoryObj.ServiceStatuss;
				this.EngineServices = repositoryObj.EngineServices;
				this.PrintingServices = repositoryObj.PrintingServices;
				this.ProxyServices = repositoryObj.ProxyServices;
				this.VirtualProxyConfigs = repositoryObj.VirtualProxyConfigs;
				this.RepositoryServices = repositoryObj.RepositoryServices;
				this.SchedulerServices = repositoryObj.SchedulerServices;
				this.SyncSessions = repositoryObj.SyncSessions;
			}
		}

		/// <summary>
		/// Works only on a frozen instance that has a cache, and walks its stored ids. Add and
		/// Delete update the back-references that related cached objects keep to this node, while
		/// Update changes nothing. Ids with no cached object are skipped.
		/// </summary>
		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			// Only a frozen instance has the id lists read below, so a mutable instance is
			// rejected before any cache is touched.
			if (!this.innerObj.Immutable) throw new Exception("Invalid operation. SyncRelatedCache for ServerNodeConfiguration is only for cached objects.");
			if (_cache == null) throw new Exception("Object not in cache.");
			foreach (var _customPropertiesId in this.innerObj.CustomPropertiesIds)
			{
				var _customProperties = _cache.Get<CustomPropertyValue>(_customPropertiesId);
				if (_customProperties != null) 
				{
					switch (syncActionType)
					{
						case SyncActionType.Add:
							// Each custom property value points to one owner, so Add sets the
							// back-reference to this id and Delete resets it to Guid.Empty.
							_customProperties.ServerNodeConfigurationIdSetId(this.ID);
							break;
						case SyncActionType.Update:
							break;
						case SyncActionType.Delete:
							_customProperties.ServerNodeConfigurationIdSetId(System.Guid.Empty);
							break;
					}
				}
			}
			// Tags keep a list of configuration ids, so Add appends this id and Delete removes it,
			// rather than overwriting a single value.
			foreach (var _tagsId in this.innerObj.TagsIds)
			{
				var _tags = _cache.Get<Tag>(_tagsId);
				if (_tags != null) 
				{
					switch (syncActionType)
					{
						case SyncActionType.Add:
							_tags.ServerNodeConfigurationsIdsAddId(this.ID);
							break;
						case SyncActionType.Update:
							break;
						case SyncActionType.Delete:
							_tags.ServerNodeConfigurationsIdsDeleteId(this.ID);
							break;
					}
				}
			}
			foreach (var _rolesId in this.innerObj.RolesIds)
			{
				var _roles = _cache.Get<ServerNodeRole>(_rolesId);
				if (_roles != null) 
				{
					switch (syncActionType)
					{
						case SyncActionType.Add:
							_roles.ServerNodeConfigurationsIdsAddId(this.ID);
							break;
						case SyncActionType.Update:
							break;
						case SyncActionType.Delete:
							_roles.ServerNodeConfigurationsIdsDeleteId(this.ID);
							break;
					}
				}
			}
			{
				// The single cluster reference is looked up by its stored id; if none was set, or
				// nothing is cached under that id, the lookup gives null and the block does
				// nothing.
				var _serviceCluster = _cache.Get<ServiceCluster>(this.innerObj.ServiceClusterId);
				if (_serviceCluster != null) 
				{
					switch (syncActionType)
					{
						case SyncActionType.Add:
							_serviceCluster.ServerNodeConfigurationsIdsAddId(this.ID);
							break;
						case SyncActionType.Update:
							break;
						case SyncActionType.Delete:
							_serviceCluster.ServerNodeConfigurationsIdsDeleteId(this.ID);
							break;
					}
				}
			}				
		}
		
		
		/// <summary>
		/// Keeps the cached copies of the owned custom property values in step with the entity.
		/// Only CustomProperties are handled here; references such as Tags and Roles are adjusted
		/// by SyncRelatedCache instead.
		/// </summary>
		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
		{
			var entity = (ServerNodeConfiguration)entityObject;
			switch (syncActionType)
			{
				// On Add, values already present in the cache are left alone, so adding the same
				// entity twice does not add its values twice.
				case SyncActionType.Add:
					foreach (var x in entity.CustomProperties)
					{
						if (cache.Get<CustomPropertyValue>(x.ID) == null)
						{
							cache.Add(x);
						}
					}
					break;
				case SyncActionType.Update:
					// On Update, every current value is written to the cache and its id is
					// recorded, so values that have gone missing can be found next.
					IList<System.Guid> existingIds = new List<System.Guid>();

					foreach (var x in entity.CustomProperties)
					{
						cache.Update(x);
						existingIds.Add(x.ID);
					}

					// on update, run a delete for objects that are missing
					if (dbObject != null)
					{
						// Values that the stored version had but the new one does not are removed.
						// For example, with stored A, B and C and current A and C, only B is
						// deleted. When dbObject is null nothing is removed.
						foreach (var id in ((ServerNodeConfiguration)dbObject).CustomProperties
							.Where(x => !existingIds.Contains(x.ID))
							.Select(x => x.ID)
							.ToList())
						{
							cache.Delete<CustomPropertyValue>(id);
						}
					}
					break;
				// On Delete, only values that are found in the cache are deleted, so values
				// already gone are skipped.
				case SyncActionType.Delete:
					foreach (var x in entity.CustomProperties)
					{
						if (cache.Get<CustomPropertyValue>(x.ID) != null)
						{
							cache.Delete<CustomPropertyValue>(x.ID);
						}
					}
					break;
			}
		}



		/// <summary>
		/// Only the exact, case-sensitive name "ServiceCluster" is recognised; any other name, or a
		/// null cluster, gives Guid.Empty.
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			
				if (propertyName == "ServiceCluster" && this.ServiceCluster != null)
				{
					return this.ServiceCluster.ID;
				}

			return System.Guid.Empty;
		}

		/// <summary>
		/// Only the custom property values are reported; tags, roles, the cluster and the
		/// navigational collections are not part of the result.
		/// </summary>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			var entities = new List<Tuple<Type, Guid>>();
				
						if (this.CustomProperties != null)
						{
				entities.AddRange(this.CustomProperties.Select(x => new Tuple<Type, Guid>(typeof(CustomPropertyValue), x.ID)));
						}
			return entities;
		}

		/// <summary>
		/// Builds a flat string map of the scalar values plus the cluster id. Null strings become
		/// empty strings and booleans use their ToString text. NodePurpose and the collections are
		/// not included.
		/// </summary>
		public override IDictionary<string, string> GetPropertyValues()
		{
			var dictionary = new Dictionary<string, string>();
				dictionary.Add("ID", this.ID.ToString());
				// Dates use a fixed pattern of date digits, a literal T, time digits and six
				// fractional-second digits, so the text has a fixed width.
				dictionary.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
				dictionary.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
				dictionary.Add("ModifiedByUserName", this.ModifiedByUserName ?? String.Empty);
				dictionary.Add("Name", this.Name ?? String.Empty);
				dictionary.Add("HostName", this.HostName ?? String.Empty);
				dictionary.Add("IsCentral", this.IsCentral.ToString());
				dictionary.Add("EngineEnabled", this.EngineEnabled.ToString());
				dictionary.Add("ProxyEnabled", this.ProxyEnabled.ToString());
				dictionary.Add("PrintingEnabled", this.PrintingEnabled.ToString());
				dictionary.Add("SchedulerEnabled", this.SchedulerEnabled.ToString());
				dictionary.Add("Temporaryfilepath", this.Temporaryfilepath ?? String.Empty);
				dictionary.Add("FailoverCandidate", this.FailoverCandidate.ToString());
				// An empty string here means that no cluster is set.
				dictionary.Add("ServiceCluster.ID", this.ServiceCluster != null ? this.ServiceCluster.ID.ToString() : String.Empty);
			return dictionary;
		}

		/// <summary>
		/// Behaves like GetRelatedObjectID, but a null referenceName throws, since Equals is called
		/// on it.
		/// </summary>
		public override Guid GetSingleReferenceID(string referenceName)
		{
			
				if (referenceName.Equals("ServiceCluster") && this.ServiceCluster != null)
				{
					return this.ServiceCluster.ID;
				}

			return System.Guid.Empty;
		}


		/// <summary>
		/// Does nothing for this type; the bool constructor still calls it.
		/// </summary>
		public override void Init(bool initOptional)
		{
		}
        
        /// <summary>
        /// Compares the base part first and then every scalar field, with null-safe string
        /// comparison. References and collections are not compared, so two nodes that differ only
        /// in tags, roles or cluster are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var cmp = obj as ServerNodeConfiguration;
            if (cmp != null)
            {
                // The base comparison runs first, so a mismatch there returns false before any
                // field here is read.
                if (base.Equals(cmp))
                {
                    if (!(this.Name == null ? cmp.Name == null : this.Name.Equals(cmp.Name))) return false;
										if (!(this.HostName == null ? cmp.HostName == null : this.HostName.Equals(cmp.HostName))) return false;
									if (!this.IsCentral.Equals(cmp.IsCentral)) return false;
									if (!this.NodePurpose.Equals(cmp.NodePurpose)) return false;
									if (!this.EngineEnabled.Equals(cmp.EngineEnabled)) return false;
									if (!this.ProxyEnabled.Equals(cmp.ProxyEnabled)) return false;
									if (!this.PrintingEnabled.Equals(cmp.PrintingEnabled)) return false;
									if (!this.SchedulerEnabled.Equals(cmp.SchedulerEnabled)) return false;
										if (!(this.Temporaryfilepath == null ? cmp.Temporaryfilepath == null : this.Temporaryfilepath.Equals(cmp.Temporaryfilepath))) return false;
												if (!this.FailoverCandidate.Equals(cmp.FailoverCandidate)) return false;
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Uses the same fields as Equals, so equal objects hash alike. Every term gets the same
        /// factor of 397, which means equal terms cancel under XOR: with IsCentral and
        /// EngineEnabled both true, each contributes 1 * 397 and the two cancel to zero.
        /// </summary>
        public override int GetHashCode()
        {
            return
                base.GetHashCode() ^
                ((this.Name != null)? this.Name.GetHashCode() : 0) * 397  ^	((this.HostName != null)? this.HostName.GetHashCode() : 0) * 397  ^	this.IsCentral.GetHashCode() * 397  ^	this.NodePurpose.GetHashCode() * 397  ^	this.EngineEnabled.GetHashCode() * 397  ^	this.ProxyEnabled.GetHashCode() * 397  ^	this.PrintingEnabled.GetHashCode() * 397  ^	this.SchedulerEnabled.GetHashCode() * 397  ^	((this.Temporaryfilepath != null)? this.Temporaryfilepath.GetHashCode() : 0) * 397  ^	this.FailoverCandidate.GetHashCode() * 397;
        }

		/// <summary>
		/// A null validator throws ArgumentNullException; otherwise the validator decides and fills
		/// brokenRules.
		/// </summary>
		public bool Validate(IValidator<ServerNodeConfiguration> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			if (validator == null) throw new ArgumentNullException("validator");
			return validator.IsValid(this, operation, out brokenRules);
		}

		/// <summary>
		/// Assigns identity to the base part first and then to every owned custom property value.
		/// Tags, roles and the cluster are not touched.
		/// </summary>
		public override void Identify()
		{
			base.Identify();
			
				foreach (var _customProperties in this.CustomProperties)
				{
					_customProperties.Identify();
				}
		}

		/// <summary>
		/// The same date and flag are passed down to every owned custom property value.
		/// </summary>
		public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
		{
			base.ModifyDate(modifyDate, modifyDateFlag);

			
				foreach (var _customProperties in this.CustomProperties)
				{
					_customProperties.ModifyDate(modifyDate, modifyDateFlag);
				}
		}

		/// <summary>
		/// Cascades the user name to the owned custom property values in the same way ModifyDate
		/// cascades dates.
		/// </summary>
		public override void ModifyUserName(string modifiedByUserName)
		{
			base.ModifyUserName(modifiedByUserName);
			
				foreach (var _customProperties in this.CustomProperties)
				{
					_customProperties.ModifyUserName(modifiedByUserName);
				}
		}

		
		/// <summary>
		/// Matches names without regard to case; only the cluster is handled, and any other name is
		/// ignored. A value of the wrong type makes the cast throw, while null clears the
		/// reference.
		/// </summary>
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
			// Uses the invariant culture so that, for example, "ServiceCluster" lower-cases the
			// same way under every current culture.
			propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);
			switch (propertyName)
			{
				case "servicecluster":
					this.ServiceCluster = (ServiceCluster) singleChildOrRef;
					break;
			}
		}
	}
}
