/*
 * Wraps a usage record (session ID, host name, node configuration ID, start and latest-activity
 * times, plus one LicenseProfessionalAccessType reference) around a private inner object that
 * holds all values, an Immutable flag and a cache. Setters work copy-on-write, so a cached
 * snapshot turns into a private mutable copy when written. ToImmutable builds a cache-bound
 * snapshot that keeps only the reference's ID, and ToMutable goes back. SyncRelatedCache then uses
 * that stored ID to update the referenced type's list of usage IDs. The copy methods share one
 * depth-driven worker, and Equals and GetHashCode cover the scalar fields.
 */
using Newtonsoft.Json;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;

namespace Repository.Domain.Model
{
  /// <summary>
  /// The XOR with Operations.Add clears the Add flag from Operations.All. LicenseUserAccessGroup
  /// keeps Operations.All unchanged.
  /// </summary>
  [DataContract]
  [BaseObjectType(typeof(ILicenseAccessUsage))]
  [Resource(Name = "ProfessionalAccessUsage", FullName = "License.ProfessionalAccessUsage", Operations = Operations.All ^ Operations.Add)]
  [AllowedSecurityActions(15L)]
  public class LicenseProfessionalAccessUsage : AbstractRepositoryRootObject, ICopyable<LicenseProfessionalAccessUsage>, IValidatable<LicenseProfessionalAccessUsage>, ILicenseAccessUsage, IRebuildableEntity
  {
    /// <summary>
    /// Holds every property value plus the Immutable flag and cache. The wrapper keeps no other
    /// state, so two wrappers sharing one inner object see the same values.
    /// </summary>
    private InnerLicenseProfessionalAccessUsage innerObj;

    /// <summary>
    /// Goes straight through innerObj, so it throws NullReferenceException while innerObj is null.
    /// ToImmutable and SyncRelatedCache read it.
    /// </summary>
    private ICachedEntity _cache
    {
      get
      {
        return this.innerObj._cache;
      }
      set
      {
        this.innerObj._cache = value;
      }
    }

    /// <summary>
    /// Throws for an immutable inner object. The property setters do not call this; they replace
    /// the immutable inner object with a mutable one instead.
    /// </summary>
    public void CheckIsMutable()
    {
      if (this.innerObj.Immutable)
        throw new InvalidOperationException("Immutable object is not abled to be updated.");
    }

    [Key]
    [InCondensed]
    [StandardProperty]
    [DataMember(Name = "id")]
    public override Guid ID
    {
      // Getters do not check innerObj for null. Every constructor creates it before any getter can
      // run.
      get
      {
        return this.innerObj.ID;
      }
      // Every setter in this class takes the same three steps: create a missing inner object,
      // replace an immutable inner object with its ToMutable result, then assign. Writing to a
      // cached snapshot therefore gives this wrapper a mutable inner object instead of throwing.
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerLicenseProfessionalAccessUsage();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.ID = value;
      }
    }

