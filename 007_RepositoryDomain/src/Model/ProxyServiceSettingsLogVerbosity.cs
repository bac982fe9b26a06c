/*
 * A repository entity holding seven log verbosity levels for a proxy service's settings, plus the
 * standard ID, date and user fields and a required link to its parent ProxyServiceSettings. All
 * values live in a private inner object. When that inner object is marked immutable, the wrapper's
 * setters copy it before writing, so a frozen cached instance is never changed in place.
 * ToImmutable builds a frozen wrapper tied to an ICachedEntity that keeps only the parent's ID,
 * while ToMutable and GetCopyFromCache hand out wrappers around copied or shared inner state. The
 * copy, equality and hashing methods work over the verbosity fields and treat the standard fields
 * and the parent link separately.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;

using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Repository.Domain.Attributes;


namespace Repository.Domain.Model
{
    /// <summary>
    /// The DataContract and DataMember names set the serialized shape. The class attributes tie the
    /// resource to the ProxyService root and allow all four create, read, update and delete
    /// actions.
    /// </summary>
    [DataContract]
    [RootObjectType(typeof(ProxyService))]
	[global::Repository.Domain.Attributes.Resource(Name = "LogVerbosity", FullName = "ProxyService.Settings.LogVerbosity", Operations = Operations.All)]
    [global::Repository.Domain.Attributes.AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete))]

    public class ProxyServiceSettingsLogVerbosity : AbstractRepositoryObject, ICopyable<ProxyServiceSettingsLogVerbosity>, IValidatable<ProxyServiceSettingsLogVerbosity>, IRebuildableEntity
    {
        /// <summary>
        /// Holds every property value; the wrapper has no other state, so replacing innerObj
        /// replaces the whole object. Constructors assign it before any getter runs, because
        /// getters dereference it without a null check.
        /// </summary>
        InnerProxyServiceSettingsLogVerbosity innerObj = null;
        /// <summary>
        /// Forwards to the inner object's cache, so a wrapper that swaps innerObj also changes
        /// which cache it is tied to.
        /// </summary>
        ICachedEntity _cache
        {
            get { return (innerObj._cache); }
            set { innerObj._cache = value; }
        }
        /// <summary>
        /// Throws when the inner object is frozen. Property setters do not call this; they detach
        /// from the frozen object instead. Callers who need an error rather than a silent copy must
        /// call it themselves.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
            {
                throw new System.InvalidOperationException("Immutable object is not abled to be updated.");
            }
        }

        [Key]
        [InCondensed]
        [DataMember(Name = "id")]
        [StandardProperty]
        public override System.Guid ID
        {
            get { return (innerObj.ID); }
            // Every property setter follows this pattern: create the inner object if missing, and
            // if it is immutable, swap in a mutable copy from innerObj.ToMutable before writing.
            // The frozen instance, which a cache or another wrapper may hold, stays unchanged, and
            // this wrapper stops sharing it.
            set
            {
                if((innerObj == null))
                {
                    innerObj = new InnerProxyServiceSettingsLogVerbosity();
                }
                if((innerObj.Immutable == true))
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ID = value;
            }
        }

        /// <summary>
        /// The required dates default to the SQL minimum date given in DefaultValue, the same value
        /// the constructor assigns.
        /// </summary>
        [DataMember(Name = "createdDate")]
        [Required]
        [StandardProperty]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override System.DateTime CreatedDate
        {
            get { return (innerObj.CreatedDate); }
            set
            {
                if((innerObj == null))
                {
                    innerObj = new InnerProxyServiceSettingsLogVerbosity();
                }
                if((innerObj.Immutable == true))
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.CreatedDate = value;
            }
        }

        [DataMember(Name = "modifiedDate")]
        [Required]
        [StandardProperty]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override System.DateTime ModifiedDate
        {
            get { return (innerObj.ModifiedDate); }
            set
            {
                if((innerObj == null))
                {
                    innerObj = new InnerProxyServiceSettingsLogVerbosity();
                }
                if((innerObj.Immutable == true))
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ModifiedDate = value;
            }
        }

        [DataMember(Name = "modifiedByUserName")]
        [Required]
        [MaxLength]
        [StandardProperty]
		[DefaultValue("")]
        public override System.String ModifiedByUserName
        {
            get { return (innerObj.ModifiedByUserName); }
            set
            {
                if((innerObj == null))
                {
                    innerObj = new InnerProxyServiceSettingsLogVerbosity();
                }
                if((innerObj.Immutable == true))
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ModifiedByUserName = value;
            }
        }

        /// <summary>
        /// The two audit-related levels use AuditActivityLogVerbosityEnum with a default of Basic.
        /// The five levels from LogVerbosityService onward use ServiceLogVerbosityEnum with a
        /// default of Info.
        /// </summary>
        [DataMember(Name = "logVerbosityAuditActivity")]
        [IsOptional]
		[DefaultValue(AuditActivityLogVerbosityEnum.Basic)]
        public virtual AuditActivityLogVerbosityEnum LogVerbosityAuditActivity
        {
            get { return (innerObj.LogVerbosityAuditActivity); }
            set
            {
                if((innerObj == null))
                {
                    innerObj = new InnerProxyServiceSettingsLogVerbosity();
                }
                if((innerObj.Immutable == true))
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.LogVerbosityAuditActivity = value;
            }
        }

        [DataMember(Name = "logVerbosityAuditSecurity")]
        [IsOptional]
		[DefaultValue(AuditActivityLogVerbosityEnum.Basic)]
        public virtual AuditActivityLogVerbosityEnum LogVerbosityAuditSecurity
        {
            get { return (innerObj.LogVerbosityAuditSecurity); }
            set
            {
                if((innerObj == null))
                {
                    innerObj = new InnerProxyServiceSettingsLogVerbosity();
                }
                if((innerObj.Immutable == true))
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.LogVerbosityAuditSecurity = value;
            }
        }

        [DataMember(Name = "logVerbosityService")]
        [IsOptional]
		[DefaultValue(ServiceLogVerbosityEnum.Info)]
        public virtual ServiceLogVerbosityEnum LogVerbosityService
        {
            get { return (innerObj.LogVerbosityService); }
            set
            {
                if((innerObj == null))
                {
                    innerObj = new InnerProxyServiceSettingsLogVerbosity();
                }
                if((innerObj.Immutable == true))
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.LogVerbosityService = value;
            }
        }

        [DataMember(Name = "logVerbosityAudit")]
        [IsOptional]
		[DefaultValue(ServiceLogVerbosityEnum.Info)]
        public virtual ServiceLogVerbosityEnum LogVerbosityAudit
        {
            get { return (innerObj.LogVerbosityAudit); }
            set
            {
                if((innerObj == null))
                {
                    innerObj = new InnerProxyServiceSettingsLogVerbosity();
                }
                if((innerObj.Immutable == true))
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.LogVerbosityAudit = value;
            }
        }

        [DataMember(Name = "logVerbosityPerformance")]
        [IsOptional]
		[DefaultValue(ServiceLogVerbosityEnum.Info)]
        public virtual ServiceLogVerbosityEnum LogVerbosityPerformance
        {
            get { return (innerObj.LogVerbosityPerformance); }
            set
            {
                if((innerObj == null))
                {
                    innerObj = new InnerProxyServiceSettingsLogVerbosity();
                }
                if((innerObj.Immutable == true))
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.LogVerbosityPerformance = value;
            }
        }

        [DataMember(Name = "logVerbositySecurity")]
        [IsOptional]
		[DefaultValue(ServiceLogVerbosityEnum.Info)]
        public virtual ServiceLogVerbosityEnum LogVerbositySecurity
        {
            get { return (innerObj.LogVerbositySecurity); }
            set
            {
                if((innerObj == null))
                {
                    innerObj = new InnerProxyServiceSettingsLogVerbosity();
                }
                if((innerObj.Immutable == true))
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.LogVerbositySecurity = value;
            }
        }

        [DataMember(Name = "logVerbositySystem")]
        [IsOptional]
		[DefaultValue(ServiceLogVerbosityEnum.Info)]
        public virtual ServiceLogVerbosityEnum LogVerbositySystem
        {
            get { return (innerObj.LogVerbositySystem); }
            set
            {
                if((innerObj == null))
                {
                    innerObj = new InnerProxyServiceSettingsLogVerbosity();
                }
                if((innerObj.Immutable == true))
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.LogVerbositySystem = value;
            }
        }
        
        /// <summary>
        /// The parent link is handled differently by each method: GetFullCopy and
        /// CopyNavigationalProperties copy it by reference, GetScalarCopy clears it, and
        /// ToImmutable reduces it to its ID.
        /// </summary>
        [Navigational]
        [Required]
        public virtual ProxyServiceSettings ProxyServiceSettings
        {
            get { return (innerObj.ProxyServiceSettings); }
            set
            {
                if((innerObj == null))
                {
                    innerObj = new InnerProxyServiceSettingsLogVerbosity();
                }
                if((innerObj.Immutable == true))
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ProxyServiceSettings = value;
            }
        }

        /// <summary>
        /// Unlike the property setters, this does not check Immutable or create innerObj first; it
        /// writes straight through to the current inner object.
        /// </summary>
        public void ProxyServiceSettingsIdSetId(System.Guid id) { innerObj.ProxyServiceSettingsIdSetId(id); }

        /// <summary>
        /// The assignments below go through the property setters and match the DefaultValue
        /// attributes, so a new object starts mutable with the default verbosity levels.
        /// </summary>
        public ProxyServiceSettingsLogVerbosity():base()
        {
            innerObj = new InnerProxyServiceSettingsLogVerbosity();

            ID = default(System.Guid);
            CreatedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue; //01/01/1753 00:00:00
            ModifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue; //01/01/1753 00:00:00
            ModifiedByUserName = "";
            LogVerbosityAuditActivity = AuditActivityLogVerbosityEnum.Basic;
            LogVerbosityAuditSecurity = AuditActivityLogVerbosityEnum.Basic;
            LogVerbosityService = ServiceLogVerbosityEnum.Info;
            LogVerbosityAudit = ServiceLogVerbosityEnum.Info;
            LogVerbosityPerformance = ServiceLogVerbosityEnum.Info;
            LogVerbositySecurity = ServiceLogVerbosityEnum.Info;
            LogVerbositySystem = ServiceLogVerbosityEnum.Info;
            
        }

        /// <summary>
        /// Chains to the bool constructor, which runs the parameterless constructor and then Init,
        /// so the defaults are in place before base.Copy overwrites them from repositoryObject.
        /// </summary>
        public ProxyServiceSettingsLogVerbosity(IRepositoryObject repositoryObject):this(false)
        {
            base.Copy(repositoryObject, this);
        }

        /// <summary>
        /// Runs the parameterless constructor for defaults, then Init(false), which does nothing in
        /// this class.
        /// </summary>
        public ProxyServiceSettingsLogVerbosity(bool populateExtensively):this()
        {
            this.Init(false);
        }

        #region ICopyable

        /// <summary>
        /// Copies into this instance by passing it as the target; includeRefsAndChildren becomes
        /// depth -1 when true and 0 when false. The scalar copy always sets ProxyServiceSettings to
        /// null on its target, so CopyFrom also clears this object's own parent link.
        /// </summary>
        public void CopyFrom(ProxyServiceSettingsLogVerbosity source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        /// <summary>
        /// For example, GetScalarCopy(true, true) calls the depth overload with (true, -1, -1), and
        /// the default arguments give (false, 0, 0).
        /// </summary>
        public ProxyServiceSettingsLogVerbosity GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {   //default depth
            return (GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0));
        }

        public ProxyServiceSettingsLogVerbosity GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return (GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth));
        }

        /// <summary>
        /// Writes to target when one is given, otherwise to a new instance. ID, dates and user name
        /// are copied only when includeStandardProperties is true, and the seven verbosity levels
        /// are always copied. The parent link is always set to null, so the result is detached from
        /// any ProxyServiceSettings.
        /// </summary>
        internal ProxyServiceSettingsLogVerbosity GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, ProxyServiceSettingsLogVerbosity target = null)
        {
            var newObject = target ?? new ProxyServiceSettingsLogVerbosity();

            if (includeStandardProperties)
            {
                newObject.ID = ID;
                newObject.CreatedDate = CreatedDate;
                newObject.ModifiedDate = ModifiedDate;
                newObject.ModifiedByUserName = ModifiedByUserName;
            }
            newObject.LogVerbosityAuditActivity = LogVerbosityAuditActivity;
            newObject.LogVerbosityAuditSecurity = LogVerbosityAuditSecurity;
            newObject.LogVerbosityService = LogVerbosityService;
            newObject.LogVerbosityAudit = LogVerbosityAudit;
            newObject.LogVerbosityPerformance = LogVerbosityPerformance;
            newObject.LogVerbositySecurity = LogVerbositySecurity;
            newObject.LogVerbositySystem = LogVerbositySystem;
            newObject.ProxyServiceSettings = null;

            return (newObject);
        }

        /// <summary>
        /// Unlike GetScalarCopy, this copies the standard properties and keeps the same
        /// ProxyServiceSettings instance, so both objects point to one parent.
        /// </summary>
        public ProxyServiceSettingsLogVerbosity GetFullCopy()
        {
            var newObj = new ProxyServiceSettingsLogVerbosity();

            newObj.ID = ID;
            newObj.CreatedDate = CreatedDate;
            newObj.ModifiedDate = ModifiedDate;
            newObj.ModifiedByUserName = ModifiedByUserName;

            newObj.LogVerbosityAuditActivity = LogVerbosityAuditActivity;
            newObj.LogVerbosityAuditSecurity = LogVerbosityAuditSecurity;
            newObj.LogVerbosityService = LogVerbosityService;
            newObj.LogVerbosityAudit = LogVerbosityAudit;
            newObj.LogVerbosityPerformance = LogVerbosityPerformance;
            newObj.LogVerbositySecurity = LogVerbositySecurity;
            newObj.LogVerbositySystem = LogVerbositySystem;
            newObj.ProxyServiceSettings = ProxyServiceSettings;

            return newObj;
        }

        /// <summary>
        /// Returns this unchanged when already frozen. Otherwise it needs a cache, taken from the
        /// argument first and then from the current inner object; with neither, it throws before
        /// building anything.
        /// </summary>
        public ProxyServiceSettingsLogVerbosity ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            if (innerObj.Immutable)
            {
                return this;
            }

            if (cache == null && _cache == null)
            {
                throw InMemoryMissingCacheObjectException("ProxyServiceSettingsLogVerbosity");
            }

            var immutableObject = new ProxyServiceSettingsLogVerbosity();
            // A fresh inner object replaces the one the constructor made, so the cache can be
            // attached before any values are written.
            immutableObject.innerObj = new InnerProxyServiceSettingsLogVerbosity();
            immutableObject.innerObj._cache = (cache != null ? cache : _cache);
            immutableObject.ID = this.ID;
            immutableObject.CreatedDate = this.CreatedDate;
            immutableObject.ModifiedDate = this.ModifiedDate;
            immutableObject.ModifiedByUserName = this.ModifiedByUserName;
            // The verbosity levels are written to the inner object directly, while the four
            // standard properties above go through the setters. Both work here because the new
            // inner object is not yet marked immutable.
            immutableObject.innerObj.LogVerbosityAuditActivity = this.LogVerbosityAuditActivity;
            immutableObject.innerObj.LogVerbosityAuditSecurity = this.LogVerbosityAuditSecurity;
            immutableObject.innerObj.LogVerbosityService = this.LogVerbosityService;
            immutableObject.innerObj.LogVerbosityAudit = this.LogVerbosityAudit;
            immutableObject.innerObj.LogVerbosityPerformance = this.LogVerbosityPerformance;
            immutableObject.innerObj.LogVerbositySecurity = this.LogVerbositySecurity;
            immutableObject.innerObj.LogVerbositySystem = this.LogVerbositySystem;
            
            

            if (includeNavigational)
            {
                // The early return has already ruled out a frozen source, so this path records the
                // parent's ID taken from the ProxyServiceSettings reference instead of copying the
                // reference. When the parent is null, no ID is assigned.
                if (!innerObj.Immutable)
                {
                    if(this.ProxyServiceSettings != null)
                    {
                        immutableObject.innerObj.ProxyServiceSettingsId = this.ProxyServiceSettings.ID;
                    }
                }
                else
                {
                    immutableObject.innerObj.ProxyServiceSettingsId = innerObj.ProxyServiceSettingsId;
                }
            }

            // The object is marked immutable only after all writes. Set any earlier, each setter
            // call above would have swapped innerObj for a mutable copy.
            immutableObject.innerObj.Immutable = true;
            
            return immutableObject;
        }

        /// <summary>
        /// Returns this when already mutable. Otherwise it builds a new wrapper around
        /// innerObj.ToMutable(), leaving the frozen inner object and any wrapper holding it
        /// unchanged.
        /// </summary>
        public ProxyServiceSettingsLogVerbosity ToMutable()
        {
            if (!innerObj.Immutable)
            {
                return this;
            }

            var mutableObject = new ProxyServiceSettingsLogVerbosity();
            mutableObject.innerObj = innerObj.ToMutable();

            return mutableObject;
        }

        /// <summary>
        /// Shares the same inner object instead of copying values, so both wrappers read the same
        /// state. If that inner object is immutable, a write through either wrapper replaces only
        /// that wrapper's inner object with a mutable copy. If it is mutable, the write is seen by
        /// both.
        /// </summary>
        public ProxyServiceSettingsLogVerbosity GetCopyFromCache()
        {
            var copyObject = new ProxyServiceSettingsLogVerbosity();
            copyObject.innerObj = innerObj;
            return copyObject;
        }

        /// <summary>
        /// Copies the parent reference from source. A null source is ignored, and a source of any
        /// other type throws InvalidCastException at the cast.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
            {
                var proxyServiceSettingsLogVerbosity = (ProxyServiceSettingsLogVerbosity)source;
                this.ProxyServiceSettings = proxyServiceSettingsLogVerbosity.ProxyServiceSettings;
                
            }
        }

        /// <summary>
        /// Only checks that this is a frozen instance with a cache, throwing otherwise; nothing
        /// else is updated afterwards.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (!innerObj.Immutable)
            {
                throw new Exception("Invalid operation. SyncRelatedCache for ProxyServiceSettingsLogVerbosity is only for cached objects.");
            }

            if (_cache == null)
            {
                throw new Exception("Object not in cache.");
            }
           
        }

        /// <summary>
        /// Has no effect for this type.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
            
        }
        #endregion

        /// <summary>
        /// Returns Guid.Empty for every property name.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            var id = Guid.Empty;
            
            return id;
        }

        /// <summary>
        /// Always returns an empty list, so this type reports no related entities for security
        /// checks.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            var retval = new List<Tuple<Type, Guid>>();
            
            return retval;
        }

        /// <summary>
        /// Lists only the four standard properties; the verbosity levels are not included. Dates
        /// use a fixed pattern of year, month, day, a literal T, hours, minutes, seconds and six
        /// fractional digits. A null user name is stored as an empty string.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            var retval = new Dictionary<string, string>();

            retval.Add("ID", ID.ToString());
            retval.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            retval.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            retval.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);

            return retval;
        }

        /// <summary>
        /// The switch has only a default case, so every reference name yields Guid.Empty.
        /// </summary>
        public override Guid GetSingleReferenceID(string referenceName)
        {
            switch (referenceName)
            {
                default:
                    return Guid.Empty;
            }
        }

        /// <summary>
        /// Empty, so the Init call in the bool constructor leaves the defaults untouched.
        /// </summary>
        public override void Init(bool initOptional)
        {
            
        }

        #region Comparison methods
        /// <summary>
        /// Returns true only when obj is this type, base.Equals holds and all seven verbosity
        /// levels match. ProxyServiceSettings is not compared.
        /// </summary>
        public override bool Equals(Object obj)
        {
            var compareTo = obj as ProxyServiceSettingsLogVerbosity;

            if( !(compareTo == null) &&
                base.Equals(compareTo) &&
                LogVerbosityAuditActivity.Equals(compareTo.LogVerbosityAuditActivity) &&
                LogVerbosityAuditSecurity.Equals(compareTo.LogVerbosityAuditSecurity) &&
                LogVerbosityService.Equals(compareTo.LogVerbosityService) &&
                LogVerbosityAudit.Equals(compareTo.LogVerbosityAudit) &&
                LogVerbosityPerformance.Equals(compareTo.LogVerbosityPerformance) &&
                LogVerbositySecurity.Equals(compareTo.LogVerbositySecurity) &&
                LogVerbositySystem.Equals(compareTo.LogVerbositySystem))
            {
                return (true);
            }
            return (false);    
        }

        /// <summary>
        /// Each verbosity level's hash is multiplied by 397 before the XOR, because * binds tighter
        /// than ^. The hash uses the same seven values Equals compares, plus base.GetHashCode.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode()
                    ^ LogVerbosityAuditActivity.GetHashCode() * 397
                    ^ LogVerbosityAuditSecurity.GetHashCode() * 397
                    ^ LogVerbosityService.GetHashCode() * 397
                    ^ LogVerbosityAudit.GetHashCode() * 397
                    ^ LogVerbosityPerformance.GetHashCode() * 397
                    ^ LogVerbositySecurity.GetHashCode() * 397
                    ^ LogVerbositySystem.GetHashCode() * 397
                ;
        }
        #endregion
        #region Validation methods
        /// <summary>
        /// A null validator throws ArgumentNullException. Otherwise the result and the broken rules
        /// come from validator.IsValid for the given operation.
        /// </summary>
        public bool Validate(IValidator<ProxyServiceSettingsLogVerbosity> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            if (validator == null)
                throw new ArgumentNullException("validator");
            return validator.IsValid(this, operation, out brokenRules);
        }
        #endregion
        #region Cloneable method
        /// <summary>
        /// This override and the two after it only forward to the base implementations.
        /// </summary>
        public override void Identify()
        {
            base.Identify();
        }

        /// <summary>
        /// Uses the modified-date flag when the caller passes no flag.
        /// </summary>
        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
        }

        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
        }
        #endregion

        #region IRebuildableEntity
        /// <summary>
        /// Every property name falls to the default case, so nothing is set.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            switch (propertyName)
            {
                default:
                    break;
            }
        }

        #endregion
    }
}
