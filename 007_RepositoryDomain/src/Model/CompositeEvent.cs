/*
 * Holds a composite event entity that links a time constraint, a list of rules, an optional
 * operational record and three task references, with every value stored in a private inner object.
 * Property setters use copy-on-write: when the inner object is flagged immutable, the setter swaps
 * in a mutable copy before writing, so shared cached state is left alone. ToImmutable turns
 * navigation objects into stored IDs for a cached form. SyncRelatedCache and CacheChildRelation
 * then use that cache to keep back-references and child entries in step on add, update and delete.
 * The copy methods build scalar, depth-limited or shallow copies.
 */
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using Repository.Domain.Validation;

namespace Repository.Domain.Model
{
    [BaseObjectType(typeof(IEvent))]
    [Resource(Name = "CompositeEvent", FullName = "CompositeEvent", Operations = Operations.All)]
    [AllowedSecurityActions(15L)]
    [PolyRefGroups("ReloadTask:UserSyncTask:ExternalProgramTask,ReloadTask:UserSyncTask:ExternalProgramTask")]
    [DataContract]
    public class CompositeEvent
        : AbstractRepositoryRootObject, IValidatable<CompositeEvent>, ICopyable<CompositeEvent>, IEvent, IRebuildableEntity
    {
        #region Immutable

        /// <summary>
        /// Every property, ID list and cache handle lives here. Wrappers made by GetCopyFromCache
        /// share this same instance. A setter can replace it with a mutable copy, which detaches
        /// this wrapper from the shared state.
        /// </summary>
        private InnerCompositeEvent innerObj;

        /// <summary>
        /// Forwards to the inner object, so the cache handle travels with the inner state. It is
        /// seen by every wrapper that shares that inner object.
        /// </summary>
        private ICachedEntity _cache
        {
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }
        /// <summary>
        /// Throws for an object whose inner state is flagged immutable. Callers that must write in
        /// place can use this as a guard, since the property setters would instead silently switch
        /// to a private mutable copy.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }
        #endregion

        #region Properties

        [Key]
        [InCondensed]
        [StandardProperty]
        [DataMember(Name = "id")]
        public override Guid ID
        {
            // Getters read the inner object directly with no null check. They rely on every
            // constructor having assigned it.
            get { return innerObj.ID; }
            // Setter pattern shared by every property below: create the inner object if it is
            // missing, copy it to a mutable one if it is flagged immutable, then write. Any later
            // instance that shares the old inner object keeps the old value.
            set
            {
                if (innerObj == null)
                    innerObj = new InnerCompositeEvent();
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
            get { return innerObj.CreatedDate; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerCompositeEvent();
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
            get { return innerObj.ModifiedDate; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerCompositeEvent();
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
            get { return innerObj.ModifiedByUserName; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerCompositeEvent();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ModifiedByUserName = value;
            }
        }

        /// <summary>
        /// Forwards straight to the inner object without the immutable check the setters make. On a
        /// cached instance it therefore changes the shared state in place; SyncRelatedCache on
        /// related objects relies on this kind of in-place ID update.
        /// </summary>
        public void TimeConstraintIdSetId(Guid id)
        {
            innerObj.TimeConstraintIdSetId(id);
        }

        [Child]
        [DataMember(Name = "timeConstraint")]
        public virtual CompositeEventTimeConstraint TimeConstraint
        {
            get { return innerObj.TimeConstraint; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerCompositeEvent();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.TimeConstraint = value;
            }
        }

        /// <summary>
        /// Adds or removes a single rule ID in the inner ID list, again without swapping out an
        /// immutable inner object.
        /// </summary>
        public void CompositeRulesIdsAddId(Guid id)
        {
            innerObj.CompositeRulesIdsAddId(id);
        }

        public void CompositeRulesIdsDeleteId(Guid id)
        {
            innerObj.CompositeRulesIdsDeleteId(id);
        }

        [Child]
        [DataMember(Name = "compositeRules")]
        public virtual List<CompositeEventRule> CompositeRules
        {
            get { return innerObj.CompositeRules; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerCompositeEvent();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.CompositeRules = value;
            }
        }

        public void OperationalIdSetId(Guid id)
        {
            innerObj.OperationalIdSetId(id);
        }

        [Reference]
        [IsOptional]
        [InCondensed]
        [DataMember(Name = "operational")]
        public virtual CompositeEventOperational Operational
        {
            get { return innerObj.Operational; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerCompositeEvent();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.Operational = value;
            }
        }

        [Required]
        [InCondensed]
        [MaxLength(500)]
        [DataMember(Name = "name")]
        [DefaultValue("")]
        public virtual string Name
        {
            get { return innerObj.Name; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerCompositeEvent();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.Name = value;
            }
        }

        [IsOptional]
        [InCondensed]
        [DataMember(Name = "enabled")]
        [DefaultValue(true)]
        public virtual bool Enabled
        {
            get { return innerObj.Enabled; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerCompositeEvent();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.Enabled = value;
            }
        }

        [IsOptional]
        [InCondensed]
        [DataMember(Name = "eventType")]
        public virtual EventTypeEnum EventType
        {
            get { return innerObj.EventType; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerCompositeEvent();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.EventType = value;
            }
        }

        public void ReloadTaskIdSetId(Guid id)
        {
            innerObj.ReloadTaskIdSetId(id);
        }

        [Reference]
        [DataMember(Name = "reloadTask")]
        public virtual ReloadTask ReloadTask
        {
            get { return innerObj.ReloadTask; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerCompositeEvent();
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
        [DataMember(Name = "userSyncTask")]
        public virtual UserSyncTask UserSyncTask
        {
            get { return innerObj.UserSyncTask; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerCompositeEvent();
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
        [DataMember(Name = "externalProgramTask")]
        public virtual ExternalProgramTask ExternalProgramTask
        {
            get { return innerObj.ExternalProgramTask; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerCompositeEvent();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ExternalProgramTask = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The ID, dates and user name are set through the setters, so they go through the same
        /// null and immutability checks as any later assignment. CompositeRules starts as an empty
        /// list rather than null, and the copy, cache and cascade methods below iterate it without
        /// a null check.
        /// </summary>
        public CompositeEvent()
        {
            innerObj = new InnerCompositeEvent();
            ID = default(Guid);
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            CompositeRules = new List<CompositeEventRule>();
            Name = "";
            Enabled = true;
        }

        /// <summary>
        /// Chains through the populating constructor with false, so the copied object starts with a
        /// fresh TimeConstraint from Init before the base copy overwrites values.
        /// </summary>
        public CompositeEvent(IRepositoryObject repositoryObject) : this(false)
        {
            base.Copy(repositoryObject, this);
        }

        /// <summary>
        /// Init always runs, so every instance built this way has a non-null TimeConstraint.
        /// Identify, ModifyDate and ModifyUserName dereference it without a check.
        /// </summary>
        public CompositeEvent(bool populateExtensively)
            : this()
        {
            Init(false);

            // When true, each reference gets a new instance and the rule list gets one rule built
            // the same way. The effect spreads down, giving a fully populated object graph.
            if (populateExtensively)
            {
                this.CompositeRules.Add(new CompositeEventRule(populateExtensively));
                this.Operational = new CompositeEventOperational();
                this.ReloadTask = new ReloadTask();
                this.UserSyncTask = new UserSyncTask();
                this.ExternalProgramTask = new ExternalProgramTask();

            }
        }

        #endregion

        #region Copy

        /// <summary>
        /// Writes into this instance rather than returning a new one. Passing false keeps this
        /// object's own ID and dates. Passing true for references and children uses depth -1:
        /// decrementing from -1 never reaches 0, so the whole graph is copied.
        /// </summary>
        public void CopyFrom(CompositeEvent source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            source.GetScalarCopy(
                new ModelInstanceCache(),
                includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0,
                this);
        }

        /// <summary>
        /// Maps the flag to depths: false gives depth 0, so references and the time constraint
        /// become null and the rules list becomes empty. True gives -1, which means no limit.
        /// </summary>
        public CompositeEvent GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return this.GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public CompositeEvent GetScalarCopy(bool includeStandardProperties, Int32 refDepth, Int32 childDepth)
        {
            return this.GetScalarCopy(
                new ModelInstanceCache(),
                includeStandardProperties, refDepth, childDepth,
                null);
        }

        /// <summary>
        /// References consume refDepth and children consume childDepth, while each passes the other
        /// depth through unchanged. For example, with refDepth 1 and childDepth 1, ReloadTask is
        /// copied with refDepth 0 and so gets no references of its own. TimeConstraint is copied
        /// with childDepth 0 but still with refDepth 1. The same instanceCache is handed to every
        /// nested copy.
        /// </summary>
        internal CompositeEvent GetScalarCopy(
            ModelInstanceCache instanceCache,
            bool includeStandardProperties, Int32 refDepth, Int32 childDepth,
            CompositeEvent target = null)
        {
            var retVal = target ?? new CompositeEvent();
            // Without this flag a provided target keeps its own ID, dates and user name. A new
            // instance keeps the constructor defaults.
            if (includeStandardProperties)
            {
                retVal.ID = this.ID;
                retVal.CreatedDate = this.CreatedDate;
                retVal.ModifiedDate = this.ModifiedDate;
                retVal.ModifiedByUserName = this.ModifiedByUserName;
            }

            retVal.Name = this.Name;
            retVal.Enabled = this.Enabled;
            retVal.EventType = this.EventType;

            // Depth 0 clears the reference on the target even when the source has one. A null
            // source reference reaches the cache with a null-returning delegate.
            retVal.Operational = refDepth == 0 ? null:
                instanceCache.GetOrAdd<CompositeEventOperational>(
                    this.Operational,
                    dst => this.Operational?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));

            retVal.ReloadTask = refDepth == 0 ? null :
                instanceCache.GetOrAdd(
                    this.ReloadTask,
                    dst => this.ReloadTask?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));

            retVal.UserSyncTask = refDepth == 0 ? null :
                instanceCache.GetOrAdd(
                    this.UserSyncTask,
                    dst => this.UserSyncTask?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));
            
            retVal.ExternalProgramTask = refDepth == 0 ? null :
                instanceCache.GetOrAdd(
                    this.ExternalProgramTask,
                    dst => this.ExternalProgramTask?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));
            
            retVal.TimeConstraint = childDepth == 0 ? null : 
                this.TimeConstraint?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1);
            // A depth of 0 or a null source list both end up as an empty list, so the target never
            // holds a null CompositeRules.
            retVal.CompositeRules = (!(childDepth == 0)
                ? (this.CompositeRules?.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1))?.ToList()): null)
                      ?? new List<CompositeEventRule>();

            return retVal;
        }
        /// <summary>
        /// Shallow copy: the new object refers to the same TimeConstraint, rule instances and
        /// referenced tasks as this one. Only the rules list itself is new, so changing a shared
        /// rule shows through both objects. Privileges is copied too, which the scalar copies do
        /// not do.
        /// </summary>
        public CompositeEvent GetFullCopy()
        {
            var compositeEvent = new CompositeEvent
            {
                ID = ID,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ModifiedByUserName = ModifiedByUserName,
                TimeConstraint = TimeConstraint,
            };
            compositeEvent.CompositeRules.AddRange(CompositeRules);
            compositeEvent.Operational = Operational;
            compositeEvent.Name = Name;
            compositeEvent.Enabled = Enabled;
            compositeEvent.EventType = EventType;
            compositeEvent.ReloadTask = ReloadTask;
            compositeEvent.UserSyncTask = UserSyncTask;
            compositeEvent.ExternalProgramTask = ExternalProgramTask;
            compositeEvent.Privileges = Privileges;
            return compositeEvent;
        }

        /// <summary>
        /// Builds the cached form: scalar values are copied, and each child or reference is reduced
        /// to its ID in the new inner object. It needs a cache handle from the argument or from
        /// this object, and throws when both are null.
        /// </summary>
        public CompositeEvent ToImmutable(ICachedEntity cache, Boolean includeNavigational = true)
        {
            // An already immutable object is returned as is, not copied.
            if (innerObj.Immutable)
                return this;

            if (cache == null && _cache == null)
                throw InMemoryMissingCacheObjectException(nameof(CompositeEvent));

            var entity = new CompositeEvent();
            entity.innerObj = new InnerCompositeEvent();
            entity.innerObj._cache = cache ?? _cache;
            // These go through the property setters while the new inner object is still mutable.
            // The Immutable flag is set only at the end, because otherwise each setter would swap
            // in a mutable copy and the result would lose its flag and cache handle.
            entity.ID = this.ID;
            entity.CreatedDate = this.CreatedDate;
            entity.ModifiedDate = this.ModifiedDate;
            entity.ModifiedByUserName = this.ModifiedByUserName;
            if (!innerObj.Immutable)
            {
                // A null TimeConstraint leaves TimeConstraintId unassigned on the new inner
                // object. The same applies to the other single references below.
                if (TimeConstraint != null)
                    entity.innerObj.TimeConstraintId = TimeConstraint.ID;
            }
            else
                entity.innerObj.TimeConstraintId = innerObj.TimeConstraintId;

            // The rule ID list is always created, even when there are no rules, so
            // SyncRelatedCache can iterate it without a null check.
            entity.innerObj.CompositeRulesIds = new List<Guid>();
            if (!innerObj.Immutable)
            {
                if (CompositeRules != null)
                    entity.innerObj.CompositeRulesIds.AddRange(CompositeRules.Select(x => x.ID));
            }
            else
                entity.innerObj.CompositeRulesIds.AddRange(innerObj.CompositeRulesIds);
            if (!innerObj.Immutable)
            {
                if (Operational != null)
                    entity.innerObj.OperationalId = Operational.ID;
            }
            else
                entity.innerObj.OperationalId = innerObj.OperationalId;
            entity.innerObj.Name = this.Name;
            entity.innerObj.Enabled = this.Enabled;
            entity.innerObj.EventType = this.EventType;
            if (!innerObj.Immutable)
            {
                if (ReloadTask != null)
                    entity.innerObj.ReloadTaskId = ReloadTask.ID;
            }
            else
                entity.innerObj.ReloadTaskId = innerObj.ReloadTaskId;
            if (!innerObj.Immutable)
            {
                if (UserSyncTask != null)
                    entity.innerObj.UserSyncTaskId = UserSyncTask.ID;
            }
            else
                entity.innerObj.UserSyncTaskId = innerObj.UserSyncTaskId;
            if (!innerObj.Immutable)
            {
                if (ExternalProgramTask != null)
                    entity.innerObj.ExternalProgramTaskId = ExternalProgramTask.ID;
            }
            else
                entity.innerObj.ExternalProgramTaskId = innerObj.ExternalProgramTaskId;

            // Set last, after all writes. From here on, any property setter on the returned entity
            // works on a mutable copy instead.
            entity.innerObj.Immutable = true;
            return entity;
        }

        /// <summary>
        /// A mutable object is returned unchanged. An immutable one gets a new wrapper around a
        /// mutable copy of its inner state, so the cached original is not touched.
        /// </summary>
        public CompositeEvent ToMutable()
        {
            if (!innerObj.Immutable)
                return this;

            return new CompositeEvent() { innerObj = innerObj.ToMutable() };
        }

        /// <summary>
        /// The new wrapper shares this object's inner instance, including its immutable flag and
        /// cache handle. A setter call on it switches to a private copy, but the IdSetId forwarders
        /// still write into the shared inner state.
        /// </summary>
        public CompositeEvent GetCopyFromCache()
        {
            return new CompositeEvent() { innerObj = innerObj };
        }

        /// <summary>
        /// Returns for null. Any non-null source that is not a CompositeEvent makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public void CopyNavigationalProperties(Object source)
        {
            if (source == null) return;
            var typedSource = (CompositeEvent)source;
        }

        /// <summary>
        /// Works only on the cached form, because it reads the stored ID fields rather than
        /// navigation objects. It needs a cache handle and throws otherwise. Related entries
        /// missing from the cache are skipped. Any action other than Add or Delete matches no case
        /// and changes nothing.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (!innerObj.Immutable)
                throw new Exception($"Invalid operation. SyncRelatedCache for CompositeEvent is only for cached objects.");

            if (_cache == null)
                throw new Exception($"Object not in cache.");

            // Child entries hold a single parent ID, so Add sets it to this event's ID and Delete
            // clears it to Guid.Empty.
            var timeConstraint = _cache.Get<CompositeEventTimeConstraint>(innerObj.TimeConstraintId);
            if (timeConstraint != null)
                switch (syncActionType)
                {
                    case SyncActionType.Add:
                        timeConstraint.CompositeEventIdSetId(this.ID);
                        break;
                    case SyncActionType.Delete:
                        timeConstraint.CompositeEventIdSetId(Guid.Empty);
                        break;
                }
            // Each stored rule ID is looked up on its own; an ID with no cached rule is ignored.
            foreach (var compositeRulesId in innerObj.CompositeRulesIds)
            {
                var compositeRules = _cache.Get<CompositeEventRule>(compositeRulesId);
                if (compositeRules != null)
                    switch (syncActionType)
                    {
                        case SyncActionType.Add:
                            compositeRules.CompositeEventIdSetId(this.ID);
                            break;
                        case SyncActionType.Delete:
                            compositeRules.CompositeEventIdSetId(Guid.Empty);
                            break;
                    }
            }
            // Referenced entries keep a collection of event IDs, so Add and Delete insert or
            // remove this event's ID instead of overwriting a single field.
            var operational = _cache.Get<CompositeEventOperational>(innerObj.OperationalId);
            if (operational != null)
                switch (syncActionType)
                {
                    case SyncActionType.Add:
                        operational.CompositeEventsIdsAddId(this.ID);
                        break;
                    case SyncActionType.Delete:
                        operational.CompositeEventsIdsDeleteId(this.ID);
                        break;
                }
            var reloadTask = _cache.Get<ReloadTask>(innerObj.ReloadTaskId);
            if (reloadTask != null)
                switch (syncActionType)
                {
                    case SyncActionType.Add:
                        reloadTask.CompositeEventsIdsAddId(this.ID);
                        break;
                    case SyncActionType.Delete:
                        reloadTask.CompositeEventsIdsDeleteId(this.ID);
                        break;
                }
            var userSyncTask = _cache.Get<UserSyncTask>(innerObj.UserSyncTaskId);
            if (userSyncTask != null)
                switch (syncActionType)
                {
                    case SyncActionType.Add:
                        userSyncTask.CompositeEventsIdsAddId(this.ID);
                        break;
                    case SyncActionType.Delete:
                        userSyncTask.CompositeEventsIdsDeleteId(this.ID);
                        break;
                }
            var externalProgramTask = _cache.Get<ExternalProgramTask>(innerObj.ExternalProgramTaskId);
            if (externalProgramTask != null)
                switch (syncActionType)
                {
                    case SyncActionType.Add:
                        externalProgramTask.CompositeEventsIdsAddId(this.ID);
                        break;
                    case SyncActionType.Delete:
                        externalProgramTask.CompositeEventsIdsDeleteId(this.ID);
                        break;
                }
        }

        /// <summary>
        /// Mirrors the child graph of the passed entity into the cache; references such as the
        /// tasks are not touched here. Add inserts only entries not yet cached, while Delete
        /// removes only entries already present. The object cast throws when entityObject is not a
        /// CompositeEvent.
        /// </summary>
        public void CacheChildRelation(
            Object entityObject, ICachedEntity cache, SyncActionType syncActionType, Object dbObject)
        {
            var curr = (CompositeEvent)entityObject;
            if (syncActionType == SyncActionType.Add)
                if (curr.TimeConstraint != null)
                    if (cache.Get<CompositeEventTimeConstraint>(curr.TimeConstraint.ID) == null)
                        cache.Add(curr.TimeConstraint);
            // For the single time constraint, an update is applied only when an entry for that ID
            // is already cached. It is not added otherwise.
            if (syncActionType == SyncActionType.Update)
                if (curr.TimeConstraint != null)
                    if (cache.Get<CompositeEventTimeConstraint>(curr.TimeConstraint.ID) != null)
                        cache.Update(curr.TimeConstraint);
            if (syncActionType == SyncActionType.Delete)
                if (curr.TimeConstraint != null)
                    if (cache.Get<CompositeEventTimeConstraint>(curr.TimeConstraint.ID) != null)
                        cache.Delete<CompositeEventTimeConstraint>(curr.TimeConstraint.ID);

            switch (syncActionType)
            {
                case SyncActionType.Add:
                    foreach (var child in curr.CompositeRules)
                        if (cache.Get<CompositeEventRule>(child.ID) == null)
                            cache.Add(child);
                    break;
                // Every current rule is updated without a presence check. Rules that exist in
                // dbObject but are no longer in the current list are deleted. For example, if
                // dbObject has rules A, B and C and the current list has A and C, only B is
                // removed. With a null dbObject no deletions happen.
                case SyncActionType.Update:
                    var existingIds = new List<Guid>();
                    foreach (var child in curr.CompositeRules)
                    {
                        cache.Update(child);
                        existingIds.Add(child.ID);
                    }
                    if (dbObject != null)
                        foreach (var c in ((CompositeEvent)dbObject).CompositeRules.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList())
                            cache.Delete<CompositeEventRule>(c);
                    break;
                case SyncActionType.Delete:
                    foreach (var child in curr.CompositeRules)
                        if (cache.Get<CompositeEventRule>(child.ID) != null)
                            cache.Delete<CompositeEventRule>(child.ID);
                    break;
            }
        }

        /// <summary>
        /// Returns Guid.Empty both for an unknown property name and for a known one whose object is
        /// null. Matching is case-sensitive on the property names.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            switch (propertyName)
            {
                case "TimeConstraint":
                    if (TimeConstraint != null)
                        return this.TimeConstraint.ID;
                    break;
                case "Operational":
                    if (Operational != null)
                        return this.Operational.ID;
                    break;
                case "ReloadTask":
                    if (ReloadTask != null)
                        return this.ReloadTask.ID;
                    break;
                case "UserSyncTask":
                    if (UserSyncTask != null)
                        return this.UserSyncTask.ID;
                    break;
                case "ExternalProgramTask":
                    if (ExternalProgramTask != null)
                        return this.ExternalProgramTask.ID;
                    break;
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Always an empty list, so no related entity adds to security checks for this type.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }

        /// <summary>
        /// Builds a flat string snapshot. Dates use a fixed pattern that does not depend on
        /// culture. Null strings and missing references become empty strings. EventType,
        /// TimeConstraint and the rules are not included.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            var dictionary = new Dictionary<string, string>();
            dictionary.Add("ID", ID.ToString());
            dictionary.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            dictionary.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            dictionary.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
            dictionary.Add("Name", Name ?? string.Empty);
            dictionary.Add("Enabled", Enabled.ToString());
            dictionary.Add("Operational.ID", Operational != null ? Operational.ID.ToString() : string.Empty);
            dictionary.Add("ReloadTask.ID", ReloadTask != null ? ReloadTask.ID.ToString() : string.Empty);
            dictionary.Add("UserSyncTask.ID", UserSyncTask != null ? UserSyncTask.ID.ToString() : string.Empty);
            dictionary.Add("ExternalProgramTask.ID", ExternalProgramTask != null ? ExternalProgramTask.ID.ToString() : string.Empty);
            return dictionary;
        }

        /// <summary>
        /// Same mapping as GetRelatedObjectID, but written with instance Equals calls, so a null
        /// referenceName throws NullReferenceException.
        /// </summary>
        public override Guid GetSingleReferenceID(string referenceName)
        {
            if (referenceName.Equals("TimeConstraint") && TimeConstraint != null)
                return TimeConstraint.ID;
            if (referenceName.Equals("Operational") && Operational != null)
                return Operational.ID;
            if (referenceName.Equals("ReloadTask") && ReloadTask != null)
                return ReloadTask.ID;
            if (referenceName.Equals("UserSyncTask") && UserSyncTask != null)
                return UserSyncTask.ID;
            if (referenceName.Equals("ExternalProgramTask") && ExternalProgramTask != null)
                return ExternalProgramTask.ID;

            return Guid.Empty;
        }

        /// <summary>
        /// Creates a new TimeConstraint whatever initOptional is, replacing any existing one.
        /// </summary>
        public override void Init(bool initOptional)
        {
            TimeConstraint = new CompositeEventTimeConstraint(false);
        }
        /// <summary>
        /// Compares what the base compares plus Name with null-safe matching, Enabled and
        /// EventType. The time constraint, rules and references do not take part.
        /// </summary>
        public override bool Equals(Object obj)
        {
            var other = obj as CompositeEvent;

            if (other != null && base.Equals(other))
            {
                if (Name == null ? other.Name == null : Name.Equals(other.Name))
                    if (Enabled.Equals(other.Enabled))
                        return EventType.Equals(other.EventType);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so each field hash is multiplied by 397
            // before being XORed with the base hash. The hash uses the same fields as Equals, so
            // equal objects get equal hashes.
            return base.GetHashCode() ^ (Name != null ? Name.GetHashCode() : 0) * 397 ^ Enabled.GetHashCode() * 397 ^ EventType.GetHashCode() * 397 ;
        }

        public bool Validate(
            IValidator<CompositeEvent> validator,
            ValidatorPersistenceOperation operation,
            out IEnumerable<IBrokenRule> brokenRules)
        {
            // Throws before the validator is used; otherwise the result and broken rules come
            // straight from the validator.
            if (validator == null)
                throw new ArgumentNullException("validator");

            return validator.IsValid(this, operation, out brokenRules);
        }
        public override void Identify()
        {
            // Runs first so this event has its ID before the time constraint copies it. The time
            // constraint takes the same ID as its parent event, and a null TimeConstraint throws
            // here.
            base.Identify();
            TimeConstraint.ID = ID;
            TimeConstraint.Identify();
            foreach (var child in this.CompositeRules)
                child.Identify();
        }

        /// <summary>
        /// Sets the date on this event, then on its time constraint and each rule. A null
        /// TimeConstraint throws before any rule is reached.
        /// </summary>
        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
            TimeConstraint.ModifyDate(modifyDate, modifyDateFlag);
            foreach (var child in this.CompositeRules)
                child.ModifyDate(modifyDate, modifyDateFlag);
        }

        /// <summary>
        /// Spreads the user name the same way as ModifyDate, with the same reliance on a non-null
        /// TimeConstraint.
        /// </summary>
        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
            TimeConstraint.ModifyUserName(modifiedByUserName);
            foreach (var child in this.CompositeRules)
                child.ModifyUserName(modifiedByUserName);
        }

        #endregion

        /// <summary>
        /// Only reachable through the IRebuildableEntity interface. The name is lowercased with the
        /// invariant culture, so matching ignores case. Unknown names are ignored, and a value of
        /// the wrong type makes the cast throw. Assignment goes through the public setters, so the
        /// immutable copy-on-write rule applies here too.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            propertyName = propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture);
            switch (propertyName)
            {
                case "timeconstraint":
                    TimeConstraint = (CompositeEventTimeConstraint)singleChildOrRef;
                    break;

                case "operational":
                    Operational = (CompositeEventOperational)singleChildOrRef;
                    break;

                case "reloadtask":
                    ReloadTask = (ReloadTask)singleChildOrRef;
                    break;

                case "usersynctask":
                    UserSyncTask = (UserSyncTask)singleChildOrRef;
                    break;

                case "externalprogramtask":
                    ExternalProgramTask = (ExternalProgramTask)singleChildOrRef;
                    break;
            }
        }
    }
}
