/*
 * Defines a repository service entity whose state lives in a wrapped inner object, which is either
 * mutable or an immutable snapshot holding related entities only as IDs for an entity cache.
 * Property setters create the inner object if it is missing and, when it is immutable, replace it
 * with its mutable form before writing. Copy methods build copies of the entity graph limited by
 * reference depth and child depth, and share one ModelInstanceCache so an object reached twice is
 * copied once. ToImmutable produces the cached form, and SyncRelatedCache and CacheChildRelation
 * keep related cached entities consistent on add, update and delete. Identify, ModifyDate and
 * ModifyUserName pass their changes down to the owned custom properties and settings.
 */
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace Repository.Domain.Model
{
  [DataContract]
  [Resource(Name = nameof(RepositoryService), FullName = nameof(RepositoryService), Operations = Operations.All)]
  [AllowedSecurityActions((long)(SecurityActions.ChangeOwner | SecurityActions.Create | SecurityActions.Delete | SecurityActions.Update))]
  public class RepositoryService : AbstractRepositoryRootObject, ICopyable<RepositoryService>, IValidatable<RepositoryService>, ICustomPropertiesObject, ICustomPropertyResourceObject, IRebuildableEntity
  {
    #region DataObject

    /// <summary>
    /// Holds all state of the entity; every getter reads through it, so each constructor assigns it
    /// before anything else is touched.
    /// </summary>
    private InnerRepositoryService innerObj;
    /// <summary>
    /// The cache reference lives on the inner object, so wrappers that share one inner object (see
    /// GetCopyFromCache) also share its cache.
    /// </summary>
    private ICachedEntity _cache
    {
      get { return innerObj._cache; }
      set { innerObj._cache = value; }
    }
    /// <summary>
    /// The property setters do not call this guard; they replace an immutable inner object instead
    /// of throwing.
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
    [DataMember(Name = "id")]
    public override Guid ID
    {
      get { return innerObj.ID; }
      // Same pattern in every setter: create the inner object if it is null, and if it is
      // immutable, swap in the object returned by ToMutable so the write never lands on the
      // immutable inner object.
      set 
      {
        if (innerObj == null)
        {
          innerObj = new InnerRepositoryService();
        }

        if (innerObj.Immutable)
        {
          innerObj = innerObj.ToMutable();
        }
        innerObj.ID = value;
      }
    }
    [Required]
    [StandardProperty]
    [DataMember(Name = "createdDate")]
    [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
    public override DateTime CreatedDate
    {
      get { return innerObj.CreatedDate; }
      set 
      {
        if (innerObj == null)
        {
          innerObj = new InnerRepositoryService();
        }

        if (innerObj.Immutable)
        {
          innerObj = innerObj.ToMutable();
        }
        innerObj.CreatedDate = value;
      }
    }
    [Required]
    [StandardProperty]
    [DataMember(Name = "modifiedDate")]
    [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
    public override DateTime ModifiedDate
    {
      get { return innerObj.ModifiedDate; }
      set 
      {
        if (innerObj == null)
        {
          innerObj = new InnerRepositoryService();
        }

        if (innerObj.Immutable)
        {
          innerObj = innerObj.ToMutable();
        }
        innerObj.ModifiedDate = value;
      }
    }
    [Required]
    [StandardProperty]
    [MaxLength]
    [DataMember(Name = "modifiedByUserName")]
    [DefaultValue("")]
    public override string ModifiedByUserName
    {
      get { return innerObj.ModifiedByUserName; }
      set 
      {
        if (innerObj == null)
        {
          innerObj = new InnerRepositoryService();
        }

        if (innerObj.Immutable)
        {
          innerObj = innerObj.ToMutable();
        }
        innerObj.ModifiedByUserName = value;
      }
    }

    /// <summary>
    /// Forwards straight to the inner ID list without the immutable swap the setters do, so it
    /// changes a cached inner object in place; related entities' SyncRelatedCache methods use these
    /// ID helpers the same way this class uses theirs.
    /// </summary>
    public void CustomPropertiesIdsAddId(Guid id)
    {
      innerObj.CustomPropertiesIdsAddId(id);
    }

    public void CustomPropertiesIdsDeleteId(Guid id)
    {
      innerObj.CustomPropertiesIdsDeleteId(id);
    }

    /// <summary>
    /// Marked Child, so these values are owned: Identify, ModifyDate, ModifyUserName and
    /// CacheChildRelation cascade into them, unlike the Reference properties.
    /// </summary>
    [Child]
    [DataMember(Name = "customProperties")]
    public virtual List<CustomPropertyValue> CustomProperties
    {
      get { return innerObj.CustomProperties; }
      set 
      {
        if (innerObj == null)
        {
          innerObj = new InnerRepositoryService();
        }

        if (innerObj.Immutable)
        {
          innerObj = innerObj.ToMutable();
        }
        innerObj.CustomProperties = value;
      }
    }

    /// <summary>
    /// Sets only the stored ID of the single reference on the inner object, with no immutable swap.
    /// </summary>
    public void ServerNodeConfigurationIdSetId(Guid id)
    {
      innerObj.ServerNodeConfigurationIdSetId(id);
    }

    [Reference]
    [DataMember(Name = "serverNodeConfiguration")]
    public virtual ServerNodeConfiguration ServerNodeConfiguration
    {
      get { return innerObj.ServerNodeConfiguration; }
      set 
      {
        if (innerObj == null)
        {
          innerObj = new InnerRepositoryService();
        }

        if (innerObj.Immutable)
        {
          innerObj = innerObj.ToMutable();
        }
        innerObj.ServerNodeConfiguration = value;
      }
    }

    public void SettingsIdSetId(Guid id)
    {
      innerObj.SettingsIdSetId(id);
    }

    [Child]
    [DataMember(Name = "settings")]
    public virtual RepositoryServiceSettings Settings
    {
      get { return innerObj.Settings; }
      set 
      {
        if (innerObj == null)
        {
          innerObj = new InnerRepositoryService();
        }

        if (innerObj.Immutable)
        {
          innerObj = innerObj.ToMutable();
        }
        innerObj.Settings = value;
      }
    }

    public void TagsIdsAddId(Guid id)
    {
      innerObj.TagsIdsAddId(id);
    }

    public void TagsIdsDeleteId(Guid id)
    {
      innerObj.TagsIdsDeleteId(id);
    }

    [Reference]
    [IsOptional]
    [DataMember(Name = "tags")]
    public virtual List<Tag> Tags
    {
      get { return innerObj.Tags; }
      set 
      {
        if (innerObj == null)
        {
          innerObj = new InnerRepositoryService();
        }

        if (innerObj.Immutable)
        {
          innerObj = innerObj.ToMutable();
        }
        innerObj.Tags = value;
      }
    }

    #endregion

    # region Constructors

    /// <summary>
    /// Uses the setters in order after creating the inner object. new Guid() is Guid.Empty, and
    /// both dates take the SQL minimum that matches the DefaultValue attributes. Settings is left
    /// null here; only Init assigns it.
    /// </summary>
    public RepositoryService()
    {
      innerObj = new InnerRepositoryService();
      ID = new Guid();
      CreatedDate = DateTimeUtilities.SQLMinValue;
      ModifiedDate = DateTimeUtilities.SQLMinValue;
      ModifiedByUserName = string.Empty;
      CustomProperties = new List<CustomPropertyValue>();
      Tags = new List<Tag>();
    }

    /// <summary>
    /// Chains through this(false) and then this(), so Init has already created Settings before the
    /// inherited Copy fills the instance from the given object.
    /// </summary>
    public RepositoryService(IRepositoryObject repositoryObject)
      : this(false)
    {
      Copy(repositoryObject, this);
    }

    /// <summary>
    /// Init always creates a Settings object. With populateExtensively true, the constructor also
    /// adds one custom property value, which receives the same flag, plus one
    /// ServerNodeConfiguration and one Tag.
    /// </summary>
    public RepositoryService(bool populateExtensively)
      : this()
    {
      Init(false);
      if (populateExtensively)
      {
        CustomProperties.Add(new CustomPropertyValue(populateExtensively));

        ServerNodeConfiguration = new ServerNodeConfiguration();

        Tags.Add(new Tag());
      }
    }

    #endregion
    #region Copy

    /// <summary>
    /// Copy selected objects (by reference) into the instance
    /// </summary>
    /// <param name="source">Repository service from whom the copy will be made.</param>
    /// <param name="includeStandardProperties">Indicates whether include standard properties</param>
    /// <param name="includeRefsAndChildren">Indicates whether include child and references</param>
    public void CopyFrom(RepositoryService source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
    {
      // A flag maps to depth -1 or 0. Decrementing -1 gives -2, -3 and so on, which never hits the
      // 0 checks, so every level is copied; 0 copies none. Passing this as the target fills the
      // current instance, and its standard properties are only overwritten when
      // includeStandardProperties is true.
      source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
    }

    /// <summary>
    /// Makes a scalar copy of current service
    /// </summary>
    /// <param name="includeStandardProperties">Indicates whether or not to include standard properties in copy.</param>
    /// <param name="includeRefsAndChildren">Indicates whether or not to include all references and children in copy.</param>
    /// <returns>Repository service that represents the scalar copy</returns>
    public RepositoryService GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
    {
      // Same flag-to-depth mapping as CopyFrom: true gives unlimited depth (-1), false gives none
      // (0).
      return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
    }

    /// <summary>
    /// Makes a scalar copy of current service
    /// </summary>
    /// <param name="includeStandardProperties">Indicates whether or not to include standard properties in copy.</param>
    /// <param name="refDepth">Number of levels down in the object graph of references to be copied.</param>
    /// <param name="childDepth">Number of levels down in the object graph of children to be copied.</param>
    /// <returns>Repository service that represents the scalar copy</returns>
    public RepositoryService GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
    {
      // A fresh ModelInstanceCache per top-level call means shared objects in the graph are copied
      // once within that call only.
      return this.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
    }

    /// <summary>
    /// Example: GetScalarCopy(false, false) passes depths 0 and 0. The result is a new instance
    /// with default ID and dates, empty Tags and CustomProperties, and a null
    /// ServerNodeConfiguration and Settings, because the default constructor never runs Init.
    /// </summary>
    internal RepositoryService GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, RepositoryService target = null)
    {
      var scalarCopy = target ?? new RepositoryService();

      if (includeStandardProperties)
      {
        scalarCopy.ID = ID;
        scalarCopy.CreatedDate = CreatedDate;
        scalarCopy.ModifiedDate = ModifiedDate;
        scalarCopy.ModifiedByUserName = ModifiedByUserName;
      }
      // References cost one level of refDepth and keep childDepth. Example: with refDepth 1, the
      // configuration is copied with refDepth 0, so its own references come out null. GetOrAdd
      // keys on the source object, so a configuration reached again elsewhere reuses the same
      // copy.
      scalarCopy.ServerNodeConfiguration = refDepth == 0 ? null : instanceCache.GetOrAdd(ServerNodeConfiguration, dst => { ServerNodeConfiguration?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst); });
      // Each tag goes through the shared instance cache. A null source list or a refDepth of 0
      // yields an empty list, not null.
      scalarCopy.Tags = (refDepth == 0 ? null : Tags?.Select(src => instanceCache.GetOrAdd(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst))).ToList()) ?? new List<Tag>();
      // Children cost one level of childDepth and keep refDepth, the mirror of the reference rule
      // above; they are not deduplicated through the instance cache.
      scalarCopy.CustomProperties = (childDepth == 0 ? null : CustomProperties?.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1)).ToList()) ?? new List<CustomPropertyValue>();
      // Unlike the list properties, Settings becomes null rather than an empty default when
      // childDepth is 0.
      scalarCopy.Settings = childDepth == 0 ? null : Settings?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1);
      return scalarCopy;
    }

    /// <summary>
    /// Gets a copy of the object with some minor differences
    /// </summary>
    /// <returns>A copy of the object where empty containers remain empty and cached destination object family is populated.</returns>
    /// <remarks>
    /// Changes are:
    /// - ServerNodeConfiguration - is not scalar copy
    /// - Settings - is not scalar copy
    /// </remarks>
    public RepositoryService GetFullCopy()
    {
      // The lists are new, but their elements are the same objects as in the source.
      // ServerNodeConfiguration and Settings are shared by reference, not copied, and Privileges
      // is carried over as well.
      var fullCopy = new RepositoryService();
      fullCopy.ID = ID;
      fullCopy.CreatedDate = CreatedDate;
      fullCopy.ModifiedDate = ModifiedDate;
      fullCopy.ModifiedByUserName = ModifiedByUserName;

      fullCopy.CustomProperties.AddRange(CustomProperties);
      fullCopy.ServerNodeConfiguration = ServerNodeConfiguration;
      fullCopy.Settings = Settings;
      fullCopy.Tags.AddRange(Tags);

      fullCopy.Privileges = Privileges;
      return fullCopy;
    }

    #endregion
    #region Immutable

    /// <summary>
    /// Gets the immutable version of the current service. This operation is presumably heavy on the memory considering that in the general cases the relation is multiple to one between service and the all related structure, hence it is opted for the operation to be executed only on demand and as granular as possible.
    /// </summary>
    /// <param name="cache">Cache of the entities needed to create the full structure of the service</param>
    /// <param name="includeNavigational">Indicates whether copied object should include related objects.</param>
    /// <returns>The immutable version of the repository service.</returns>
    public RepositoryService ToImmutable(ICachedEntity cache, bool includeNavigational = true)
    {
      // An already immutable instance is returned as is, so the branches below always take their
      // mutable path.
      if (innerObj.Immutable) return this;
      // A cache must come either from the argument or from one already attached; the argument wins
      // when both exist.
      if (cache == null && _cache == null) throw InMemoryMissingCacheObjectException(nameof(RepositoryService));

      // The inner object created by the constructor is discarded and replaced with a fresh one
      // that carries the chosen cache.
      var copy = new RepositoryService();
      copy.innerObj = new InnerRepositoryService();
      copy.innerObj._cache = cache != null ? cache : _cache;

      // These setters write directly because the new inner object is still mutable; the Immutable
      // flag is only raised at the end.
      copy.ID = ID;
      copy.CreatedDate = CreatedDate;
      copy.ModifiedDate = ModifiedDate;
      copy.ModifiedByUserName = ModifiedByUserName;

      // Navigation objects are reduced to IDs, so the cached form holds no object graph. A null
      // list gives an empty ID list.
      copy.innerObj.CustomPropertiesIds = new List<Guid>();
      if (!innerObj.Immutable)
      {
        if (CustomProperties != null)
        {
          copy.innerObj.CustomPropertiesIds.AddRange(CustomProperties.Select(x => x.ID));
        }
      }
      else
      {
        copy.innerObj.CustomPropertiesIds.AddRange(innerObj.CustomPropertiesIds);
      }
      // When the reference is null, ServerNodeConfigurationId keeps the inner object's default.
      if (!innerObj.Immutable)
      {
        if (ServerNodeConfiguration != null)
        {
          copy.innerObj.ServerNodeConfigurationId = ServerNodeConfiguration.ID;
        }
      }
      else
      {
        copy.innerObj.ServerNodeConfigurationId = innerObj.ServerNodeConfigurationId;
      }
      if (!innerObj.Immutable)
      {
        if (Settings != null)
        {
          copy.innerObj.SettingsId = Settings.ID;
        }
      }
      else
      {
        copy.innerObj.SettingsId = innerObj.SettingsId;
      }
      // Tags are stored by ID in the same way as custom properties.
      copy.innerObj.TagsIds = new List<Guid>();
      if (!innerObj.Immutable)
      {
        if (Tags != null)
        {
          copy.innerObj.TagsIds.AddRange(Tags.Select(x => x.ID));
        }
      }
      else
      {
        copy.innerObj.TagsIds.AddRange(innerObj.TagsIds);
      }
      // Set last: if it were raised earlier, the setter calls above would swap the inner object
      // for a mutable one.
      copy.innerObj.Immutable = true;

      return copy;
    }

    /// <summary>
    /// Mutable instances come back unchanged; immutable ones get a new wrapper around the inner
    /// object's ToMutable result, and this instance is left as it was.
    /// </summary>
    public RepositoryService ToMutable()
    {
      if (!innerObj.Immutable) return this;

      var copy = new RepositoryService();
      copy.innerObj = innerObj.ToMutable();
      return copy;
    }

    /// <summary>
    /// The new wrapper shares the same inner object, so both see the same state and cache until a
    /// setter on one of them swaps its own inner object.
    /// </summary>
    public RepositoryService GetCopyFromCache()
    {
      var copy = new RepositoryService();
      copy.innerObj = this.innerObj;
      return copy;
    }

    /// <summary>
    /// A non-null source of another type makes the cast throw InvalidCastException.
    /// </summary>
    public void CopyNavigationalProperties(object source)
    {
      if (source != null)
      {
        var src = (RepositoryService)source;
      }
    }

    /// <summary>
    /// Works only on the cached form and walks its stored IDs, skipping any not found in the cache.
    /// Add and Delete update back-references: single-owner children (custom properties, settings)
    /// have their RepositoryServiceId set to this ID or to Guid.Empty, while the configuration and
    /// tags add or remove this ID in their lists. Any other action type changes nothing.
    /// </summary>
    public void SyncRelatedCache(SyncActionType syncActionType)
    {
      if (!innerObj.Immutable) throw new Exception("Invalid operation. SyncRelatedCache for RepositoryService is only for cached objects.");
      if (_cache == null) throw new Exception("Object not in cache.");
      foreach (var item in innerObj.CustomPropertiesIds)
      {
        var _item = _cache.Get<CustomPropertyValue>(item);
        if (_item != null)
        {
          if (syncActionType == SyncActionType.Add)
          {
            _item.RepositoryServiceIdSetId(ID);
          }
          if (syncActionType == SyncActionType.Delete)
          {
            _item.RepositoryServiceIdSetId(Guid.Empty);
          }
        }
      }
      { 
        // A single reference, so it is one lookup by the stored ID rather than a loop.
        var _item = _cache.Get<ServerNodeConfiguration>(innerObj.ServerNodeConfigurationId);
        if (_item != null)
        {
          if (syncActionType == SyncActionType.Add)
          {
            _item.RepositoryServicesIdsAddId(ID);
          }
          if (syncActionType == SyncActionType.Delete)
          {
            _item.RepositoryServicesIdsDeleteId(ID);
          }
        }
      }
      { 
        var _item = _cache.Get<RepositoryServiceSettings>(innerObj.SettingsId);
        if (_item != null)
        {
          if (syncActionType == SyncActionType.Add)
          {
            _item.RepositoryServiceIdSetId(ID);
          }
          if (syncActionType == SyncActionType.Delete)
          {
            _item.RepositoryServiceIdSetId(Guid.Empty);
          }
        }
      }
      foreach (var item in innerObj.TagsIds)
      {
        var _item = _cache.Get<Tag>(item);
        if (_item != null)
        {
          if (syncActionType == SyncActionType.Add)
          {
            _item.RepositoryServicesIdsAddId(ID);
          }
          if (syncActionType == SyncActionType.Delete)
          {
            _item.RepositoryServicesIdsDeleteId(ID);
          }
        }
      }
    }

    /// <summary>
    /// Only owned children are written into the cache here: custom properties and settings, not the
    /// configuration or tags.
    /// </summary>
    public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
    {
      var entityObj = (RepositoryService)entityObject;
      switch (syncActionType)
      {
        case SyncActionType.Add:
          // Add inserts only entries the cache does not already hold, so repeated adds do not
          // duplicate.
          foreach (var item in entityObj.CustomProperties)
          {
            if (cache.Get<CustomPropertyValue>(item.ID) == null)
            {
              cache.Add(item);
            }
          }
          break;
        case SyncActionType.Update:
          // Example: the stored object has custom properties A, B and C, and the entity now has A
          // and C. A and C are updated, and B is found missing and deleted from the cache.
          var existingIds = new List<Guid>();
          foreach (var item in entityObj.CustomProperties)
          {
            cache.Update(item);
            existingIds.Add(item.ID);
          }
          // find how many were deleted compare in/out
          if (dbObject != null)
          {
            // Without a stored object to compare against, removed custom properties stay in the
            // cache.
            foreach (var item in ((RepositoryService)dbObject).CustomProperties.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList())
            {
              cache.Delete<CustomPropertyValue>(item);
            }
          }
          break;
        case SyncActionType.Delete:
          foreach (var item in entityObj.CustomProperties)
          {
            if (cache.Get<CustomPropertyValue>(item.ID) != null)
            {
              cache.Delete<CustomPropertyValue>(item.ID);
            }
          }
          break;
      }
      // On Update, Settings is refreshed only if it is already cached, and a Settings object not
      // yet cached is not added.
      if (syncActionType == SyncActionType.Add && entityObj.Settings != null && cache.Get<RepositoryServiceSettings>(entityObj.Settings.ID) == null)
      {
        cache.Add(entityObj.Settings);
      }
      if (syncActionType == SyncActionType.Update && entityObj.Settings != null && cache.Get<RepositoryServiceSettings>(entityObj.Settings.ID) != null)
      {
        cache.Update(entityObj.Settings);
      }
      if (syncActionType == SyncActionType.Delete && entityObj.Settings != null && cache.Get<RepositoryServiceSettings>(entityObj.Settings.ID) != null)
      {
        cache.Delete<RepositoryServiceSettings>(entityObj.Settings.ID);
      }
    }
    #endregion
    #region ReferentialIntegrity
    /// <summary>
    /// Only the two single-valued related objects are resolved; any other name, or a null related
    /// object, yields Guid.Empty.
    /// </summary>
    public override Guid GetRelatedObjectID(string propertyName)
    {
      switch (propertyName)
      {
        case nameof(RepositoryService.ServerNodeConfiguration):
          if(ServerNodeConfiguration != null) return ServerNodeConfiguration.ID;
          break;
        case nameof(RepositoryService.Settings):
          if (Settings != null) return Settings.ID;
          break;
      }
      return Guid.Empty;
    }
    /// <summary>
    /// Only custom property IDs are listed; tags, the configuration and settings are not included.
    /// </summary>
    public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
    {
      var relatedObjectsSecurity = new List<Tuple<Type, Guid>>();
      if (CustomProperties != null)
      {
        relatedObjectsSecurity.AddRange(CustomProperties.Select(x => new Tuple<Type, Guid>(typeof(CustomPropertyValue), x.ID)));
      }

      return relatedObjectsSecurity;
    }
    #endregion

    #region Misc

    /// <summary>
    /// Produces a flat string map. Dates use a fixed invariant-style pattern with microseconds, and
    /// a null configuration or user name becomes an empty string. Settings and tags are not
    /// included.
    /// </summary>
    public override IDictionary<string, string> GetPropertyValues()
    {
      var values = new Dictionary<string, string>();

      values.Add("ID", ID.ToString());
      values.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
      values.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
      values.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
      values.Add("ServerNodeConfiguration.ID", this.ServerNodeConfiguration != null ? this.ServerNodeConfiguration.ID.ToString() : string.Empty);

      return values;
    }

    /// <summary>
    /// The name match is case-sensitive, unlike SetSingleChildOrRef, and a null name throws on
    /// Equals.
    /// </summary>
    public override Guid GetSingleReferenceID(string referenceName)
    {
      if (referenceName.Equals(nameof(ServerNodeConfiguration))
        && this.ServerNodeConfiguration != null) return this.ServerNodeConfiguration.ID;
      if (referenceName.Equals(nameof(Settings))
        && this.Settings != null) return this.Settings.ID;

      return default(Guid);
    }

    /// <summary>
    /// The flag is ignored, and any existing Settings is replaced with a new
    /// RepositoryServiceSettings(false).
    /// </summary>
    public override void Init(bool initOptional)
    {
      Settings = new RepositoryServiceSettings(false);
    }

    /// <summary>
    /// Requires the same runtime type or a subclass and then defers to the base comparison;
    /// GetHashCode stays consistent by also using the base.
    /// </summary>
    public override bool Equals(Object obj)
    {
      var instance = obj as RepositoryService;

      return instance != null && base.Equals(instance);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    /// <summary>
    /// Delegates entirely to the validator, which fills brokenRules.
    /// </summary>
    public bool Validate(IValidator<RepositoryService> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
    {
      if (validator == null) throw new ArgumentNullException("validator");

      return validator.IsValid(this, operation, out brokenRules);
    }

    /// <summary>
    /// Settings receives the same ID as the service, keeping the two keyed one-to-one. Settings
    /// must be non-null, which holds after Init but not after the parameterless constructor alone.
    /// </summary>
    public override void Identify()
    {
      base.Identify();

      foreach (var customProperty in this.CustomProperties)
      {
        customProperty.Identify();
      }
      this.Settings.ID = this.ID;
      this.Settings.Identify();
    }

    /// <summary>
    /// The date goes to every custom property and to Settings, which must be non-null here.
    /// </summary>
    public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
    {
      base.ModifyDate(modifyDate, modifyDateFlag);

      foreach (var customProperty in this.CustomProperties)
      {
        customProperty.ModifyDate(modifyDate, modifyDateFlag);
      }
      this.Settings.ModifyDate(modifyDate, modifyDateFlag);
    }

    /// <summary>
    /// Same cascade as ModifyDate, with the same need for a non-null Settings.
    /// </summary>
    public override void ModifyUserName(string modifiedByUserName)
    {
      base.ModifyUserName(modifiedByUserName);

      foreach (var customProperty in this.CustomProperties)
      {
        customProperty.ModifyUserName(modifiedByUserName);
      }
      this.Settings.ModifyUserName(modifiedByUserName);
    }

    /// <summary>
    /// Sets the child/reference object based on property name.
    /// </summary>
    /// <param name="propertyName">The name of the child/reference property.</param>
    /// <param name="singleChildOrRef">The child/reference that should be set.</param>
    void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
    {
      // Names are lowercased with the invariant culture, so matching ignores case. Unknown names
      // are ignored, and a value of the wrong type makes the cast throw.
      switch (propertyName.ToLower(CultureInfo.InvariantCulture))
      {
        case "servernodeconfiguration":
          this.ServerNodeConfiguration = (ServerNodeConfiguration)singleChildOrRef;
          break;
        case "settings":
          this.Settings = (RepositoryServiceSettings)singleChildOrRef;
          break;
      }
    }

    #endregion
  }
}
