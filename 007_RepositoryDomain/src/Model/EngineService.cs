using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using System.Linq;

using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using System.Runtime.Serialization;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.ExtendedFramework.Extensions;

namespace Repository.Domain.Model
{
    /// <summary>
    /// The EngineService object holds the logical information for Garvovex Sense Engine Service.
    /// </summary>
    [DataContract]
    [Resource(Name = "EngineService", FullName = nameof(EngineService), Operations = Operations.All)]
    [AllowedSecurityActions((long)(SecurityActions.Update | SecurityActions.Read | SecurityActions.Create | SecurityActions.Delete))]
    public class EngineService : AbstractRepositoryRootObject, ICopyable<EngineService>, IValidatable<EngineService>, ICustomPropertiesObject, ICustomPropertyResourceObject, IRebuildableEntity
    {
        /// <summary>
        /// This is the inner representation of this object. All data is saved here and the synchronous cache must reference this object only when updating or adding this object to the cache.
        /// </summary>
        private InnerEngineService innerObj;

        private ICachedEntity _cache
        {
            get
            {
                // The cache link lives on the inner object, so wrappers sharing one inner object
                // also share one cache.
                return innerObj._cache;
            }

            set
            {
                innerObj._cache = value;
            }
        }

        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
            {
                // Cached snapshots are read-only; callers must call ToMutable first to get an
                // editable copy.
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
            }
        }



        /// <summary>
        /// Gets or sets the unique identifier of the object.
        /// </summary>
        [Key]
        [InCondensed]
        [global::Repository.Domain.Attributes.StandardProperty]
        
        [DataMember(Name = "id")]
        public override Guid ID
        {
            get { return innerObj.ID; }
            set 
            { 
                // The null check covers a setter running before the constructor has assigned the
                // inner object.
                if (innerObj == null) innerObj = new InnerEngineService();
                // Setters never write into an immutable inner object: they first replace it with a
                // mutable copy, so a cached snapshot shared through GetCopyFromCache keeps its
                // values while this wrapper diverges.
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.ID = (Guid)value; 
            }
        }

        /// <summary>
        /// Gets or sets the creation timestamp of the object. Defaults to 01/01/1753 00:00:00 of UTC timezone which translates into DateTime.MinValue for SQL-Server
        /// </summary>
        [Required]
        [global::Repository.Domain.Attributes.StandardProperty]
        
