/*
 * Represents a user synchronization task as a thin wrapper: every property reads and writes one
 * InnerUserSyncTask held in innerObj, and the wrapper keeps no data of its own. An instance is
 * either mutable, holding live related objects, or immutable, built by ToImmutable with related
 * objects reduced to ID lists and bound to an ICachedEntity. Writing a property of an immutable
 * instance first swaps innerObj for innerObj.ToMutable(). The GetScalarCopy overloads copy with
 * depth limits through a shared ModelInstanceCache, GetFullCopy copies references, and
 * GetCopyFromCache shares the inner object. SyncRelatedCache and CacheChildRelation keep cached
 * back-references and child custom properties in step when the task is added, updated or deleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using Repository.Domain.Attributes;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

namespace Repository.Domain.Model
{
    /// <summary>
    /// All persistent state sits in innerObj. Every constructor creates innerObj before anything
    /// else, and the getters rely on that because they read it without a null check.
    /// </summary>
    [DataContract]
    [BaseObjectType(typeof(ITask))]
    [Resource(Name = "UserSyncTask", FullName = "UserSyncTask", Operations = Operations.All)]
    [AllowedSecurityActions(15L)]
    public class UserSyncTask : AbstractRepositoryRootObject, ICopyable<UserSyncTask>, IValidatable<UserSyncTask>, ICustomPropertiesObject, ICustomPropertyResourceObject, ITask, IModelObject, IRebuildableEntity
    {
        /// <summary>
        /// The single data holder behind every property. After GetCopyFromCache it is shared with
        /// another wrapper. A setter on an immutable holder replaces this reference rather than
        /// writing into the holder.
        /// </summary>
        private InnerUserSyncTask innerObj;

        /// <summary>
        /// The cache binding lives on innerObj, so a wrapper that shares innerObj also shares the
        /// binding. ToImmutable stores the chosen cache here, and SyncRelatedCache refuses to run
        /// without it.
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
        /// Lets callers fail before an update. The setters never throw; on an immutable holder they
        /// switch to a mutable one instead.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
            {
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
            }
        }

        [Key]
        [InCondensed]
        [StandardProperty]
        [DataMember(Name = "id")]
        public override Guid ID
        {
            get
            {
                return innerObj.ID;
            }
            set
            {
                // Setter pattern repeated by every property: create innerObj if it is missing,
                // then, if it is immutable, replace this wrapper's reference with
                // innerObj.ToMutable() so the write never goes into the immutable holder. Only
                // this wrapper's field changes; another wrapper still pointing at the old holder
                // keeps that reference.
                if (innerObj == null)
                {
                    innerObj = new InnerUserSyncTask();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.ID = (Guid)value;
            }
        }
        /// <summary>
        /// DefaultValue is descriptive metadata only and assigns nothing. The constructor sets the
        /// actual starting value from DateTimeUtilities.SQLMinValue.
        /// </summary>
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
                if (innerObj == null)
                {
                    innerObj = new InnerUserSyncTask();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.CreatedDate = (DateTime)value;
            }
        }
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
                if (innerObj == null)
                {
                    innerObj = new InnerUserSyncTask();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.ModifiedDate = (DateTime)value;
            }
        }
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
                if (innerObj == null)
                {
                    innerObj = new InnerUserSyncTask();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.ModifiedByUserName = value;
            }
        }
        /// <summary>
        /// These ID-list helpers call innerObj directly and skip the copy-on-write step the
        /// property setters perform.
        /// </summary>
        public void CustomPropertiesIdsAddId(Guid id)
        {
            this.innerObj.CustomPropertiesIdsAddId(id);
        }
        public void CustomPropertiesIdsDeleteId(Guid id)
        {
            this.innerObj.CustomPropertiesIdsDeleteId(id);
        }

        /// <summary>
        /// Child list owned by the task. Identify, ModifyDate, ModifyUserName and
        /// CacheChildRelation all iterate it, so it must stay non-null; the constructor and both
        /// copy paths always leave a list in place.
        /// </summary>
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
                if (innerObj == null)
                {
                    innerObj = new InnerUserSyncTask();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.CustomProperties = value;
            }
        }
        /// <summary>
        /// Writes only the stored ID through innerObj. It does not assign a UserDirectory object
        /// and skips the setters' mutability handling.
        /// </summary>
        public void UserDirectoryIdSetId(Guid id)
        {
            this.innerObj.UserDirectoryIdSetId(id);
        }

        /// <summary>
        /// This reference is returned by GetSecurityRelatedEntities and can be resolved by name
        /// through GetRelatedObjectID, GetSingleReferenceID and SetSingleChildOrRef.
        /// </summary>
        [Reference]
        [SecurityAccessible]
        [DataMember(Name = "userDirectory")]
        public virtual UserDirectory UserDirectory
        {
            get
            {
                return innerObj.UserDirectory;
            }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerUserSyncTask();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.UserDirectory = value;
            }
        }
        public void OperationalIdSetId(Guid id)
        {
            this.innerObj.OperationalIdSetId(id);
        }

        /// <summary>
        /// Optional reference. It is left out of GetSecurityRelatedEntities, but its ID appears in
        /// GetPropertyValues and SyncRelatedCache maintains its back-reference.
        /// </summary>
        [Reference]
        [IsOptional]
        [InCondensed]
        [DataMember(Name = "operational")]
        public virtual UserSyncTaskOperational Operational
        {
            get
            {
                return innerObj.Operational;
            }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerUserSyncTask();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.Operational = value;
            }
        }
        /// <summary>
        /// The 500-character limit is declared metadata; the setter stores any string, including
        /// null, and Equals, GetHashCode and GetPropertyValues each handle a null Name.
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
                if (innerObj == null)
                {
                    innerObj = new InnerUserSyncTask();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.Name = value;
            }
        }
        /// <summary>
        /// The constructor does not set this, so a new task starts with the enum's default value.
        /// It takes part in Equals and GetHashCode but is left out of GetPropertyValues.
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
                if (innerObj == null)
                {
                    innerObj = new InnerUserSyncTask();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.TaskType = (TaskTypeEnum)value;
            }
        }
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
                if (innerObj == null)
                {
                    innerObj = new InnerUserSyncTask();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.Enabled = (bool)value;
            }
        }
        /// <summary>
        /// The constructor sets 1440, matching the declared default. The setter stores any int
        /// without a range check.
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
                if (innerObj == null)
                {
                    innerObj = new InnerUserSyncTask();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.TaskSessionTimeout = value;
            }
        }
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
                if (innerObj == null)
                {
                    innerObj = new InnerUserSyncTask();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.MaxRetries = value;
            }
        }
        public void TagsIdsAddId(Guid id)
        {
            this.innerObj.TagsIdsAddId(id);
        }
        public void TagsIdsDeleteId(Guid id)
        {
            this.innerObj.TagsIdsDeleteId(id);
        }

        /// <summary>
        /// Reference list. GetScalarCopy copies it only when refDepth is not zero, and ToImmutable
        /// reduces it to element IDs.
        /// </summary>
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
                if (innerObj == null)
                {
                    innerObj = new InnerUserSyncTask();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.Tags = value;
            }
        }
        /// <summary>
        /// Navigational lists are never copied by GetScalarCopy, which resets them to empty.
        /// GetFullCopy and CopyNavigationalProperties hand over the same list instances.
        /// ToImmutable keeps their IDs only when includeNavigational is true.
        /// </summary>
        [Navigational]
        public virtual List<CompositeEvent> CompositeEvents
        {
            get
            {
                return innerObj.CompositeEvents;
            }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerUserSyncTask();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.CompositeEvents = value;
            }
        }
        public void CompositeEventsIdsAddId(Guid id)
        {
            this.innerObj.CompositeEventsIdsAddId(id);
        }
        public void CompositeEventsIdsDeleteId(Guid id)
        {
            this.innerObj.CompositeEventsIdsDeleteId(id);
        }

        [Navigational]
        public virtual List<CompositeEventRule> CompositeEventRules
        {
            get
            {
                return innerObj.CompositeEventRules;
            }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerUserSyncTask();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.CompositeEventRules = value;
            }
        }
        public void CompositeEventRulesIdsAddId(Guid id)
        {
            this.innerObj.CompositeEventRulesIdsAddId(id);
        }
        public void CompositeEventRulesIdsDeleteId(Guid id)
        {
            this.innerObj.CompositeEventRulesIdsDeleteId(id);
        }

        [Navigational]
        public virtual List<ExecutionSession> ExecutionSessions
        {
            get
            {
                return innerObj.ExecutionSessions;
            }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerUserSyncTask();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.ExecutionSessions = value;
            }
        }
        public void ExecutionSessionsIdsAddId(Guid id)
        {
            this.innerObj.ExecutionSessionsIdsAddId(id);
        }
        public void ExecutionSessionsIdsDeleteId(Guid id)
        {
            this.innerObj.ExecutionSessionsIdsDeleteId(id);
        }

        [Navigational]
        public virtual List<SchemaEvent> SchemaEvents
        {
            get
            {
                return innerObj.SchemaEvents;
            }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerUserSyncTask();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.SchemaEvents = value;
            }
        }
        public void SchemaEventsIdsAddId(Guid id)
        {
            this.innerObj.SchemaEventsIdsAddId(id);
        }
        public void SchemaEventsIdsDeleteId(Guid id)
        {
            this.innerObj.SchemaEventsIdsDeleteId(id);
        }

        /// <summary>
        /// The holder is created first because every setter below goes through innerObj. The
        /// assignments then set the defaults, including empty rather than null lists, that the copy
        /// and traversal methods rely on; UserDirectory, Operational and TaskType keep their type
        /// defaults.
        /// </summary>
        public UserSyncTask()
        {
            innerObj = new InnerUserSyncTask();
            ID = default(Guid);
            CreatedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            ModifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            CustomProperties = new List<CustomPropertyValue>();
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
        /// Chains through this(false) and then this(), so the defaults are in place before
        /// base.Copy overlays the values from repositoryObject.
        /// </summary>
        public UserSyncTask(IRepositoryObject repositoryObject) : this(false)
        {
            base.Copy(repositoryObject, this);
        }
        
        /// <summary>
        /// With populateExtensively true, the task gets one custom property, one tag, and new
        /// UserDirectory and Operational objects; with false it keeps only the defaults from
        /// this(). Init(false) adds nothing here.
        /// </summary>
        public UserSyncTask(Boolean populateExtensively) : this()
        {
            Init(false);
            if (populateExtensively)
            {
                CustomProperties.Add(new CustomPropertyValue(populateExtensively));
                UserDirectory = new UserDirectory();
                Operational = new UserSyncTaskOperational();
                Tags.Add(new Tag());
            }
        }

        /// <summary>
        /// Names are lowercased with the invariant culture, so "UserDirectory" and "USERDIRECTORY"
        /// both match. Unknown names are ignored. A value of the wrong type makes the cast throw
        /// InvalidCastException, while null clears the reference.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);
            switch (propertyName)
            {
                case "userdirectory":UserDirectory = (UserDirectory)singleChildOrRef;
                    break;
                case "operational":Operational = (UserSyncTaskOperational)singleChildOrRef;
                    break;
            }
        }
        /// <summary>
        /// Copies source into this instance by passing this as the target of source.GetScalarCopy.
        /// With includeRefsAndChildren false both depths are 0, so references become null and Tags
        /// and CustomProperties end up empty. With includeStandardProperties false, this keeps its
        /// own ID, dates and user name.
        /// </summary>
        public void CopyFrom(UserSyncTask source, bool includeStandardProperties = false,
            bool includeRefsAndChildren = false)
        {
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties,
                includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);  
        }

        /// <summary>
        /// A depth of -1 means no limit. Each level subtracts one, giving -2, -3 and so on, so it
        /// never reaches the 0 that stops copying.
        /// </summary>
        public UserSyncTask GetScalarCopy(bool includeStandardProperties = false,
            bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties,
                includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public UserSyncTask GetScalarCopy(bool includeStandardProperties, 
            int refDepth, int childDepth) 
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties,
                refDepth, childDepth);
        }

        /// <summary>
        /// refDepth limits how far UserDirectory, Operational and Tags are followed, and childDepth
        /// how far CustomProperties are copied; each nested call gets the relevant depth minus one.
        /// For example, refDepth 1 copies UserDirectory and passes refDepth 0 to its own
        /// GetScalarCopy. The same instanceCache goes to every nested call so GetOrAdd can find
        /// copies already made.
        /// </summary>
        internal UserSyncTask GetScalarCopy(ModelInstanceCache instanceCache,
            bool includeStandardProperties, int refDepth, int childDepth, UserSyncTask target = null)
        {
            // When target is supplied, values are written into it; otherwise a new instance with
            // the constructor defaults is filled.
            var result = target ?? new UserSyncTask();

            // Without the flag, a new result keeps the empty default ID and the SQL minimum dates,
            // and a supplied target keeps its own values.
            if (includeStandardProperties)
            {
                result.ID = this.ID;
                result.CreatedDate = this.CreatedDate;
                result.ModifiedDate = this.ModifiedDate;
                result.ModifiedByUserName = this.ModifiedByUserName;
            }
            result.Name = this.Name;
            result.TaskType = this.TaskType;
            result.Enabled = this.Enabled;
            result.TaskSessionTimeout = this.TaskSessionTimeout;
            result.MaxRetries = this.MaxRetries;        
            // At refDepth 0 both single references are set to null rather than copied.
            result.UserDirectory =  refDepth== 0 ? null : instanceCache.GetOrAdd(this.UserDirectory,
                dst => this.UserDirectory?.GetScalarCopy(instanceCache,
                includeStandardProperties, refDepth-1, childDepth, dst));
            result.Operational =  refDepth== 0 ? null : instanceCache.GetOrAdd(this.Operational,
                dst => this.Operational?.GetScalarCopy(instanceCache,
                includeStandardProperties, refDepth-1, childDepth, dst));
            // Tag elements are copied one by one. If refDepth is 0 or the source list is null, the
            // next line replaces the null with an empty list, so the result never holds a null
            // Tags.
            result.Tags = refDepth==0 ? null : this.Tags?.Select(src => 
                instanceCache.GetOrAdd(src, dst => 
                src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth-1, childDepth, dst))).ToList();
            if (result.Tags == null)result.Tags = new List<Tag>();
            // Children are copied at childDepth - 1 but keep the current refDepth, so references
            // inside each custom property follow the same limit. They are copied directly rather
            // than through GetOrAdd.
            result.CustomProperties = childDepth==0? null :this.CustomProperties?.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth-1)).ToList();
            if (result.CustomProperties == null)result.CustomProperties = new List<CustomPropertyValue>();
            // Navigational collections are never copied; the result always gets four empty lists.
            result.CompositeEvents = new List<CompositeEvent>();
            result.CompositeEventRules = new List<CompositeEventRule>();
            result.ExecutionSessions = new List<ExecutionSession>();
            result.SchemaEvents = new List<SchemaEvent>();            
            return result;
        }

        /// <summary>
        /// Shallow copy. The result gets new CustomProperties and Tags lists holding the same
        /// element objects, plus the same UserDirectory and Operational objects, the same
        /// navigational list instances and the same Privileges. A change to an element or a
        /// navigational list through one task shows through the other.
        /// </summary>
        public UserSyncTask GetFullCopy()
        {
            var result = new UserSyncTask
                {
                    ID = this.ID,
                    CreatedDate = this.CreatedDate,
                    ModifiedDate = this.ModifiedDate,
                    ModifiedByUserName = this.ModifiedByUserName
                };
            result.CustomProperties.AddRange(this.CustomProperties);
            result.UserDirectory = this.UserDirectory;
            result.Operational = this.Operational;
            result.Name = this.Name;
            result.TaskType = this.TaskType;
            result.Enabled = this.Enabled;
            result.TaskSessionTimeout = this.TaskSessionTimeout;
            result.MaxRetries = this.MaxRetries;
            result.Tags.AddRange(this.Tags);
            result.CompositeEvents = this.CompositeEvents;
            result.CompositeEventRules = this.CompositeEventRules;
            result.ExecutionSessions = this.ExecutionSessions;
            result.SchemaEvents = this.SchemaEvents;
            result.Privileges = Privileges;
            return result;        
        }

        /// <summary>
        /// Returns this unchanged when it is already immutable. Otherwise it builds a new immutable
        /// task bound to cache, or to this task's own cache when cache is null, with every related
        /// object reduced to its ID.
        /// </summary>
        public UserSyncTask ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            if (innerObj.Immutable)
            {
                return this;
            }
            
            // Either cache satisfies the check. A non-null argument takes precedence over the
            // cache the task already has.
            if (cache == null && _cache == null )
            {
                throw InMemoryMissingCacheObjectException("UserSyncTask");
            }

                
            // The new holder stays mutable while the setters below run. Immutable is set only at
            // the end, because the setters would otherwise call ToMutable and write into a
            // different holder.
            var result = new UserSyncTask();

            result.innerObj = new InnerUserSyncTask();
            result.innerObj._cache = cache != null? cache : this._cache;
            result.ID = this.ID;
            result.CreatedDate = this.CreatedDate;
            result.ModifiedDate = this.ModifiedDate;
            result.ModifiedByUserName = this.ModifiedByUserName;
            // Live related objects become ID lists; for example, two custom properties become
            // their two IDs. A null UserDirectory or Operational leaves the matching ID
            // unassigned.
            result.innerObj.CustomPropertiesIds = new List<Guid>();
            if (!innerObj.Immutable)
            {
                if (this.CustomProperties != null)
                    result.innerObj.CustomPropertiesIds.AddRange(this.CustomProperties.Select(x => x.ID));
            }
            else
            {
                result.innerObj.CustomPropertiesIds.AddRange(innerObj.CustomPropertiesIds);
            }
            if(!innerObj.Immutable)
            {
               if(this.UserDirectory!=null)
                  result.innerObj.UserDirectoryId = this.UserDirectory.ID;
            } 
            else
            {
                result.innerObj.UserDirectoryId = innerObj.UserDirectoryId;
            }
            if(!innerObj.Immutable)
            {
               if(this.Operational!=null)
                  result.innerObj.OperationalId = this.Operational.ID;
            } 
            else
            {
                result.innerObj.OperationalId = innerObj.OperationalId;
            }
            result.innerObj.Name = this.Name;
            result.innerObj.TaskType = this.TaskType;
            result.innerObj.Enabled = this.Enabled;
            result.innerObj.TaskSessionTimeout = this.TaskSessionTimeout;
            result.innerObj.MaxRetries = this.MaxRetries;
            result.innerObj.TagsIds = new List<Guid>();
            if (!innerObj.Immutable)
            {
                if (this.Tags != null)
                    result.innerObj.TagsIds.AddRange(this.Tags.Select(x => x.ID));
            }
            else
            {
                result.innerObj.TagsIds.AddRange(innerObj.TagsIds);
            }

            // Navigational Ids
            result.innerObj.CompositeEventsIds = new List<Guid>();
            result.innerObj.CompositeEventRulesIds = new List<Guid>();
            result.innerObj.ExecutionSessionsIds = new List<Guid>();
            result.innerObj.SchemaEventsIds = new List<Guid>();

            // With includeNavigational false the four navigational ID lists stay empty, so the
            // immutable copy records no navigational relations.
            if (includeNavigational)
            {
                if (!innerObj.Immutable)
                {
                    if (this.CompositeEvents != null)
                        result.innerObj.CompositeEventsIds.AddRange(this.CompositeEvents.Select(x => x.ID));
                }
                else
                {
                    result.innerObj.CompositeEventsIds.AddRange(innerObj.CompositeEventsIds);
                }
                if (!innerObj.Immutable)
                {
                    if (this.CompositeEventRules != null)
                        result.innerObj.CompositeEventRulesIds.AddRange(this.CompositeEventRules.Select(x => x.ID));
                }
                else
                {
                    result.innerObj.CompositeEventRulesIds.AddRange(innerObj.CompositeEventRulesIds);
                }
                if (!innerObj.Immutable)
                {
                    if (this.ExecutionSessions != null)
                        result.innerObj.ExecutionSessionsIds.AddRange(this.ExecutionSessions.Select(x => x.ID));
                }
                else
                {
                    result.innerObj.ExecutionSessionsIds.AddRange(innerObj.ExecutionSessionsIds);
                }
                if (!innerObj.Immutable)
                {
                    if (this.SchemaEvents != null)
                        result.innerObj.SchemaEventsIds.AddRange(this.SchemaEvents.Select(x => x.ID));
                }
                else
                {
                    result.innerObj.SchemaEventsIds.AddRange(innerObj.SchemaEventsIds);
                }
            }

            result.innerObj.Immutable = true;

            return result;
        }

        /// <summary>
        /// Returns this when it is already mutable; otherwise it wraps innerObj.ToMutable() in a
        /// new task. The object initializer runs after the constructor, so the holder and defaults
        /// the constructor made are replaced.
        /// </summary>
        public UserSyncTask ToMutable()
        {
            if (innerObj.Immutable == false)
            {
                return this;
            }
            
            return new UserSyncTask { innerObj = innerObj.ToMutable()};
        }
               
        /// <summary>
        /// Returns a second wrapper around the same holder, so both read the same data and cache
        /// binding. A later setter on an immutable holder replaces only the reference of the
        /// wrapper it was called on.
        /// </summary>
        public UserSyncTask GetCopyFromCache()
        {
            return new UserSyncTask() {innerObj = this.innerObj};
        }

        /// <summary>
        /// Assigns the source's list instances rather than copies, so both tasks share them
        /// afterwards. A null source is ignored; a source of another type makes the cast throw.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
            {
                var sourceCasted = (UserSyncTask)source;
                CompositeEvents = sourceCasted.CompositeEvents;
                CompositeEventRules = sourceCasted.CompositeEventRules;
                ExecutionSessions = sourceCasted.ExecutionSessions;
                SchemaEvents = sourceCasted.SchemaEvents;
            }
        }

        /// <summary>
        /// Updates back-references in cached related objects after this task is added to or deleted
        /// from the cache. It accepts only immutable instances bound to a cache, because the
        /// relations are read from their stored ID lists. IDs with no cached object are skipped,
        /// and action types other than Add and Delete change nothing.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (!innerObj.Immutable)
            {
                throw new Exception("Invalid operation. SyncRelatedCache for UserSyncTask is only for cached objects.");
            }

            if (_cache == null)
            {
                throw new Exception("Object not in cache.");
            }
               
            // Each custom property holds a single owner ID: Add points it at this task, and Delete
            // clears it to Guid.Empty.
            foreach (var customPropertiesId in innerObj.CustomPropertiesIds)
            {
                var relatedObject = _cache.Get<CustomPropertyValue>((Guid)customPropertiesId);
                if(relatedObject != null)
                {
                  if(syncActionType == SyncActionType.Add) 
                  { 
                    relatedObject.UserSyncTaskIdSetId(ID);
                  }
                  else if(syncActionType == SyncActionType.Delete) 
                  {
                    relatedObject.UserSyncTaskIdSetId(Guid.Empty);
                  }
               }
            }                                                     
            // The directory, the operational object and each tag keep a list of task IDs, so Add
            // appends this task's ID and Delete removes it.
            var childCacheObjectForUserDirectoryId = _cache.Get<UserDirectory>((Guid)innerObj.UserDirectoryId);
            if(childCacheObjectForUserDirectoryId != null)
            {
                if(syncActionType == SyncActionType.Add) 
                { 
                  childCacheObjectForUserDirectoryId.UserSyncTasksIdsAddId(ID);
                }
                else if(syncActionType == SyncActionType.Delete) 
                {
                  childCacheObjectForUserDirectoryId.UserSyncTasksIdsDeleteId(ID);
                }
            }           
            var childCacheObjectForOperationalId = _cache.Get<UserSyncTaskOperational>((Guid)innerObj.OperationalId);
            if(childCacheObjectForOperationalId != null)
            {
                if(syncActionType == SyncActionType.Add) 
                { 
                  childCacheObjectForOperationalId.UserSyncTasksIdsAddId(ID);
                }
                else if(syncActionType == SyncActionType.Delete) 
                {
                  childCacheObjectForOperationalId.UserSyncTasksIdsDeleteId(ID);
                }
            }
            foreach (var tagsId in innerObj.TagsIds)
            {
                var relatedObject = _cache.Get<Tag>((Guid)tagsId);
                if(relatedObject != null)
                {
                  if(syncActionType == SyncActionType.Add) 
                  { 
                    relatedObject.UserSyncTasksIdsAddId(ID);
                  }
                  else if(syncActionType == SyncActionType.Delete) 
                  {
                    relatedObject.UserSyncTasksIdsDeleteId(ID);
                  }
               }
            }
        }

        /// <summary>
        /// Mirrors the child custom properties of entityObject, not this, into cache. Add caches
        /// only children not yet present. Update updates every current child and deletes those that
        /// dbObject had but entityObject no longer has: with stored children A and B and current
        /// children B and C, B and C are updated and A is deleted. Delete removes every cached
        /// child. Other action types do nothing.
        /// </summary>
        public void CacheChildRelation(
            object entityObject, 
            ICachedEntity cache,
            SyncActionType syncActionType, 
            object dbObject)
        {
            var entity = (UserSyncTask)entityObject;
            switch(syncActionType)
            {
                case SyncActionType.Add: 
                    foreach(var t in entity.CustomProperties)
                    {
                        // Existing cache entries are left as they are on Add rather than
                        // overwritten.
                        if(cache.Get<CustomPropertyValue>(t.ID) == null) 
                             cache.Add(t);
                    }
                    break;
                case SyncActionType.Update: 
                    IList<Guid> existingIds = new List<Guid>();
                    foreach (var t in entity.CustomProperties)
                    {
                        cache.Update(t);
                        existingIds.Add(t.ID);
                    }
                    // Without dbObject nothing is deleted, because removed children cannot be
                    // detected.
                    if(dbObject != null)
                    {
                       foreach (var toBeDeletedId in ((UserSyncTask)dbObject).CustomProperties.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList())
                       {
                         cache.Delete<CustomPropertyValue>((Guid)toBeDeletedId);
                       }
                    }
                    break;
                case SyncActionType.Delete: 
                    foreach(var t in entity.CustomProperties)
                    {
                        if(cache.Get<CustomPropertyValue>(t.ID) != null)
                            cache.Delete<CustomPropertyValue>(t.ID);
                    }
                    break;
            }           
        }
                        
        
        /// <summary>
        /// Names match case-sensitively here, unlike in SetSingleChildOrRef. An unknown name and a
        /// null reference both give Guid.Empty.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            
            switch(propertyName)
            {
                case "UserDirectory" : 
                    if(UserDirectory != null)
                    {
                       return UserDirectory.ID;
                    }
                    break;
                case "Operational" : 
                    if(Operational != null)
                    {
                       return Operational.ID;
                    }
                    break;
                }

            return Guid.Empty;
        }            
        
        /// <summary>
        /// Returns only the custom properties and the user directory; Operational and Tags are not
        /// included.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            var result = new List<Tuple<Type, Guid>>();
            if (CustomProperties != null)
                result.AddRange(CustomProperties.Select(x => new Tuple<Type, Guid>(typeof(CustomPropertyValue), (Guid)x.ID)));
            if(UserDirectory != null)
            {
                result.Add(new Tuple<Type, Guid>(typeof(UserDirectory), (Guid)UserDirectory.ID));
            }
           return result;
        }
             
        
        /// <summary>
        /// Builds a flat string view of the standard and scalar fields and the single reference
        /// IDs. ID uses the default hyphenated Guid form. Dates use the custom format
        /// yyyyMMddTHHmmss.ffffff, with a literal T: year, month, day, T, 24-hour hour, minutes,
        /// seconds, then six fractional digits. Null strings and references become empty strings,
        /// and Enabled becomes True or False. TaskType, Tags and CustomProperties are left out.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues(){

            var dictionary = new Dictionary<string, string>();
            
            dictionary.Add("ID", ID.ToString());
            dictionary.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            dictionary.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            dictionary.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
            dictionary.Add("Name", Name ?? string.Empty);
            dictionary.Add("Enabled", Enabled.ToString());
            dictionary.Add("TaskSessionTimeout", TaskSessionTimeout.ToString());
            dictionary.Add("MaxRetries", MaxRetries.ToString());
            dictionary.Add("UserDirectory.ID", UserDirectory != null ? UserDirectory.ID.ToString() : string.Empty );
            dictionary.Add("Operational.ID", Operational != null ? Operational.ID.ToString() : string.Empty );            
            return dictionary;
        }
        
        /// <summary>
        /// Same lookup as GetRelatedObjectID, using an ordinal, case-sensitive string.Equals. Any
        /// other name or a null reference returns Guid.Empty.
        /// </summary>
        public override Guid GetSingleReferenceID(string referenceName)
        {   
            if (referenceName.Equals("UserDirectory") && UserDirectory != null)
            {
                return UserDirectory.ID;
            }
            if (referenceName.Equals("Operational") && Operational != null)
            {
                return Operational.ID;
            }

            return Guid.Empty;
        }            
                   

        /// <summary>
        /// Does nothing, so the constructors' Init(false) call adds nothing beyond this().
        /// </summary>
        public override void Init(Boolean initOptional)
        {
            
        }

        /// <summary>
        /// Two tasks are equal when base.Equals holds and Name, TaskType, Enabled,
        /// TaskSessionTimeout and MaxRetries all match; references and lists are not compared. The
        /// as-cast accepts derived types, and null or any other type gives false.
        /// </summary>
        public override Boolean Equals(object obj)
        {
            UserSyncTask objTyped = obj as UserSyncTask;
            if(objTyped != null)
            {
                if(base.Equals(objTyped))
                { 
                    if(Name == null? objTyped.Name == null : Name.Equals(objTyped.Name))
                    {
                        if(TaskType.Equals(objTyped.TaskType))
                        {
                            if(Enabled.Equals(objTyped.Enabled))
                            {
                                if(TaskSessionTimeout.Equals(objTyped.TaskSessionTimeout))
                                {
                                    if(MaxRetries.Equals(objTyped.MaxRetries))
                                    {
                                    
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same fields as Equals, so equal tasks hash alike as long as the base hash
        /// follows base.Equals. Every term uses the same multiplier, so the order of values does
        /// not matter: timeout 3 with retries 5 hashes like timeout 5 with retries 3, which is
        /// allowed for a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode() ^
            (Name != null? Name.GetHashCode():0)* 397 ^
                TaskType.GetHashCode()* 397 ^
                Enabled.GetHashCode()* 397 ^
                TaskSessionTimeout.GetHashCode()* 397 ^
                MaxRetries.GetHashCode()* 397;
        }

        /// <summary>
        /// Hands the work to the supplied validator and returns its broken rules through the out
        /// parameter. A null validator throws ArgumentNullException.
        /// </summary>
        public Boolean Validate(IValidator<UserSyncTask> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            if (validator == null)
                throw new ArgumentNullException("validator");

            return validator.IsValid(this, operation, out brokenRules);
        }

        /// <summary>
        /// Runs the base behaviour and then repeats it for every custom property, so the children
        /// are handled together with the task.
        /// </summary>
        public override void Identify()
        {
            base.Identify();
            foreach (var customProperties in CustomProperties)
            {
                customProperties.Identify();
            }
            
        }
        
             
        /// <summary>
        /// Applies the same date and flag to every custom property after the task itself, keeping
        /// child timestamps in step with the parent.
        /// </summary>
        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
            foreach (var customProperties in CustomProperties)
            {
                customProperties.ModifyDate(modifyDate, modifyDateFlag);
            }
            
        }
        
            
        /// <summary>
        /// Passes the user name on to every custom property. Like Identify and ModifyDate, it
        /// expects CustomProperties to be non-null, which the constructor and copy methods ensure.
        /// </summary>
        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
            foreach (var customProperties in CustomProperties)
            {
                customProperties.ModifyUserName(modifiedByUserName);
            }
        }
        

    }

}
