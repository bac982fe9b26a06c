/*
 * Defines a repository entity for a task that runs an external program, with a path, parameters,
 * name, task type, timeout and retry settings, links to a user, an operational record, tags and
 * custom property values, plus four navigational lists. All state lives in one inner object. Every
 * getter reads from it, and every setter first replaces an immutable inner object with the one its
 * ToMutable returns. ToImmutable turns an instance into a cached form whose links are ID lists,
 * and SyncRelatedCache then uses those IDs to update back-links on related cached entities.
 * GetScalarCopy makes depth-limited copies, and GetFullCopy reuses the related objects themselves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Attributes;
using Repository.Domain.Validation;

namespace Repository.Domain.Model
{
        /// <summary>
        /// The class keeps no data of its own beyond innerObj. Replacing that one field, as
        /// ToMutable and GetCopyFromCache do, therefore changes every property at once.
        /// </summary>
        [DataContract]
        [BaseObjectType(typeof(ITask))]
        [Resource(Name = "ExternalProgramTask", FullName = "ExternalProgramTask", Operations = Operations.All)]
        [AllowedSecurityActions(15L)]
	public class ExternalProgramTask : AbstractRepositoryRootObject, ICopyable<ExternalProgramTask>, IValidatable<ExternalProgramTask>, ICustomPropertiesObject, ITask, IRebuildableEntity
	{
		// Internal Object
		private InnerExternalProgramTask innerObj;
		/// <summary>
		/// The cache link is stored on the inner object, so it moves with innerObj whenever that
		/// field is replaced.
		/// </summary>
		private ICachedEntity _cache { get { return innerObj._cache; } set { innerObj._cache = value; } }
		/// <summary>
		/// None of the property setters in this class call this. They switch to a mutable inner
		/// object instead of throwing.
		/// </summary>
		public void CheckIsMutable() { if (innerObj.Immutable) throw new InvalidOperationException("Immutable object is not abled to be updated."); }

		#region Scalar Properties
        
        /// <summary>
        /// Gets or sets the object identifier.
        /// </summary>
        /// <value>
        /// The object identifier.
        /// </value>
        [Key]
	    [InCondensed]
        [StandardProperty]
        [DataMember(Name = "id")]
        public override Guid ID
        {
            get
            {
				// Getters have no null guard, unlike setters. Every constructor assigns innerObj
				// before any property is read.
				return innerObj.ID;
            } 
            set 
            {
            	// The setter creates the inner object only if it is missing. This matters for
            	// object initializers that assign innerObj later.
            	if (innerObj == null) innerObj = new InnerExternalProgramTask();
                // The swap happens before the write. A cached, immutable inner object that other
                // wrappers may share is therefore never edited through this setter.
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
            	innerObj.ID = value; 
			}
        }

        /// <summary>
        /// Date and Time when entity is created
        /// </summary>
        /// <value>
        /// The created date.
        /// </value>
        [Required]
        [StandardProperty]
        [DataMember(Name = "createdDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime CreatedDate
        {
            get
            {
				return innerObj.CreatedDate;
            } 
            set 
            {
            	if (innerObj == null) innerObj = new InnerExternalProgramTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
            	innerObj.CreatedDate = value; 
			}
        }

        /// <summary>
        /// Date and time when entity is modified
        /// </summary>
        /// <value>
        /// The modified date.
        /// </value>
        [Required]
        [StandardProperty]
        [DataMember(Name = "modifiedDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime ModifiedDate
        {
            get
            {
				return innerObj.ModifiedDate;
            } 
            set 
            {
            	if (innerObj == null) innerObj = new InnerExternalProgramTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
            	innerObj.ModifiedDate = value; 
			}
        }

        /// <summary>
        /// Windows session user name that modified entity
        /// </summary>
        /// <value>
        /// The name of the modified by user.
        /// </value>
        [Required]
        [StandardProperty]
        [MaxLength]
        [DataMember(Name = "modifiedByUserName")]
        [DefaultValue("")]
        public override string ModifiedByUserName
        {
            get
            {
				return innerObj.ModifiedByUserName;
            } 
            set 
            {
            	if (innerObj == null) innerObj = new InnerExternalProgramTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
            	innerObj.ModifiedByUserName = value; 
			}
        }

        /// <summary>
        /// These ID helpers act on the inner object directly and skip the immutable-to-mutable
        /// swap. That lets cache synchronisation on a related entity edit the link lists of a
        /// cached instance in place.
        /// </summary>
        public void CustomPropertiesIdsAddId(Guid id) => innerObj.CustomPropertiesIdsAddId(id);
        public void CustomPropertiesIdsDeleteId(Guid id) => innerObj.CustomPropertiesIdsDeleteId(id);

        
        /// <summary>
        /// Gets or sets the multiple <see cref="Repository.Domain.Model.CustomPropertyValue"/> objects.
        /// </summary>
        /// <value>
        /// The <see cref="Repository.Domain.Model.CustomPropertyValue"/> objects.
        /// </value>
        [Child]
        [DataMember(Name = "customProperties")]
        public virtual List<CustomPropertyValue> CustomProperties
        {
            get
            {
				return innerObj.CustomProperties;
            } 
            set 
            {
            	if (innerObj == null) innerObj = new InnerExternalProgramTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
            	innerObj.CustomProperties = value; 
			}
        }

        /// <summary>
        /// Required, with no length bound given to MaxLength. The constructor sets it to an empty
        /// string to match the declared default.
        /// </summary>
        [MaxLength]
        [DataMember(Name = "path")]
        [DefaultValue("")]
        [Required]
        public virtual string Path
        {
            get
            {
				return innerObj.Path;
            } 
            set 
            {
            	if (innerObj == null) innerObj = new InnerExternalProgramTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
            	innerObj.Path = value; 
			}
        }

        /// <summary>
        /// Optional, unlike Path. It is also initialised to an empty string, so a new instance
        /// never holds null here unless a caller assigns it.
        /// </summary>
        [IsOptional]
        [MaxLength]
        [DataMember(Name = "parameters")]
        [DefaultValue("")]
        public virtual string Parameters
        {
            get
            {
				return innerObj.Parameters;
            } 
            set 
            {
            	if (innerObj == null) innerObj = new InnerExternalProgramTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
            	innerObj.Parameters = value; 
			}
        }

        /// <summary>
        /// Sets the stored user ID on the inner object without touching the GarvovexUser object
        /// property.
        /// </summary>
        public void GarvovexUserIdSetId(Guid id) => innerObj.GarvovexUserIdSetId(id);
        
        /// <summary>
        /// Gets or sets the single <see cref="Repository.Domain.Model.User"/> object.
        /// </summary>
        /// <value>
        /// The <see cref="Repository.Domain.Model.User"/> object.
        /// </value>
        [Reference]
        [IsOptional]
        [DataMember(Name = "garvovexUser")]
        public virtual User GarvovexUser
        {
            get
			{
				return innerObj.GarvovexUser;
            } 
            set 
			{
            	if (innerObj == null) innerObj = new InnerExternalProgramTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
            	innerObj.GarvovexUser = value;
			}
        }

        /// <summary>
        /// Sets the stored operational ID directly. SyncRelatedCache later reads that stored ID to
        /// find the related ExternalProgramTaskOperational in the cache.
        /// </summary>
        public void OperationalIdSetId(Guid id) => innerObj.OperationalIdSetId(id);
        
        /// <summary>
        /// Gets or sets the single <see cref="Repository.Domain.Model.ExternalProgramTaskOperational"/> object.
        /// </summary>
        /// <value>
        /// The <see cref="Repository.Domain.Model.ExternalProgramTaskOperational"/> object.
        /// </value>
        [Reference]
        [IsOptional]
        [InCondensed]
        [DataMember(Name = "operational")]
        public virtual ExternalProgramTaskOperational Operational
        {
            get
			{
				return innerObj.Operational;
            } 
            set 
			{
            	if (innerObj == null) innerObj = new InnerExternalProgramTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
            	innerObj.Operational = value;
			}
        }

        /// <summary>
        /// Limited to 500 characters by MaxLength. It is one of the fields compared in Equals and
        /// hashed in GetHashCode.
        /// </summary>
        [Required]
        [InCondensed]
        [SecurityAccessible]
        [MaxLength(500)]
        [DataMember(Name = "name")]
        [DefaultValue("")]
        public virtual string Name
        {
            get
			{
				return innerObj.Name;
            } 
            set 
			{
            	if (innerObj == null) innerObj = new InnerExternalProgramTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
            	innerObj.Name = value;
			}
        }

        /// <summary>
        /// No constructor assignment, so a new instance holds the enum's default value.
        /// </summary>
        [IsOptional]
        [InCondensed]
        [DataMember(Name = "taskType")]
        public virtual TaskTypeEnum TaskType
        {
            get
			{
				return innerObj.TaskType;
            } 
            set 
			{
            	if (innerObj == null) innerObj = new InnerExternalProgramTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
            	innerObj.TaskType = value;
			}
        }

        /// <summary>
        /// The constructor sets true to match the DefaultValue attribute.
        /// </summary>
        [IsOptional]
        [InCondensed]
        [DataMember(Name = "enabled")]
        [DefaultValue(true)]
        public virtual bool Enabled
        {
            get
			{
				return innerObj.Enabled;
            } 
            set 
			{
            	if (innerObj == null) innerObj = new InnerExternalProgramTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
            	innerObj.Enabled = value;
			}
        }

        /// <summary>
        /// Both the attribute and the constructor use 1440 as the starting value.
        /// </summary>
        [Required]
        [InCondensed]
        [DataMember(Name = "taskSessionTimeout")]
        [DefaultValue(1440)]
        public virtual int TaskSessionTimeout
        {
            get
			{
				return innerObj.TaskSessionTimeout;
            } 
            set 
			{
            	if (innerObj == null) innerObj = new InnerExternalProgramTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
            	innerObj.TaskSessionTimeout = value;
			}
        }

        /// <summary>
        /// The constructor starts this at 0, matching its declared default.
        /// </summary>
        [Required]
        [InCondensed]
        [DataMember(Name = "maxRetries")]
        [DefaultValue(0)]
        public virtual int MaxRetries
        {
            get
			{
				return innerObj.MaxRetries;
            } 
            set 
			{
            	if (innerObj == null) innerObj = new InnerExternalProgramTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
            	innerObj.MaxRetries = value;
			}
        }

        /// <summary>
        /// Like the custom property helpers, these edit the inner tag ID list without the
        /// mutability swap.
        /// </summary>
        public void TagsIdsAddId(Guid id) => innerObj.TagsIdsAddId(id);
        public void TagsIdsDeleteId(Guid id) => innerObj.TagsIdsDeleteId(id);

        
        /// <summary>
        /// Gets or sets the multiple <see cref="Repository.Domain.Model.Tag"/> objects.
        /// </summary>
        /// <value>
        /// The <see cref="Repository.Domain.Model.Tag"/> objects.
        /// </value>
        [Reference]
        [IsOptional]
        [DataMember(Name = "tags")]
        public virtual List<Tag> Tags
        {
            get
			{
				return innerObj.Tags;
            } 
            set 
			{
            	if (innerObj == null) innerObj = new InnerExternalProgramTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
            	innerObj.Tags = value;
			}
        }

        #endregion

		#region Navigation Properties
        
        /// <summary>
        /// Gets or sets the multiple <see cref="Repository.Domain.Model.CompositeEvent"/> objects.
        /// </summary>
        /// <value>
        /// The <see cref="Repository.Domain.Model.CompositeEvent"/> objects.
        /// </value>
        [Navigational]
        public virtual List<CompositeEvent> CompositeEvents
        {
            // Navigational lists are never filled by GetScalarCopy. ToImmutable keeps their IDs
            // only when includeNavigational is true.
            get
			{
				return innerObj.CompositeEvents;
            } 
            set 
			{
            	if (innerObj == null) innerObj = new InnerExternalProgramTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
            	innerObj.CompositeEvents = value;
			}
        }

        /// <summary>
        /// Used by related entities during cache synchronisation to add or remove this task's link
        /// to a composite event.
        /// </summary>
        public void CompositeEventsIdsAddId(Guid id) => innerObj.CompositeEventsIdsAddId(id);
        public void CompositeEventsIdsDeleteId(Guid id) => innerObj.CompositeEventsIdsDeleteId(id);

        
        /// <summary>
        /// Gets or sets the multiple <see cref="Repository.Domain.Model.CompositeEventRule"/> objects.
        /// </summary>
        /// <value>
        /// The <see cref="Repository.Domain.Model.CompositeEventRule"/> objects.
        /// </value>
        [Navigational]
        public virtual List<CompositeEventRule> CompositeEventRules
        {
            // Treated the same as CompositeEvents by GetScalarCopy, ToImmutable, GetFullCopy and
            // CopyNavigationalProperties.
            get
			{
				return innerObj.CompositeEventRules;
            } 
            set 
			{
            	if (innerObj == null) innerObj = new InnerExternalProgramTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
            	innerObj.CompositeEventRules = value;
			}
        }

        public void CompositeEventRulesIdsAddId(Guid id) => innerObj.CompositeEventRulesIdsAddId(id);
        public void CompositeEventRulesIdsDeleteId(Guid id) => innerObj.CompositeEventRulesIdsDeleteId(id);

        
        /// <summary>
        /// Gets or sets the multiple <see cref="Repository.Domain.Model.ExecutionSession"/> objects.
        /// </summary>
        /// <value>
        /// The <see cref="Repository.Domain.Model.ExecutionSession"/> objects.
        /// </value>
        [Navigational]
        public virtual List<ExecutionSession> ExecutionSessions
        {
            // Reset to an empty list in scalar copies, and passed through from the source by
            // GetFullCopy.
            get
			{
				return innerObj.ExecutionSessions;
            } 
            set 
			{
            	if (innerObj == null) innerObj = new InnerExternalProgramTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
            	innerObj.ExecutionSessions = value;
			}
        }

        public void ExecutionSessionsIdsAddId(Guid id) => innerObj.ExecutionSessionsIdsAddId(id);
        public void ExecutionSessionsIdsDeleteId(Guid id) => innerObj.ExecutionSessionsIdsDeleteId(id);

        
        /// <summary>
        /// Gets or sets the multiple <see cref="Repository.Domain.Model.SchemaEvent"/> objects.
        /// </summary>
        /// <value>
        /// The <see cref="Repository.Domain.Model.SchemaEvent"/> objects.
        /// </value>
        [Navigational]
        public virtual List<SchemaEvent> SchemaEvents
        {
            // The last of the four navigational lists. It is handled like the other three
            // throughout.
            get
			{
				return innerObj.SchemaEvents;
            } 
            set 
			{
            	if (innerObj == null) innerObj = new InnerExternalProgramTask();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
            	innerObj.SchemaEvents = value;
			}
        }

        public void SchemaEventsIdsAddId(Guid id) => innerObj.SchemaEventsIdsAddId(id);
        public void SchemaEventsIdsDeleteId(Guid id) => innerObj.SchemaEventsIdsDeleteId(id);

		#endregion

		/// <summary>
		/// innerObj is created first because every setter below writes through it. Dates start at
		/// DateTimeUtilities.SQLMinValue and strings start empty. TaskType, GarvovexUser and
		/// Operational keep their default values, and every list starts empty.
		/// </summary>
		public ExternalProgramTask()
		{
			innerObj = new InnerExternalProgramTask();
			ID = default(Guid);
			CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = "";
			CustomProperties = new List<CustomPropertyValue>();
			Path = "";
			Parameters = "";
			Name = "";
			Enabled = true;
			TaskSessionTimeout = 1440;
			MaxRetries = 0;
			Tags = new List<Tag>();
			CompositeEvents = new List<CompositeEvent>();
			CompositeEventRules = new List<CompositeEventRule>();
			ExecutionSessions = new List<ExecutionSession>();
			SchemaEvents = new List<SchemaEvent>();

		}

		/// <summary>
		/// The chained constructor runs first, so defaults are in place. Copy then writes the
		/// repository object's values over them.
		/// </summary>
		public ExternalProgramTask(IRepositoryObject repositoryObject): this(false)
		{
			Copy(repositoryObject, this);
		}

		/// <summary>
		/// Init is empty in this class, so only the populate flag makes a difference. When it is
		/// true, one new custom property value, user, operational record and tag are attached. This
		/// gives a fully filled graph with one item per link.
		/// </summary>
		public ExternalProgramTask(bool populateExtensively) : this()
		{
			Init(false);
			if (populateExtensively)
			{		
				CustomProperties.Add(new CustomPropertyValue(populateExtensively));
				
				GarvovexUser = new User();
				
				Operational = new ExternalProgramTaskOperational();
				
				Tags.Add(new Tag());
			}
		}

		/// <summary>
		/// Copies into this instance by passing it as the target. The flag maps to depth -1 (no
		/// limit) or 0 (drop links). With false, this object's references become null, its Tags and
		/// CustomProperties become empty, and its navigational lists are replaced by empty lists. A
		/// fresh instance cache is used for each call.
		/// </summary>
		public void CopyFrom(ExternalProgramTask source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			var instanceCache = new ModelInstanceCache();
			source.GetScalarCopy(instanceCache, includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}

		/// <summary>
		/// Gets copy of the scalar properties.
		/// </summary>
		/// <param name="includeStandardProperties">if set to <c>true</c> [include standard properties].</param>
		/// <param name="includeRefsAndChildren">if set to <c>true</c> [include refs and children].</param>
		/// <returns></returns>
		public ExternalProgramTask GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
		    // Uses the same flag-to-depth mapping as CopyFrom: true gives -1 for both depths and
		    // false gives 0.
		    return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

        /// <summary>
        /// Gets copy of the scalar properties.
        /// </summary>
        /// <param name="includeStandardProperties">if set to <c>true</c> [include standard properties].</param>
        /// <param name="refDepth">The reference depth.</param>
        /// <param name="childDepth">The child depth.</param>
        /// <returns></returns>
        public ExternalProgramTask GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            // A new instance cache per call means separate copy requests never share copied
            // objects with each other.
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        /// <summary>
        /// A depth of 0 drops that kind of link: references become null and children become empty
        /// lists. A depth of -1 never reaches 0 by counting down, so the whole graph is copied. For
        /// example, refDepth 1 copies GarvovexUser's scalars, and GarvovexUser's own references are then
        /// copied with depth 0. The shared instanceCache makes an object reached twice come out as
        /// one copy, which also stops cycles.
        /// </summary>
        internal ExternalProgramTask GetScalarCopy(ModelInstanceCache instanceCache
            , bool includeStandardProperties, int refDepth, int childDepth
            , ExternalProgramTask target = null)
		{
			// When a target is given, by CopyFrom or by the instance cache's factory, fields are
			// written into it instead of a new object.
			var retVal = target ?? new ExternalProgramTask();
			// Without this flag, a fresh copy keeps the constructor's ID and SQLMinValue dates. A
			// given target keeps its own.
			if (includeStandardProperties)
			{				
				retVal.ID = ID;
				
				retVal.CreatedDate = CreatedDate;
				
				retVal.ModifiedDate = ModifiedDate;
				
				retVal.ModifiedByUserName = ModifiedByUserName;
			}
			
			retVal.Path = Path;
			
			retVal.Parameters = Parameters;
			
			retVal.Name = Name;
			
			retVal.TaskType = TaskType;
			
			retVal.Enabled = Enabled;
			
			retVal.TaskSessionTimeout = TaskSessionTimeout;
			
			retVal.MaxRetries = MaxRetries;
			
			// The null check sits inside the factory because GetOrAdd still runs with a null
			// GarvovexUser. What it returns then depends on ModelInstanceCache.
			retVal.GarvovexUser = refDepth == 0 ? null : instanceCache.GetOrAdd(GarvovexUser, (dst) => GarvovexUser?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));
			
			// The same pattern as GarvovexUser: depth 0 drops the reference, otherwise the copy is
			// made through the shared instance cache with refDepth reduced by one.
			retVal.Operational = refDepth == 0 ? null : instanceCache.GetOrAdd(Operational, (dst) => Operational?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));
			
			// A depth of 0, or a null source list, both end in the empty list. For example, with
			// Tags [a, b] and refDepth 2, each tag is copied once through the cache with refDepth
			// 1.
			retVal.Tags = (refDepth == 0 ? null : Tags?.Select(src => instanceCache.GetOrAdd(src, (dst) => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst))).ToList()) ?? new List<Tag>();

			// Children are counted by childDepth and copied without the instance cache, so each
			// child always gets its own copy. refDepth passes through unchanged, so a child's
			// references use the same limit as the parent's.
			retVal.CustomProperties = (childDepth == 0 ? null : CustomProperties?.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1)).ToList()) ?? new List<CustomPropertyValue>();
			
			// Navigational lists are always emptied in scalar copies, whatever the depths.
			retVal.CompositeEvents = new List<CompositeEvent>();
			
			retVal.CompositeEventRules = new List<CompositeEventRule>();
			
			retVal.ExecutionSessions = new List<ExecutionSession>();
			
			retVal.SchemaEvents = new List<SchemaEvent>();
			return retVal;
		}
		
		/// <summary>
		/// Gets the full copy. Scalar properties and relationships
		/// </summary>
		/// <returns></returns>
		public ExternalProgramTask GetFullCopy()
		{
			// Standard properties are set through the initializer, so this object always keeps the
			// source's ID and dates.
			var retVal = new ExternalProgramTask {ID = ID, CreatedDate = CreatedDate, ModifiedDate = ModifiedDate, ModifiedByUserName = ModifiedByUserName};
			// CustomProperties and Tags receive the source items in the fresh lists from the
			// constructor. References and navigational lists below are passed to the setters as
			// the source's own objects. Privileges is copied as well.
			retVal.CustomProperties.AddRange(CustomProperties);
			retVal.Path = Path;
			retVal.Parameters = Parameters;
			retVal.GarvovexUser = GarvovexUser;
			retVal.Operational = Operational;
			retVal.Name = Name;
			retVal.TaskType = TaskType;
			retVal.Enabled = Enabled;
			retVal.TaskSessionTimeout = TaskSessionTimeout;
			retVal.MaxRetries = MaxRetries;
			retVal.Tags.AddRange(Tags);
			retVal.CompositeEvents = CompositeEvents;
			retVal.CompositeEventRules = CompositeEventRules;
			retVal.ExecutionSessions = ExecutionSessions;
			retVal.SchemaEvents = SchemaEvents;
			retVal.Privileges = Privileges;
			return retVal;
		} 

		/// <summary>
		/// Returns the same instance when it is already immutable, so calling this twice is
		/// harmless.
		/// </summary>
		public ExternalProgramTask ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            if (innerObj.Immutable) return this;

            // An exception is thrown when neither the argument nor the existing inner object
            // supplies a cache.
            if (cache == null && _cache == null) throw InMemoryMissingCacheObjectException("ExternalProgramTask");

            var retVal = new ExternalProgramTask();
            // The constructor's inner object is discarded here. The result holds only what is
            // written below.
            retVal.innerObj = new InnerExternalProgramTask();
            // A cache passed in takes precedence over the one already attached.
            retVal.innerObj._cache = cache ?? _cache;
            // These standard properties go through the setters. That is only correct because the
            // new inner object is still mutable at this point.
            retVal.ID = ID;
            retVal.CreatedDate = CreatedDate;
            retVal.ModifiedDate = ModifiedDate;
            retVal.ModifiedByUserName = ModifiedByUserName;
            // In the cached form, child and reference lists are kept only as IDs. A null list
            // yields an empty ID list, not null.
            retVal.innerObj.CustomPropertiesIds = new List<System.Guid>();
            if (!innerObj.Immutable)
            {
	            if (CustomProperties != null) retVal.innerObj.CustomPropertiesIds.AddRange(CustomProperties.Select(x => x.ID));
            }
            else
            {
                retVal.innerObj.CustomPropertiesIds.AddRange(innerObj.CustomPropertiesIds);
            }
            retVal.innerObj.Path = Path;
            retVal.innerObj.Parameters = Parameters;
            if (!innerObj.Immutable)
            {
	            // A null GarvovexUser or Operational leaves the matching ID at its default value,
	            // which SyncRelatedCache then uses as the lookup key.
	            if (GarvovexUser != null) retVal.innerObj.GarvovexUserId = GarvovexUser.ID;
            }
            else
            {
                retVal.innerObj.GarvovexUserId = innerObj.GarvovexUserId;
            }
            if (!innerObj.Immutable)
            {
	            if (Operational != null) retVal.innerObj.OperationalId = Operational.ID;
            }
            else
            {
                retVal.innerObj.OperationalId = innerObj.OperationalId;
            }
            retVal.innerObj.Name = Name;
            retVal.innerObj.TaskType = TaskType;
            retVal.innerObj.Enabled = Enabled;
            retVal.innerObj.TaskSessionTimeout = TaskSessionTimeout;
            retVal.innerObj.MaxRetries = MaxRetries;
            // Tags are reduced to IDs the same way as custom properties.
            retVal.innerObj.TagsIds = new List<System.Guid>();
            if (!innerObj.Immutable)
            {
	            if (Tags != null) retVal.innerObj.TagsIds.AddRange(Tags.Select(x => x.ID));
            }
            else
            {
                retVal.innerObj.TagsIds.AddRange(innerObj.TagsIds);
            }
            // The four navigational ID lists always exist. They stay empty when
            // includeNavigational is false.
            retVal.innerObj.CompositeEventsIds = new List<System.Guid>();
            retVal.innerObj.CompositeEventRulesIds = new List<System.Guid>();
            retVal.innerObj.ExecutionSessionsIds = new List<System.Guid>();
            retVal.innerObj.SchemaEventsIds = new List<System.Guid>();
            if (includeNavigational)
            {
	            if (!innerObj.Immutable)
	            {
		            if (CompositeEvents != null) retVal.innerObj.CompositeEventsIds.AddRange(CompositeEvents.Select(x => x.ID));
	            }
	            else
	            {
	                retVal.innerObj.CompositeEventsIds.AddRange(innerObj.CompositeEventsIds);
	            }
	            if (!innerObj.Immutable)
	            {
		            if (CompositeEventRules != null) retVal.innerObj.CompositeEventRulesIds.AddRange(CompositeEventRules.Select(x => x.ID));
	            }
	            else
	            {
	                retVal.innerObj.CompositeEventRulesIds.AddRange(innerObj.CompositeEventRulesIds);
	            }
	            if (!innerObj.Immutable)
	            {
		            if (ExecutionSessions != null) retVal.innerObj.ExecutionSessionsIds.AddRange(ExecutionSessions.Select(x => x.ID));
	            }
	            else
	            {
	                retVal.innerObj.ExecutionSessionsIds.AddRange(innerObj.ExecutionSessionsIds);
	            }
	            if (!innerObj.Immutable)
	            {
		            if (SchemaEvents != null) retVal.innerObj.SchemaEventsIds.AddRange(SchemaEvents.Select(x => x.ID));
	            }
	            else
	            {
	                retVal.innerObj.SchemaEventsIds.AddRange(innerObj.SchemaEventsIds);
	            }
            }

            // Immutable is set last. Setting it earlier would make the ID and date setters above
            // swap in a mutable inner object.
            retVal.innerObj.Immutable = true;
            return retVal;
        }

        /// <summary>
        /// A mutable instance is returned as is. Otherwise a new wrapper receives the inner
        /// object's own ToMutable result.
        /// </summary>
        public ExternalProgramTask ToMutable()
        {
            if (!innerObj.Immutable) return this;
            // The object initializer runs after the parameterless constructor, so the defaults it
            // builds are replaced when innerObj is assigned.
            return new ExternalProgramTask
            {
                innerObj = innerObj.ToMutable()
            };
        }

        /// <summary>
        /// The new wrapper shares the same inner object, including its immutable flag and cache
        /// link. Any setter call on it swaps in a mutable inner object and leaves the shared one
        /// unchanged.
        /// </summary>
        public ExternalProgramTask GetCopyFromCache()
        {
            return new ExternalProgramTask()
            {
                innerObj = innerObj
            };
        }

        /// <summary>
        /// Only the four navigational lists are taken from the source. A null source does nothing,
        /// and a source of another type throws InvalidCastException at the cast.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
            {
                ExternalProgramTask src = (ExternalProgramTask) source;

                
                CompositeEvents = src.CompositeEvents;
                
                CompositeEventRules = src.CompositeEventRules;
                
                ExecutionSessions = src.ExecutionSessions;
                
                SchemaEvents = src.SchemaEvents;
            }
        }

        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // This method needs the cached form, with ID lists, produced by ToImmutable.
            if (!innerObj.Immutable) throw new Exception("Invalid operation. SyncRelatedCache for ExternalProgramTask is only for cached objects.");
            if (_cache == null) throw new Exception("Object not in cache.");

            
            // For each cached custom property value, Add points its task link at this ID and
            // Delete resets it to Guid.Empty. IDs missing from the cache are skipped.
            foreach (var extId in innerObj.CustomPropertiesIds)
            {
                var related = _cache.Get<CustomPropertyValue>(extId);
                
                if (related != null)
                {
                    if (syncActionType == SyncActionType.Add) related.ExternalProgramTaskIdSetId(ID);
                    else if (syncActionType == SyncActionType.Delete) related.ExternalProgramTaskIdSetId(Guid.Empty);
                }
            }
            
            {
                // The operational record is looked up by its stored ID. On Add this task's ID is
                // added to its task list, and on Delete it is removed.
                var related = _cache.Get<ExternalProgramTaskOperational>(innerObj.OperationalId);
                
                if (related != null)
                {
                    if (syncActionType == SyncActionType.Add) related.ExternalProgramTasksIdsAddId(ID);
                    else if (syncActionType == SyncActionType.Delete) related.ExternalProgramTasksIdsDeleteId(ID);
                }
                // Each cached tag gains or loses this task's ID in the same way. Sync action types
                // other than Add and Delete change nothing in any of these loops.
                foreach (var extId in innerObj.TagsIds)
                {
                    var relatedTag = _cache.Get<Tag>(extId);
                    
                    if (relatedTag != null)
                    {
                        if (syncActionType == SyncActionType.Add) relatedTag.ExternalProgramTasksIdsAddId(ID);
                        else if (syncActionType == SyncActionType.Delete) relatedTag.ExternalProgramTasksIdsDeleteId(ID);
                    }
                }
            }
        }

        /// <summary>
        /// Caches the relations of the child entity against this entity.
        /// </summary>
        /// <param name="entityObject">The child entity object.</param>
        /// <param name="cache">The cache.</param>
        /// <param name="syncActionType">Type of the sync action.</param>
        /// <param name="dbObject">The database object.</param>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
            // The cast throws if entityObject is not an ExternalProgramTask. Only custom property
            // values are treated as children here.
            var instance = (ExternalProgramTask) entityObject;

            switch (syncActionType)
            {
            
            case SyncActionType.Add:
                // Children already in the cache are left alone, so adding twice does not duplicate
                // them.
                foreach (var x in instance.CustomProperties) if (cache.Get<CustomPropertyValue>(x.ID) == null) cache.Add(x);
                break;
            case SyncActionType.Update:
                // Collects the IDs of the current children so that stale ones can be found next.
                var existingIds = new List<Guid>();
                
                foreach (var x in instance.CustomProperties)
                {
	                cache.Update(x);
	                existingIds.Add(x.ID);
                }
                
                // Children present in the stored object but no longer in this one are deleted from
                // the cache. For example, stored {A, B} and current {B, C} update B and C, then
                // delete A. With a null dbObject, nothing is deleted.
                if (dbObject != null) foreach (var x in ((ExternalProgramTask) dbObject).CustomProperties.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList()) cache.Delete<CustomPropertyValue>(x);
                break;
            case SyncActionType.Delete:
                
                // Only children actually present in the cache are deleted.
                foreach (var x in instance.CustomProperties) if (cache.Get<CustomPropertyValue>(x.ID) != null) cache.Delete<CustomPropertyValue>(x.ID);
                break;
            }
        }

		#region IObjectWithRelationships Implementation
		/// <summary>
		/// The switch on the name is an exact, case-sensitive match. Unknown names and null
		/// references both fall through to Guid.Empty.
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			switch (propertyName)
			{
		    	
				case "GarvovexUser":
				    if (GarvovexUser != null)
				    {
				        return this.GarvovexUser.ID;
				    }
				    break;
		    	
				case "Operational":
				    if (Operational != null)
				    {
				        return this.Operational.ID;
				    }
				    break;
			}
			return Guid.Empty;
		}	
		#endregion 
		
		#region ISecurityObject Implementation
		/// <summary>
		/// Only custom property values are listed as related for security. References such as tags
		/// and GarvovexUser are not.
		/// </summary>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			// A null CustomProperties list yields an empty result.
			var retVal = new List<Tuple<Type, Guid>>(); 
			if (CustomProperties != null) retVal.AddRange(CustomProperties.Select(x => new Tuple<Type, Guid>(typeof(CustomPropertyValue), x.ID)));
			return retVal; 
		}	
		#endregion 

		#region IEntityObject Implementations
		/// <summary>
		/// Implementation of property change notification.
		/// </summary>
		public override IDictionary<string, string> GetPropertyValues()
		{
			// Dates use a fixed pattern with six fractional digits, so a change of a microsecond
			// alters the value. Null strings become empty, references appear only as IDs, and
			// TaskType and the lists are not included.
			var values = new Dictionary<string, string>();
			
			values.Add("ID", ID.ToString());
			
			values.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			
			values.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			
			values.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
			
			values.Add("Path", Path ?? string.Empty);
			
			values.Add("Parameters", Parameters ?? string.Empty);
			
			values.Add("Name", Name ?? string.Empty);
			
			values.Add("Enabled", Enabled.ToString());
			
			values.Add("TaskSessionTimeout", TaskSessionTimeout.ToString());
			
			values.Add("MaxRetries", MaxRetries.ToString());
			
			values.Add("GarvovexUser.ID", GarvovexUser != null ? GarvovexUser.ID.ToString() : string.Empty);
			
			values.Add("Operational.ID", Operational != null ? Operational.ID.ToString() : string.Empty);
			
			return values;
		}

		/// <summary>
		/// Gets the identifier of the entity object of a single reference.
		/// </summary>
		/// <param name="referenceName">The name of single reference.</param>
		/// <returns>
		/// Returns a <see cref="System.Guid"/> object got from the entity object of a single reference;
		/// otherwise, an empty <see cref="System.Guid"/>.
		/// </returns>
		public override Guid GetSingleReferenceID(string referenceName)
		{
			
			// Unlike GetRelatedObjectID, this calls Equals on the argument, so a null
			// referenceName throws NullReferenceException. Matching is ordinal and case-sensitive.
			if (referenceName.Equals("GarvovexUser") && GarvovexUser != null)
			{
				return this.GarvovexUser.ID;
			}
			
			if (referenceName.Equals("Operational") && Operational != null)
			{
				return this.Operational.ID;
			}
			return Guid.Empty;
		}

		/// <summary>
		/// Initialize the entity with default values.
		/// </summary>
		/// <param name="initOptional">if set to <c>true</c> [init optional].</param>
		public override void Init(bool initOptional) { }

		/// <summary>
		/// Equality needs the base comparison and then seven scalar fields to match. References,
		/// tags, custom properties and navigational lists are not compared.
		/// </summary>
		public override bool Equals(object obj)
		{
			var externalProgramTaskObj = obj as ExternalProgramTask;
			if (externalProgramTaskObj == null)
			{
				return false;
			}
			
			if (!base.Equals(externalProgramTaskObj))
			{
				return false;
			}
			
			// Two null paths count as equal, while null against a value does not. Parameters and
			// Name follow the same rule.
			if (Path == null ? externalProgramTaskObj.Path != null: !Path.Equals(externalProgramTaskObj.Path))
			{
				return false;
			}
			
			if (Parameters == null ? externalProgramTaskObj.Parameters != null: !Parameters.Equals(externalProgramTaskObj.Parameters))
			{
				return false;
			}
			
			if (Name == null ? externalProgramTaskObj.Name != null: !Name.Equals(externalProgramTaskObj.Name))
			{
				return false;
			}
			
			if (!TaskType.Equals(externalProgramTaskObj.TaskType))
			{
				return false;
			}
			
			if (!Enabled.Equals(externalProgramTaskObj.Enabled))
			{
				return false;
			}
			
			if (!TaskSessionTimeout.Equals(externalProgramTaskObj.TaskSessionTimeout))
			{
				return false;
			}
			
			if (!MaxRetries.Equals(externalProgramTaskObj.MaxRetries))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			// The hash combines the base hash with the same seven fields that Equals compares. A
			// null string contributes 0.
			return base.GetHashCode() ^
			
				(Path != null ? Path.GetHashCode() : 0) * 397				
				^ 
			
				(Parameters != null ? Parameters.GetHashCode() : 0) * 397				
				^ 
			
				(Name != null ? Name.GetHashCode() : 0) * 397				
				^ 
			
				TaskType.GetHashCode() * 397				
				^ 
			
				Enabled.GetHashCode() * 397				
				^ 
			
				TaskSessionTimeout.GetHashCode() * 397				
				^ 
			
				MaxRetries.GetHashCode() * 397;
		}
		#endregion

		#region IValidatable<ExternalProgramTask> Members
		/// <summary>
		/// A null validator throws ArgumentNullException. Otherwise the validator's result and
		/// broken rules are passed back unchanged.
		/// </summary>
		public bool Validate(IValidator<ExternalProgramTask> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			if (validator == null)
				throw new ArgumentNullException("validator");
			return validator.IsValid(this, operation, out brokenRules);
		}
		#endregion
		#region Identify
		/// <summary>
		/// After the base step, each custom property value is identified too. Tags and other
		/// references are not. A null CustomProperties list would throw here.
		/// </summary>
		public override void Identify()
		{            
			base.Identify();
			
			foreach(var component in CustomProperties)
				component.Identify();
		}
		#endregion
		
		#region ModifyDate
		/// <summary>
		/// This will cascade to entire hierarchy. So take care of infinity looping.
		/// </summary>
		/// <param name="modifyDateFlag">The modify date flags. ModifyDate and/or ModifyStamp.</param>
		public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
		{            
			// The date change reaches custom property values only, not references such as tags or
			// the user.
			base.ModifyDate(modifyDate, modifyDateFlag);
			
			
			foreach(var component in CustomProperties)
				component.ModifyDate(modifyDate, modifyDateFlag);
		}
		#endregion
		#region ModifyUserName
		/// <summary>
		/// This will cascade to entire hierarchy. So take care of infinity looping.
		/// </summary>
		/// <param name="modifiedByUserName">Name of the modified by user.</param>
		public override void ModifyUserName(string modifiedByUserName)
		{            
			// The user name cascades to custom property values only, the same as ModifyDate.
			base.ModifyUserName(modifiedByUserName);
			
			
			foreach(var component in CustomProperties)
				component.ModifyUserName(modifiedByUserName);
		}
		#endregion

		#region Rebuildable Entity
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
			// Lowercasing with the invariant culture makes the match below independent of case and
			// of the current culture.
			propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);
			switch (propertyName)
			{
				case "qlikuser":
					// The cast throws InvalidCastException for any object that is not a User.
					// Names matching no case are ignored.
					GarvovexUser = (User) singleChildOrRef;
					break;
				case "operational":
					// The cast throws InvalidCastException for any object that is not an
					// ExternalProgramTaskOperational.
					Operational = (ExternalProgramTaskOperational) singleChildOrRef;
					break;
			}
		}
		#endregion
	}
}
