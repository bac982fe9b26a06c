using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using System.Linq.Expressions;

namespace Repository.Domain.Model
{
	/// <summary>
	/// Represents a SchedulerServiceSettingsLogVerbosity object in the repository object model.
	/// </summary>
	[DataContract]
	[RootObjectType(typeof(SchedulerService))]
	[Resource(Name = "LogVerbosity", FullName = "SchedulerService.Settings.LogVerbosity", Operations = Operations.All)]
	[AllowedSecurityActions(15L)]
	public class SchedulerServiceSettingsLogVerbosity : AbstractRepositoryObject, ICopyable<SchedulerServiceSettingsLogVerbosity>, IValidatable<SchedulerServiceSettingsLogVerbosity>, IRebuildableEntity 
	{
		/// <summary>
		/// Every value lives in innerObj. This wrapper holds no state of its own, so several
		/// wrappers can share one inner object.
		/// </summary>
		private InnerSchedulerServiceSettingsLogVerbosity innerObj;
		private ICachedEntity _cache
		{
			get { return innerObj._cache; }
			set { innerObj._cache = value; }
		}

	/// <summary>
    /// Throws if the object is immutable and therefore cannot be updated.
    /// </summary>
    public void CheckIsMutable()
    {
      // Setters never throw for immutable objects, because they switch to a mutable copy. Call
      // this where an update must be refused outright instead.
      if (innerObj.Immutable)
      {
        throw new InvalidOperationException("Immutable object is not abled to be updated.");
      }
    }

		#region Declared Properties
		/// <summary>
		/// Gets or sets the Id of the SchedulerServiceSettingsLogVerbosity object.
		/// </summary>
		[Key]
		[InCondensed]
		[StandardProperty]
		[DataMember(Name ="id")]
		public override Guid ID
		{
			get => innerObj.ID;
			// Copy-on-write: if the inner object is immutable, it is replaced by a mutable copy
			// before the write. A cached instance shared by other wrappers is therefore never
			// changed through this one.
			set { 
        // The inner object is created on demand, so setting a value works even when no inner
        // object has been assigned yet.
        if (innerObj == null)
            innerObj = new InnerSchedulerServiceSettingsLogVerbosity();
        if (innerObj.Immutable)
            innerObj = innerObj.ToMutable();
        innerObj.ID = value; }
		}

