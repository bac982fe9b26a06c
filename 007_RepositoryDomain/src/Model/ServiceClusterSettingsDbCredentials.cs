/*
 * Wraps one set of database credentials that belongs to a service cluster's settings. All values
 * live in an inner state object, and the repository, serializers and validators reach them through
 * the properties. Each setter runs a copy-on-write step: if the inner object is flagged immutable,
 * it is first replaced by its mutable copy, so setters leave cached state untouched. ToImmutable
 * produces a frozen copy bound to a cache that keeps the parent only as an ID. ToMutable and
 * GetCopyFromCache return new wrappers over inner state, and the copy methods move scalar values
 * between instances.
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
    [Resource(Name = "DbCredentials", FullName = "ServiceCluster.Settings.DbCredentials", Operations = global::Repository.Domain.Attributes.Operations.All)]
    [AllowedSecurityActions(15L)]
    public class ServiceClusterSettingsDbCredentials : AbstractRepositoryObject, ICopyable<ServiceClusterSettingsDbCredentials>, IValidatable<ServiceClusterSettingsDbCredentials>, IRebuildableEntity
    {
        /// <summary>
        /// Holds every value, the immutable flag and the cache. GetCopyFromCache lets several
        /// wrappers point at one inner object, so a write to a mutable inner object is seen by all
        /// of them.
        /// </summary>
        private InnerServiceClusterSettingsDbCredentials innerObj;

        private ICachedEntity _cache
        {
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }

        /// <summary>
        /// The setters do not call this guard; they switch to a mutable copy instead of throwing.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
            {
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
            }
        }

        [Key]
        [InCondensedAttribute]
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
                if (innerObj == null) innerObj = new InnerServiceClusterSettingsDbCredentials();
                // Copy-on-write: an immutable inner object may be shared with other wrappers, so
                // it is swapped for its mutable copy and only this wrapper sees the new value.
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
                if (innerObj == null) innerObj = new InnerServiceClusterSettingsDbCredentials();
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
                if (innerObj == null) innerObj = new InnerServiceClusterSettingsDbCredentials();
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
                if (innerObj == null) innerObj = new InnerServiceClusterSettingsDbCredentials();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ModifiedByUserName = value;
            }
        }
        [MaxLength(128)]
        [InCondensedAttribute]
        [DataMember(Name = "userName")]
        [DefaultValue("")]
        [IsOptional]
        public virtual string UserName
        {
            get
            {
                return innerObj.UserName;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerServiceClusterSettingsDbCredentials();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.UserName = value;
            }
        }
        /// <summary>
        /// Marked NotMapped, and ShouldSerializePassword hides it from serializers that follow that
        /// convention; the CipherText-marked PasswordString is a separate property.
        /// </summary>
        [MaxLength(256)]
        [InCondensedAttribute]
        [PlainText]
        [DataMember(Name = "password")]
        [IsOptional]
        [NotMapped]
        public virtual string Password
        {
            get
            {
                return innerObj.Password;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerServiceClusterSettingsDbCredentials();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Password = value;
            }
        }
        /// <summary>
        /// XmlSerializer and Json.NET recognize this ShouldSerialize naming pattern; returning
        /// false makes them always omit Password.
        /// </summary>
        public bool ShouldSerializePassword()
        {
            return false;
        }
        /// <summary>
        /// Without a DataMember it is left out of data-contract serialization. GetScalarCopy copies
        /// this value, while GetFullCopy and ToImmutable copy Password instead.
        /// </summary>
        [MaxLength]
        [DefaultValue("")]
        [CipherText]
        public string PasswordString
        {
            get { return innerObj.PasswordString; }
            set
            {
                if (innerObj == null) innerObj = new InnerServiceClusterSettingsDbCredentials();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.PasswordString = value;
            }
        }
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
                if (innerObj == null) innerObj = new InnerServiceClusterSettingsDbCredentials();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ServiceClusterSettings = value;
            }
        }

        /// <summary>
        /// Skips the setters' null check and copy-on-write step, so it acts on the current inner
        /// object even when that object is flagged immutable.
        /// </summary>
        public void ServiceClusterSettingsIdSetId(Guid id)
        {
            innerObj.ServiceClusterSettingsIdSetId(id);
        }

        public ServiceClusterSettingsDbCredentials()
        {
            innerObj = new InnerServiceClusterSettingsDbCredentials();
            ID = default(Guid);
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            UserName = "";
        }

        /// <summary>
        /// Chains through this(false) and this(), so the defaults are set before base.Copy
        /// overwrites them from repositoryObject.
        /// </summary>
        public ServiceClusterSettingsDbCredentials(IRepositoryObject repositoryObject) : this(false)
        {
            base.Copy(repositoryObject, this);
        }

        /// <summary>
        /// populateExtensively is not read, and Init has an empty body in this class.
        /// </summary>
        public ServiceClusterSettingsDbCredentials(bool populateExtensively) : this()
        {
            Init(false);
        }

        /// <summary>
        /// Runs the source's internal GetScalarCopy with this instance as the target, so values
        /// flow into this object. That copy ignores the depth arguments and sets
        /// ServiceClusterSettings to null, so CopyFrom also clears this object's parent link.
        /// </summary>
        public void CopyFrom(ServiceClusterSettingsDbCredentials source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        public ServiceClusterSettingsDbCredentials GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public ServiceClusterSettingsDbCredentials GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
        }

        /// <summary>
        /// Writes into target when one is given, otherwise into a new default instance;
        /// instanceCache and both depths are not read. Besides the optional standard fields, only
        /// UserName and PasswordString are copied, and the parent is nulled, which leaves the copy
        /// detached. With includeStandardProperties false, a new copy keeps ID as Guid.Empty and
        /// both dates at SQLMinValue.
        /// </summary>
        internal ServiceClusterSettingsDbCredentials GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, ServiceClusterSettingsDbCredentials target = null)
        {
            ServiceClusterSettingsDbCredentials copy = target ?? new ServiceClusterSettingsDbCredentials();
            if (includeStandardProperties)
            {
                copy.ID = ID;
                copy.CreatedDate = CreatedDate;
                copy.ModifiedDate = ModifiedDate;
                copy.ModifiedByUserName = ModifiedByUserName;
            }
            copy.UserName = UserName;
            copy.PasswordString = PasswordString;
            copy.ServiceClusterSettings = null;
            return copy;
        }

        /// <summary>
        /// Shares the same ServiceClusterSettings object instead of cloning it, and sets Password
        /// rather than PasswordString.
        /// </summary>
        public ServiceClusterSettingsDbCredentials GetFullCopy()
        {
            return new ServiceClusterSettingsDbCredentials
            {
                ID = ID,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ModifiedByUserName = ModifiedByUserName,
                UserName = UserName,
                Password = Password,
                ServiceClusterSettings = this.ServiceClusterSettings
            };
        }

        /// <summary>
        /// An instance that is already immutable is returned unchanged. A cache must come from the
        /// argument or from this instance, otherwise the base's exception is thrown.
        /// </summary>
        public ServiceClusterSettingsDbCredentials ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            if (innerObj.Immutable)
            {
                return this;
            }
            if (cache == null && _cache == null)
            {
                throw InMemoryMissingCacheObjectException("ServiceClusterSettingsDbCredentials");
            }
            ServiceClusterSettingsDbCredentials copy = new ServiceClusterSettingsDbCredentials();
            // Replaces the inner state made by the constructor with a fresh one, which gets the
            // cache before any value is written.
            copy.innerObj = new InnerServiceClusterSettingsDbCredentials();
            copy.innerObj._cache = cache ?? _cache;
            copy.ID = ID;
            copy.CreatedDate = CreatedDate;
            copy.ModifiedDate = ModifiedDate;
            copy.ModifiedByUserName = ModifiedByUserName;
            copy.innerObj.UserName = UserName;
            copy.innerObj.Password = Password;
            if (includeNavigational)
            {
                // The parent is kept as its ID, not as an object; with no parent set, the copy's
                // ID stays at the inner object's default.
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
            // This must come last. Had the flag been set before the setters above, each of them
            // would have replaced copy.innerObj with innerObj.ToMutable(), discarding the flagged
            // object.
            copy.innerObj.Immutable = true;
            return copy;
        }

        public ServiceClusterSettingsDbCredentials ToMutable()
        {
            if (!innerObj.Immutable)
            {
                return this;
            }
            return new ServiceClusterSettingsDbCredentials { innerObj = innerObj.ToMutable() };
        }

        /// <summary>
        /// Shares the inner object rather than copying it. While that object is immutable, a setter
        /// on either wrapper swaps in its own mutable copy, so the other wrapper does not see the
        /// change.
        /// </summary>
        public ServiceClusterSettingsDbCredentials GetCopyFromCache()
        {
            return new ServiceClusterSettingsDbCredentials { innerObj = innerObj };
        }

        /// <summary>
        /// A null source is ignored; a source of another type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
            {
                ServiceClusterSettingsDbCredentials other = (ServiceClusterSettingsDbCredentials)source;
                this.ServiceClusterSettings = other.ServiceClusterSettings;
            }
        }

        /// <summary>
        /// Only checks that the instance is immutable and has a cache, throwing otherwise; nothing
        /// else is synchronized.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (!innerObj.Immutable)
            {
                throw new Exception("Invalid operation. SyncRelatedCache for ServiceClusterSettingsDbCredentials is only for cached objects.");
            }
            if (_cache == null)
            {
                throw new Exception("Object not in cache.");
            }
        }

        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }

        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }

        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }

        /// <summary>
        /// Dates use yyyyMMddTHHmmss.ffffff, where T is literal and ffffff gives six fractional
        /// digits, so 9:05:03.25 in the morning ends in T090503.250000. Nulls become empty strings.
        /// Password is included; PasswordString and the parent are not.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            Dictionary<string, string> properties = new Dictionary<string, string>();
            properties.Add("ID", ID.ToString());
            properties.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            properties.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            properties.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
            properties.Add("UserName", UserName ?? string.Empty);
            properties.Add("Password", Password ?? string.Empty);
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
        /// After base equality, UserName and Password must match by ordinal string comparison, with
        /// two nulls counting as equal. PasswordString and the parent are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            ServiceClusterSettingsDbCredentials other = obj as ServiceClusterSettingsDbCredentials;
            if (other != null && base.Equals(other))
            {
                if (UserName == null ? other.UserName == null : UserName.Equals(other.UserName))
                {
                    if (Password != null)
                    {
                        return Password.Equals(other.Password);
                    }
                    return other.Password == null;
                }
            }
            return false;
        }

        /// <summary>
        /// The * operator binds tighter than ^, so each string hash is scaled by 397 before the
        /// XOR. Because XOR is commutative, swapping the UserName and Password values leaves the
        /// hash unchanged. Overflow wraps in the default unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode()
                ^ (UserName != null ? UserName.GetHashCode() : 0) * 397
                ^ (Password != null ? Password.GetHashCode() : 0) * 397;
        }

        /// <summary>
        /// A null validator throws ArgumentNullException; otherwise the result and brokenRules come
        /// from validator.IsValid.
        /// </summary>
        public bool Validate(IValidator<ServiceClusterSettingsDbCredentials> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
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

        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
        }
    }
}
