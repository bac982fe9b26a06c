/*
 * Defines a schedule event entity whose public properties all read from and write to one inner
 * state object, which can be flagged immutable once the entity is bound to a cache. Every property
 * setter first creates the inner object if it is missing. If the inner object is immutable, the
 * setter swaps in whatever that object's ToMutable returns before writing. There are three kinds
 * of copy: GetScalarCopy follows references to a chosen depth through a shared ModelInstanceCache,
 * GetFullCopy passes on the same reference objects, and ToImmutable builds a cache-bound instance
 * that keeps only reference IDs. A cache-bound instance then calls SyncRelatedCache to add or
 * remove its own ID in the reverse ID lists of the related operational and task objects held in
 * that cache.
 */
namespace Repository.Domain.Model
{
    using Garvovex.Sense.ExtendedFramework;
    using Garvovex.Sense.ExtendedFramework.Attributes;
    using global::Repository.Domain.Attributes;
    using global::Repository.Domain.Model.Interfaces;
    using global::Repository.Domain.Validation;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Globalization;

    using System.Runtime.Serialization;

    using Newtonsoft.Json;

    using Garvovex.Sense.Common.Serialization.Converters;

    /// <summary>
    /// Because of DataContract, only members marked DataMember take part in serialization. The
    /// allowed security actions value is the bitwise OR of the Create, Read, Update and Delete
    /// flags, cast to long.
    /// </summary>
    [DataContract]
    [BaseObjectType(typeof(IEvent))]
    [Resource(Name = nameof(SchemaEvent), FullName = nameof(SchemaEvent), Operations = Operations.All)]
    [AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete))]
    [PolyRefGroups("ReloadTask:UserSyncTask:ExternalProgramTask,ReloadTask:UserSyncTask:ExternalProgramTask")]
    public class SchemaEvent : AbstractRepositoryRootObject, ICopyable<SchemaEvent>, IValidatable<SchemaEvent>, IEvent, IRebuildableEntity
    {
        /// <summary>
        /// Holds every property value, the immutable flag and the cache reference. Several
        /// SchemaEvent wrappers can point at the same inner instance through GetCopyFromCache.
        /// </summary>
        private InnerSchemaEvent innerObj;

        /// <summary>
        /// The cache reference lives on the inner object rather than on the wrapper, so it moves
        /// with innerObj whenever innerObj is shared or replaced.
        /// </summary>
        private ICachedEntity _cache
        {
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }

        /// <summary>
        /// Throws InvalidOperationException while the inner object is flagged immutable. The
        /// property setters do not call this check; they switch to a mutable inner object instead.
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
            get { return innerObj.ID; }
            // The same setter steps are repeated for every property below: create the inner object
            // when it is absent, replace an immutable one with the result of its ToMutable, then
            // write the value.
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerSchemaEvent();
                }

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
            get { return innerObj.CreatedDate; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerSchemaEvent();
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
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime ModifiedDate
        {
            get { return innerObj.ModifiedDate; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerSchemaEvent();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ModifiedDate = value;
            }
        }

        /// <summary>
        /// MaxLength with no length argument means the largest length the store allows rather than
        /// a fixed limit.
        /// </summary>
        [Required]
        [StandardProperty]
        [MaxLength]
        [DataMember(Name = "modifiedByUserName")]
        [DefaultValue("")]
        public override string ModifiedByUserName
        {
            get { return innerObj.ModifiedByUserName; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerSchemaEvent();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ModifiedByUserName = value;
            }
        }

        /// <summary>
        /// Required and limited to 100 characters. It defaults to UTC both through the DefaultValue
        /// attribute and in the parameterless constructor.
        /// </summary>
        [Required]
        [MaxLength(100)]
        [DataMember(Name = "timeZone")]
        [DefaultValue("UTC")]
        public virtual string TimeZone
        {
            get { return innerObj.TimeZone; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerSchemaEvent();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.TimeZone = value;
            }
        }

        [Required]
        [DataMember(Name = "daylightSavingTime")]
        [DefaultValue(DaylightSavingTimeEnum.ObserveDaylightSavingTime)]
        public virtual DaylightSavingTimeEnum DaylightSavingTime
        {
            get { return innerObj.DaylightSavingTime; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerSchemaEvent();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.DaylightSavingTime = value;
            }
        }

        /// <summary>
        /// StartDate and ExpirationDate are written to JSON through NoTzDateTimeConverter instead
        /// of the default Newtonsoft DateTime handling.
        /// </summary>
        [Required]
        [JsonConverter(typeof(NoTzDateTimeConverter))]
        [DataMember(Name = "startDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public virtual DateTime StartDate
        {
            get { return innerObj.StartDate; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerSchemaEvent();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.StartDate = value;
            }
        }

        [Required]
        [JsonConverter(typeof(NoTzDateTimeConverter))]
        [DataMember(Name = "expirationDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public virtual DateTime ExpirationDate
        {
            get { return innerObj.ExpirationDate; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerSchemaEvent();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ExpirationDate = value;
            }
        }

        /// <summary>
        /// Has no DataMember, so the DataContract opt-in leaves it out of serialized output.
        /// GetPropertyValues reads this string for two of its keys.
        /// </summary>
        [MaxLength]
        [DefaultValue("")]
        public string SchemaFilterDescriptionString
        {
            get { return innerObj.SchemaFilterDescriptionString; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerSchemaEvent();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.SchemaFilterDescriptionString = value;
            }
        }

        /// <summary>
        /// NotMapped keeps this array out of Entity Framework mapping, while DataMember still
        /// serializes it. The default, both here and in the constructor, is a one-element array.
        /// </summary>
        [Required]
        [NotMapped]
        [MaxLength]
        [DataMember(Name = "schemaFilterDescription")]
        [DefaultValue(new[] { "* * - * * * * *" })]
        public virtual string[] SchemaFilterDescription
        {
            get { return innerObj.SchemaFilterDescription; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerSchemaEvent();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.SchemaFilterDescription = value;
            }
        }

        [Required]
        [MaxLength]
        [DataMember(Name = "incrementDescription")]
        [DefaultValue("0 0 0 0")]
        public virtual string IncrementDescription
        {
            get { return innerObj.IncrementDescription; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerSchemaEvent();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.IncrementDescription = value;
            }
        }

        [Required]
        [DataMember(Name = "incrementOption")]
        [DefaultValue(IncrementOptionEnum.once)]
        public virtual IncrementOptionEnum IncrementOption
        {
            get { return innerObj.IncrementOption; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerSchemaEvent();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.IncrementOption = value;
            }
        }

        /// <summary>
        /// Hands the ID straight to the inner object's own method, without the null check or
        /// ToMutable switch that the property setters perform.
        /// </summary>
        public void OperationalIdSetId(Guid id)
        {
            innerObj.OperationalIdSetId(id);
        }

        /// <summary>
        /// Optional reference that is listed in the condensed form. GetScalarCopy, ToImmutable and
        /// SyncRelatedCache all treat it the same way as the three task references below.
        /// </summary>
        [Reference]
        [IsOptional]
        [InCondensed]
        [DataMember(Name = "operational")]
        public virtual SchemaEventOperational Operational
        {
            get { return innerObj.Operational; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerSchemaEvent();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Operational = value;
            }
        }

        [Required]
        [InCondensed]
        [MaxLength(500)]
        [DataMember(Name = "name")]
        [DefaultValue("")]
        public virtual string Name
        {
            get { return innerObj.Name; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerSchemaEvent();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Name = value;
            }
        }

        [IsOptional]
        [InCondensed]
        [DataMember(Name = "enabled")]
        [DefaultValue(true)]
        public virtual bool Enabled
        {
            get { return innerObj.Enabled; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerSchemaEvent();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Enabled = value;
            }
        }

        /// <summary>
        /// Has no DefaultValue attribute and the constructor does not assign it, so a new instance
        /// keeps whatever value the inner object starts with.
        /// </summary>
        [IsOptional]
        [InCondensed]
        [DataMember(Name = "eventType")]
        public virtual EventTypeEnum EventType
        {
            get { return innerObj.EventType; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerSchemaEvent();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.EventType = value;
            }
        }

        /// <summary>
        /// Like OperationalIdSetId, this forwards straight to the inner object without the setter's
        /// mutability handling.
        /// </summary>
        public void ReloadTaskIdSetId(Guid id)
        {
            innerObj.ReloadTaskIdSetId(id);
        }

        /// <summary>
        /// One of three task references; GetRelatedObjectID, GetSingleReferenceID and
        /// SetSingleChildOrRef each resolve them by property name.
        /// </summary>
        [Reference]
        [DataMember(Name = "reloadTask")]
        public virtual ReloadTask ReloadTask
        {
            get { return innerObj.ReloadTask; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerSchemaEvent();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ReloadTask = value;
            }
        }

        public void UserSyncTaskIdSetId(Guid id)
        {
            innerObj.UserSyncTaskIdSetId(id);
        }

        [Reference]
        [DataMember(Name = "userSyncTask")]
        public virtual UserSyncTask UserSyncTask
        {
            get { return innerObj.UserSyncTask; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerSchemaEvent();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.UserSyncTask = value;
            }
        }

        public void ExternalProgramTaskIdSetId(Guid id)
        {
            innerObj.ExternalProgramTaskIdSetId(id);
        }

        [Reference]
        [DataMember(Name = "externalProgramTask")]
        public virtual ExternalProgramTask ExternalProgramTask
        {
            get { return innerObj.ExternalProgramTask; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerSchemaEvent();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ExternalProgramTask = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaEvent"/> class.
        /// </summary>
        public SchemaEvent()
        {
            // The inner object is created first so that each following assignment, made through
            // the public setter, writes into it.
            this.innerObj = new InnerSchemaEvent();
            this.ID = default(Guid);
            this.CreatedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedByUserName = "";
            this.TimeZone = "UTC";
            this.DaylightSavingTime = DaylightSavingTimeEnum.ObserveDaylightSavingTime;
            this.StartDate = DateTimeUtilities.SQLMinValue;
            this.ExpirationDate = DateTimeUtilities.SQLMinValue;
            this.SchemaFilterDescription = new string[] { "* * - * * * * *" };
            this.IncrementDescription = "0 0 0 0";
            this.IncrementOption = IncrementOptionEnum.once;
            this.Name = "";
            this.Enabled = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaEvent"/> class
        /// from a repository object (so basically, a clone)
        /// </summary>
        /// <param name="repositoryObject">
        /// The repository object.
        /// </param>
        public SchemaEvent(IRepositoryObject repositoryObject)
            : this(false)
        {
            // Runs after this(false), which in turn runs the parameterless constructor and then
            // Init(false). The defaults are therefore in place before base.Copy overwrites them
            // from repositoryObject.
            base.Copy(repositoryObject, this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaEvent"/> class.  When
        ///                 populateExtensively is set, all reference properties get
        ///                 an instantiated object.
        /// </summary>
        public SchemaEvent(bool populateExtensively)
            : this()
        {
            // Init(false) is called after the defaults are set and before the optional reference
            // objects are built.
            Init(false);

            // When true, each of the four reference properties gets a new empty object instead of
            // staying null.
            if (populateExtensively)
            {
                this.Operational = new SchemaEventOperational();
                this.ReloadTask = new ReloadTask();
                this.UserSyncTask = new UserSyncTask();
                this.ExternalProgramTask = new ExternalProgramTask();
            }
        }

        public void CopyFrom(SchemaEvent source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Copies into this instance by passing it as the target of source's GetScalarCopy.
            // True maps to depth -1, which counts down to -2, -3 and so on and never reaches the
            // zero that stops reference copying. False maps to 0, which sets all four references
            // on this instance to null.
            source.GetScalarCopy(
                new ModelInstanceCache(),
                includeStandardProperties,
                includeRefsAndChildren ? -1 : 0,
                includeRefsAndChildren ? -1 : 0,
                this);
        }

        public SchemaEvent GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Booleans are turned into depths here as in CopyFrom, and the overload below starts a
            // fresh ModelInstanceCache for each call.
            return GetScalarCopy(
                includeStandardProperties,
                includeRefsAndChildren ? -1 : 0,
                includeRefsAndChildren ? -1 : 0);
        }

        public SchemaEvent GetScalarCopy(
            bool includeStandardProperties,
            int refDepth,
            int childDepth)
        {
            // Starts a new ModelInstanceCache, so copies made by separate calls never share nested
            // instances.
            return GetScalarCopy(
                new ModelInstanceCache(),
                includeStandardProperties,
                refDepth,
                childDepth);
        }

        internal SchemaEvent GetScalarCopy(
            ModelInstanceCache instanceCache,
            bool includeStandardProperties,
            int refDepth,
            int childDepth,
            SchemaEvent target = null
        )
        {
            // With no target, a new SchemaEvent holding constructor defaults receives the values.
            // With a target, that target's own ID, dates and user name are kept when
            // includeStandardProperties is false.
            var result = target ?? new SchemaEvent();

            // The ID, both dates and ModifiedByUserName are copied only on request, so a default
            // copy into a new object keeps an empty Guid ID.
            if (includeStandardProperties)
            {
                result.ID = this.ID;
                result.CreatedDate = this.CreatedDate;
                result.ModifiedDate = this.ModifiedDate;
                result.ModifiedByUserName = this.ModifiedByUserName;

            }
            result.TimeZone = this.TimeZone;
            result.DaylightSavingTime = this.DaylightSavingTime;
            result.StartDate = this.StartDate;
            result.ExpirationDate = this.ExpirationDate;
            result.SchemaFilterDescription = this.SchemaFilterDescription;
            result.IncrementDescription = this.IncrementDescription;
            result.IncrementOption = this.IncrementOption;
            result.Name = this.Name;
            result.Enabled = this.Enabled;
            result.EventType = this.EventType;
            // Trace with refDepth 1: the nested GetScalarCopy on Operational receives refDepth 0.
            // With refDepth 0 here, all four references are set to null without touching
            // instanceCache. The same instanceCache and an unchanged childDepth go into every
            // nested copy, and dst is the target that GetOrAdd hands to the lambda.
            result.Operational = refDepth != 0 ? instanceCache.GetOrAdd(this.Operational, dst => this.Operational?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null;
            result.ReloadTask = refDepth != 0 ? instanceCache.GetOrAdd(this.ReloadTask, dst => this.ReloadTask?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null;
            result.UserSyncTask = refDepth != 0 ? instanceCache.GetOrAdd(this.UserSyncTask, dst => this.UserSyncTask?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null;
            result.ExternalProgramTask = refDepth != 0 ? instanceCache.GetOrAdd(this.ExternalProgramTask, dst => this.ExternalProgramTask?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null;
            return result;
        }

        /// <summary>
        /// GetFullCopy
        /// </summary>
        /// <returns>
        /// SchemaEvent deep copy model object (ready for serialization)
        /// </returns>
        public SchemaEvent GetFullCopy()
        {
            // Unlike GetScalarCopy, this includes all standard properties and Privileges. The
            // reference properties get the same objects this instance holds, not copies made
            // through GetScalarCopy.
            SchemaEvent r = new SchemaEvent();

            r.ID = this.ID;
            r.CreatedDate = this.CreatedDate;
            r.ModifiedDate = this.ModifiedDate;
            r.ModifiedByUserName = this.ModifiedByUserName;
            r.TimeZone = this.TimeZone;
            r.DaylightSavingTime = this.DaylightSavingTime;
            r.StartDate = this.StartDate;
            r.ExpirationDate = this.ExpirationDate;
            r.SchemaFilterDescription = this.SchemaFilterDescription;
            r.IncrementDescription = this.IncrementDescription;
            r.IncrementOption = this.IncrementOption;
            r.Operational = this.Operational;
            r.Name = this.Name;
            r.Enabled = this.Enabled;
            r.EventType = this.EventType;
            r.ReloadTask = this.ReloadTask;
            r.UserSyncTask = this.UserSyncTask;
            r.ExternalProgramTask = this.ExternalProgramTask;
            r.Privileges = this.Privileges;
            return r;
        }

        public SchemaEvent ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // An instance that is already immutable is returned as is, and is not rebound to the
            // given cache.
            if (innerObj.Immutable)
            {
                return this;
            }

            // A cache must come from the argument or from the current inner object, and the
            // argument wins when both are present. With neither, it throws the exception built by
            // InMemoryMissingCacheObjectException.
            if (cache == null && _cache == null)
            {
                throw InMemoryMissingCacheObjectException(nameof(SchemaEvent));
            }

            var result = new SchemaEvent();
            result.innerObj = new InnerSchemaEvent();
            result.innerObj._cache = cache != null ? cache : _cache;

            // Standard properties go through the public setters, which write directly because
            // result.innerObj is not yet flagged immutable. The remaining fields are written
            // straight into result.innerObj.
            result.ID = this.ID;
            result.CreatedDate = this.CreatedDate;
            result.ModifiedDate = this.ModifiedDate;
            result.ModifiedByUserName = this.ModifiedByUserName;
            result.innerObj.TimeZone = this.TimeZone;
            result.innerObj.DaylightSavingTime = this.DaylightSavingTime;
            result.innerObj.StartDate = this.StartDate;
            result.innerObj.ExpirationDate = this.ExpirationDate;
            result.innerObj.SchemaFilterDescription = this.SchemaFilterDescription;
            result.innerObj.IncrementDescription = this.IncrementDescription;
            result.innerObj.IncrementOption = this.IncrementOption;
            // References are kept as IDs only: the result's inner object gets OperationalId and
            // the other ID fields, not the referenced objects. A null reference leaves its ID at
            // the inner object's default.
            if (!innerObj.Immutable)
            {
                if (this.Operational != null) result.innerObj.OperationalId = this.Operational.ID;
            }
            else
            {
                result.innerObj.OperationalId = innerObj.OperationalId;
            }
            result.innerObj.Name = this.Name;
            result.innerObj.Enabled = this.Enabled;
            result.innerObj.EventType = this.EventType;
            if (!innerObj.Immutable)
            {
                if (this.ReloadTask != null) result.innerObj.ReloadTaskId = this.ReloadTask.ID;
            }
            else
            {
                result.innerObj.ReloadTaskId = innerObj.ReloadTaskId;
            }
            if (!innerObj.Immutable)
            {
                if (this.UserSyncTask != null) result.innerObj.UserSyncTaskId = this.UserSyncTask.ID;
            }
            else
            {
                result.innerObj.UserSyncTaskId = innerObj.UserSyncTaskId;
            }
            if (!innerObj.Immutable)
            {
                if (this.ExternalProgramTask != null) result.innerObj.ExternalProgramTaskId = this.ExternalProgramTask.ID;
            }
            else
            {
                result.innerObj.ExternalProgramTaskId = innerObj.ExternalProgramTaskId;
            }
            // Set last because setting the flag earlier would make the setters above swap
            // result.innerObj for the ToMutable result, losing the cache assignment made on the
            // original inner object.
            result.innerObj.Immutable = true;
            return result;
        }

        public SchemaEvent ToMutable()
        {
            if (!innerObj.Immutable)
            {
                return this;
            }
            // The object initializer runs after the parameterless constructor, so the defaults
            // that constructor writes into a fresh inner object are discarded when innerObj is
            // replaced.
            return new SchemaEvent()
            {
                innerObj = innerObj.ToMutable()
            };
        }

        public SchemaEvent GetCopyFromCache()
        {
            // The new wrapper shares this instance's inner object, including its immutable flag
            // and cache. A later setter call on the wrapper replaces only the wrapper's own
            // innerObj reference while that shared object is immutable.
            return new SchemaEvent()
            {
                innerObj = innerObj
            };
        }

        public void CopyNavigationalProperties(object source)
        {
            // Returns at once on null. For any other object the cast throws InvalidCastException
            // unless the object is a SchemaEvent.
            if (source == null)
            {
                return;
            }

            SchemaEvent s = (SchemaEvent)source;
        }

        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Only an immutable, cache-bound instance may sync, and the cache is read through the
            // inner object; each missing condition throws a plain Exception.
            if (!innerObj.Immutable)
            {
                throw new Exception("Invalid operation. SyncRelatedCache for SchemaEvent is only for cached objects.");
            }
            if (_cache == null)
            {
                throw new Exception("Object not in cache.");
            }
            // Each related object is looked up in the same cache by its stored ID. A related
            // object that is not in the cache is skipped without error, so its reverse list is
            // never touched.
            var operational = _cache.Get<SchemaEventOperational>(innerObj.OperationalId);
            if (operational != null)
            {
                // Sync action types other than Add and Delete leave the reverse lists unchanged.
                if (syncActionType == SyncActionType.Add)
                {
                    operational.SchemaEventsIdsAddId(this.ID);
                }
                else if (syncActionType == SyncActionType.Delete)
                {
                    operational.SchemaEventsIdsDeleteId(this.ID);
                }
            }
            // The reload task gets the same add-or-remove step on its list of SchemaEvent IDs, and
            // so do the user sync and external program tasks below.
            var reloadTask = _cache.Get<ReloadTask>(innerObj.ReloadTaskId);
            if (reloadTask != null)
            {
                if (syncActionType == SyncActionType.Add)
                {
                    reloadTask.SchemaEventsIdsAddId(this.ID);
                }
                else if (syncActionType == SyncActionType.Delete)
                {
                    reloadTask.SchemaEventsIdsDeleteId(this.ID);
                }
            }
            var userSyncTask = _cache.Get<UserSyncTask>(innerObj.UserSyncTaskId);
            if (userSyncTask != null)
            {
                if (syncActionType == SyncActionType.Add)
                {
                    userSyncTask.SchemaEventsIdsAddId(this.ID);
                }
                else if (syncActionType == SyncActionType.Delete)
                {
                    userSyncTask.SchemaEventsIdsDeleteId(this.ID);
                }
            }
            var externalProgramTask = _cache.Get<ExternalProgramTask>(innerObj.ExternalProgramTaskId);
            if (externalProgramTask != null)
            {
                if (syncActionType == SyncActionType.Add)
                {
                    externalProgramTask.SchemaEventsIdsAddId(this.ID);
                }
                else if (syncActionType == SyncActionType.Delete)
                {
                    externalProgramTask.SchemaEventsIdsDeleteId(this.ID);
                }
            }
        }

        /// <summary>
        /// Has an empty body, so any call leaves the cache and the given objects unchanged.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }

        public override Guid GetRelatedObjectID(string propertyName)
        {
            // Matches propertyName case-sensitively against the four reference property names. An
            // unknown name and an unset reference both fall through to Guid.Empty.
            switch (propertyName)
            {
                case nameof(Operational):
                    if (Operational != null)
                    {
                        return Operational.ID;
                    }
                    break;
                case nameof(ReloadTask):
                    if (this.ReloadTask != null)
                    {
                        return this.ReloadTask.ID;
                    }
                    break;
                case nameof(UserSyncTask):
                    if (this.UserSyncTask != null)
                    {
                        return this.UserSyncTask.ID;
                    }
                    break;
                case nameof(ExternalProgramTask):
                    if (this.ExternalProgramTask != null)
                    {
                        return this.ExternalProgramTask.ID;
                    }
                    break;
                default:
                    break;
            }
            return Guid.Empty;
        }

        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // Returns a new, empty list on each call, so callers can change it without affecting
            // this instance.
            return new List<Tuple<Type, Guid>>();
        }

        public override IDictionary<string, string> GetPropertyValues()
        {
            // Dates use the custom format yyyyMMddTHHmmss.ffffff, with T and the dot written
            // literally, giving a four-digit year down to six fractional-second digits. Null
            // strings become empty, Enabled gives True or False, and each reference is given by
            // its ID or as empty. DaylightSavingTime, IncrementOption and EventType are not
            // included.
            var dict = new Dictionary<string, string>();
            dict.Add("ID", this.ID.ToString());
            dict.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            dict.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            dict.Add("ModifiedByUserName", this.ModifiedByUserName ?? string.Empty);
            dict.Add("TimeZone", this.TimeZone ?? string.Empty);
            dict.Add("StartDate", this.StartDate.ToString("yyyyMMddTHHmmss.ffffff"));
            dict.Add("ExpirationDate", this.ExpirationDate.ToString("yyyyMMddTHHmmss.ffffff"));
            // Both the SchemaFilterDescription and SchemaFilterDescriptionString keys are filled
            // from SchemaFilterDescriptionString rather than from the array property.
            dict.Add("SchemaFilterDescription", this.SchemaFilterDescriptionString ?? string.Empty);
            dict.Add("SchemaFilterDescriptionString", this.SchemaFilterDescriptionString ?? string.Empty);
            dict.Add("IncrementDescription", this.IncrementDescription ?? string.Empty);
            dict.Add("Name", this.Name ?? string.Empty);
            dict.Add("Enabled", this.Enabled.ToString());
            dict.Add("Operational.ID", (this.Operational != null ? this.Operational.ID.ToString() : string.Empty));
            dict.Add("ReloadTask.ID", (this.ReloadTask != null ? this.ReloadTask.ID.ToString() : string.Empty));
            dict.Add("UserSyncTask.ID", (this.UserSyncTask != null ? this.UserSyncTask.ID.ToString() : string.Empty));
            dict.Add("ExternalProgramTask.ID", (this.ExternalProgramTask != null ? this.ExternalProgramTask.ID.ToString() : string.Empty));

            return dict;
        }

        public override Guid GetSingleReferenceID(string referenceName)
        {
            // Uses an ordinal, case-sensitive comparison. A null referenceName throws
            // NullReferenceException, and an unknown name or unset reference returns Guid.Empty.
            if (referenceName.Equals("Operational") && this.Operational != null)
            {
                return this.Operational.ID;
            }
            if (referenceName.Equals("ReloadTask") && this.ReloadTask != null)
            {
                return this.ReloadTask.ID;
            }
            if (referenceName.Equals("UserSyncTask") && this.UserSyncTask != null)
            {
                return this.UserSyncTask.ID;
            }
            if (referenceName.Equals("ExternalProgramTask") && this.ExternalProgramTask != null)
            {
                return this.ExternalProgramTask.ID;
            }
            return Guid.Empty;
        }
        public override void Init(bool initOptional)
        {
            // no-op
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// Compares all fields of the classes for equality.
        /// </summary>
        /// <param name="obj">Object to compare to.</param>
        /// <returns>true, if all fields are equal. False otherwise.</returns>
        public override bool Equals(object obj)
        {
            // Returns false for null or for any object that is not a SchemaEvent. Strings compare
            // with ordinal string.Equals, and two nulls count as equal. The references,
            // SchemaFilterDescription and SchemaFilterDescriptionString are not compared in this
            // override.
            var other = obj as SchemaEvent;

            return other != null 
                && base.Equals(other) 
                && (this.TimeZone == null ? other.TimeZone == null : this.TimeZone.Equals(other.TimeZone))
                && this.DaylightSavingTime.Equals(other.DaylightSavingTime)
                && this.StartDate.Equals(other.StartDate)
                && this.ExpirationDate.Equals(other.ExpirationDate)
                && (this.IncrementDescription == null ? other.IncrementDescription == null : this.IncrementDescription.Equals(other.IncrementDescription))
                && this.IncrementOption.Equals(other.IncrementOption)
                && (this.Name == null ? other.Name == null : this.Name.Equals(other.Name))
                && this.Enabled.Equals(other.Enabled)
                && this.EventType.Equals(other.EventType)
                ;
        }

        /// <summary>
        /// Calculates the hashcode of the class instance.
        /// </summary>
        /// <returns>
        /// Calculated by combining the field hashcodes with XOR.
        /// </returns>
        public override int GetHashCode()
        {
            // Because * binds tighter than ^, each field hash is multiplied by 397 before the XOR;
            // for example, Enabled set to true contributes 1 * 397 = 397. Products wrap on
            // overflow in the default unchecked context. The fields match those in Equals, so
            // equal instances give equal hashes as long as the base class pairs its own two
            // methods the same way.
            return base.GetHashCode()
                ^ (this.TimeZone != null ? this.TimeZone.GetHashCode() : 0) * 397
                ^ this.DaylightSavingTime.GetHashCode() * 397
                ^ this.StartDate.GetHashCode() * 397
                ^ this.ExpirationDate.GetHashCode() * 397
                ^ (this.IncrementDescription != null ? this.IncrementDescription.GetHashCode() : 0) * 397
                ^ this.IncrementOption.GetHashCode() * 397
                ^ (this.Name != null ? this.Name.GetHashCode() : 0) * 397
                ^ this.Enabled.GetHashCode() * 397
                ^ this.EventType.GetHashCode() * 397
                ;
        }

        /// <summary>
        /// Validate this SchemaEvent.
        /// </summary>
        /// <param name="validator">
        /// SchemaEvent validator (use this to check validity of the business object).
        /// </param>
        /// <param name="operation">
        /// The operation.
        /// </param>
        /// <param name="brokenRules">
        /// List of broken rules
        /// </param>
        /// <returns>
        /// bool that is True if given SchemaEvent is valid; otherwise - False.
        /// </returns>
        public bool Validate(IValidator<SchemaEvent> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            if (validator == null)
            {
                // A null validator throws ArgumentNullException before anything else runs;
                // otherwise the result and brokenRules come straight from validator.IsValid.
                throw new ArgumentNullException("validator");
            }

            return validator.IsValid(this, operation, out brokenRules);
        }

        /// <summary>
        /// Generate a new unique id
        /// </summary>
        public override void Identify()
        {
            // Generating the ID is left entirely to the base class; this class adds no steps of
            // its own.
            base.Identify();
        }

        /// <summary>
        /// Modifies the date.
        /// </summary>
        /// <param name='modifyDate'>
        /// Modifies Modified Date
        /// </param>
        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            // Passes both the date and the flag that picks which date to change to the base class.
            // The default flag targets ModifiedDate.
            base.ModifyDate(modifyDate, modifyDateFlag);
        }

        /// <summary>
        /// Modifies the Modified By User Name.
        /// </summary>
        /// <param name='modifiedByUserName'>
        /// Modified By User Name.
        /// </param>
        public override void ModifyUserName(string modifiedByUserName)
        {
            // Setting the user name is left entirely to the base class.
            base.ModifyUserName(modifiedByUserName);
        }

        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            // Lower-cases the name with the invariant culture, so ReloadTask and RELOADTASK both
            // match, and unknown names are ignored. The cast throws InvalidCastException for an
            // object of the wrong type, while null passes the cast and clears the reference.
            switch (propertyName.ToLower(CultureInfo.InvariantCulture))
            {
                case "operational":
                    this.Operational = (SchemaEventOperational)singleChildOrRef;
                    break;
                case "reloadtask":
                    this.ReloadTask = (ReloadTask)singleChildOrRef;
                    break;
                case "usersynctask":
                    this.UserSyncTask = (UserSyncTask)singleChildOrRef;
                    break;
                case "externalprogramtask":
                    this.ExternalProgramTask = (ExternalProgramTask)singleChildOrRef;
                    break;
                default:
                    break;
            }
        }
    }
}
