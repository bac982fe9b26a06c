/*
 * Defines the SyncSession repository entity as a thin wrapper whose properties all read and write
 * a backing InnerSyncSession object. That backing object can be flagged immutable, for the copy
 * held in the entity cache. Every property setter then first replaces it through ToMutable, so
 * writes land on this wrapper's own object. GetScalarCopy, CopyFrom and GetFullCopy copy values
 * between wrappers, with depth counters deciding how far the ServerNodeConfiguration reference is
 * followed. ToImmutable builds the cached form, keeping only the referenced configuration's ID,
 * and SyncRelatedCache uses that ID to add or remove this session in the cached configuration's
 * list of session IDs.
 */
#pragma warning disable 108
using System;
using System.Collections.Generic;
using Repository.Domain.Attributes;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using Repository.Domain.Model.Interfaces;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using Repository.Domain.Validation;
using Garvovex.Sense.ExtendedFramework;
using System.Runtime.Serialization;
using Garvovex.Sense.ExtendedFramework.Attributes;
using System.Diagnostics.Contracts;

#pragma warning disable 1591

namespace Repository.Domain.Model
{
	[DataContract]
	[Resource(Name = "SyncSession",
				FullName = "SyncSession",
											Operations = Operations.Add |
																					Operations.Update |
																					Operations.Delete)]
	[AllowedSecurityActions((long)(SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete | SecurityActions.Create))]
	public class SyncSession : AbstractRepositoryRootObject, ICopyable<SyncSession>, IValidatable<SyncSession>
					, IRebuildableEntity
	{
		/// <summary>
		/// Backing parent inner object
		/// </summary>
		private InnerSyncSession innerObj;

		/// <summary>
		/// Forwards straight to the backing object with no null check, so it relies on innerObj
		/// already being set; ToImmutable reads it as the fallback cache and SyncRelatedCache
		/// requires it.
		/// </summary>
		ICachedEntity _cache
		{
			get { return innerObj._cache; }
			set	{ innerObj._cache = value; }
		}

		/// <summary>
		/// Throws InvalidOperationException if object is immutable
		/// </summary>
		public void CheckIsMutable()
		{
			// The property setters never call this; they swap in a mutable backing object instead
			// of throwing, so this check is only for callers that want a hard failure.
			if (innerObj.Immutable)
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
		}
		#region scalar properties

		[Key]
		[InCondensed]
		[StandardProperty]
		 [DataMember(Name = "id")]public override Guid ID {
			get { return innerObj.ID; }
			// Same pattern in every setter below: create the backing object if absent, then, if it
			// is immutable, reassign this wrapper's innerObj to the result of ToMutable before
			// writing. Only this wrapper's field is reassigned, so other wrappers holding the old
			// backing object (see GetCopyFromCache) keep pointing at it.
			set { if (innerObj == null) innerObj = new InnerSyncSession();    if(innerObj.Immutable){innerObj = innerObj.ToMutable();}innerObj.ID = value; }
		}

		[Required]
				[StandardProperty]
		 [DataMember(Name = "createdDate")][DefaultValue(typeof(DateTime),"01/01/1753 00:00:00")]public override DateTime CreatedDate {
			get { return innerObj.CreatedDate; }
			set { if (innerObj == null) innerObj = new InnerSyncSession();    if(innerObj.Immutable){innerObj = innerObj.ToMutable();}innerObj.CreatedDate = value; }
		}

		[Required]
				[StandardProperty]
		 [DataMember(Name = "modifiedDate")][DefaultValue(typeof(DateTime),"01/01/1753 00:00:00")]public override DateTime ModifiedDate {
			get { return innerObj.ModifiedDate; }
			set { if (innerObj == null) innerObj = new InnerSyncSession();    if(innerObj.Immutable){innerObj = innerObj.ToMutable();}innerObj.ModifiedDate = value; }
		}

		[Required]
				[StandardProperty]
		[MaxLength]
		 [DataMember(Name = "modifiedByUserName")][DefaultValue("")]public override string ModifiedByUserName {
			get { return innerObj.ModifiedByUserName; }
			set { if (innerObj == null) innerObj = new InnerSyncSession();    if(innerObj.Immutable){innerObj = innerObj.ToMutable();}innerObj.ModifiedByUserName = value; }
		}
		/// <summary>
		/// Delegates directly to the backing object, without the lazy creation or immutability swap
		/// that the property setters perform.
		/// </summary>
		public void ServerNodeConfigurationIdSetId(Guid id)
		{
			innerObj.ServerNodeConfigurationIdSetId(id);
		}

		[Reference]
		 [DataMember(Name = "serverNodeConfiguration")]public virtual ServerNodeConfiguration ServerNodeConfiguration {
			get { return innerObj.ServerNodeConfiguration; }
			set { if (innerObj == null) innerObj = new InnerSyncSession();    if(innerObj.Immutable){innerObj = innerObj.ToMutable();}innerObj.ServerNodeConfiguration = value; }
		}

		[Required]
		 [DataMember(Name = "startTime")][DefaultValue(typeof(DateTime),"01/01/1753 00:00:00")]public virtual DateTime StartTime {
			get { return innerObj.StartTime; }
			set { if (innerObj == null) innerObj = new InnerSyncSession();    if(innerObj.Immutable){innerObj = innerObj.ToMutable();}innerObj.StartTime = value; }
		}

		[Required]
		 [DataMember(Name = "endTime")][DefaultValue(typeof(DateTime),"01/01/1753 00:00:00")]public virtual DateTime EndTime {
			get { return innerObj.EndTime; }
			set { if (innerObj == null) innerObj = new InnerSyncSession();    if(innerObj.Immutable){innerObj = innerObj.ToMutable();}innerObj.EndTime = value; }
		}

		[Required]
		 [DataMember(Name = "syncThreshold")][DefaultValue(typeof(DateTime),"01/01/1753 00:00:00")]public virtual DateTime SyncThreshold {
			get { return innerObj.SyncThreshold; }
			set { if (innerObj == null) innerObj = new InnerSyncSession();    if(innerObj.Immutable){innerObj = innerObj.ToMutable();}innerObj.SyncThreshold = value; }
		}

		[Required]
		 [DataMember(Name = "syncState")]public virtual SyncStateEnum SyncState {
			get { return innerObj.SyncState; }
			set { if (innerObj == null) innerObj = new InnerSyncSession();    if(innerObj.Immutable){innerObj = innerObj.ToMutable();}innerObj.SyncState = value; }
		}

		[Required]
		 [DataMember(Name = "syncedTransactions")]public virtual int SyncedTransactions {
			get { return innerObj.SyncedTransactions; }
			set { if (innerObj == null) innerObj = new InnerSyncSession();    if(innerObj.Immutable){innerObj = innerObj.ToMutable();}innerObj.SyncedTransactions = value; }
		}

		[Required]
		[MaxLength]
		 [DataMember(Name = "negotiationResult")][DefaultValue("")]public virtual string NegotiationResult {
			get { return innerObj.NegotiationResult; }
			set { if (innerObj == null) innerObj = new InnerSyncSession();    if(innerObj.Immutable){innerObj = innerObj.ToMutable();}innerObj.NegotiationResult = value; }
		}

		[Required]
		 [DataMember(Name = "transactionLogPosition")]public virtual long TransactionLogPosition {
			get { return innerObj.TransactionLogPosition; }
			set { if (innerObj == null) innerObj = new InnerSyncSession();    if(innerObj.Immutable){innerObj = innerObj.ToMutable();}innerObj.TransactionLogPosition = value; }
		}

		[IsOptional]
		[MaxLength]
		 [DataMember(Name = "transactionLogFile")][DefaultValue("")]public virtual string TransactionLogFile {
			get { return innerObj.TransactionLogFile; }
			set { if (innerObj == null) innerObj = new InnerSyncSession();    if(innerObj.Immutable){innerObj = innerObj.ToMutable();}innerObj.TransactionLogFile = value; }
		}

		#endregion

		/// <summary>
		/// Defaults are assigned through the setters after the backing object exists. Strings start
		/// as empty rather than null, while SyncState, SyncedTransactions and
		/// TransactionLogPosition keep their type defaults.
		/// </summary>
		public SyncSession()
		{
			innerObj = new InnerSyncSession();

			ID = new Guid();
			CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = "";

			StartTime = DateTimeUtilities.SQLMinValue;
			EndTime = DateTimeUtilities.SQLMinValue;
			SyncThreshold = DateTimeUtilities.SQLMinValue;
			NegotiationResult = "";
			TransactionLogFile = "";
		}

		/// <summary>
		/// Builds an empty instance without the optional configuration, then fills it from the
		/// given object through the Copy helper.
		/// </summary>
		public SyncSession(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		/// <summary>
		/// Init is empty in this class, so the only extra work is creating a fresh
		/// ServerNodeConfiguration when populateExtensively is true.
		/// </summary>
		public SyncSession(bool populateExtensively)
			: this()
		{
			Init(false);

			if (populateExtensively)
			{
				ServerNodeConfiguration = new ServerNodeConfiguration();
			}
		}

		/// <summary>
		/// Copies into this instance by passing it as the target of the internal GetScalarCopy.
		/// With includeRefsAndChildren false the depth is 0, so this object's
		/// ServerNodeConfiguration is overwritten with null rather than left as it was.
		/// </summary>
		public void CopyFrom(SyncSession source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			source.GetScalarCopy(new ModelInstanceCache(),
				includeStandardProperties,
				includeRefsAndChildren ? -1 : 0,
				includeRefsAndChildren ? -1 : 0, this);
		}

		public SyncSession GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			// Maps the flag to depths: -1 follows references at every level, and 0 copies no
			// references.
			return this.GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		public SyncSession GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			return this.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}

		/// <summary>
		/// Writes into target when given, otherwise into a new instance. Standard properties (ID,
		/// dates, user name) are copied only on request. Only refDepth is decremented for the
		/// nested copy, and a negative start never reaches 0. For example, refDepth 1 copies the
		/// configuration with refDepth 0, so that copy's own references come out null.
		/// </summary>
		internal SyncSession GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, SyncSession target = null)
		{
			var instance = target != null ? target : new SyncSession();

			if (includeStandardProperties)
			{
				instance.ID = ID;
				instance.CreatedDate = CreatedDate;
				instance.ModifiedDate = ModifiedDate;
				instance.ModifiedByUserName = ModifiedByUserName;
			}
			instance.StartTime = StartTime;
			instance.EndTime = EndTime;
			instance.SyncThreshold = SyncThreshold;
			instance.SyncState = SyncState;
			instance.SyncedTransactions = SyncedTransactions;
			instance.NegotiationResult = NegotiationResult;
			instance.TransactionLogPosition = TransactionLogPosition;
			instance.TransactionLogFile = TransactionLogFile;

			// The instance cache is keyed by the source configuration, and the lambda fills the
			// target object it supplies.
			instance.ServerNodeConfiguration = refDepth == 0 ? (ServerNodeConfiguration)null : instanceCache.GetOrAdd<ServerNodeConfiguration>(
								ServerNodeConfiguration,
								(ServerNodeConfiguration dst) => ServerNodeConfiguration?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));

