/*
 * Holds a service cluster's encryption settings behind property wrappers over an inner state
 * object: two on/off flags, EnableEncryptQvf and EnableEncryptQvd, and a key thumbprint string.
 * Writes go through a copy-on-write step that trades an immutable inner object for its mutable
 * copy, so a setter does not change a frozen cached instance. ToImmutable creates the frozen form
 * bound to a cache and stores the parent settings only by ID. ToMutable and GetCopyFromCache wrap
 * inner state in new instances. The GetScalarCopy overloads and CopyFrom copy the three values,
 * and GetFullCopy also shares the parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Repository.Domain.Attributes;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace Repository.Domain.Model
{
    [DataContract]
    [RootObjectType(typeof(ServiceCluster))]
    [Resource(Name = "Encryption", FullName = "ServiceCluster.Settings.Encryption", Operations = global::Repository.Domain.Attributes.Operations.All)]
    [AllowedSecurityActions(15L)]
    public class ServiceClusterSettingsEncryption : AbstractRepositoryObject, ICopyable<ServiceClusterSettingsEncryption>, IValidatable<ServiceClusterSettingsEncryption>, IRebuildableEntity
    {
        /// <summary>
        /// Sole holder of all values, the immutable flag and the cache link; wrappers made by
        /// GetCopyFromCache point at this same instance.
        /// </summary>
        private InnerServiceClusterSettingsEncryption innerObj;

        /// <summary>
        /// Because the cache reference lives on the inner object, swapping innerObj also changes
        /// which cache reference this wrapper reads.
        /// </summary>
        private ICachedEntity _cache
        {
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }

        /// <summary>
        /// Throws only when called; the setters do not call it and switch to a mutable inner copy
        /// instead.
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
            get
            {
                return innerObj.ID;
            }
            set
            {
                // Creates inner state if none exists, so the write never dereferences a null
                // innerObj.
                if (innerObj == null) innerObj = new InnerServiceClusterSettingsEncryption();
                // An immutable inner object may be shared by other wrappers, so it is replaced
                // with innerObj.ToMutable() before the value is written.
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
            get
            {
                return innerObj.CreatedDate;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerServiceClusterSettingsEncryption();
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
            get
            {
                return innerObj.ModifiedDate;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerServiceClusterSettingsEncryption();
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
            get
            {
                return innerObj.ModifiedByUserName;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerServiceClusterSettingsEncryption();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ModifiedByUserName = value;
            }
        }
        [InCondensed]
        [DataMember(Name = "enableEncryptQvf")]
        [IsOptional]
        public virtual bool EnableEncryptQvf
        {
            get
            {
                return innerObj.EnableEncryptQvf;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerServiceClusterSettingsEncryption();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.EnableEncryptQvf = value;
            }
        }
        [InCondensed]
        [DataMember(Name = "enableEncryptQvd")]
        [IsOptional]
        public virtual bool EnableEncryptQvd
        {
            get
            {
                return innerObj.EnableEncryptQvd;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerServiceClusterSettingsEncryption();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.EnableEncryptQvd = value;
            }
        }
        /// <summary>
        /// The constructor sets it to an empty string, but the setter accepts null, which Equals,
        /// GetHashCode and GetPropertyValues each handle.
        /// </summary>
        [MaxLength(256)]
        [DefaultValue("")]
        [InCondensed]
        [DataMember(Name = "encryptionKeyThumbprint")]
        [IsOptional]
        public virtual string EncryptionKeyThumbprint
        {
            get
            {
                return innerObj.EncryptionKeyThumbprint;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerServiceClusterSettingsEncryption();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.EncryptionKeyThumbprint = value;
            }
        }
        /// <summary>
        /// Required parent. GetScalarCopy leaves it null on copies, GetFullCopy shares it, and
        /// ToImmutable stores only its ID.
        /// </summary>
        [Navigational]
        [Required]
        public virtual ServiceClusterSettings ServiceClusterSettings
        {
            get
            {
                return innerObj.ServiceClusterSettings;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerServiceClusterSettingsEncryption();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ServiceClusterSettings = value;
            }
        }

        /// <summary>
        /// Bypasses the setters' copy-on-write step and writes to whatever inner object is current,
        /// immutable or not.
        /// </summary>
        public void ServiceClusterSettingsIdSetId(Guid id)
        {
            innerObj.ServiceClusterSettingsIdSetId(id);
        }

        /// <summary>
        /// Builds mutable inner state and applies the defaults through the setters; both encryption
        /// flags are left as the inner object starts them.
        /// </summary>
        public ServiceClusterSettingsEncryption()
        {
            innerObj = new InnerServiceClusterSettingsEncryption();
            ID = default(Guid);
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            EncryptionKeyThumbprint = "";
        }

        /// <summary>
        /// Defaults come from this(false) and this() before base.Copy fills the instance from
        /// repositoryObject.
        /// </summary>
        public ServiceClusterSettingsEncryption(IRepositoryObject repositoryObject) : this(false)
        {
            base.Copy(repositoryObject, this);
        }

        /// <summary>
        /// The argument is not read; Init(false) runs, and Init has an empty body in this class.
        /// </summary>
        public ServiceClusterSettingsEncryption(bool populateExtensively) : this()
        {
            Init(false);
        }

        /// <summary>
        /// Copies from source into this instance by passing this as the target of the source's
        /// internal GetScalarCopy. The depth values of -1 or 0 make no difference to that method.
        /// Because it nulls ServiceClusterSettings, this object's parent link is cleared too.
        /// </summary>
        public void CopyFrom(ServiceClusterSettingsEncryption source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        public ServiceClusterSettingsEncryption GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public ServiceClusterSettingsEncryption GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
        }

        /// <summary>
        /// Uses target if one is given, otherwise a new default instance; instanceCache, refDepth
        /// and childDepth are not read. Standard fields are copied only on request, while the two
        /// flags and the thumbprint always are. Setting the parent to null detaches the copy, so
        /// CopyFrom into an attached instance leaves it without a parent.
        /// </summary>
        internal ServiceClusterSettingsEncryption GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, ServiceClusterSettingsEncryption target = null)
        {
            ServiceClusterSettingsEncryption copy = target ?? new ServiceClusterSettingsEncryption();
            if (includeStandardProperties)
            {
                copy.ID = ID;
                copy.CreatedDate = CreatedDate;
                copy.ModifiedDate = ModifiedDate;
                copy.ModifiedByUserName = ModifiedByUserName;
            }
            copy.EnableEncryptQvf = EnableEncryptQvf;
            copy.EnableEncryptQvd = EnableEncryptQvd;
            copy.EncryptionKeyThumbprint = EncryptionKeyThumbprint;
            copy.ServiceClusterSettings = null;
            return copy;
        }

        /// <summary>
        /// Copies all fields and gives the copy the same ServiceClusterSettings reference; the
        /// parent object itself is not cloned.
        /// </summary>
        public ServiceClusterSettingsEncryption GetFullCopy()
        {
            return new ServiceClusterSettingsEncryption
            {
                ID = ID,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ModifiedByUserName = ModifiedByUserName,
                EnableEncryptQvf = EnableEncryptQvf,
                EnableEncryptQvd = EnableEncryptQvd,
                EncryptionKeyThumbprint = EncryptionKeyThumbprint,
                ServiceClusterSettings = this.ServiceClusterSettings
            };
        }

        /// <summary>
        /// An instance that is already immutable is returned as is. Otherwise a cache is required,
        /// taken from the argument first and from this instance second; with neither, the exception
        /// built by InMemoryMissingCacheObjectException is thrown.
        /// </summary>
        public ServiceClusterSettingsEncryption ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            if (innerObj.Immutable)
            {
                return this;
            }
            if (cache == null && _cache == null)
            {
                throw InMemoryMissingCacheObjectException("ServiceClusterSettingsEncryption");
            }
            ServiceClusterSettingsEncryption copy = new ServiceClusterSettingsEncryption();
            // Fresh inner state replaces the one made by the constructor and receives the cache
            // before any field is set.
            copy.innerObj = new InnerServiceClusterSettingsEncryption();
            copy.innerObj._cache = cache ?? _cache;
            // These setters run while the copy is still mutable, so no copy-on-write happens and
            // the values land in the new inner object.
            copy.ID = ID;
            copy.CreatedDate = CreatedDate;
            copy.ModifiedDate = ModifiedDate;
            copy.ModifiedByUserName = ModifiedByUserName;
            copy.innerObj.EnableEncryptQvf = EnableEncryptQvf;
            copy.innerObj.EnableEncryptQvd = EnableEncryptQvd;
            copy.innerObj.EncryptionKeyThumbprint = EncryptionKeyThumbprint;
            if (includeNavigational)
            {
                // Converts the parent to its ID; when there is no parent, ServiceClusterSettingsId
                // on the copy keeps its default.
                if (!innerObj.Immutable)
                {
                    if (this.ServiceClusterSettings != null)
                    {
                        copy.innerObj.ServiceClusterSettingsId = this.ServiceClusterSettings.ID;
                    }
                }
                else
                {
                    copy.innerObj.ServiceClusterSettingsId = innerObj.ServiceClusterSettingsId;
                }
            }
            // Set only after all writes, because a setter called on an immutable inner object
            // would replace it via ToMutable and the frozen state would be lost.
            copy.innerObj.Immutable = true;
            return copy;
        }

        /// <summary>
        /// A mutable instance is returned unchanged. An immutable one gets a new wrapper around
        /// innerObj.ToMutable(), and the original keeps its immutable inner object.
        /// </summary>
        public ServiceClusterSettingsEncryption ToMutable()
        {
            if (!innerObj.Immutable)
            {
                return this;
            }
            return new ServiceClusterSettingsEncryption { innerObj = innerObj.ToMutable() };
        }

        /// <summary>
        /// The new wrapper reuses this inner object. A write through either wrapper while that
        /// object is immutable produces a private mutable copy, so the other wrapper keeps the old
        /// values.
        /// </summary>
        public ServiceClusterSettingsEncryption GetCopyFromCache()
        {
            return new ServiceClusterSettingsEncryption { innerObj = innerObj };
        }

        /// <summary>
        /// A null source is ignored; any other type makes the cast throw InvalidCastException.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
            {
                ServiceClusterSettingsEncryption other = (ServiceClusterSettingsEncryption)source;
                this.ServiceClusterSettings = other.ServiceClusterSettings;
            }
        }

        /// <summary>
        /// Works only as a precondition check: a mutable instance, or one with no cache, throws;
        /// otherwise it returns without further work.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (!innerObj.Immutable)
            {
                throw new Exception("Invalid operation. SyncRelatedCache for ServiceClusterSettingsEncryption is only for cached objects.");
            }
            if (_cache == null)
            {
                throw new Exception("Object not in cache.");
            }
        }

        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }

        /// <summary>
        /// Returns Guid.Empty for every property name, and GetSingleReferenceID does the same for
        /// every reference name.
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
        /// Flags are written with bool.ToString, giving "True" or "False". Dates use
        /// yyyyMMddTHHmmss.ffffff with a literal T, so a time of 14:30:00.5 formats as
        /// T143000.500000. A null thumbprint becomes an empty string, and the parent is not
        /// included.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            Dictionary<string, string> properties = new Dictionary<string, string>();
            properties.Add("ID", ID.ToString());
            properties.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            properties.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            properties.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
            properties.Add("EnableEncryptQvf", EnableEncryptQvf.ToString());
            properties.Add("EnableEncryptQvd", EnableEncryptQvd.ToString());
            properties.Add("EncryptionKeyThumbprint", EncryptionKeyThumbprint ?? string.Empty);
            return properties;
        }

        public override Guid GetSingleReferenceID(string referenceName)
        {
            return Guid.Empty;
        }

        public override void Init(bool initOptional)
        {
        }

        /// <summary>
        /// Needs the same type and base equality. After that, both flags must match, and the
        /// thumbprint must be equal by ordinal comparison or null on both sides.
        /// </summary>
        public override bool Equals(object obj)
        {
            ServiceClusterSettingsEncryption other = obj as ServiceClusterSettingsEncryption;
            if (other != null && base.Equals(other))
            {
                if (EnableEncryptQvf.Equals(other.EnableEncryptQvf) && EnableEncryptQvd.Equals(other.EnableEncryptQvd))
                {
                    if (EncryptionKeyThumbprint != null)
                    {
                        return EncryptionKeyThumbprint.Equals(other.EncryptionKeyThumbprint);
                    }
                    return other.EncryptionKeyThumbprint == null;
                }
            }
            return false;
        }

        /// <summary>
        /// Each term is multiplied by 397 before the XOR. bool.GetHashCode is 1 for true and 0 for
        /// false, so each flag adds 397 or 0. Both flags true give 397 ^ 397 = 0, the same as both
        /// false, and one flag set gives 397 whichever it is. Equal hashes here are allowed,
        /// because Equals still compares the flags.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode()
                ^ EnableEncryptQvf.GetHashCode() * 397
                ^ EnableEncryptQvd.GetHashCode() * 397
                ^ (EncryptionKeyThumbprint != null ? EncryptionKeyThumbprint.GetHashCode() : 0) * 397;
        }

        /// <summary>
        /// Throws ArgumentNullException for a null validator; otherwise the result and brokenRules
        /// come straight from validator.IsValid.
        /// </summary>
        public bool Validate(IValidator<ServiceClusterSettingsEncryption> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            if (validator == null)
            {
                throw new ArgumentNullException("validator");
            }
            return validator.IsValid(this, operation, out brokenRules);
        }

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
        /// Empty body, so every property name and value passed in is ignored.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
        }
    }
}