		/// <summary>
		/// Gets or sets the CreatedDate of the SchedulerServiceSettingsLogVerbosity object.
		/// </summary>
		[Required]
		[StandardProperty]
		[DataMember(Name ="createdDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime CreatedDate
		{
			get => innerObj.CreatedDate;
			set { 
        if (innerObj == null)
            innerObj = new InnerSchedulerServiceSettingsLogVerbosity();
        if (innerObj.Immutable)
            innerObj = innerObj.ToMutable();
        innerObj.CreatedDate = value; }
		}

		/// <summary>
		/// Gets or sets the ModifiedDate of the SchedulerServiceSettingsLogVerbosity object.
		/// </summary>
		[Required]
		[StandardProperty]
		[DataMember(Name ="modifiedDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime ModifiedDate
		{
			get => innerObj.ModifiedDate;
			set { 
        if (innerObj == null)
            innerObj = new InnerSchedulerServiceSettingsLogVerbosity();
        if (innerObj.Immutable)
            innerObj = innerObj.ToMutable();
        innerObj.ModifiedDate = value; }
		}

		/// <summary>
		/// Gets or sets the ModifiedByUserName of the SchedulerServiceSettingsLogVerbosity object.
		/// </summary>
		[Required]
		[StandardProperty]
		[MaxLength]
		[DataMember(Name ="modifiedByUserName")]
		[DefaultValue("")]
		public override string ModifiedByUserName
		{
			get => innerObj.ModifiedByUserName;
			set { 
        if (innerObj == null)
            innerObj = new InnerSchedulerServiceSettingsLogVerbosity();
        if (innerObj.Immutable)
            innerObj = innerObj.ToMutable();
        innerObj.ModifiedByUserName = value; }
		}

		/// <summary>
		/// Gets or sets the LogVerbosityAuditActivity of the SchedulerServiceSettingsLogVerbosity object.
		/// </summary>
		[IsOptional]
		[DataMember(Name ="logVerbosityAuditActivity")]
		[DefaultValue(AuditActivityLogVerbosityEnum.Basic)]
		public virtual AuditActivityLogVerbosityEnum LogVerbosityAuditActivity
		{
			get => innerObj.LogVerbosityAuditActivity;
			set { 
        if (innerObj == null)
            innerObj = new InnerSchedulerServiceSettingsLogVerbosity();
        if (innerObj.Immutable)
            innerObj = innerObj.ToMutable();
        innerObj.LogVerbosityAuditActivity = value; }
		}

		/// <summary>
		/// Gets or sets the LogVerbosityAuditSecurity of the SchedulerServiceSettingsLogVerbosity object.
		/// </summary>
		[IsOptional]
		[DataMember(Name ="logVerbosityAuditSecurity")]
		[DefaultValue(AuditActivityLogVerbosityEnum.Basic)]
		public virtual AuditActivityLogVerbosityEnum LogVerbosityAuditSecurity
		{
			get => innerObj.LogVerbosityAuditSecurity;
			set { 
        if (innerObj == null)
            innerObj = new InnerSchedulerServiceSettingsLogVerbosity();
        if (innerObj.Immutable)
            innerObj = innerObj.ToMutable();
        innerObj.LogVerbosityAuditSecurity = value; }
		}

		/// <summary>
		/// Gets or sets the LogVerbosityService of the SchedulerServiceSettingsLogVerbosity object.
		/// </summary>
		[IsOptional]
		[DataMember(Name ="logVerbosityService")]
		[DefaultValue(ServiceLogVerbosityEnum.Info)]
		public virtual ServiceLogVerbosityEnum LogVerbosityService
		{
			get => innerObj.LogVerbosityService;
			set { 
        if (innerObj == null)
            innerObj = new InnerSchedulerServiceSettingsLogVerbosity();
        if (innerObj.Immutable)
            innerObj = innerObj.ToMutable();
        innerObj.LogVerbosityService = value; }
		}

		/// <summary>
		/// Gets or sets the LogVerbosityApplication of the SchedulerServiceSettingsLogVerbosity object.
		/// </summary>
		[IsOptional]
		[DataMember(Name ="logVerbosityApplication")]
		[DefaultValue(ServiceLogVerbosityEnum.Info)]
		public virtual ServiceLogVerbosityEnum LogVerbosityApplication
		{
			get => innerObj.LogVerbosityApplication;
			set { 
        if (innerObj == null)
            innerObj = new InnerSchedulerServiceSettingsLogVerbosity();
        if (innerObj.Immutable)
            innerObj = innerObj.ToMutable();
        innerObj.LogVerbosityApplication = value; }
		}

		/// <summary>
		/// Gets or sets the LogVerbosityAudit of the SchedulerServiceSettingsLogVerbosity object.
		/// </summary>
		[IsOptional]
		[DataMember(Name ="logVerbosityAudit")]
		[DefaultValue(ServiceLogVerbosityEnum.Info)]
		public virtual ServiceLogVerbosityEnum LogVerbosityAudit
		{
			get => innerObj.LogVerbosityAudit;
			set { 
        if (innerObj == null)
            innerObj = new InnerSchedulerServiceSettingsLogVerbosity();
        if (innerObj.Immutable)
            innerObj = innerObj.ToMutable();
        innerObj.LogVerbosityAudit = value; }
		}

		/// <summary>
		/// Gets or sets the LogVerbosityPerformance of the SchedulerServiceSettingsLogVerbosity object.
		/// </summary>
		[IsOptional]
		[DataMember(Name ="logVerbosityPerformance")]
		[DefaultValue(ServiceLogVerbosityEnum.Info)]
		public virtual ServiceLogVerbosityEnum LogVerbosityPerformance
		{
			get => innerObj.LogVerbosityPerformance;
			set { 
        if (innerObj == null)
            innerObj = new InnerSchedulerServiceSettingsLogVerbosity();
        if (innerObj.Immutable)
            innerObj = innerObj.ToMutable();
        innerObj.LogVerbosityPerformance = value; }
		}

		/// <summary>
		/// Gets or sets the LogVerbositySecurity of the SchedulerServiceSettingsLogVerbosity object.
		/// </summary>
		[IsOptional]
		[DataMember(Name ="logVerbositySecurity")]
		[DefaultValue(ServiceLogVerbosityEnum.Info)]
		public virtual ServiceLogVerbosityEnum LogVerbositySecurity
		{
			get => innerObj.LogVerbositySecurity;
			set { 
        if (innerObj == null)
            innerObj = new InnerSchedulerServiceSettingsLogVerbosity();
        if (innerObj.Immutable)
            innerObj = innerObj.ToMutable();
        innerObj.LogVerbositySecurity = value; }
		}

		/// <summary>
		/// Gets or sets the LogVerbositySystem of the SchedulerServiceSettingsLogVerbosity object.
		/// </summary>
		[IsOptional]
		[DataMember(Name ="logVerbositySystem")]
		[DefaultValue(ServiceLogVerbosityEnum.Info)]
		public virtual ServiceLogVerbosityEnum LogVerbositySystem
		{
			get => innerObj.LogVerbositySystem;
			set { 
        if (innerObj == null)
            innerObj = new InnerSchedulerServiceSettingsLogVerbosity();
        if (innerObj.Immutable)
            innerObj = innerObj.ToMutable();
        innerObj.LogVerbositySystem = value; }
		}

		/// <summary>
		/// Gets or sets the LogVerbosityTaskExecution of the SchedulerServiceSettingsLogVerbosity object.
		/// </summary>
		[IsOptional]
		[DataMember(Name ="logVerbosityTaskExecution")]
		[DefaultValue(ServiceLogVerbosityEnum.Info)]
		public virtual ServiceLogVerbosityEnum LogVerbosityTaskExecution
		{
			get => innerObj.LogVerbosityTaskExecution;
			set { 
        if (innerObj == null)
            innerObj = new InnerSchedulerServiceSettingsLogVerbosity();
        if (innerObj.Immutable)
            innerObj = innerObj.ToMutable();
        innerObj.LogVerbosityTaskExecution = value; }
		}
		#endregion Declared Properties

		#region Navigation Properties

		/// <summary>
		/// Gets or sets the SchedulerServiceSettings object related to current SchedulerServiceSettingsLogVerbosity.
		/// <remarks>SchedulerServiceSettingsLogVerbosity is related to a single SchedulerServiceSettings via its reference.</remarks>
		/// </summary>
		[Navigational]
		[Required]
		public virtual SchedulerServiceSettings SchedulerServiceSettings
		{
			get => innerObj.SchedulerServiceSettings;
			set { 
        if (innerObj == null)
            innerObj = new InnerSchedulerServiceSettingsLogVerbosity();
        if (innerObj.Immutable)
            innerObj = innerObj.ToMutable();
        innerObj.SchedulerServiceSettings = value; }
		}

    /// <summary>
    /// Sets the Id of the related SchedulerServiceSettings object in the SchedulerServiceSettingsLogVerbosity.
    /// </summary>
    public void SchedulerServiceSettingsIdSetId(Guid id)
    {
        innerObj.SchedulerServiceSettingsIdSetId(id);

    }
	#endregion Navigation Properties

		#region Ctors and Init

		/// <summary>
		/// Initializes a new instance of SchedulerServiceSettingsLogVerbosity class.
		/// </summary>
		public SchedulerServiceSettingsLogVerbosity()
		{
			// The inner object must exist before the property setters below run, because each
			// setter reads innerObj.Immutable.
			innerObj = new InnerSchedulerServiceSettingsLogVerbosity();
			// These defaults match the DefaultValue attributes on the properties. Keep both in
			// step when a default changes.
			ID = default(Guid);
			CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = "";
			LogVerbosityAuditActivity = AuditActivityLogVerbosityEnum.Basic;
			LogVerbosityAuditSecurity = AuditActivityLogVerbosityEnum.Basic;
			LogVerbosityService = ServiceLogVerbosityEnum.Info;
			LogVerbosityApplication = ServiceLogVerbosityEnum.Info;
			LogVerbosityAudit = ServiceLogVerbosityEnum.Info;
			LogVerbosityPerformance = ServiceLogVerbosityEnum.Info;
			LogVerbositySecurity = ServiceLogVerbosityEnum.Info;
			LogVerbositySystem = ServiceLogVerbosityEnum.Info;
			LogVerbosityTaskExecution = ServiceLogVerbosityEnum.Info;
		}

		/// <summary>
		/// Initializes a new instance of SchedulerServiceSettingsLogVerbosity class from an existing object.
		/// </summary>
		public SchedulerServiceSettingsLogVerbosity(IRepositoryObject repositoryObject): this(false)
		{
			// The chain runs this() first for the defaults, then Init(false), then this copy.
			// Values from repositoryObject therefore overwrite the defaults.
			Copy(repositoryObject, this);
		}

		/// <summary>
		/// Initializes a new instance of SchedulerServiceSettingsLogVerbosity class
		/// </summary>
		public SchedulerServiceSettingsLogVerbosity(bool populateExtensively): this()
		{
            // The populateExtensively argument is not passed on. Init is always called with false
            // here.
            Init(false);
        }

		/// <summary>
		/// Copies values from an existing object.
		/// </summary>
		public void CopyFrom(SchedulerServiceSettingsLogVerbosity source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			// The copy is written into this instance instead of a new one. Passing true maps to a
			// depth of -1 for both references and children, and false maps to 0.
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}

		/// <summary>
		/// Gets a copy of the SchedulerServiceSettingsLogVerbosity object.
		/// All scalar type properties are included in the result.
		/// <br />Additional settings for inclusion of standard properties, references and children follow.
		/// </summary>
		public SchedulerServiceSettingsLogVerbosity GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			// The boolean is turned into the same -1 or 0 depth pair that CopyFrom uses.
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		/// <summary>
		/// Gets a copy of the SchedulerServiceSettingsLogVerbosity object.
		/// All scalar type properties are included in the result.
		/// <br />Additional settings for inclusion of standard properties, references and children follow.
		/// </summary>
		public SchedulerServiceSettingsLogVerbosity GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			// Each call gets a fresh ModelInstanceCache, so no instances are shared between
			// separate copy calls.
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
		}

		/// <summary>
		/// internal method with ModelInstanceCache
		/// </summary>
		internal SchedulerServiceSettingsLogVerbosity GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, SchedulerServiceSettingsLogVerbosity target = null)
		{
			// If a target is given, it is filled in place. Standard properties are left untouched
			// unless includeStandardProperties is true.
			var ret = target ?? new SchedulerServiceSettingsLogVerbosity();
			if (includeStandardProperties)
			{
				ret.ID = ID;
				ret.CreatedDate = CreatedDate;
				ret.ModifiedDate = ModifiedDate;
				ret.ModifiedByUserName = ModifiedByUserName;
			}
			ret.LogVerbosityAuditActivity = LogVerbosityAuditActivity;
			ret.LogVerbosityAuditSecurity = LogVerbosityAuditSecurity;
			ret.LogVerbosityService = LogVerbosityService;
			ret.LogVerbosityApplication = LogVerbosityApplication;
			ret.LogVerbosityAudit = LogVerbosityAudit;
			ret.LogVerbosityPerformance = LogVerbosityPerformance;
			ret.LogVerbositySecurity = LogVerbositySecurity;
			ret.LogVerbositySystem = LogVerbositySystem;
			ret.LogVerbosityTaskExecution = LogVerbosityTaskExecution;

			// The parent reference is always cleared. A scalar copy is never attached to the
			// source's SchedulerServiceSettings, whatever the depth arguments are.
			ret.SchedulerServiceSettings = null;

			return ret;
		}

		/// <summary>
		/// Gets a full copy of the SchedulerServiceSettingsLogVerbosity object.
		/// Standard properties, scalar type properties and the related settings are included in the result.
		/// </summary>
		public SchedulerServiceSettingsLogVerbosity GetFullCopy()
		{
			// Unlike GetScalarCopy, this keeps ID, the dates and the same SchedulerServiceSettings
			// instance. The parent is shared by reference, not copied.
			return new SchedulerServiceSettingsLogVerbosity {
				ID = this.ID,
				CreatedDate = this.CreatedDate,
				ModifiedDate = this.ModifiedDate,
				ModifiedByUserName = this.ModifiedByUserName,
				LogVerbosityAuditActivity = this.LogVerbosityAuditActivity,
				LogVerbosityAuditSecurity = this.LogVerbosityAuditSecurity,
				LogVerbosityService = this.LogVerbosityService,
				LogVerbosityApplication = this.LogVerbosityApplication,
				LogVerbosityAudit = this.LogVerbosityAudit,
				LogVerbosityPerformance = this.LogVerbosityPerformance,
				LogVerbositySecurity = this.LogVerbositySecurity,
				LogVerbositySystem = this.LogVerbositySystem,
				LogVerbosityTaskExecution = this.LogVerbosityTaskExecution,
				SchedulerServiceSettings = this.SchedulerServiceSettings
			};
		}

    public SchedulerServiceSettingsLogVerbosity ToImmutable(ICachedEntity cache, bool includeNavigational=true)
    {
      // An already immutable object is returned as is, not copied. Callers may get back the very
      // same instance.
      if (innerObj.Immutable){return this;}
      // A cache must come from the argument or from this object. If neither is set, the method
      // throws before anything is built.
      if (cache == null&&_cache==null){
        throw InMemoryMissingCacheObjectException("SchedulerServiceSettingsLogVerbosity");
      }
  	  var ret = new SchedulerServiceSettingsLogVerbosity();
      ret.innerObj = new InnerSchedulerServiceSettingsLogVerbosity();
      // The cache passed in takes precedence over the one already held by this object.
      ret.innerObj._cache=cache ?? this._cache;
			// These go through the setters. That is harmless here because ret is still mutable, so
			// no copy-on-write happens yet.
			ret.ID = ID;
			ret.CreatedDate = CreatedDate;
			ret.ModifiedDate = ModifiedDate;
			ret.ModifiedByUserName = ModifiedByUserName;
			// The remaining values are written straight to the inner object, skipping the setter
			// checks.
			ret.innerObj.LogVerbosityAuditActivity = LogVerbosityAuditActivity;
			ret.innerObj.LogVerbosityAuditSecurity = LogVerbosityAuditSecurity;
			ret.innerObj.LogVerbosityService = LogVerbosityService;
			ret.innerObj.LogVerbosityApplication = LogVerbosityApplication;
			ret.innerObj.LogVerbosityAudit = LogVerbosityAudit;
			ret.innerObj.LogVerbosityPerformance = LogVerbosityPerformance;
			ret.innerObj.LogVerbositySecurity = LogVerbositySecurity;
			ret.innerObj.LogVerbositySystem = LogVerbositySystem;
			ret.innerObj.LogVerbosityTaskExecution = LogVerbosityTaskExecution;
      if (includeNavigational)
      {
      if (!innerObj.Immutable)
      {        
        // Only the parent's key is kept, not the object itself. If the parent is null,
        // SchedulerServiceSettingsId keeps its default value.
        if (this.SchedulerServiceSettings != null)
            ret.innerObj.SchedulerServiceSettingsId=this.SchedulerServiceSettings.ID;
      }
      else
      {
        ret.innerObj.SchedulerServiceSettingsId=innerObj.SchedulerServiceSettingsId;
      }
      }
      // The flag is set last. Setting it earlier would make the setter calls above replace
      // ret.innerObj with a mutable copy.
      ret.innerObj.Immutable = true;

		return ret;
    }


        public SchedulerServiceSettingsLogVerbosity ToMutable()
    {
      if (!innerObj.Immutable){return this;}
      // The result is a new wrapper around a mutable copy. The immutable original and any other
      // wrappers sharing it stay unchanged.
      return new SchedulerServiceSettingsLogVerbosity { innerObj = innerObj.ToMutable() };
    }

  public SchedulerServiceSettingsLogVerbosity GetCopyFromCache()
    {
			var ret = new SchedulerServiceSettingsLogVerbosity();
    // The new wrapper shares the same inner object. If that object is immutable, a later setter
    // call swaps in a copy, so the cached data is unaffected. If it is mutable, writes through
    // either wrapper are visible in both.
    ret.innerObj = innerObj;
    return ret;
    }


		/// <summary>
		/// Copies the related objects of an existing SchedulerServiceSettingsLogVerbosity object to the current SchedulerServiceSettingsLogVerbosity object.
		/// </summary>
		public void CopyNavigationalProperties(object source)
		{
		if (source!=null)
		{
			// A null source is ignored. A source of any other type fails at this cast.
			var src = (SchedulerServiceSettingsLogVerbosity)source;
			// The parent is copied by reference, not duplicated.
			this.SchedulerServiceSettings = src.SchedulerServiceSettings;
		}
		}





    /// <summary>
    /// Synchronizes SchedulerServiceSettingsLogVerbosity with cache, on any changes in collections.
    /// </summary>
    /// <param name="syncActionType">Describes the type of cache sync action. </param>
    public void SyncRelatedCache(SyncActionType syncActionType)
    {
          // Syncing is only allowed on immutable cached objects. Mutable objects throw before the
          // cache is checked.
          if (!innerObj.Immutable){throw new Exception("Invalid operation. SyncRelatedCache for SchedulerServiceSettingsLogVerbosity is only for cached objects.");}
          if (_cache==null){throw new Exception("Object not in cache.");}


    }
    #endregion Other

		/// <summary>
		/// Creates/caches and relates a child-side object for SchedulerServiceSettingsLogVerbosity.
		/// </summary>
		public void CacheChildRelation(object entityObject, ICachedEntity cache, Interfaces.SyncActionType syncActionType, object dbObject)
		{
		}
		#region AbstractRepositoryObject members

		/// <summary>
		/// Method for quering entity's foreign keys.
		/// </summary>
		/// <returns>Entity's foreign keys.</returns>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			// This type reports no foreign keys by property name. Every name gives Guid.Empty.
			return Guid.Empty;
		}

		/// <summary>
		/// Gets all related Security Entities.
		/// </summary>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			// A new empty list is returned on every call, so no related security entities are
			// reported.
			return new List<Tuple<Type, Guid>>();
		}

