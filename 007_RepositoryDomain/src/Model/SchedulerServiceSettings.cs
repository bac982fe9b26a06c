/*
 * Represents a scheduler service's settings as a repository entity whose state lives in a separate
 * inner object, with wrapper properties in front of it. Setters use copy-on-write: writing to an
 * immutable inner first swaps in innerObj.ToMutable(), so property writes leave cached instances
 * from ToImmutable unchanged. ToImmutable stores the LogVerbosity child and the SchedulerService
 * parent as IDs for cache use, while GetScalarCopy, CopyFrom and GetFullCopy build mutable copies.
 * The cache methods keep the child's back-reference and cache entry in step with this object.
 * Identify, ModifyDate and ModifyUserName pass changes down to the LogVerbosity child, so that
 * child must be set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Repository.Domain.Model
{
	[Resource(Name = "Settings", FullName = "SchedulerService.Settings", Operations = Operations.All)]
	[DataContract]
	[RootObjectType(typeof(SchedulerService))]
    [AllowedSecurityActions(1|2|4|8)]
	public class SchedulerServiceSettings: AbstractRepositoryObject, ICopyable<SchedulerServiceSettings>, IValidatable<SchedulerServiceSettings>, IRebuildableEntity
	{
		/// <summary>
		/// Holds every persisted value plus the immutability flag and cache, so replacing this
		/// reference replaces the whole state.
		/// </summary>
		private InnerSchedulerServiceSettings innerObj;

		/// <summary>
		/// Forwards to innerObj, so the cache belongs to whichever inner instance is current.
		/// </summary>
		private ICachedEntity _cache
		{ 
			get { return innerObj._cache; }
			set { innerObj._cache = value; }
		}

		/// <summary>
		/// Throws on a cached (immutable) instance, whereas the property setters switch to a
		/// mutable inner copy without any error.
		/// </summary>
		public void CheckIsMutable()
		{
			if (innerObj.Immutable)
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
		}

		#region Persistent Properties

		/// <summary>Id</summary>
		[Key][StandardProperty][Garvovex.Sense.ExtendedFramework.Attributes.InCondensed][DataMember(Name="id")]
		public override System.Guid ID
		{ 
			get { return innerObj.ID; }
			// Every setter does the same three steps: create innerObj if absent, swap an immutable
			// innerObj for a mutable copy so a cached inner is left untouched, then write. Getters
			// have no null check and rely on the constructors having set innerObj.
			set
			{
				if (innerObj == null)
					innerObj = new InnerSchedulerServiceSettings();
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
				innerObj.ID = value;

			}
		}

		/// <summary>Creation Datetime</summary>
		[Required][StandardProperty][DataMember(Name="createdDate")][DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override System.DateTime CreatedDate
		{ 
			get { return innerObj.CreatedDate; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerSchedulerServiceSettings();
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
				innerObj.CreatedDate = value;

			}
		}

		/// <summary>Change Datetime</summary>
		[Required][StandardProperty][DataMember(Name="modifiedDate")][DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override System.DateTime ModifiedDate
		{ 
			get { return innerObj.ModifiedDate; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerSchedulerServiceSettings();
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
				innerObj.ModifiedDate = value;

			}
		}

		/// <summary>User that performed the change</summary>
		[Required][StandardProperty][MaxLength][DataMember(Name="modifiedByUserName")][DefaultValue("")]
		public override System.String ModifiedByUserName
		{ 
			get { return innerObj.ModifiedByUserName; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerSchedulerServiceSettings();
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
				innerObj.ModifiedByUserName = value;

			}
		}

		/// <summary>Scheduler service type</summary>
		[IsOptional][DataMember(Name="schedulerServiceType")][DefaultValue(SchedulerServiceTypeEnum.Slave)]
		public virtual SchedulerServiceTypeEnum SchedulerServiceType
		{ 
			get { return innerObj.SchedulerServiceType; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerSchedulerServiceSettings();
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
				innerObj.SchedulerServiceType = value;

			}
		}

		/// <summary>Max concurrent engines</summary>
		[IsOptional][DataMember(Name="maxConcurrentEngines")][DefaultValue(4)]
		public virtual System.Int32 MaxConcurrentEngines
		{ 
			get { return innerObj.MaxConcurrentEngines; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerSchedulerServiceSettings();
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
				innerObj.MaxConcurrentEngines = value;

			}
		}

		/// <summary>Engine timeout</summary>
		[IsOptional][DataMember(Name="engineTimeout")][DefaultValue(30)]
		public virtual System.Int32 EngineTimeout
		{ 
			get { return innerObj.EngineTimeout; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerSchedulerServiceSettings();
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
				innerObj.EngineTimeout = value;

			}
		}

		/// <summary>
		/// Writes the ID straight into innerObj, without the immutability handling the setters use.
		/// </summary>
		public void LogVerbosityIdSetId(System.Guid id)
		{
			innerObj.LogVerbosityIdSetId(id);
		}

		/// <summary>
		/// Owned child: copied recursively by GetScalarCopy, added to and removed from the cache by
		/// CacheChildRelation, and stored only as an ID in the immutable form.
		/// </summary>
		[Child][DataMember(Name="logVerbosity")]
		public virtual SchedulerServiceSettingsLogVerbosity LogVerbosity
		{ 
			get { return innerObj.LogVerbosity; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerSchedulerServiceSettings();
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
				innerObj.LogVerbosity = value;

			}
		}

		/// <summary>
		/// Parent reference: GetScalarCopy clears it, CopyNavigationalProperties carries it over,
		/// and ToImmutable keeps its ID only when includeNavigational is true.
		/// </summary>
		[Navigational][Required]
		public virtual SchedulerService SchedulerService
		{ 
			get { return innerObj.SchedulerService; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerSchedulerServiceSettings();
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
				innerObj.SchedulerService = value;

			}
		}

		/// <summary>
		/// Like LogVerbosityIdSetId, sets the stored parent ID on innerObj without the
		/// copy-on-write step.
		/// </summary>
		public void SchedulerServiceIdSetId(System.Guid id)
		{
			innerObj.SchedulerServiceIdSetId(id);
		}
		#endregion
		

		/// <summary>
		/// innerObj is created before any property is assigned. The optional settings then get the
		/// values named in their DefaultValue attributes. LogVerbosity stays unset here; the bool
		/// constructor adds it.
		/// </summary>
		public SchedulerServiceSettings()
            : base()
        {
            innerObj = new InnerSchedulerServiceSettings();
            ID = new Guid();
            CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = "";
			SchedulerServiceType=SchedulerServiceTypeEnum.Slave;
			MaxConcurrentEngines=4;
			EngineTimeout=30;
		}
		
		/// <summary>
		/// Chains through the bool constructor so a LogVerbosity child exists, then has the base
		/// class copy values from repositoryObject.
		/// </summary>
		public SchedulerServiceSettings(IRepositoryObject repositoryObject)
            : this(false)
        {
			base.Copy(repositoryObject, this);
		}
		
		public SchedulerServiceSettings(bool populateExtensively) : this()
		{
			Init(false);
		}

        /// <summary>
        /// Shallow copies the selected properties
        /// </summary>
        /// <param name="source"></param>
        /// <param name="includeStandardProperties"></param>
        /// <param name="includeRefsAndChildren"></param>
        /// <remarks>
        /// Batch import simulation: SchedulerServiceSettings.New().CopyFrom(SchedulerServiceSettings, true, true);
        /// </remarks>
        public void CopyFrom(SchedulerServiceSettings source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Copies from source into this object. A depth of -1 means unlimited: decrementing -1
            // moves away from zero, so the childDepth == 0 cut-off is never reached. Afterwards
            // this object's SchedulerService is null.
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren? -1: 0, includeRefsAndChildren? -1: 0, this);
        }

        public SchedulerServiceSettings GetScalarCopy(bool includeStandardProperties = false,
            bool includeRefsAndChildren = false)
        {
            // A true flag gives depth -1 (no limit); false gives 0, which leaves LogVerbosity null
            // in the copy.
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public SchedulerServiceSettings GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        internal SchedulerServiceSettings GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, 
            int refDepth, int childDepth, SchedulerServiceSettings target = null)
        {
            // Copies into target when one is given, otherwise into a new object; refDepth is only
            // passed on to the child.
            SchedulerServiceSettings c = target ?? new SchedulerServiceSettings();
            if(includeStandardProperties){
				c.ID = this.ID;
				c.CreatedDate = this.CreatedDate;
				c.ModifiedDate = this.ModifiedDate;
				c.ModifiedByUserName = this.ModifiedByUserName;
            }
            
			c.SchedulerServiceType = this.SchedulerServiceType;
			c.MaxConcurrentEngines = this.MaxConcurrentEngines;
			c.EngineTimeout = this.EngineTimeout;
			
            // Example: childDepth 1 copies LogVerbosity with childDepth 0 passed down, which cuts
            // off that child's own children. childDepth 0 sets LogVerbosity to null.
            if (childDepth != 0)
				c.LogVerbosity = this.LogVerbosity == null ? null : this.LogVerbosity.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1);
            //do not use else
            if (childDepth == 0)
                c.LogVerbosity = null;
			
			
			c.SchedulerService = null;
			return c;
        }

		/// <summary>
		/// Assigns LogVerbosity and SchedulerService as they are, instead of copying them through
		/// GetScalarCopy.
		/// </summary>
		public SchedulerServiceSettings GetFullCopy()
		{
			return new SchedulerServiceSettings{ID = this.ID, CreatedDate = this.CreatedDate, ModifiedDate = this.ModifiedDate, ModifiedByUserName = this.ModifiedByUserName, SchedulerServiceType = this.SchedulerServiceType, MaxConcurrentEngines = this.MaxConcurrentEngines, EngineTimeout = this.EngineTimeout, LogVerbosity = this.LogVerbosity, SchedulerService = this.SchedulerService};
		}

		/// <summary>
		/// Builds the cached form: a new wrapper whose inner holds scalars and related IDs instead
		/// of object references. It needs either the cache argument or an existing _cache, and uses
		/// the argument when both are present.
		/// </summary>
		public SchedulerServiceSettings ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			if (innerObj.Immutable)
			{
				return this;
			}
			if (cache == null && _cache == null)
				throw InMemoryMissingCacheObjectException("SchedulerServiceSettings");

			SchedulerServiceSettings imtbl = new SchedulerServiceSettings();

			// Discards the inner made by the constructor so the cache and values go onto a fresh
			// instance.
			imtbl.innerObj = new InnerSchedulerServiceSettings();
			imtbl.innerObj._cache = cache != null ? cache : _cache;

			imtbl.ID = ID;
			imtbl.CreatedDate = CreatedDate;
			imtbl.ModifiedDate = ModifiedDate;
			imtbl.ModifiedByUserName = ModifiedByUserName;
			imtbl.innerObj.SchedulerServiceType = SchedulerServiceType;
			imtbl.innerObj.MaxConcurrentEngines = MaxConcurrentEngines;
			imtbl.innerObj.EngineTimeout = EngineTimeout;


			// The early return above means innerObj is mutable here. The child ID is therefore
			// read from the LogVerbosity object, and a null child leaves LogVerbosityId at its
			// default.
			if (innerObj.Immutable == false)
			{
				
				if (this.LogVerbosity != null)
				    imtbl.innerObj.LogVerbosityId = this.LogVerbosity.ID;
					
			}
			else
			{
				imtbl.innerObj.LogVerbosityId = innerObj.LogVerbosityId;
			}
			// When includeNavigational is false, SchedulerServiceId keeps the fresh inner's
			// default.
			if (includeNavigational)
			{
			if (innerObj.Immutable == false)
			{
 
				if (this.SchedulerService != null)
					imtbl.innerObj.SchedulerServiceId = this.SchedulerService.ID;

					
				}
				else
				{
					imtbl.innerObj.SchedulerServiceId = innerObj.SchedulerServiceId;
				}
			}

			// This flag is set last because the ID and date assignments above go through public
			// setters, which would swap in a mutable copy if the inner were already flagged
			// immutable.
			imtbl.innerObj.Immutable = true;

			return imtbl;
		}

		/// <summary>
		/// For a cached instance, returns a new wrapper around a mutable copy of the inner, leaving
		/// the cached one as it is.
		/// </summary>
		public SchedulerServiceSettings ToMutable()
		{
			//inner is already Mutable
			if (!innerObj.Immutable)
				return this;

			return new SchedulerServiceSettings
			{
				innerObj = innerObj.ToMutable(),
			};
		}

		/// <summary>
		/// Reuses this object's innerObj in a new wrapper. Because setters replace an immutable
		/// inner before writing, edits to the result do not reach a cached inner.
		/// </summary>
		public SchedulerServiceSettings GetCopyFromCache()
		{
			return new SchedulerServiceSettings
			{
				innerObj = innerObj
			};
		}

		/// <summary>
		/// Copies only the parent reference. A null source is ignored, and a source of another type
		/// throws InvalidCastException.
		/// </summary>
		public void CopyNavigationalProperties(object source)
		{
			if (source == null)
				return;
			SchedulerServiceSettings src = (SchedulerServiceSettings)source;
			this.SchedulerService = src.SchedulerService;
		}

		/// <summary>
		/// Valid only on a cached instance that has a cache. Finds the child by its stored ID, then
		/// sets its back-reference to this ID on Add or to Guid.Empty on Delete. Any other action,
		/// or a child missing from the cache, does nothing.
		/// </summary>
		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			if (!innerObj.Immutable)
				throw new Exception("Invalid operation. SyncRelatedCache for SchedulerServiceSettings is only for cached objects.");

			if (_cache == null)
				throw new Exception("Object not in cache.");

			SchedulerServiceSettingsLogVerbosity relatedObject = _cache.Get<SchedulerServiceSettingsLogVerbosity>(innerObj.LogVerbosityId);
			if (relatedObject != null)
			{
				if (syncActionType == SyncActionType.Add)
				{
					relatedObject.SchedulerServiceSettingsIdSetId(ID); return;
				}
				if (syncActionType == SyncActionType.Delete)
				{
					relatedObject.SchedulerServiceSettingsIdSetId(Guid.Empty); return;
				}
			}
		}

        /// <summary>
        /// Works on entityObject, not on this. Add is skipped when the child is already cached;
        /// Update and Delete are skipped when it is not.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
		{
			SchedulerServiceSettings selfObject = (SchedulerServiceSettings) entityObject;

			if (syncActionType == SyncActionType.Add)
            {
                if (selfObject.LogVerbosity != null && cache.Get<SchedulerServiceSettingsLogVerbosity>(selfObject.LogVerbosity.ID) == null)
                    cache.Add(selfObject.LogVerbosity);
            }

			if (syncActionType == SyncActionType.Update)
            {
                if (selfObject.LogVerbosity != null && cache.Get<SchedulerServiceSettingsLogVerbosity>(selfObject.LogVerbosity.ID) != null)
                    cache.Update(selfObject.LogVerbosity);
            }

			if (syncActionType == SyncActionType.Delete)
            {
                if (selfObject.LogVerbosity != null && cache.Get<SchedulerServiceSettingsLogVerbosity>(selfObject.LogVerbosity.ID) != null)
                    cache.Delete<SchedulerServiceSettingsLogVerbosity>(selfObject.LogVerbosity.ID);
            }
		}

        /// <summary>
        /// Only the exact, case-sensitive name 'LogVerbosity' is recognized. Any other name, or an
        /// unset child, gives Guid.Empty.
        /// </summary>
        public override System.Guid GetRelatedObjectID(string propertyName)
        {
            if (propertyName == "LogVerbosity")
            {
                if (LogVerbosity == null) 
                    return Guid.Empty;
                else 
                    return LogVerbosity.ID;
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Returns a new empty list on each call.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
			List<Tuple<Type, Guid>> securityRelatedEntities = new List<Tuple<Type, Guid>>();

            return securityRelatedEntities;
        }

        /// <summary>
        /// Dates use yyyyMMddTHHmmss.ffffff, with six fractional-second digits, and a null user
        /// name becomes an empty string. Related objects are left out.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            var ret = new Dictionary<string, string>();
			ret.Add("ID", ID.ToString());
			ret.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			ret.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			ret.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
			ret.Add("MaxConcurrentEngines", MaxConcurrentEngines.ToString());
			ret.Add("EngineTimeout", EngineTimeout.ToString());
            return ret;
        }

        /// <summary>
        /// Same lookup as GetRelatedObjectID, but through Equals, so a null referenceName throws
        /// NullReferenceException.
        /// </summary>
        public override Guid GetSingleReferenceID(string referenceName)
        {
			if (referenceName.Equals("LogVerbosity"))
            {
				if (LogVerbosity == null)
					return Guid.Empty;
				else
					return LogVerbosity.ID;
			}
            return Guid.Empty;
        }

        /// <summary>
        /// Creates a new LogVerbosity child, replacing any existing one.
        /// </summary>
        public override void Init(bool initOptional)
        {
			LogVerbosity = new SchedulerServiceSettingsLogVerbosity(false);
		}

		/// <summary>
		/// Compares base state plus the three settings; LogVerbosity and SchedulerService are not
		/// compared.
		/// </summary>
		public override bool Equals(object obj)
		{
			SchedulerServiceSettings cast = obj as SchedulerServiceSettings;
			if (cast == null)
				return false;

			if (!base.Equals(cast))
				return false;

			if (!this.SchedulerServiceType.Equals(cast.SchedulerServiceType))
				return false;

			if (!this.MaxConcurrentEngines.Equals(cast.MaxConcurrentEngines))
				return false;

			if (!this.EngineTimeout.Equals(cast.EngineTimeout))
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			// Because * binds tighter than ^, each setting is multiplied by 397 before the XOR;
			// for example, MaxConcurrentEngines 4 contributes 1588. The fields match those in
			// Equals.
			return base.GetHashCode() ^ SchedulerServiceType.GetHashCode() * 397 ^ MaxConcurrentEngines.GetHashCode() * 397 ^ EngineTimeout.GetHashCode() * 397;
		}

		/// <summary>
		/// A null validator throws ArgumentNullException; otherwise the result and broken rules
		/// come straight from the validator.
		/// </summary>
		public bool Validate(IValidator<SchedulerServiceSettings> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
			if (validator == null)
				throw new ArgumentNullException("validator");

			return validator.IsValid(this, operation, out brokenRules);
        }

		/// <summary>
		/// The child takes the ID as it stands after base.Identify and then identifies itself. This
		/// throws NullReferenceException if LogVerbosity is unset.
		/// </summary>
		public override void Identify()
		{
			base.Identify();
			LogVerbosity.ID = ID;
			LogVerbosity.Identify();
		}

		/// <summary>
		/// Applies the same date and flag to the child, which must be set.
		/// </summary>
		public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
		{
			base.ModifyDate(modifyDate, modifyDateFlag);
			LogVerbosity.ModifyDate(modifyDate, modifyDateFlag);
		}

		/// <summary>
		/// Passes the user name to the child as well; LogVerbosity must not be null.
		/// </summary>
		public override void ModifyUserName(String modifiedByUserName)
		{
			base.ModifyUserName(modifiedByUserName);
			LogVerbosity.ModifyUserName(modifiedByUserName);
		}

		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
			// Invariant lowercasing makes the match case-insensitive, so 'LogVerbosity' and
			// 'LOGVERBOSITY' both set the child. Other names are ignored, and a value of the wrong
			// type throws InvalidCastException.
			propertyName = propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture);
            if(propertyName == "logverbosity")
				LogVerbosity = (SchedulerServiceSettingsLogVerbosity) singleChildOrRef;
		}
	}
}