    [Required]
    [StandardProperty]
    [DataMember(Name = "createdDate")]
    [DefaultValue(typeof (DateTime), "01/01/1753 00:00:00")]
    public override DateTime CreatedDate
    {
      get
      {
        return this.innerObj.CreatedDate;
      }
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerLicenseProfessionalAccessUsage();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.CreatedDate = value;
      }
    }

    [Required]
    [StandardProperty]
    [DataMember(Name = "modifiedDate")]
    [DefaultValue(typeof (DateTime), "01/01/1753 00:00:00")]
    public override DateTime ModifiedDate
    {
      get
      {
        return this.innerObj.ModifiedDate;
      }
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerLicenseProfessionalAccessUsage();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.ModifiedDate = value;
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
        return this.innerObj.ModifiedByUserName;
      }
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerLicenseProfessionalAccessUsage();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.ModifiedByUserName = value;
      }
    }

    [Required]
    [MaxLength]
    [DataMember(Name = "sessionID")]
    [DefaultValue("")]
    public virtual string SessionID
    {
      get
      {
        return this.innerObj.SessionID;
      }
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerLicenseProfessionalAccessUsage();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.SessionID = value;
      }
    }

    /// <summary>
    /// Forwards straight to the inner object. Unlike the setters, it neither creates a missing
    /// inner object nor replaces an immutable one.
    /// </summary>
    public void ProfessionalAccessTypeIdSetId(Guid id)
    {
      this.innerObj.ProfessionalAccessTypeIdSetId(id);
    }

    /// <summary>
    /// ToImmutable keeps only this reference's ID, and SyncRelatedCache reads that ID back from the
    /// cache.
    /// </summary>
    [Reference]
    [DataMember(Name = "professionalAccessType")]
    public virtual LicenseProfessionalAccessType ProfessionalAccessType
    {
      get
      {
        return this.innerObj.ProfessionalAccessType;
      }
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerLicenseProfessionalAccessUsage();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.ProfessionalAccessType = value;
      }
    }

    [IsOptional]
    [DataMember(Name = "useStartTime")]
    [DefaultValue(typeof (DateTime), "01/01/1753 00:00:00")]
    public virtual DateTime UseStartTime
    {
      get
      {
        return this.innerObj.UseStartTime;
      }
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerLicenseProfessionalAccessUsage();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.UseStartTime = value;
      }
    }

    [IsOptional]
    [DataMember(Name = "latestActivity")]
    [DefaultValue(typeof (DateTime), "01/01/1753 00:00:00")]
    public virtual DateTime LatestActivity
    {
      get
      {
        return this.innerObj.LatestActivity;
      }
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerLicenseProfessionalAccessUsage();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.LatestActivity = value;
      }
    }

    [Required]
    [MaxLength(255)]
    [DataMember(Name = "hostName")]
    [DefaultValue("")]
    public virtual string HostName
    {
      get
      {
        return this.innerObj.HostName;
      }
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerLicenseProfessionalAccessUsage();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.HostName = value;
      }
    }

    [Index]
    [IsOptional]
    [MaxLength(40)]
    [DataMember(Name = "serverNodeConfigurationId")]
    [DefaultValue("")]
    public virtual string ServerNodeConfigurationId
    {
      get
      {
        return this.innerObj.ServerNodeConfigurationId;
      }
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerLicenseProfessionalAccessUsage();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.ServerNodeConfigurationId = value;
      }
    }

    /// <summary>
    /// Creates the inner object first, then fills each value through its setter.
    /// ProfessionalAccessType is not set here.
    /// </summary>
    public LicenseProfessionalAccessUsage()
    {
      this.innerObj = new InnerLicenseProfessionalAccessUsage();
      this.ID = new Guid();
      this.CreatedDate = DateTimeUtilities.SQLMinValue;
      this.ModifiedDate = DateTimeUtilities.SQLMinValue;
      this.ModifiedByUserName = "";
      this.SessionID = "";
      this.UseStartTime = DateTimeUtilities.SQLMinValue;
      this.LatestActivity = DateTimeUtilities.SQLMinValue;
      this.HostName = "";
      this.ServerNodeConfigurationId = "";
    }

    /// <summary>
    /// Chains to the bool constructor and then the parameterless one, so the defaults and
    /// Init(false) run before the base Copy fills values from repositoryObject.
    /// </summary>
    public LicenseProfessionalAccessUsage(IRepositoryObject repositoryObject)
      : this(false)
    {
      this.Copy((object) repositoryObject, (object) this);
    }

    /// <summary>
    /// With populateExtensively true, ProfessionalAccessType starts as a new empty object rather
    /// than its inner default. Init(false) does nothing in this class.
    /// </summary>
    public LicenseProfessionalAccessUsage(bool populateExtensively)
      : this()
    {
      this.Init(false);
      if (!populateExtensively)
        return;
      this.ProfessionalAccessType = new LicenseProfessionalAccessType();
    }

    /// <summary>
    /// Writes into this instance by passing it as the worker's target. true maps to depth -1 and
    /// false to 0, as in GetScalarCopy.
    /// </summary>
    public void CopyFrom(LicenseProfessionalAccessUsage source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
    {
      source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
    }

    /// <summary>
    /// Maps the flag onto depths: false gives 0 for both (reference dropped), true gives -1.
    /// </summary>
    public LicenseProfessionalAccessUsage GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
    {
      return this.GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
    }

    public LicenseProfessionalAccessUsage GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
    {
      return this.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, (LicenseProfessionalAccessUsage) null);
    }

    /// <summary>
    /// Copies into target, or into a fresh instance when target is null. The standard properties
    /// (ID, dates, user name) are copied only on request, and scalars always. Privileges are not
    /// copied here.
    /// </summary>
    internal LicenseProfessionalAccessUsage GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, LicenseProfessionalAccessUsage target = null)
    {
      LicenseProfessionalAccessUsage professionalAccessUsage = target ?? new LicenseProfessionalAccessUsage();
      if (includeStandardProperties)
      {
        professionalAccessUsage.ID = this.ID;
        professionalAccessUsage.CreatedDate = this.CreatedDate;
        professionalAccessUsage.ModifiedDate = this.ModifiedDate;
        professionalAccessUsage.ModifiedByUserName = this.ModifiedByUserName;
      }
      professionalAccessUsage.SessionID = this.SessionID;
      professionalAccessUsage.UseStartTime = this.UseStartTime;
      professionalAccessUsage.LatestActivity = this.LatestActivity;
      professionalAccessUsage.HostName = this.HostName;
      professionalAccessUsage.ServerNodeConfigurationId = this.ServerNodeConfigurationId;
      // A refDepth of 0 sets the reference to null. Any other depth copies the referenced type
      // through the shared instanceCache, with refDepth reduced by one. Example: refDepth 1 copies
      // the type and passes 0 down; -1 passes -2 and so never reaches 0. A null source reference
      // leaves dst unfilled.
      professionalAccessUsage.ProfessionalAccessType = refDepth == 0 ? (LicenseProfessionalAccessType) null : instanceCache.GetOrAdd<LicenseProfessionalAccessType>(this.ProfessionalAccessType, (Action<LicenseProfessionalAccessType>) (dst =>
      {
        LicenseProfessionalAccessType professionalAccessType = this.ProfessionalAccessType;
        if (professionalAccessType == null)
          return;
        professionalAccessType.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst);
      }));
      return professionalAccessUsage;
    }

    /// <summary>
    /// Copies every property and Privileges. ProfessionalAccessType is assigned as the same object,
    /// not a copy.
    /// </summary>
    public LicenseProfessionalAccessUsage GetFullCopy()
    {
      return new LicenseProfessionalAccessUsage()
      {
        ID = this.ID,
        CreatedDate = this.CreatedDate,
        ModifiedDate = this.ModifiedDate,
        ModifiedByUserName = this.ModifiedByUserName,
        SessionID = this.SessionID,
        ProfessionalAccessType = this.ProfessionalAccessType,
        UseStartTime = this.UseStartTime,
        LatestActivity = this.LatestActivity,
        HostName = this.HostName,
        ServerNodeConfigurationId = this.ServerNodeConfigurationId,
        Privileges = this.Privileges
      };
    }

    /// <summary>
    /// Returns this if already immutable. Otherwise it needs a cache, taken from the argument first
    /// and then from the current inner object. The new snapshot stores ProfessionalAccessTypeId,
    /// which is Guid.Empty when there is no reference, instead of the object. includeNavigational
    /// is not read.
    /// </summary>
    public LicenseProfessionalAccessUsage ToImmutable(ICachedEntity cache, bool includeNavigational = true)
    {
      if (this.innerObj.Immutable)
        return this;
      if (cache == null && this._cache == null)
        throw InMemoryMissingCacheObjectException("LicenseProfessionalAccessUsage");
      return new LicenseProfessionalAccessUsage()
      {
        innerObj = new InnerLicenseProfessionalAccessUsage()
        {
          _cache = (cache ?? this._cache),
          ID = this.ID,
          CreatedDate = this.CreatedDate,
          ModifiedDate = this.ModifiedDate,
          ModifiedByUserName = this.ModifiedByUserName,
          SessionID = this.SessionID,
          ProfessionalAccessTypeId = (this.innerObj.Immutable ? this.innerObj.ProfessionalAccessTypeId : (this.ProfessionalAccessType == null ? Guid.Empty : this.ProfessionalAccessType.ID)),
          UseStartTime = this.UseStartTime,
          LatestActivity = this.LatestActivity,
          HostName = this.HostName,
          ServerNodeConfigurationId = this.ServerNodeConfigurationId,
          Immutable = true
        }
      };
    }

    /// <summary>
    /// Returns this when already mutable. Otherwise it returns a new wrapper around the inner
    /// object's ToMutable result, and the snapshot wrapper itself is left as it was.
    /// </summary>
    public LicenseProfessionalAccessUsage ToMutable()
    {
      if (!this.innerObj.Immutable)
        return this;
      return new LicenseProfessionalAccessUsage()
      {
        innerObj = this.innerObj.ToMutable()
      };
    }

    /// <summary>
    /// The new wrapper shares this inner object. While that object is mutable, writes through
    /// either wrapper show in both.
    /// </summary>
    public LicenseProfessionalAccessUsage GetCopyFromCache()
    {
      return new LicenseProfessionalAccessUsage() { innerObj = this.innerObj };
    }

    /// <summary>
    /// Returns at once for null. A non-null source of another type throws InvalidCastException at
    /// the cast, and no property is copied.
    /// </summary>
    public void CopyNavigationalProperties(object source)
    {
      if (source == null)
        return;
      LicenseProfessionalAccessUsage professionalAccessUsage = (LicenseProfessionalAccessUsage) source;
    }

    /// <summary>
    /// Only valid on an immutable snapshot with a cache, otherwise it throws. It looks up the
    /// referenced type by the stored ID and adds or removes this ID in that type's usage-ID list.
    /// Other action types, or a type missing from the cache, do nothing.
    /// </summary>
    public void SyncRelatedCache(SyncActionType syncActionType)
    {
      if (!this.innerObj.Immutable)
        throw new Exception("Invalid operation. SyncRelatedCache for LicenseProfessionalAccessUsage is only for cached objects.");
      if (this._cache == null)
        throw new Exception("Object not in cache.");
      LicenseProfessionalAccessType professionalAccessType = this._cache.Get<LicenseProfessionalAccessType>(this.innerObj.ProfessionalAccessTypeId);
      if (professionalAccessType == null)
        return;
      if (syncActionType == SyncActionType.Add)
        professionalAccessType.LicenseProfessionalAccessUsagesIdsAddId(this.ID);
      else if (syncActionType == SyncActionType.Delete)
        professionalAccessType.LicenseProfessionalAccessUsagesIdsDeleteId(this.ID);
    }

    public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
    {
    }

    /// <summary>
    /// Only the exact, case-sensitive name "ProfessionalAccessType" with a non-null reference gives
    /// an ID. Everything else gives Guid.Empty.
    /// </summary>
    public override Guid GetRelatedObjectID(string propertyName)
    {
      if (propertyName == "ProfessionalAccessType" && this.ProfessionalAccessType != null)
        return this.ProfessionalAccessType.ID;
      return Guid.Empty;
    }

    public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
    {
      return new List<Tuple<Type, Guid>>();
    }

    /// <summary>
    /// Builds a string map of all values. Dates use a fixed format string, null strings become
    /// empty, and the reference is flattened to its ID under "ProfessionalAccessType.ID", left
    /// empty when there is none.
    /// </summary>
    public override IDictionary<string, string> GetPropertyValues()
    {
      return (IDictionary<string, string>) new Dictionary<string, string>()
      {
        {
          "ID",
          this.ID.ToString()
        },
        {
          "CreatedDate",
          this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff")
        },
        {
          "ModifiedDate",
          this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff")
        },
        {
          "ModifiedByUserName",
          this.ModifiedByUserName ?? string.Empty
        },
        {
          "SessionID",
          this.SessionID ?? string.Empty
        },
        {
          "UseStartTime",
          this.UseStartTime.ToString("yyyyMMddTHHmmss.ffffff")
        },
        {
          "LatestActivity",
          this.LatestActivity.ToString("yyyyMMddTHHmmss.ffffff")
        },
        {
          "HostName",
          this.HostName ?? string.Empty
        },
        {
          "ServerNodeConfigurationId",
          this.ServerNodeConfigurationId ?? string.Empty
        },
        {
          "ProfessionalAccessType.ID",
          this.ProfessionalAccessType == null ? string.Empty : this.ProfessionalAccessType.ID.ToString()
        }
      };
    }

    /// <summary>
    /// Same result as GetRelatedObjectID. Because it calls Equals on the argument, a null
    /// referenceName throws NullReferenceException.
    /// </summary>
    public override Guid GetSingleReferenceID(string referenceName)
    {
      if (referenceName.Equals("ProfessionalAccessType") && this.ProfessionalAccessType != null)
        return this.ProfessionalAccessType.ID;
      return Guid.Empty;
    }

    /// <summary>
    /// Empty, so the initOptional value passed by the bool constructor has no effect.
    /// </summary>
    public override void Init(bool initOptional)
    {
    }

    /// <summary>
    /// Requires this type (or a subclass) and base equality. It then compares SessionID,
    /// UseStartTime, LatestActivity, HostName and ServerNodeConfigurationId, treating two null
    /// strings as equal. ProfessionalAccessType is not compared.
    /// </summary>
    public override bool Equals(object obj)
    {
      LicenseProfessionalAccessUsage professionalAccessUsage = obj as LicenseProfessionalAccessUsage;
      if (professionalAccessUsage != null && base.Equals((object) professionalAccessUsage) && ((this.SessionID == null ? professionalAccessUsage.SessionID == null : this.SessionID.Equals(professionalAccessUsage.SessionID)) && this.UseStartTime.Equals(professionalAccessUsage.UseStartTime) && (this.LatestActivity.Equals(professionalAccessUsage.LatestActivity) && (this.HostName == null ? professionalAccessUsage.HostName == null : this.HostName.Equals(professionalAccessUsage.HostName)))))
        return this.ServerNodeConfigurationId == null ? professionalAccessUsage.ServerNodeConfigurationId == null : this.ServerNodeConfigurationId.Equals(professionalAccessUsage.ServerNodeConfigurationId);
      return false;
    }

    /// <summary>
    /// Built from the same fields as Equals, so equal instances give equal hashes. Each field hash
    /// is multiplied by 397 and XORed in, with 0 for a null string.
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode() ^ (this.SessionID == null ? 0 : this.SessionID.GetHashCode() * 397) ^ this.UseStartTime.GetHashCode() * 397 ^ this.LatestActivity.GetHashCode() * 397 ^ (this.HostName == null ? 0 : this.HostName.GetHashCode() * 397) ^ (this.ServerNodeConfigurationId == null ? 0 : this.ServerNodeConfigurationId.GetHashCode() * 397);
    }

    /// <summary>
    /// Throws ArgumentNullException for a null validator. Otherwise the validator decides and fills
    /// brokenRules.
    /// </summary>
    public bool Validate(IValidator<LicenseProfessionalAccessUsage> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
    {
      if (validator == null)
        throw new ArgumentNullException("validator");
      return validator.IsValid(this, operation, out brokenRules);
    }

    /// <summary>
    /// Identify, ModifyDate and ModifyUserName only forward to the base class.
    /// </summary>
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
    /// Matches the name case-insensitively with the invariant culture and ignores any other name. A
    /// null propertyName throws, and a value of another type fails the cast.
    /// </summary>
    void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
    {
      if (!(propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture) == "professionalaccesstype"))
        return;
      this.ProfessionalAccessType = (LicenseProfessionalAccessType) singleChildOrRef;
    }
  }
}
