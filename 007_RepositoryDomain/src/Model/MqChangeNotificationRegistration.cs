namespace Repository.Domain.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;

    using Garvovex.Sense.Common;
    using Garvovex.Sense.ExtendedFramework;
    using Garvovex.Sense.ExtendedFramework.Attributes;

    using global::Repository.Domain.Attributes;
    using global::Repository.Domain.Model.Interfaces;
    using global::Repository.Domain.Validation;

    /// <summary>Data contract for the MqChangeNotificationRegistration</summary>
    [DataContract]
    [Resource(Name = "MqChangeNotificationRegistration", FullName = "MqChangeNotificationRegistration", Operations = Operations.All)]
    [AllowedSecurityActions((long)(SecurityActions.Read | SecurityActions.Update))]
    public class MqChangeNotificationRegistration : AbstractRepositoryRootObject,
                                                    ICopyable<MqChangeNotificationRegistration>,
                                                    IValidatable<MqChangeNotificationRegistration>,
                                                    IRebuildableEntity
    {
        /// <summary>
        /// All field values live in this inner object. Immutable instances share it with the cache,
        /// so the setters below replace it with a mutable copy rather than writing into it.
        /// </summary>
        private InnerMqChangeNotificationRegistration innerObj;

        private ICachedEntity _cache
        {
            get => innerObj._cache;
            set => innerObj._cache = value;
        }

        /// <summary>
        /// Checks to determine whether or not this is immutable.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
            {
                throw new InvalidOperationException($"Immutable object is not abled to be updated.");
            }
        }

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        [Key]
        [InCondensed]
        [StandardProperty]
        [DataMember(Name = "id")]
        public override Guid ID
        {
            get => innerObj.ID;
            set
            {
                // Guards the first write when no inner object has been assigned yet.
                if (innerObj == null) innerObj = new InnerMqChangeNotificationRegistration();
                // A write to an immutable (cached) instance first swaps in a mutable copy. This
                // way the shared cached state is never altered through this wrapper.
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ID = value;
            }
        }

        /// <summary>
        /// Gets or sets when this was created.
        /// </summary>
        [Required]
        [StandardProperty]
        [DataMember(Name = "createdDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime CreatedDate
        {
            get => innerObj.CreatedDate;
            set
            {
                if (innerObj == null) innerObj = new InnerMqChangeNotificationRegistration();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.CreatedDate = value;
            }
        }

        /// <summary>
        /// Gets or sets when this was last modified.
        /// </summary>
        [Required]
        [StandardProperty]
        [DataMember(Name = "modifiedDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime ModifiedDate
        {
            get => innerObj.ModifiedDate;
            set
            {
                if (innerObj == null) innerObj = new InnerMqChangeNotificationRegistration();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ModifiedDate = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the user who last modified this.
        /// </summary>
        [Required]
        [StandardProperty]
        [MaxLength]
        [DataMember(Name = "modifiedByUserName")]
        [DefaultValue("")]
        public override string ModifiedByUserName
        {
            get => innerObj.ModifiedByUserName;
            set
            {
                if (innerObj == null) innerObj = new InnerMqChangeNotificationRegistration();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ModifiedByUserName = value;
            }
        }

        /// <summary>
        /// Gets or sets the ServiceName.
        /// </summary>
        [Required]
        [InCondensed]
        [MaxLength(255)]
        [DataMember(Name = "serviceName")]
        [DefaultValue("")]
        public virtual string ServiceName
        {
            get => innerObj.ServiceName;
            set
            {
                if (innerObj == null) innerObj = new InnerMqChangeNotificationRegistration();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ServiceName = value;
            }
        }

        /// <summary>
        /// Gets or sets the Topic.
        /// </summary>
        [Required]
        [InCondensed]
        [MaxLength(255)]
        [DataMember(Name = "topic")]
        [DefaultValue("")]
        public virtual string Topic
        {
            get => innerObj.Topic;
            set
            {
                if (innerObj == null) innerObj = new InnerMqChangeNotificationRegistration();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Topic = value;
            }
        }

        /// <summary>
        /// Gets or sets the EntityTypeName.
        /// </summary>
        [Required]
        [InCondensed]
        [MaxLength(255)]
        [DataMember(Name = "entityTypeName")]
        [DefaultValue("")]
        public virtual string EntityTypeName
        {
            get => innerObj.EntityTypeName;
            set
            {
                if (innerObj == null) innerObj = new InnerMqChangeNotificationRegistration();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.EntityTypeName = value;
            }
        }

        /// <summary>
        /// Gets or sets the FilterChangeType.
        /// </summary>
        [IsOptional]
        [InCondensed]
        [DataMember(Name = "filterChangeType")]
        [DefaultValue(ChangeType.Undefined)]
        public virtual ChangeType FilterChangeType
        {
            get => innerObj.FilterChangeType;
            set
            {
                if (innerObj == null) innerObj = new InnerMqChangeNotificationRegistration();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.FilterChangeType = value;
            }
        }

        /// <summary>
        /// Gets or sets the FilterEntityId.
        /// </summary>
        [IsOptional]
        [InCondensed]
        [DataMember(Name = "filterEntityId")]
        public virtual Guid FilterEntityId
        {
            get => innerObj.FilterEntityId;
            set
            {
                if (innerObj == null) innerObj = new InnerMqChangeNotificationRegistration();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.FilterEntityId = value;
            }
        }

        /// <summary>
        /// Gets or sets the FilterChangedPropertyName.
        /// </summary>
        [IsOptional]
        [InCondensed]
        [MaxLength(255)]
        [DataMember(Name = "filterChangedPropertyName")]
        [DefaultValue(null)]
        public virtual string FilterChangedPropertyName
        {
            get => innerObj.FilterChangedPropertyName;
            set
            {
                if (innerObj == null) innerObj = new InnerMqChangeNotificationRegistration();
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.FilterChangedPropertyName = value;
            }
        }

        /// <summary>Initializes a new instance of the <see cref="MqChangeNotificationRegistration" /> class.</summary>
        public MqChangeNotificationRegistration()
        {
            // The inner object is created before the defaults are assigned, so that the getters
            // used later never dereference null.
            innerObj = new InnerMqChangeNotificationRegistration();
            ID = default;
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";

            ServiceName = "";
            Topic = "";
            EntityTypeName = "";
            FilterChangeType = ChangeType.Undefined;
            FilterEntityId = Guid.Parse("00000000-0000-0000-0000-000000000000");
            FilterChangedPropertyName = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MqChangeNotificationRegistration" /> class.
        /// </summary>
        public MqChangeNotificationRegistration(IRepositoryObject repositoryObject) : this(false)
        {
            this.Copy(repositoryObject, this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MqChangeNotificationRegistration" /> class.
        /// </summary>
        /// <param name="populateExtensively">if set to <c>true</c> [populate extensively].</param>
        public MqChangeNotificationRegistration(bool populateExtensively) : this()
        {
            Init(false);
        }

        /// <summary>
        /// Copies data from source object to itself
        /// <param name="source">The source.</param>
        /// <param name="includeStandardProperties">if set to <c>true</c> [include standard properties].</param>
        /// <param name="includeRefsAndChildren">if set to <c>true</c> [include refs and children].</param>
        /// </summary>
        public void CopyFrom(MqChangeNotificationRegistration source, bool includeStandardProperties = false,
            bool includeRefsAndChildren = false)
        {
            // includeRefsAndChildren becomes a depth of -1, otherwise 0. The scalar copy never
            // reads these depths, because this type has no references or children.
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        /// <summary>
        /// Returns a shallow copy of MqChangeNotificationRegistration
        /// </summary>
        /// <param name="includeStandardProperties">Specifies whether to include standard and extended properties.</param>
        /// <returns>A <see cref="MqChangeNotificationRegistration" />.</returns>
        public MqChangeNotificationRegistration GetScalarCopy(
            bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        /// <summary>
        /// Returns a shallow copy of MqChangeNotificationRegistration
        /// </summary>
        /// <param name="includeStandardProperties">Specifies whether to include standard and extended properties.</param>
        /// <param name="refDepth">Depth to traverse reference model objects.</param>
        /// <param name="childDepth">Depth to traverse child model objects.</param>
        /// <returns>A <see cref="MqChangeNotificationRegistration" />.</returns>
        public MqChangeNotificationRegistration GetScalarCopy(bool includeStandardProperties, int refDepth,
            int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        internal MqChangeNotificationRegistration GetScalarCopy(ModelInstanceCache instanceCache,
            bool includeStandardProperties, int refDepth, int childDepth, MqChangeNotificationRegistration target = null)
        {
            // When a target is passed, as CopyFrom does, the fields are written into that existing
            // instance. Its ID and dates are left untouched unless includeStandardProperties is
            // true.
            var copy = target ?? new MqChangeNotificationRegistration();
            if (includeStandardProperties)
            {
                copy.ID = ID;
                copy.CreatedDate = CreatedDate;
                copy.ModifiedDate = ModifiedDate;
                copy.ModifiedByUserName = ModifiedByUserName;
            }

            copy.ServiceName = ServiceName;
            copy.Topic = Topic;
            copy.EntityTypeName = EntityTypeName;
            copy.FilterChangeType = FilterChangeType;
            copy.FilterEntityId = FilterEntityId;
            copy.FilterChangedPropertyName = FilterChangedPropertyName;

            return copy;
        }

        /// <summary>
        /// Returns a full copy of MqChangeNotificationRegistration
        /// </summary>
        /// <returns>A <see cref="MqChangeNotificationRegistration" />.</returns>
        public MqChangeNotificationRegistration GetFullCopy()
        {
            // Unlike GetScalarCopy, this always copies the standard properties and also copies
            // Privileges.
            var copy = new MqChangeNotificationRegistration
            {
                ID = ID,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ModifiedByUserName = ModifiedByUserName,

                ServiceName = ServiceName,
                Topic = Topic,
                EntityTypeName = EntityTypeName,
                FilterChangeType = FilterChangeType,
                FilterEntityId = FilterEntityId,
                FilterChangedPropertyName = FilterChangedPropertyName,

                Privileges = Privileges
            };

            return copy;
        }

        /// <summary>
        /// Returns a cached immutable copy of MqChangeNotificationRegistration
        /// </summary>
        /// <param name="cache">An instance of <see cref="ICachedEntity"/>.</param>
        /// <returns>A <see cref="MqChangeNotificationRegistration"/>.</returns>
        public MqChangeNotificationRegistration ToImmutable(ICachedEntity cache,
            bool includeNavigational = true)
        {
            // An instance that is already immutable is returned as is, and the cache argument is
            // then ignored.
            if (innerObj.Immutable)
                return this;
            // An explicit cache argument takes precedence over the one already held. At least one
            // of the two is required.
            if (cache == null && _cache == null)
                throw InMemoryMissingCacheObjectException(nameof(MqChangeNotificationRegistration));

            // innerObj is assigned first in the initializer. The ID and date setters that follow
            // then write into the new inner object that carries the cache. They do not copy it,
            // because Immutable is still false.
            var target = new MqChangeNotificationRegistration
            {
                innerObj = new InnerMqChangeNotificationRegistration {_cache = cache ?? _cache},
                ID = ID,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ModifiedByUserName = ModifiedByUserName,
            };

            // These fields go straight to the inner object. The public setters would work too,
            // since Immutable is not yet set.
            target.innerObj.ServiceName = ServiceName;
            target.innerObj.Topic = Topic;
            target.innerObj.EntityTypeName = EntityTypeName;
            target.innerObj.FilterChangeType = FilterChangeType;
            target.innerObj.FilterEntityId = FilterEntityId;
            target.innerObj.FilterChangedPropertyName = FilterChangedPropertyName;


            // Immutable is set last. Any public setter called after this point would swap in a
            // mutable copy, and the cached target would lose its own values.
            target.innerObj.Immutable = true;
            return target;
        }

        /// <summary>
        /// Returns a mutable copy of MqChangeNotificationRegistration
        /// </summary>
        /// <returns>A <see cref="MqChangeNotificationRegistration"/>.</returns>
        public MqChangeNotificationRegistration ToMutable()
        {
            // A mutable instance returns itself, not a copy. Changes made by the caller affect
            // this object.
            return innerObj.Immutable
                       ? new MqChangeNotificationRegistration {innerObj = innerObj.ToMutable()}
                       : this;
        }

        /// <summary>
        /// Returns a local mutable copy of MqChangeNotificationRegistration. The copy is NOT cached.
        /// </summary>
        /// <returns>A <see cref="MqChangeNotificationRegistration"/>.</returns>
        public MqChangeNotificationRegistration GetCopyFromCache()
        {
            // The new wrapper shares this innerObj. If it is immutable, the first write through
            // the wrapper triggers the copy-on-write above. If it is mutable, writes through
            // either wrapper are seen by both.
            return new MqChangeNotificationRegistration {innerObj = innerObj};
        }

        /// <summary>
        /// Copies the navigational properties of source
        /// </summary>
        /// <param name="source">The source <see cref="MqChangeNotificationRegistration" /> from which the navigational properties will be copied.</param>
        public void CopyNavigationalProperties(object source)
        {
            if (source == null)
                return;
            // The cast throws InvalidCastException for a non-null source of another type.
            var cachedObj = (MqChangeNotificationRegistration) source;
        }

        /// <summary>
        /// Updates regular properties and dependencies.
        /// </summary>
        /// <param name="syncActionType">The type of operation.</param>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Only valid on a cached, immutable instance that still holds its cache. It throws
            // otherwise.
            if (!innerObj.Immutable)
                throw new Exception(
                    $"Invalid operation. {nameof(SyncRelatedCache)} for {nameof(MqChangeNotificationRegistration)} is only for cached objects.");

            if (_cache == null)
                throw new Exception("Object not in cache.");
        }

        /// <summary>
        /// Caches the child relation.
        /// </summary>
        /// <param name="entityObject">The child object.</param>
        /// <param name="cache">An instance of <see cref="ICachedEntity"/>.</param>
        /// <param name="syncActionType">The type of action.</param>
        /// <param name="dbObject">The dbObject.</param>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType,
            object dbObject)
        {
        }

        /// <summary>
        /// Gets the related object ID.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>A <see cref="Guid"/>.</returns>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            // This type has no related objects, so every property name yields Guid.Empty.
            return Guid.Empty;
        }

        /// <summary>
        /// Gets the security related entities.
        /// </summary>
        /// <returns>A <see cref="List{T}"/>.</returns>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }

        /// <summary>
        /// Creates the property/value pairs.
        /// </summary>
        /// <returns>the dictionary of key value pairs</returns>
        public override IDictionary<string, string> GetPropertyValues()
        {
            // Null strings are exported as empty strings, so null and "" produce the same value
            // here. Dates use a fixed pattern with microsecond precision, so the output does not
            // depend on culture.
            return new Dictionary<string, string>
                       {
                           {"ID", ID.ToString()},
                           {"CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff")},
                           {"ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff")},
                           {"ModifiedByUserName", ModifiedByUserName ?? string.Empty},

                           {"ServiceName", ServiceName ?? string.Empty},
                           {"Topic", Topic ?? string.Empty},
                           {"EntityTypeName", EntityTypeName ?? string.Empty},
                           {"FilterEntityId", FilterEntityId.ToString()},
                           {"FilterChangedPropertyName", FilterChangedPropertyName ?? string.Empty},

                       };
        }

        /// <summary>
        /// Gets the single reference ID.
        /// </summary>
        /// <param name="referenceName">Name of the reference.</param>
        /// <returns>A <see cref="Guid"/>.</returns>
        public override Guid GetSingleReferenceID(string referenceName)
        {
            // No reference names exist for this type, so every name falls to the default.
            switch (referenceName)
            {
                default:
                    return Guid.Empty;
            }
        }

        public override void Init(bool initOptional)
        {
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance;
        /// otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            var other = obj as MqChangeNotificationRegistration;
            // base.Equals is checked first, then each field. The string comparisons are ordinal
            // and case-sensitive, and two nulls count as equal.
            return other != null
                   && base.Equals(other)
                   && (ServiceName == null ? other.ServiceName == null : ServiceName.Equals(other.ServiceName))
                   && (Topic == null ? other.Topic == null : Topic.Equals(other.Topic))
                   && (EntityTypeName == null ? other.EntityTypeName == null : EntityTypeName.Equals(other.EntityTypeName))
                   && FilterChangeType.Equals(other.FilterChangeType)
                   && FilterEntityId.Equals(other.FilterEntityId)
                   && (FilterChangedPropertyName == null ? other.FilterChangedPropertyName == null : FilterChangedPropertyName.Equals(other.FilterChangedPropertyName));
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so each field hash is multiplied by 397 on
            // its own and then XORed. Two fields swapping equal values therefore give the same
            // hash, and equal objects always hash alike.
            return (base.GetHashCode()) ^
                   (ServiceName != null ? ServiceName.GetHashCode() : 0) * 397 ^
                   (Topic != null ? Topic.GetHashCode() : 0) * 397 ^
                   (EntityTypeName != null ? EntityTypeName.GetHashCode() : 0) * 397 ^
                   FilterChangeType.GetHashCode() * 397 ^
                   FilterEntityId.GetHashCode() * 397 ^
                   (FilterChangedPropertyName != null ? FilterChangedPropertyName.GetHashCode() : 0) * 397;
        }

        /// <summary>
        /// Determines if the instance is valid.
        /// </summary>
        /// <param name="validator">The validator.</param>
        /// <param name="operation">The operation.</param>
        /// <param name="brokenRules">The broken rules.</param>
        /// <returns>A <see cref="bool"/>.</returns>
        public bool Validate(IValidator<MqChangeNotificationRegistration> validator,
            ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // A null validator is rejected before any check runs. brokenRules is whatever the
            // validator returns.
            if (validator == null) throw new ArgumentNullException(nameof(validator));
            return validator.IsValid(this, operation, out brokenRules);
        }

        /// <summary>
        /// Delegates to the base class with no extra steps.
        /// </summary>
        public override void Identify()
        {
            base.Identify();
        }

        /// <summary>
        /// Delegates to the base class. The default flag updates ModifiedDate.
        /// </summary>
        public override void ModifyDate(DateTime modifyDate,
            ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
        }

        /// <summary>
        /// Delegates to the base class with no extra steps.
        /// </summary>
        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
        }

        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
        }
    }
}
