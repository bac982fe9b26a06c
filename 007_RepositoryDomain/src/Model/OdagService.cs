using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Dynamic;
using System.Linq;
using System.Runtime.Serialization;

using Garvovex.Sense.Common;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.UserDirectoryConnector;

using Repository.Domain;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;


namespace Repository.Domain.Model
{
    /// <summary>
    /// A client class mirroring the server-side Repository.Domain.Model.OdagService type
    /// </summary>
    [DataContract]
    [Resource(Name = "OdagService", FullName = "OdagService", Operations = Operations.All)]
    [AllowedSecurityActions((long)(SecurityActions.Read | SecurityActions.Update | SecurityActions.Create | SecurityActions.Delete))]
    public class OdagService : AbstractRepositoryRootObject, ICopyable<OdagService>, IValidatable<OdagService>, IRebuildableEntity
    {
        /// <summary>
        /// Holds all state. Several OdagService wrappers can point at the same instance, for
        /// example through GetCopyFromCache.
        /// </summary>
        private InnerOdagService innerObj;

        /// <summary>
        /// The cache is kept on the inner object, so wrappers that share an inner object also share
        /// its cache.
        /// </summary>
        private ICachedEntity _cache
        {
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }

        /// <summary>
        /// Checks whether this object is immutable and throws an exception if so.
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        public void CheckIsMutable()
        {
            if (this.innerObj.Immutable)
            {
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
            }
        }

        /// <summary>
        /// Gets or sets the System.Guid of this OdagService instance
        /// </summary>
        [Key]
        [InCondensedAttribute]
        [StandardProperty()]
        [DataMember(Name = "id")]
        public override System.Guid ID
        {
            get
            { return innerObj.ID; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerOdagService();
                }
                // An immutable inner object may be shared with a cache or with other wrappers. A
                // mutable copy is swapped in first, so only this wrapper sees the change.
                if (innerObj.Immutable)
                {
                    innerObj = (InnerOdagService)innerObj.ToMutable();
                }
                innerObj.ID = value;
            }

        }

        /// <summary>
        /// Gets or sets the creation date for this OdagService instance
        /// </summary>
        [Required()]
        [StandardProperty()]
        [DataMember(Name = "createdDate")]
        [DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
        public override System.DateTime CreatedDate
        {
            get
            { return innerObj.CreatedDate; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerOdagService();
                }
                if (innerObj.Immutable)
                {
                    innerObj = (InnerOdagService)innerObj.ToMutable();
                }
                innerObj.CreatedDate = value;
            }

        }

        /// <summary>
        /// Gets or sets the last modified date for this OdagService instance
        /// </summary>
        [Required()]
        [StandardProperty()]
        [DataMember(Name = "modifiedDate")]
        [DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
        public override System.DateTime ModifiedDate
        {
            get
            { return innerObj.ModifiedDate; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerOdagService();
                }
                if (innerObj.Immutable)
                {
                    innerObj = (InnerOdagService)innerObj.ToMutable();
                }
                innerObj.ModifiedDate = value;
            }

        }

