/*
 * Wraps an inner state object that holds every field of a task's operational record, which is its
 * next execution time and its last execution result, with the standard ID, date and user stamps.
 * The record is held in one of two forms. A mutable form holds object references. An immutable,
 * cache-bound form holds only related IDs and is produced by ToImmutable. Every property setter is
 * copy-on-write: it swaps an immutable inner object for a mutable copy before writing, so cached
 * state is never changed through this wrapper. The copy methods, cache sync and rebuild hooks all
 * read and write through that single inner object.
 */
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace Repository.Domain.Model
{
    /// <summary>
    /// Public wrapper whose own state is only the inner object; all property values live in
    /// innerObj.
    /// </summary>
    [DataContract]
    [Resource(Name = "UserSyncTaskOperational", FullName = "UserSyncTaskOperational", Operations = Operations.All)]
    [BaseObjectTypeAttribute(typeof(ITaskOperational))]
    [AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete))]
    public class UserSyncTaskOperational : AbstractRepositoryRootObject, ICopyable<UserSyncTaskOperational>, IValidatable<UserSyncTaskOperational>, ITaskOperational, IRebuildableEntity
    {
        /// <summary>
        /// Holds all field values and the Immutable flag; several wrappers can share one instance,
        /// as GetCopyFromCache does.
        /// </summary>
        private InnerUserSyncTaskOperational innerObj;
        /// <summary>
        /// Forwards to the inner object, so the cache binding travels with whichever inner instance
        /// is current.
        /// </summary>
        private ICachedEntity _cache { get { return innerObj._cache; } set { innerObj._cache = value; } }
        /// <summary>
        /// Guard for callers that must not fall back to the copy-on-write path the setters use.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }

        #region Scalar Members

        [Key]
        [InCondensed]
        [StandardProperty]
        [DataMember (Name="id")]
        public override Guid ID
        {
            get { return innerObj.ID; }
            // Same setter pattern as every property below: create the inner object if absent, then
            // replace an immutable inner object with its mutable copy, so the write never reaches
            // a shared cached instance.
            set
            {
                if (innerObj == null) { innerObj = new InnerUserSyncTaskOperational(); }
                if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                innerObj.ID = value;
            }
        }

        [Required]
        [StandardProperty]
        [DataMember (Name="createdDate")]
        [DefaultValue (typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime CreatedDate
        {
            get { return innerObj.CreatedDate; }
            set
            {
                if (innerObj == null) { innerObj = new InnerUserSyncTaskOperational(); }
                if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                innerObj.CreatedDate = value;
            }
        }

        [Required]
        [StandardProperty]
        [DataMember (Name="modifiedDate")]
        [DefaultValue (typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime ModifiedDate
        {
            get { return innerObj.ModifiedDate; }
            set
            {
                if (innerObj == null) { innerObj = new InnerUserSyncTaskOperational(); }
                if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                innerObj.ModifiedDate = value;
            }
        }

        [Required]
        [StandardProperty]
        [MaxLength]
        [DataMember (Name="modifiedByUserName")]
        [DefaultValue ("")]
        public override string ModifiedByUserName
        {
            get { return innerObj.ModifiedByUserName; }
            set
            {
                if (innerObj == null) { innerObj = new InnerUserSyncTaskOperational(); }
                if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                innerObj.ModifiedByUserName = value;
            }
        }

        /// <summary>
        /// Sets only the stored reference ID on the inner object, without loading or assigning an
        /// ExecutionResult.
        /// </summary>
        public void LastExecutionResultIdSetId(Guid id)
        {
            innerObj.LastExecutionResultIdSetId(id);
        }

        [Reference]
        [IsOptional]
        [InCondensed]
        [DataMember (Name="lastExecutionResult")]
        public virtual ExecutionResult LastExecutionResult
        {
            get { return innerObj.LastExecutionResult; }
            set
            {
                if (innerObj == null) { innerObj = new InnerUserSyncTaskOperational(); }
                if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                innerObj.LastExecutionResult = value;
            }
        }

        [IsOptional]
        [InCondensed]
        [DataMember (Name="nextExecution")]
        [DefaultValue (typeof(DateTime), "01/01/1753 00:00:00")]
        public virtual DateTime NextExecution
        {
            get { return innerObj.NextExecution; }
            set
            {
                if (innerObj == null) { innerObj = new InnerUserSyncTaskOperational(); }
                if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                innerObj.NextExecution = value;
            }
        }

        #endregion


        #region Navigational Members

        [Navigational]
        public virtual List<UserSyncTask> UserSyncTasks
        {
            get { return innerObj.UserSyncTasks; }
            set
            {
                if (innerObj == null) { innerObj = new InnerUserSyncTaskOperational(); }
                if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                innerObj.UserSyncTasks = value;
            }
        }

        /// <summary>
        /// Changes the inner ID list of related tasks directly, which is the form the immutable
        /// (cached) state keeps navigation in.
        /// </summary>
        public void UserSyncTasksIdsAddId(Guid id)
        {
            innerObj.UserSyncTasksIdsAddId(id);
        }

        public void UserSyncTasksIdsDeleteId(Guid id)
        {
            innerObj.UserSyncTasksIdsDeleteId(id);
        }

        #endregion


        #region Constructors

        /// <summary>
        /// Sets each scalar through its setter after creating innerObj, so the object starts
        /// mutable with SQL-minimum dates, an empty user name, an empty ID and an empty task list.
        /// </summary>
        public UserSyncTaskOperational() : base()
        {
            innerObj = new InnerUserSyncTaskOperational();
            ID = default(Guid);
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            NextExecution = DateTimeUtilities.SQLMinValue;

            UserSyncTasks = new List<UserSyncTask>();
}

        #endregion


        #region Copy Methods

        /// <summary>
        /// Chains through this(false) and then this(), so defaults are applied first and Copy then
        /// overwrites them from repositoryObject.
        /// </summary>
        public UserSyncTaskOperational(IRepositoryObject repositoryObject) : this(false)
        {
            this.Copy(repositoryObject, this);
        }

        /// <summary>
        /// Init is empty in this class. With populateExtensively the optional reference gets a
        /// fresh ExecutionResult, so callers can fill it in without a null check.
        /// </summary>
        public UserSyncTaskOperational(bool populateExtensively) : this()
        {
            Init(false);

            if (populateExtensively)
            {
                LastExecutionResult = new ExecutionResult();
            }
        }

        /// <summary>
        /// Copies from source into this instance rather than creating a new one. A depth of -1 only
        /// moves further from zero on each level, so references are followed at every depth, while
        /// 0 stops at the first.
        /// </summary>
        public void CopyFrom(UserSyncTaskOperational source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        public UserSyncTaskOperational GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public UserSyncTaskOperational GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
        }

        /// <summary>
        /// Copies scalars into target, or into a new instance. For example, refDepth 1 copies
        /// LastExecutionResult with depth 0 passed on, so that copy's own references become null.
        /// childDepth is only passed through, and the task list always starts empty. The same
        /// instanceCache is handed to nested copies.
        /// </summary>
        internal UserSyncTaskOperational GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, UserSyncTaskOperational target = null)
        {
            var copy = target ?? new UserSyncTaskOperational();

            // Without includeStandardProperties the copy keeps its own ID, dates and user name,
            // which default to the empty ID and SQL-minimum values when a new instance is made.
            if (includeStandardProperties)
            {
                copy.ID = ID;
                copy.CreatedDate = CreatedDate;
                copy.ModifiedDate = ModifiedDate;
                copy.ModifiedByUserName = ModifiedByUserName;
            }
            copy.NextExecution = NextExecution;
            copy.LastExecutionResult = refDepth == 0 ? null
                : instanceCache.GetOrAdd(LastExecutionResult, dst => LastExecutionResult?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));
            copy.UserSyncTasks = new List<UserSyncTask>();

            return copy;
        }

        /// <summary>
        /// Shallow copy: the new object shares the same LastExecutionResult instance, the same
        /// UserSyncTasks list and the same Privileges value as this one.
        /// </summary>
        public UserSyncTaskOperational GetFullCopy()
        {
            return new UserSyncTaskOperational
            {
                ID = ID,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ModifiedByUserName = ModifiedByUserName,
                LastExecutionResult = LastExecutionResult,
                NextExecution = NextExecution,
                UserSyncTasks = UserSyncTasks,
                Privileges = Privileges
            };
        }

        /// <summary>
        /// Returns this when already immutable. Otherwise it needs a cache, either the argument or
        /// the current one, and builds a new object whose references are stored as IDs only.
        /// </summary>
        public UserSyncTaskOperational ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            if (innerObj.Immutable) return this;
            if (cache == null && _cache == null) throw InMemoryMissingCacheObjectException("UserSyncTaskOperational");

            var immutableObj = new UserSyncTaskOperational();
            immutableObj.innerObj = new InnerUserSyncTaskOperational();
            immutableObj.innerObj._cache = cache ?? _cache;
            // These setters run before Immutable is set at the end, so they write directly and do
            // not trigger the copy-on-write path.
            immutableObj.ID = ID;
            immutableObj.CreatedDate = CreatedDate;
            immutableObj.ModifiedDate = ModifiedDate;
            immutableObj.ModifiedByUserName = ModifiedByUserName;
            if (!innerObj.Immutable)
            {
                if (LastExecutionResult != null) { immutableObj.innerObj.LastExecutionResultId = LastExecutionResult.ID; }
            }
            else { immutableObj.innerObj.LastExecutionResultId = innerObj.LastExecutionResultId; }
            immutableObj.innerObj.NextExecution = NextExecution;
            // The ID list always exists, and it is left empty when includeNavigational is false.
            immutableObj.innerObj.UserSyncTasksIds = new List<Guid>();

            if (includeNavigational)
            {
                if (!innerObj.Immutable)
                {
                    if (UserSyncTasks != null) immutableObj.innerObj.UserSyncTasksIds.AddRange(UserSyncTasks.Select(x => x.ID));
                }
                else { immutableObj.innerObj.UserSyncTasksIds.AddRange(innerObj.UserSyncTasksIds); }
            }
            // Set last. Once it is true, any later setter call on immutableObj swaps in a mutable
            // copy.
            immutableObj.innerObj.Immutable = true;
            return immutableObj;
        }

        /// <summary>
        /// The new wrapper gets a mutable copy of the inner object, so the cached immutable one is
        /// left unchanged.
        /// </summary>
        public UserSyncTaskOperational ToMutable()
        {
            if (!innerObj.Immutable) return this;

            var mutableObj = new UserSyncTaskOperational();
            mutableObj.innerObj = innerObj.ToMutable();
            return mutableObj;
        }

        /// <summary>
        /// Shares the same inner object. If it is immutable, the first setter on the copy replaces
        /// only the copy's innerObj. If it is mutable, writes are seen through both wrappers.
        /// </summary>
        public UserSyncTaskOperational GetCopyFromCache()
        {
            var copyObj = new UserSyncTaskOperational();
            copyObj.innerObj = innerObj;
            return copyObj;
        }

        /// <summary>
        /// The cast throws InvalidCastException for any other type. The list reference itself is
        /// assigned, not copied.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            if (source == null) return;

            var sourceEntity = (UserSyncTaskOperational)source;

            UserSyncTasks = sourceEntity.UserSyncTasks;
        }

        /// <summary>
        /// Only for immutable, cache-bound objects. It finds the owning ExecutionResult by its
        /// stored ID and adds or removes this ID in its inverse list. Other action types, or a
        /// missing owner, change nothing.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (!innerObj.Immutable) throw new Exception("Invalid operation. SyncRelatedCache for UserSyncTaskOperational is only for cached objects.");
            if (_cache == null) throw new Exception("Object not in cache.");

            var ownerExecutionResult = _cache.Get<ExecutionResult>(innerObj.LastExecutionResultId);

            if (ownerExecutionResult != null)
            {
                if (syncActionType == SyncActionType.Add)
                {
                    ownerExecutionResult.UserSyncTaskOperationalsIdsAddId(ID);
                }
                else if (syncActionType == SyncActionType.Delete)
                {
                    ownerExecutionResult.UserSyncTaskOperationalsIdsDeleteId(ID);
                }
            }
        }
        #endregion


        #region Helper Methods
        /// <summary>
        /// Has no child relations to cache, so this is a no-op.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }
        #endregion


        #region ModelObject implementation
        /// <summary>
        /// Matches only the exact, case-sensitive name "LastExecutionResult"; any other name, or a
        /// null reference, gives Guid.Empty.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            Guid referencedID = Guid.Empty;
            if (propertyName == "LastExecutionResult" && LastExecutionResult != null) { return LastExecutionResult.ID; }
            return referencedID;
        }
        #endregion


        #region IRepositoryObject implementation
        /// <summary>
        /// Always returns an empty list, so no other entities take part in security checks for this
        /// type.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            var securityRelatedEntities = new List<Tuple<Type, Guid>>();

            return securityRelatedEntities;
        }

        /// <summary>
        /// Dates use a compact sortable format in which the literal T separates date from time and
        /// six fractional digits keep microseconds. A null user name or reference becomes an empty
        /// string.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            var toReturn = new Dictionary<string, string>();
            toReturn.Add("ID", ID.ToString());
            toReturn.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            toReturn.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            toReturn.Add("ModifiedByUserName", ModifiedByUserName == null ? string.Empty : ModifiedByUserName.ToString());
            toReturn.Add("NextExecution", NextExecution.ToString("yyyyMMddTHHmmss.ffffff"));
            toReturn.Add("LastExecutionResult.ID", LastExecutionResult != null ? LastExecutionResult.ID.ToString() : string.Empty);
            return toReturn;
        }
        #endregion

        #region IRebuildableEntity implementation
        /// <summary>
        /// Case-sensitive match. referenceName must not be null, since Equals is called on it.
        /// </summary>
        public override Guid GetSingleReferenceID(string referenceName)
        {
            if (referenceName.Equals("LastExecutionResult") && LastExecutionResult != null) { return LastExecutionResult.ID; }
            return Guid.Empty;
        }

        /// <summary>
        /// Lower-cases the name with the invariant culture, so matching is case-insensitive. The
        /// cast throws if the value is not an ExecutionResult, while null clears the reference.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);
            if (propertyName == "lastexecutionresult") { LastExecutionResult = (ExecutionResult)singleChildOrRef; }
        }
        #endregion

        public override void Init(bool initOptional)
        {
        }

        /// <summary>
        /// Beyond base equality, only NextExecution is compared; LastExecutionResult and the task
        /// list play no part.
        /// </summary>
        public override bool Equals(object obj)
        {
            var compareTo = obj as UserSyncTaskOperational;

            return
                compareTo != null &&
                base.Equals(compareTo) &&
            this.NextExecution.Equals(compareTo.NextExecution);
        }

        /// <summary>
        /// Combines the base hash with NextExecution, matching the members Equals compares; 397
        /// spreads the bits and overflow wraps in an unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
#pragma warning disable S2328 // "GetHashCode" should not reference mutable fields
            return
                base.GetHashCode() ^
(NextExecution.GetHashCode() * 397);
#pragma warning restore S2328 // "GetHashCode" should not reference mutable fields
        }

        #region IValidatable implementation

        /// <summary>
        /// Throws ArgumentNullException before delegating. brokenRules is whatever the validator
        /// returns.
        /// </summary>
        public bool Validate(IValidator<UserSyncTaskOperational> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            if (validator == null) { throw new ArgumentNullException("validator"); }
            return validator.IsValid(this, operation, out brokenRules);
        }

        #endregion

        #region IIdentifiable implementation
        /// <summary>
        /// Delegates to base.
        /// </summary>
        public override void Identify()
        {
            base.Identify();
        }
        #endregion

        #region IDatedObject implementation
        /// <summary>
        /// Delegates to base; modifyDateFlag selects which date base updates, ModifiedDate by
        /// default.
        /// </summary>
        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
        }
        #endregion

        #region IUserStampedObject implementation
        /// <summary>
        /// Delegates to base with the given user name.
        /// </summary>
        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
        }
        #endregion
    }
}
