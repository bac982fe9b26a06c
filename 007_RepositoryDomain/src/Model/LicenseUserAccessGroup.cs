/*
 * Wraps a single Name value, besides ID, dates and modifying user, around a private inner object
 * that holds the values, an Immutable flag and a cache. Setters work copy-on-write, so a cached
 * snapshot turns into a private mutable copy when written. ToImmutable and ToMutable switch
 * between that snapshot and an editable instance. The group has no references or children, so the
 * reference, cache-sync and rebuild members return empty results or only check preconditions.
 * Equality and hashing cover Name on top of the base class.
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
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;

namespace Repository.Domain.Model
{
  /// <summary>
  /// Operations.All is used unchanged, unlike LicenseProfessionalAccessUsage, which clears Add.
  /// </summary>
  [DataContract]
  [Resource(Name = "UserAccessGroup", FullName = "License.UserAccessGroup", Operations = Operations.All)]
  [AllowedSecurityActions(15L)]
  public class LicenseUserAccessGroup : AbstractRepositoryRootObject, ICopyable<LicenseUserAccessGroup>, IValidatable<LicenseUserAccessGroup>, IRebuildableEntity
  {
    /// <summary>
    /// Holds every value plus the Immutable flag and cache. Wrappers sharing one inner object see
    /// the same values.
    /// </summary>
    private InnerLicenseUserAccessGroup innerObj;

    /// <summary>
    /// Goes straight through innerObj, so it throws NullReferenceException while innerObj is null.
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
    /// Throws for an immutable inner object. The setters do not call this; they replace the inner
    /// object instead.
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
      get
      {
        return this.innerObj.ID;
      }
      // Every setter here creates a missing inner object, replaces an immutable one with its
      // ToMutable result, then assigns. Writing to a cached snapshot therefore does not throw.
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerLicenseUserAccessGroup();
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
          this.innerObj = new InnerLicenseUserAccessGroup();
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
          this.innerObj = new InnerLicenseUserAccessGroup();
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
          this.innerObj = new InnerLicenseUserAccessGroup();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.ModifiedByUserName = value;
      }
    }

    [IsOptional]
    [InCondensed]
    [SecurityAccessible]
    [MaxLength(255)]
    [DataMember(Name = "name")]
    [DefaultValue("")]
    public virtual string Name
    {
      get
      {
        return this.innerObj.Name;
      }
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerLicenseUserAccessGroup();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.Name = value;
      }
    }

    /// <summary>
    /// Creates the inner object before any setter or getter runs, then sets the standard properties
    /// and Name to their defaults.
    /// </summary>
    public LicenseUserAccessGroup()
    {
      this.innerObj = new InnerLicenseUserAccessGroup();
      this.ID = new Guid();
      this.CreatedDate = DateTimeUtilities.SQLMinValue;
      this.ModifiedDate = DateTimeUtilities.SQLMinValue;
      this.ModifiedByUserName = "";
      this.Name = "";
    }

    /// <summary>
    /// Runs the parameterless constructor and the empty Init(false) first, then the base Copy fills
    /// values from repositoryObject.
    /// </summary>
    public LicenseUserAccessGroup(IRepositoryObject repositoryObject)
      : this(false)
    {
      this.Copy((object) repositoryObject, (object) this);
    }

    /// <summary>
    /// populateExtensively is not read, since the group has no reference to create.
    /// </summary>
    public LicenseUserAccessGroup(bool populateExtensively)
      : this()
    {
      this.Init(false);
    }

    /// <summary>
    /// Writes into this instance by passing it as the worker's target.
    /// </summary>
    public void CopyFrom(LicenseUserAccessGroup source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
    {
      source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
    }

    /// <summary>
    /// The flag maps to depth -1 or 0, but the worker does not read the depths.
    /// </summary>
    public LicenseUserAccessGroup GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
    {
      return this.GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
    }

    public LicenseUserAccessGroup GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
    {
      return this.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
    }

    /// <summary>
    /// Copies into target, or into a fresh instance when target is null. Standard properties are
    /// copied only on request, Name always. instanceCache and both depths do not change the result,
    /// and Privileges are not copied.
    /// </summary>
    internal LicenseUserAccessGroup GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, LicenseUserAccessGroup target = null)
    {
      LicenseUserAccessGroup userAccessGroup = target ?? new LicenseUserAccessGroup();
      if (includeStandardProperties)
      {
        userAccessGroup.ID = this.ID;
        userAccessGroup.CreatedDate = this.CreatedDate;
        userAccessGroup.ModifiedDate = this.ModifiedDate;
        userAccessGroup.ModifiedByUserName = this.ModifiedByUserName;
      }
      userAccessGroup.Name = this.Name;
      return userAccessGroup;
    }

    /// <summary>
    /// Copies every property and Privileges into a new instance.
    /// </summary>
    public LicenseUserAccessGroup GetFullCopy()
    {
      return new LicenseUserAccessGroup()
      {
        ID = this.ID,
        CreatedDate = this.CreatedDate,
        ModifiedDate = this.ModifiedDate,
        ModifiedByUserName = this.ModifiedByUserName,
        Name = this.Name,
        Privileges = this.Privileges
      };
    }

    /// <summary>
    /// Returns this if already immutable. Otherwise it needs a cache from the argument or the
    /// current inner object, or it throws. includeNavigational is not read.
    /// </summary>
    public LicenseUserAccessGroup ToImmutable(ICachedEntity cache, bool includeNavigational = true)
    {
      if (this.innerObj.Immutable)
        return this;
      if (cache == null && this._cache == null)
        throw InMemoryMissingCacheObjectException("LicenseUserAccessGroup");
      return new LicenseUserAccessGroup()
      {
        innerObj = new InnerLicenseUserAccessGroup()
        {
          _cache = (cache ?? this._cache),
          ID = this.ID,
          CreatedDate = this.CreatedDate,
          ModifiedDate = this.ModifiedDate,
          ModifiedByUserName = this.ModifiedByUserName,
          Name = this.Name,
          Immutable = true
        }
      };
    }

    /// <summary>
    /// Returns this when already mutable. Otherwise it returns a new wrapper around the inner
    /// object's ToMutable result.
    /// </summary>
    public LicenseUserAccessGroup ToMutable()
    {
      if (!this.innerObj.Immutable)
        return this;
      return new LicenseUserAccessGroup()
      {
        innerObj = this.innerObj.ToMutable()
      };
    }

    /// <summary>
    /// The new wrapper shares this inner object, so while it is mutable writes through either
    /// wrapper show in both.
    /// </summary>
    public LicenseUserAccessGroup GetCopyFromCache()
    {
      return new LicenseUserAccessGroup() { innerObj = this.innerObj };
    }

    /// <summary>
    /// Returns for null. A source of another type throws InvalidCastException at the cast, and
    /// nothing is copied.
    /// </summary>
    public void CopyNavigationalProperties(object source)
    {
      if (source == null)
        return;
      LicenseUserAccessGroup userAccessGroup = (LicenseUserAccessGroup) source;
    }

    /// <summary>
    /// Only checks that this is a cached immutable snapshot. No related entity is updated.
    /// </summary>
    public void SyncRelatedCache(SyncActionType syncActionType)
    {
      if (!this.innerObj.Immutable)
        throw new Exception("Invalid operation. SyncRelatedCache for LicenseUserAccessGroup is only for cached objects.");
      if (this._cache == null)
        throw new Exception("Object not in cache.");
    }

    public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
    {
    }

    /// <summary>
    /// Always Guid.Empty, whatever the name, as is GetSingleReferenceID.
    /// </summary>
    public override Guid GetRelatedObjectID(string propertyName)
    {
      return Guid.Empty;
    }

    public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
    {
      return new List<Tuple<Type, Guid>>();
    }

    /// <summary>
    /// Dates use a fixed format string, and a null Name becomes an empty string.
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
          "Name",
          this.Name ?? string.Empty
        }
      };
    }

    public override Guid GetSingleReferenceID(string referenceName)
    {
      return Guid.Empty;
    }

    /// <summary>
    /// Empty, so the bool constructor's Init(false) call has no effect.
    /// </summary>
    public override void Init(bool initOptional)
    {
    }

    /// <summary>
    /// Requires this type (or a subclass) and base equality, then compares Name, treating two nulls
    /// as equal.
    /// </summary>
    public override bool Equals(object obj)
    {
      LicenseUserAccessGroup userAccessGroup = obj as LicenseUserAccessGroup;
      if (userAccessGroup != null && base.Equals((object) userAccessGroup))
        return this.Name == null ? userAccessGroup.Name == null : this.Name.Equals(userAccessGroup.Name);
      return false;
    }

    /// <summary>
    /// Name's hash is multiplied by 397 and XORed with the base hash, with 0 for null, matching the
    /// fields Equals uses.
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode() ^ (this.Name == null ? 0 : this.Name.GetHashCode() * 397);
    }

    /// <summary>
    /// Throws ArgumentNullException for a null validator. Otherwise the validator decides and fills
    /// brokenRules.
    /// </summary>
    public bool Validate(IValidator<LicenseUserAccessGroup> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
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
    /// Ignores every property name, because the group holds no single child or reference.
    /// </summary>
    void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
    {
    }
  }
}
