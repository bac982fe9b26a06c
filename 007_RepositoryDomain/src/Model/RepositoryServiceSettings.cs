/*
 * Holds the settings of a repository service as a wrapper whose properties all read and write a
 * private inner object. The wrapper can be copied in three ways: scalar copies limited by depth,
 * full copies that share their children, and immutable copies that keep only the children's IDs
 * plus a cache handle. Setters first exchange an immutable inner object for innerObj.ToMutable()
 * and then write to whatever that returns. Init creates the four child settings objects. Identify,
 * ModifyDate and ModifyUserName pass the parent's ID, dates and user name on to those children, so
 * they expect all four to be non-null. SyncRelatedCache and CacheChildRelation keep a cache in
 * step with those children on add, update and delete; SyncRelatedCache runs only on an immutable
 * instance that holds a cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using System.Collections;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Runtime.Serialization;
using System.ComponentModel;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using Repository.Domain;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;


namespace Repository.Domain.Model
{
		[DataContract]
		[RootObjectType(typeof(RepositoryService))]
		[Resource(Name = "Settings", FullName = "RepositoryService.Settings", Operations = Operations.All)]
		[AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete))]
		public class RepositoryServiceSettings : AbstractRepositoryObject, ICopyable<RepositoryServiceSettings>, IValidatable<RepositoryServiceSettings>, IRebuildableEntity
		{
			#region Standard Properties

			[Key]
			[InCondensed]
			[StandardProperty]
			[DataMember(Name="id")]
			public override Guid ID
			{ 
				get
				{
					return innerObj.ID;
				} 
				// Every setter in the class follows this pattern: create the inner object if it is
				// missing, swap an immutable one, then write. Getters have no null check, so they
				// rely on each constructor assigning innerObj.
				set
				{
					if (innerObj == null)
					   innerObj = new InnerRepositoryServiceSettings();
					if (innerObj.Immutable)
					   innerObj = innerObj.ToMutable();
				   innerObj.ID = value;
				}	
			}		
			
			[Required]
			[StandardProperty]
			[DataMember(Name="createdDate")]
			[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
			public override DateTime CreatedDate
			{ 
				get
				{
					return innerObj.CreatedDate;
				} 
				set
				{
					if (innerObj == null)
					   innerObj = new InnerRepositoryServiceSettings();
					if (innerObj.Immutable)
					   innerObj = innerObj.ToMutable();
				   innerObj.CreatedDate = value;
				}	
			}		
			
			[Required]
			[StandardProperty]
			[DataMember(Name="modifiedDate")]
			[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
			public override DateTime ModifiedDate
			{ 
				get
				{
					return innerObj.ModifiedDate;
				} 
				set
				{
					if (innerObj == null)
					   innerObj = new InnerRepositoryServiceSettings();
					if (innerObj.Immutable)
					   innerObj = innerObj.ToMutable();
				   innerObj.ModifiedDate = value;
				}	
			}		
			
			[Required]
			[StandardProperty]
			[MaxLength]
			[DataMember(Name="modifiedByUserName")]
			[DefaultValue("")]
			public override string ModifiedByUserName
			{ 
				get
				{
					return innerObj.ModifiedByUserName;
				} 
				set
				{
					if (innerObj == null)
					   innerObj = new InnerRepositoryServiceSettings();
					if (innerObj.Immutable)
					   innerObj = innerObj.ToMutable();
				   innerObj.ModifiedByUserName = value;
				}	
			}		
			#endregion
			
			#region Reference Properties

			/// <summary>
			/// Unlike the setters, this passes the ID straight to the inner object without first
			/// swapping an immutable one, so the call reaches the inner object whatever its
			/// Immutable flag is.
			/// </summary>
			public void ExternalCertificateIdSetId(Guid id)
			{
				innerObj.ExternalCertificateIdSetId(id);
			}
			#endregion

			#region Navigational Properties

			[Child]
			[DataMember(Name="externalCertificate")]
			public virtual RepositoryServiceSettingsExternalCert ExternalCertificate
			{ 
				get
				{
					return innerObj.ExternalCertificate;
				} 
				set
				{
					if (innerObj == null)
					   innerObj = new InnerRepositoryServiceSettings();
					if (innerObj.Immutable)
					   innerObj = innerObj.ToMutable();
				   innerObj.ExternalCertificate = value;
				}	
			}		
			#endregion
			
			#region Reference Properties

			public void SynchronizationIdSetId(Guid id)
			{
				innerObj.SynchronizationIdSetId(id);
			}
			#endregion

			#region Navigational Properties

			[Child]
			[DataMember(Name="synchronization")]
			public virtual RepositoryServiceSettingsSynchronization Synchronization
			{ 
				get
				{
					return innerObj.Synchronization;
				} 
				set
				{
					if (innerObj == null)
					   innerObj = new InnerRepositoryServiceSettings();
					if (innerObj.Immutable)
					   innerObj = innerObj.ToMutable();
				   innerObj.Synchronization = value;
				}	
			}		
			#endregion
			
			#region Reference Properties

			public void CleaningAgentIdSetId(Guid id)
			{
				innerObj.CleaningAgentIdSetId(id);
			}
			#endregion

			#region Navigational Properties

			[Child]
			[DataMember(Name="cleaningAgent")]
			public virtual RepositoryServiceSettingsCleaningAgent CleaningAgent
			{ 
				get
				{
					return innerObj.CleaningAgent;
				} 
				set
				{
					if (innerObj == null)
					   innerObj = new InnerRepositoryServiceSettings();
					if (innerObj.Immutable)
					   innerObj = innerObj.ToMutable();
				   innerObj.CleaningAgent = value;
				}	
			}		
			#endregion
			
			#region Reference Properties

			public void LogVerbosityIdSetId(Guid id)
			{
				innerObj.LogVerbosityIdSetId(id);
			}
			#endregion

			#region Navigational Properties

			[Child]
			[DataMember(Name="logVerbosity")]
			public virtual RepositoryServiceSettingsLogVerbosity LogVerbosity
			{ 
				get
				{
					return innerObj.LogVerbosity;
				} 
				set
				{
					if (innerObj == null)
					   innerObj = new InnerRepositoryServiceSettings();
					if (innerObj.Immutable)
					   innerObj = innerObj.ToMutable();
				   innerObj.LogVerbosity = value;
				}	
			}		
			#endregion
			#region Data Properties

			[IsOptional]
			[DataMember(Name="useRuleTrace")]
			[DefaultValue(false)]
			public virtual bool UseRuleTrace
			{ 
				get
				{
					return innerObj.UseRuleTrace;
				} 
				set
				{
					if (innerObj == null)
					   innerObj = new InnerRepositoryServiceSettings();
					if (innerObj.Immutable)
					   innerObj = innerObj.ToMutable();
				   innerObj.UseRuleTrace = value;
				}	
			}		
			#endregion
			#region Navigational Properties

			/// <summary>
			/// The parent link has no DataMember attribute, so data-contract serialization leaves
			/// it out, unlike the four children.
			/// </summary>
			[Navigational]
			[Required]
			public virtual RepositoryService RepositoryService
			{ 
				get
				{
					return innerObj.RepositoryService;
				} 
				set
				{
					if (innerObj == null)
					   innerObj = new InnerRepositoryServiceSettings();
					if (innerObj.Immutable)
					   innerObj = innerObj.ToMutable();
				   innerObj.RepositoryService = value;
				}	
			}		
			#endregion
			
			#region Reference Properties

			public void RepositoryServiceIdSetId(Guid id)
			{
				innerObj.RepositoryServiceIdSetId(id);
			}
			#endregion

			/// <summary>
			/// Holds all of the state. Several wrappers can share one instance (see
			/// GetCopyFromCache), and ToImmutable raises the Immutable flag on a freshly built one.
			/// </summary>
			private InnerRepositoryServiceSettings innerObj;
			
			/// <summary>
			/// Proxies the inner object's cache handle, so wrappers that share an inner object also
			/// share its cache.
			/// </summary>
			private Model.Interfaces.ICachedEntity _cache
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
			/// Throws when the inner object is flagged immutable. Setters do not call this, because
			/// they swap the inner object instead.
			/// </summary>
			public void CheckIsMutable()
			{
				if (innerObj.Immutable)
				{
					throw new InvalidOperationException("Immutable object is not abled to be updated.");
				}
			}
			#region Constructors

			
			#region Construct New
			
			/// <summary>
			/// The defaults go through the property setters, which write into the freshly created
			/// mutable inner object. Children are not created here; that is left to Init.
			/// </summary>
			public RepositoryServiceSettings() : base()
			{
				innerObj = new InnerRepositoryServiceSettings();
				//Stardard Properties				
				ID = Guid.Empty;
				CreatedDate = DateTimeUtilities.SQLMinValue;
				ModifiedDate = DateTimeUtilities.SQLMinValue;
				ModifiedByUserName = "";
				//Data Properties
				UseRuleTrace = false;
			}			
			#endregion

			#region Construct Extensively
			
			/// <summary>
			/// Chain order: this(false) runs the default constructor and then Init, so the children
			/// exist before Copy fills this instance from repositoryObject.
			/// </summary>
			public RepositoryServiceSettings(IRepositoryObject repositoryObject) : this(false)
			{
				Copy(repositoryObject, this);
			}	
			
			public RepositoryServiceSettings(bool populateExtensively) : this()
			{
				Init(false);
			}
			#endregion
			#endregion
			/// <summary>
			/// Fills this instance by passing it as the target of source.GetScalarCopy. With
			/// includeRefsAndChildren false the child depth is 0, so this instance's four children
			/// are set to null; with true, -1 copies them without a depth limit. RepositoryService
			/// is set to null in both cases, and standard properties are overwritten only when
			/// includeStandardProperties is true.
			/// </summary>
			public void CopyFrom(RepositoryServiceSettings source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
			{
				source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
			}	
			
			public RepositoryServiceSettings GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
			{
				// A depth of -1 means no limit for refs and children, and 0 means none are copied.
				return this.GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
			}
			
			public RepositoryServiceSettings GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
			{
					return this.GetScalarCopy(
						new ModelInstanceCache()	
						, includeStandardProperties
						, refDepth
						, childDepth);
			}

			/// <summary>
			/// Depth drops by one per child level, and children are dropped once it reaches 0.
			/// Example: childDepth 1 copies the four children, each called with 0, so their own
			/// children come back null. childDepth -1 goes to -2, -3 and never reaches 0, so the
			/// whole tree is copied. refDepth is passed on unchanged, and the one instanceCache is
			/// handed down to every child copy.
			/// </summary>
			internal RepositoryServiceSettings GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, RepositoryServiceSettings target = null)
			{
				// When a target is given, the values are written into that existing instance and
				// it is returned.
				RepositoryServiceSettings copy = target ?? new RepositoryServiceSettings();

				#region Standard Properties

				if (includeStandardProperties)
				{
					copy.ID = ID;
					copy.CreatedDate = CreatedDate;
					copy.ModifiedDate = ModifiedDate;
					copy.ModifiedByUserName = ModifiedByUserName;
				}

				#endregion

				#region Data Properties

				copy.UseRuleTrace = UseRuleTrace;

				#endregion

				#region Navigational Properties

							
			// A null child stays null at any depth.
			copy.ExternalCertificate = childDepth == 0 ? null : ExternalCertificate == null ? null : ExternalCertificate.GetScalarCopy(instanceCache, includeStandardProperties, refDepth , childDepth-1 );
			copy.Synchronization = childDepth == 0 ? null : Synchronization == null ? null : Synchronization.GetScalarCopy(instanceCache, includeStandardProperties, refDepth , childDepth-1 );
			copy.CleaningAgent = childDepth == 0 ? null : CleaningAgent == null ? null : CleaningAgent.GetScalarCopy(instanceCache, includeStandardProperties, refDepth , childDepth-1 );
			copy.LogVerbosity = childDepth == 0 ? null : LogVerbosity == null ? null : LogVerbosity.GetScalarCopy(instanceCache, includeStandardProperties, refDepth , childDepth-1 );
			// The parent link is never kept in a scalar copy, whatever the depths.
			copy.RepositoryService = null;
				#endregion
				return copy;
			}
			
			/// <summary>
			/// Standard and data values are copied, but the five navigational properties are
			/// assigned by reference. The copy and this instance therefore share the same child and
			/// parent objects.
			/// </summary>
			public RepositoryServiceSettings GetFullCopy()
			{
				RepositoryServiceSettings copy = new RepositoryServiceSettings();
				#region Standard Properties

				copy.ID = ID;
				copy.CreatedDate = CreatedDate;
				copy.ModifiedDate = ModifiedDate;
				copy.ModifiedByUserName = ModifiedByUserName;

				#endregion

				#region Data Properties

				copy.UseRuleTrace = UseRuleTrace;

				#endregion

				#region Navigational Properties

				copy.ExternalCertificate = ExternalCertificate;
				copy.Synchronization = Synchronization;
				copy.CleaningAgent = CleaningAgent;
				copy.LogVerbosity = LogVerbosity;
				copy.RepositoryService = RepositoryService;
				#endregion

				return copy;
			}
			
			/// <summary>
			/// Returns this unchanged if it is already immutable. Otherwise it builds a new wrapper
			/// whose inner object holds the scalar values and only the IDs of the children, plus
			/// the parent's ID when includeNavigational is true; the child objects themselves are
			/// not copied. The cache argument wins over the one already held, and with neither an
			/// exception is thrown.
			/// </summary>
			public RepositoryServiceSettings ToImmutable(Model.Interfaces.ICachedEntity cache, bool includeNavigational = true)
			{
				if (innerObj.Immutable)
				{
					return this;
				}
				if (cache == null && _cache == null)
				{
					throw InMemoryMissingCacheObjectException("RepositoryServiceSettings");
				}
				
				var copy = new RepositoryServiceSettings();
				copy.innerObj = new InnerRepositoryServiceSettings();
				// The cache is set before the Immutable flag is raised at the end, while the copy
				// can still be written.
				copy.innerObj._cache = cache != null ? cache : _cache;

				#region Standard Properties

				// These go through the setters, which write straight into copy.innerObj because it
				// is not yet immutable.
				copy.ID = this.ID;
				copy.CreatedDate = this.CreatedDate;
				copy.ModifiedDate = this.ModifiedDate;
				copy.ModifiedByUserName = this.ModifiedByUserName;

				#endregion

				#region Reference Properties

			// The early return means innerObj is mutable here, so the first branch runs and the ID
			// is read from the loaded child. A null child leaves the copy's ID as the new inner
			// object set it.
			if (!innerObj.Immutable)
			{
				if(this.ExternalCertificate != null)
				{
					copy.innerObj.ExternalCertificateId = this.ExternalCertificate.ID;
				}
			}
			else
			{
					copy.innerObj.ExternalCertificateId = innerObj.ExternalCertificateId;
			}
			if (!innerObj.Immutable)
			{
				if(this.Synchronization != null)
				{
					copy.innerObj.SynchronizationId = this.Synchronization.ID;
				}
			}
			else
			{
					copy.innerObj.SynchronizationId = innerObj.SynchronizationId;
			}
			if (!innerObj.Immutable)
			{
				if(this.CleaningAgent != null)
				{
					copy.innerObj.CleaningAgentId = this.CleaningAgent.ID;
				}
			}
			else
			{
					copy.innerObj.CleaningAgentId = innerObj.CleaningAgentId;
			}
			if (!innerObj.Immutable)
			{
				if(this.LogVerbosity != null)
				{
					copy.innerObj.LogVerbosityId = this.LogVerbosity.ID;
				}
			}
			else
			{
					copy.innerObj.LogVerbosityId = innerObj.LogVerbosityId;
			}

				#endregion

				#region Data Properties

				copy.innerObj.UseRuleTrace = this.UseRuleTrace;

				#endregion

				#region Navigational Properties

		// With includeNavigational false, the parent ID is left as the new inner object set it.
		if (includeNavigational)
			{
				if (!innerObj.Immutable)
				{
					if(this.RepositoryService != null)
					{
						copy.innerObj.RepositoryServiceId = this.RepositoryService.ID;
					}
				}
				else
				{
						copy.innerObj.RepositoryServiceId = innerObj.RepositoryServiceId;
				}
			}
				#endregion

				// Raised last, after every field is written. From then on the copy's setters swap
				// this inner object out rather than write to it.
				copy.innerObj.Immutable = true;
				return copy;
			}
			
			/// <summary>
			/// A mutable instance is returned as is, not copied. An immutable one gets a new
			/// wrapper around innerObj.ToMutable(), and this wrapper's own inner object is not
			/// reassigned.
			/// </summary>
			public RepositoryServiceSettings ToMutable()
			{
				if (!innerObj.Immutable)
				{
					return this;
				}
				
				var copy = new RepositoryServiceSettings();
				copy.innerObj = innerObj.ToMutable();
				return copy;
			}
			
			/// <summary>
			/// The new wrapper shares this instance's inner object, including its Immutable flag
			/// and cache handle. While that inner object is mutable, a write through either wrapper
			/// is seen by both; while it is immutable, a setter swaps only that wrapper's inner
			/// object.
			/// </summary>
			public RepositoryServiceSettings GetCopyFromCache()
			{
				var copy = new RepositoryServiceSettings();
				copy.innerObj = innerObj;
				return copy;
			}
			
			/// <summary>
			/// Only the parent link is copied. The cast throws InvalidCastException if source is
			/// another type, and a null source does nothing.
			/// </summary>
			public void CopyNavigationalProperties(object source)
			{
				if (source != null)
				{
					var sourceCopy = (RepositoryServiceSettings) source;

					#region Navigational Properties

					this.RepositoryService = sourceCopy.RepositoryService;
					#endregion
				}
			}
			
			/// <summary>
			/// Requires an immutable instance with a cache. Children are looked up by the IDs
			/// stored in the inner object, and one that is not in the cache is skipped. On Add each
			/// found child's back-reference is set to this ID, on Delete it is cleared to
			/// Guid.Empty, and any other action type changes nothing.
			/// </summary>
			public void SyncRelatedCache(Model.Interfaces.SyncActionType syncActionType)
			{
				if (!innerObj.Immutable)
				{
					throw new Exception("Invalid operation. SyncRelatedCache for RepositoryServiceSettings is only for cached objects.");
				}
				if (_cache == null)
				{
					throw new Exception("Object not in cache.");
				}
				#pragma warning disable 0168
				#region Sync related Cached Navigational Properties

			var externalCertificate = _cache.Get<RepositoryServiceSettingsExternalCert>(innerObj.ExternalCertificateId);
			if (externalCertificate != null)
			{
				if (syncActionType == Interfaces.SyncActionType.Add)
				{
					externalCertificate.RepositoryServiceSettingsIdSetId(this.ID);
	
				}
				else if (syncActionType == Interfaces.SyncActionType.Delete)
				{
					externalCertificate.RepositoryServiceSettingsIdSetId(Guid.Empty);
				}
			}
					
			var synchronization = _cache.Get<RepositoryServiceSettingsSynchronization>(innerObj.SynchronizationId);
			if (synchronization != null)
			{
				if (syncActionType == Interfaces.SyncActionType.Add)
				{
					synchronization.RepositoryServiceSettingsIdSetId(this.ID);
	
				}
				else if (syncActionType == Interfaces.SyncActionType.Delete)
				{
					synchronization.RepositoryServiceSettingsIdSetId(Guid.Empty);
				}
			}
					
			var cleaningAgent = _cache.Get<RepositoryServiceSettingsCleaningAgent>(innerObj.CleaningAgentId);
			if (cleaningAgent != null)
			{
				if (syncActionType == Interfaces.SyncActionType.Add)
				{
					cleaningAgent.RepositoryServiceSettingsIdSetId(this.ID);
	
				}
				else if (syncActionType == Interfaces.SyncActionType.Delete)
				{
					cleaningAgent.RepositoryServiceSettingsIdSetId(Guid.Empty);
				}
			}
					
			var logVerbosity = _cache.Get<RepositoryServiceSettingsLogVerbosity>(innerObj.LogVerbosityId);
			if (logVerbosity != null)
			{
				if (syncActionType == Interfaces.SyncActionType.Add)
				{
					logVerbosity.RepositoryServiceSettingsIdSetId(this.ID);
					return;	
				}
				else if (syncActionType == Interfaces.SyncActionType.Delete)
				{
					logVerbosity.RepositoryServiceSettingsIdSetId(Guid.Empty);
				}
			}
				#endregion
				#pragma warning restore 0168
			}

			/// <summary>
			/// Works on entityObject, not on this instance, and keeps the cache free of duplicates.
			/// A child is added only if no entry with its ID exists, and is updated or deleted only
			/// if one does. Each child is handled on its own, so a null child does not stop the
			/// others.
			/// </summary>
			public void CacheChildRelation(object entityObject, Model.Interfaces.ICachedEntity cache, Model.Interfaces.SyncActionType syncActionType, object dbObject)
			{
				var thisObject = (RepositoryServiceSettings)entityObject;
				if (syncActionType == Model.Interfaces.SyncActionType.Add)
				{
					if ((thisObject.ExternalCertificate != null) && (cache.Get<RepositoryServiceSettingsExternalCert>(thisObject.ExternalCertificate.ID)) == null)
					{
						cache.Add(thisObject.ExternalCertificate);
					}
				}
				
				if (syncActionType == Model.Interfaces.SyncActionType.Update)
				{
					if ((thisObject.ExternalCertificate != null) && (cache.Get<RepositoryServiceSettingsExternalCert>(thisObject.ExternalCertificate.ID) != null))
					{
						cache.Update(thisObject.ExternalCertificate);
					}
				}

				if (syncActionType == Model.Interfaces.SyncActionType.Delete)
				{
					if ((thisObject.ExternalCertificate != null) && cache.Get<RepositoryServiceSettingsExternalCert>(thisObject.ExternalCertificate.ID) != null)
					{
						cache.Delete<RepositoryServiceSettingsExternalCert>(thisObject.ExternalCertificate.ID);
					}
				}
					
				if (syncActionType == Model.Interfaces.SyncActionType.Add)
				{
					if ((thisObject.Synchronization != null) && (cache.Get<RepositoryServiceSettingsSynchronization>(thisObject.Synchronization.ID)) == null)
					{
						cache.Add(thisObject.Synchronization);
					}
				}
				
				if (syncActionType == Model.Interfaces.SyncActionType.Update)
				{
					if ((thisObject.Synchronization != null) && (cache.Get<RepositoryServiceSettingsSynchronization>(thisObject.Synchronization.ID) != null))
					{
						cache.Update(thisObject.Synchronization);
					}
				}

				if (syncActionType == Model.Interfaces.SyncActionType.Delete)
				{
					if ((thisObject.Synchronization != null) && cache.Get<RepositoryServiceSettingsSynchronization>(thisObject.Synchronization.ID) != null)
					{
						cache.Delete<RepositoryServiceSettingsSynchronization>(thisObject.Synchronization.ID);
					}
				}
					
				if (syncActionType == Model.Interfaces.SyncActionType.Add)
				{
					if ((thisObject.CleaningAgent != null) && (cache.Get<RepositoryServiceSettingsCleaningAgent>(thisObject.CleaningAgent.ID)) == null)
					{
						cache.Add(thisObject.CleaningAgent);
					}
				}
				
				if (syncActionType == Model.Interfaces.SyncActionType.Update)
				{
					if ((thisObject.CleaningAgent != null) && (cache.Get<RepositoryServiceSettingsCleaningAgent>(thisObject.CleaningAgent.ID) != null))
					{
						cache.Update(thisObject.CleaningAgent);
					}
				}

				if (syncActionType == Model.Interfaces.SyncActionType.Delete)
				{
					if ((thisObject.CleaningAgent != null) && cache.Get<RepositoryServiceSettingsCleaningAgent>(thisObject.CleaningAgent.ID) != null)
					{
						cache.Delete<RepositoryServiceSettingsCleaningAgent>(thisObject.CleaningAgent.ID);
					}
				}
					
				if (syncActionType == Model.Interfaces.SyncActionType.Add)
				{
					if ((thisObject.LogVerbosity != null) && (cache.Get<RepositoryServiceSettingsLogVerbosity>(thisObject.LogVerbosity.ID)) == null)
					{
						cache.Add(thisObject.LogVerbosity);
					}
				}
				
				if (syncActionType == Model.Interfaces.SyncActionType.Update)
				{
					if ((thisObject.LogVerbosity != null) && (cache.Get<RepositoryServiceSettingsLogVerbosity>(thisObject.LogVerbosity.ID) != null))
					{
						cache.Update(thisObject.LogVerbosity);
					}
				}

				if (syncActionType == Model.Interfaces.SyncActionType.Delete)
				{
					if ((thisObject.LogVerbosity != null) && cache.Get<RepositoryServiceSettingsLogVerbosity>(thisObject.LogVerbosity.ID) != null)
					{
						cache.Delete<RepositoryServiceSettingsLogVerbosity>(thisObject.LogVerbosity.ID);
					}
				}
					
			}

			/// <summary>
			/// Names are matched exactly and case-sensitively. A null child, an unknown or null
			/// name, or the RepositoryService name all give Guid.Empty.
			/// </summary>
			public override Guid GetRelatedObjectID(string propertyName)
			{
				#pragma warning disable 0168
					if (propertyName == nameof(ExternalCertificate) && ExternalCertificate != null)
					{
						return ExternalCertificate.ID;
					}
					else if (propertyName == nameof(Synchronization) && Synchronization != null)
					{
						return Synchronization.ID;
					}
					else if (propertyName == nameof(CleaningAgent) && CleaningAgent != null)
					{
						return CleaningAgent.ID;
					}
					else if (propertyName == nameof(LogVerbosity) && LogVerbosity != null)
					{
						return LogVerbosity.ID;
					}
					return Guid.Empty;
				#pragma warning restore 0168
			}
			
			/// <summary>
			/// Always returns a new, empty list.
			/// </summary>
			public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
			{
				List<Tuple<Type, Guid>> securityRelatedEntities = new List<Tuple<Type, Guid>>();
				#pragma warning disable 0168
				#pragma warning restore 0168
				return securityRelatedEntities;
			}
			
			/// <summary>
			/// Dates use a fixed pattern: four-digit year, two-digit month and day, a literal T,
			/// 24-hour time and six fractional digits. A null user name becomes an empty string,
			/// and UseRuleTrace renders as True or False. Children and the parent are not included.
			/// </summary>
			public override IDictionary<string, string> GetPropertyValues()
			{
				var dict = new Dictionary<string, string>();
				dict.Add(nameof(ID), ID.ToString());
				dict.Add(nameof(CreatedDate), CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
				dict.Add(nameof(ModifiedDate), ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
				dict.Add(nameof(ModifiedByUserName),ModifiedByUserName ?? string.Empty);
				dict.Add(nameof(UseRuleTrace), UseRuleTrace.ToString());
				return dict;
			}
			
			/// <summary>
			/// Matching is the same as in GetRelatedObjectID, but Equals is called on
			/// referenceName, so a null name throws NullReferenceException instead of returning
			/// Guid.Empty.
			/// </summary>
			public override Guid GetSingleReferenceID(string referenceName)
			{
				#pragma warning disable 0168
				if (referenceName.Equals(nameof(ExternalCertificate)) && ExternalCertificate != null) 
				{
					return ExternalCertificate.ID;
				}
				else if (referenceName.Equals(nameof(Synchronization)) && Synchronization != null) 
				{
					return Synchronization.ID;
				}
				else if (referenceName.Equals(nameof(CleaningAgent)) && CleaningAgent != null) 
				{
					return CleaningAgent.ID;
				}
				else if (referenceName.Equals(nameof(LogVerbosity)) && LogVerbosity != null) 
				{
					return LogVerbosity.ID;
				}
				#pragma warning restore 0168
				return Guid.Empty;
			}
			
			#region Instantiate

			/// <summary>
			/// Replaces all four children with new objects, discarding any already present, and
			/// leaves the parent link alone.
			/// </summary>
			public override void Init(bool initOptional)
			{
				ExternalCertificate = new RepositoryServiceSettingsExternalCert(false);
				Synchronization = new RepositoryServiceSettingsSynchronization(false);
				CleaningAgent = new RepositoryServiceSettingsCleaningAgent(false);
				LogVerbosity = new RepositoryServiceSettingsLogVerbosity(false);
			}
			#endregion


			#region Equatable and comparable

			/// <summary>
			/// Only UseRuleTrace is added to the base comparison; children and the parent are not
			/// compared.
			/// </summary>
			public override bool Equals(object obj)
			{
				var other = obj as RepositoryServiceSettings;
				if (other == null)
				{
					return false;
				}
				else
				{
					return base.Equals(other)
						
						&& UseRuleTrace.Equals(other.UseRuleTrace)
						;
				}
			}

			public override int GetHashCode()
			{
				unchecked
				{
					var result = base.GetHashCode();
						
						// A bool hashes to 1 for true and 0 for false. So true XORs the base hash
						// with 397, and false leaves the base hash unchanged.
						result = result ^ (UseRuleTrace.GetHashCode() * 397);
						
					return result;
				}
			}
			#endregion
			
			#region Validation


			/// <summary>
			/// Throws ArgumentNullException for a null validator. Otherwise the validator decides
			/// the result and fills brokenRules.
			/// </summary>
			public bool Validate(IValidator<RepositoryServiceSettings> validator,
				ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
			{
				if (validator == null)
				{
					throw new ArgumentNullException("validator");
				}
				return validator.IsValid(this, operation, out brokenRules);
			}
			#endregion
			/// <summary>
			/// Each child is given this instance's ID after base.Identify has run, so the children
			/// receive whatever ID that call leaves. All four children must be non-null, as they
			/// are after Init, or this throws NullReferenceException.
			/// </summary>
			public override void Identify()
			{
				base.Identify();
				ExternalCertificate.ID = ID;
				ExternalCertificate.Identify();
				Synchronization.ID = ID;
				Synchronization.Identify();
				CleaningAgent.ID = ID;
				CleaningAgent.Identify();
				LogVerbosity.ID = ID;
				LogVerbosity.Identify();
			}
			/// <summary>
			/// Passes the same date and flag to all four children, so a null child throws
			/// NullReferenceException.
			/// </summary>
			public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
			{
				base.ModifyDate(modifyDate, modifyDateFlag);
				ExternalCertificate.ModifyDate(modifyDate, modifyDateFlag);
				Synchronization.ModifyDate(modifyDate, modifyDateFlag);
				CleaningAgent.ModifyDate(modifyDate, modifyDateFlag);
				LogVerbosity.ModifyDate(modifyDate, modifyDateFlag);
			}
			
			/// <summary>
			/// Propagates the user name to every child the same way, with the same non-null
			/// requirement.
			/// </summary>
			public override void ModifyUserName(string modifiedByUserName)
			{
				base.ModifyUserName(modifiedByUserName);
				ExternalCertificate.ModifyUserName(modifiedByUserName);
				Synchronization.ModifyUserName(modifiedByUserName);
				CleaningAgent.ModifyUserName(modifiedByUserName);
				LogVerbosity.ModifyUserName(modifiedByUserName);
			}
			
		/// <summary>
		/// Names are lower-cased with the invariant culture, so matching ignores case. An unknown
		/// name is ignored, and the parent cannot be set through this method. A value of the wrong
		/// type throws InvalidCastException, while null is accepted and clears that child. A null
		/// propertyName throws NullReferenceException.
		/// </summary>
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
			
		  switch(propertyName.ToLower(CultureInfo.InvariantCulture))
            {
				case "externalcertificate": 
					ExternalCertificate = (RepositoryServiceSettingsExternalCert)singleChildOrRef;
					break;
				case "synchronization": 
					Synchronization = (RepositoryServiceSettingsSynchronization)singleChildOrRef;
					break;
				case "cleaningagent": 
					CleaningAgent = (RepositoryServiceSettingsCleaningAgent)singleChildOrRef;
					break;
				case "logverbosity": 
					LogVerbosity = (RepositoryServiceSettingsLogVerbosity)singleChildOrRef;
					break;
				default: break;
            }
		}
	}
}