		/// <summary>
		/// Method for getting property values.
		/// </summary>
		/// <returns>Property values.</returns>
		public override IDictionary<string, string> GetPropertyValues()
		{
			var dict = new Dictionary<string, string>();
			dict.Add("ID", ID.ToString());
			// The dates are written with microsecond precision in the sortable
			// yyyyMMddTHHmmss.ffffff form, independent of culture.
			dict.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			dict.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			// A null user name is stored as an empty string, so the dictionary never holds null
			// values.
			dict.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
			return dict;
		}

		/// <summary>
		/// Gets foreign key of an object related to a single reference.
		/// </summary>
		/// <returns>Foreign key of the related object.</returns>
		public override Guid GetSingleReferenceID(string referenceName)
		{
			// Every reference name gives Guid.Empty, including the SchedulerServiceSettings
			// reference.
			return Guid.Empty;
		}
		/// <summary>
		/// Initializes all declared optional properties.
		/// </summary>
		public override void Init(bool initOptional)
		{
		}
		#endregion

		#region IEquatable Overrides

		/// <summary>
		/// Compares current SchedulerServiceSettingsLogVerbosity object to another one.
		/// </summary>
		/// <returns>'true' if both objects are equal</returns>
		public override bool Equals(object obj)
		{
			var other  = obj as SchedulerServiceSettingsLogVerbosity;
			// Equality covers the base comparison and the nine verbosity values only. The
			// SchedulerServiceSettings reference is not compared.
			return other != null && 
			      base.Equals(other) && 
			      LogVerbosityAuditActivity.Equals(other.LogVerbosityAuditActivity) && 
			      LogVerbosityAuditSecurity.Equals(other.LogVerbosityAuditSecurity) && 
			      LogVerbosityService.Equals(other.LogVerbosityService) && 
			      LogVerbosityApplication.Equals(other.LogVerbosityApplication) && 
			      LogVerbosityAudit.Equals(other.LogVerbosityAudit) && 
			      LogVerbosityPerformance.Equals(other.LogVerbosityPerformance) && 
			      LogVerbositySecurity.Equals(other.LogVerbositySecurity) && 
			      LogVerbositySystem.Equals(other.LogVerbositySystem) && 
			      LogVerbosityTaskExecution.Equals(other.LogVerbosityTaskExecution);
		}