        [DataMember(Name = "createdDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime CreatedDate 
        {
            get { return innerObj.CreatedDate; }
            set 
            {
                if (innerObj == null) innerObj = new InnerEngineService();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.CreatedDate = (DateTime)value;
            }
        }

        /// <summary>
        /// Gets or sets the last modified timestamp of the object. Defaults to 01/01/1753 00:00:00 of UTC timezone which translates into DateTime.MinValue for SQL-Server
        /// </summary>
        [Required]
        [global::Repository.Domain.Attributes.StandardProperty]
        
        [DataMember(Name = "modifiedDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime ModifiedDate 
        {
            get { return innerObj.ModifiedDate; }
            set 
            {
                if (innerObj == null) innerObj = new InnerEngineService();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.ModifiedDate = (DateTime)value;
            }
        }

        /// <summary>
        /// Gets or sets the user name of the identity that modified the object last.
        /// </summary>
        [Required]
        [global::Repository.Domain.Attributes.StandardProperty]
        [MaxLength]
        
        [DataMember(Name = "modifiedByUserName")]
        [DefaultValue("")]
        public override string ModifiedByUserName 
        {
            get { return innerObj.ModifiedByUserName; }
            set 
            { 
                if (innerObj == null) innerObj = new InnerEngineService();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.ModifiedByUserName = value; 
            }
        }  

        /// <summary>
        /// Adds a CustomProperty ID to a temporary buffer, so that when it is saved, it is added to the list of CustomPropertys.
        /// </summary>
        /// <param name="id">CustomProperty ID</param>
        public void CustomPropertiesIdsAddId(Guid id)
        {
            // The id is buffered on the inner object and only applied when the object is saved.
            innerObj.CustomPropertiesIdsAddId(id);
        }

        /// <summary>
        /// Marks a given CustomProperty for deletion. The delete takes place on save.
        /// </summary>
        /// <param name="id">ID of the CustomProperty to delete</param>
        public void CustomPropertiesIdsDeleteId(Guid id)
        {
            innerObj.CustomPropertiesIdsDeleteId(id);
        }
        
        [Child]
        
        [DataMember(Name = "customProperties")]
        public virtual List<CustomPropertyValue> CustomProperties 
        { 
            get { return innerObj.CustomProperties; }
            set 
            { 
                if (innerObj == null) innerObj = new InnerEngineService();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.CustomProperties = value; 
            }
        }


        /// <summary>
        /// Replaces the current referenced Settings object with a reference to a new Settings object via the provided ID.
        /// </summary>
        public void SettingsIdSetId(Guid id)
        {
            // Only the id changes here, and the Settings object is resolved from it later.
            innerObj.SettingsIdSetId(id);
        }
        
        /// <summary>
        /// Deep copy of EngineServiceSettings.
        /// </summary>
        [Child]
        
        [DataMember(Name = "settings")]
        public virtual EngineServiceSettings Settings 
        { 
            get { return innerObj.Settings; }
            set 
            { 
                if (innerObj == null) innerObj = new InnerEngineService();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.Settings = value; 
            }
        }

        /// <summary>
        /// Replaces the current referenced ServerNodeConfiguration object with a reference to a new ServerNodeConfiguration object via the provided ID.
        /// </summary>
        public void ServerNodeConfigurationIdSetId(Guid id)
        {
            innerObj.ServerNodeConfigurationIdSetId(id);
        }
        
        /// <summary>
        /// Reference to ServerNodeConfiguration used for Engine Services
        /// </summary>
        [Reference]
        
        [DataMember(Name = "serverNodeConfiguration")]
        public virtual ServerNodeConfiguration ServerNodeConfiguration 
        { 
            get { return innerObj.ServerNodeConfiguration; }
            set 
            { 
                if (innerObj == null) innerObj = new InnerEngineService();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.ServerNodeConfiguration = value; 
            }
        }

        /// <summary>
        /// Adds a Tag ID to a temporary buffer, so that when it is saved, it is added to the list of Tags.
        /// </summary>
        /// <param name="id">Tag ID</param>
        public void TagsIdsAddId(Guid id)
        {
            innerObj.TagsIdsAddId(id);
        }

        /// <summary>
        /// Marks a given Tag association for deletion. The delete takes place on save.
        /// </summary>
        /// <param name="id">ID of the Tag to delete</param>
        public void TagsIdsDeleteId(Guid id)
        {
            innerObj.TagsIdsDeleteId(id);
        }
        
        /// <summary>
        /// Collection of tags
        /// </summary>
        [Reference]
        [IsOptional]
        [DataMember(Name = "tags")]
        public virtual List<Tag> Tags 
        { 
            get { return innerObj.Tags; }
            set 
            { 
                if (innerObj == null) innerObj = new InnerEngineService();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.Tags = value; 
            }
        }

        /// <summary>
        /// Initializes a new instance of the EngineService class.
        /// </summary>
        public EngineService() : base() 
        {
            innerObj = new InnerEngineService();
            
            // The standard fields start at the SQL Server minimum date and an empty user name, so
            // the required columns are never null before save.
            ID = Guid.Empty;
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";

            // The collections start empty, so code that adds to them needs no null check on a new
            // object.
            CustomProperties = new List<CustomPropertyValue>();
            Tags = new List<Tag>();
        }
                
        /// <summary>
        /// Initializes an instance of the EngineService class with values coming from another instance.
        /// </summary>
        /// <param name="repositoryObject">An object that contains values to copy to the new instance.</param>
        public EngineService(IRepositoryObject repositoryObject):this(false)
        {
            // This constructor calls the one taking false, which skips the placeholder children
            // before the values are copied in.
            this.Copy(repositoryObject, (EngineService)this);
        }
        
        /// <summary>
        /// Initializes a new instance of the EngineService class.
        /// </summary>
        /// <param name="populateExtensively">Instantiates also optional (reference or child) objects to be workable. Optional properties remain unset to spare database resources. Use this for DB-configuration with Entity Framework (productive code relies on existence of child objects to be there).</param>
        public EngineService(bool populateExtensively) : this()
        {
            // Init assigns fresh Settings, so every instance built through this constructor starts
            // with a non-null Settings object.
            Init(false);
            if (populateExtensively)
            {
                // The placeholder custom property, server node and tag exist only to make the
                // reference and child graph workable for Entity Framework configuration. They are
                // not meant as real data.
                CustomProperties.Add(new CustomPropertyValue(populateExtensively));
                ServerNodeConfiguration = new ServerNodeConfiguration();
            

                Tags.Add(new Tag());
            }
        }
        
        #region ICloneable

        public void CopyFrom(EngineService source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Passing true for includeRefsAndChildren gives depth -1 (unlimited) and false gives 0
            // (scalars only). The copy is written into this instance instead of a new one.
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        public EngineService GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        /// <summary>
        /// Gets the scalar copy. Simple properties and nested types are copied deep. References and children are not copied but referenced.
        /// </summary>
        public EngineService GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
        }

        /// <summary>
        /// Gets the scalar copy. Simple properties and nested types are copied deep. References and children are not copied but referenced.
        /// </summary>
        internal EngineService GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, EngineService target = null)
        {
            var clone = target ?? new EngineService();

            if (includeStandardProperties)
            {
                clone.ID = ID;
                clone.CreatedDate = CreatedDate;
                clone.ModifiedDate = ModifiedDate;
                clone.ModifiedByUserName = ModifiedByUserName;
            }

            // A depth of 0 stops the walk and leaves the reference null; -1 never reaches 0 by
            // decrementing, so it copies the whole graph. The instance cache makes an object
            // reached twice come back as one shared copy.
            clone.ServerNodeConfiguration = refDepth == 0 ? null : instanceCache.GetOrAdd(ServerNodeConfiguration, dst => ServerNodeConfiguration?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth -1, childDepth, dst));
            // Reference depth falls by one per reference hop while child depth passes through
            // unchanged, and the reverse holds for children below. A null result becomes an empty
            // list, so the copied Tags is never null.
            clone.Tags = (refDepth == 0 ? null : Tags?.Select(src => instanceCache.GetOrAdd(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth -1, childDepth, dst))).ToList()) ?? new List<Tag>();
            clone.CustomProperties = (childDepth == 0 ? null : CustomProperties?.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1)).ToList()) ?? new List<CustomPropertyValue>();
            // Unlike the collections, Settings stays null when the child depth is 0 or the source
            // has no settings.
            clone.Settings = childDepth == 0 ? null : Settings?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1);

            return clone;
        }

        public EngineService GetFullCopy()
        {
            // Collections, Settings and ServerNodeConfiguration are shared with the source, not
            // copied, so changing one of those objects through the clone also changes the
            // original.
            var clone = (EngineService)new EngineService
            {
                ID = ID,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ModifiedByUserName = ModifiedByUserName
            };

            clone.CustomProperties.AddRange(CustomProperties);
            clone.Settings = Settings;
            clone.ServerNodeConfiguration = ServerNodeConfiguration;
            clone.Tags.AddRange(Tags);
            clone.Privileges = Privileges;

            return clone;
        }

        // with navigation properties removed
        // This make replaces the entity with an immutable counterpart where the references are replaced by list of ids.
        public EngineService ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
			// Skip when it is already in immutable state.
            if (innerObj.Immutable)
            {
                return this;
            }
            // A snapshot needs a cache to resolve its id lists later, so either the argument or
            // the cache already held by this object must be present; the argument wins when both
            // exist.
            if (cache == null && _cache == null) throw InMemoryMissingCacheObjectException("EngineService");
            var clone = new EngineService();
            clone.innerObj = new InnerEngineService();
            clone.innerObj._cache = cache == null ? _cache : cache;
            clone.ID = ID;
            clone.CreatedDate = CreatedDate;
            clone.ModifiedDate = ModifiedDate;
            clone.ModifiedByUserName = ModifiedByUserName;
            
            // References become plain id lists here, so the snapshot holds no live navigation
            // objects. For example, two tags with ids A and B become TagsIds [A, B].
            clone.innerObj.CustomPropertiesIds = new List<Guid>();
            if (!innerObj.Immutable)
            {
                if (CustomProperties != null)
                {
                    clone.innerObj.CustomPropertiesIds.AddRange(CustomProperties.Select(x => x.ID));
                }
            }
            else
            {
                clone.innerObj.CustomPropertiesIds.AddRange(innerObj.CustomPropertiesIds);
            }
            if (!innerObj.Immutable)
            {
                if (Settings != null)
                {
                    clone.innerObj.SettingsId = Settings.ID;
                }
            }
            else
            {
                clone.innerObj.SettingsId = innerObj.SettingsId;
            }
            if (!innerObj.Immutable)
            {
                if (ServerNodeConfiguration != null)
                {
                    clone.innerObj.ServerNodeConfigurationId = ServerNodeConfiguration.ID;
                }
            }
            else
            {
                clone.innerObj.ServerNodeConfigurationId = innerObj.ServerNodeConfigurationId;
            }
            clone.innerObj.TagsIds = new List<Guid>();
            if (!innerObj.Immutable)
            {
                if (Tags != null)
                {
                    clone.innerObj.TagsIds.AddRange(Tags.Select(x => x.ID));
                }
            }
            else
            {
                clone.innerObj.TagsIds.AddRange(innerObj.TagsIds);
            }

            // Setting Immutable must stay the last step, because every property setter above would
            // otherwise swap the clone's inner object for a mutable copy and drop the cache link
            // and id lists assigned here.
            clone.innerObj.Immutable = true; // Should be the last statement before returning.
            return clone;
        }

        /// <summary>
        /// Create a mutable copy of this object.
        /// </summary>
        public EngineService ToMutable()
        {
            // An already mutable object returns itself, not a copy, so callers may get back the
            // same instance they passed in.
            var clone = new EngineService();
            if (!innerObj.Immutable)
            {
                return this;
            }
            clone.innerObj = innerObj.ToMutable();
            return clone;
        }

        public EngineService GetCopyFromCache()
        {
            var clone = new EngineService();
            // The inner object is shared rather than copied, so the new wrapper sees the same
            // cached state until one of its setters swaps in a mutable copy.
            clone.innerObj = innerObj;
            return clone;
        }

        public void CopyNavigationalProperties(object source)
        {
            if (source == null) return;
            var src = (EngineService) source;
        }

        /// <summary>
        /// Sync back the related cached objects with this entity when it was added, updated or deleted. References and Children are updated.
        /// </summary>
        /// <param name="syncActionType">Add, Update, Delete.</param>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Only cached snapshots keep the id lists this walks through, so a mutable object is
            // rejected.
            if (!innerObj.Immutable) throw new Exception("Invalid operation. SyncRelatedCache for EngineService is only for cached objects.");
            if (_cache == null) throw new Exception("Object not in cache.");
            
            // Add links each related cached entry back to this service, and Delete clears or
            // removes that link. Update changes nothing here, and ids that are missing from the
            // cache are skipped.
            foreach (var id in innerObj.CustomPropertiesIds)
            {
                var entity = _cache.Get<CustomPropertyValue>(id);

                if (entity != null)
                {
                    if (syncActionType == SyncActionType.Add)
                    {
                        entity.EngineServiceIdSetId(ID);
                    }
                    else if (syncActionType == SyncActionType.Delete)
                    {
                        entity.EngineServiceIdSetId(Guid.Empty);
                    }
                }
            }
            {
                var entity = _cache.Get<EngineServiceSettings>(innerObj.SettingsId);

                if (entity != null)
                {
                    if (syncActionType == SyncActionType.Add)
                    {
                        entity.EngineServiceIdSetId(ID);
                    }
                    else if (syncActionType == SyncActionType.Delete)
                    {
                        entity.EngineServiceIdSetId(Guid.Empty);
                    }
                }
            }
            {
                // Server node and tags keep a list of engine services, so membership is added or
                // removed. Settings and custom property values hold one owner id, which is set or
                // reset to an empty Guid.
                var entity = _cache.Get<ServerNodeConfiguration>(innerObj.ServerNodeConfigurationId);

                if (entity != null)
                {
                    if (syncActionType == SyncActionType.Add)
                    {
                        entity.EngineServicesIdsAddId(ID);
                    }
                    else if (syncActionType == SyncActionType.Delete)
                    {
                        entity.EngineServicesIdsDeleteId(ID);
                    }
                }
            }
            
            foreach (var id in innerObj.TagsIds)
            {
                var entity = _cache.Get<Tag>(id);

                if (entity != null)
                {
                    if (syncActionType == SyncActionType.Add)
                    {
                        entity.EngineServicesIdsAddId(ID);
                    }
                    else if (syncActionType == SyncActionType.Delete)
                    {
                        entity.EngineServicesIdsDeleteId(ID);
                    }
                }
            }
        }

        /// <summary>
        /// Cache children (collection properties, single properties). Override for optimized DB access (use of insert/update/delete statements only).
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
            // Only custom property values and Settings are cascaded into the cache here, since
            // they are children. Server node and tags are references and are left alone.
            var entity = (EngineService) entityObject;
            switch (syncActionType)
            {
                case SyncActionType.Add:
                    foreach (var child in entity.CustomProperties)
                    {
                        // Add skips children that are already cached, so the same entry is never
                        // added twice.
                        if (cache.Get<CustomPropertyValue>(child.ID) == null)
                        {
                            cache.Add(child);
                        }
                    }

                    break;

                case SyncActionType.Update:                               
                    var existingIds = new List<Guid>();
                    foreach (var child in entity.CustomProperties)
                    {
                        cache.Update(child);
                        existingIds.Add(child.ID);
                    }
                    // On update, custom property values that the stored object has but the
                    // incoming one lacks are removed from the cache. Without a stored object
                    // nothing is deleted.
                    if (dbObject != null)
                    {
                        foreach (var c in ((EngineService)dbObject).CustomProperties.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList())
                        {
        					cache.Delete<CustomPropertyValue>(c);  
                        }                        
                    }
                                
                    break;
                case SyncActionType.Delete:
                    foreach (var child in entity.CustomProperties)
                    {
                        if (cache.Get<CustomPropertyValue>(child.ID) != null)
                        {
        					cache.Delete<CustomPropertyValue>(child.ID);  
                        }
                    }
                    
                    break;
            }
            // Settings are added only when not cached yet and are updated or deleted only when
            // they are cached.
            if (syncActionType == SyncActionType.Add && entity.Settings != null && cache.Get<EngineServiceSettings>(entity.Settings.ID) == null)
            {
                cache.Add(entity.Settings);
            }
            if (syncActionType == SyncActionType.Update && entity.Settings != null && cache.Get<EngineServiceSettings>(entity.Settings.ID) != null)
            {
                cache.Update(entity.Settings);
            }
            if (syncActionType == SyncActionType.Delete && entity.Settings != null && cache.Get<EngineServiceSettings>(entity.Settings.ID) != null)
            {
                cache.Delete<EngineServiceSettings>(entity.Settings.ID);
            }
        }
      
        #endregion

        #region common interface methods not implemented by qrs client. we can leave them for cache or persistence objects.
        public override Guid GetRelatedObjectID(string propertyName)

        {
            switch (propertyName)
            {
                case "Settings":
                // Names other than these two, and unset references, give an empty Guid.
                if (Settings != null) return Settings.ID; break;
                case "ServerNodeConfiguration":
                if (ServerNodeConfiguration != null) return ServerNodeConfiguration.ID; break;
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Retrieves referenced child resources.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            var entities = new List<Tuple<Type, Guid>>();
            // Only custom property values count as security-related children. Settings and
            // references are not included.
            if (CustomProperties != null)
            {
                entities.AddRange(CustomProperties.Select(x => new Tuple<Type, Guid>(typeof(CustomPropertyValue), x.ID)));
            }

            return entities;
        }

        public override IDictionary<string, string> GetPropertyValues()
        {
            var properties = new Dictionary<string, string>();
            properties.Add("ID", ID.ToString());
            // This fixed format keeps dates comparable as strings, for example
            // 20240101T120000.000000.
            properties.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            properties.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            properties.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
            // A missing server node is reported as an empty string, not as a null.
            properties.Add("ServerNodeConfiguration.ID", ServerNodeConfiguration != null ? ServerNodeConfiguration.ID.ToString() : string.Empty);

            return properties;
        }

        public override Guid GetSingleReferenceID(string referenceName)

        {
            if(referenceName.Equals(nameof(Settings))){
                // Any name that is not Settings or ServerNodeConfiguration gives an empty Guid.
                // The comparison is case-sensitive.
                return Settings != null ? Settings.ID : Guid.Empty;
            }          if(referenceName.Equals(nameof(ServerNodeConfiguration))){
                return ServerNodeConfiguration != null ? ServerNodeConfiguration.ID : Guid.Empty;
            }
            return Guid.Empty;
        }

        public override void Init(bool initOptional)
        {
            Settings = new EngineServiceSettings(false);
            }

        #endregion

        #region Overrides of Object
       
        /// <summary>
        /// Determines whether the specified object is equal to the current EngineService, component by component.
        /// </summary>
        /// <param name="obj">The object to compare with the current EngineService.</param>
        /// <returns>
        ///     <c>true</c> if the specified object is equal to the current EngineService; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var other = obj as EngineService;
            // Equality and the hash code both come from the base class, so this type only adds a
            // type check.
            return other != null && base.Equals(other);
        }

        /// <summary>
        /// Returns a hash code for this instance, concatenating all component hash codes.
        /// </summary>
        /// <returns>A hash code for this instance, concatenating all component hash codes.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region IValidatable implementation

        /// <summary>
        /// Validate the EngineService.
        /// </summary>
        /// <param name="validator">The validator to use for validation. It is not allowed to be <b>null</b>!</param>
        /// <param name="operation">Determines whether the EngineService is to be validated against database constraints, e.g. during update.</param>
        /// <param name="brokenRules">A list of broken rules if the EngineService is not valid, <b>null</b> if the EngineService is valid. If IsValid returns <b>false</b>, the list contains at least one entry.</param>
        /// <returns>True if the EngineService is valid, otherwise false.</returns>
        /// <exception cref="ArgumentNullException">is thrown if the <paramref name="validator">validator</paramref> is null.</exception>
        /// <remarks>This method never returns null.</remarks>
        public bool Validate(IValidator<EngineService> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // The validator is required; brokenRules is left to the validator to fill.
            if (validator == null) throw new ArgumentNullException("validator");
            return validator.IsValid(this, operation, out brokenRules);
        }

        #endregion
        
        #region IModifyable
        
        public override void Identify()
        {   
            base.Identify();
            // Identification, modify dates and user names all cascade to custom property values
            // and Settings, but never to references such as tags or the server node.
            foreach (var child in CustomProperties)
            {
                child.Identify();
            }            
            // Settings takes this service's ID, so both share the same key. This relies on
            // Settings being non-null, as Init ensures.
            Settings.ID = ID;
            Settings.Identify();
        }

        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
            foreach (var child in CustomProperties)
            {
                child.ModifyDate(modifyDate, modifyDateFlag);
            }            
            Settings.ModifyDate(modifyDate, modifyDateFlag);
        }
        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
            foreach (var child in CustomProperties)
            {
                child.ModifyUserName(modifiedByUserName);
            }            
            Settings.ModifyUserName(modifiedByUserName);
        }
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            // The name is lowered with the invariant culture so matching ignores case the same way
            // on any locale. Names that are not listed are ignored without an error.
            propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);
            switch (propertyName)
            {
                case "settings":
                Settings = (EngineServiceSettings) singleChildOrRef;
                break;
                case "servernodeconfiguration":
                ServerNodeConfiguration = (ServerNodeConfiguration) singleChildOrRef;
                break;
            }
        }

        #endregion
    }
}
