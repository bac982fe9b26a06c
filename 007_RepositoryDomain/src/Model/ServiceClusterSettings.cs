/*
 * Defines a service-cluster settings entity that keeps all of its state in a private inner object
 * and exposes it through properties whose setters create that object on demand and swap an
 * immutable one for its mutable form before writing. Three child objects (database credentials,
 * shared persistence properties, encryption) and a navigational parent sit alongside three scalar
 * values, and the copy methods build new instances from them down to a chosen child depth.
 * ToImmutable turns an instance into a cache form that holds child and parent IDs instead of
 * object links and needs a cache object. SyncRelatedCache and CacheChildRelation then keep cached
 * children and their back-IDs in step on add, update and delete. The other members list property
 * values, resolve child IDs by name, validate through a supplied validator and push identity,
 * dates and user names down to the children.
 */
using Garvovex.Sense.Common.Serialization;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Repository.Domain.Model
{
  using System.Runtime.Serialization;

  /// <summary>
  /// As a data contract, only members marked DataMember are serialized, under the names given
  /// there, so the ServiceCluster parent link, which has no DataMember, is left out.
  /// </summary>
  [DataContract]
  [RootObjectType(typeof(ServiceCluster))]
  [Resource(Name = "Settings", FullName = "ServiceCluster.Settings", Operations = Operations.All)]
  [AllowedSecurityActions((long)(SecurityActions.Read | SecurityActions.Create | SecurityActions.Update | SecurityActions.Delete))]
  public class ServiceClusterSettings : AbstractRepositoryObject, ICopyable<ServiceClusterSettings>, IValidatable<ServiceClusterSettings>, IRebuildableEntity
  {
    #region Internal Properties

    /// <summary>
    /// Holds every property value plus the immutability flag, the cache and the child IDs; setters
    /// and ToMutable may replace it, and GetCopyFromCache lets two wrappers share one instance.
    /// </summary>
    private InnerServiceClusterSettings innerObj;

    /// <summary>
    /// Kept on the inner object rather than the wrapper, so wrappers sharing one inner object, as
    /// GetCopyFromCache produces, also share the cache reference.
    /// </summary>
    private ICachedEntity _cache
    {
      get { return innerObj._cache; }
      set { innerObj._cache = value; }
    }
    #endregion

    #region Scalar IRepositoryObject Properties
    
    /// <summary>
    /// Throws InvalidOperationException while the inner object is flagged immutable; the property
    /// setters do not call this and instead switch to a mutable inner object.
    /// </summary>
    public void CheckIsMutable()
    {
      if (innerObj.Immutable)
      {
        throw new InvalidOperationException("Immutable object is not abled to be updated.");
      }
    }
    [Key, InCondensed, StandardProperty, DataMember(Name = "id")]
    public override Guid ID
    {
      get
      {
        return innerObj.ID;
      }
      set
      {
        // Every setter in this class follows these two steps: create the inner object if missing,
        // then, if it is immutable, replace it with innerObj.ToMutable() so the write goes to the
        // object ToMutable returns.
        if (innerObj == null) { innerObj = new InnerServiceClusterSettings(); }
        if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
        innerObj.ID = value;
      }
    }
    
    [Required, StandardProperty, DataMember(Name = "createdDate"), DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
    public override DateTime CreatedDate
    {
      get
      {
        return innerObj.CreatedDate;
      }
      set
      {
        if (innerObj == null) { innerObj = new InnerServiceClusterSettings(); }
        if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
        innerObj.CreatedDate = value;
      }
    }
    
    [Required, StandardProperty, DataMember(Name = "modifiedDate"), DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
    public override DateTime ModifiedDate
    {
      get
      {
        return innerObj.ModifiedDate;
      }
      set
      {
        if (innerObj == null) { innerObj = new InnerServiceClusterSettings(); }
        if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
        innerObj.ModifiedDate = value;
      }
    }
    
    [Required, StandardProperty, MaxLength, DataMember(Name = "modifiedByUserName"), DefaultValue("")]
    public override string ModifiedByUserName
    {
      get
      {
        return innerObj.ModifiedByUserName;
      }
      set
      {
        if (innerObj == null) { innerObj = new InnerServiceClusterSettings(); }
        if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
        innerObj.ModifiedByUserName = value;
      }
    }
    #endregion

    #region Scalar Properties

    /// <summary>
    /// Copied by every copy method and compared in Equals, but not listed by GetPropertyValues.
    /// </summary>
    [Required, InCondensed, DataMember(Name = "persistenceMode")]
    public virtual PersistenceModeEnum PersistenceMode
    {
      get
      {
        return innerObj.PersistenceMode;
      }
      set
      {
        if (innerObj == null) { innerObj = new InnerServiceClusterSettings(); }
        if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
        innerObj.PersistenceMode = value;
      }
    }
    #endregion

    #region IRepositoryObject non-Calculated Reference Related Properties
    /// <summary>
    /// Sets only the stored credentials ID on the inner object; unlike the property setters it
    /// makes no immutability check and no null check on innerObj.
    /// </summary>
    public void DatabaseCredentialsIdSetId(Guid id)
    {
      innerObj.DatabaseCredentialsIdSetId(id);
    }
    #endregion

    #region IRepositoryObject Single Reference/Children Properties

    [Child, DataMember(Name = "databaseCredentials")]
    public virtual ServiceClusterSettingsDbCredentials DatabaseCredentials
    {
      get
      {
        return innerObj.DatabaseCredentials;
      }
      set
      {
        if (innerObj == null) { innerObj = new InnerServiceClusterSettings(); }
        if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
        innerObj.DatabaseCredentials = value;
      }
    }
    #endregion

    #region IRepositoryObject non-Calculated Reference Related Properties
    /// <summary>
    /// Same as DatabaseCredentialsIdSetId, for the shared persistence properties ID.
    /// </summary>
    public void SharedPersistencePropertiesIdSetId(Guid id)
    {
      innerObj.SharedPersistencePropertiesIdSetId(id);
    }
    #endregion

    #region IRepositoryObject Single Reference/Children Properties

    [Child, DataMember(Name = "sharedPersistenceProperties")]
    public virtual ServiceClusterSettingsSharedPersistenceProperties SharedPersistenceProperties
    {
      get
      {
        return innerObj.SharedPersistenceProperties;
      }
      set
      {
        if (innerObj == null) { innerObj = new InnerServiceClusterSettings(); }
        if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
        innerObj.SharedPersistenceProperties = value;
      }
    }
    #endregion

    #region Optional Scalar Properties

    [IsOptional, DataMember(Name = "dataCollection")]
    public virtual Boolean DataCollection
    {
      get
      {
        return innerObj.DataCollection;
      }
      set
      {
        if (innerObj == null) { innerObj = new InnerServiceClusterSettings(); }
        if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
        innerObj.DataCollection = value;
      }
    }
    #endregion

    #region IRepositoryObject non-Calculated Reference Related Properties
    /// <summary>
    /// Same as DatabaseCredentialsIdSetId, for the encryption ID.
    /// </summary>
    public void EncryptionIdSetId(Guid id)
    {
      innerObj.EncryptionIdSetId(id);
    }
    #endregion

    #region IRepositoryObject Single Reference/Children Properties

    [Child, DataMember(Name = "encryption")]
    public virtual ServiceClusterSettingsEncryption Encryption
    {
      get
      {
        return innerObj.Encryption;
      }
      set
      {
        if (innerObj == null) { innerObj = new InnerServiceClusterSettings(); }
        if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
        innerObj.Encryption = value;
      }
    }
    #endregion

    #region Optional Scalar Properties

    [IsOptional, DataMember(Name = "tasksImpersonation")]
    public virtual Boolean TasksImpersonation
    {
      get
      {
        return innerObj.TasksImpersonation;
      }
      set
      {
        if (innerObj == null) { innerObj = new InnerServiceClusterSettings(); }
        if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
        innerObj.TasksImpersonation = value;
      }
    }
    #endregion

    #region IRepositoryObject Single Reference/Children Properties

    /// <summary>
    /// GetScalarCopy sets this to null, ToImmutable turns it into an ID only when
    /// includeNavigational is true, and CopyNavigationalProperties copies it across.
    /// </summary>
    [Navigational, Required]
    public virtual ServiceCluster ServiceCluster
    {
      get
      {
        return innerObj.ServiceCluster;
      }
      set
      {
        if (innerObj == null) { innerObj = new InnerServiceClusterSettings(); }
        if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
        innerObj.ServiceCluster = value;
      }
    }
    #endregion

    #region IRepositoryObject NavigationalProperties

    /// <summary>
    /// Stores the parent ID on the inner object directly, without going through the immutability
    /// check.
    /// </summary>
    public void ServiceClusterIdSetId(Guid id)
    {
      innerObj.ServiceClusterIdSetId(id);
    }
    #endregion

    #region Constructors

    /// <summary>
    /// The standard properties go through the setters once the inner object exists, so ID starts as
    /// Guid.Empty and both dates as DateTimeUtilities.SQLMinValue; no child objects are created
    /// here, Init does that.
    /// </summary>
    public ServiceClusterSettings()
    {
      innerObj = new InnerServiceClusterSettings();
      ID = System.Guid.Empty;
      CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = "";
    }

    /// <summary>
    /// Runs the bool constructor first so the three child objects exist, then base.Copy fills this
    /// instance from the given object.
    /// </summary>
    public ServiceClusterSettings(IRepositoryObject repositoryObject)
      : this(false)
    {
      base.Copy(repositoryObject, this);
    }

    /// <summary>
    /// Chains to the default constructor, then calls Init(false) to create the three child objects.
    /// </summary>
    public ServiceClusterSettings(bool populateExtensively)
      : this()
    {
      Init(false);
    }
    #endregion

    #region ICopyable Methods

    /// <summary>
    /// Overwrites this instance in place by passing it as the target of the source's GetScalarCopy;
    /// with includeRefsAndChildren false the depth is 0, so the three children here end up null.
    /// </summary>
    public void CopyFrom(ServiceClusterSettings source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
    {
      source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
    }

    /// <summary>
    /// Maps the flag to a depth: false gives 0, so no children are copied; true gives -1, which
    /// keeps decreasing (-1, -2, ...) and so never meets the childDepth == 0 test, copying the
    /// whole child tree.
    /// </summary>
    public ServiceClusterSettings GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
    {
      return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
    }

    public ServiceClusterSettings GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
    {
      return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
    }

    /// <summary>
    /// Scalars are always copied and standard properties only on request; each child is copied with
    /// childDepth - 1, so childDepth 1 copies the three children and passes them depth 0. refDepth
    /// and instanceCache are only handed on to the child copies, and a given target is filled
    /// instead of a new instance.
    /// </summary>
    internal ServiceClusterSettings GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, ServiceClusterSettings target = null)
    {
      var copy = target ?? new ServiceClusterSettings();

      if (includeStandardProperties)
      {
        copy.ID = ID;
        copy.CreatedDate = CreatedDate;
        copy.ModifiedDate = ModifiedDate;
        copy.ModifiedByUserName = ModifiedByUserName;
      }
      copy.PersistenceMode = PersistenceMode;
      copy.DataCollection = DataCollection;
      copy.TasksImpersonation = TasksImpersonation;
      copy.DatabaseCredentials = childDepth == 0 ? null : DatabaseCredentials == null ? null : DatabaseCredentials.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1);
      copy.SharedPersistenceProperties = childDepth == 0 ? null : SharedPersistenceProperties == null ? null : SharedPersistenceProperties.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1);
      copy.Encryption = childDepth == 0 ? null : Encryption == null ? null : Encryption.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1);
      copy.ServiceCluster = null; // Navigational property - never copied.
      return copy;
    }

    /// <summary>
    /// Unlike GetScalarCopy, this always includes the standard properties and passes the existing
    /// child and parent objects to the new instance's setters instead of copying them.
    /// </summary>
    public ServiceClusterSettings GetFullCopy()
    {
      var copy = new ServiceClusterSettings()
      {
        ID = ID,
        CreatedDate = CreatedDate,
        ModifiedDate = ModifiedDate,
        ModifiedByUserName = ModifiedByUserName,
        PersistenceMode = PersistenceMode,
        DatabaseCredentials = DatabaseCredentials,
        SharedPersistenceProperties = SharedPersistenceProperties,
        DataCollection = DataCollection,
        Encryption = Encryption,
        TasksImpersonation = TasksImpersonation,
        ServiceCluster = ServiceCluster
      };
      return copy;
    }
    #endregion

    #region InMemory Methods
    /// <summary>
    /// Returns this unchanged when already immutable; otherwise it needs a cache from the argument
    /// or from this object, and the argument wins when both are set. The result holds scalar values
    /// and the IDs of any non-null children, not the child objects.
    /// </summary>
    public ServiceClusterSettings ToImmutable(ICachedEntity cache, Boolean includeNavigational = true)
    {
      if (innerObj.Immutable) { return this; }
      if (cache == null && _cache == null)
      {
        throw InMemoryMissingCacheObjectException("ServiceClusterSettings");
      }
      var obj = new ServiceClusterSettings();
      obj.innerObj = new InnerServiceClusterSettings();
      obj.innerObj._cache = (cache == null) ? _cache : cache;
      // The standard properties go through the setters, which works only because the new inner
      // object is not yet flagged immutable; the remaining values are written to the inner object
      // directly.
      obj.ID = ID;
      obj.CreatedDate = CreatedDate;
      obj.ModifiedDate = ModifiedDate;
      obj.ModifiedByUserName = ModifiedByUserName;
      obj.innerObj.PersistenceMode = PersistenceMode;
      if (innerObj.Immutable)
      {
        obj.innerObj.DatabaseCredentialsId = innerObj.DatabaseCredentialsId;
      }
      else if (DatabaseCredentials != null)
      {
        obj.innerObj.DatabaseCredentialsId = DatabaseCredentials.ID;
      }
      if (innerObj.Immutable)
      {
        obj.innerObj.SharedPersistencePropertiesId = innerObj.SharedPersistencePropertiesId;
      }
      else if (SharedPersistenceProperties != null)
      {
        obj.innerObj.SharedPersistencePropertiesId = SharedPersistenceProperties.ID;
      }
      obj.innerObj.DataCollection = DataCollection;
      if (innerObj.Immutable)
      {
        obj.innerObj.EncryptionId = innerObj.EncryptionId;
      }
      else if (Encryption != null)
      {
        obj.innerObj.EncryptionId = Encryption.ID;
      }
      obj.innerObj.TasksImpersonation = TasksImpersonation;
      if (includeNavigational)
      {
        if (innerObj.Immutable)
        {
          obj.innerObj.ServiceClusterId = innerObj.ServiceClusterId;
        }
        else if (ServiceCluster != null)
        {
          obj.innerObj.ServiceClusterId = ServiceCluster.ID;
        }
      }
      // Set last because once it is true, any setter call on obj would swap its inner object
      // through ToMutable.
      obj.innerObj.Immutable = true;
      return obj;
    }

    /// <summary>
    /// Leaves this instance untouched and wraps innerObj.ToMutable() in a new instance; an already
    /// mutable instance returns itself, so callers may get back the same reference.
    /// </summary>
    public ServiceClusterSettings ToMutable()
    {
      if (!innerObj.Immutable) { return this; }
      var obj = new ServiceClusterSettings()
      {
        innerObj = innerObj.ToMutable()
      };
      return obj;
    }

    /// <summary>
    /// Both wrappers refer to one inner object: while it is mutable, a setter on either one changes
    /// what both see, but once it is immutable a setter first gives that wrapper its own inner
    /// object through ToMutable.
    /// </summary>
    public ServiceClusterSettings GetCopyFromCache()
    {
      var obj = new ServiceClusterSettings()
      {
        innerObj = innerObj
      };
      return obj;
    }

    /// <summary>
    /// A null source is ignored, and any source that is not a ServiceClusterSettings makes the cast
    /// throw; only the parent link is copied.
    /// </summary>
    public void CopyNavigationalProperties(object source)
    {
      if (source == null) { return; }
      var copyFrom = (ServiceClusterSettings)source;
      ServiceCluster = copyFrom.ServiceCluster;
    }

    /// <summary>
    /// Works from the child IDs stored by ToImmutable: each child found in the cache gets its
    /// back-reference set to this ID on Add or cleared to Guid.Empty on Delete. Any other action
    /// type, and any child not found, is left alone; the instance must be immutable and hold a
    /// cache or an exception is thrown.
    /// </summary>
    public void SyncRelatedCache(SyncActionType syncActionType)
    {
      if (!innerObj.Immutable)
      {
        throw new Exception("Invalid operation. SyncRelatedCache for ServiceClusterSettings is only for cached objects.");
      }
      if (_cache == null)
      {
        throw new Exception("Object not in cache.");
      }
      var relatedInstanceDatabaseCredentials = _cache.Get<ServiceClusterSettingsDbCredentials>(innerObj.DatabaseCredentialsId);
      if (relatedInstanceDatabaseCredentials != null)
      {
        if (syncActionType == SyncActionType.Add)
        {
          relatedInstanceDatabaseCredentials.ServiceClusterSettingsIdSetId(ID);
        }
        else if (syncActionType == SyncActionType.Delete)
        {
          relatedInstanceDatabaseCredentials.ServiceClusterSettingsIdSetId(Guid.Empty);
        }
      }
      var relatedInstanceSharedPersistenceProperties = _cache.Get<ServiceClusterSettingsSharedPersistenceProperties>(innerObj.SharedPersistencePropertiesId);
      if (relatedInstanceSharedPersistenceProperties != null)
      {
        if (syncActionType == SyncActionType.Add)
        {
          relatedInstanceSharedPersistenceProperties.ServiceClusterSettingsIdSetId(ID);
        }
        else if (syncActionType == SyncActionType.Delete)
        {
          relatedInstanceSharedPersistenceProperties.ServiceClusterSettingsIdSetId(Guid.Empty);
        }
      }
      var relatedInstanceEncryption = _cache.Get<ServiceClusterSettingsEncryption>(innerObj.EncryptionId);
      if (relatedInstanceEncryption != null)
      {
        if (syncActionType == SyncActionType.Add)
        {
          relatedInstanceEncryption.ServiceClusterSettingsIdSetId(ID);
        }
        else if (syncActionType == SyncActionType.Delete)
        {
          relatedInstanceEncryption.ServiceClusterSettingsIdSetId(Guid.Empty);
        }
      }
    }

    /// <summary>
    /// Uses the cache passed in rather than this object's own, and reads the children from
    /// entityObject, which must be a ServiceClusterSettings. For each non-null child, Add inserts
    /// it only when its ID is absent, while Update and Delete act only when it is present, so a
    /// repeated Add or a Delete of a missing child does nothing.
    /// </summary>
    public void CacheChildRelation(Object entityObject, ICachedEntity cache, SyncActionType syncActionType, Object dbObject)
    {
      var parentObject = (ServiceClusterSettings)entityObject;
      if (syncActionType == SyncActionType.Add && parentObject.DatabaseCredentials != null && cache.Get<ServiceClusterSettingsDbCredentials>(parentObject.DatabaseCredentials.ID) == null)
      {
        cache.Add(parentObject.DatabaseCredentials);
      }
      if (syncActionType == SyncActionType.Update && parentObject.DatabaseCredentials != null && cache.Get<ServiceClusterSettingsDbCredentials>(parentObject.DatabaseCredentials.ID) != null)
      {
        cache.Update(parentObject.DatabaseCredentials);
      }
      if (syncActionType == SyncActionType.Delete && parentObject.DatabaseCredentials != null && cache.Get<ServiceClusterSettingsDbCredentials>(parentObject.DatabaseCredentials.ID) != null)
      {
        cache.Delete<ServiceClusterSettingsDbCredentials>(parentObject.DatabaseCredentials.ID);
      }
      if (syncActionType == SyncActionType.Add && parentObject.SharedPersistenceProperties != null && cache.Get<ServiceClusterSettingsSharedPersistenceProperties>(parentObject.SharedPersistenceProperties.ID) == null)
      {
        cache.Add(parentObject.SharedPersistenceProperties);
      }
      if (syncActionType == SyncActionType.Update && parentObject.SharedPersistenceProperties != null && cache.Get<ServiceClusterSettingsSharedPersistenceProperties>(parentObject.SharedPersistenceProperties.ID) != null)
      {
        cache.Update(parentObject.SharedPersistenceProperties);
      }
      if (syncActionType == SyncActionType.Delete && parentObject.SharedPersistenceProperties != null && cache.Get<ServiceClusterSettingsSharedPersistenceProperties>(parentObject.SharedPersistenceProperties.ID) != null)
      {
        cache.Delete<ServiceClusterSettingsSharedPersistenceProperties>(parentObject.SharedPersistenceProperties.ID);
      }
      if (syncActionType == SyncActionType.Add && parentObject.Encryption != null && cache.Get<ServiceClusterSettingsEncryption>(parentObject.Encryption.ID) == null)
      {
        cache.Add(parentObject.Encryption);
      }
      if (syncActionType == SyncActionType.Update && parentObject.Encryption != null && cache.Get<ServiceClusterSettingsEncryption>(parentObject.Encryption.ID) != null)
      {
        cache.Update(parentObject.Encryption);
      }
      if (syncActionType == SyncActionType.Delete && parentObject.Encryption != null && cache.Get<ServiceClusterSettingsEncryption>(parentObject.Encryption.ID) != null)
      {
        cache.Delete<ServiceClusterSettingsEncryption>(parentObject.Encryption.ID);
      }
    }

    /// <summary>
    /// Names match case-sensitively; an unknown name or an unset child gives Guid.Empty, and so
    /// does ServiceCluster, which has no case here.
    /// </summary>
    public override Guid GetRelatedObjectID(string propertyName)
    {
      switch (propertyName)
      {
        case "DatabaseCredentials":
          if (DatabaseCredentials != null) { return DatabaseCredentials.ID; }
          break;
        case "SharedPersistenceProperties":
          if (SharedPersistenceProperties != null) { return SharedPersistenceProperties.ID; }
          break;
        case "Encryption":
          if (Encryption != null) { return Encryption.ID; }
          break;
      }
      return Guid.Empty;
    }

    /// <summary>
    /// Returns a new empty list on each call, so no related entity is reported.
    /// </summary>
    public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
    {
      return new List<Tuple<Type, Guid>>();
    }
    #endregion

    #region IRepositoryObject Methods

    /// <summary>
    /// Dates are written as an 8-digit date, a literal T, a 6-digit time and six fractional-second
    /// digits, and a null user name becomes an empty string. PersistenceMode and the children are
    /// not included.
    /// </summary>
    public override IDictionary<string, string> GetPropertyValues()
    {
      var dictionary = new Dictionary<string,string>();
      dictionary.Add("ID", this.ID.ToString());
      dictionary.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
      dictionary.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
      dictionary.Add("ModifiedByUserName", this.ModifiedByUserName ?? String.Empty);
      dictionary.Add("DataCollection", this.DataCollection.ToString());
      dictionary.Add("TasksImpersonation", this.TasksImpersonation.ToString());
      return dictionary;
    }

    /// <summary>
    /// Performs the same lookup as GetRelatedObjectID through ordinal string comparison; a null
    /// referenceName throws NullReferenceException at the first Equals call.
    /// </summary>
    public override Guid GetSingleReferenceID(string referenceName)
    {
      if (referenceName.Equals("DatabaseCredentials") && this.DatabaseCredentials != null)
      {
        return this.DatabaseCredentials.ID;
      }
      if (referenceName.Equals("SharedPersistenceProperties") && this.SharedPersistenceProperties != null)
      {
        return this.SharedPersistenceProperties.ID;
      }
      if (referenceName.Equals("Encryption") && this.Encryption != null)
      {
        return this.Encryption.ID;
      }
      return Guid.Empty;
    }
    #endregion

    #region IRepositoryObject Children Methods

    /// <summary>
    /// Always replaces all three children with new instances built with false, discarding any
    /// existing ones.
    /// </summary>
    public override void Init(bool initOptional)
    {
      this.Encryption = new ServiceClusterSettingsEncryption(false);
      this.DatabaseCredentials = new ServiceClusterSettingsDbCredentials(false);
      this.SharedPersistenceProperties = new ServiceClusterSettingsSharedPersistenceProperties(false);
    }
    #endregion

    #region Equals and GetHashCode

    /// <summary>
    /// Leaves the shared properties to base.Equals, then compares the three scalars; children and
    /// the parent link play no part, so instances with different children can still be equal.
    /// </summary>
    public override bool Equals(object obj)
    {
      var other = obj as ServiceClusterSettings;
      if (other == null) { return false; }
      if (!base.Equals(other)) { return false; }
      if (!this.PersistenceMode.Equals(other.PersistenceMode)) { return false; }
      if (!this.DataCollection.Equals(other.DataCollection)) { return false; }
      if (!this.TasksImpersonation.Equals(other.TasksImpersonation)) { return false; }
      return true;
    }

    /// <summary>
    /// Multiplication binds tighter than XOR, so each scalar hash is multiplied by 397 before it is
    /// XORed in. For example, DataCollection true and TasksImpersonation false add 1*397 ^ 0*397 =
    /// 397, using the same three scalars that Equals compares.
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode()
      ^ PersistenceMode.GetHashCode() * 397
      ^ DataCollection.GetHashCode() * 397
      ^ TasksImpersonation.GetHashCode() * 397;
    }
    #endregion

    #region IValidatable Methods

    /// <summary>
    /// A null validator throws ArgumentNullException; otherwise the result and the broken rules
    /// come straight from validator.IsValid.
    /// </summary>
    public bool Validate(IValidator<ServiceClusterSettings> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
    {
      if (validator == null) { throw new ArgumentNullException("validator"); }
      return validator.IsValid(this, operation, out brokenRules);
    }
    #endregion

    #region  Public RepositoryObject Methods

    /// <summary>
    /// Runs base.Identify first, then gives Encryption this object's ID before identifying it, so
    /// Encryption is keyed by whatever ID the parent holds at that point; Encryption must be
    /// non-null.
    /// </summary>
    public override void Identify()
    {
      base.Identify();
      this.Encryption.ID = this.ID;
      this.Encryption.Identify();
    }
    /// <summary>
    /// Pushes the same date and flag to all three children after the base update; each child must
    /// be non-null, as it is after Init, or a NullReferenceException is thrown.
    /// </summary>
    public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
    {
			base.ModifyDate(modifyDate, modifyDateFlag);
			this.DatabaseCredentials.ModifyDate(modifyDate, modifyDateFlag);
			this.SharedPersistenceProperties.ModifyDate(modifyDate, modifyDateFlag);
			this.Encryption.ModifyDate(modifyDate, modifyDateFlag);
		}

    /// <summary>
    /// Propagates the user name to all three children in the same way ModifyDate propagates the
    /// date, with the same need for non-null children.
    /// </summary>
    public override void ModifyUserName(string modifiedByUserName)
    {
      base.ModifyUserName(modifiedByUserName);
      this.DatabaseCredentials.ModifyUserName(modifiedByUserName);
      this.SharedPersistenceProperties.ModifyUserName(modifiedByUserName);
      this.Encryption.ModifyUserName(modifiedByUserName);
    }
    #endregion

    #region  IRebuildableEntity Methods

    /// <summary>
    /// Matching ignores case because the name is lower-cased with the invariant culture first;
    /// unknown names are ignored, and a value of the wrong type throws InvalidCastException. As an
    /// explicit implementation, it can be called only through an IRebuildableEntity reference.
    /// </summary>
    void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
    {
      propertyName = propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture);
      switch(propertyName)
      {
        case "databasecredentials":
          this.DatabaseCredentials = (ServiceClusterSettingsDbCredentials)singleChildOrRef;
          break;
        case "sharedpersistenceproperties":
          this.SharedPersistenceProperties = (ServiceClusterSettingsSharedPersistenceProperties)singleChildOrRef;
          break;
        case "encryption":
          this.Encryption = (ServiceClusterSettingsEncryption)singleChildOrRef;
          break;
        default:
        break;
      }
    }
    #endregion

    #region  Serialization Context

    /// <summary>
    /// Stores the flag and, if credentials are present, replaces DatabaseCredentials with its
    /// mutable form through the property setter before giving it the same flag; the other two
    /// children keep their current context.
    /// </summary>
    public override SerializationContextFlags SerializationContext
      {
      get { return _serializationContext; }
      set
      {
        _serializationContext = value;
      if (this.DatabaseCredentials != null) { this.DatabaseCredentials = this.DatabaseCredentials.ToMutable(); this.DatabaseCredentials.SerializationContext = value; }
      }
      }
    #endregion
  }
}
