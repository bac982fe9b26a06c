/*
 * Wraps an InnerExternalProgramTaskOperational that holds all state: the audit fields, an optional
 * LastExecutionResult, NextExecution and a navigational list of ExternalProgramTasks. Every
 * property setter writes to the inner object, first switching to innerObj.ToMutable() when the
 * current one is marked Immutable. ToImmutable produces the cached form, which is bound to an
 * ICachedEntity and stores related objects as IDs, and ToMutable turns it back. GetScalarCopy
 * copies values and follows the reference to the depth it is given. SyncRelatedCache keeps the
 * cached ExecutionResult's back-link ID list in step with this object.
 */
namespace Repository.Domain.Model
{
  using System;
  using global::Repository.Domain.Attributes;
  using System.ComponentModel.DataAnnotations;
  using Garvovex.Sense.ExtendedFramework;
  using Garvovex.Sense.ExtendedFramework.Attributes;
  using global::Repository.Domain.Validation;
  using System.ComponentModel;
  using System.Collections.Generic;
  using System.Runtime.Serialization;
  using System.Linq.Expressions;
  using System.Globalization;
  using System.ComponentModel.DataAnnotations.Schema;
  using Garvovex.Sense.ExtendedFramework.Extensions;
  using Repository;
  using System.Data.Entity;
  using global::Repository.Domain.Model.Interfaces;
  using Garvovex.RulesEngine.Interfaces;
  using System.Linq;
  [DataContract]
  [BaseObjectType(typeof(ITaskOperational))]
  [Resource(Name = nameof(ExternalProgramTaskOperational), FullName="ExternalProgramTaskOperational", Operations = Operations.All)]
  [AllowedSecurityActions(15)]
  public class ExternalProgramTaskOperational : AbstractRepositoryRootObject, ICopyable<ExternalProgramTaskOperational>, IValidatable<ExternalProgramTaskOperational>, ITaskOperational, IResourceObject, IRebuildableEntity
  {
    private InnerExternalProgramTaskOperational innerObj;
    /// <summary>
    /// Reads and writes the cache handle on the inner object, so wrappers that share one inner
    /// object also share its cache.
    /// </summary>
    private ICachedEntity _cache { get {
				return innerObj._cache;
			}	set {
				innerObj._cache = value;
			}	}
    /// <summary>
    /// Throws only when the current inner object is flagged Immutable; the property setters never
    /// call it.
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
    [DataMember(Name="id")]
    public override Guid ID
    {
      get { return innerObj.ID; }
      set 
      {
				// This pattern repeats in every setter: the wrapper is pointed at the result of
				// innerObj.ToMutable() before writing, so the Immutable inner object is not
				// written to. The null branch only matters if a setter runs before the constructor
				// has assigned innerObj.
				if (innerObj == null)
				{
					innerObj = new InnerExternalProgramTaskOperational();
				}
				else if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

        innerObj.ID = value;
      }
    }
    [Required]
    [StandardProperty]
    [DataMember(Name="createdDate")]
    [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
    public override System.DateTime CreatedDate
    {
      get { return innerObj.CreatedDate; }
      set 
      {
				if (innerObj == null)
				{
					innerObj = new InnerExternalProgramTaskOperational();
				}
				else if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

        innerObj.CreatedDate = value;
      }
    }
    [Required]
    [StandardProperty]
    [DataMember(Name="modifiedDate")]
    [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
    public override System.DateTime ModifiedDate
    {
      get { return innerObj.ModifiedDate; }
      set 
      {
				if (innerObj == null)
				{
					innerObj = new InnerExternalProgramTaskOperational();
				}
				else if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

        innerObj.ModifiedDate = value;
      }
    }
    [Required]
    [StandardProperty]
    [MaxLength]
    [DataMember(Name="modifiedByUserName")]
    [DefaultValue("")]
    public override System.String ModifiedByUserName
    {
      get { return innerObj.ModifiedByUserName; }
      set 
      {
				if (innerObj == null)
				{
					innerObj = new InnerExternalProgramTaskOperational();
				}
				else if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

        innerObj.ModifiedByUserName = value;
      }
    }
        /// <summary>
        /// Unlike the property setters, this and the two ExternalProgramTasksIds methods below
        /// forward straight to the current inner object without checking or replacing it when it is
        /// Immutable.
        /// </summary>
        public void LastExecutionResultIdSetId(Guid id)
        {
            innerObj.LastExecutionResultIdSetId(id);
        }
    [Reference]
    [IsOptional]
    [InCondensed]
    [DataMember(Name="lastExecutionResult")]
    public virtual global::Repository.Domain.Model.ExecutionResult LastExecutionResult
    {
      get { return innerObj.LastExecutionResult; }
      set 
      {
				if (innerObj == null)
				{
					innerObj = new InnerExternalProgramTaskOperational();
				}
				else if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

        innerObj.LastExecutionResult = value;
      }
    }
    [IsOptional]
    [InCondensed]
    [DataMember(Name="nextExecution")]
    [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
    public virtual System.DateTime NextExecution
    {
      get { return innerObj.NextExecution; }
      set 
      {
				if (innerObj == null)
				{
					innerObj = new InnerExternalProgramTaskOperational();
				}
				else if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

        innerObj.NextExecution = value;
      }
    }
    [Navigational]
    public virtual System.Collections.Generic.List<global::Repository.Domain.Model.ExternalProgramTask> ExternalProgramTasks
    {
      get { return innerObj.ExternalProgramTasks; }
      set 
      {
				if (innerObj == null)
				{
					innerObj = new InnerExternalProgramTaskOperational();
				}
				else if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

        innerObj.ExternalProgramTasks = value;
      }
    }
        public void ExternalProgramTasksIdsAddId(Guid id)
        {
            innerObj.ExternalProgramTasksIdsAddId(id);
        }
        public void ExternalProgramTasksIdsDeleteId(Guid id)
        {
            innerObj.ExternalProgramTasksIdsDeleteId(id);
        }
    public ExternalProgramTaskOperational () : base()
    {
      // innerObj has to exist before the defaults below are assigned, because the getters read it
      // without a null check.
      innerObj = new InnerExternalProgramTaskOperational();
      this.ID = default(Guid);
      this.CreatedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
      this.ModifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
      this.ModifiedByUserName = "";
      this.NextExecution = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
      this.ExternalProgramTasks = new List<global::Repository.Domain.Model.ExternalProgramTask>();
    }
    public ExternalProgramTaskOperational(IRepositoryObject repositoryObject) : this(false)
    {
      // Chains through this(false), so all defaults are in place before base.Copy fills values
      // from the other repository object.
      base.Copy(repositoryObject, this);
    }
    public ExternalProgramTaskOperational(bool populateExtensively) : this()
    {
      // Init is empty in this class, so only populateExtensively changes the result, by attaching
      // a new, empty ExecutionResult.
      Init(false);
      if (populateExtensively)
      {
        this.LastExecutionResult = new global::Repository.Domain.Model.ExecutionResult();
      }
    }
    public void CopyFrom(ExternalProgramTaskOperational source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
    {
      var instanceCache = new ModelInstanceCache();
      // Copies from source into this object. A depth of -1 never falls to zero when it is
      // decremented, so the reference chain is followed without a limit; a depth of 0 leaves
      // LastExecutionResult null.
      source.GetScalarCopy(instanceCache, includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
    }
    public ExternalProgramTaskOperational GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
    {
      return GetScalarCopy(includeStandardProperties, (includeRefsAndChildren ? -1 : 0), (includeRefsAndChildren ? -1 : 0));
    }
    public ExternalProgramTaskOperational GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
    {
      return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
    }
    internal ExternalProgramTaskOperational GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, ExternalProgramTaskOperational target = null)
    {
			var o = target ?? new ExternalProgramTaskOperational();
      if (includeStandardProperties)
      {
        o.ID = this.ID;
        o.CreatedDate = this.CreatedDate;
        o.ModifiedDate = this.ModifiedDate;
        o.ModifiedByUserName = this.ModifiedByUserName;
      }
      o.NextExecution = this.NextExecution;
      // With refDepth 1, the ExecutionResult copy receives depth 0 and so gets no references of
      // its own. The shared instanceCache lets an object that is reached twice be copied into one
      // target instance.
      o.LastExecutionResult = refDepth == 0
        ? null
        : instanceCache.GetOrAdd(this.LastExecutionResult, dst => 
        {
          this.LastExecutionResult?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst);
        });
      // Whatever childDepth is, the task list is always replaced with a new empty list.
      o.ExternalProgramTasks = new List<global::Repository.Domain.Model.ExternalProgramTask>();
      return o;
    }
    public ExternalProgramTaskOperational GetFullCopy()
    {
      // The object initializer runs the parameterless constructor first, then overwrites the
      // defaults. LastExecutionResult, the task list and Privileges are handed over as the same
      // instances; no new objects are built for them.
      var o = new ExternalProgramTaskOperational
      {
        ID = this.ID,
        CreatedDate = this.CreatedDate,
        ModifiedDate = this.ModifiedDate,
        ModifiedByUserName = this.ModifiedByUserName,
        LastExecutionResult = this.LastExecutionResult,
        NextExecution = this.NextExecution,
        ExternalProgramTasks = this.ExternalProgramTasks,
        Privileges = this.Privileges
      };
      return o;
    }
    public ExternalProgramTaskOperational ToImmutable(ICachedEntity cache, bool includeNavigational = true)
    {
      // An object that is already in cached form is returned as it is, so the cache argument and
      // includeNavigational are then ignored.
      if (this.innerObj.Immutable)
      {
        return this;
      }
      if (cache == null && this._cache == null)
      {
        throw InMemoryMissingCacheObjectException("ExternalProgramTaskOperational");
      }
      var copy = new ExternalProgramTaskOperational();
      // Replaces the inner object made by the constructor so that the cache can be attached before
      // any fields are set.
      copy.innerObj = new InnerExternalProgramTaskOperational();
      copy.innerObj._cache = (cache ?? _cache);
      copy.ID = this.ID;
      copy.CreatedDate = this.CreatedDate;
      copy.ModifiedDate = this.ModifiedDate;
      copy.ModifiedByUserName = this.ModifiedByUserName;
			if (!this.innerObj.Immutable)
			{
        if (this.LastExecutionResult != null)
        {
          // In cached form, references are kept as IDs only; when there is no LastExecutionResult,
          // no ID is assigned.
          copy.innerObj.LastExecutionResultId = this.LastExecutionResult.ID;
        }
			}
			else
			{
				copy.innerObj.LastExecutionResultId = this.innerObj.LastExecutionResultId;
			}
      copy.innerObj.NextExecution = this.NextExecution;
      // The ID list is always created, so a copy made without navigational data has an empty list
      // rather than none.
      copy.innerObj.ExternalProgramTasksIds = new List<Guid>();
      if (includeNavigational)
      {
				if (!this.innerObj.Immutable)
				{
          if (this.ExternalProgramTasks != null)
          {
            copy.innerObj.ExternalProgramTasksIds.AddRange(
              from x in this.ExternalProgramTasks
              select x.ID);
          }
				}
				else
				{
					copy.innerObj.ExternalProgramTasksIds.AddRange(this.innerObj.ExternalProgramTasksIds);
				}
      }
      // The flag is set last, because the setters used above would swap an Immutable inner object
      // for a mutable one before writing.
      copy.innerObj.Immutable = true;
      return copy;
    }
    public ExternalProgramTaskOperational ToMutable()
    {
      if (!this.innerObj.Immutable)
      {
        return this;
      }
      var copy = new ExternalProgramTaskOperational();
      // Returns a new wrapper around whatever the inner object's ToMutable returns, so the cached
      // wrapper itself keeps its immutable state.
      copy.innerObj = this.innerObj.ToMutable();
      return copy;
    }

    public ExternalProgramTaskOperational GetCopyFromCache()
		{
			var o = new ExternalProgramTaskOperational();
			// Both wrappers point at the same inner object. A setter on either one switches only
			// that wrapper to a mutable inner object while the shared one is Immutable.
			o.innerObj = this.innerObj;
			return o;
		}

    public void CopyNavigationalProperties(object source)
    {
      if (source != null)
      {
        // A non-null source of any other type throws InvalidCastException at this cast; a null
        // source changes nothing.
        ExternalProgramTaskOperational src = (ExternalProgramTaskOperational) source;
        this.ExternalProgramTasks = src.ExternalProgramTasks;
      }
    }
    public void SyncRelatedCache(SyncActionType syncActionType)
    {
      if (!this.innerObj.Immutable)
      {
        throw new Exception("Invalid operation. SyncRelatedCache for ExternalProgramTaskOperational is only for cached objects.");
      }
      if (this._cache == null)
      {
        throw new Exception("Object not in cache.");
      }
      // The related ExecutionResult is looked up by its stored ID. If the cache does not hold it,
      // nothing is updated, and action types other than Add and Delete are ignored.
      var ExecutionResult = this._cache.Get<ExecutionResult>(this.innerObj.LastExecutionResultId);
      if (ExecutionResult != null)
      {
        if (syncActionType == SyncActionType.Add)
        {
          ExecutionResult.ExternalProgramTaskOperationalsIdsAddId(this.ID);
        }
        else if (syncActionType == SyncActionType.Delete)
        {
          ExecutionResult.ExternalProgramTaskOperationalsIdsDeleteId(this.ID);
        }
      }
    }
    public void CacheChildRelation(object entityObject, global::Repository.Domain.Model.Interfaces.ICachedEntity cache, global::Repository.Domain.Model.Interfaces.SyncActionType syncActionType, object dbObject)
    {
    }
    public override System.Guid GetRelatedObjectID(string propertyName)
    {
      // Only the exact, case-sensitive name "LastExecutionResult" is recognised; any other name,
      // or a missing reference, yields Guid.Empty.
      if (propertyName == "LastExecutionResult" && LastExecutionResult != null)
      {
        return LastExecutionResult.ID;
      }
      return System.Guid.Empty;
    }
    public override System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>> GetSecurityRelatedEntities()
    {
      // Always an empty list: this entity reports no related entities for security checks.
      return new System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>>();
    }
    public override System.Collections.Generic.IDictionary<string, string> GetPropertyValues()
    {
      var result = new System.Collections.Generic.Dictionary<string, string>();
      result.Add("ID", ID.ToString());
      // The custom format gives the date as eight digits, a literal T, then hour, minute and
      // second as six digits, a dot and six fractional-second digits, so values sort correctly as
      // text.
      result.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
      result.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
      // A null user name is reported as an empty string instead of causing a
      // NullReferenceException.
      result.Add("ModifiedByUserName", ModifiedByUserName != null ? ModifiedByUserName.ToString() : string.Empty);
      result.Add("NextExecution", NextExecution.ToString("yyyyMMddTHHmmss.ffffff"));
      result.Add("LastExecutionResult.ID", LastExecutionResult != null ? LastExecutionResult.ID.ToString() : string.Empty);
      return result;
    }
    public override System.Guid GetSingleReferenceID(string referenceName)
    {
      // Same result as GetRelatedObjectID, except that a null referenceName throws
      // NullReferenceException from the Equals call.
      if (referenceName.Equals("LastExecutionResult") && LastExecutionResult != null)
      {
        return LastExecutionResult.ID;
      }
      return System.Guid.Empty;
    }
    /// <summary>
    /// Empty override, so initOptional has no effect for this type.
    /// </summary>
    public override void Init(bool initOptional)
		{
		}
    public override bool Equals(object obj)
    {
      var objAsInstance = obj as ExternalProgramTaskOperational;
      // Apart from what base.Equals checks, only NextExecution is compared; LastExecutionResult
      // and the task list are not.
      return objAsInstance != null 
        && base.Equals(objAsInstance) 
        && this.NextExecution.Equals(objAsInstance.NextExecution);
    }
    public override int GetHashCode()
    {
      // Multiplication binds tighter than XOR, so this is base hash XOR (NextExecution hash *
      // 397). It uses the same fields that Equals compares, which keeps equal objects' hash codes
      // equal.
      return base.GetHashCode() ^ this.NextExecution.GetHashCode() * 397;
    }
		public bool Validate
		(
			IValidator<ExternalProgramTaskOperational> validator,
			ValidatorPersistenceOperation operation,
			out IEnumerable<IBrokenRule> brokenRules
		)
		{
			// A null validator is rejected here, before any rules run; otherwise the result and
			// the broken rules come straight from the validator.
			if (validator == null) throw new ArgumentNullException(nameof(validator));
			return validator.IsValid(this, operation, out brokenRules);
		}
      public override void Identify()
      {
        base.Identify();
      }
      public override void ModifyDate(System.DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
      {
        base.ModifyDate(modifyDate, modifyDateFlag);
      }
      public override void ModifyUserName(System.String modifiedByUserName)
      {
        base.ModifyUserName(modifiedByUserName);
      }
    void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
    {
      // Invariant lower-casing makes the name match whatever its casing; any other property name
      // is silently ignored.
      propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);

      if (propertyName == "lastexecutionresult")
        {
          // Goes through the setter, so a cached object switches to a mutable inner object. A null
          // value clears the reference, and an object of the wrong type throws
          // InvalidCastException.
          LastExecutionResult = (global::Repository.Domain.Model.ExecutionResult)singleChildOrRef;
        }

    }
  }
}
