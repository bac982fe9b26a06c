/*
 * Defines a configuration entity holding thirteen log verbosity levels for a repository service's
 * settings, each attached to one parent settings object. The outer class keeps no values of its
 * own: every property reads and writes a single inner object, which also carries an immutability
 * flag and an optional cache reference. Setters are copy-on-write, so an immutable inner object is
 * swapped for a mutable one before any write. ToImmutable builds a frozen copy that is bound to a
 * cache and records only the parent's ID, while ToMutable and GetCopyFromCache create new wrappers
 * around existing inner state. Copy, equality, hashing and validation methods all work over the
 * same set of fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Repository.Domain;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Garvovex.Sense.Common;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;

namespace Repository.Domain.Model
{
    /// <summary>
    /// Exposed as the resource "RepositoryService.Settings.LogVerbosity" with its root type set to
    /// RepositoryService, and permitting read, update, create and delete. Only members that carry
    /// DataMember are serialized under DataContract, so the parent navigation property stays off
    /// the wire.
    /// </summary>
    [DataContract]
    [Resource(Name = "LogVerbosity", FullName = "RepositoryService.Settings.LogVerbosity", Operations = Operations.All)]
    [RootObjectType(typeof(RepositoryService))]
    [AllowedSecurityActions((long)(SecurityActions.Read | SecurityActions.Update | SecurityActions.Create | SecurityActions.Delete))]
    public class RepositoryServiceSettingsLogVerbosity : AbstractRepositoryObject, ICopyable<RepositoryServiceSettingsLogVerbosity>, IValidatable<RepositoryServiceSettingsLogVerbosity>, IRebuildableEntity
    {
        /// <summary>
        /// Holds every value the wrapper exposes, including the Immutable flag and the cache. Each
        /// getter reads from it directly. Two wrappers can share one instance, as GetCopyFromCache
        /// does, and they then see the same state until one of them writes.
        /// </summary>
        private InnerRepositoryServiceSettingsLogVerbosity innerObj = null;

        /// <summary>
        /// Has no storage of its own and forwards to the inner object's cache. ToImmutable reads it
        /// as the fallback when no cache argument is given, and SyncRelatedCache requires it to be
        /// non-null.
        /// </summary>
        private ICachedEntity _cache
        {
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }

        /// <summary>
        /// Lets callers reject a write up front, because the property setters never throw on an
        /// immutable object and instead swap in a mutable inner copy.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
            {
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
            }
        }


        [StandardProperty]
        [DataMember(Name = "id")]
        [Key]
        [InCondensedAttribute]
		public override System.Guid ID 
		{
			get { return innerObj.ID; }
			// Copy-on-write setter used by every property. It first creates an inner object if
			// there is none. If the current inner object is immutable, it replaces this wrapper's
			// reference with innerObj.ToMutable() and writes to that. The earlier inner object,
			// which another wrapper or a cache may still hold, is not written by this setter.
			set
			{ 
			if (innerObj == null)
                		innerObj = new InnerRepositoryServiceSettingsLogVerbosity();

            			if (innerObj.Immutable)
                		innerObj = innerObj.ToMutable();
				innerObj.ID = value; 
		}
		}
        /// <summary>
        /// The constructor sets this value to DateTimeUtilities.SQLMinValue, not to
        /// default(DateTime), and ModifiedDate is set the same way.
        /// </summary>
        [StandardProperty]
        [Required]
        [DataMember(Name="createdDate")]
        [DefaultValue(typeof (DateTime), "01/01/1753 00:00:00")]
		public override System.DateTime CreatedDate 
		{
			get { return innerObj.CreatedDate; }
			set
			{ 
			if (innerObj == null)
                		innerObj = new InnerRepositoryServiceSettingsLogVerbosity();

            			if (innerObj.Immutable)
                		innerObj = innerObj.ToMutable();
				innerObj.CreatedDate = value; 
		}
		}
        [StandardProperty]
        [Required]
        [DataMember(Name="modifiedDate")]
        [DefaultValue(typeof (DateTime), "01/01/1753 00:00:00")]
		public override System.DateTime ModifiedDate 
		{
			get { return innerObj.ModifiedDate; }
			set
			{ 
			if (innerObj == null)
                		innerObj = new InnerRepositoryServiceSettingsLogVerbosity();

            			if (innerObj.Immutable)
                		innerObj = innerObj.ToMutable();
				innerObj.ModifiedDate = value; 
		}
		}
        [StandardProperty]
        [MaxLength]
        [Required]
        [DataMember(Name="modifiedByUserName")]
        [DefaultValue("")]
		public override string ModifiedByUserName 
		{
			// GetPropertyValues turns a null here into an empty string, but the getter itself
			// returns whatever the inner object holds.
			get { return innerObj.ModifiedByUserName; }
			set
			{ 
			if (innerObj == null)
                		innerObj = new InnerRepositoryServiceSettingsLogVerbosity();

            			if (innerObj.Immutable)
                		innerObj = innerObj.ToMutable();
				innerObj.ModifiedByUserName = value; 
		}
		}

        /// <summary>
        /// The thirteen verbosity properties are optional, and each DefaultValue attribute matches
        /// the value the parameterless constructor assigns. The two audit-activity properties start
        /// at Basic and the other eleven start at Info.
        /// </summary>
        [DataMember(Name = "logVerbosityAuditActivity")]
        [IsOptional]
        [DefaultValue(AuditActivityLogVerbosityEnum.Basic)]
        public virtual AuditActivityLogVerbosityEnum LogVerbosityAuditActivity
        {
			get { return innerObj.LogVerbosityAuditActivity; }
			set
			{ 
			if (innerObj == null)
                		innerObj = new InnerRepositoryServiceSettingsLogVerbosity();

            			if (innerObj.Immutable)
                		innerObj = innerObj.ToMutable();
				innerObj.LogVerbosityAuditActivity = value; 
		}
		}
        [DataMember(Name = "logVerbosityAuditSecurity")]
        [IsOptional]
        [DefaultValue(AuditActivityLogVerbosityEnum.Basic)]
        public virtual AuditActivityLogVerbosityEnum LogVerbosityAuditSecurity
        {
			get { return innerObj.LogVerbosityAuditSecurity; }
			set
			{ 
			if (innerObj == null)
                		innerObj = new InnerRepositoryServiceSettingsLogVerbosity();

            			if (innerObj.Immutable)
                		innerObj = innerObj.ToMutable();
				innerObj.LogVerbosityAuditSecurity = value; 
		}
		}
        [DataMember(Name = "logVerbosityService")]
        [IsOptional]
        [DefaultValue(ServiceLogVerbosityEnum.Info)]
        public virtual ServiceLogVerbosityEnum LogVerbosityService
        {
			get { return innerObj.LogVerbosityService; }
			set
			{ 
			if (innerObj == null)
                		innerObj = new InnerRepositoryServiceSettingsLogVerbosity();

            			if (innerObj.Immutable)
                		innerObj = innerObj.ToMutable();
				innerObj.LogVerbosityService = value; 
		}
		}
        [DataMember(Name = "logVerbosityApplication")]
        [IsOptional]
        [DefaultValue(ServiceLogVerbosityEnum.Info)]
        public virtual ServiceLogVerbosityEnum LogVerbosityApplication
        {
			get { return innerObj.LogVerbosityApplication; }
			set
			{ 
			if (innerObj == null)
                		innerObj = new InnerRepositoryServiceSettingsLogVerbosity();

            			if (innerObj.Immutable)
                		innerObj = innerObj.ToMutable();
				innerObj.LogVerbosityApplication = value; 
		}
		}
        [DataMember(Name = "logVerbosityAudit")]
        [IsOptional]
        [DefaultValue(ServiceLogVerbosityEnum.Info)]
        public virtual ServiceLogVerbosityEnum LogVerbosityAudit
        {
			get { return innerObj.LogVerbosityAudit; }
			set
			{ 
			if (innerObj == null)
                		innerObj = new InnerRepositoryServiceSettingsLogVerbosity();

            			if (innerObj.Immutable)
                		innerObj = innerObj.ToMutable();
				innerObj.LogVerbosityAudit = value; 
		}
		}
        /// <summary>
        /// This is the only property typed as LogVerbosityLicenseEnum. Its Info value belongs to a
        /// different enum than the Info used by the ServiceLogVerbosityEnum properties.
        /// </summary>
        [DataMember(Name = "logVerbosityLicense")]
        [IsOptional]
        [DefaultValue(LogVerbosityLicenseEnum.Info)]
        public virtual LogVerbosityLicenseEnum LogVerbosityLicense
        {
			get { return innerObj.LogVerbosityLicense; }
			set
			{ 
			if (innerObj == null)
                		innerObj = new InnerRepositoryServiceSettingsLogVerbosity();

            			if (innerObj.Immutable)
                		innerObj = innerObj.ToMutable();
				innerObj.LogVerbosityLicense = value; 
		}
		}
        [DataMember(Name = "logVerbosityManagementConsole")]
        [IsOptional]
        [DefaultValue(ServiceLogVerbosityEnum.Info)]
        public virtual ServiceLogVerbosityEnum LogVerbosityManagementConsole
        {
			get { return innerObj.LogVerbosityManagementConsole; }
			set
			{ 
			if (innerObj == null)
                		innerObj = new InnerRepositoryServiceSettingsLogVerbosity();

            			if (innerObj.Immutable)
                		innerObj = innerObj.ToMutable();
				innerObj.LogVerbosityManagementConsole = value; 
		}
		}
        [DataMember(Name = "logVerbosityPerformance")]
        [IsOptional]
        [DefaultValue(ServiceLogVerbosityEnum.Info)]
        public virtual ServiceLogVerbosityEnum LogVerbosityPerformance
        {
			get { return innerObj.LogVerbosityPerformance; }
			set
			{ 
			if (innerObj == null)
                		innerObj = new InnerRepositoryServiceSettingsLogVerbosity();

            			if (innerObj.Immutable)
                		innerObj = innerObj.ToMutable();
				innerObj.LogVerbosityPerformance = value; 
		}
		}
        [DataMember(Name = "logVerbositySecurity")]
        [IsOptional]
        [DefaultValue(ServiceLogVerbosityEnum.Info)]
        public virtual ServiceLogVerbosityEnum LogVerbositySecurity
        {
			get { return innerObj.LogVerbositySecurity; }
			set
			{ 
			if (innerObj == null)
                		innerObj = new InnerRepositoryServiceSettingsLogVerbosity();

            			if (innerObj.Immutable)
                		innerObj = innerObj.ToMutable();
				innerObj.LogVerbositySecurity = value; 
		}
		}
        [DataMember(Name = "logVerbositySynchronization")]
        [IsOptional]
        [DefaultValue(ServiceLogVerbosityEnum.Info)]
        public virtual ServiceLogVerbosityEnum LogVerbositySynchronization
        {
			get { return innerObj.LogVerbositySynchronization; }
			set
			{ 
			if (innerObj == null)
                		innerObj = new InnerRepositoryServiceSettingsLogVerbosity();

            			if (innerObj.Immutable)
                		innerObj = innerObj.ToMutable();
				innerObj.LogVerbositySynchronization = value; 
		}
		}
        [DataMember(Name = "logVerbositySystem")]
        [IsOptional]
        [DefaultValue(ServiceLogVerbosityEnum.Info)]
        public virtual ServiceLogVerbosityEnum LogVerbositySystem
        {
			get { return innerObj.LogVerbositySystem; }
			set
			{ 
			if (innerObj == null)
                		innerObj = new InnerRepositoryServiceSettingsLogVerbosity();

            			if (innerObj.Immutable)
                		innerObj = innerObj.ToMutable();
				innerObj.LogVerbositySystem = value; 
		}
		}
        [DataMember(Name = "logVerbosityUserManagement")]
        [IsOptional]
        [DefaultValue(ServiceLogVerbosityEnum.Info)]
        public virtual ServiceLogVerbosityEnum LogVerbosityUserManagement
        {
			get { return innerObj.LogVerbosityUserManagement; }
			set
			{ 
			if (innerObj == null)
                		innerObj = new InnerRepositoryServiceSettingsLogVerbosity();

            			if (innerObj.Immutable)
                		innerObj = innerObj.ToMutable();
				innerObj.LogVerbosityUserManagement = value; 
		}
		}
        [DataMember(Name = "logVerbosityRuleAudit")]
        [IsOptional]
        [DefaultValue(ServiceLogVerbosityEnum.Info)]
        public virtual ServiceLogVerbosityEnum LogVerbosityRuleAudit
        {
			get { return innerObj.LogVerbosityRuleAudit; }
			set
			{ 
			if (innerObj == null)
                		innerObj = new InnerRepositoryServiceSettingsLogVerbosity();

            			if (innerObj.Immutable)
                		innerObj = innerObj.ToMutable();
				innerObj.LogVerbosityRuleAudit = value; 
		}
		}

        /// <summary>
        /// Required link to the owning settings object. It has no DataMember, so it is not
        /// serialized. Scalar copies set it to null, and immutable copies keep only its ID.
        /// </summary>
        [Navigational]
        [Required]
        public virtual RepositoryServiceSettings RepositoryServiceSettings
        {
			get { return innerObj.RepositoryServiceSettings; }
			set
			{ 
			if (innerObj == null)
                		innerObj = new InnerRepositoryServiceSettingsLogVerbosity();

            			if (innerObj.Immutable)
                		innerObj = innerObj.ToMutable();
				innerObj.RepositoryServiceSettings = value; 
		}
	}

		/// <summary>
		/// Sets the parent's ID on the inner object directly, skipping the copy-on-write setter. It
		/// therefore writes to the inner object even when that object is immutable.
		/// </summary>
		public void RepositoryServiceSettingsIdSetId(Guid id) 
		{ 
			innerObj.RepositoryServiceSettingsIdSetId(id);
		} 



		public RepositoryServiceSettingsLogVerbosity()
		{
			// The inner object has to exist before the property assignments below, because each
			// setter reads innerObj.Immutable.
			innerObj = new InnerRepositoryServiceSettingsLogVerbosity();
			ID = new System.Guid();
			CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = "";
			LogVerbosityAuditActivity = AuditActivityLogVerbosityEnum.Basic;
			LogVerbosityAuditSecurity = AuditActivityLogVerbosityEnum.Basic;
			LogVerbosityService = ServiceLogVerbosityEnum.Info;
			LogVerbosityApplication = ServiceLogVerbosityEnum.Info;
			LogVerbosityAudit = ServiceLogVerbosityEnum.Info;
			LogVerbosityLicense = LogVerbosityLicenseEnum.Info;
			LogVerbosityManagementConsole = ServiceLogVerbosityEnum.Info;
			LogVerbosityPerformance = ServiceLogVerbosityEnum.Info;
			LogVerbositySecurity = ServiceLogVerbosityEnum.Info;
			LogVerbositySynchronization = ServiceLogVerbosityEnum.Info;
			LogVerbositySystem = ServiceLogVerbosityEnum.Info;
			LogVerbosityUserManagement = ServiceLogVerbosityEnum.Info;
			LogVerbosityRuleAudit = ServiceLogVerbosityEnum.Info;
		}

		/// <summary>
		/// Chains through the boolean constructor to the parameterless one, so all defaults are in
		/// place before base.Copy fills this object from the given repository object.
		/// </summary>
		public RepositoryServiceSettingsLogVerbosity(IRepositoryObject repositoryObject) : this(false)
		{
			base.Copy(repositoryObject, this);
		}

		public RepositoryServiceSettingsLogVerbosity(bool populateExtensively) : this()
		{
			// Init is empty in this class, so this constructor gives the same result as the
			// parameterless one.
			Init(false);
		}
		
		/// <summary>
		/// Uses the source's scalar copy with this object as the target, so the source's values are
		/// written into this instance. A depth of -1 is passed when references and children are
		/// requested and 0 otherwise. Because that copy always nulls RepositoryServiceSettings on
		/// its target, this object's parent link is cleared whatever the flags are.
		/// </summary>
		public void CopyFrom(RepositoryServiceSettingsLogVerbosity source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}

		/// <summary>
		/// Maps the boolean to depths: true becomes -1 for both references and children, and false
		/// becomes 0.
		/// </summary>
		public RepositoryServiceSettingsLogVerbosity GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

		public RepositoryServiceSettingsLogVerbosity GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
        }

		/// <summary>
		/// The instance cache and both depths are accepted but not read here. The result depends
		/// only on includeStandardProperties and the target. When target is null, a fresh default
		/// object is filled in, so skipped standard properties keep their constructor defaults
		/// rather than the source's values.
		/// </summary>
		internal RepositoryServiceSettingsLogVerbosity GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, RepositoryServiceSettingsLogVerbosity target = null)
        {
            RepositoryServiceSettingsLogVerbosity copy = target ?? new RepositoryServiceSettingsLogVerbosity();

            if (includeStandardProperties)
            {
                copy.ID = ID;
                copy.CreatedDate = CreatedDate;
                copy.ModifiedDate = ModifiedDate;
                copy.ModifiedByUserName = ModifiedByUserName;
            }    		
    		// All thirteen verbosity values are copied in every case, whatever the flags say.
    		copy.LogVerbosityAuditActivity = LogVerbosityAuditActivity;
    		copy.LogVerbosityAuditSecurity = LogVerbosityAuditSecurity;
    		copy.LogVerbosityService = LogVerbosityService;
    		copy.LogVerbosityApplication = LogVerbosityApplication;
    		copy.LogVerbosityAudit = LogVerbosityAudit;
    		copy.LogVerbosityLicense = LogVerbosityLicense;
    		copy.LogVerbosityManagementConsole = LogVerbosityManagementConsole;
    		copy.LogVerbosityPerformance = LogVerbosityPerformance;
    		copy.LogVerbositySecurity = LogVerbositySecurity;
    		copy.LogVerbositySynchronization = LogVerbositySynchronization;
    		copy.LogVerbositySystem = LogVerbositySystem;
    		copy.LogVerbosityUserManagement = LogVerbosityUserManagement;
    		copy.LogVerbosityRuleAudit = LogVerbosityRuleAudit;

    		// The parent link is cleared on every call, including when a caller-supplied target
    		// already had one.
    		copy.RepositoryServiceSettings = null;

            return copy;
        }


		/// <summary>
		/// Builds an object with the default values first, then overwrites every property through
		/// the initializer. The parent is assigned by reference, so the copy and the original point
		/// to the same RepositoryServiceSettings instance.
		/// </summary>
		public RepositoryServiceSettingsLogVerbosity GetFullCopy()
        {
            return new RepositoryServiceSettingsLogVerbosity()
            {
                ID = ID, 
                CreatedDate = CreatedDate, 
                ModifiedDate = ModifiedDate, 
                ModifiedByUserName = ModifiedByUserName, 
                LogVerbosityAuditActivity = LogVerbosityAuditActivity, 
                LogVerbosityAuditSecurity = LogVerbosityAuditSecurity, 
                LogVerbosityService = LogVerbosityService, 
                LogVerbosityApplication = LogVerbosityApplication, 
                LogVerbosityAudit = LogVerbosityAudit, 
                LogVerbosityLicense = LogVerbosityLicense, 
                LogVerbosityManagementConsole = LogVerbosityManagementConsole, 
                LogVerbosityPerformance = LogVerbosityPerformance, 
                LogVerbositySecurity = LogVerbositySecurity, 
                LogVerbositySynchronization = LogVerbositySynchronization, 
                LogVerbositySystem = LogVerbositySystem, 
                LogVerbosityUserManagement = LogVerbosityUserManagement, 
                LogVerbosityRuleAudit = LogVerbosityRuleAudit, 
                RepositoryServiceSettings = RepositoryServiceSettings
            };
        }


        /// <summary>
        /// Returns this unchanged when the object is already immutable. Otherwise it needs a cache:
        /// the argument takes priority, then this object's own cache, and the method throws when
        /// neither is set.
        /// </summary>
        public RepositoryServiceSettingsLogVerbosity ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            if (innerObj.Immutable)
            {
                return this;
            }
            if(cache == null && _cache == null)
            {
                throw InMemoryMissingCacheObjectException("RepositoryServiceSettingsLogVerbosity");
            }

            var immutableObj = new RepositoryServiceSettingsLogVerbosity();
            // Replaces the inner object that the constructor created, so the cache can be attached
            // before any value is copied in.
            immutableObj.innerObj = new InnerRepositoryServiceSettingsLogVerbosity();
            immutableObj.innerObj._cache = cache != null ? cache : _cache;

            // These setters run while the new inner object is still mutable, so they write
            // straight into it rather than swapping in a copy.
            immutableObj.ID = ID;
            immutableObj.CreatedDate = CreatedDate;
            immutableObj.ModifiedDate = ModifiedDate;
            immutableObj.ModifiedByUserName = ModifiedByUserName;
            
            // The verbosity values go directly onto the inner object, skipping the wrapper's
            // setters.
            immutableObj.innerObj.LogVerbosityAuditActivity = LogVerbosityAuditActivity;
            immutableObj.innerObj.LogVerbosityAuditSecurity = LogVerbosityAuditSecurity;
            immutableObj.innerObj.LogVerbosityService = LogVerbosityService;
            immutableObj.innerObj.LogVerbosityApplication = LogVerbosityApplication;
            immutableObj.innerObj.LogVerbosityAudit = LogVerbosityAudit;
            immutableObj.innerObj.LogVerbosityLicense = LogVerbosityLicense;
            immutableObj.innerObj.LogVerbosityManagementConsole = LogVerbosityManagementConsole;
            immutableObj.innerObj.LogVerbosityPerformance = LogVerbosityPerformance;
            immutableObj.innerObj.LogVerbositySecurity = LogVerbositySecurity;
            immutableObj.innerObj.LogVerbositySynchronization = LogVerbositySynchronization;
            immutableObj.innerObj.LogVerbositySystem = LogVerbositySystem;
            immutableObj.innerObj.LogVerbosityUserManagement = LogVerbosityUserManagement;
            immutableObj.innerObj.LogVerbosityRuleAudit = LogVerbosityRuleAudit;
            // Only the parent's ID is stored, never the object. When includeNavigational is false,
            // or the parent is null, the immutable copy has no parent ID set here.
            if (includeNavigational)
            {
                if (!innerObj.Immutable)
                {
                    if (this.RepositoryServiceSettings != null)
                    {
                        immutableObj.innerObj.RepositoryServiceSettingsId = this.RepositoryServiceSettings.ID;
                    }
                }
                else
                {
                    immutableObj.innerObj.RepositoryServiceSettingsId = innerObj.RepositoryServiceSettingsId;
                }
            }

            // The flag is set last. If it were set before the assignments above, each setter would
            // see an immutable inner object, swap it for a mutable copy, and the result would not
            // be frozen.
            immutableObj.innerObj.Immutable = true;
            return immutableObj;
        }

        /// <summary>
        /// Leaves the immutable original untouched and wraps innerObj.ToMutable() in a new outer
        /// object. When the object is already mutable, the same instance is returned.
        /// </summary>
        public RepositoryServiceSettingsLogVerbosity ToMutable()
        {
            if(!innerObj.Immutable)
            {
                return this;
            }
            var mutableObj = new RepositoryServiceSettingsLogVerbosity();
            mutableObj.innerObj = innerObj.ToMutable();
            return mutableObj;        
        }

        /// <summary>
        /// The new wrapper shares this one's inner object rather than copying it. If that inner
        /// object is immutable, a write through either wrapper only replaces that wrapper's own
        /// reference.
        /// </summary>
        public RepositoryServiceSettingsLogVerbosity GetCopyFromCache()
        {
            var mutableObj = new RepositoryServiceSettingsLogVerbosity();
            mutableObj.innerObj = innerObj;
            return mutableObj;
        }

        /// <summary>
        /// The source is cast without a type check, so a non-null object of another type throws
        /// InvalidCastException. A null source leaves the parent link as it was.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
            {
                RepositoryServiceSettingsLogVerbosity o = (RepositoryServiceSettingsLogVerbosity)source;
        		this.RepositoryServiceSettings = o.RepositoryServiceSettings;
			}
        }

		/// <summary>
		/// Only checks that the object is immutable and has a cache, throwing otherwise. Once both
		/// checks pass there is nothing further to synchronize for this type.
		/// </summary>
		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			if (!innerObj.Immutable)
			{
                throw new Exception("Invalid operation. SyncRelatedCache for RepositoryServiceSettingsLogVerbosity is only for cached objects.");
			}
			if(_cache == null)
			{
				throw new Exception("Object not in cache.");
			}
		}

		/// <summary>
		/// Intentionally empty, because this type has no child collections to record in a cache.
		/// </summary>
		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
		{
		}

		/// <summary>
		/// Returns Guid.Empty for any property name, including "RepositoryServiceSettings".
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// Always returns a new empty list, so no related entity is reported for security checks.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }
		
        /// <summary>
        /// Only the four standard properties are included, and the verbosity values are left out.
        /// Dates use the format "yyyyMMddTHHmmss.ffffff": eight date digits, a literal T, six time
        /// digits, a dot and six fractional-second digits.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
			var dic = new Dictionary<string, string> { };
			dic.Add("ID", ID.ToString());
			dic.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			dic.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			dic.Add("ModifiedByUserName", ModifiedByUserName == null ? string.Empty : ModifiedByUserName.ToString());

			return dic;
		}

        /// <summary>
        /// Returns Guid.Empty for every reference name.
        /// </summary>
        public override Guid GetSingleReferenceID(string referenceName)
        {
            return Guid.Empty;
        }


		/// <summary>
		/// Empty, so initOptional has no effect and the constructor defaults stand.
		/// </summary>
		public override void Init(bool initOptional)
		{

		}

        /// <summary>
        /// Requires the same concrete type, whatever the base comparison checks, and all thirteen
        /// verbosity values to match. The parent link is not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            var o = obj as RepositoryServiceSettingsLogVerbosity;
            if (o != null && base.Equals(o))
            {
                return LogVerbosityAuditActivity.Equals(o.LogVerbosityAuditActivity)
                       && LogVerbosityAuditSecurity.Equals(o.LogVerbosityAuditSecurity)
                       && LogVerbosityService.Equals(o.LogVerbosityService)
                       && LogVerbosityApplication.Equals(o.LogVerbosityApplication)
                       && LogVerbosityAudit.Equals(o.LogVerbosityAudit)
                       && LogVerbosityLicense.Equals(o.LogVerbosityLicense)
                       && LogVerbosityManagementConsole.Equals(o.LogVerbosityManagementConsole)
                       && LogVerbosityPerformance.Equals(o.LogVerbosityPerformance)
                       && LogVerbositySecurity.Equals(o.LogVerbositySecurity)
                       && LogVerbositySynchronization.Equals(o.LogVerbositySynchronization)
                       && LogVerbositySystem.Equals(o.LogVerbositySystem)
                       && LogVerbosityUserManagement.Equals(o.LogVerbosityUserManagement)
                       && LogVerbosityRuleAudit.Equals(o.LogVerbosityRuleAudit);
            }
            return false;
        }

        public override int GetHashCode()
        {   
            // unchecked lets the multiplications wrap on overflow instead of throwing in a checked
            // build.
            unchecked
			{
				int result = base.GetHashCode();
    			// Every term uses the same multiplier and XOR, so term order does not matter, and
    			// two fields with equal hashes cancel out: a*397 ^ a*397 = 0. The fields hashed
    			// are exactly the ones Equals compares, plus the base hash, which keeps the two
    			// methods consistent.
    			result = result ^ (LogVerbosityAuditActivity.GetHashCode() * 397);
    			result = result ^ (LogVerbosityAuditSecurity.GetHashCode() * 397);
    			result = result ^ (LogVerbosityService.GetHashCode() * 397);
    			result = result ^ (LogVerbosityApplication.GetHashCode() * 397);
    			result = result ^ (LogVerbosityAudit.GetHashCode() * 397);
    			result = result ^ (LogVerbosityLicense.GetHashCode() * 397);
    			result = result ^ (LogVerbosityManagementConsole.GetHashCode() * 397);
    			result = result ^ (LogVerbosityPerformance.GetHashCode() * 397);
    			result = result ^ (LogVerbositySecurity.GetHashCode() * 397);
    			result = result ^ (LogVerbositySynchronization.GetHashCode() * 397);
    			result = result ^ (LogVerbositySystem.GetHashCode() * 397);
    			result = result ^ (LogVerbosityUserManagement.GetHashCode() * 397);
    			result = result ^ (LogVerbosityRuleAudit.GetHashCode() * 397);

                return result;
			}
		}

        /// <summary>
        /// Throws ArgumentNullException for a null validator. Otherwise the validator's verdict and
        /// its broken rules are passed straight through.
        /// </summary>
        public bool Validate(IValidator<RepositoryServiceSettingsLogVerbosity> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            if (validator == null)
            {
                throw new ArgumentNullException("validator");
            }
            return validator.IsValid(this, operation, out brokenRules);
        }
		
		/// <summary>
		/// Adds nothing beyond the base behaviour.
		/// </summary>
		public override void Identify()
		{
			base.Identify();
		}
		
		/// <summary>
		/// By default only the modified date is updated, and the flag value decides which dates the
		/// base method changes.
		/// </summary>
		public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
		{
			base.ModifyDate(modifyDate, modifyDateFlag);
		}

		/// <summary>
		/// Defers entirely to the base, which handles the assignment through its own logic.
		/// </summary>
		public override void ModifyUserName(string modifiedByUserName)
		{
			base.ModifyUserName(modifiedByUserName);
		}

		/// <summary>
		/// Ignores every property name and value, because this type has no single child or
		/// reference that can be rebuilt by name.
		/// </summary>
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
		}
	}
}
