/*
 * Holds one rule of a composite event: a rule state, up to three task references, an optional
 * operational record and a back link to the parent composite event. Every value lives in a private
 * inner object, and the public class is a wrapper over it. Setters copy on write: when the inner
 * object is immutable they swap in a mutable copy first, so a cached instance is never changed in
 * place. ToImmutable builds the cached form, which keeps related entities by ID. SyncRelatedCache
 * then uses those IDs to update the back-reference ID lists of related cached entities; copying,
 * hashing, reference lookup and validation work on the same properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

namespace Repository.Domain.Model
{
	[RootObjectType(typeof(CompositeEvent))]
	[PolyRefGroups("ReloadTask:UserSyncTask:ExternalProgramTask")]
	[Resource(Name = "Rule", FullName = "CompositeEvent.Rule", Operations = Operations.All)]
	[AllowedSecurityActions(15L)]	
    [DataContract]
    public class CompositeEventRule : AbstractRepositoryObject, ICopyable<CompositeEventRule>, IValidatable<CompositeEventRule>, IRebuildableEntity
	{
		/// <summary>
		/// All property values and the immutable flag live here; getters read it without a null
		/// check, so it must be set before any read, which each constructor and factory method
		/// does.
		/// </summary>
		private InnerCompositeEventRule innerObj;

		/// <summary>
		/// Forwards to the inner object so the cache travels with it when a wrapper is given
		/// another wrapper's inner object, as GetCopyFromCache and ToMutable do.
		/// </summary>
		private ICachedEntity _cache 
		{
			get { return innerObj._cache; }
			set { innerObj._cache = value; }
		}

		/// <summary>
		/// Throws when the inner object is immutable; the property setters do not call this, and
		/// instead replace the inner object with a mutable copy.
		/// </summary>
		public void CheckIsMutable()
		{
			if (innerObj.Immutable)
			{
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
			}
		}

		#region Properties
				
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
			set
			{
				// Lazily creates the inner object, then on an immutable one swaps in a mutable
				// copy so the shared cached instance is untouched; every setter below repeats this
				// pattern.
				if (innerObj == null) innerObj = new InnerCompositeEventRule();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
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
				if (innerObj == null) innerObj = new InnerCompositeEventRule();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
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
				if (innerObj == null) innerObj = new InnerCompositeEventRule();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ModifiedDate = value; 
			}
		}
				
		[Required]
		[StandardProperty]
		[MaxLength]
        [DataMember(Name="modifiedByUserName")]
        [DefaultValue("")]
		public override String ModifiedByUserName
		{
			get
			{
				return innerObj.ModifiedByUserName;
			}
			set
			{
				if (innerObj == null) innerObj = new InnerCompositeEventRule();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ModifiedByUserName = value; 
			}
		}
				
		[Required]
        [DataMember(Name="ruleState")]
        [DefaultValue(RuleStateEnum.TaskSuccessful)]
		public virtual RuleStateEnum RuleState
		{
			get
			{
				return innerObj.RuleState;
			}
			set
			{
				if (innerObj == null) innerObj = new InnerCompositeEventRule();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.RuleState = value; 
			}
		}

		/// <summary>
		/// Forwards the ID to the inner object; unlike the property setter it neither creates the
		/// inner object nor checks immutability.
		/// </summary>
		public void ReloadTaskIdSetId(Guid id)
		{
			innerObj.ReloadTaskIdSetId(id);
		}
		[Reference]
        [DataMember(Name="reloadTask")]
		public virtual ReloadTask ReloadTask
		{
			get
			{
				return innerObj.ReloadTask;
			}
			set
			{
				if (innerObj == null) innerObj = new InnerCompositeEventRule();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ReloadTask = value; 
			}
		}

		public void UserSyncTaskIdSetId(Guid id)
		{
			innerObj.UserSyncTaskIdSetId(id);
		}
		[Reference]
        [DataMember(Name="userSyncTask")]
		public virtual UserSyncTask UserSyncTask
		{
			get
			{
				return innerObj.UserSyncTask;
			}
			set
			{
				if (innerObj == null) innerObj = new InnerCompositeEventRule();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.UserSyncTask = value; 
			}
		}

		public void ExternalProgramTaskIdSetId(Guid id)
		{
			innerObj.ExternalProgramTaskIdSetId(id);
		}
		[Reference]
        [DataMember(Name="externalProgramTask")]
		public virtual ExternalProgramTask ExternalProgramTask
		{
			get
			{
				return innerObj.ExternalProgramTask;
			}
			set
			{
				if (innerObj == null) innerObj = new InnerCompositeEventRule();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ExternalProgramTask = value; 
			}
		}

		public void OperationalIdSetId(Guid id)
		{
			innerObj.OperationalIdSetId(id);
		}
		[Reference]
		[IsOptional]
		[InCondensed]
        [DataMember(Name="operational")]
		public virtual CompositeEventRuleOperational Operational
		{
			get
			{
				return innerObj.Operational;
			}
			set
			{
				if (innerObj == null) innerObj = new InnerCompositeEventRule();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.Operational = value; 
			}
		}
				
		[Navigational]
		public virtual CompositeEvent CompositeEvent
		{
			get
			{
				return innerObj.CompositeEvent;
			}
			set
			{
				if (innerObj == null) innerObj = new InnerCompositeEventRule();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.CompositeEvent = value; 
			}
		}

		public void CompositeEventIdSetId(Guid id)
		{
			innerObj.CompositeEventIdSetId(id);
		}
		#endregion

		#region CTOR

		/// <summary>
		/// Basic constructor for the entity
		/// </summary>
		public CompositeEventRule()
		{
			// The inner object must exist before the setters below run; they then store the
			// defaults: an empty GUID, the SQL minimum date, an empty user name and
			// TaskSuccessful.
			innerObj = new InnerCompositeEventRule();
						
			ID = default(Guid);
			CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = "";
			RuleState = RuleStateEnum.TaskSuccessful;
		}

		public CompositeEventRule(IRepositoryObject repositoryObject)
			: this(false)
		{
			// The this(false) chain has already built a defaulted object with no related entities,
			// which Copy then fills from the given repository object.
			Copy(repositoryObject, this);
		}

		// The populateExtensively parameter is to create every possible propriety in the object and his navigational properties 
		public CompositeEventRule(bool populateExtensively) : this()
		{
			// Init does nothing in this class, so the false argument has no effect here.
			Init(false);

			if (populateExtensively)
			{
				// Each related object is created empty, so callers can walk the whole graph
				// without null checks; the parent CompositeEvent is left unset.
				ReloadTask = new ReloadTask();
				UserSyncTask = new UserSyncTask();
				ExternalProgramTask = new ExternalProgramTask();
				Operational = new CompositeEventRuleOperational();
			}			
		}

		#endregion

		#region ICopyable<CompositeEventRule> members
		public void CopyFrom(CompositeEventRule source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			// Copies the source into this instance through the target parameter; a flag value of
			// true becomes depth -1, which never counts down to zero and so copies every level.
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}

		/// <summary>
		/// Produces a deep (recursive) copy of this object. Doesn't copy the ID (primary key).
		/// </summary>
		public CompositeEventRule GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			// Maps the flag to depths: true gives -1 for references and children, meaning no
			// limit; false gives 0, which leaves every reference null in the copy.
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		public CompositeEventRule GetScalarCopy(bool includeStandardProperties, Int32 refDepth, Int32 childDepth)
		{
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}

		internal CompositeEventRule GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, Int32 refDepth, Int32 childDepth, CompositeEventRule target = null)
		{
			// With a target, its existing values are overwritten; otherwise a fresh defaulted
			// instance is filled.
			CompositeEventRule copy = target ?? new CompositeEventRule();

			// When standard properties are skipped the copy keeps its own ID and dates, so a new
			// instance keeps the empty GUID and SQL minimum dates.
			if (includeStandardProperties)
			{
				copy.ID = ID;
				copy.CreatedDate = CreatedDate;
				copy.ModifiedDate = ModifiedDate;
				copy.ModifiedByUserName = ModifiedByUserName;
			}
			// RuleState is the one scalar field copied whatever the flags say.
			copy.RuleState = RuleState;

			// Each reference is copied one level shallower. With refDepth 2, the ReloadTask copy
			// gets 1 and its own references get 0, which nulls them. With refDepth 0, every
			// reference here becomes null. The same instanceCache is handed to every nested call;
			// childDepth passes through unchanged.
			copy.ReloadTask = refDepth != 0 ? instanceCache.GetOrAdd(ReloadTask, dst => ReloadTask?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null;
			copy.UserSyncTask = refDepth != 0 ? instanceCache.GetOrAdd(UserSyncTask, dst => UserSyncTask?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null;
			copy.ExternalProgramTask = refDepth != 0 ? instanceCache.GetOrAdd(ExternalProgramTask, dst => ExternalProgramTask?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null;
			copy.Operational = refDepth != 0 ? instanceCache.GetOrAdd(Operational, dst => Operational?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null;
			// The parent link is never copied, so the copy is detached from any composite event.
			copy.CompositeEvent = null;

			return copy;
		}

		/// <summary>
		/// Copies every property, standard ones included, but shares the related objects rather
		/// than cloning them, so changes to a referenced task show through both instances.
		/// </summary>
		public CompositeEventRule GetFullCopy()
		{
			var copy = new CompositeEventRule();
						
			copy.ID = ID;
			copy.CreatedDate = CreatedDate;
			copy.ModifiedDate = ModifiedDate;
			copy.ModifiedByUserName = ModifiedByUserName;
			copy.RuleState = RuleState;
			copy.ReloadTask = ReloadTask;
			copy.UserSyncTask = UserSyncTask;
			copy.ExternalProgramTask = ExternalProgramTask;
			copy.Operational = Operational;
			copy.CompositeEvent = CompositeEvent;
				
			return copy;
		}
		#endregion
	
		#region ICacheable members
		public CompositeEventRule ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			// An already immutable instance is returned as is rather than copied again.
			if (innerObj.Immutable)
			{
				return this;
			}

			// A cache must come from the argument or the current inner object, and the argument
			// wins when both are present.
			if (cache == null && _cache == null)
			{
				throw InMemoryMissingCacheObjectException("CompositeEventRule");
			}

			// A new inner object replaces the one made by the constructor so the cache can be
			// attached before any values are written.
			var immutableObj = new CompositeEventRule();
			immutableObj.innerObj = new InnerCompositeEventRule();
			immutableObj.innerObj._cache = cache ?? _cache;
			// These setters write straight into the new inner object because it is still mutable
			// at this point.
			immutableObj.ID = ID;
			immutableObj.CreatedDate = CreatedDate;
			immutableObj.ModifiedDate = ModifiedDate;
			immutableObj.ModifiedByUserName = ModifiedByUserName;
			immutableObj.innerObj.RuleState = RuleState;
			// The early return means the inner object is mutable here, so each related entity's ID
			// is read from the loaded object; a null reference leaves the ID unset on the new
			// inner object.
			if (!innerObj.Immutable)
			{
				if (ReloadTask != null)
				{
					immutableObj.innerObj.ReloadTaskId = ReloadTask.ID;
				}
			}
			else
			{
				immutableObj.innerObj.ReloadTaskId = innerObj.ReloadTaskId;
			}
			if (!innerObj.Immutable)
			{
				if (UserSyncTask != null)
				{
					immutableObj.innerObj.UserSyncTaskId = UserSyncTask.ID;
				}
			}
			else
			{
				immutableObj.innerObj.UserSyncTaskId = innerObj.UserSyncTaskId;
			}
			if (!innerObj.Immutable)
			{
				if (ExternalProgramTask != null)
				{
					immutableObj.innerObj.ExternalProgramTaskId = ExternalProgramTask.ID;
				}
			}
			else
			{
				immutableObj.innerObj.ExternalProgramTaskId = innerObj.ExternalProgramTaskId;
			}
			if (!innerObj.Immutable)
			{
				if (Operational != null)
				{
					immutableObj.innerObj.OperationalId = Operational.ID;
				}
			}
			else
			{
				immutableObj.innerObj.OperationalId = innerObj.OperationalId;
			}
			// When includeNavigational is false, no parent ID is recorded in the immutable copy.
			if (includeNavigational)
			{
				if (!innerObj.Immutable)
				{
					if (CompositeEvent != null)
					{
						immutableObj.innerObj.CompositeEventId = CompositeEvent.ID;
					}
				}
				else
				{
					immutableObj.innerObj.CompositeEventId = innerObj.CompositeEventId;
				}
			}
			// The flag is set last on purpose: setting it earlier would make the setters above
			// swap in a mutable copy and lose the cache.
			immutableObj.innerObj.Immutable = true;

			return immutableObj;
		}

		/// <summary>
		/// A mutable instance returns itself; an immutable one gets a new wrapper around a mutable
		/// copy of its inner object, so the cached original stays unchanged.
		/// </summary>
		public CompositeEventRule ToMutable()
		{
			if (!innerObj.Immutable)
			{
				return this;
			}
			return new CompositeEventRule() { innerObj = innerObj.ToMutable() };
		}

		public CompositeEventRule GetCopyFromCache()
		{
			// The new wrapper shares the same inner object, but a setter on either wrapper swaps
			// only that wrapper's inner object, so the other is left unchanged.
			return new CompositeEventRule() { innerObj = innerObj };
		}

		public void CopyNavigationalProperties(object source)
		{
			if (source != null)
			{
				// The cast throws InvalidCastException when source is not a CompositeEventRule;
				// only the parent link is copied.
				CompositeEventRule src = (CompositeEventRule)source;
				CompositeEvent = src.CompositeEvent;
			}
		}

		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			// to sync cache, we need to be in immutable state...			
			if (!innerObj.Immutable)
			{
				throw new Exception("Invalid operation. SyncRelatedCache for CompositeEventRule is only for cached objects.");
			}

			if (_cache == null)
			{
				// should not happen...
				throw new Exception("Object not in cache.");
			}
			// SyncRelatedCache for ReloadTask,UserSyncTask,ExternalProgramTask
			var cacheReloadTask = _cache.Get<ReloadTask>(innerObj.ReloadTaskId);
			if (cacheReloadTask != null)
			{
				if (syncActionType == SyncActionType.Add)
				{
					cacheReloadTask.CompositeEventRulesIdsAddId(ID);
				}
				else if (syncActionType == SyncActionType.Delete)
				{
					cacheReloadTask.CompositeEventRulesIdsDeleteId(ID);
				}
			}
			var cacheUserSyncTask = _cache.Get<UserSyncTask>(innerObj.UserSyncTaskId);
			if (cacheUserSyncTask != null)
			{
				if (syncActionType == SyncActionType.Add)
				{
					cacheUserSyncTask.CompositeEventRulesIdsAddId(ID);
				}
				else if (syncActionType == SyncActionType.Delete)
				{
					cacheUserSyncTask.CompositeEventRulesIdsDeleteId(ID);
				}
			}
			var cacheExternalProgramTask = _cache.Get<ExternalProgramTask>(innerObj.ExternalProgramTaskId);
			if (cacheExternalProgramTask != null)
			{
				if (syncActionType == SyncActionType.Add)
				{
					cacheExternalProgramTask.CompositeEventRulesIdsAddId(ID);
				}
				else if (syncActionType == SyncActionType.Delete)
				{
					cacheExternalProgramTask.CompositeEventRulesIdsDeleteId(ID);
				}
			}

			// SyncRelatedCache for CompositeEventRuleOperational
			var cacheItem = _cache.Get<CompositeEventRuleOperational>(innerObj.OperationalId);
			if (cacheItem != null)
			{
				if (syncActionType == SyncActionType.Add)
				{
					cacheItem.CompositeEventRulesIdsAddId(ID);
				}
				else if (syncActionType == SyncActionType.Delete)
				{
					cacheItem.CompositeEventRulesIdsDeleteId(ID);
				}
			}
		} 

		public void CacheChildRelation(Object entityObject, ICachedEntity cache, SyncActionType syncActionType, Object dbObject)
		{
			
		}
		#endregion

		#region IRebuildableEntity Members

		/// <summary>
		/// Returns Guid.Empty both for a name that matches no reference and for a matched reference
		/// that is null; names are matched case-sensitively.
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			switch (propertyName)
			{
				case ("ReloadTask"):
					if (this.ReloadTask != null)
						return ReloadTask.ID; 
					else
						break;

				case ("UserSyncTask"):
					if (this.UserSyncTask != null)
						return UserSyncTask.ID; 
					else
						break;

				case ("ExternalProgramTask"):
					if (this.ExternalProgramTask != null)
						return ExternalProgramTask.ID; 
					else
						break;

				case ("Operational"):
					if (this.Operational != null)
						return Operational.ID; 
					else
						break;

			}
			return Guid.Empty;
		}
		#endregion

		#region IHasSecurityRules Members

		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{			
			return new List<Tuple<Type, Guid>>();
		}

		#endregion

		#region IHashable

        /// <summary>
        /// Builds a string map of the ID, the dates, the user name and the related entity IDs;
        /// RuleState and the parent link are not included. Dates use six fractional-second digits,
        /// and a null user name or null reference becomes an empty string.
        /// </summary>
        public override IDictionary<String, String> GetPropertyValues()
        {
            var propertyValues = new Dictionary<String, String>();
            propertyValues.Add("ID", ID.ToString());
            propertyValues.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            propertyValues.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            propertyValues.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
            propertyValues.Add("ReloadTask.ID", this.ReloadTask != null ? this.ReloadTask.ID.ToString() : string.Empty);
            propertyValues.Add("UserSyncTask.ID", this.UserSyncTask != null ? this.UserSyncTask.ID.ToString() : string.Empty);
            propertyValues.Add("ExternalProgramTask.ID", this.ExternalProgramTask != null ? this.ExternalProgramTask.ID.ToString() : string.Empty);
            propertyValues.Add("Operational.ID", this.Operational != null ? this.Operational.ID.ToString() : string.Empty);
            return propertyValues;
        }
		#endregion

				#region ISimpleRefContainer Members

		/// <summary>
		/// The same lookup as GetRelatedObjectID, done with chained ifs; a null referenceName
		/// throws NullReferenceException at the first Equals call.
		/// </summary>
		public override Guid GetSingleReferenceID(string referenceName)
		{	
			
			if (referenceName.Equals("ReloadTask") && this.ReloadTask != null)
				return this.ReloadTask.ID; 

			if (referenceName.Equals("UserSyncTask") && this.UserSyncTask != null)
				return this.UserSyncTask.ID; 

			if (referenceName.Equals("ExternalProgramTask") && this.ExternalProgramTask != null)
				return this.ExternalProgramTask.ID; 

			if (referenceName.Equals("Operational") && this.Operational != null)
				return this.Operational.ID; 

			return Guid.Empty;
		} 
		#endregion

		public override void Init(bool initOptional)
		{
			
		}
		
		#region IEquatable<CompositeEventRule> members

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object. </param>
		/// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			var entity = obj as CompositeEventRule;
			if (entity != null)
			{
				// Two rules are equal when the base comparison holds and their rule states match;
				// the related entities are not compared.
				return 
				base.Equals(entity) &&
				RuleState.Equals(entity.RuleState) ;
			}
			return false;
		}

		/// <summary>
		/// Serves as a hash function for a particular type. 
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// unchecked lets the multiply by 397 wrap on overflow instead of throwing; the XOR
			// mixes in the state so rules differing only in RuleState usually hash apart.
			unchecked
			{
				return base.GetHashCode() ^
                      RuleState.GetHashCode() * 397;
			}
		}

		#endregion

		#region IValidatable<CompositeEventRule> members

		/// <summary>
		/// Validates that this object state is valid against the database state. -> IsValid
		/// </summary>
		/// <param name="validator">The validator.</param>
		/// <param name="operation">The operation.</param>
		/// <param name="brokenRules">The broken rules.</param>
		/// <returns>A value indicating whether the object state is valid.</returns>
		/// <exception cref="ArgumentNullException">validator</exception>
		public bool Validate(IValidator<CompositeEventRule> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			// A null validator is rejected up front; otherwise the validator alone decides
			// validity and fills brokenRules.
			if (validator == null)
			{
				throw new ArgumentNullException("validator");
			}

			return validator.IsValid(this, operation, out brokenRules);
		}

		#endregion

		#region Custom Functions

		/// <summary>
		/// Creates an ID for the object.
		/// </summary>
		public override void Identify()
		{
			base.Identify();
		}

		/// <summary>
		/// Modifies the date.
		/// </summary>
		/// <param name="modifyDate">The modified date.</param>
		public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
		{
			base.ModifyDate(modifyDate, modifyDateFlag);
		}

		/// <summary>
		/// Modifies the name of the user that modifies the object.
		/// </summary>
		/// <param name="modifiedByUserName">Name of the modified by user.</param>
		public override void ModifyUserName(string modifiedByUserName)
		{
			base.ModifyUserName(modifiedByUserName);
		}
		#endregion

				#region IAssociable methods
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{			
			// Lowercasing with the invariant culture makes the match case-insensitive and
			// independent of the current culture; a null propertyName throws
			// NullReferenceException here.
			propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);
			// Unknown names are silently ignored. A value of the wrong type throws
			// InvalidCastException, and null passes the cast and clears the reference. Each
			// assignment goes through the copy-on-write setter.
			switch (propertyName)
			{
				case ("reloadtask"):
					this.ReloadTask = (ReloadTask)singleChildOrRef; 
					break;

				case ("usersynctask"):
					this.UserSyncTask = (UserSyncTask)singleChildOrRef; 
					break;

				case ("externalprogramtask"):
					this.ExternalProgramTask = (ExternalProgramTask)singleChildOrRef; 
					break;

				case ("operational"):
					this.Operational = (CompositeEventRuleOperational)singleChildOrRef; 
					break;

			}
		}
		#endregion
	}
}
