/*
 * Wraps an InnerTermsAcceptance holder that stores every property value, so each getter and setter
 * forwards to innerObj. Most setters are copy-on-write: if the inner object is flagged immutable,
 * they first replace innerObj with the result of its ToMutable and then write. ToImmutable builds
 * a frozen, cache-bound copy that keeps the User only as its ID, and ToMutable turns it back into
 * an editable wrapper. The GetScalarCopy overloads copy field by field, and their depth arguments
 * decide whether the User reference is copied through a shared ModelInstanceCache. Equals and
 * GetHashCode combine the base comparison with ProductLevel, AddendumLevel, UserName and
 * AcceptTime.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.ExtendedFramework.Attributes;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Garvovex.Sense.ExtendedFramework;
using System.ComponentModel;
using System.Collections;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

namespace Repository.Domain.Model {
    [DataContract]
    [Resource(Name = "TermsAcceptance", FullName = "TermsAcceptance", Operations = (Operations)65472)]
    [AllowedSecurityActions(15)]
    public class  TermsAcceptance : AbstractRepositoryRootObject, ICopyable<TermsAcceptance>, IValidatable<TermsAcceptance>, IRebuildableEntity
    {
        /// <summary>
        /// Holds all state for the wrapper; when immutable it is reassigned to a mutable version
        /// rather than written into, and several wrappers can share one instance (see
        /// GetCopyFromCache).
        /// </summary>
        private InnerTermsAcceptance innerObj;

        /// <summary>
        /// The cache lives on the inner object, so whenever innerObj is replaced this property
        /// reports the new inner's cache.
        /// </summary>
        private ICachedEntity _cache
        {
            get { return innerObj._cache;}
            set {innerObj._cache = value;}
        }

        /// <summary>
        /// Throws instead of swapping, unlike the property setters, which silently move to a
        /// mutable inner when they find an immutable one.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable) 
            {
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
            }
        }

        [DataMember(Name="id")]
        [Key]
        [InCondensedAttribute]
        [StandardProperty]
        public override Guid ID
        {
            get
            {
                return innerObj.ID;
            }

            // Copy-on-write: if this wrapper came from ToImmutable or shares an immutable inner,
            // the write goes to the object ToMutable returns, not to the immutable one.
            set
            {
                if (innerObj == null)
                    innerObj = new InnerTermsAcceptance();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ID = value;
            }
        }

        [DataMember(Name="createdDate")]
        [Required]
        [StandardProperty]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime CreatedDate
        {
            get
            {
                return innerObj.CreatedDate;
            }

            set
            {
                if (innerObj == null)
                    innerObj = new InnerTermsAcceptance();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.CreatedDate = value;
            }
        }

        [DataMember(Name="modifiedDate")]
        [Required]
        [StandardProperty]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime ModifiedDate
        {
            get
            {
                return innerObj.ModifiedDate;
            }

            set
            {
                if (innerObj == null)
                    innerObj = new InnerTermsAcceptance();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ModifiedDate = value;
            }
        }

        [DataMember(Name="modifiedByUserName")]
        [Required]
        [StandardProperty]
        [MaxLength]
        [DefaultValue("")]
        public override string ModifiedByUserName
        {
            get
            {
                return innerObj.ModifiedByUserName;
            }

            set
            {
                if (innerObj == null)
                    innerObj = new InnerTermsAcceptance();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ModifiedByUserName = value;
            }
        }

        // Wrapper Function of User to set UserId
        public void UserIdSetId(Guid id)
        {
            // Forwards straight to the inner object with no immutability check, so it writes into
            // whatever inner this wrapper currently holds.
            innerObj.UserIdSetId(id);
        }

        [DataMember(Name="user")]
        [Reference]
        [IsOptional]
        public virtual User User {
            get
            {
                return innerObj.User;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerTermsAcceptance();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.User = value;
            }
        }


        [DataMember(Name="productLevel")]
        [IsOptional]
        public virtual LicenseProductLevel ProductLevel {
            get
            {
                return innerObj.ProductLevel;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerTermsAcceptance();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ProductLevel = value;
            }
        }


        [DataMember(Name="addendumLevel")]
        [IsOptional]
        public virtual LicenseAddendumLevel AddendumLevel {
            get
            {
                return innerObj.AddendumLevel;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerTermsAcceptance();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.AddendumLevel = value;
            }
        }


        [DataMember(Name="userName")]
        [IsOptional]
        [InCondensedAttribute]
        [NotMapped]
        [MaxLength]
        [DefaultValue("")]
        public virtual string UserName {
            get
            {
                return innerObj.UserName;
            }
            // Unlike the mapped properties, this setter skips the null and immutable checks and
            // writes directly to innerObj.
            set
            {
                innerObj.UserName = value;
            }
        }

        [DataMember(Name="acceptTime")]
        [IsOptional]
        [InCondensedAttribute]
        [NotMapped]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public virtual DateTime AcceptTime {
            get
            {
                return innerObj.AcceptTime;
            }
            set
            {
                innerObj.AcceptTime = value;
            }
        }



        /// <summary>
        /// The inner object must exist before the setters run; the defaults set below go through
        /// those setters, and all three dates start at DateTimeUtilities.SQLMinValue.
        /// </summary>
        public TermsAcceptance()
        {
            innerObj = new InnerTermsAcceptance();

            this.ID = default(Guid);
            this.CreatedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedByUserName = "";
            this.UserName = "";
            this.AcceptTime = DateTimeUtilities.SQLMinValue;
        }

        /// <summary>
        /// Runs this() and then Init(false) through the bool constructor, and only then copies from
        /// repositoryObject, so copied values overwrite the defaults.
        /// </summary>
        public TermsAcceptance(IRepositoryObject repositoryObject) : this(false) 
        {
            Copy(repositoryObject, this);
        }

        public TermsAcceptance(bool populateExtensively) : this()
        {
            Init(false);
            if (populateExtensively)
            {
                // Gives the entity an empty User so that callers can set the User's fields without
                // first checking for null.
                this.User = new User();
            }
        }

        public void CopyFrom(TermsAcceptance source, 
                             bool includeStandardProperties = false,
                             bool includeRefsAndChildren = false)
        {
            // Fills this instance from source through a fresh ModelInstanceCache; with
            // includeRefsAndChildren false the depths are 0, so this.User is overwritten with null
            // rather than left unchanged.
            source.GetScalarCopy(new ModelInstanceCache(),
                                 includeStandardProperties,
                                 includeRefsAndChildren ? -1 : 0,
                                 includeRefsAndChildren ? -1 : 0,
                                 this);

        }

        public TermsAcceptance GetScalarCopy(bool includeStandardProperties = false, 
                                             bool includeRefsAndChildren = false)
        {
            // Maps the flag to depths: true gives -1, which becomes -2, -3 and so on as it is
            // decremented, so it never reaches the 0 that cuts off reference copying; false gives
            // 0.
            return GetScalarCopy(includeStandardProperties, 
                                 includeRefsAndChildren ? -1 : 0, 
                                 includeRefsAndChildren ? -1 : 0);
        }

        public TermsAcceptance GetScalarCopy(bool includeStandardProperties, 
                                             int refDepth, 
                                             int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(),
                                 includeStandardProperties, 
                                 refDepth, 
                                 childDepth, 
                                 null);
        }

        internal TermsAcceptance GetScalarCopy(ModelInstanceCache instanceCache
                                              , bool includeStandardProperties
                                              , int refDepth
                                              , int childDepth
                                              , TermsAcceptance target = null)
        {
            // When a target is given it is filled in place; otherwise a new default-initialised
            // instance is used.
            TermsAcceptance c = target ?? new TermsAcceptance();
            // Without this flag the copy keeps its own ID, dates and user name, which are the
            // constructor defaults for a new instance.
            if (includeStandardProperties)
            {
                c.ID = this.ID;
                c.CreatedDate = this.CreatedDate;
                c.ModifiedDate = this.ModifiedDate;
                c.ModifiedByUserName = this.ModifiedByUserName;
            }
            c.ProductLevel = this.ProductLevel;
            c.AddendumLevel = this.AddendumLevel;
            c.UserName = this.UserName;
            c.AcceptTime = this.AcceptTime;
            // At refDepth 0 the reference is dropped; otherwise GetOrAdd is keyed on the source
            // User and its factory copies into dst with refDepth reduced by one, so refDepth 1
            // copies the User but passes 0 down for the User's own references; a null User gives
            // null through the ?. operator.
            c.User = refDepth == 0 ? null : instanceCache.GetOrAdd(this.User
                                                                  , dst => this.User?.GetScalarCopy(instanceCache
                                                                                                   , includeStandardProperties
                                                                                                   , refDepth - 1
                                                                                                   , childDepth
                                                                                                   , dst));
            return c;
        }

        public TermsAcceptance GetFullCopy()
        {
            // Shallow copy: the same User instance is assigned, not a copy, and Privileges from
            // the base class is carried over; the initializer runs after the constructor, so every
            // value lands in a fresh mutable inner.
            return new TermsAcceptance
            {
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
                User = this.User,
                ProductLevel = this.ProductLevel,
                AddendumLevel = this.AddendumLevel,
                UserName = this.UserName,
                AcceptTime = this.AcceptTime,
                Privileges = this.Privileges,
            };
        }

        public TermsAcceptance ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // Already frozen objects are returned as they are, so calling this twice hands back
            // the same instance.
            if (innerObj.Immutable)
                return this;

            // A cache is required: the argument wins, and the current inner's cache is the
            // fallback.
            if (cache == null && _cache == null)
                throw InMemoryMissingCacheObjectException("TermsAcceptance");

            TermsAcceptance immutTermsAcceptance = new TermsAcceptance();

            immutTermsAcceptance.innerObj = new InnerTermsAcceptance();
            immutTermsAcceptance.innerObj._cache = cache != null ? cache : _cache;

            // These setters write straight into the new inner because its Immutable flag is still
            // false at this point.
            immutTermsAcceptance.ID = this.ID;
            immutTermsAcceptance.CreatedDate = this.CreatedDate;
            immutTermsAcceptance.ModifiedDate = this.ModifiedDate;
            immutTermsAcceptance.ModifiedByUserName = this.ModifiedByUserName;
            if (innerObj.Immutable == false)
            {
                // Only the User's ID is kept on the frozen copy, not the User object; a null User
                // leaves UserId unset.
                if(this.User != null) { immutTermsAcceptance.innerObj.UserId = this.User.ID; };
            } else {
                immutTermsAcceptance.innerObj.UserId = this.innerObj.UserId;
            }

            // UserName and AcceptTime are not copied here, so the immutable copy does not carry
            // this instance's values for them.
            immutTermsAcceptance.innerObj.ProductLevel = this.ProductLevel;
            immutTermsAcceptance.innerObj.AddendumLevel = this.AddendumLevel;
            // The flag is set last; set earlier, the public setters above would see an immutable
            // inner and replace it with a mutable one.
            immutTermsAcceptance.innerObj.Immutable = true;

            return immutTermsAcceptance;
        }

        /// <summary>
        /// A mutable instance returns itself; otherwise the new wrapper's constructor defaults are
        /// discarded when the initializer puts in the inner's mutable version.
        /// </summary>
        public TermsAcceptance ToMutable()
        {
            if (!innerObj.Immutable)
                return this;
            return new TermsAcceptance {innerObj = innerObj.ToMutable()};
        }

        public TermsAcceptance GetCopyFromCache()
        {
            // The new wrapper shares this wrapper's inner object instead of copying it, so both
            // read the same state until a setter on one of them swaps in a mutable inner.
            TermsAcceptance cachedEntity = new TermsAcceptance();
            cachedEntity.innerObj = innerObj;
            return cachedEntity;
        }

        public void CopyNavigationalProperties(object source)
        {
            if (source == null)
                return;

            // The cast throws InvalidCastException for any non-null source that is not a
            // TermsAcceptance.
            TermsAcceptance cachedEntity = (TermsAcceptance)source;
        }

        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Precondition checks only: the object must be immutable and bound to a cache,
            // otherwise a plain Exception is thrown.
            if (!innerObj.Immutable) throw new Exception("Invalid operation. SyncRelatedCache for TermsAcceptance is only for cached objects.");
            if (_cache == null) throw new Exception("Object not in cache.");
        }

        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }

        public override Guid GetRelatedObjectID(string propertyName)
        {
            // Name matching is case-sensitive here and only "User" is recognised; any other name,
            // or a null User, gives Guid.Empty.
            switch(propertyName)
            {
                case "User":
                    if (this.User != null) 
                    {
                        return this.User.ID;
                    }
                    return Guid.Empty;
                default:
                    return Guid.Empty;
            }
        }

        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // TermsAcceptance reports no related entities for security checks.
            return new List<Tuple<Type, Guid>>
            {
            };
        }

        public override IDictionary<string, string> GetPropertyValues()
        {
            var properties = new Dictionary<string, string>();
            properties.Add("ID", this.ID.ToString());
            // Dates use a fixed sortable pattern with six fractional digits; only standard
            // properties and the User ID are included, not ProductLevel, AddendumLevel, UserName
            // or AcceptTime.
            properties.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            properties.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            // A null user name is stored as an empty string so every key has a value.
            properties.Add("ModifiedByUserName", this.ModifiedByUserName ?? String.Empty);
            properties.Add("User.ID", this.User != null ? this.User.ID.ToString() : String.Empty);
            return properties;
        }
        public override Guid GetSingleReferenceID(string referenceName)
        {
            // Same lookup as GetRelatedObjectID: case-sensitive, and Guid.Empty when the name
            // differs or User is null.
            if (referenceName.Equals("User") && this.User != null)
            {
                return this.User.ID;
            }
            return Guid.Empty;
        }

        public override void Init(bool initOptional)
        {
        }

        public override bool Equals(object obj)
        {
            var entity = obj as TermsAcceptance;
            if (entity == null)
                return false;
            // The base comparison runs first, and this method then adds only the four fields of
            // this type; User is not compared here.
            if (!base.Equals(entity))
                return false;

            // UserName counts as equal when both are null or when both hold the same text.
            return  ((this.ProductLevel.Equals(entity.ProductLevel))
                && (this.AddendumLevel.Equals(entity.AddendumLevel))
                && ((this.UserName == null && entity.UserName == null) || (this.UserName != null && this.UserName.Equals(entity.UserName)))
                && (this.AcceptTime.Equals(entity.AcceptTime)));
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so each field's hash is multiplied by 397
            // before it is XORed in; a null UserName adds 0 before scaling.
            return (base.GetHashCode()
                   ^ this.ProductLevel.GetHashCode() * 397 
                   ^ this.AddendumLevel.GetHashCode() * 397 
                   ^ (this.UserName != null ? this.UserName.GetHashCode() : 0) * 397 
                   ^ this.AcceptTime.GetHashCode() * 397 
                   );
        }

        public bool Validate(IValidator<TermsAcceptance> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // A null validator throws ArgumentNullException; otherwise the validator's result and
            // broken rules are passed straight back.
            if (validator == null)
                throw new ArgumentNullException("validator");

            return validator.IsValid(this, operation, out brokenRules);
        }

        #region Simple Setters

        public override void Identify()
        {
            // These overrides add nothing to the base behaviour; they only forward to it.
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

        #endregion // Simple Setters

        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            // Names are lowercased with the invariant culture, so "User" and "USER" both match;
            // unknown names are ignored without error.
            switch (propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture))
            {
                case "user":
                    // Assigns through the public setter, so copy-on-write applies, and the cast
                    // throws InvalidCastException if the object is not a User.
                    this.User = (User)singleChildOrRef;
                    break;
            }
        }

    }
}