			return instance;
		}

		/// <summary>
		/// Shallow copy: the new instance shares the same ServerNodeConfiguration object instead of
		/// copying it, and it also carries over Privileges, which the scalar copies do not.
		/// </summary>
		public SyncSession GetFullCopy()
		{
			var instance = new SyncSession
			{
				ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				ServerNodeConfiguration = ServerNodeConfiguration,
				StartTime = StartTime,
				EndTime = EndTime,
				SyncThreshold = SyncThreshold,
				SyncState = SyncState,
				SyncedTransactions = SyncedTransactions,
				NegotiationResult = NegotiationResult,
				TransactionLogPosition = TransactionLogPosition,
				TransactionLogFile = TransactionLogFile,
				Privileges = Privileges
			};

			return instance;
		}

		/// <summary>
		/// Returns this unchanged when already immutable. Otherwise a cache must come from the
		/// argument or from this object, and the argument wins when both exist.
		/// </summary>
		public SyncSession ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			if (innerObj.Immutable)
				return this;

			if (cache == null && _cache == null)
			{
				throw InMemoryMissingCacheObjectException("SyncSession");
			}

			SyncSession instance = new SyncSession();

			instance.innerObj = new InnerSyncSession();
			instance.innerObj._cache = (cache != null) ? cache : _cache;

			// These go through the setters, which is fine here because the new backing object is
			// still mutable at this point.
			instance.ID = this.ID;
			instance.CreatedDate = this.CreatedDate;
			instance.ModifiedDate = this.ModifiedDate;
			instance.ModifiedByUserName = this.ModifiedByUserName;
			if (!innerObj.Immutable)
			{
				// Only the ID of the configuration is stored; with no configuration, the backing
				// object's id is left as it was created.
				if (this.ServerNodeConfiguration != null)
				    instance.innerObj.ServerNodeConfigurationId = this.ServerNodeConfiguration.ID;
			}
			else
			{
				instance.innerObj.ServerNodeConfigurationId = innerObj.ServerNodeConfigurationId;
			}
			instance.innerObj.StartTime = StartTime;
			instance.innerObj.EndTime = EndTime;
			instance.innerObj.SyncThreshold = SyncThreshold;
			instance.innerObj.SyncState = SyncState;
			instance.innerObj.SyncedTransactions = SyncedTransactions;
			instance.innerObj.NegotiationResult = NegotiationResult;
			instance.innerObj.TransactionLogPosition = TransactionLogPosition;
			instance.innerObj.TransactionLogFile = TransactionLogFile;


			// Must be the last step: had the flag been set earlier, the setter calls above would
			// have swapped the backing object via ToMutable and dropped the cache assigned on it.
			instance.innerObj.Immutable = true;
			return instance;
		}

		/// <summary>
		/// Returns this when already mutable. Otherwise it builds a new wrapper whose backing
		/// object comes from the immutable one's ToMutable, replacing the default object the
		/// constructor made.
		/// </summary>
		public SyncSession ToMutable()
		{
			if (!innerObj.Immutable)
				return this;

			return new SyncSession() 
			{
				innerObj = innerObj.ToMutable(),
			};
		}

		/// <summary>
		/// The new wrapper shares the very same backing object. If that object is mutable, writes
		/// through either wrapper are visible in both; if immutable, the first setter call detaches
		/// the writing wrapper.
		/// </summary>
		public SyncSession GetCopyFromCache()
		{
			return new SyncSession() 
			{
				innerObj = innerObj,
			};
		}

		/// <summary>
		/// A null source returns at once, and any object that is not a SyncSession makes the cast
		/// throw InvalidCastException.
		/// </summary>
		public void CopyNavigationalProperties(object source)
		{
			if (source == null) return;

			var sourceSyncSession = (SyncSession)source;
		}

		/// <summary>
		/// Only valid on an immutable object that holds a cache. The configuration is looked up by
		/// its stored ID; Add registers this session's ID on it and Delete removes it. Other action
		/// types, or a configuration missing from the cache, change nothing.
		/// </summary>
		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			if (!innerObj.Immutable)
				throw new Exception("Invalid operation. SyncRelatedCache for SyncSession is only for cached objects.");

			if (_cache == null)
				throw new Exception("Object not in cache.");

			var serverNodeConfiguration = _cache.Get<ServerNodeConfiguration>(innerObj.ServerNodeConfigurationId);
			if (serverNodeConfiguration != null)
			{
				if (syncActionType == SyncActionType.Add)
				{
					serverNodeConfiguration.SyncSessionsIdsAddId(this.ID);
				}
				else if (syncActionType == SyncActionType.Delete)
				{
					serverNodeConfiguration.SyncSessionsIdsDeleteId(this.ID);
				}
			}
		}

		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
		{
		}

		 /// <summary>
		 /// Matches only the exact, case-sensitive name "ServerNodeConfiguration"; any other name,
		 /// or an unset reference, yields Guid.Empty.
		 /// </summary>
		 public override Guid GetRelatedObjectID(string propertyName)
		{
			if (propertyName == "ServerNodeConfiguration" && this.ServerNodeConfiguration != null)
				return this.ServerNodeConfiguration.ID;
			return Guid.Empty;
		}

		/// <summary>
		/// No related entities take part in security checks for this type, so the list is always
		/// empty.
		/// </summary>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			return new List<Tuple<Type, Guid>>();
		}

		/// <summary>
		/// Dates use a fixed six-digit-fraction pattern in which T is copied literally; null
		/// strings become empty strings, and an unset configuration gives an empty ID value. Every
		/// key is distinct, so the Add calls cannot collide.
		/// </summary>
		public override IDictionary<string, string> GetPropertyValues()
		{
			var propValues = new Dictionary<string, string>();
			propValues.Add("ID", this.ID.ToString());
			propValues.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			propValues.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			propValues.Add("ModifiedByUserName", this.ModifiedByUserName ?? String.Empty);
			propValues.Add("StartTime", this.StartTime.ToString("yyyyMMddTHHmmss.ffffff"));
			propValues.Add("EndTime", this.EndTime.ToString("yyyyMMddTHHmmss.ffffff"));
			propValues.Add("SyncThreshold", this.SyncThreshold.ToString("yyyyMMddTHHmmss.ffffff"));
			propValues.Add("SyncedTransactions", this.SyncedTransactions.ToString());
			propValues.Add("NegotiationResult", this.NegotiationResult ?? String.Empty);
			propValues.Add("TransactionLogPosition", this.TransactionLogPosition.ToString());
			propValues.Add("TransactionLogFile", this.TransactionLogFile ?? String.Empty);
			propValues.Add("ServerNodeConfiguration.ID", this.ServerNodeConfiguration != null ? this.ServerNodeConfiguration.ID.ToString() : String.Empty);
			return propValues;
		}

		/// <summary>
		/// Same result as GetRelatedObjectID, but calling Equals on the name means a null
		/// referenceName throws NullReferenceException instead of returning Guid.Empty.
		/// </summary>
		public override Guid GetSingleReferenceID(string referenceName)
		{
			if (referenceName.Equals("ServerNodeConfiguration") && this.ServerNodeConfiguration != null)
				return this.ServerNodeConfiguration.ID;
			return Guid.Empty;
		}

		/// <summary>
		/// Intentionally empty; the populateExtensively constructor calls it with false.
		/// </summary>
		public override void Init(bool initOptional)
		{
		}

		/// <summary>
		/// Requires a SyncSession that the base comparison also accepts, then compares each scalar
		/// in turn. Strings compare null-safely, and the ServerNodeConfiguration reference plays no
		/// part.
		/// </summary>
		public override bool Equals(object obj)
		{
			var entity = obj as SyncSession;
			if (entity != null && base.Equals(entity))
			{
				if (StartTime.Equals(entity.StartTime))
				{
					if (EndTime.Equals(entity.EndTime))
					{
						if (SyncThreshold.Equals(entity.SyncThreshold))
						{
							if (SyncState.Equals(entity.SyncState))
							{
								if (SyncedTransactions.Equals(entity.SyncedTransactions))
								{
									if (NegotiationResult == null ? entity.NegotiationResult == null : NegotiationResult.Equals(entity.NegotiationResult))
									{
										if (TransactionLogPosition.Equals(entity.TransactionLogPosition))
										{
											if (TransactionLogFile == null ? entity.TransactionLogFile == null : TransactionLogFile.Equals(entity.TransactionLogFile))
											return true;
										}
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
		/// Each field hash is multiplied by 397 before the XOR, by operator precedence. It covers
		/// the same fields as Equals, so equal objects hash alike when the base hash is consistent
		/// too. Because every term uses the same multiplier, swapping the StartTime and EndTime
		/// values gives the same hash, and Equals still tells such objects apart.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode()
			^ StartTime.GetHashCode() * 397
			^ EndTime.GetHashCode() * 397
			^ SyncThreshold.GetHashCode() * 397
			^ SyncState.GetHashCode() * 397
			^ SyncedTransactions.GetHashCode() * 397
			^ (NegotiationResult != null ? NegotiationResult.GetHashCode() : 0) * 397
			^ TransactionLogPosition.GetHashCode() * 397
			^ (TransactionLogFile != null ? TransactionLogFile.GetHashCode() : 0) * 397
			;
		}

		/// <summary>
		/// A null validator throws ArgumentNullException; otherwise the validator's verdict and
		/// broken rules are passed through unchanged.
		/// </summary>
		public bool Validate(IValidator<SyncSession> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			if (validator == null)
			{
				throw new ArgumentNullException("validator");
			}

			IEnumerable<IBrokenRule> outBrokenRules;
			bool isValid = validator.IsValid(this, operation, out outBrokenRules);

			brokenRules = outBrokenRules;
			return isValid;
			  }

		public override void Identify()
		{
			base.Identify();
		}

		public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
		{
			base.ModifyDate(modifyDate, modifyDateFlag);
		}

		public override void ModifyUserName(string modifiedByUserName)
		{
			base.ModifyUserName(modifiedByUserName);
		}

		/// <summary>
		/// The name is lower-cased with the invariant culture, so matching ignores case. Unknown
		/// names are ignored, a null name throws, and a value of the wrong type fails the cast,
		/// while null clears the reference.
		/// </summary>
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
			propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);
			if (propertyName == "servernodeconfiguration")
				ServerNodeConfiguration = (ServerNodeConfiguration)singleChildOrRef;
		}
	}
}
