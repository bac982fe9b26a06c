/*
 * Holds one execution session as a thin wrapper: every property reads and writes a private
 * InnerExecutionSession, and each setter first replaces an immutable inner object with the result
 * of its ToMutable before writing. ToImmutable builds a separate instance that keeps references
 * only as IDs and is bound to an ICachedEntity. SyncRelatedCache requires that cached, immutable
 * form to add or remove this session's ID in the related cached objects. Copying is either a
 * depth-limited scalar copy that shares one ModelInstanceCache across nested calls, or
 * GetFullCopy, which shares the referenced objects themselves.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Runtime.Serialization;

using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;

using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

#endregion

namespace Repository.Domain.Model
{
    /// <summary>
    /// With DataContract, only members marked DataMember take part in data-contract serialisation,
    /// under the camel-case names given in their attributes.
    /// </summary>
    [DataContract]
    [Resource(Name = "ExecutionSession", FullName = "ExecutionSession", Operations = Operations.All)]
    [AllowedSecurityActions(15L)]
    [PolyRefGroups("ReloadTask:UserSyncTask:ExternalProgramTask")]
    public class ExecutionSession : AbstractRepositoryRootObject, ICopyable<ExecutionSession>, IValidatable<ExecutionSession>, IRebuildableEntity
    {
        /// <summary>
        /// All state lives here. It is assigned in every constructor, and ToMutable and
        /// GetCopyFromCache replace it through an object initializer after the parameterless
        /// constructor has run. Getters read it without a null check, so they depend on it being
        /// set.
        /// </summary>
        private InnerExecutionSession innerObj;

        /// <summary>
        /// Forwards to the inner object, so every wrapper sharing the same inner object (see
        /// GetCopyFromCache) sees the same cache reference.
        /// </summary>
        private ICachedEntity _cache { get { return innerObj._cache; } set { innerObj._cache = value; } }
       
        /// <summary>
        /// Throws when the inner object is flagged immutable. The property setters do not call it;
        /// they switch to a mutable inner object instead. Callers that want writes to an immutable
        /// object rejected must call this first.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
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
            // Same pattern in every setter: create the inner object if missing, replace an
            // immutable inner object with innerObj.ToMutable(), then write. The replacement
            // happens only in this wrapper's field, so another wrapper holding the old inner
            // object still points at it.
            set
            {
                if (innerObj == null)
                    innerObj = new InnerExecutionSession();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ID = value;
            }
        }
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
                    innerObj = new InnerExecutionSession();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.CreatedDate = value;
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
                    innerObj = new InnerExecutionSession();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ModifiedDate = value;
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
                    innerObj = new InnerExecutionSession();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ModifiedByUserName = value;
            }
        }
        
        /// <summary>
        /// Passes the ID straight to the inner object, without the null check or mutable swap used
        /// by the property setters; what gets stored is decided by the inner object.
        /// </summary>
        public void ExecutingNodeIdSetId(Guid id)
        {
            innerObj.ExecutingNodeIdSetId(id);
        }
        [Reference]		
        [InCondensed]		
        [DataMember(Name = "executingNode")]
        public virtual SchedulerService ExecutingNode
        {
            get 
            {
                return innerObj.ExecutingNode;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerExecutionSession();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ExecutingNode = value;
            }
        }
        
        public void ExecutionResultIdSetId(Guid id)
        {
            innerObj.ExecutionResultIdSetId(id);
        }
        [Reference]		
        [InCondensed]		
        [DataMember(Name = "executionResult")]
        public virtual ExecutionResult ExecutionResult
        {
            get 
            {
                return innerObj.ExecutionResult;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerExecutionSession();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ExecutionResult = value;
            }
        }
        /// <summary>
        /// Optional. The parameterless constructor sets it to DateTimeUtilities.SQLMinValue rather
        /// than leaving the DateTime default.
        /// </summary>
        [IsOptional]		
        [InCondensed]		
        [DataMember(Name = "abortAt")]		
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public virtual DateTime AbortAt
        {
            get 
            {
                return innerObj.AbortAt;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerExecutionSession();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.AbortAt = value;
            }
        }
        /// <summary>
        /// The declared default of 0 matches the constructor. No range check is applied, so any
        /// int, negative included, is stored as given.
        /// </summary>
        [Required]		
        [DataMember(Name = "retries")]		
        [DefaultValue(0)]
        public virtual int Retries
        {
            get 
            {
                return innerObj.Retries;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerExecutionSession();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.Retries = value;
            }
        }
        [Required]		
        [InCondensed]		
        [DataMember(Name = "abortReason")]		
        [DefaultValue(AbortReasonEnum.Undefined)]
        public virtual AbortReasonEnum AbortReason
        {
            get 
            {
                return innerObj.AbortReason;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerExecutionSession();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.AbortReason = value;
            }
        }
        
        public void AppIdSetId(Guid id)
        {
            innerObj.AppIdSetId(id);
        }
        [Reference]		
        [IsOptional]		
        [DataMember(Name = "app")]
        public virtual App App
        {
            get 
            {
                return innerObj.App;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerExecutionSession();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.App = value;
            }
        }
        /// <summary>
        /// The 250-character limit is only declared by the attribute; the setter itself stores any
        /// string, null included.
        /// </summary>
        [Required]		
        [MaxLength(250)]
        [DataMember(Name = "user")]		
        [DefaultValue("")]
        public virtual string User
        {
            get 
            {
                return innerObj.User;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerExecutionSession();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.User = value;
            }
        }
        
        public void ReloadTaskIdSetId(Guid id)
        {
            innerObj.ReloadTaskIdSetId(id);
        }
        [Reference]		
        [InCondensed]		
        [DataMember(Name = "reloadTask")]
        public virtual ReloadTask ReloadTask
        {
            get 
            {
                return innerObj.ReloadTask;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerExecutionSession();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ReloadTask = value;
            }
        }
        
        public void UserSyncTaskIdSetId(Guid id)
        {
            innerObj.UserSyncTaskIdSetId(id);
        }
        [Reference]		
        [InCondensed]		
        [DataMember(Name = "userSyncTask")]
        public virtual UserSyncTask UserSyncTask
        {
            get 
            {
                return innerObj.UserSyncTask;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerExecutionSession();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.UserSyncTask = value;
            }
        }
        
        public void ExternalProgramTaskIdSetId(Guid id)
        {
            innerObj.ExternalProgramTaskIdSetId(id);
        }
        [Reference]		
        [InCondensed]		
        [DataMember(Name = "externalProgramTask")]
        public virtual ExternalProgramTask ExternalProgramTask
        {
            get 
            {
                return innerObj.ExternalProgramTask;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerExecutionSession();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ExternalProgramTask = value;
            }
        }

        #region Constructors

        /// <summary>
        /// Assigns every scalar through the setters, so the defaults land in the fresh inner object
        /// created just before. References are left as the inner object initialises them.
        /// </summary>
        public ExecutionSession()
        {
            innerObj = new InnerExecutionSession();
            ID = new Guid();
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            AbortAt = DateTimeUtilities.SQLMinValue;
            Retries = 0;
            AbortReason = AbortReasonEnum.Undefined;
            User = "";
        }

        /// <summary>
        /// Chains to this(false), so defaults are set and references stay unpopulated before the
        /// inherited Copy fills this instance from repositoryObject.
        /// </summary>
        public ExecutionSession(IRepositoryObject repositoryObject) : this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// Runs the parameterless constructor first, so the defaults are in place before any
        /// optional population.
        /// </summary>
        public ExecutionSession(bool populateExtensively) : this()
        {
            // Init is overridden below with an empty body, so this call changes nothing for this
            // type.
            Init(false);
            
            // When true, each of the six references gets a new default-constructed object instead
            // of staying unset. This gives callers a fully shaped graph one level deep.
            if (populateExtensively)
            {
                ExecutingNode = new SchedulerService();
                ExecutionResult = new ExecutionResult();
                App = new App();
                ReloadTask = new ReloadTask();
                UserSyncTask = new UserSyncTask();
                ExternalProgramTask = new ExternalProgramTask();
            }
        }

        #endregion

        #region Copiers

        /// <summary>
        /// Copy from source.
        /// </summary>
        /// <param name="source">Source object</param>
        /// <param name="includeStandardProperties">Should include standard properties, default <code>false</code></param>
        /// <param name="includeRefsAndChildren">Should include references and children, default <code>false</code></param>
        public void CopyFrom(ExecutionSession source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // A fresh instance cache per call keeps objects from earlier copies out of this one.
            var instanceCache = new ModelInstanceCache();
            // Copies into this instance by passing it as the target. A depth of -1 never reaches 0
            // when decremented, so references are followed without limit. A depth of 0 sets every
            // reference here to null, so a plain CopyFrom(source) clears any references this
            // instance already had.
            source.GetScalarCopy(instanceCache, includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        /// <summary>
        /// Makes copy of scalar values in object.
        /// </summary>
        /// <param name="includeStandardProperties">Should include standard properties, default <code>false</code></param>
        /// <param name="includeRefsAndChildren">Should include references and children, default <code>false</code></param>
        /// <returns>New object with copy</returns>
        public ExecutionSession GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Maps the flag to depths the same way as CopyFrom: true gives -1 (no limit) and false
            // gives 0 (references dropped).
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        /// <summary>
        /// Makes copy of scalar values in object.
        /// </summary>
        /// <param name="includeStandardProperties">Should include standard properties, default <code>false</code></param>
        /// <param name="refDepth"></param>
        /// <param name="childDepth"></param>
        /// <returns>New object with copy</returns>
        public ExecutionSession GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        /// <summary>
        /// Core copy behind every public copy method. refDepth counts how many reference levels to
        /// follow. With refDepth 1, each reference is copied through its own GetScalarCopy with
        /// refDepth 0; a negative depth keeps falling (-1, -2, …) and never stops at 0. childDepth
        /// is passed down unchanged because this type has no children.
        /// </summary>
        internal ExecutionSession GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, ExecutionSession target = null)
        {
            // When a target is supplied, values are written into it instead of into a new object.
            var copy = target ?? new ExecutionSession();

            // ID and the audit fields are copied only on request. Otherwise a new copy keeps the
            // constructor defaults, and a supplied target keeps its own values.
            if (includeStandardProperties)
            {
               copy.ID = ID;
               copy.CreatedDate = CreatedDate;
               copy.ModifiedDate = ModifiedDate;
               copy.ModifiedByUserName = ModifiedByUserName;
            }
            // The non-standard scalars are copied whatever the flags say.
            copy.AbortAt = AbortAt;
            copy.Retries = Retries;
            copy.AbortReason = AbortReason;
            copy.User = User;
            // The one instanceCache is handed to every nested GetScalarCopy, so all copies made in
            // one call go through the same GetOrAdd lookup. The ?. makes the factory yield null
            // for a null reference. When refDepth is 0, the reference is set to null rather than
            // left as it was.
            copy.ExecutingNode = refDepth != 0 ? instanceCache.GetOrAdd(ExecutingNode, dst => ExecutingNode?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null;
            copy.ExecutionResult = refDepth != 0 ? instanceCache.GetOrAdd(ExecutionResult, dst => ExecutionResult?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null;
            copy.App = refDepth != 0 ? instanceCache.GetOrAdd(App, dst => App?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null;
            copy.ReloadTask = refDepth != 0 ? instanceCache.GetOrAdd(ReloadTask, dst => ReloadTask?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null;
            copy.UserSyncTask = refDepth != 0 ? instanceCache.GetOrAdd(UserSyncTask, dst => UserSyncTask?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null;
            copy.ExternalProgramTask = refDepth != 0 ? instanceCache.GetOrAdd(ExternalProgramTask, dst => ExternalProgramTask?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null;
            return copy;
        }

        /// <summary>
        /// Makes copy of scalar and full referenced object values in object.
        /// </summary>
        /// <returns>New object with copy</returns>
        public ExecutionSession GetFullCopy()
        {
            // Unlike GetScalarCopy, this always carries ID, the audit fields and Privileges.
            // References are assigned as the same object instances, so the copy and the original
            // share ExecutingNode, ExecutionResult, App and the task objects.
            return new ExecutionSession
            {
                ID = ID,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ModifiedByUserName = ModifiedByUserName,
                ExecutingNode = ExecutingNode,
                ExecutionResult = ExecutionResult,
                AbortAt = AbortAt,
                Retries = Retries,
                AbortReason = AbortReason,
                App = App,
                User = User,
                ReloadTask = ReloadTask,
                UserSyncTask = UserSyncTask,
                ExternalProgramTask = ExternalProgramTask,
                Privileges = Privileges,
			};
        }
        #endregion

        #region Copy and mutation operations
		
        /// <summary>
        /// Creates a cache entity for this ExecutionSession and sets the cache reference to them. Any references not yet in cache will be recusively immutable copied.
        /// </summary>
        /// <param name="cache">Cache for entities that might be referenced to and should not be recreated. If null this._cache is checked if it exists.</param>
        /// <param name="includeNavigational">Parameter not used yet for single entity.</param>
        /// <returns>This object made immutable and cached.</returns>
        public ExecutionSession ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // An immutable instance is returned as is, so repeated calls give back the same
            // object.
            if (innerObj.Immutable)
                return this; // already immutable
            // A cache must come from the argument or from the inner object; without either, the
            // exception built by InMemoryMissingCacheObjectException is thrown.
            if (cache == null && _cache == null)
                throw InMemoryMissingCacheObjectException(nameof(ExecutionSession));
            // A separate instance is built, so this object stays mutable and unchanged.
            var immutable = new ExecutionSession();
            immutable.innerObj = new InnerExecutionSession();
            // The argument takes precedence over the cache already held.
            immutable.innerObj._cache = cache != null ? cache : _cache;
            // These setters write straight into the new inner object because its Immutable flag is
            // still false. Setting the flag earlier would make each setter swap in a mutable copy
            // instead.
            immutable.ID = ID;
            immutable.CreatedDate = CreatedDate;
            immutable.ModifiedDate = ModifiedDate;
            immutable.ModifiedByUserName = ModifiedByUserName;
            // References are kept only as IDs in the immutable form. A null reference leaves the
            // ID field as the new inner object initialised it.
            if (!innerObj.Immutable)
            {
                if (ExecutingNode != null)
                    immutable.innerObj.ExecutingNodeId = ExecutingNode.ID;
            }
            else
                immutable.innerObj.ExecutingNodeId = innerObj.ExecutingNodeId;
            if (!innerObj.Immutable)
            {
                if (this.ExecutionResult != null)
                    immutable.innerObj.ExecutionResultId = this.ExecutionResult.ID;
            }
            else
                immutable.innerObj.ExecutionResultId = innerObj.ExecutionResultId;
            // Scalars are written directly to the inner object, bypassing the setters.
            immutable.innerObj.AbortAt = AbortAt;
            immutable.innerObj.Retries = Retries;
            immutable.innerObj.AbortReason = AbortReason;
            if (!innerObj.Immutable)
            {
                if (this.App != null)
                    immutable.innerObj.AppId = this.App.ID;
            }
            else
                immutable.innerObj.AppId = innerObj.AppId;
            immutable.innerObj.User = User;
            if (!innerObj.Immutable)
            {
                if (this.ReloadTask != null)
                    immutable.innerObj.ReloadTaskId = this.ReloadTask.ID;
            }
            else
                immutable.innerObj.ReloadTaskId = innerObj.ReloadTaskId;
            if (!innerObj.Immutable)
            {
                if (this.UserSyncTask != null)
                    immutable.innerObj.UserSyncTaskId = this.UserSyncTask.ID;
            }
            else
                immutable.innerObj.UserSyncTaskId = innerObj.UserSyncTaskId;
            if (!innerObj.Immutable)
            {
                if (this.ExternalProgramTask != null)
                    immutable.innerObj.ExternalProgramTaskId = this.ExternalProgramTask.ID;
            }
            else
                immutable.innerObj.ExternalProgramTaskId = innerObj.ExternalProgramTaskId;
            // Set last so that none of the assignments above trigger the mutable swap in the
            // setters.
            immutable.innerObj.Immutable = true;
            return immutable;
        }

        /// <summary>
        /// Return object to the state before ToImmutable call.
        /// </summary>
        /// <returns></returns>
        public ExecutionSession ToMutable()
        {
            // A mutable instance is returned unchanged. Otherwise a new wrapper gets what
            // innerObj.ToMutable() returns, and the immutable instance keeps its own inner object.
            if (!innerObj.Immutable)
                return this;
            else
                return new ExecutionSession() { innerObj = innerObj.ToMutable() };
        }

        /// <summary>
        /// Returns a mutable copy of currently cached object.
        /// </summary>
        public ExecutionSession GetCopyFromCache()
        {
            // The new wrapper shares this inner object rather than copying it. When the shared
            // object is immutable, a write through the new wrapper replaces only the new wrapper's
            // innerObj field.
            return new ExecutionSession() { innerObj = innerObj };
        }
        #endregion
        
		#region Copy navigational properties and sync cache

        /// <summary>
        /// There are no navigational collections to copy. The cast still throws
        /// InvalidCastException when source is not an ExecutionSession, and a null source is
        /// ignored.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
            {
                _ = (ExecutionSession)source;
                // Nothing to copy
            }
        }

        /// <summary>
        /// Keeps the reverse ID lists of related cached objects in step with this session. Add puts
        /// this ID into each related object's ExecutionSessions ID list, and Delete removes it; any
        /// other action value changes nothing. Five references are handled here, and App is not
        /// among them.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Works from the stored reference IDs, which only the immutable form holds, hence this
            // check.
            if (!innerObj.Immutable)
            {
                throw new Exception("Invalid operation. SyncRelatedCache for ExecutionSession is only for cached objects.");
            }
            if (_cache == null)
            {
                throw new Exception("Object not in cache.");
            }

            {
                // The lookup uses the ID stored by ToImmutable. When that related object is not in
                // the cache, nothing is done for it.
                var existRelatedObj = _cache.Get<SchedulerService>(innerObj.ExecutingNodeId);
                if (existRelatedObj != null)
                {
                    if (syncActionType == SyncActionType.Add)
                    {
                        existRelatedObj.ExecutionSessionsIdsAddId(ID);
                    }
                    else if (syncActionType == SyncActionType.Delete)
                    {
                        existRelatedObj.ExecutionSessionsIdsDeleteId(ID);
                    }
                }
            }
            {
                var existRelatedObj = _cache.Get<ExecutionResult>(innerObj.ExecutionResultId);
                if (existRelatedObj != null)
                {
                    if (syncActionType == SyncActionType.Add)
                    {
                        existRelatedObj.ExecutionSessionsIdsAddId(ID);
                    }
                    else if (syncActionType == SyncActionType.Delete)
                    {
                        existRelatedObj.ExecutionSessionsIdsDeleteId(ID);
                    }
                }
            }
            {
                var existRelatedObj = _cache.Get<ReloadTask>(innerObj.ReloadTaskId);
                if (existRelatedObj != null)
                {
                    if (syncActionType == SyncActionType.Add)
                    {
                        existRelatedObj.ExecutionSessionsIdsAddId(ID);
                    }
                    else if (syncActionType == SyncActionType.Delete)
                    {
                        existRelatedObj.ExecutionSessionsIdsDeleteId(ID);
                    }
                }
            }
            {
                var existRelatedObj = _cache.Get<UserSyncTask>(innerObj.UserSyncTaskId);
                if (existRelatedObj != null)
                {
                    if (syncActionType == SyncActionType.Add)
                    {
                        existRelatedObj.ExecutionSessionsIdsAddId(ID);
                    }
                    else if (syncActionType == SyncActionType.Delete)
                    {
                        existRelatedObj.ExecutionSessionsIdsDeleteId(ID);
                    }
                }
            }
            {
                var existRelatedObj = _cache.Get<ExternalProgramTask>(innerObj.ExternalProgramTaskId);
                if (existRelatedObj != null)
                {
                    if (syncActionType == SyncActionType.Add)
                    {
                        existRelatedObj.ExecutionSessionsIdsAddId(ID);
                    }
                    else if (syncActionType == SyncActionType.Delete)
                    {
                        existRelatedObj.ExecutionSessionsIdsDeleteId(ID);
                    }
                }
            }
        }

        /// <summary>
        /// Empty, as this type has no child collections to record in the cache.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }

        #endregion

        #region Get related entities

        /// <summary>
        /// Matches exact, case-sensitive property names. A null reference breaks out of its case,
        /// and an unknown or null name matches no case; both end at Guid.Empty.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            switch (propertyName)
            {
				// The break is reached only when the reference is null, since the return leaves
				// the method otherwise.
				case "ExecutingNode": if (ExecutingNode != null) return ExecutingNode.ID;
				    break;                    
				case "ExecutionResult": if (ExecutionResult != null) return ExecutionResult.ID;
				    break;                    
				case "App": if (App != null) return App.ID;
				    break;                    
				case "ReloadTask": if (ReloadTask != null) return ReloadTask.ID;
				    break;                    
				case "UserSyncTask": if (UserSyncTask != null) return UserSyncTask.ID;
				    break;                    
				case "ExternalProgramTask": if (ExternalProgramTask != null) return ExternalProgramTask.ID;
				    break;
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Returns a new, empty list on each call, so no related entities are reported for this
        /// type.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>()
            {
            };
        }

        /// <summary>
        /// Flattens the session into string pairs keyed by property name, with references keyed as
        /// Name.ID. AbortReason has no entry.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            var propertyValues = new Dictionary<string, string>();
            propertyValues.Add("ID", this.ID.ToString());
            // In this custom format, T is copied literally and ffffff gives six fraction digits,
            // so a value at exactly midnight ends in T000000.000000.
            propertyValues.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            propertyValues.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            // Null strings become String.Empty, so every key has a non-null value.
            propertyValues.Add("ModifiedByUserName", this.ModifiedByUserName != null ? this.ModifiedByUserName : String.Empty);
            propertyValues.Add("AbortAt", this.AbortAt.ToString("yyyyMMddTHHmmss.ffffff"));
            propertyValues.Add("Retries", this.Retries.ToString());
            propertyValues.Add("User", this.User != null ? this.User : String.Empty);
            // A missing reference gives String.Empty rather than a Guid string, so an absent link
            // and a set one stay distinguishable.
            propertyValues.Add("ExecutingNode.ID", this.ExecutingNode != null ? this.ExecutingNode.ID.ToString(): String.Empty);
            propertyValues.Add("ExecutionResult.ID", this.ExecutionResult != null ? this.ExecutionResult.ID.ToString(): String.Empty);
            propertyValues.Add("App.ID", this.App != null ? this.App.ID.ToString(): String.Empty);
            propertyValues.Add("ReloadTask.ID", this.ReloadTask != null ? this.ReloadTask.ID.ToString(): String.Empty);
            propertyValues.Add("UserSyncTask.ID", this.UserSyncTask != null ? this.UserSyncTask.ID.ToString(): String.Empty);
            propertyValues.Add("ExternalProgramTask.ID", this.ExternalProgramTask != null ? this.ExternalProgramTask.ID.ToString(): String.Empty);

            return propertyValues;
        }
		
        /// <summary>
        /// Gives the same result as GetRelatedObjectID for the six names, but calls Equals on the
        /// argument. A null referenceName therefore throws NullReferenceException, where the switch
        /// version returns Guid.Empty.
        /// </summary>
        public override Guid GetSingleReferenceID(string referenceName)
        {
            // The checks run in order and stop at the first name that matches with a non-null
            // reference.
            if (referenceName.Equals("ExecutingNode") && ExecutingNode != null) 
                return ExecutingNode.ID;
            if (referenceName.Equals("ExecutionResult") && ExecutionResult != null) 
                return ExecutionResult.ID;
            if (referenceName.Equals("App") && App != null) 
                return App.ID;
            if (referenceName.Equals("ReloadTask") && ReloadTask != null) 
                return ReloadTask.ID;
            if (referenceName.Equals("UserSyncTask") && UserSyncTask != null) 
                return UserSyncTask.ID;
            if (referenceName.Equals("ExternalProgramTask") && ExternalProgramTask != null) 
                return ExternalProgramTask.ID;
            return Guid.Empty;
        }

        #endregion

        #region Other methods

        /// <summary>
        /// Empty: there are no optional members needing setup, so the flag has no effect.
        /// </summary>
        public override void Init(bool initOptional)
        {
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">obj</param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Equality combines base.Equals with the four non-standard scalars. References are not
            // compared, so sessions pointing at different tasks can still be equal.
            var item = obj as ExecutionSession;
            if (item != null)
            {
                if (base.Equals(item))
                {
                    if (AbortAt.Equals(item.AbortAt))
                    {
                        if (Retries.Equals(item.Retries))
                        {
                            if (AbortReason.Equals(item.AbortReason))
                            {
                                // User is compared with ordinal string Equals, and two null Users
                                // count as equal.
                                if (User != null)
                                    return User.Equals(item.User);
                                else
                                    return item.User == null;
                            }

                        }

                    }

                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so the result is base ^ (AbortAt*397) ^
            // (Retries*397) ^ (AbortReason*397) ^ (UserHash*397). For example, Retries 2
            // contributes 794, because an int hashes to its own value. It uses the same fields as
            // Equals, so equal sessions hash alike as long as base does too.
            return base.GetHashCode() ^ AbortAt.GetHashCode() * 397 ^
                    Retries.GetHashCode() * 397 ^
                    AbortReason.GetHashCode() * 397 ^
                    (User != null ? User.GetHashCode() : 0) * 397;
        }
        #endregion

        #region Validation

        /// <summary>
        /// Delegates to the validator; brokenRules is whatever the validator reports for this
        /// operation.
        /// </summary>
        public bool Validate(IValidator<ExecutionSession> validator, 
                             ValidatorPersistenceOperation operation, 
                             out IEnumerable<IBrokenRule> brokenRules)
        {
            // The ArgumentNullException carries the parameter name "validator".
            if (validator == null) throw new ArgumentNullException("validator");

            return validator.IsValid(this, operation, out brokenRules);
        }

        #endregion

        #region .Net Remoting
        /// <summary>
        /// This override and the two below only forward to the base class, adding nothing of their
        /// own.
        /// </summary>
        public override void Identify()
        {
            base.Identify();
        }
        #endregion

        #region .Net Remoting(Inherited)
        /// <summary>
        /// modifyDateFlag defaults to ModifiedDate when a caller omits it.
        /// </summary>
        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
        }
        #endregion

        #region .Net Remoting(Inherited)
        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
        }
        #endregion

        #region IRebuildableEntity
        /// <summary>
        /// As an explicit interface implementation, this is reachable only through an
        /// IRebuildableEntity reference. A value of the wrong type throws InvalidCastException,
        /// null clears the reference, and unknown names are ignored.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            // Names are lowered with the invariant culture, so matching ignores case, unlike
            // GetRelatedObjectID. A null propertyName throws NullReferenceException here.
            switch (propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture))
            {
				// Assignment goes through the public setter, so an immutable inner object is
				// swapped for a mutable one first.
				case "executingnode": ExecutingNode = (SchedulerService) singleChildOrRef;
				    break;
				case "executionresult": ExecutionResult = (ExecutionResult) singleChildOrRef;
				    break;
				case "app": App = (App) singleChildOrRef;
				    break;
				case "reloadtask": ReloadTask = (ReloadTask) singleChildOrRef;
				    break;
				case "usersynctask": UserSyncTask = (UserSyncTask) singleChildOrRef;
				    break;
				case "externalprogramtask": ExternalProgramTask = (ExternalProgramTask) singleChildOrRef;
				    break;
            }
        }
        #endregion
    }
}
