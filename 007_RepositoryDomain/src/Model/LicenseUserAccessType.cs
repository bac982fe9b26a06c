/*
 * Wraps all the state of a license user access record in an inner object, so a wrapper can either
 * hold editable data or share a frozen cached snapshot. Each setter except QuarantineEnd's first
 * makes sure the inner object exists. If that inner object is immutable, the setter swaps it for
 * the inner ToMutable result before writing. ToImmutable builds a snapshot for a cache that keeps
 * the User only as its ID and the usages only as an ID list. ToMutable and GetCopyFromCache turn a
 * snapshot back into a usable wrapper. The GetScalarCopy overloads copy field values, following
 * the User reference only as deep as the given depth.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using Garvovex.RulesEngine;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

namespace Repository.Domain.Model
{
  [DataContract]
  [Resource (Name = "UserAccessType", FullName = "License.UserAccessType", Operations = Operations.All)]
  [AllowedSecurityActions (15L)]
  public class LicenseUserAccessType : AbstractRepositoryRootObject, ICopyable<LicenseUserAccessType>, IValidatable<LicenseUserAccessType>, IRebuildableEntity
  {
    /// <summary>
    /// Holds every field value; the public properties only forward to it. A wrapper may swap it for
    /// another instance, so nothing should keep a reference to it across a setter call.
    /// </summary>
    private InnerLicenseUserAccessType innerObj;

    /// <summary>
    /// Forwards to the inner object, so the cache link moves whenever innerObj is replaced. It
    /// throws if innerObj is null.
    /// </summary>
    private ICachedEntity _cache
    {
      get => this.innerObj._cache;
      set => this.innerObj._cache = value;
    }

    /// <exclude />
    public void CheckIsMutable()
    {
      // Setters never throw on an immutable object because they swap the inner object instead.
      // Callers that must reject writes to a cached snapshot call this first.
      if (this.innerObj.Immutable)
        throw new InvalidOperationException("Immutable object is not abled to be updated.");
    }

    /// <param name="id">Unique identifier of the access type.</param>
    [Key]
    [InCondensed]
    [StandardProperty]
    [DataMember(Name = "id")]
    public override Guid ID
    {
      get => this.innerObj.ID;
      set
      {
        // DataContractSerializer can create instances without running a constructor, so innerObj
        // may still be null when a member is set. The setter creates it before writing.
        if (this.innerObj == null)
          this.innerObj = new InnerLicenseUserAccessType();
        // Writing to an immutable inner object would change a cached snapshot, so the write goes
        // to the object returned by the inner ToMutable. This pattern repeats in the other
        // setters.
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.ID = value;
      }
    }

    /// <exclude />
    [Required]
    [StandardProperty]
    [DataMember(Name = "createdDate")]
    [DefaultValue(typeof (DateTime), "01/01/1753 00:00:00")]
    public override DateTime CreatedDate
    {
      get => this.innerObj.CreatedDate;
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerLicenseUserAccessType();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.CreatedDate = value;
      }
    }

    /// <exclude />
    [Required]
    [StandardProperty]
    [DataMember(Name = "modifiedDate")]
    [DefaultValue(typeof (DateTime), "01/01/1753 00:00:00")]
    public override DateTime ModifiedDate
    {
      get => this.innerObj.ModifiedDate;
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerLicenseUserAccessType();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.ModifiedDate = value;
      }
    }

    /// <exclude />
    [Required]
    [StandardProperty]
    [MaxLength]
    [DataMember(Name = "modifiedByUserName")]
    [DefaultValue("")]
    public override string ModifiedByUserName
    {
      get => this.innerObj.ModifiedByUserName;
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerLicenseUserAccessType();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.ModifiedByUserName = value;
      }
    }

    /// <summary>User unique id.</summary>
    /// <param name="id">Unique identifier of the assigned user.</param>
    public void UserIdSetId(Guid id)
    {
      // Calls straight into the current inner object, with none of the null or immutability
      // handling that the property setters do.
      this.innerObj.UserIdSetId(id);
    }

    /// <summary>The user assigned to this license allocation.</summary>
    /// <param name="user">The user assigned to this license allocation.</param>
    [DataMember(Name = "user")]
    [Reference]
    [IsOptional]
    [Index]
    [SecurityAccessible]
    public virtual User User
    {
      get => this.innerObj.User;
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerLicenseUserAccessType();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.User = value;
      }
    }

    /// <summary>Last used date of user's access type.</summary>
    /// <param name="lastUsed">Last used date of user's access type.</param>
    [DataMember(Name = "lastUsed")]
    [IsOptional]
    [DefaultValue(typeof (DateTime), "01/01/1753 00:00:00")]
    public virtual DateTime LastUsed
    {
      get => this.innerObj.LastUsed;
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerLicenseUserAccessType();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.LastUsed = value;
      }
    }

    /// <summary>Quarantine state of the allocation.</summary>
    /// <param name="quarantined">Quarantine state of the allocation.</param>
    [DataMember(Name = "quarantined")]
    [IsOptional]
    [Index]
    public virtual bool Quarantined
    {
      get => this.innerObj.Quarantined;
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerLicenseUserAccessType();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.Quarantined = value;
      }
    }

    /// <summary>End date of the quarantine period.</summary>
    /// <param name="quarantineEnd">End date of the quarantine period.</param>
    [DataMember(Name = "quarantineEnd")]
    [IsOptional]
    [NotMapped]
    [DefaultValue(typeof (DateTime), "01/01/1753 00:00:00")]
    public virtual DateTime QuarantineEnd
    {
      get => this.innerObj.QuarantineEnd;
      // This setter writes to the current inner object directly. Unlike the other setters, it does
      // not create or swap the inner object first.
      set => this.innerObj.QuarantineEnd = value;
    }

    /// <summary>User ID in origin directory.</summary>
    /// <param name="deletedUserId">User ID from origin directory.</param>
    [DataMember(Name = "deletedUserId")]
    [IsOptional]
    [MaxLength(255)]
    [DefaultValue("")]
    public virtual string DeletedUserId
    {
      get => this.innerObj.DeletedUserId;
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerLicenseUserAccessType();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.DeletedUserId = value;
      }
    }

    /// <summary>User directory in origin directory.</summary>
    /// <param name="deletedUserDirectory">User directory from origin directory.</param>
    [DataMember(Name = "deletedUserDirectory")]
    [IsOptional]
    [MaxLength(255)]
    [DefaultValue("")]
    public virtual string DeletedUserDirectory
    {
      get => this.innerObj.DeletedUserDirectory;
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerLicenseUserAccessType();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.DeletedUserDirectory = value;
      }
    }

    /// <summary>Usages of this license allocation. This is only used in trial and developer mode licenses.</summary>
    /// <param name="licenseUserAccessUsages">Usages of this license allocation. This is only used in trial and developer mode licenses.</param>
    [Navigational]
    public virtual List<LicenseUserAccessUsage> LicenseUserAccessUsages
    {
      get => this.innerObj.LicenseUserAccessUsages;
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerLicenseUserAccessType();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.LicenseUserAccessUsages = value;
      }
    }

    /// <summary>Child IDs. This collection must match child object collection if it has been set.</summary>
    /// <param name="id">History IDs.</param>
    public void LicenseUserAccessUsagesIdsAddId(Guid id)
    {
      // Changes the inner object's usage ID list directly. The summary says this list must stay in
      // step with LicenseUserAccessUsages whenever that collection has been set.
      this.innerObj.LicenseUserAccessUsagesIdsAddId(id);
    }

    /// <summary>Child IDs. This collection must match child object collection if it has been set.</summary>
    /// <param name="id">History IDs.</param>
    public void LicenseUserAccessUsagesIdsDeleteId(Guid id)
    {
      this.innerObj.LicenseUserAccessUsagesIdsDeleteId(id);
    }

    /// <summary>ctor.</summary>
    public LicenseUserAccessType()
    {
      // The inner object must exist before the property assignments below. QuarantineEnd's setter
      // does not create it.
      this.innerObj = new InnerLicenseUserAccessType();
      // ID starts as a default Guid until the caller or Identify assigns a real one.
      this.ID = new Guid();
      this.CreatedDate = DateTimeUtilities.SQLMinValue;
      this.ModifiedDate = DateTimeUtilities.SQLMinValue;
      this.ModifiedByUserName = "";
      this.LastUsed = DateTimeUtilities.SQLMinValue;
      this.QuarantineEnd = DateTimeUtilities.SQLMinValue;
      this.DeletedUserId = "";
      this.DeletedUserDirectory = "";
      // Starting with an empty list means the usages collection is not null after construction.
      this.LicenseUserAccessUsages = new List<LicenseUserAccessUsage>();
    }

    /// <exclude />
    public LicenseUserAccessType(IRepositoryObject repositoryObject)
      : this(false)
    {
      // The constructor chain runs first: this(false) calls this() for the defaults, then Init,
      // and only after that are the repository object's values copied in.
      this.Copy((object) repositoryObject, (object) this);
    }

    /// <exclude />
    public LicenseUserAccessType(bool populateExtensively)
      : this()
    {
      // Init is overridden below with an empty body, so this call has no effect unless a subclass
      // overrides Init again.
      this.Init(false);
      if (!populateExtensively)
        return;
      // When populateExtensively is set, the User reference is filled with a new User instead of
      // being left unset.
      this.User = new User();
    }

    /// <exclude />
    public void CopyFrom(
      LicenseUserAccessType source,
      bool includeStandardProperties = false,
      bool includeRefsAndChildren = false)
    {
      // The source copies into this instance, which is passed as the target. With
      // includeRefsAndChildren true the depth is -1, and decrementing it never reaches 0, so
      // references are followed without limit. With false the depth is 0, so User becomes null.
      source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
    }

    /// <exclude />
    public LicenseUserAccessType GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
    {
      // Each public call starts with a fresh ModelInstanceCache, so no instances are shared
      // between two separate copy operations.
      return this.GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
    }

    /// <exclude />
    public LicenseUserAccessType GetScalarCopy(
      bool includeStandardProperties,
      int refDepth,
      int childDepth)
    {
      return this.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
    }

    /// <summary>
    /// The internal overload carries one cache through nested copies. Passing a target fills an
    /// existing instance instead of creating a new one.
    /// </summary>
    internal LicenseUserAccessType GetScalarCopy(
      ModelInstanceCache instanceCache,
      bool includeStandardProperties,
      int refDepth,
      int childDepth,
      LicenseUserAccessType target = null)
    {
      LicenseUserAccessType copy = target ?? new LicenseUserAccessType();
      // ID, dates and ModifiedByUserName are copied only on request. Otherwise the copy keeps its
      // constructor defaults or, when a target is given, the target's own values.
      if (includeStandardProperties)
      {
        copy.ID = this.ID;
        copy.CreatedDate = this.CreatedDate;
        copy.ModifiedDate = this.ModifiedDate;
        copy.ModifiedByUserName = this.ModifiedByUserName;
      }
      copy.LastUsed = this.LastUsed;
      copy.Quarantined = this.Quarantined;
      copy.QuarantineEnd = this.QuarantineEnd;
      copy.DeletedUserId = this.DeletedUserId;
      copy.DeletedUserDirectory = this.DeletedUserDirectory;
      // With refDepth 1, User is copied at depth 0, so that copy's own references are dropped.
      // With refDepth 0, User is set to null. The same instanceCache is passed down, and if User
      // is null the callback's null check skips the nested copy.
      copy.User = refDepth != 0 ? instanceCache.GetOrAdd<User>(this.User, (Action<User>) (dst => this.User?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, (User) dst))) : null;
      // Whatever childDepth is, the copy always gets a new empty usages list.
      copy.LicenseUserAccessUsages = new List<LicenseUserAccessUsage>();
      return copy;
    }

    /// <exclude />
    public LicenseUserAccessType GetFullCopy()
    {
      // Values go through the setters of a new instance. The User object and the usages list are
      // assigned, not duplicated, so the copy shares them with this instance.
      return new LicenseUserAccessType()
      {
        ID = this.ID,
        CreatedDate = this.CreatedDate,
        ModifiedDate = this.ModifiedDate,
        ModifiedByUserName = this.ModifiedByUserName,
        User = this.User,
        LastUsed = this.LastUsed,
        Quarantined = this.Quarantined,
        QuarantineEnd = this.QuarantineEnd,
        DeletedUserId = this.DeletedUserId,
        DeletedUserDirectory = this.DeletedUserDirectory,
        LicenseUserAccessUsages = this.LicenseUserAccessUsages,
        Privileges = this.Privileges
      };
    }

    /// <exclude />
    public LicenseUserAccessType ToImmutable(
      ICachedEntity cache,
      bool includeNavigational = true)
    {
      // A snapshot is already immutable, so it is returned as is.
      if (this.innerObj.Immutable)
        return this;
      // A snapshot needs a cache, taken from the argument or from the current inner object.
      // Without either, the method throws.
      if (cache == (ICachedEntity) null && this._cache == (ICachedEntity) null)
        throw this.InMemoryMissingCacheObjectException("LicenseUserAccessType");
      LicenseUserAccessType immutable = new LicenseUserAccessType();
      // The constructor's inner object is replaced by a fresh one, so that the cache and the
      // fields below start from a clean object.
      immutable.innerObj = new InnerLicenseUserAccessType();
      immutable.innerObj._cache = cache != null ? cache : this._cache;
      // These go through the setters while the new inner object is still mutable. If Immutable
      // were set before this point, each setter would swap the inner object out.
      immutable.ID = this.ID;
      immutable.CreatedDate = this.CreatedDate;
      immutable.ModifiedDate = this.ModifiedDate;
      immutable.ModifiedByUserName = this.ModifiedByUserName;
      if (!this.innerObj.Immutable)
      {
        // The snapshot keeps the User only as its ID, and only when a User is set.
        if (this.User != null)
          immutable.innerObj.UserId = this.User.ID;
      }
      else
        immutable.innerObj.UserId = this.innerObj.UserId;
      // The remaining fields are written on the inner object directly. QuarantineEnd is not among
      // them.
      immutable.innerObj.LastUsed = this.LastUsed;
      immutable.innerObj.Quarantined = this.Quarantined;
      immutable.innerObj.DeletedUserId = this.DeletedUserId;
      immutable.innerObj.DeletedUserDirectory = this.DeletedUserDirectory;
      // The ID list is created even when includeNavigational is false, so a snapshot's list is
      // never null.
      immutable.innerObj.LicenseUserAccessUsagesIds = new List<Guid>();
      if (includeNavigational)
      {
        if (!this.innerObj.Immutable)
        {
          // Usages are reduced to their IDs, and only when the usages collection is not null.
          if (this.LicenseUserAccessUsages != null)
            immutable.innerObj.LicenseUserAccessUsagesIds.AddRange<Guid>(this.LicenseUserAccessUsages.Select<LicenseUserAccessUsage, Guid>(x => x.ID));
        }
        else
          immutable.innerObj.LicenseUserAccessUsagesIds.AddRange<Guid>((IEnumerable<Guid>) this.innerObj.LicenseUserAccessUsagesIds);
      }
      // Frozen last, after every field is in place, for the reason given above.
      immutable.innerObj.Immutable = true;
      return immutable;
    }

    /// <exclude />
    public LicenseUserAccessType ToMutable()
    {
      // A mutable wrapper returns itself. A snapshot yields a new wrapper around the inner
      // object's mutable form and leaves the snapshot's own wrapper untouched.
      return !this.innerObj.Immutable ? this : new LicenseUserAccessType()
      {
        innerObj = this.innerObj.ToMutable()
      };
    }

    /// <exclude />
    public LicenseUserAccessType GetCopyFromCache()
    {
      // The new wrapper shares the same inner object, so both see the same state until one of them
      // swaps its inner object in a setter.
      return new LicenseUserAccessType()
      {
        innerObj = this.innerObj
      };
    }

    /// <exclude />
    public void CopyNavigationalProperties(object source)
    {
      // A null source is ignored. A source of any other type fails the cast below with an
      // InvalidCastException.
      if (source == null)
        return;
      LicenseUserAccessType licenseUserAccessType = (LicenseUserAccessType) source;
      this.LicenseUserAccessUsages = licenseUserAccessType.LicenseUserAccessUsages;
    }

    /// <exclude />
    public void SyncRelatedCache(SyncActionType syncActionType)
    {
      // Only checks preconditions: the object must be a snapshot and must be linked to a cache. It
      // throws otherwise and does nothing more.
      if (!this.innerObj.Immutable)
        throw new Exception("Invalid operation. SyncRelatedCache for LicenseUserAccessType is only for cached objects.");
      if (this._cache == null)
        throw new Exception("Object not in cache.");
    }

    /// <exclude />
    public void CacheChildRelation(
      object entityObject,
      ICachedEntity cache,
      SyncActionType syncActionType,
      object dbObject)
    {
    }

    /// <exclude />
    public override Guid GetRelatedObjectID(string propertyName)
    {
      // Only the exact name "User" is recognised. Any other name, or an unset User, gives
      // Guid.Empty.
      if (propertyName == "User" && this.User != null)
        return this.User.ID;
      return Guid.Empty;
    }

    /// <exclude />
    public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
    {
      // The list holds at most one entry, the User's type and ID.
      List<Tuple<Type, Guid>> securityRelatedEntities = new List<Tuple<Type, Guid>>();
      if (this.User != null)
        securityRelatedEntities.Add(new Tuple<Type, Guid>(typeof (User), this.User.ID));
      return securityRelatedEntities;
    }

    /// <exclude />
    public override IDictionary<string, string> GetPropertyValues()
    {
      // Each date is written as a four-digit year, month, day, a literal T, hours, minutes,
      // seconds, and six fraction digits. Null strings become empty strings. QuarantineEnd and the
      // usages are not included.
      Dictionary<string, string> propertyValues = new Dictionary<string, string>();
      propertyValues.Add("ID", this.ID.ToString());
      propertyValues.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
      propertyValues.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
      propertyValues.Add("ModifiedByUserName", this.ModifiedByUserName ?? string.Empty);
      propertyValues.Add("LastUsed", this.LastUsed.ToString("yyyyMMddTHHmmss.ffffff"));
      propertyValues.Add("Quarantined", this.Quarantined.ToString());
      propertyValues.Add("DeletedUserId", this.DeletedUserId ?? string.Empty);
      propertyValues.Add("DeletedUserDirectory", this.DeletedUserDirectory ?? string.Empty);
      // The reference is stored under the key "User.ID" as its ID, or as an empty string when no
      // User is set.
      propertyValues.Add("User.ID", this.User != null ? this.User.ID.ToString() : string.Empty);
      return (IDictionary<string, string>) propertyValues;
    }

    /// <exclude />
    public override Guid GetSingleReferenceID(string referenceName)
    {
      // Case-sensitive match. Calling this with a null referenceName throws a
      // NullReferenceException.
      if (referenceName.Equals("User") && this.User != null)
        return this.User.ID;
      return Guid.Empty;
    }

    /// <exclude />
    public override void Init(bool initOptional)
    {
    }

    public override bool Equals(object obj)
    {
      // Equality requires base equality plus matching LastUsed, Quarantined, QuarantineEnd and
      // both deleted-user strings, where two nulls count as equal. User and the usages are not
      // compared.
      if (obj is LicenseUserAccessType licenseUserAccessType && base.Equals(obj) && this.LastUsed.Equals(licenseUserAccessType.LastUsed) && this.Quarantined.Equals(licenseUserAccessType.Quarantined) && this.QuarantineEnd.Equals(licenseUserAccessType.QuarantineEnd) && (this.DeletedUserId == null ? licenseUserAccessType.DeletedUserId == null : this.DeletedUserId.Equals(licenseUserAccessType.DeletedUserId)))
        return this.DeletedUserDirectory != null ? this.DeletedUserDirectory.Equals(licenseUserAccessType.DeletedUserDirectory) : licenseUserAccessType.DeletedUserDirectory == null;
      return false;
    }

    public override int GetHashCode()
    {
      // Multiplication binds tighter than XOR, so each field hash is multiplied by 397 on its own
      // and then XORed. Null strings add 0, and the fields used match those in Equals.
      return base.GetHashCode() ^ this.LastUsed.GetHashCode() * 397 ^ this.Quarantined.GetHashCode() * 397 ^ this.QuarantineEnd.GetHashCode() * 397 ^ (this.DeletedUserId != null ? this.DeletedUserId.GetHashCode() : 0) * 397 ^ (this.DeletedUserDirectory != null ? this.DeletedUserDirectory.GetHashCode() : 0) * 397;
    }

    /// <summary>    Validates the current instance.</summary>
    /// <param name="validator">Used for validation.</param>
    /// <param name="operation">Determines which validation rules TVE will use.    </param>
    /// <param name="brokenRules">When the method returns, contains an enumerable collection of broken rules, if any. </param>
    /// <exception cref="T:System.ArgumentNullException">Is thrown when the validator is not set.</exception>
    /// <returns>True if the current instance is valid, otherwise false.</returns>
    public bool Validate(
      IValidator<LicenseUserAccessType> validator,
      ValidatorPersistenceOperation operation,
      out IEnumerable<IBrokenRule> brokenRules)
    {
      // A missing validator is an error rather than a pass. Otherwise the result and the broken
      // rules come entirely from the validator.
      if (validator == null)
        throw new ArgumentNullException(nameof (validator));
      return validator.IsValid(this, operation, out brokenRules);
    }

    /// <exclude />
    public override void Identify()
    {
      base.Identify();
    }

    /// <exclude />
    public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
    {
      base.ModifyDate(modifyDate, modifyDateFlag);
    }

    /// <exclude />
    public override void ModifyUserName(string modifiedByUserName)
    {
      base.ModifyUserName(modifiedByUserName);
    }

    void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
    {
      // The name is lowercased with the invariant culture, so "User" and "USER" both match. Other
      // names are ignored, and a value that is not a User fails the cast.
      switch (propertyName.ToLower(CultureInfo.InvariantCulture))
      {
        case "user":
          this.User = (User) singleChildOrRef;
          break;
      }
    }
  }
}
