/*
 * Defines a repository entity for a reload task as a thin wrapper over an inner state object.
 * Every property setter first makes sure that inner object exists and, if it is frozen, replaces
 * it with a mutable copy before writing. ToImmutable turns a loaded entity into a cached form
 * whose references and lists are kept as ID lists tied to a cache, ToMutable goes back the other
 * way, and GetCopyFromCache shares the cached state. SyncRelatedCache and CacheChildRelation keep
 * related cached objects and custom-property children in step. Copy methods produce depth-limited
 * or shallow copies, and the remaining overrides feed equality, hashing, property dumps, security
 * lookups and rebuilding by property name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Interfaces;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using System.ComponentModel.DataAnnotations.Schema;


namespace Repository.Domain.Model
{
	#region ReloadTask

	/// <summary>
	/// Public members mirror fields of the inner object. Getters read innerObj directly, so they
	/// rely on a constructor having created it, while setters create it lazily when it is missing.
	/// </summary>
	[DataContract]
	[BaseObjectType(typeof(ITask))]
	[Resource(Name = "ReloadTask", FullName = "ReloadTask", Operations = Operations.All)]
	[AllowedSecurityActions(15L)]
	public class ReloadTask : AbstractRepositoryRootObject, ICopyable<ReloadTask>, IValidatable<ReloadTask>, ICustomPropertiesObject, ITask, IRebuildableEntity
    {

        /// <summary>
        /// Holds all of the task's state. Setters replace it with a mutable copy when it is frozen,
        /// ToImmutable builds a fresh one for the new entity, ToMutable wraps a mutable version in
        /// a new wrapper, and GetCopyFromCache makes two wrappers share one instance.
        /// </summary>
        InnerReloadTask innerObj;
        /// <summary>
        /// The cache lives on the inner object, so it travels with innerObj and is shared by any
        /// wrapper built over the same inner instance.
        /// </summary>
        ICachedEntity _cache { get { return innerObj._cache; } set { innerObj._cache = value; } }
        /// <summary>
        /// Guard for callers about to change state in place. It throws InvalidOperationException
        /// when the inner object is frozen, instead of making the silent copy the setters make.
        /// </summary>
        public void CheckIsMutable() { if (innerObj.Immutable) throw new InvalidOperationException("Immutable object is not abled to be updated."); }

        [Key, InCondensedAttribute, StandardProperty, DataMember(Name = "id")]
        public override Guid ID
        {
            get { return innerObj.ID; }
            // Pattern repeated by every setter: create the inner object if it is missing, and if
            // it is frozen, swap in its mutable copy so the write goes to the copy rather than to
            // the frozen instance.
            set
            {
                if (innerObj == null) innerObj = new InnerReloadTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.ID = value;
            }
        }
        
        /// <summary>
        /// The DefaultValue attributes on the standard properties match the constructor, which
        /// assigns DateTimeUtilities.SQLMinValue to both dates and an empty user name.
        /// </summary>
        [Required, StandardProperty, DataMember(Name = "createdDate"), DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime CreatedDate
        {
            get { return innerObj.CreatedDate; }
            set
            {
                if (innerObj == null) innerObj = new InnerReloadTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.CreatedDate = value;
            }
        }
        
        [Required, StandardProperty, DataMember(Name = "modifiedDate"), DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime ModifiedDate
        {
            get { return innerObj.ModifiedDate; }
            set
            {
                if (innerObj == null) innerObj = new InnerReloadTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.ModifiedDate = value;
            }
        }
        
        [Required, StandardProperty, MaxLength(), DataMember(Name = "modifiedByUserName"), DefaultValue("")]
        public override string ModifiedByUserName
        {
            get { return innerObj.ModifiedByUserName; }
            set
            {
                if (innerObj == null) innerObj = new InnerReloadTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.ModifiedByUserName = value;
            }
        }

        /// <summary>
        /// The ID-list helpers forward straight to the inner object without the copy-on-write swap
        /// the setters do, so they act on the instance this wrapper holds even when it is frozen.
        /// SyncRelatedCache calls the same kind of method on cached Tag and Operational objects.
        /// </summary>
        public void CustomPropertiesIdsAddId(Guid id) { innerObj.CustomPropertiesIdsAddId(id); }
        public void CustomPropertiesIdsDeleteId(Guid id) { innerObj.CustomPropertiesIdsDeleteId(id); }
        

        /// <summary>
        /// Child collection owned by this task. Identify, ModifyDate and ModifyUserName cascade to
        /// it, and CacheChildRelation pushes it to the cache.
        /// </summary>
        [Child, DataMember(Name = "customProperties")]
        public virtual List<CustomPropertyValue> CustomProperties
        {
            get { return innerObj.CustomProperties; }
            set
            {
                if (innerObj == null) innerObj = new InnerReloadTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.CustomProperties = value;
            }
        }

        /// <summary>
        /// Sets only the stored App ID on the inner object, with no mutable swap.
        /// </summary>
        public void AppIdSetId(Guid id) { innerObj.AppIdSetId(id); }
        
        /// <summary>
        /// Reference listed in GetSecurityRelatedEntities and resolvable by name through
        /// GetRelatedObjectID, GetSingleReferenceID and SetSingleChildOrRef.
        /// </summary>
        [Reference(), SecurityAccessibleAttribute, DataMember(Name = "app")]
        public virtual App App
        {
            get { return innerObj.App; }
            set
            {
                if (innerObj == null) innerObj = new InnerReloadTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.App = value;
            }
        }

		
		[IsOptional, DataMember(Name = "isManuallyTriggered"), DefaultValue(false)]
        public virtual Boolean IsManuallyTriggered
        {
            get { return innerObj.IsManuallyTriggered; }
            set
            {
                if (innerObj == null) innerObj = new InnerReloadTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.IsManuallyTriggered = value;
            }
        }

        public void OperationalIdSetId(Guid id) { innerObj.OperationalIdSetId(id); }
        
        /// <summary>
        /// Reference like App, but not reported by GetSecurityRelatedEntities. In the cached form
        /// only its ID is kept, and SyncRelatedCache registers this task in its ReloadTasks ID
        /// list.
        /// </summary>
        [Reference(), IsOptional, InCondensedAttribute, DataMember(Name = "operational")]
        public virtual ReloadTaskOperational Operational
        {
            get { return innerObj.Operational; }
            set
            {
                if (innerObj == null) innerObj = new InnerReloadTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.Operational = value;
            }
        }

		
		[IsOptional, DataMember(Name = "isPartialReload"), DefaultValue(false)]
        public virtual Boolean IsPartialReload
        {
            get { return innerObj.IsPartialReload; }
            set
            {
                if (innerObj == null) innerObj = new InnerReloadTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.IsPartialReload = value;
            }
        }
        
        [Required, InCondensedAttribute, SecurityAccessible(), MaxLength(500), DataMember(Name = "name"), DefaultValue("")]
        public virtual String Name
        {
            get { return innerObj.Name; }
            set
            {
                if (innerObj == null) innerObj = new InnerReloadTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.Name = value;
            }
        }

		
		/// <summary>
		/// Not assigned by the constructor. It is copied by every copy path and compared in Equals,
		/// but left out of GetPropertyValues.
		/// </summary>
		[IsOptional, InCondensedAttribute, DataMember(Name = "taskType")]
        public virtual TaskTypeEnum TaskType
        {
            get { return innerObj.TaskType; }
            set
            {
                if (innerObj == null) innerObj = new InnerReloadTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.TaskType = value;
            }
        }
        
        [IsOptional, InCondensedAttribute, DataMember(Name = "enabled"), DefaultValue(true)]
        public virtual Boolean Enabled
        {
            get { return innerObj.Enabled; }
            set
            {
                if (innerObj == null) innerObj = new InnerReloadTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.Enabled = value;
            }
        }
        
        /// <summary>
        /// Defaults to 1440 both in the attribute and in the constructor; this class makes no range
        /// check on it.
        /// </summary>
        [Required, InCondensedAttribute, DataMember(Name = "taskSessionTimeout"), DefaultValue(1440)]
        public virtual Int32 TaskSessionTimeout
        {
            get { return innerObj.TaskSessionTimeout; }
            set
            {
                if (innerObj == null) innerObj = new InnerReloadTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.TaskSessionTimeout = value;
            }
        }
        
        [Required, InCondensedAttribute, DataMember(Name = "maxRetries"), DefaultValue(0)]
        public virtual Int32 MaxRetries
        {
            get { return innerObj.MaxRetries; }
            set
            {
                if (innerObj == null) innerObj = new InnerReloadTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.MaxRetries = value;
            }
        }

        public void TagsIdsAddId(Guid id) { innerObj.TagsIdsAddId(id); }
        public void TagsIdsDeleteId(Guid id) { innerObj.TagsIdsDeleteId(id); }
        

        /// <summary>
        /// Reference list that GetScalarCopy copies only when refDepth is nonzero. The cached form
        /// stores it as TagsIds, and SyncRelatedCache adds this task's ID to, or removes it from,
        /// each cached Tag.
        /// </summary>
        [Reference(), IsOptional, DataMember(Name = "tags")]
        public virtual List<Tag> Tags
        {
            get { return innerObj.Tags; }
            set
            {
                if (innerObj == null) innerObj = new InnerReloadTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.Tags = value;
            }
        }

        /// <summary>
        /// The navigational lists from here on are never copied by GetScalarCopy, which resets them
        /// to empty. GetFullCopy and CopyNavigationalProperties share them as the same list
        /// instances, and they enter the cached form only when ToImmutable is called with
        /// includeNavigational.
        /// </summary>
        [Navigational]
        public virtual List<CompositeEvent> CompositeEvents
        {
            get { return innerObj.CompositeEvents; }
            set
            {
                if (innerObj == null) innerObj = new InnerReloadTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.CompositeEvents = value;
            }
        }

        public void CompositeEventsIdsAddId(Guid id) { innerObj.CompositeEventsIdsAddId(id); }
        public void CompositeEventsIdsDeleteId(Guid id) { innerObj.CompositeEventsIdsDeleteId(id); }
        

        [Navigational]
        public virtual List<CompositeEventRule> CompositeEventRules
        {
            get { return innerObj.CompositeEventRules; }
            set
            {
                if (innerObj == null) innerObj = new InnerReloadTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.CompositeEventRules = value;
            }
        }

        public void CompositeEventRulesIdsAddId(Guid id) { innerObj.CompositeEventRulesIdsAddId(id); }
        public void CompositeEventRulesIdsDeleteId(Guid id) { innerObj.CompositeEventRulesIdsDeleteId(id); }
        

        [Navigational]
        public virtual List<ExecutionSession> ExecutionSessions
        {
            get { return innerObj.ExecutionSessions; }
            set
            {
                if (innerObj == null) innerObj = new InnerReloadTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.ExecutionSessions = value;
            }
        }

        public void ExecutionSessionsIdsAddId(Guid id) { innerObj.ExecutionSessionsIdsAddId(id); }
        public void ExecutionSessionsIdsDeleteId(Guid id) { innerObj.ExecutionSessionsIdsDeleteId(id); }
        

        [Navigational]
        public virtual List<SchemaEvent> SchemaEvents
        {
            get { return innerObj.SchemaEvents; }
            set
            {
                if (innerObj == null) innerObj = new InnerReloadTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.SchemaEvents = value;
            }
        }

        public void SchemaEventsIdsAddId(Guid id) { innerObj.SchemaEventsIdsAddId(id); }
        public void SchemaEventsIdsDeleteId(Guid id) { innerObj.SchemaEventsIdsDeleteId(id); }
        

        [Navigational]
        public virtual List<SystemNotification> SystemNotifications
        {
            get { return innerObj.SystemNotifications; }
            set
            {
                if (innerObj == null) innerObj = new InnerReloadTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.SystemNotifications = value;
            }
        }

        public void SystemNotificationsIdsAddId(Guid id) { innerObj.SystemNotificationsIdsAddId(id); }
        public void SystemNotificationsIdsDeleteId(Guid id) { innerObj.SystemNotificationsIdsDeleteId(id); }
        
                
        /// <summary>
        /// Creates the inner object first because the getters used later depend on it, then runs
        /// each setter so the defaults match the DefaultValue attributes. Every list starts empty
        /// rather than null.
        /// </summary>
        public ReloadTask() {
	        innerObj = new InnerReloadTask();
	        this.ID  = default(System.Guid); 
	        this.CreatedDate  = DateTimeUtilities.SQLMinValue; 
	        this.ModifiedDate  = DateTimeUtilities.SQLMinValue; 
	        this.ModifiedByUserName  = ""; 
	        CustomProperties = new List<CustomPropertyValue>();
	        this.IsManuallyTriggered = false; 
	        this.IsPartialReload = false; 
	        this.Name = ""; 
	        this.Enabled = true; 
	        this.TaskSessionTimeout = 1440; 
	        this.MaxRetries = 0; 
	        Tags = new List<Tag>();
	        CompositeEvents = new List<CompositeEvent>();
	        CompositeEventRules = new List<CompositeEventRule>();
	        ExecutionSessions = new List<ExecutionSession>();
	        SchemaEvents = new List<SchemaEvent>();
	        SystemNotifications = new List<SystemNotification>();
		}
		
		/// <summary>
		/// Builds an unpopulated instance, then lets the base class copy values from the given
		/// repository object into it.
		/// </summary>
		public ReloadTask(IRepositoryObject repositoryObject) : this(false) { base.Copy(repositoryObject, this); }
		    
        public ReloadTask(bool populateExtensively)
            : this()
		{
		    // Init is empty in this class, so this call has no effect here.
		    Init(false);

		    // Adds one placeholder of each related object: a single CustomPropertyValue also built
		    // with populateExtensively set, a new App, a new Operational and one Tag.
		    if (populateExtensively)
		    {
				CustomProperties.Add(new CustomPropertyValue(populateExtensively));
				this.App = new App();
			    Operational = new ReloadTaskOperational();
				Tags.Add(new Tag());
			}
        }
        /// <summary>
        /// Writes source's values into this instance by passing it as the target. True for
        /// includeRefsAndChildren maps to depth -1 on both axes, which never reaches zero when
        /// decremented, so references and children are followed without limit. False maps to 0 and
        /// drops them.
        /// </summary>
        public void CopyFrom(ReloadTask source, bool includeStandardProperties = false, bool includeRefsAndChildren = false) { source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this); }
        public ReloadTask GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false) { return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0); }
        public ReloadTask GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
        }
        /// <summary>
        /// refDepth 0 sets App and Operational to null and Tags to empty, and childDepth 0 empties
        /// CustomProperties; otherwise each nested call gets refDepth - 1 or childDepth - 1. For
        /// example, refDepth 1 copies App, but App's own copy gets refDepth 0 and so drops its
        /// references. The same instanceCache is passed to every nested call.
        /// </summary>
        internal ReloadTask GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, ReloadTask target = null)
        {
			// A supplied target is filled in place, which is how CopyFrom and the cache callbacks
			// reuse an existing instance.
			ReloadTask dst = target ?? new ReloadTask();
			
            
            // ID, dates and user name are copied only on request, so a default scalar copy keeps
            // the target's own identity.
            if (includeStandardProperties)
            {
                dst.ID = this.ID;
                dst.CreatedDate = this.CreatedDate;
                dst.ModifiedDate = this.ModifiedDate;
                dst.ModifiedByUserName = this.ModifiedByUserName;
            }

            
            dst.IsManuallyTriggered = this.IsManuallyTriggered; 
            dst.IsPartialReload = this.IsPartialReload; 
            dst.Name = this.Name; 
            dst.TaskType = this.TaskType; 
            dst.Enabled = this.Enabled; 
            dst.TaskSessionTimeout = this.TaskSessionTimeout; 
            dst.MaxRetries = this.MaxRetries; 

            // references
			dst.App = refDepth == 0 ? null : instanceCache.GetOrAdd<App>(this.App, src => { this.App?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, src); });
			// As with App, the cache hands the callback an instance, and GetScalarCopy fills it as
			// the target. The null-conditional call skips copying when Operational is null.
			dst.Operational = refDepth == 0 ? null : instanceCache.GetOrAdd(Operational, src => { Operational?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, src); });

            // lists
			dst.Tags = (refDepth == 0 ? null : Tags?.Select(src =>
				instanceCache.GetOrAdd<Tag>(src, dst2 =>
					src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst2)))?.ToList()) ?? new List<Tag>();
			// Children follow childDepth but pass refDepth unchanged, and they are created fresh
			// with a null target rather than through the instance cache. A null list or depth 0
			// ends as an empty list.
			dst.CustomProperties = (childDepth == 0 ? null : CustomProperties?.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1, null))?.ToList()) ?? new List<CustomPropertyValue>();

			// Navigational lists are never copied here; the copy always gets empty lists.
			dst.CompositeEvents = new List<CompositeEvent>();
			dst.CompositeEventRules = new List<CompositeEventRule>();
			dst.ExecutionSessions = new List<ExecutionSession>();
			dst.SchemaEvents = new List<SchemaEvent>();
			dst.SystemNotifications = new List<SystemNotification>();



            return dst;
		}
		
		/// <summary>
		/// Makes a shallow copy. CustomProperties and Tags get new lists holding the same element
		/// objects, App and Operational are the same objects, and the navigational lists and
		/// Privileges are the very same instances, so changes to them show in both tasks.
		/// </summary>
		public ReloadTask GetFullCopy()
		{
		    var dst = new ReloadTask
		    {
		        ID = this.ID,
		        CreatedDate = this.CreatedDate,
		        ModifiedDate = this.ModifiedDate,
		        ModifiedByUserName = this.ModifiedByUserName
		    };

		    // child objects
		    dst.CustomProperties.AddRange(this.CustomProperties);

            //scalar objects
            dst.App = this.App;
            dst.IsManuallyTriggered = this.IsManuallyTriggered;
            dst.Operational = this.Operational;
            dst.IsPartialReload = this.IsPartialReload;
            dst.Name = this.Name;
            dst.TaskType = this.TaskType;
            dst.Enabled = this.Enabled;
            dst.TaskSessionTimeout = this.TaskSessionTimeout;
            dst.MaxRetries = this.MaxRetries;

            // lists
            dst.Tags.AddRange(this.Tags);
            dst.CompositeEvents = this.CompositeEvents;
            dst.CompositeEventRules = this.CompositeEventRules;
            dst.ExecutionSessions = this.ExecutionSessions;
            dst.SchemaEvents = this.SchemaEvents;
            dst.SystemNotifications = this.SystemNotifications;
            
            dst.Privileges = this.Privileges;

            return dst;
		}
		
        /// <summary>
        /// Returns this when the task is already frozen. Otherwise it needs a cache from the
        /// argument or from the current inner object, and throws the exception built by
        /// InMemoryMissingCacheObjectException when neither exists.
        /// </summary>
        public ReloadTask ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            if (innerObj.Immutable == true) return this;
            if (cache == null && this._cache == null) { throw InMemoryMissingCacheObjectException("ReloadTask"); }
            var entityToAdd = new ReloadTask();
            // The constructor's inner object is replaced at once by a bare one. Reference and list
            // objects are then never set; only their ID forms are filled below.
            entityToAdd.innerObj = new InnerReloadTask();
                entityToAdd.innerObj._cache = cache != null ? cache : _cache;

            
            
            // Standard properties go through the setters, which works because the new inner object
            // stays mutable until the end.
            entityToAdd.ID = this.ID;
	        
            
            entityToAdd.CreatedDate = this.CreatedDate;
	        
            
            entityToAdd.ModifiedDate = this.ModifiedDate;
	        
            
            entityToAdd.ModifiedByUserName = this.ModifiedByUserName;
	        
            // References and lists are stored only as IDs taken from the loaded objects. A null
            // list yields an empty ID list.
            entityToAdd.innerObj.CustomPropertiesIds = new List<Guid>();
			
			if (innerObj.Immutable == false)
			{
			    if (CustomProperties != null)
				    entityToAdd.innerObj.CustomPropertiesIds.AddRange(CustomProperties.Select(x => x.ID));
			}
			else
			{
			    entityToAdd.innerObj.CustomPropertiesIds.AddRange(innerObj.CustomPropertiesIds);
			}




            
			if (innerObj.Immutable == false)
			{
				// A null App leaves AppId unset on the new inner object.
				if (this.App != null)
				    entityToAdd.innerObj.AppId = this.App.ID;
			}
			else
			{
				entityToAdd.innerObj.AppId = innerObj.AppId;
			}
	        
            
            entityToAdd.innerObj.IsManuallyTriggered = this.IsManuallyTriggered;
	        
            
			if (innerObj.Immutable == false)
			{
				if (Operational != null)
				    entityToAdd.innerObj.OperationalId = Operational.ID;
			}
			else
			{
				entityToAdd.innerObj.OperationalId = innerObj.OperationalId;
			}
	        
            
            entityToAdd.innerObj.IsPartialReload = this.IsPartialReload;
	        
            
            entityToAdd.innerObj.Name = this.Name;
	        
            
            entityToAdd.innerObj.TaskType = this.TaskType;
	        
            
            entityToAdd.innerObj.Enabled = this.Enabled;
	        
            
            entityToAdd.innerObj.TaskSessionTimeout = this.TaskSessionTimeout;
	        
            
            entityToAdd.innerObj.MaxRetries = this.MaxRetries;
	        
            entityToAdd.innerObj.TagsIds = new List<Guid>();
			
			if (innerObj.Immutable == false)
			{
			    if (Tags != null)
				    entityToAdd.innerObj.TagsIds.AddRange(Tags.Select(x => x.ID));
			}
			else
			{
			    entityToAdd.innerObj.TagsIds.AddRange(innerObj.TagsIds);
			}




            // The navigational ID lists always exist, empty unless includeNavigational is true, so
            // readers never meet null.
            entityToAdd.innerObj.CompositeEventsIds = new List<Guid>();
            entityToAdd.innerObj.CompositeEventRulesIds = new List<Guid>();
            entityToAdd.innerObj.ExecutionSessionsIds = new List<Guid>();
            entityToAdd.innerObj.SchemaEventsIds = new List<Guid>();
            entityToAdd.innerObj.SystemNotificationsIds = new List<Guid>();
            if (includeNavigational)
            {
				if (innerObj.Immutable == false)
				{
				    if (CompositeEvents != null)
					    entityToAdd.innerObj.CompositeEventsIds.AddRange(CompositeEvents.Select(x => x.ID));
				}
				else
				{
				    entityToAdd.innerObj.CompositeEventsIds.AddRange(innerObj.CompositeEventsIds);
				}

				if (innerObj.Immutable == false)
				{
				    if (CompositeEventRules != null)
					    entityToAdd.innerObj.CompositeEventRulesIds.AddRange(CompositeEventRules.Select(x => x.ID));
				}
				else
				{
				    entityToAdd.innerObj.CompositeEventRulesIds.AddRange(innerObj.CompositeEventRulesIds);
				}

				if (innerObj.Immutable == false)
				{
				    if (ExecutionSessions != null)
					    entityToAdd.innerObj.ExecutionSessionsIds.AddRange(ExecutionSessions.Select(x => x.ID));
				}
				else
				{
				    entityToAdd.innerObj.ExecutionSessionsIds.AddRange(innerObj.ExecutionSessionsIds);
				}

				if (innerObj.Immutable == false)
				{
				    if (SchemaEvents != null)
					    entityToAdd.innerObj.SchemaEventsIds.AddRange(SchemaEvents.Select(x => x.ID));
				}
				else
				{
				    entityToAdd.innerObj.SchemaEventsIds.AddRange(innerObj.SchemaEventsIds);
				}

				if (innerObj.Immutable == false)
				{
				    if (SystemNotifications != null)
					    entityToAdd.innerObj.SystemNotificationsIds.AddRange(SystemNotifications.Select(x => x.ID));
				}
				else
				{
				    entityToAdd.innerObj.SystemNotificationsIds.AddRange(innerObj.SystemNotificationsIds);
				}
            }

            // The entity is frozen only after every field is set, since the setters above would
            // otherwise swap in a mutable copy.
            entityToAdd.innerObj.Immutable = true;
            return entityToAdd;
        }
        /// <summary>
        /// Returns this when already mutable. Otherwise it wraps a mutable version of the inner
        /// object in a new wrapper, and this wrapper keeps its frozen inner object.
        /// </summary>
        public ReloadTask ToMutable()
        {
            if (innerObj.Immutable == false) return this;
            return new ReloadTask { innerObj = this.innerObj.ToMutable() };
        }
        /// <summary>
        /// Wraps the same inner object, so the result shares frozen state and cache with this one.
        /// Its first setter call then moves it to a mutable copy.
        /// </summary>
        public ReloadTask GetCopyFromCache()
        {
            return new ReloadTask { innerObj = this.innerObj };
        }
        /// <summary>
        /// Casts source to ReloadTask, throwing InvalidCastException for another type, and shares
        /// its five navigational list instances. A null source does nothing.
        /// </summary>
        public void CopyNavigationalProperties(Object source)
        {
            if (source != null)
            {
                ReloadTask srcObj = (ReloadTask)source;
                this.CompositeEvents = srcObj.CompositeEvents;
                this.CompositeEventRules = srcObj.CompositeEventRules;
                this.ExecutionSessions = srcObj.ExecutionSessions;
                this.SchemaEvents = srcObj.SchemaEvents;
                this.SystemNotifications = srcObj.SystemNotifications;
            }
        }
#region SyncRelatedCache
        /// <summary>
        /// Only valid on a frozen, cached task, since it walks the ID lists that ToImmutable fills.
        /// Add sets back-links in related cached objects and Delete clears them; other action types
        /// change nothing. IDs not found in the cache are skipped.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (innerObj.Immutable == false) throw new Exception("Invalid operation. SyncRelatedCache for ReloadTask is only for cached objects.");
            if (_cache == null) throw new Exception("Object not in cache.");
			foreach (Guid customPropertiesId in innerObj.CustomPropertiesIds)
			{
				var customPropertyValue = _cache.Get<CustomPropertyValue>(customPropertiesId);
				if (customPropertyValue != null)
				{
				    if (syncActionType == SyncActionType.Add)
				    {
                        // Each cached child points back at this task; on Delete the link is reset
                        // to Guid.Empty.
                        customPropertyValue.ReloadTaskIdSetId(this.ID);
				    }
				    else if (syncActionType == SyncActionType.Delete)
				    {
                        customPropertyValue.ReloadTaskIdSetId(Guid.Empty);
					}
				}
			}
			// Operational and Tags each keep a list of task IDs, so this task's ID is added to or
			// removed from those lists.
			var operationalId = _cache.Get<ReloadTaskOperational>(innerObj.OperationalId);
			if (operationalId != null)
			{
				if (syncActionType == SyncActionType.Add)
				{
					operationalId.ReloadTasksIdsAddId(this.ID);
				}
				else if (syncActionType == SyncActionType.Delete)
				{
					operationalId.ReloadTasksIdsDeleteId(this.ID);
				}
			}

			foreach (Guid tagId in innerObj.TagsIds)
			{
				var tag = _cache.Get<Tag>(tagId);
				if (tag != null)
				{
				    if (syncActionType == SyncActionType.Add)
				    {
						tag.ReloadTasksIdsAddId(this.ID);
				    }
				    else if (syncActionType == SyncActionType.Delete)
				    {
						tag.ReloadTasksIdsDeleteId(this.ID);
					}
				}
			}



        }
#endregion


        /// <summary>
        /// Keeps CustomPropertyValue children in the cache in step with entityObject, which must be
        /// a ReloadTask. dbObject is used only for Update and may be null.
        /// </summary>
        public void CacheChildRelation(
		    Object entityObject,
		    ICachedEntity cache,
		    SyncActionType syncActionType,
		    Object dbObject)
        {
            ReloadTask newEntity = (ReloadTask)entityObject;
            switch (syncActionType)
            {                
                 case SyncActionType.Add:
                    // Add skips children that are already cached, so none is added twice.
                    foreach (CustomPropertyValue child in newEntity.CustomProperties)
                    {
                        if (cache.Get<CustomPropertyValue>(child.ID) == null)
                        {
                            cache.Add<CustomPropertyValue>(child);
                        }
                    }
                    break;
                case SyncActionType.Update:
                    // Update writes every current child, then deletes cached children that
                    // dbObject still has but entityObject no longer lists. For example, with db
                    // children A and B and new children B and C, B and C are updated and A is
                    // deleted.
                    IList<Guid> existingIds = new List<Guid>();

					foreach (var child in newEntity.CustomProperties)
					{
						cache.Update<CustomPropertyValue>(child);
						existingIds.Add(child.ID);
					}

					// Without dbObject, removed children are not detected and stay cached.
					if (dbObject != null)
					{
						var dbProperties = ((ReloadTask)dbObject).CustomProperties
                            .Where(x => !existingIds.Contains(x.ID))
                            .Select(x => x.ID)
                            .ToList();
						foreach (var id in dbProperties)
						{
							cache.Delete<CustomPropertyValue>(id);
						}
					}
                    break;
                 case SyncActionType.Delete:
                     // Delete removes only children that are present in the cache.
                     foreach (CustomPropertyValue child in newEntity.CustomProperties)
                     {
                         if (cache.Get<CustomPropertyValue>(child.ID) != null)
                         {
                             cache.Delete<CustomPropertyValue>(child.ID);
                         }
                     }
                     break;
                default:
                     break;
            }
        }

		/// <summary>
		/// Matches names exactly and case-sensitively. Unknown names or a null reference give
		/// Guid.Empty.
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			switch (propertyName)
			{
				case "App":
					if (App != null)
						return App.ID;
					break;
				case "Operational":
					if (Operational != null)
						return Operational.ID;
					break;


			}
			return Guid.Empty;
		}






        /// <summary>
        /// Only CustomProperties and App are reported; Operational and Tags are not included.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            List<Tuple<Type, Guid>> ret = new List<Tuple<Type, Guid>>();

            if (CustomProperties != null) ret.AddRange(CustomProperties.Select(x => new Tuple<Type, Guid>(typeof(CustomPropertyValue), x.ID)));
            if (App != null) ret.Add(new Tuple<Type, Guid>(typeof(App), App.ID));

            return ret;
        }
        /// <summary>
        /// Dates use a fixed format in which T is copied literally and six fractional-second digits
        /// follow. Null strings become empty, and a null App or Operational gives an empty ID
        /// value. TaskType and Tags are not included.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("ID", this.ID.ToString());
            dictionary.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            dictionary.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			dictionary.Add("ModifiedByUserName", this.ModifiedByUserName ?? string.Empty);
			dictionary.Add("IsManuallyTriggered", this.IsManuallyTriggered.ToString());
			dictionary.Add("IsPartialReload", this.IsPartialReload.ToString());
			dictionary.Add("Name", this.Name ?? string.Empty);
			dictionary.Add("Enabled", this.Enabled.ToString());
			dictionary.Add("TaskSessionTimeout", this.TaskSessionTimeout.ToString());
			dictionary.Add("MaxRetries", this.MaxRetries.ToString());

			dictionary.Add("App.ID", this.App != null ? this.App.ID.ToString() : string.Empty);
			dictionary.Add("Operational.ID", this.Operational != null ? this.Operational.ID.ToString() : string.Empty);

            return dictionary;
        }
        /// <summary>
        /// Same lookup as GetRelatedObjectID: exact, case-sensitive names, and Guid.Empty
        /// otherwise.
        /// </summary>
        public override Guid GetSingleReferenceID(string referenceName)
        {
            if (referenceName.Equals("App") && App != null)
                return App.ID;
			if (referenceName.Equals("Operational") && Operational != null)
				return Operational.ID;
            return Guid.Empty;
        }
		/// <summary>
		/// Empty here, so the constructor's Init(false) call does nothing.
		/// </summary>
		public override void Init(bool initOptional)
		{
		}
		
		/// <summary>
		/// Equal when the base comparison holds and all scalar task fields match; references,
		/// children and lists play no part.
		/// </summary>
		public override bool Equals(object obj)
        {
			
            var other = obj as ReloadTask;
            if (other == null) return false;
			return (
			    base.Equals(other) && 
                this.IsManuallyTriggered.Equals(other.IsManuallyTriggered) &&
				this.IsPartialReload.Equals(other.IsPartialReload) &&
				(this.Name == null ? other.Name == null : this.Name.Equals(other.Name)) &&
				this.TaskType.Equals(other.TaskType) &&
				this.Enabled.Equals(other.Enabled) &&
				this.TaskSessionTimeout.Equals(other.TaskSessionTimeout) &&
				this.MaxRetries.Equals(other.MaxRetries) &&
                true);
			
        }
        /// <summary>
        /// Combines the base hash by XOR with each scalar field's hash multiplied by 397. Int
        /// hashes are the value itself, so a TaskSessionTimeout of 1440 contributes 571680, and
        /// each bool contributes 397 when true and 0 when false. It uses the same fields as Equals,
        /// so equal tasks hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode() ^ 
                ((this.IsManuallyTriggered.GetHashCode() * 397) ^ 
				(this.IsPartialReload.GetHashCode() * 397) ^ 
				((this.Name != null ? this.Name.GetHashCode() : 0) * 397) ^ 
				(this.TaskType.GetHashCode() * 397) ^ 
				(this.Enabled.GetHashCode() * 397) ^ 
				(this.TaskSessionTimeout.GetHashCode() * 397) ^ 
				(this.MaxRetries.GetHashCode() * 397) ^ 
                0);
        }
        /// <summary>
        /// Throws ArgumentNullException for a null validator. Otherwise the validator alone decides
        /// the result and fills brokenRules.
        /// </summary>
        public Boolean Validate(IValidator<ReloadTask> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            if (validator == null)
                throw new ArgumentNullException("validator");
            return validator.IsValid(this, operation, out brokenRules);
        }

        /// <summary>
        /// Identifies the task itself, then each CustomProperties child; Tags, App and Operational
        /// are not touched.
        /// </summary>
        public override void Identify()
        {
            base.Identify();
			foreach (var item in CustomProperties)
			{
				item.Identify();
			}




        }

        /// <summary>
        /// Stamps this task and each custom property child with the same date and flag.
        /// </summary>
        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);

			foreach (var item in CustomProperties)

			{
			    item.ModifyDate(modifyDate, modifyDateFlag);
			}




        }

        /// <summary>
        /// Sets the user name on the task and on every custom property child.
        /// </summary>
        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);

			foreach (var item in CustomProperties)

			{
			    item.ModifyUserName(modifiedByUserName);
			}




        }

        /// <summary>
        /// The name is matched case-insensitively through invariant lowercasing. The object is cast
        /// to the property's type, throwing InvalidCastException if it is another type, and unknown
        /// names are ignored.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            switch (propertyName.ToLower(CultureInfo.InvariantCulture))
            {
				case "app":
					App = (App)singleChildOrRef;
					break;

				case "operational":
					Operational = (ReloadTaskOperational)singleChildOrRef;
					break;
            default:
                    break;
            }
        }

    }
    #endregion

}
