/*
 * Defines a repository entity for a printing service that keeps all of its state in an inner
 * object and exposes it through wrapper properties. It owns children (custom property values and
 * one settings object) and holds references (a server node configuration and tags). Every property
 * setter first creates the inner object if it is missing, and swaps an immutable inner object for
 * the result of its ToMutable. ToImmutable turns a mutable instance into a cache-bound one that
 * stores navigation properties only as ID lists. SyncRelatedCache and CacheChildRelation then keep
 * the back-links and child entries of related cached entities in step, alongside copy helpers,
 * reference lookups, property dumps and the cascading Identify, ModifyDate and ModifyUserName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using IRulesCustomPropertyObject = Garvovex.RulesEngine.Interfaces.ICustomPropertyResourceObject;
using System.Runtime.Serialization;

namespace Repository.Domain.Model
{
    /// <summary>
    /// The class attributes mark it as a data contract resource named PrintingService with all
    /// operations. They allow only the Read, Update and Create security flags, combined into one
    /// long.
    /// </summary>
    [DataContract]
    [Resource(Name = "PrintingService", FullName = "PrintingService", Operations = Operations.All)]
    [AllowedSecurityActions((long)(SecurityActions.Read | SecurityActions.Update | SecurityActions.Create))]
    public class PrintingService : AbstractRepositoryRootObject, ICopyable<PrintingService>, IValidatable<PrintingService>, ICustomPropertiesObject, IRulesCustomPropertyObject, IRebuildableEntity
    {
        /// <summary>
        /// Holds all instance state, including the Immutable flag and the cache. The wrapper has no
        /// other fields, so replacing this object replaces the whole state.
        /// </summary>
        private InnerPrintingService innerObj;
        /// <summary>
        /// Forwards to the inner object, so whichever inner object is current decides which cache
        /// is seen.
        /// </summary>
        private ICachedEntity _cache { get => innerObj._cache; set => innerObj._cache = value; } 

        /// <summary>
        /// Throws when the current inner object is immutable. The property setters do not call
        /// this; they swap in a mutable inner object instead, so this is the one member here that
        /// rejects writes on an immutable instance.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }
        
        #region Standard Properties

        [DataMember(Name = "id")]
        [InCondensed]
        [Key]
        [StandardProperty]
        public override Guid ID
        {
            // Getters read innerObj without a null check. Every constructor sets innerObj,
            // directly or by chaining to the parameterless one.
            get => innerObj.ID;

            set
            {
                if (innerObj == null)
                    innerObj = new InnerPrintingService();

                // Replacing an immutable inner object means the first write on a cached instance
                // makes this wrapper mutable for all later reads and writes. Other wrappers that
                // share the old inner object keep seeing it.
                if (innerObj.Immutable)
                   innerObj = innerObj.ToMutable();

                innerObj.ID = value;
            }
        }

        [DataMember(Name = "createdDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        [Required]
        [StandardProperty]
        public override DateTime CreatedDate
        {
            get => innerObj.CreatedDate;

            set
            {
                if (innerObj == null)
                    innerObj = new InnerPrintingService();

                if (innerObj.Immutable)
                   innerObj = innerObj.ToMutable();

                innerObj.CreatedDate = value;
            }
        }

        [DataMember(Name = "modifiedDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        [Required]
        [StandardProperty]
        public override DateTime ModifiedDate
        {
            get => innerObj.ModifiedDate;

            set
            {
                if (innerObj == null)
                    innerObj = new InnerPrintingService();

                if (innerObj.Immutable)
                   innerObj = innerObj.ToMutable();

                innerObj.ModifiedDate = value;
            }
        }

        [DataMember(Name = "modifiedByUserName")]
        [DefaultValue("")]
        [MaxLength]
        [Required]
        [StandardProperty]
        public override string ModifiedByUserName
        {
            get => innerObj.ModifiedByUserName;

            set
            {
                if (innerObj == null)
                    innerObj = new InnerPrintingService();

                if (innerObj.Immutable)
                   innerObj = innerObj.ToMutable();

                innerObj.ModifiedByUserName = value;
            }
        }

        #endregion Standard Properties

        #region Properties

        #region CustomProperties

        /// <summary>
        /// These only forward to innerObj. Unlike the property setters, they neither create a
        /// missing inner object nor swap out an immutable one, so on a cached instance they change
        /// the inner state in place.
        /// </summary>
        public void CustomPropertiesIdsAddId(Guid id)
        {
            innerObj.CustomPropertiesIdsAddId(id);
        }
        public void CustomPropertiesIdsDeleteId(Guid id)
        {
            innerObj.CustomPropertiesIdsDeleteId(id);
        }

        [DataMember(Name = "customProperties")]
        [Child]
        public virtual List<CustomPropertyValue> CustomProperties
        {
            get => innerObj.CustomProperties;

            set
            {
                if (innerObj == null)
                    innerObj = new InnerPrintingService();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.CustomProperties = value;
            }
        } 

        #endregion CustomProperties
        #region Settings

        public void SettingsIdSetId(Guid id)
        {
            innerObj.SettingsIdSetId(id);
        }

        [DataMember(Name = "settings")]
        [Child]
        public virtual PrintingServiceSettings Settings
        {
            get => innerObj.Settings;

            set
            {
                if (innerObj == null)
                    innerObj = new InnerPrintingService();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.Settings = value;
            }
        } 

        #endregion Settings
        #region ServerNodeConfiguration

        public void ServerNodeConfigurationIdSetId(Guid id)
        {
            innerObj.ServerNodeConfigurationIdSetId(id);
        }

        [DataMember(Name = "serverNodeConfiguration")]
        [Reference]
        public virtual ServerNodeConfiguration ServerNodeConfiguration
        {
            get => innerObj.ServerNodeConfiguration;

            set
            {
                if (innerObj == null)
                    innerObj = new InnerPrintingService();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.ServerNodeConfiguration = value;
            }
        } 

        #endregion ServerNodeConfiguration
        #region Tags

        public void TagsIdsAddId(Guid id)
        {
            innerObj.TagsIdsAddId(id);
        }
        public void TagsIdsDeleteId(Guid id)
        {
            innerObj.TagsIdsDeleteId(id);
        }

        [DataMember(Name = "tags")]
        [Reference]
        [IsOptional]
        public virtual List<Tag> Tags
        {
            get => innerObj.Tags;

            set
            {
                if (innerObj == null)
                    innerObj = new InnerPrintingService();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.Tags = value;
            }
        } 

        #endregion Tags

        #endregion Properties

        #region Construction

        /// <summary>
        /// Settings and ServerNodeConfiguration stay unset here; only the bool constructor creates
        /// Settings, through Init. Instances built by this constructor need Settings before
        /// Identify, ModifyDate or ModifyUserName, which dereference it.
        /// </summary>
        public PrintingService()
        {
            // Created before the assignments below so that their setters find an inner object and
            // skip the null branch.
            innerObj = new InnerPrintingService();

            ID = new Guid();
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            CustomProperties = new List<CustomPropertyValue>();
            Tags = new List<Tag>();
        }
        
        /// <summary>
        /// Chains through the bool constructor, so Settings already exists when base.Copy runs.
        /// </summary>
        public PrintingService(IRepositoryObject repositoryObject)
            : this(false)
        {
            base.Copy(repositoryObject, this);
        }

        public PrintingService(bool populateExtensively)
            : this()
        {
            // Init(false) replaces Settings with a fresh PrintingServiceSettings built with false.
            Init(false);

            // With true, one new entry is added to each collection, with the custom property value
            // itself built extensively, and a new server node configuration reference is set.
            if (populateExtensively == true)
            {
                CustomProperties.Add(new CustomPropertyValue(populateExtensively));
                ServerNodeConfiguration = new ServerNodeConfiguration();
                Tags.Add(new Tag());
            }
        }

        #endregion Construction

        /// <summary>
        /// Including references and children takes significantly more time!
        /// </summary>
        /// <param name="includeStandardProperties"></param>
        /// <param name="includeRefsAndChildren"></param>
        public void CopyFrom(PrintingService source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            var modelInstanceCache = new ModelInstanceCache();
            // Roles are reversed: the source copies itself into this instance as the target. With
            // includeRefsAndChildren false, both depths are 0, so this instance's references and
            // children are set to null rather than kept. With true, -1 never reaches 0 when
            // decremented, so depth does not limit the copy.
            source.GetScalarCopy(modelInstanceCache, includeStandardProperties,
                includeRefsAndChildren ? -1 : 0,
                includeRefsAndChildren ? -1 : 0,
                target: this);
        }

        /// <summary>
        /// Default: No depth copy.
        /// </summary>
        /// <returns></returns>
        public PrintingService GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Maps the flag to depth -1, which is unlimited, or 0, where references and children
            // become null.
            return GetScalarCopy(
                includeStandardProperties,
                includeRefsAndChildren ? -1 : 0,
                includeRefsAndChildren ? -1 : 0);
        }

        /// <summary>
        /// Respecting the Depth of references and children.
        /// </summary>
        /// <returns></returns>
        public PrintingService GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth) 
        {
            // A fresh instance cache for each top-level call; nested copies pass this same cache
            // down.
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }


        internal PrintingService GetScalarCopy(ModelInstanceCache instanceCache, 
            bool includeStandardProperties, int refDepth, int childDepth, PrintingService target = null)
        {
            // With a target, values are written into that object. Its standard properties keep
            // their values unless includeStandardProperties is true.
            var copy = target ?? new PrintingService();

            if (includeStandardProperties == true)
            {
                copy.ID = ID;
                copy.CreatedDate = CreatedDate;
                copy.ModifiedDate = ModifiedDate;
                copy.ModifiedByUserName = ModifiedByUserName;
            }
            // References decrement refDepth but keep childDepth. They go through
            // instanceCache.GetOrAdd, keyed on the source object, with the destination passed into
            // the nested copy.
            copy.ServerNodeConfiguration = refDepth == 0 ? null : (instanceCache.GetOrAdd(ServerNodeConfiguration, dst => ServerNodeConfiguration?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)));
            // The ?? binds inside the false branch: depth 0 gives null, while a non-zero depth
            // with a null Tags gives an empty list. Example: refDepth 1 copies each tag with
            // refDepth 0, so the copied tags carry no references of their own.
            copy.Tags = refDepth == 0 ? null : Tags?.Select(src => instanceCache.GetOrAdd(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst))).ToList() ?? new List<Tag>();
            // Children decrement childDepth and keep refDepth. They are copied directly with no
            // instanceCache lookup, so each child becomes a new copy.
            copy.CustomProperties = childDepth == 0 ? null : CustomProperties?.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1)).ToList() ?? new List<CustomPropertyValue>();
            copy.Settings = childDepth == 0 ? null : Settings?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1);

            return copy;
        }

        /// <summary>
        /// Shallow copy: the lists are new, but they hold the same CustomPropertyValue and Tag
        /// objects, and the same settings and configuration objects are shared, plus Privileges
        /// from the base. AddRange throws ArgumentNullException if CustomProperties or Tags is
        /// null.
        /// </summary>
        public PrintingService GetFullCopy()
        {
            var fullCopy = new PrintingService()
            {
                ID = ID,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ModifiedByUserName = ModifiedByUserName
            };
            fullCopy.CustomProperties.AddRange(CustomProperties);
            fullCopy.Settings = Settings;
            fullCopy.ServerNodeConfiguration = ServerNodeConfiguration;
            fullCopy.Tags.AddRange(Tags);
            fullCopy.Privileges = Privileges;
            return fullCopy;
        }

        /// <summary>
        /// Returns an immutable Instance of PrintingService
        /// </summary> 
        /// <param name="cache"></param>
        public PrintingService ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // An already immutable instance is returned as-is, so past this point innerObj is
            // mutable.
            if (innerObj.Immutable)
                return this;

            // A cache must either be passed in or already be held; a passed cache takes precedence
            // below.
            if (cache == null && _cache == null)
                throw InMemoryMissingCacheObjectException("PrintingService");

            var copy = new PrintingService();

            // The constructor's inner object is replaced by an empty one, dropping its default
            // lists, so the copy holds only what is set below.
            copy.innerObj = new InnerPrintingService();
            copy.innerObj._cache = cache != null ? cache : _cache;

            // These go through the setters while the new inner object is still mutable. Marking it
            // immutable only at the end keeps these setters from swapping in innerObj.ToMutable()
            // and abandoning the inner object that holds the assigned cache.
            copy.ID = ID;
            copy.CreatedDate = CreatedDate;
            copy.ModifiedDate = ModifiedDate;
            copy.ModifiedByUserName = ModifiedByUserName;

            // Navigation properties are stored only as IDs. For example, custom property values
            // with IDs A and B become the list [A, B]; the objects themselves are not kept in the
            // copy.
            copy.innerObj.CustomPropertiesIds = new List<Guid>();
            if (innerObj.Immutable == false)
            {
                if (CustomProperties != null)
                    copy.innerObj.CustomPropertiesIds.AddRange(CustomProperties.Select(x => x.ID));
            }
            else
            {
                copy.innerObj.CustomPropertiesIds.AddRange(innerObj.CustomPropertiesIds);
            }
            if (innerObj.Immutable == false)
            {
                // A null Settings leaves SettingsId at its default value; the same holds for
                // ServerNodeConfigurationId below.
                if (Settings != null)
                    copy.innerObj.SettingsId = Settings.ID;
            }
            else
            {
                copy.innerObj.SettingsId = innerObj.SettingsId;
            }
            if (innerObj.Immutable == false)
            {
                if (ServerNodeConfiguration != null)
                    copy.innerObj.ServerNodeConfigurationId = ServerNodeConfiguration.ID;
            }
            else
            {
                copy.innerObj.ServerNodeConfigurationId = innerObj.ServerNodeConfigurationId;
            }
            copy.innerObj.TagsIds = new List<Guid>();
            if (innerObj.Immutable == false)
            {
                if (Tags != null)
                    copy.innerObj.TagsIds.AddRange(Tags.Select(x => x.ID));
            }
            else
            {
                copy.innerObj.TagsIds.AddRange(innerObj.TagsIds);
            }

            copy.innerObj.Immutable = true;
            return copy;
        }

        /// <summary>
        /// Returns this when already mutable. Otherwise it returns a new wrapper around
        /// innerObj.ToMutable() and leaves this instance's inner object in place.
        /// </summary>
        public PrintingService ToMutable() 
        {
            if (innerObj.Immutable == false)
                return this;

            var copy = new PrintingService();
            copy.innerObj = innerObj.ToMutable();
            return copy;
        }

        /// <summary>
        /// The new wrapper shares this very inner object; it is not a copy. In-place changes to a
        /// mutable inner object are seen through both, but a setter on an immutable one swaps only
        /// that wrapper's inner object.
        /// </summary>
        public PrintingService GetCopyFromCache()
        {
            var copy = new PrintingService();
            copy.innerObj = innerObj;
            return copy;
        }
       
        public void CopyNavigationalProperties(object source)
        {
            // A null source returns early; a source of any other type throws InvalidCastException
            // at the cast.
            if (source == null)
                return;
            var temp = (PrintingService)source;
        }
       
        /// <summary>
        /// Sets the changes of the immutable model to the old cached objects, also updates dependencies
        /// </summary> 
        public void SyncRelatedCache(SyncActionType syncActionType) 
        {
            // Works from the ID lists filled by ToImmutable, so it needs an immutable instance
            // that holds a cache.
            if (innerObj.Immutable == false)
                throw new Exception("Invalid operation. SyncRelatedCache for PrintingService is only for cached objects.");
            if (_cache == null)
                throw new Exception("Object not in cache.");

			// Owned children get their parent back-link: Add sets it to this ID and Delete sets it
			// to Guid.Empty. Update or any other action changes nothing, and IDs that the cache
			// does not return are skipped.
			foreach (var item in innerObj.CustomPropertiesIds)
			{
                var child = _cache.Get<CustomPropertyValue>(item);
                if (child != null)
                {
                    if (syncActionType == SyncActionType.Add)
                        child.PrintingServiceIdSetId(ID);
                    else if (syncActionType == SyncActionType.Delete)
                        child.PrintingServiceIdSetId(Guid.Empty);
                }
            }

            {
                var oldSettings = _cache.Get<PrintingServiceSettings>(innerObj.SettingsId);
                if (oldSettings != null)
                {
                    if (syncActionType == SyncActionType.Add)
                        oldSettings.PrintingServiceIdSetId(ID);
                    else if (syncActionType == SyncActionType.Delete)
                        oldSettings.PrintingServiceIdSetId(Guid.Empty);
                }
            }

            {
                // The configuration keeps a list of printing service IDs, so this ID is added to
                // or removed from that list rather than set as a single link.
                var oldServerNodeConfiguration = _cache.Get<ServerNodeConfiguration>(innerObj.ServerNodeConfigurationId);
                if (oldServerNodeConfiguration != null)
                {
                    if (syncActionType == SyncActionType.Add)
                        oldServerNodeConfiguration.PrintingServicesIdsAddId(ID);
                    else if (syncActionType == SyncActionType.Delete)
                        oldServerNodeConfiguration.PrintingServicesIdsDeleteId(ID);
                }
            }

			// The same list maintenance is applied to each cached tag.
			foreach (var item in innerObj.TagsIds)
			{
                var related = _cache.Get<Tag>(item);
                if (related != null)
                {
                    if (syncActionType == SyncActionType.Add)
                        related.PrintingServicesIdsAddId(ID);
                    else if (syncActionType == SyncActionType.Delete)
                        related.PrintingServicesIdsDeleteId(ID);
                }
            }
        }
       
         /// <summary>
         /// When parent entities are cached, the children need to be handled specially
         /// After saved in DB, Synced in cache
         /// </summary> 
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject) 
        {
            // entityObject must be a PrintingService with a non-null CustomProperties list. Only
            // children are handled here; references are handled in SyncRelatedCache.
            var printingService = (PrintingService)entityObject;

            if (syncActionType == SyncActionType.Add)
            {
                foreach (var item in printingService.CustomProperties)
				{
                    if (cache.Get<CustomPropertyValue>(item.ID) == null)
                        cache.Add(item);
                }
            }
            else if (syncActionType == SyncActionType.Update)
            {
                // Update treats the entity's current list as authoritative: each child is updated
                // in the cache, and children present in dbObject but absent now are deleted.
                // Example: dbObject holds A, B and C while the entity holds A and C, so B is
                // deleted. A null dbObject means no deletions.
                var existingIds = new List<Guid>();
                foreach (var item in printingService.CustomProperties)
                {
                    cache.Update(item);
                    existingIds.Add(item.ID);
                }
                if (dbObject != null)
                {
                    foreach (var item in ((PrintingService)dbObject).CustomProperties.Where(x => !existingIds.Contains(x.ID))
                           .Select(x => x.ID).ToList())
                        cache.Delete<CustomPropertyValue>(item);
                }
            }
            else if (syncActionType == SyncActionType.Delete)
			{
                foreach (var item in printingService.CustomProperties)
				{
                    if (cache.Get<CustomPropertyValue>(item.ID) != null)
                        cache.Delete<CustomPropertyValue>(item.ID);
                }
            }
            // Settings follows the same rules: it is added only if absent, and updated or deleted
            // only if present. An Update for settings that are not yet cached therefore changes
            // nothing.
            if (syncActionType == SyncActionType.Add && printingService.Settings != null && cache.Get<PrintingServiceSettings>(printingService.Settings.ID) == null)
                cache.Add(printingService.Settings);
            if (syncActionType == SyncActionType.Update && printingService.Settings != null && cache.Get<PrintingServiceSettings>(printingService.Settings.ID) != null)
                cache.Update(printingService.Settings);
            if (syncActionType == SyncActionType.Delete && printingService.Settings != null && cache.Get<PrintingServiceSettings>(printingService.Settings.ID) != null)
                cache.Delete<PrintingServiceSettings>(printingService.Settings.ID);
        }
        

        /// <summary>
        /// Gets the ID of any related object if the relationship is 0:1 or 1:1
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns>The ID of the object that the property references. If no relationship or no ID then empty Guid.</returns>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            // Only the single-valued relations are recognised, and the match is case-sensitive.
            // List names such as Tags, unknown names and a null related object all give
            // Guid.Empty.
            switch (propertyName)
            {
                case "Settings":
                    if (Settings != null)
                        return Settings.ID;
                    break;
                case "ServerNodeConfiguration":
                    if (ServerNodeConfiguration != null)
                        return ServerNodeConfiguration.ID;
                    break;
                default:
                    break;
            }

            return Guid.Empty;
        }

        // Return objectIDs that will be used to calculate the
        // Security key which defines who has access to this PrintingService object
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // Only the owned custom property values feed the security key; settings, tags and the
            // server node configuration are not included.
            List<Tuple<Type, Guid>> securityRelatedEntities = new List<Tuple<Type, Guid>>();

            if (CustomProperties != null)
                securityRelatedEntities.AddRange(CustomProperties.Select(x => new Tuple<Type, Guid>(typeof(CustomPropertyValue), x.ID)));

            return securityRelatedEntities;
        }

        // Saves a dictionary of the current instance's prop name/value pairs
        public override IDictionary<string, string> GetPropertyValues()
        {
            var nameValuesDictionary = new Dictionary<string, string>();

            nameValuesDictionary.Add("ID", ID.ToString());
            // Six f digits keep microseconds. T is not a custom format specifier, so it is copied
            // literally between the date and time parts.
            nameValuesDictionary.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            nameValuesDictionary.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            // A null user name and a missing reference become empty strings; Settings and the
            // lists are not included.
            nameValuesDictionary.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
            nameValuesDictionary.Add("ServerNodeConfiguration.ID", ServerNodeConfiguration != null ? ServerNodeConfiguration.ID.ToString() : string.Empty);

            return nameValuesDictionary;
        }

        // Provide the ability to get at any referenced object by name
        public override Guid GetSingleReferenceID(string referenceName)
        {
            // Gives the same result as GetRelatedObjectID for these two names. string.Equals
            // compares ordinally and case-sensitively, and a null referenceName throws.
            if (referenceName.Equals("Settings") && Settings != null)
                return Settings.ID;
            if (referenceName.Equals("ServerNodeConfiguration") && ServerNodeConfiguration != null)
                return ServerNodeConfiguration.ID;

            return Guid.Empty;
        }

        public override void Init(bool initOptional)
        {
            // initOptional is not consulted, and any existing Settings is replaced by a fresh
            // instance.
            Settings = new PrintingServiceSettings(false);
        }

        public override bool Equals(object obj)
        {
            // Any non-PrintingService, or null, is unequal; otherwise equality comes from the
            // base, matching GetHashCode below.
            PrintingService printingService = obj as PrintingService;

            if (printingService != null)
                return base.Equals(printingService);

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public bool Validate(IValidator<PrintingService> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // A null validator throws before anything else; the result and brokenRules come
            // straight from the validator.
            if (validator == null)
                throw new ArgumentNullException("validator");
            return validator.IsValid(this, operation, out brokenRules);
        }
        
        public override void Identify()
        {
            // base.Identify runs first so that Settings takes whatever ID the base step leaves.
            // Settings shares the parent's ID, and both CustomProperties and Settings must be
            // non-null.
            base.Identify();
            foreach (var item in CustomProperties)
                item.Identify();
            Settings.ID = ID;
            Settings.Identify();
        }

        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            // Cascades to owned children only; the referenced tags and configuration keep their
            // own dates.
            base.ModifyDate(modifyDate, modifyDateFlag);
            foreach (var item in CustomProperties)
                item.ModifyDate(modifyDate, modifyDateFlag);
            Settings.ModifyDate(modifyDate, modifyDateFlag);
        }

        public override void ModifyUserName(string modifiedByUserName)
        {
            // Cascades the user name to owned children only, in the same way as ModifyDate.
            base.ModifyUserName(modifiedByUserName);
            foreach (var item in CustomProperties)
                item.ModifyUserName(modifiedByUserName);
            Settings.ModifyUserName(modifiedByUserName);
        }

        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            // Matching is case-insensitive through invariant lowercasing, so Settings and SETTINGS
            // both match. Unknown names are ignored, a value of the wrong type throws
            // InvalidCastException, and a null propertyName throws before the switch.
            switch (propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture))
            {
                case "settings":
                    Settings = (PrintingServiceSettings)singleChildOrRef;
                    break;
                case "servernodeconfiguration":
                    ServerNodeConfiguration = (ServerNodeConfiguration)singleChildOrRef;
                    break;
                default:
                    break;
            }
        }
    }
}