		/// <summary>
		/// Calculated the object's hash code.
		/// </summary>
		public override int GetHashCode()
		{
			// Multiplication binds tighter than XOR, so each value is multiplied by 397 on its own
			// and then XORed into the result. Two fields with the same value cancel out: x*397 ^
			// x*397 = 0. The parent reference is left out, matching Equals.
			return base.GetHashCode() ^ 
			      LogVerbosityAuditActivity.GetHashCode() * 397 ^ 
			      LogVerbosityAuditSecurity.GetHashCode() * 397 ^ 
			      LogVerbosityService.GetHashCode() * 397 ^ 
			      LogVerbosityApplication.GetHashCode() * 397 ^ 
			      LogVerbosityAudit.GetHashCode() * 397 ^ 
			      LogVerbosityPerformance.GetHashCode() * 397 ^ 
			      LogVerbositySecurity.GetHashCode() * 397 ^ 
			      LogVerbositySystem.GetHashCode() * 397 ^ 
			      LogVerbosityTaskExecution.GetHashCode() * 397;
		}
		#endregion IEquatable Overrides

		#region Validator Definition

		/// <summary>
		/// Determines if the specified object is valid according to the given validator.
		/// </summary>
		/// <param name="validator">The validator to use.</param>
		/// <param name="operation">The operation intent to validate for.</param>
		/// <param name="brokenRules">A dictionary for the reason for any failure.</param>
		/// <returns><c>true</c> if the specified object is valid otherwise, <c>false</c>.</returns>
		public bool Validate(IValidator<SchedulerServiceSettingsLogVerbosity> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			// A missing validator is treated as a caller error, not as a failed validation.
			if (validator == null)
			{
				throw new ArgumentNullException("validator");
			}
			// brokenRules is set only by the validator. Its content on success depends on the
			// validator used.
			return validator.IsValid(this, operation, out brokenRules);
		}

		/// <summary>
		/// Generates a new Id for the object.
		/// </summary>
		public override void Identify()
		{
			base.Identify();
		}

		/// <summary>
		/// Modifies one of the standard dates of the object.
		/// </summary>
		/// <param name="modifyDate">Value of the specified date.</param>
		/// <param name="modifyDateFlag">Indicates which date property should be modified.</param>
		public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
		{
			base.ModifyDate(modifyDate, modifyDateFlag);
		}

		/// <summary>
		/// Modifies the ModifiedByUserName of the object.
		/// </summary>
		/// <param name="modifiedByUserName">The new user name for modification.</param>
		public override void ModifyUserName(string modifiedByUserName)
		{
			base.ModifyUserName(modifiedByUserName);
		}
		#endregion Validator Definition

		/// <summary>
		/// This type has no single child or reference to rebuild, so the call does nothing.
		/// </summary>
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
		}

		}
}
