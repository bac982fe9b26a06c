/*
 * Wraps a single mapping between a SAML attribute and a Sense attribute that belongs to a
 * VirtualProxyConfig. All field state lives in a private inner object, so the wrapper can be
 * flipped between an editable and a frozen, cache-bound form. Property setters copy a frozen inner
 * object before writing to it, which leaves shared cached state untouched. The class also provides
 * scalar and full copying, a string dump of its values, value equality and validation through a
 * supplied validator.
 */
namespace Repository.Domain.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Runtime.Serialization;
    using Garvovex.Sense.ExtendedFramework.Attributes;
    using Garvovex.Sense.ExtendedFramework;
    using global::Repository.Domain.Attributes;
    using global::Repository.Domain.Validation;


    using global::Repository.Domain.Model.Interfaces;



    [DataContract]
    [RootObjectType(typeof(VirtualProxyConfig))]
    [Resource(Name = "Item", FullName = "VirtualProxyConfig.SamlAttributeMap.Item", Operations = Operations.All)]
    [AllowedSecurityActions(15)]
    public class VirtualProxyConfigSamlAttributeMapItem : AbstractRepositoryObject , ICopyable<VirtualProxyConfigSamlAttributeMapItem>, IValidatable<VirtualProxyConfigSamlAttributeMapItem> , IRebuildableEntity 
    {
        /// <summary>
        /// Holds every field value, the immutability flag and the cache link; the constructor
        /// always assigns it, so getters read it without a null check.
        /// </summary>
        private InnerVirtualProxyConfigSamlAttributeMapItem innerObj;
        /// <summary>
        /// Forwards to the inner object, so a wrapper that shares an inner object also shares its
        /// cache.
        /// </summary>
        private ICachedEntity _cache { get {return innerObj._cache; } set{innerObj._cache = value;}}

        /// <summary>
        /// Throws when the current inner object is frozen; the property setters do not call this
        /// and instead switch to a mutable copy.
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
        public override System.Guid ID
        {
            get
            {
                return innerObj.ID;
            }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerVirtualProxyConfigSamlAttributeMapItem();
                }
                // Copy-on-write: a frozen inner object is replaced by a mutable copy before the
                // write, so other wrappers holding the frozen instance keep their values.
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
        [DefaultValue(typeof(DateTime),  "01/01/1753 00:00:00")]
        public override System.DateTime CreatedDate
        {
            get
            {
                return innerObj.CreatedDate;
            }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerVirtualProxyConfigSamlAttributeMapItem();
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
        [DefaultValue(typeof(DateTime),  "01/01/1753 00:00:00")]
        public override System.DateTime ModifiedDate
        {
            get
            {
                return innerObj.ModifiedDate;
            }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerVirtualProxyConfigSamlAttributeMapItem();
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
        public override System.String ModifiedByUserName
        {
            get
            {
                return innerObj.ModifiedByUserName;
            }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerVirtualProxyConfigSamlAttributeMapItem();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ModifiedByUserName = value;
            }
        }
        /// <summary>
        /// MaxLength(255) and Required are data annotations here; nothing in this class enforces
        /// them when the setter runs.
        /// </summary>
        [Required]
        [InCondensed]
        [MaxLength(255)]
        [DataMember(Name = "samlAttribute")]
        [DefaultValue("")]
        public virtual System.String SamlAttribute
        {
            get
            {
                return innerObj.SamlAttribute;
            }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerVirtualProxyConfigSamlAttributeMapItem();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.SamlAttribute = value;
            }
        }
        
        [Required]
        [InCondensed]
        [MaxLength(255)]
        [DataMember(Name = "senseAttribute")]
        [DefaultValue("")]
        public virtual System.String SenseAttribute
        {
            get
            {
                return innerObj.SenseAttribute;
            }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerVirtualProxyConfigSamlAttributeMapItem();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.SenseAttribute = value;
            }
        }
        
        [Required]
        [InCondensed]
        [DataMember(Name = "isMandatory")]
        [DefaultValue(false)]
        public virtual System.Boolean IsMandatory
        {
            get
            {
                return innerObj.IsMandatory;
            }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerVirtualProxyConfigSamlAttributeMapItem();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.IsMandatory = value;
            }
        }
        
        /// <summary>
        /// Holds the parent as an object reference; ToImmutable converts it to an ID only, and
        /// scalar copies clear it.
        /// </summary>
        [Navigational]
        public virtual VirtualProxyConfig VirtualProxyConfig
        {
            get
            {
                return innerObj.VirtualProxyConfig;
            }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerVirtualProxyConfigSamlAttributeMapItem();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.VirtualProxyConfig = value;
            }
        }

        /// <summary>
        /// Passes the ID straight to the inner object, skipping the null and immutability handling
        /// that the property setters perform.
        /// </summary>
        public void VirtualProxyConfigIdSetId(System.Guid id)
        {
            innerObj.VirtualProxyConfigIdSetId(id);
        }



        //ctors and methods
        public VirtualProxyConfigSamlAttributeMapItem()
        {
            // Assigned before the property setters below run; those setters would also create it,
            // but this keeps the getters safe from the first line.
            innerObj = new InnerVirtualProxyConfigSamlAttributeMapItem();
            ID = new System.Guid();
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            SamlAttribute = "";
            SenseAttribute = "";
            IsMandatory = false;
        }

        /// <summary>
        /// Chains through the bool constructor, so the defaults and Init run before base.Copy
        /// overwrites fields from the given object.
        /// </summary>
        public VirtualProxyConfigSamlAttributeMapItem(IRepositoryObject repositoryObject): this(false)
        {
            base.Copy(repositoryObject, this);
        }

        public VirtualProxyConfigSamlAttributeMapItem(bool populateExtensively) : this()
        {
            // Init is an empty override in this class, so the flag passed in has no effect here.
            this.Init(false);
        }


        public void CopyFrom(VirtualProxyConfigSamlAttributeMapItem source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Reverses direction: the source writes its values into this instance as the target,
            // and because scalar copying always clears the parent, calling this also sets
            // this.VirtualProxyConfig to null.
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        public VirtualProxyConfigSamlAttributeMapItem GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // A true flag maps to depth -1 for references and children, and false maps to 0.
            return this.GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public VirtualProxyConfigSamlAttributeMapItem GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return this.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        /// <summary>
        /// ID, the two dates and the user name are copied only when includeStandardProperties is
        /// true; otherwise the copy keeps its constructor defaults. When target is supplied, it is
        /// filled and returned instead of a new object.
        /// </summary>
        internal VirtualProxyConfigSamlAttributeMapItem GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, VirtualProxyConfigSamlAttributeMapItem target = null)
        {
            VirtualProxyConfigSamlAttributeMapItem copy = target ?? new VirtualProxyConfigSamlAttributeMapItem();
            if (includeStandardProperties)
            {
                copy.ID = this.ID;
                copy.CreatedDate = this.CreatedDate;
                copy.ModifiedDate = this.ModifiedDate;
                copy.ModifiedByUserName = this.ModifiedByUserName;
            }
            copy.SamlAttribute = this.SamlAttribute;
            copy.SenseAttribute = this.SenseAttribute;
            copy.IsMandatory = this.IsMandatory;
            // The parent link is always cleared, so a scalar copy never points at the source's
            // VirtualProxyConfig.
            copy.VirtualProxyConfig = null;
            return copy;
        }
        
        /// <summary>
        /// Copies every field, and the new object shares the same VirtualProxyConfig instance as
        /// the source rather than getting its own copy.
        /// </summary>
        public VirtualProxyConfigSamlAttributeMapItem GetFullCopy()
        {
            VirtualProxyConfigSamlAttributeMapItem copy = new VirtualProxyConfigSamlAttributeMapItem()
            {
                ID = this.ID ,
                CreatedDate = this.CreatedDate ,
                ModifiedDate = this.ModifiedDate ,
                ModifiedByUserName = this.ModifiedByUserName ,
                SamlAttribute = this.SamlAttribute ,
                SenseAttribute = this.SenseAttribute ,
                IsMandatory = this.IsMandatory ,
                VirtualProxyConfig = this.VirtualProxyConfig ,
            };
            return copy;
        }


        /// <summary>
        /// Builds a separate frozen snapshot bound to a cache. The passed cache takes precedence
        /// over the one already held, and the call throws when neither exists. An object that is
        /// already frozen is returned as is.
        /// </summary>
        public VirtualProxyConfigSamlAttributeMapItem ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            if (innerObj.Immutable)
            {
                return this;
            }
            if (cache == null && _cache == null)
            {
                throw InMemoryMissingCacheObjectException("VirtualProxyConfigSamlAttributeMapItem");
            }


            VirtualProxyConfigSamlAttributeMapItem dest = new VirtualProxyConfigSamlAttributeMapItem();
            dest.innerObj = new InnerVirtualProxyConfigSamlAttributeMapItem();
            dest.innerObj._cache = cache != null ? cache : _cache;
            // Standard properties go through the setters, which is fine because dest's inner
            // object is still mutable here; the domain fields are written directly to the inner
            // object.
            dest.ID = ID;
            dest.CreatedDate = CreatedDate;
            dest.ModifiedDate = ModifiedDate;
            dest.ModifiedByUserName = ModifiedByUserName;
            dest.innerObj.SamlAttribute = SamlAttribute;
            dest.innerObj.SenseAttribute = SenseAttribute;
            dest.innerObj.IsMandatory = IsMandatory;
            if (includeNavigational)
            {
                if (!innerObj.Immutable)
                {
                    // Only the parent's ID is kept in the snapshot; when the parent is null,
                    // VirtualProxyConfigId is left as the new inner object's default.
                    if (this.VirtualProxyConfig != null)
                    {
                        dest.innerObj.VirtualProxyConfigId = this.VirtualProxyConfig.ID;
                    }
                }
                else
                {
                    dest.innerObj.VirtualProxyConfigId = innerObj.VirtualProxyConfigId;
                }
            }



            // Set last on purpose: if it were set earlier, the setter calls above would find a
            // frozen inner object and swap in a mutable copy, so dest would come back unfrozen.
            dest.innerObj.Immutable = true;

            return dest;
        }

        /// <summary>
        /// The constructor first builds a fresh inner object with defaults, and the initializer
        /// then replaces it with the mutable copy produced by the inner object.
        /// </summary>
        public VirtualProxyConfigSamlAttributeMapItem ToMutable()
        {
            if (!innerObj.Immutable)
            {
                return this;
            }
            VirtualProxyConfigSamlAttributeMapItem copy = new VirtualProxyConfigSamlAttributeMapItem()
            {
                innerObj = this.innerObj.ToMutable(),
            };
            return copy;
        }

        /// <summary>
        /// The new wrapper shares the same inner instance. While that instance is frozen, a setter
        /// call on either wrapper gives that wrapper its own copy. If the shared instance is
        /// mutable, changes show through both wrappers.
        /// </summary>
        public VirtualProxyConfigSamlAttributeMapItem GetCopyFromCache()
        {
            VirtualProxyConfigSamlAttributeMapItem newObject = new VirtualProxyConfigSamlAttributeMapItem()
            {
                innerObj = innerObj,
            };
            return newObject;
        }
        public void CopyNavigationalProperties(object source)
        {
            if (source == null)
            {
                return;
            }
            // A direct cast, so a non-null source of any other type throws InvalidCastException.
            var typedSource = (VirtualProxyConfigSamlAttributeMapItem)source;
            this.VirtualProxyConfig = typedSource.VirtualProxyConfig;
        }


        


        /// <summary>
        /// Only checks its preconditions, namely that the object is frozen and holds a cache, and
        /// then does nothing further.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (!(innerObj.Immutable))
            {
                throw new Exception("Invalid operation. SyncRelatedCache for " + "VirtualProxyConfigSamlAttributeMapItem" + " is only for cached objects.");
            }
            if (_cache == null)
            {
                throw new Exception("Object not in cache.");
            }
        }
        /// <summary>
        /// Has no body, so calling it has no effect for this type.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }

        /// <summary>
        /// Returns Guid.Empty for any property name.
        /// </summary>
        public override System.Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// Returns a new empty list on each call, so this item reports no entities related to it
        /// for security.
        /// </summary>
        public override List<System.Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }

        /// <summary>
        /// Dates use the format yyyyMMddTHHmmss.ffffff, a null string becomes an empty string, and
        /// the bool becomes "True" or "False". The parent reference is not included.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            Dictionary<string, string> propertyValues = new Dictionary<string, string>();
            
            propertyValues.Add("ID", ID.ToString());
            propertyValues.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            propertyValues.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            propertyValues.Add("ModifiedByUserName", (ModifiedByUserName == null) ? string.Empty : ModifiedByUserName);
            propertyValues.Add("SamlAttribute", (SamlAttribute == null) ? string.Empty : SamlAttribute);
            propertyValues.Add("SenseAttribute", (SenseAttribute == null) ? string.Empty : SenseAttribute);
            propertyValues.Add("IsMandatory", IsMandatory.ToString());
            return propertyValues;
        }

        public override System.Guid GetSingleReferenceID(string referenceName)
        {
            return Guid.Empty;
        }

        public override void Init(bool initOptional)
        {
        }
        
        public override bool Equals(Object obj)
        {
            // Any object that is not this type, including null, compares unequal.
            VirtualProxyConfigSamlAttributeMapItem derivedObj = obj as VirtualProxyConfigSamlAttributeMapItem;
            if (derivedObj == null)
            {
                return false;
            }
            bool retVal = true;

            // The base comparison decides the result only when all three domain fields below also
            // match; a mismatch in any of them returns false.
            retVal = base.Equals(derivedObj);

            // Uses null-safe, ordinal and case-sensitive string comparison; the parent reference
            // is not compared.
            if (this.SamlAttribute == null ? derivedObj.SamlAttribute == null : this.SamlAttribute.Equals(derivedObj.SamlAttribute))
            {
                if (this.SenseAttribute == null ? derivedObj.SenseAttribute == null : this.SenseAttribute.Equals(derivedObj.SenseAttribute))
                {
                    if (this.IsMandatory.Equals(derivedObj.IsMandatory))
                    {
                        return retVal;
                    }
                }
            }

            return false;
        }
        public override int GetHashCode()
        {
            // Multiplication binds tighter than ^, so each field hash is multiplied by 397 before
            // the XOR. It uses the same fields as Equals, so equal objects hash alike provided the
            // base parts agree.
            return base.GetHashCode() ^
            ((SamlAttribute != null) ? SamlAttribute.GetHashCode() : 0 )*397 ^
            ((SenseAttribute != null) ? SenseAttribute.GetHashCode() : 0 )*397 ^
            (IsMandatory.GetHashCode())*397;
        }
        public bool Validate(IValidator<VirtualProxyConfigSamlAttributeMapItem> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // A null validator is rejected before delegating, so IsValid always receives a
            // validator and fills brokenRules.
            if (validator == null)
            {
                throw new ArgumentNullException("validator");
            }
            return validator.IsValid(this, operation, out brokenRules);
        }


        /// <summary>
        /// Adds no locking of its own beyond the base behaviour.
        /// </summary>
        public override void Identify()
        {
            //This section is to Lockdown changing values that are identities or likely difference maker for the object
            base.Identify();

        }



        #region override
        /// <summary>
        /// Delegates unchanged; the flag selects which date the base method updates.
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
        /// <summary>
        /// Has no body, because this type rebuilds no single child or reference by name.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
        }



    }
}
