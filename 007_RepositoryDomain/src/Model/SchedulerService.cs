/*
 * Implements a repository entity that keeps all of its state in an inner object and forwards every
 * property to it. Each property setter first creates the inner object if it is missing, or swaps
 * an immutable one for the result of its ToMutable, so the write never lands on the immutable
 * inner object. ToImmutable builds the cached form, in which related objects are held only as ID
 * lists; SyncRelatedCache then uses those IDs to update the back-references that child, parent and
 * tag objects keep in the same cache. CacheChildRelation adds, updates or removes the owned
 * children (CustomProperties and Settings) in a given cache. GetScalarCopy produces depth-limited
 * copies, and Identify, ModifyDate and ModifyUserName pass their change on to the same owned
 * children.
 */
using System;
using Repository.Domain.Attributes;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Repository.Domain.Validation;
using System.Linq;
using System.Collections.Generic;
using Repository.Domain.Model.Interfaces;
using System.ComponentModel;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using System.Globalization;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repository.Domain.Model
{
    /// <summary>
    /// The permitted security actions are the bitwise OR of Read, Update and Delete, cast to long.
    /// </summary>
    [DataContract]
    [Resource(Name = "SchedulerService", FullName = "SchedulerService", Operations = Operations.All)]
    [AllowedSecurityActions((long)(SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete))]
    public class SchedulerService : AbstractRepositoryRootObject, ICopyable<SchedulerService>, IValidatable<SchedulerService>, global::Repository.Domain.Model.Interfaces.ICustomPropertiesObject, ICustomPropertyResourceObject, IRebuildableEntity
    {
        #region scalar properties

        /// <summary>
        /// Holds every value of this entity; getters read it without a null check, so each
        /// constructor creates it. Its Immutable flag decides whether a setter must first swap it
        /// for a mutable one.
        /// </summary>
        private InnerSchedulerService innerObj;

        /// <summary>
        /// Gets or sets cache level object.
        /// </summary>
        private ICachedEntity _cache
        {
            // The cache reference lives on the inner object, so wrappers that share one inner
            // object, as GetCopyFromCache creates, also share the cache.
            get { return this.innerObj._cache; }
            set { this.innerObj._cache = value; }
        }

        /// <summary>
        /// Checks if the current object instance is mutable and throws exception if not.
        /// </summary>
        public void CheckIsMutable()
        {
            // Dereferences innerObj directly, so a null inner object gives a
            // NullReferenceException rather than this message. The property setters do not call
            // this check; they swap to a mutable inner object instead.
            if (this.innerObj.Immutable)
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }
        /// <summary>
        /// Gets a unique identifier of the ExtendedFramework data object. 
        /// </summary>
        [Key]
        [InCondensed]
        [StandardProperty]
        [DataMember(Name = "id")]
        public override Guid ID
        {
            get
            {
                // No null check; the parameterless constructor, which the other constructors chain
                // to, always sets innerObj.
                return innerObj.ID;
            }

            set
            {
                // Creates the inner object when it is missing, then replaces an immutable one with
                // the result of its ToMutable. Other wrappers that hold the old inner object keep
                // seeing the old values.
                if (this.innerObj == null) this.innerObj = new InnerSchedulerService();
                if (this.innerObj.Immutable) this.innerObj = this.innerObj.ToMutable();
                this.innerObj.ID = value;
            }
        }

        /// <summary>
        /// Gets a creation date of entity object. 
        /// </summary>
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
                // Same create-then-swap steps as the ID setter.
                if (this.innerObj == null) this.innerObj = new InnerSchedulerService();
                if (this.innerObj.Immutable) this.innerObj = this.innerObj.ToMutable();
                this.innerObj.CreatedDate = value;
            }
        }

        /// <summary>
        /// Gets a last modification date of entity object. 
        /// </summary>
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
                // Same create-then-swap steps as the ID setter.
                if (this.innerObj == null) this.innerObj = new InnerSchedulerService();
                if (this.innerObj.Immutable) this.innerObj = this.innerObj.ToMutable();
                this.innerObj.ModifiedDate = value;
            }
        }

        /// <summary>
        /// Gets an user identifier of an user who has modified the object being saved last. 
        /// </summary>
        [Required]
        [StandardProperty]
        [MaxLength]
        [DataMember(Name = "modifiedByUserName")]
        [DefaultValue("")]
        public override String ModifiedByUserName
        {
            get
            {
                return innerObj.ModifiedByUserName;
            }

            set
            {
                // Same create-then-swap steps as the ID setter.
                if (this.innerObj == null) this.innerObj = new InnerSchedulerService();
                if (this.innerObj.Immutable) this.innerObj = this.innerObj.ToMutable();
                this.innerObj.ModifiedByUserName = value;
            }
        }

        #endregion

        #region Non-Scalar properties

        #region CustomPropertiesIds
        /// <summary>
        /// Adds the id of the Child object with type CustomProperty to InnerObject list.
        /// </summary>
        public void CustomPropertiesIdsAddId(Guid id)
        {
            // Unlike the property setters, these ID-list helpers call the current inner object as
            // it is, with no swap out of the immutable state.
            innerObj.CustomPropertiesIdsAddId(id);
        }

        /// <summary>
        /// Deletes the id of the Child object with type CustomProperty from InnerObject list.
        /// </summary>
        public void CustomPropertiesIdsDeleteId(Guid id)
        {
            innerObj.CustomPropertiesIdsDeleteId(id);
        }
        #endregion

        #region CustomProperties

        /// <summary>
        /// Gets or sets the List of Child High Level Object type of CustomProperty aggregated by the current object.
        /// </summary>
        [Child]
        [DataMember(Name = "customProperties")]
        public virtual List<CustomPropertyValue> CustomProperties
        {
            get
            {
                // Returns the inner object's own list, so items that callers add or remove change
                // this entity directly.
                return innerObj.CustomProperties;
            }

            set
            {
                // Replaces the whole list reference; the create-then-swap steps match the ID
                // setter.
                if (this.innerObj == null) this.innerObj = new InnerSchedulerService();
                if (this.innerObj.Immutable) this.innerObj = this.innerObj.ToMutable();
                this.innerObj.CustomProperties = value;
            }
        }

        #endregion

        #region ServerNodeConfigurationId

        /// <summary>
        /// Sets the id of ServerNodeConfiguration object to InnerObject property.
        /// </summary>
        public void ServerNodeConfigurationIdSetId(Guid id)
        {
            // Forwards to the current inner object without checking Immutable.
            innerObj.ServerNodeConfigurationIdSetId(id);
        }
        #endregion

        #region ServerNodeConfiguration

        /// <summary>
        /// Gets or sets the ServerNodeConfiguration object referenced by the current object.
        /// </summary>
        [Reference]
        [DataMember(Name = "serverNodeConfiguration")]

        public virtual ServerNodeConfiguration ServerNodeConfiguration
        {
            get
            {
                return innerObj.ServerNodeConfiguration;
            }

            set
            {
                // Same create-then-swap steps as the ID setter; a null value is stored as given.
                if (this.innerObj == null) this.innerObj = new InnerSchedulerService();
                if (this.innerObj.Immutable) this.innerObj = this.innerObj.ToMutable();
                this.innerObj.ServerNodeConfiguration = value;
            }
        }

        #endregion

        #region SettingsId

        /// <summary>
        /// Sets the id of Settings object to InnerObject property.
        /// </summary>
        public void SettingsIdSetId(Guid id)
        {
            innerObj.SettingsIdSetId(id);
        }
        #endregion

        #region Settings

        /// <summary>
        /// Gets or sets the Settings object child object aggregated by the current object.
        /// </summary>
        [Child]
        [DataMember(Name = "settings")]
        public virtual SchedulerServiceSettings Settings
        {
            get
            {
                return innerObj.Settings;
            }

            set
            {
                if (this.innerObj == null) this.innerObj = new InnerSchedulerService();
                if (this.innerObj.Immutable) this.innerObj = this.innerObj.ToMutable();
                // Same create-then-swap steps as the ID setter.
                this.innerObj.Settings = value;
            }
        }

        #endregion

        #region TagsIds
        /// <summary>
        /// Adds the id of the Reference object with type Tag to InnerObject list.
        /// </summary>
        public void TagsIdsAddId(Guid id)
        {
            innerObj.TagsIdsAddId(id);
        }

        /// <summary>
        /// Deletes the id of the Reference object with type Tag from InnerObject list.
        /// </summary>
        public void TagsIdsDeleteId(Guid id)
        {
            innerObj.TagsIdsDeleteId(id);
        }
        #endregion

        #region Tags 

        /// <summary>
        /// Gets or sets the List of Reference Tag objects referenced by the current object.
        /// </summary>
        [Reference]
        [IsOptional]
        [DataMember(Name = "tags")]

        public virtual List<Tag> Tags
        {
            get
            {
                // Returns the inner object's live list of referenced tags.
                return innerObj.Tags;
            }

            set
            {
                if (this.innerObj == null) this.innerObj = new InnerSchedulerService();
                if (this.innerObj.Immutable) this.innerObj = this.innerObj.ToMutable();
                this.innerObj.Tags = value;
            }
        }

        #endregion

        #region ExecutionSessions 

        /// <summary>
        /// Gets or sets the List of Parent ExecutionSession objects aggregated by the current object.
        /// </summary>
        [Navigational]

        public virtual List<ExecutionSession> ExecutionSessions
        {
            get
            {
                // This navigational list is reset to an empty list by GetScalarCopy, and
                // ToImmutable reduces it to IDs only when includeNavigational is true.
                return innerObj.ExecutionSessions;
            }

            set
            {
                if (this.innerObj == null) this.innerObj = new InnerSchedulerService();
                if (this.innerObj.Immutable) this.innerObj = this.innerObj.ToMutable();
                this.innerObj.ExecutionSessions = value;
            }
        }

        #region ExecutionSessionsIdsAddId

        public void ExecutionSessionsIdsAddId(Guid id)
        {
            // Forwards to the current inner object without checking Immutable.
            innerObj.ExecutionSessionsIdsAddId(id);
        }

        #endregion

        #region ExecutionSessionsIdsDeleteId

        public void ExecutionSessionsIdsDeleteId(Guid id)
        {
            innerObj.ExecutionSessionsIdsDeleteId(id);
        }

        #endregion

        #endregion



        #endregion

        #region Constructors

        /// <summary>
        /// Each default goes through its property setter, so the values land in the new mutable
        /// inner object. The dates use the same SQL minimum that the DefaultValue attributes name.
        /// ServerNodeConfiguration and Settings are not assigned here; Init is what creates
        /// Settings.
        /// </summary>
        public SchedulerService()
        {
            innerObj = new InnerSchedulerService();
            ID = default(System.Guid);
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            CustomProperties = new List<CustomPropertyValue>();
            Tags = new List<Tag>();
            ExecutionSessions = new List<ExecutionSession>();
        }

        /// <summary>
        /// This constructor should provide a deep copy of the provided <paramref name="repositoryObject"/>.
        /// </summary>
        /// <param name="repositoryObject">source object to copy from</param>
        public SchedulerService(IRepositoryObject repositoryObject) : this(false)
        {
            // Copy runs on the instance built by the bool constructor, so a fresh Settings object
            // from Init already exists before copying starts.
            this.Copy(repositoryObject, this);
        }

        /// <summary>
        /// This constructor should create a minimal access instance of type SchedulerService
        /// </summary>
        /// <param name="populateExtensively"></param>
        public SchedulerService(bool populateExtensively) : this()
        {
            // Init(false) replaces Settings with a new SchedulerServiceSettings. With false the
            // object stops here with empty lists; with true it gets one CustomPropertyValue (also
            // built extensively), a new ServerNodeConfiguration and one Tag, while
            // ExecutionSessions stays empty.
            this.Init(false);
            if (!populateExtensively)
                return;
            this.CustomProperties.Add(new CustomPropertyValue(populateExtensively));
            this.ServerNodeConfiguration = new ServerNodeConfiguration();
            this.Tags.Add(new Tag());
        }

        #endregion


        #region Copy methods

        /// <summary>
        /// Copies object's member properties from <paramref name="source"/> entity object to the instance on which the method is called.
        /// </summary>
        /// <param name="source">Source entity object to copy from.</param>
        /// <param name="includeStandardProperties">Includes root object standard properties in copy logic by default false</param>
        /// <param name="includeRefsAndChildren">Includes refs and children in copy logic by default false</param>
        public void CopyFrom(SchedulerService source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // The direction is reversed: source copies into this instance as the target. A depth
            // of -1 never reaches 0, because each level only checks for zero and then subtracts
            // one, so the whole graph is copied; 0 leaves references null and child lists empty.
            // With both flags false, the target's ServerNodeConfiguration and Settings become null
            // and its Tags and CustomProperties become empty.
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        /// <summary>
        /// Gets the current object instance with scalar properties only. Optionally copies the standard properties from current instance and/or copiest the referenced and/or children objects.
        /// </summary>
        /// <param name="includeStandardProperties">If set to true the instance will get copies of standard properties, otherwise standard properties will be defaults in returned copy.</param>
        /// <param name="includeRefsAndChildren">If set to true the instance will get copies of all object referenced and aggregated object tree, otherwise the object references and child objects will be null in returned copy.</param>
        /// <returns>A copy of current object. If both includeStandardProperties and includeRefsAndChildren parameters are true considered as a deep copy.</returns>
        public SchedulerService GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Maps each flag to a depth: true gives -1 (unlimited), false gives 0 (none).
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public SchedulerService GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            // A new ModelInstanceCache per top-level call, so a reference object met more than
            // once in one copy is copied once and shared through GetOrAdd.
            return this.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
        }

        internal SchedulerService GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, SchedulerService target = null)
        {
            // A supplied target is filled in place; otherwise a new instance is built with the
            // constructor defaults.
            SchedulerService schedulerService = target ?? new SchedulerService();

            // Without this flag a new copy keeps the constructor defaults (empty ID, SQL minimum
            // dates, empty name), and a supplied target keeps its own standard values.
            if (includeStandardProperties)
            {
                schedulerService.ID = this.ID;
                schedulerService.CreatedDate = this.CreatedDate;
                schedulerService.ModifiedDate = this.ModifiedDate;
                schedulerService.ModifiedByUserName = this.ModifiedByUserName;
            }
            // At refDepth 0 the reference is null. Otherwise it is fetched from or added to the
            // instance cache, copied with refDepth lowered by one and childDepth unchanged. For
            // example, refDepth 1 copies ServerNodeConfiguration at refDepth 0, so that copy's own
            // references come out null.
            schedulerService.ServerNodeConfiguration =
                refDepth == 0 ? null : instanceCache.GetOrAdd(this.ServerNodeConfiguration, dst => this.ServerNodeConfiguration?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));
            {
                var tmp = schedulerService;
                // Each tag goes through the instance cache, so a tag also reached from elsewhere
                // in the same copy resolves to one instance.
                tmp.Tags = refDepth == 0 ? null :Tags?.Select(src => instanceCache.GetOrAdd(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst))).ToList();
                // A null result, at depth 0 or from a null source list, becomes an empty list, so
                // Tags is never null after a copy, unlike the single references.
                if (tmp.Tags == null)
                    tmp.Tags = new List<Tag>();
            }
            {
                var tmp = schedulerService;
                // Children bypass the instance cache and are always copied anew, with childDepth
                // lowered by one and refDepth passed on unchanged.
                tmp.CustomProperties = childDepth == 0 ? null : CustomProperties?.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1, null)).ToList();
                if (tmp.CustomProperties == null)
                    tmp.CustomProperties = new List<CustomPropertyValue>();
            }
            // Same child rule as CustomProperties, but a null result stays null here rather than
            // becoming an empty object.
            schedulerService.Settings = childDepth == 0 ? null : Settings?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1, null);


            // The navigational list is never copied at any depth; the copy always starts with an
            // empty one.
            schedulerService.ExecutionSessions = new List<ExecutionSession>();

            return schedulerService;
        }

        /// <summary>
        /// Gets object instance with the references and children of the current object.
        /// </summary>
        /// <returns>A copy of current object with its references and children.</returns>
        public SchedulerService GetFullCopy()
        {
            // The parameterless constructor does not call Init, so no Settings object is created
            // here before the source's is assigned.
            var schedulerService = new SchedulerService
            {
                ID = ID,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ModifiedByUserName = ModifiedByUserName,
            };
            // The lists are new, but they hold the same element instances as the source.
            // ServerNodeConfiguration, Settings and the ExecutionSessions list itself are shared
            // by reference, not copied.
            schedulerService.CustomProperties.AddRange(this.CustomProperties);
            schedulerService.ServerNodeConfiguration = this.ServerNodeConfiguration;
            schedulerService.Settings = this.Settings;
            schedulerService.Tags.AddRange(this.Tags);
            schedulerService.ExecutionSessions = this.ExecutionSessions;

            // Privileges comes from the base type and is carried across so the copy has the same
            // access data.
            schedulerService.Privileges = this.Privileges;

            return schedulerService;
        }

        #endregion


        #region implicit object methods


        #region public SchedulerService ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        /// <summary>
        /// Returns a new instance of the entity with inner object Immutable property set to true. For internal use only. 
        /// </summary>
        public SchedulerService ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // An instance that is already immutable is returned unchanged, and the cache argument
            // is ignored in that case.
            if (this.innerObj.Immutable)
                return this;
            // A cache must be available, either passed in or already attached; a passed cache
            // takes precedence.
            if (cache == null && this._cache == null)
                throw InMemoryMissingCacheObjectException("SchedulerService");
            SchedulerService schedulerService = new SchedulerService();
            // The inner object made by the constructor is replaced by a fresh one that gets the
            // chosen cache.
            schedulerService.innerObj = new InnerSchedulerService();
            schedulerService.innerObj._cache = cache != null ? cache : this._cache;
            // These setters run while the new inner object is still mutable, so no swap happens;
            // the flag is set only at the end.
            schedulerService.ID = this.ID;
            schedulerService.CreatedDate = this.CreatedDate;
            schedulerService.ModifiedDate = this.ModifiedDate;
            schedulerService.ModifiedByUserName = this.ModifiedByUserName;
            schedulerService.innerObj.CustomPropertiesIds = new List<Guid>();

            // In the cached form related objects are kept only as IDs. A null CustomProperties
            // list gives an empty ID list, not null.
            if (innerObj.Immutable == false)
            {
                if (this.CustomProperties != null)
                    schedulerService.innerObj.CustomPropertiesIds.AddRange(this.CustomProperties.Select(x => x.ID));
            }
            else
            {
                schedulerService.innerObj.CustomPropertiesIds.AddRange(this.innerObj.CustomPropertiesIds);
            }
            
            if (innerObj.Immutable == false)
            {
                // With no ServerNodeConfiguration, the ID keeps the new inner object's default.
                if (this.ServerNodeConfiguration != null) schedulerService.innerObj.ServerNodeConfigurationId = this.ServerNodeConfiguration.ID;
            }
            else
            {
                schedulerService.innerObj.ServerNodeConfigurationId = this.innerObj.ServerNodeConfigurationId;
            }

            if (innerObj.Immutable == false)
            {
                // With no Settings, SettingsId keeps the new inner object's default.
                if (this.Settings != null) schedulerService.innerObj.SettingsId = this.Settings.ID;
            }
            else
            {
                schedulerService.innerObj.SettingsId = this.innerObj.SettingsId;
            }
            schedulerService.innerObj.TagsIds = new List<Guid>();

            if (innerObj.Immutable == false)
            {
                // Same ID reduction for tags; a null list gives an empty ID list.
                if (this.Tags != null)
                    schedulerService.innerObj.TagsIds.AddRange(this.Tags.Select(x => x.ID));
            }
            else
            {
                schedulerService.innerObj.TagsIds.AddRange(this.innerObj.TagsIds);
            }

            schedulerService.innerObj.ExecutionSessionsIds = new List<Guid>();
            // With includeNavigational false, the cached form gets an empty ExecutionSessionsIds
            // list.
            if (includeNavigational)
            {
                if (innerObj.Immutable == false)
                {
                    if (this.ExecutionSessions != null)
                        schedulerService.innerObj.ExecutionSessionsIds.AddRange(this.ExecutionSessions.Select(x => x.ID));
                }
                else
                {
                    schedulerService.innerObj.ExecutionSessionsIds.AddRange(this.innerObj.ExecutionSessionsIds);
                }
            }

            // Set last because every setter above checks this flag; if it were set earlier, the
            // next setter would swap the inner object for a mutable one.
            schedulerService.innerObj.Immutable = true;
            return schedulerService;
        }
        #endregion

        #region ToMutable
        /// <summary>
        /// Returns a new instance of the entity with inner object Immutable property set to false. For internal use only. 
        /// </summary>
        public SchedulerService ToMutable()
        {
            // A mutable instance is returned as is. Otherwise the new wrapper takes the inner
            // object's ToMutable result, and the original stays immutable.
            if (!innerObj.Immutable)
                return this;
            var ret = new SchedulerService();
            ret.innerObj = innerObj.ToMutable();
            return ret;
        }
        #endregion

        #region GetCopyFromCache
        /// <summary>
        /// Returns the entity with inner object being cloned. For internal use only. 
        /// </summary>
        public SchedulerService GetCopyFromCache()
        {
            // The new wrapper holds the same inner object reference as this one, so it shares its
            // immutable state and cache. A later setter swap on either wrapper leaves the other
            // untouched.
            return new SchedulerService()
            {
                innerObj = this.innerObj
            };
        }
        #endregion

        #region CopyNavigationalProperties
        /// <summary>
        /// Copies the private navigational properties from the cached instance. For internal use only. 
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            // Null is ignored. Any object that is not a SchedulerService fails the cast with
            // InvalidCastException.
            if (source == null)
                return;
            var src = (SchedulerService)source;

            // The list reference is shared with the source, not duplicated.
            this.ExecutionSessions = src.ExecutionSessions;
        }

        #endregion

        #region SyncRelatedCache

        /// <summary>
        /// Only valid for a cached, immutable instance with a cache attached, because it resolves
        /// related objects through the stored ID lists.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (!this.innerObj.Immutable)
                throw new Exception("Invalid operation. SyncRelatedCache for SchedulerService is only for cached objects.");

            if (this._cache == null)
                throw new Exception("Object not in cache.");

            // Children missing from the cache are skipped. Add points each child back to this ID;
            // Delete clears the pointer to Guid.Empty. Any other SyncActionType changes nothing.
            foreach (var childID in this.innerObj.CustomPropertiesIds)
            {
                var child = this._cache.Get<CustomPropertyValue>(childID);
                if (child == null) continue;
                switch (syncActionType)
                {
                    case SyncActionType.Add:
                        child.SchedulerServiceIdSetId(this.ID);
                        break;
                    case SyncActionType.Delete:
                        child.SchedulerServiceIdSetId(Guid.Empty);
                        break;
                }
            }
            
            {
                // The referenced configuration keeps a list of scheduler service IDs, so Add and
                // Delete change membership in that list rather than setting a single pointer.
                var parent = this._cache.Get<ServerNodeConfiguration>(this.innerObj.ServerNodeConfigurationId);
                if (parent != null) 
                {
                   switch (syncActionType)
                   {
                        case SyncActionType.Add:
                            parent.SchedulerServicesIdsAddId(this.ID);
                            break;
                        case SyncActionType.Delete:
                            parent.SchedulerServicesIdsDeleteId(this.ID);
                            break;
                   }
                }
            }
            {
                // Settings is a single owned child whose back-pointer is set to this ID or
                // cleared, as for CustomProperties.
                var target = this._cache.Get<SchedulerServiceSettings>(this.innerObj.SettingsId);
                if(target != null)
                {
                    switch (syncActionType)
                    {
                        case SyncActionType.Add:
                            target.SchedulerServiceIdSetId(this.ID);
                            break;
                        case SyncActionType.Delete:
                            target.SchedulerServiceIdSetId(Guid.Empty);
                            break;
                    }
                }
            }
            // Each tag keeps a list of scheduler service IDs, so one tag can be shared by many
            // services.
            foreach (var childID in this.innerObj.TagsIds)
            {
                var child = this._cache.Get<Tag>(childID);
                if (child == null) continue;
                switch (syncActionType)
                {
                    case SyncActionType.Add:
                    child.SchedulerServicesIdsAddId(this.ID);
                    break;
                    case SyncActionType.Delete:
                    child.SchedulerServicesIdsDeleteId(this.ID);
                    break;
                }
            }
        }
        #endregion

        #region CacheChildRelation

        /// <summary>
        /// Works on the cache passed in, not on this instance's attached cache, and on entityObject
        /// rather than this.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
            var schedulerService = (SchedulerService)entityObject;
            switch (syncActionType)
            {
            case SyncActionType.Add:
                // Add stores only children the cache does not already hold, so repeated adds do
                // not duplicate them.
                foreach (var currObj in schedulerService.CustomProperties)
                {
                    if (cache.Get<CustomPropertyValue>(currObj.ID) == null)
                        cache.Add<CustomPropertyValue>(currObj);
                }
                break;
            case SyncActionType.Update:
                {
                    var existingIds = new List<Guid>();
                    // Update writes every current child, then removes cached children that the
                    // stored version has but the current one lacks. For example, stored A, B, C
                    // and current A, C causes B to be deleted. With a null dbObject, no children
                    // are removed.
                    foreach (var currObj in schedulerService.CustomProperties)
                    {
                        cache.Update<CustomPropertyValue>(currObj);
                        existingIds.Add(currObj.ID);
                    }
                    if (dbObject != null)
                    {
                        var olds = ((SchedulerService)dbObject).CustomProperties.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList();
                        foreach (var id in olds)
                        {
                            cache.Delete<CustomPropertyValue>(id);
                        }
                    }
                }
                break;
            case SyncActionType.Delete:
                // Delete removes only children that are present in the cache.
                foreach (var currObj in schedulerService.CustomProperties)
                {
                    if (cache.Get<CustomPropertyValue>(currObj.ID) != null)
                        cache.Delete<CustomPropertyValue>(currObj.ID);
                }
                break;
            }



            // Settings follows the same pattern, except that Update only refreshes an existing
            // cache entry and never adds a missing one.
            if (syncActionType == SyncActionType.Add)
                if(schedulerService.Settings != null)
                    if (cache.Get<SchedulerServiceSettings>(schedulerService.Settings.ID) == null)
                        cache.Add<SchedulerServiceSettings>(schedulerService.Settings);

            if (syncActionType == SyncActionType.Update)
                if(schedulerService.Settings != null)
                    if (cache.Get<SchedulerServiceSettings>(schedulerService.Settings.ID) != null)
                        cache.Update<SchedulerServiceSettings>(schedulerService.Settings);

            if (syncActionType == SyncActionType.Delete)
                if(schedulerService.Settings != null)
                    if (cache.Get<SchedulerServiceSettings>(schedulerService.Settings.ID) != null)
                        cache.Delete<SchedulerServiceSettings>(schedulerService.Settings.ID);
        }
        #endregion

        #endregion

        #region GetRelatedObjectID

        ///<inheritdoc/>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            // Name matching is exact and case-sensitive, and covers only the single-valued
            // relations. An unknown name or a null relation gives Guid.Empty.
            switch (propertyName)
            {
            case "ServerNodeConfiguration": if(this.ServerNodeConfiguration != null) return this.ServerNodeConfiguration.ID; break;
            case "Settings": if(this.Settings != null) return this.Settings.ID; break;
            }

            return Guid.Empty;
        }
        #endregion // GetRelatedObjectID

        #region GetSecurityRelatedEntities
        /// <inheritdoc/>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // Only the CustomProperties children count as security-related entities; Settings,
            // tags and the configuration are not listed.
            var ret = new List<Tuple<Type, Guid>>();

            if (this.CustomProperties != null)
                ret.AddRange(this.CustomProperties.Select(x => new Tuple<Type, Guid>(typeof(CustomPropertyValue), x.ID)));
            return ret;
        }
        #endregion

        #region GetPropertyValues

        /// <summary>
        /// A method that is used by concurrency systems to precheck for object version change conflicts between InMemoryCache objects and current object.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            // Builds the snapshot compared against the cached version. Only the scalar values and
            // the ServerNodeConfiguration ID are included, so changes to Settings, tags or child
            // lists do not show up here.
            Dictionary<string, string> instanceProperties = new Dictionary<string, string>();

            instanceProperties.Add("ID", ID.ToString());
            // Dates use a fixed format down to microseconds, so two values compare equal only if
            // they match at that precision.
            instanceProperties.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            instanceProperties.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            instanceProperties.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
            // A missing reference is written as an empty string rather than an empty GUID.
            instanceProperties.Add("ServerNodeConfiguration.ID", this.ServerNodeConfiguration != null ? this.ServerNodeConfiguration.ID.ToString() : string.Empty);

            return instanceProperties;
        }

        public override Guid GetSingleReferenceID(string referenceName)
        {
            // Same case-sensitive matching as GetRelatedObjectID; a null referenceName throws
            // NullReferenceException.
            if (referenceName.Equals("ServerNodeConfiguration") && this.ServerNodeConfiguration != null)
                return this.ServerNodeConfiguration.ID;
            if (referenceName.Equals("Settings") && this.Settings != null)
                return this.Settings.ID;
            return Guid.Empty;
        }



        #endregion



        #region Other methods such as CustomInit and CopyNavigationalProperties

        /// <summary>
        /// initOptional is ignored. Each call replaces Settings with a new object, discarding any
        /// existing one.
        /// </summary>
        public override void Init(bool initOptional)
        {
            this.Settings = new SchedulerServiceSettings(false);
        }



        public override bool Equals(object obj)
        {
            // Any object that is not a SchedulerService, including null, compares unequal;
            // everything else is decided by the base type.
            SchedulerService result = obj as SchedulerService;
            return result != null && base.Equals(result);
        }

        public override int GetHashCode()
        {
            // Defers to the base type so that equal objects keep equal hash codes.
            return base.GetHashCode();
        }



        #endregion

        #region Validation

        ///<inheritdoc/>
        public bool Validate(IValidator<SchedulerService> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // A null validator throws; otherwise the result and the broken rules come straight
            // from the validator.
            if (validator == null)
                throw new ArgumentNullException("validator");
            return validator.IsValid(this, operation, out brokenRules);
        }
        #endregion
        
        #region Identify/Modify change methods


        public override void Identify()
        {
            // Runs the base step first, then the children. Settings is then given this entity's ID
            // as it stands after base.Identify, so the two share one ID. Settings must be non-null
            // because it is dereferenced directly.
            base.Identify();
            foreach (var obj in this.CustomProperties)
                obj.Identify();
            this.Settings.ID = this.ID;
            this.Settings.Identify();
        }

        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            // The same date and flag are passed to every owned child; a null Settings throws.
            base.ModifyDate(modifyDate, modifyDateFlag);
            foreach (var obj in this.CustomProperties)
                obj.ModifyDate(modifyDate, modifyDateFlag);
            this.Settings.ModifyDate(modifyDate, modifyDateFlag);
        }

        public override void ModifyUserName(string modifiedByUserName)
        {
            // The user name is passed to every owned child in the same order; a null Settings
            // throws.
            base.ModifyUserName(modifiedByUserName);
            foreach (var obj in this.CustomProperties)
                obj.ModifyUserName(modifiedByUserName);
            this.Settings.ModifyUserName(modifiedByUserName);
        }
        #endregion
        #region IRebuildableEntity Members
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            // Lower-casing with the invariant culture makes matching case-insensitive, unlike
            // GetRelatedObjectID. Unknown names are ignored, and a value of the wrong type fails
            // the cast.
            propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);
            switch (propertyName)
            {
            case "servernodeconfiguration": this.ServerNodeConfiguration = (ServerNodeConfiguration)singleChildOrRef; break;
            case "settings": this.Settings = (SchedulerServiceSettings)singleChildOrRef; break;
            }
        }
        #endregion
    }
}