        /// <summary>
        /// Gets or sets the user ID that last modified this OdagService instance
        /// </summary>
        [Required()]
        [StandardProperty()]
        [MaxLength()]
        [DataMember(Name = "modifiedByUserName")]
        [DefaultValue(@"")]
        public override System.String ModifiedByUserName
        {
            get
            { return innerObj.ModifiedByUserName; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerOdagService();
                }
                if (innerObj.Immutable)
                {
                    innerObj = (InnerOdagService)innerObj.ToMutable();
                }
                innerObj.ModifiedByUserName = value;
            }

        }

        public void SettingsIdSetId(Guid id)
        {
            // Passes straight to the inner object.
            innerObj.SettingsIdSetId( id);
        }

        /// <summary>
        /// Gets or sets the OdagServiceSettings instance owned by this OdagService instance
        /// </summary>
        [Child()]
        [DataMember(Name = "settings")]
        public virtual OdagServiceSettings Settings
        {
            get
            {
                return innerObj.Settings;
            }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerOdagService();
                }
                if (innerObj.Immutable)
                {
                    innerObj = (InnerOdagService)innerObj.ToMutable();
                }
                innerObj.Settings = value;
            }
        }

        /// <summary>
        /// Creates a new OdagService instance.
        /// </summary>
        public OdagService()
            : base()
        {
            // The inner object must exist before the property setters below run, because every
            // getter reads through it.
            innerObj = new InnerOdagService();
            // set properties to their default value
            this.ID = System.Guid.Empty;
            // Dates default to the SQL minimum, not DateTime.MinValue, matching the DefaultValue
            // attribute.
            this.CreatedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedByUserName = "";
        }

        /// <summary>
        /// Creates a new OdagService instance, copying its values from a IRepositoryObject instance.
        /// </summary>
        /// <param name="repositoryObject">IRepositoryObject instance to copy from</param>
        public OdagService(IRepositoryObject repositoryObject)
            : this(false)
        {
            // The chained constructor first creates default settings through Init. Copy then
            // overwrites values from repositoryObject.
            this.Copy(repositoryObject, this);
        }

        /// <summary>
        /// Instantiates a default OdagService instance, optionally populating its the default value properties and optional reference properties recursively.
        /// </summary>
        public OdagService(bool populateExtensively)
            : this()
        {
            this.Init(false);
        }

        /// <summary>
        /// Copies scalar properties from another OdagService instance into this instance
        /// </summary>
        /// <param name="source">Source OdagService instance</param>
        /// <param name="includeStandardProperties">Indicates whether to include the values of system-managed standard properties. Default is false.</param>
        /// <param name="includeRefsAndChildren">Indicates whether to include references and owned children. Default is false.</param>
        public void CopyFrom(OdagService source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // With includeRefsAndChildren false, both depths are 0, so this clears this instance's
            // Settings. With true, both are -1, which never counts down to 0, so children are
            // copied at every level.
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        /// <summary>
        /// Creates and returns a copy of this OdagService instance, copying its basic properties (properties with value type or immutable type, except standard properties) and navigational references.
        /// </summary>
        /// <param name="includeStandardProperties">Indicates whether to include the values of system-managed standard properties. Default is false.</param>
        /// <param name="includeRefsAndChildren">Indicates whether to include references and owned children. Default is false.</param>
        /// <returns>A copy of this OdagService instance with basic properties and references copied.</returns>
        public OdagService GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        /// <summary>
        /// Creates and returns a copy of this OdagService instance, copying its basic properties (properties with value type or immutable type, except standard properties) and navigational references.
        /// </summary>
        /// <param name="includeStandardProperties">Indicates whether to include the values of system-managed standard properties.</param>
        /// <param name="refDepth">The depth of ref copying. When 0, reference is not copied. When less than 0, one-level references are not copied. When greater than 0, all descendant references are copied.</param>
        /// <param name="childDepth">The depth of children copy. When 0, child is not copied. When less than 0, one-level children are not copied. When greater than 0, all descendant children are copied.</param>
        /// <returns>A copy of this OdagService instance with basic properties and references copied.</returns>
        public OdagService GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }


        internal OdagService GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, OdagService target = null)
        {
            // Given a target, values are written into it in place. Standard properties in the
            // target keep their values unless includeStandardProperties is true.
            OdagService copy = target ?? new OdagService();
            if (includeStandardProperties)
            {
                copy.ID = ID;
                copy.CreatedDate = CreatedDate;
                copy.ModifiedDate = ModifiedDate;
                copy.ModifiedByUserName = ModifiedByUserName;
            }
            // Each nested level gets childDepth minus one. With 1, Settings is copied with depth
            // 0, so its own children are not. With -1, the depth goes to -2 and never reaches 0.
            // When childDepth is 0, the target's Settings is set to null, not left as it was.
            copy.Settings = (childDepth != 0) ? Settings?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1) : null;

            return copy;
        }

        /// <summary>
        /// Creates and returns a copy of this OdagService instance including basic properties, standard properties, navigational properties, and privileges.
        /// </summary>
        /// <returns>A full copy of this OdagService instance.</returns>
        public OdagService GetFullCopy()
        {
            // Settings and Privileges are assigned by reference, so the copy and this instance
            // share the same Settings object.
            var copy = new OdagService
            {
                ID = ID,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ModifiedByUserName = ModifiedByUserName,
                Settings = Settings,
                Privileges = Privileges
            };

            return copy;
        }

        /// <summary>
        /// Gets a default-implementation copy of this OdagService instance. The copy is immutable.
        /// </summary>
        public OdagService ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // An object that is already immutable is returned as is, and the cache argument is
            // then ignored.
            if (innerObj.Immutable)
            {
                return this;
            }
            // An immutable copy must belong to a cache. The cache passed in wins over this
            // instance's own.
            if (cache == null && _cache == null)
                throw InMemoryMissingCacheObjectException("OdagService");
            var copy = new OdagService();
            // The immutable form keeps only the Settings ID, not the Settings object.
            copy.innerObj = new InnerOdagService();
            copy.innerObj._cache = cache != null ? cache : _cache;
            copy.ID = ID;
            copy.CreatedDate = CreatedDate;
            copy.ModifiedDate = ModifiedDate;
            copy.ModifiedByUserName = ModifiedByUserName;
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
            // The flag is set only after every value is copied, because each setter above swaps an
            // immutable inner object for a mutable one and would undo it.
            copy.innerObj.Immutable = true;
            return copy;
        }

        /// <summary>
        /// Gets a default-implementation copy of this OdagService instance. The copy is mutable.
        /// </summary>
        public OdagService ToMutable()
        {
            // A mutable object is returned as is, so callers may get this same instance back.
            if (!innerObj.Immutable)
            {
                return this;
            }
            var copy = new OdagService();
            copy.innerObj = (InnerOdagService)innerObj.ToMutable();
            return copy;
        }

        /// <summary>
        /// Gets a copy of the entity instance that shares its inner object
        /// </summary>
        public OdagService GetCopyFromCache()
        {
            // The copy shares this inner object, including its Immutable flag and cache. A later
            // setter on either wrapper swaps in its own mutable inner object and leaves the other
            // untouched.
            var copy = new OdagService();
            copy.innerObj = innerObj;
            return copy;
        }

        /// <summary>
        /// Copies the navigational properties from another OdagService instance into this instance
        /// </summary>
        /// <param name="source">The source OdagService to copy from.</param>
        public void CopyNavigationalProperties(object source)
        {   
            if (source != null)
            {
                var localSource = (OdagService)source;
            }
        }

        /// <summary>
        /// Keeps the cached settings' back-reference in step: Insert points it at this ID, Delete
        /// clears it to Guid.Empty. Other actions, or settings missing from the cache, change
        /// nothing.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {   
            // Only allowed on immutable cached objects that have a cache.
            if (!innerObj.Immutable)
                throw new Exception("Invalid operation. SyncRelatedCache for OdagService is only for cached objects.");
            if (_cache == null)
                throw new Exception("Object not in cache.");

            var settings = _cache.Get<OdagServiceSettings>(innerObj.SettingsId);
            if(settings != null)
            {
                if (syncActionType == SyncActionType.Add)
                {
                    settings.OdagServiceIdSetId(ID);
                }
                else if (syncActionType == SyncActionType.Delete)
                {
                    settings.OdagServiceIdSetId(Guid.Empty);
                }
            }
        }

        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
            // The cast throws if entityObject is not an OdagService.
            var localObj = (OdagService)entityObject;
                // Insert adds the settings only when absent, so a repeated insert does not add a
                // duplicate entry.
                if (syncActionType == SyncActionType.Add && localObj.Settings != null)
                {
                    if (cache.Get<OdagServiceSettings>(localObj.Settings.ID) == null)
                        cache.Add(localObj.Settings);
                }
                // Update and Delete act only on settings already in the cache. An absent entry is
                // skipped, not added.
                if (syncActionType == SyncActionType.Update && localObj.Settings != null)
                {
                    if (cache.Get<OdagServiceSettings>(localObj.Settings.ID) != null)
                        cache.Update(localObj.Settings);
                }
                if (syncActionType == SyncActionType.Delete && localObj.Settings != null)
                {
                    if (cache.Get<OdagServiceSettings>(localObj.Settings.ID) != null)
                        cache.Delete<OdagServiceSettings>(localObj.Settings.ID);
                }
        }

        /// <summary>
        /// Gets the ID of a directly related object.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            // The name match is case-sensitive. Any other name, or no Settings, gives Guid.Empty.
            if(propertyName == "Settings")
            {
                if(this.Settings != null)
                {
                    return Settings.ID;
                }
                return Guid.Empty;
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Gets the list of objects (identified by Type and ID) that need to be checked for security,
        /// besides this OdagService instance.
        /// </summary>
        /// <returns>List of objects (identified by Type and ID)</returns>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        { 
            // No other entity is checked for security beyond this instance.
            return new List<Tuple<Type, Guid>>();
        }

        /// <summary>
        /// Gets the values of all properties of this instance as a Dictionary.
        /// </summary>
        /// <returns>Dictionary of property names paired with the string formatted values of each property.</returns>
        /// <remarks>Date and time values should be formatted to compress ISO with fractional seconds compacted: "{yyyyMMddTHHmmss.ffffff}"</remarks>
        public override IDictionary<string, string> GetPropertyValues()
        {
            var values = new Dictionary<string,string>();
            values.Add("ID", this.ID.ToString());
            // The "ffffff" format keeps six fractional digits, or microseconds. DateTime ticks are
            // 100 ns, so two dates less than a microsecond apart can format the same.
            values.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            values.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            // A null user name is recorded as an empty string, so every key is always present.
            values.Add("ModifiedByUserName", this.ModifiedByUserName!=null?this.ModifiedByUserName.ToString():string.Empty);
            return values;
        }

        /// <summary>
        /// Gets the ID of a named single reference
        /// </summary> 
        public override Guid GetSingleReferenceID(string referenceName)
        { 
            // Case-sensitive, and a null referenceName throws NullReferenceException.
            if(referenceName.Equals("Settings"))
            {
                if(this.Settings != null)
                {
                    return Settings.ID;
                }
                return Guid.Empty;
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Initializes navigational and optional property values
        /// </summary>
        /// <param name="initOptional">Whether to initialize optional properties in addition to navigation.</param>
        public override void Init(bool initOptional)
        {
            // Settings is created whatever initOptional says, so constructors that call Init
            // always leave a non-null Settings.
            this.Settings = new OdagServiceSettings(false);
        }

        /// <summary>
        /// Whether this instance is equal to another OdagService instance
        /// </summary>
        /// <param name="obj">The other OdagService instance to compare with.</param>
        /// <returns>True if this instance is equal to the source; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            OdagService other = obj as OdagService;
            // Equality is decided by the base class. It only adds the rule that the other object
            // must be an OdagService.
            return other != null && base.Equals(other);
        }

        /// <summary>
        /// Overrides base implementation to return the hash code of the System.Guid of this OdagService instance.
        /// </summary>
        /// <returns>Hash code of the System.Guid of this OdagService instance</returns>
        public override int GetHashCode()
        {
            // Kept consistent with Equals by also deferring to the base class.
            return base.GetHashCode();
        }

        public bool Validate(IValidator<OdagService> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // brokenRules is set only by the validator, so a null validator throws before any
            // result exists.
            if (validator == null)
                throw new ArgumentNullException("validator");
            return validator.IsValid(this, operation, out brokenRules);
        }


        /// <summary>
        /// This method is used by the persistence container to generate and/or assign ids in the proper order.
        /// </summary>
        public override void Identify()
        {
            // The base call runs first so this ID is assigned before Settings takes the same ID. A
            // settings child always ends up with its owner's ID.
            base.Identify();
            Settings.ID = ID;
            Settings.Identify();
        }

        /// <summary>
        /// This method is used by the persistence container to set modifiedDate in the proper order.
        /// </summary>
        /// <param name="modifyDate">Date in which to set the modifiedDate.</param>
        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            // The new date also goes to the owned settings, so both records get the same modified
            // date.
            base.ModifyDate(modifyDate, modifyDateFlag);
            Settings.ModifyDate(modifyDate, modifyDateFlag);
        }

        /// <summary>
        /// This method is used by the persistence container to set modifiedByUserName in the proper order.
        /// </summary>
        /// <param name="modifiedByUserName">UserName in which to set the modifiedByUserName.</param>
        public override void ModifyUserName(string modifiedByUserName)
        {
            // The user name also goes to the owned settings, matching ModifyDate.
            base.ModifyUserName(modifiedByUserName);
            Settings.ModifyUserName(modifiedByUserName);
        }

        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {   
            // Lowercasing with the invariant culture makes the name match in any casing and under
            // any UI culture.
            propertyName = propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture);
            if(propertyName == "settings")
            {
                this.Settings = (OdagServiceSettings)singleChildOrRef;
            }
        }
    }
}
