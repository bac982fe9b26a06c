/*
 * Defines a rule entity whose state lives in an inner object that is either mutable or frozen for
 * a cache. Every property setter writes through to that inner object, first swapping a frozen one
 * for the result of its ToMutable, so assigning to a frozen instance detaches it rather than
 * throwing. ToImmutable builds a frozen, cache-bound instance that keeps tag ids instead of tag
 * objects, and SyncRelatedCache then uses those ids to add or remove this rule on each cached Tag.
 * The copy methods, Equals, GetHashCode and GetPropertyValues each walk the scalar fields by hand,
 * so a new field has to be added to each of them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;

using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;

namespace Repository.Domain.Model
{
    /// <summary>
    /// The public properties are thin wrappers: all state sits in innerObj, and this class only
    /// decides when that inner object must be replaced before a write.
    /// </summary>
    [DataContract]
    [Resource(Name = "SystemRule", FullName = "SystemRule", Operations = Operations.All)]
    [AllowedSecurityActions(15L)]
    public class SystemRule : AbstractRepositoryRootObject, ICopyable<SystemRule>, IValidatable<SystemRule>, IRebuildableEntity, IRulesEngineRule
    {           
        /// <summary>
        /// Holds every field value plus the Immutable flag, the cache reference and the tag id
        /// list; it may be shared between wrappers (see GetCopyFromCache), so replacing it is how a
        /// wrapper detaches.
        /// </summary>
        private InnerSystemRule innerObj;
        /// <summary>
        /// Forwards to the inner object, so the cache reference travels with innerObj when wrappers
        /// share or swap it.
        /// </summary>
        private ICachedEntity _cache { get { return innerObj._cache; } set { innerObj._cache = value; } }
        /// <summary>
        /// The explicit guard for callers that must not write to a cached instance, since the
        /// setters themselves never throw on an immutable inner object.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }
        #region Inner Properties       
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id of the rule.
        /// </value>
        [Key]
        [InCondensed]
        [StandardProperty]
        [DataMember(Name = "id")]
        public override Guid ID
        {
            // Getters read innerObj with no null check; every constructor path assigns it before
            // any getter can run.
            get { return innerObj.ID; }
            set
            {
                // Copy-on-write step used by every setter: a missing inner object is created, and
                // an immutable one is replaced by innerObj.ToMutable() before the write. Other
                // wrappers still holding the old inner object keep their old values, and this
                // wrapper stops being immutable.
                if (innerObj == null) { innerObj = new InnerSystemRule(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                innerObj.ID = value;
            }
        }
        /// <summary>
        /// Gets or sets the created date.
        /// </summary>
        [Required]
        [StandardProperty]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        [DataMember(Name = "createdDate")]
        public override DateTime CreatedDate
        {
            get { return innerObj.CreatedDate; }
            set
            {
                if (innerObj == null) { innerObj = new InnerSystemRule(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                // Written through a setter in ToImmutable before the Immutable flag is set, so no
                // swap happens there.
                innerObj.CreatedDate = value;
            }
        }
        /// <summary>
        /// Gets or sets the modified date.
        /// </summary>
        [Required]
        [StandardProperty]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        [DataMember(Name = "modifiedDate")]
        public override DateTime ModifiedDate
        {
            get { return innerObj.ModifiedDate; }
            set
            {
                if (innerObj == null) { innerObj = new InnerSystemRule(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                innerObj.ModifiedDate = value;
            }
        }
        /// <summary>
        /// Gets or sets the name of the modified by user.
        /// </summary>
        [Required]
        [StandardProperty]
        [MaxLength]
        [DefaultValue("")]
        [DataMember(Name = "modifiedByUserName")]
        public override string ModifiedByUserName
        {
            get { return innerObj.ModifiedByUserName; }
            set
            {
                if (innerObj == null) { innerObj = new InnerSystemRule(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                innerObj.ModifiedByUserName = value;
            }
        }
        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>
        /// The category of the rule.
        /// </value>
        [IsOptional]
        [InCondensed]
        [DefaultValue("")]
        [DataMember(Name = "category")]
        [MaxLength]
        [SecurityAccessible]
        public virtual string Category
        {
            // Category, Subcategory, Type and ResourceFilter carry SecurityAccessible; Rule,
            // Comment and Version do not. The MaxLength and Required attributes are metadata only,
            // and nothing in this class enforces them.
            get { return innerObj.Category; }
            set
            {
                if (innerObj == null) { innerObj = new InnerSystemRule(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                innerObj.Category = value;
            }
        }
        /// <summary>
        /// Gets or sets the subcategory.
        /// </summary>
        /// <value>
        /// The subcategory of the rule.
        /// </value>
        [IsOptional]
        [InCondensed]
        [DefaultValue("")]
        [DataMember(Name = "subcategory")]
        [MaxLength]
        [SecurityAccessible]
        public virtual string Subcategory
        {
            get { return innerObj.Subcategory; }
            set
            {
                if (innerObj == null) { innerObj = new InnerSystemRule(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                innerObj.Subcategory = value;
            }
        }
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type of the rule.
        /// </value>
        [IsOptional]
        [InCondensed]
        [DefaultValue("Custom")]
        [DataMember(Name = "type")]
        [MaxLength]
        [SecurityAccessible]
        public virtual string Type
        {
            get { return innerObj.Type; }
            set
            {
                if (innerObj == null) { innerObj = new InnerSystemRule(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                innerObj.Type = value;
            }
        }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The rule name.
        /// </value>
        [Required]
        [InCondensed]
        [DefaultValue("")]
        [DataMember(Name = "name")]
        [MaxLength(255)]
        [SecurityAccessible]
        public virtual string Name
        {
            get { return innerObj.Name; }
            set
            {
                // Same swap as every setter; a Name longer than the declared 255 is still stored,
                // and only a validator reading the attributes can reject it.
                if (innerObj == null) { innerObj = new InnerSystemRule(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                innerObj.Name = value;
            }
        }
        /// <summary>
        /// Gets or sets the rule expression.
        /// </summary>
        /// <value>
        /// The rule expression.
        /// </value>
        [IsOptional]
        [InCondensed]
        [DefaultValue("")]
        [DataMember(Name = "rule")]
        [MaxLength(2048)]
        public virtual string Rule
        {
            get { return innerObj.Rule; }
            set
            {
                if (innerObj == null) { innerObj = new InnerSystemRule(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                innerObj.Rule = value;
            }
        }
        /// <summary>
        /// Gets or sets the resource filter.
        /// </summary>
        /// <value>
        /// The filter for the resources the rule applies to.
        /// </value>
        [Required]
        [InCondensed]
        [DefaultValue("")]
        [DataMember(Name = "resourceFilter")]
        [MaxLength(1024)]
        [SecurityAccessible]
        public virtual string ResourceFilter
        {
            get { return innerObj.ResourceFilter; }
            set
            {
                if (innerObj == null) { innerObj = new InnerSystemRule(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                innerObj.ResourceFilter = value;
            }
        }
        /// <summary>
        /// Gets or sets the actions covered by the rule.
        /// </summary>
        /// <value>
        /// The actions.
        /// </value>
        [Required]
        [InCondensed]
        [DefaultValue(0)]
        [DataMember(Name = "actions")]
        public virtual long Actions
        {
            get { return innerObj.Actions; }
            set
            {
                if (innerObj == null) { innerObj = new InnerSystemRule(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                // Actions is a plain long with default 0, copied, compared and hashed like the
                // other scalars.
                innerObj.Actions = value;
            }
        }
        /// <summary>
        /// Gets or sets the comment for the object.
        /// </summary>
        /// <value>
        /// The comment.
        /// </value>
        [IsOptional]
        [InCondensed]
        [DefaultValue("")]
        [DataMember(Name = "comment")]
        [MaxLength(255)]
        public virtual string Comment
        {
            get { return innerObj.Comment; }
            set
            {
                if (innerObj == null) { innerObj = new InnerSystemRule(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                innerObj.Comment = value;
            }
        }
        /// <summary>
        /// Gets or sets whether the rule is disabled.
        /// </summary>
        /// <value>
        /// True if the rule is disabled.
        /// </value>
        [IsOptional]
        [InCondensed]
        [DefaultValue(false)]
        [DataMember(Name = "disabled")]
        public virtual bool Disabled
        {
            get { return innerObj.Disabled; }
            set
            {
                if (innerObj == null) { innerObj = new InnerSystemRule(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                innerObj.Disabled = value;
            }
        }
        /// <summary>
        /// Gets or sets the context the rule applies in.
        /// </summary>
        /// <value>
        /// The rule context.
        /// </value>
        [IsOptional]
        [DefaultValue(RuleContextEnum.BothGarvovexSenseAndGARVORA)]
        [DataMember(Name = "ruleContext")]
        [SecurityAccessible]
        public virtual RuleContextEnum RuleContext
        {
            get { return innerObj.RuleContext; }
            set
            {
                if (innerObj == null) { innerObj = new InnerSystemRule(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                // RuleContext is copied and compared like the rest, but GetPropertyValues leaves
                // it out.
                innerObj.RuleContext = value;
            }
        }
        /// <summary>
        /// Gets or sets the seed id.
        /// </summary>
        [IsOptional]
        [DataMember(Name = "seedId")]
        public virtual Guid SeedId
        {
            get { return innerObj.SeedId; }
            set
            {
                if (innerObj == null) { innerObj = new InnerSystemRule(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                innerObj.SeedId = value;
            }
        }
        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        [IsOptional]
        [DefaultValue(0)]
        [DataMember(Name = "version")]
        public virtual int Version
        {
            get { return innerObj.Version; }
            set
            {
                if (innerObj == null) { innerObj = new InnerSystemRule(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                innerObj.Version = value;
            }
        }
        #endregion
        #region Foreign Keys
        /// <summary>
        /// Unlike the setters, these two edit the inner id list in place with no copy-on-write
        /// swap, so they also change an immutable, cached instance; Tag.SyncRelatedCache-style code
        /// can call them on a shared object.
        /// </summary>
        public void TagsIdsAddId(Guid id) { this.innerObj.TagsIdsAddId(id); }
        public void TagsIdsDeleteId(Guid id) { this.innerObj.TagsIdsDeleteId(id); }
        #endregion
        #region Navigation Properties
        /// <summary>
        /// Gets or sets the list of tags.
        /// </summary>
        /// <value>
        /// The list of tags.
        /// </value>
        [Reference]
        [IsOptional]
        [DataMember(Name = "tags")]
        public virtual List<Tag> Tags
        {
            // For a mutable instance this is the live list; copies made by GetFullCopy put the
            // same Tag objects into a new list.
            get { return innerObj.Tags; }
            set
            {
                if (innerObj == null) { innerObj = new InnerSystemRule(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                // Replacing the list does not update the inner tag id list; ids are taken from the
                // list only when ToImmutable runs.
                innerObj.Tags = value;
            }
        }
        #endregion
        #region Constructor		
        public SystemRule()
        {
            // The inner object is created first so that the setters below see a non-null, mutable
            // one and never swap.
            this.innerObj = new InnerSystemRule();
            // Each assignment below mirrors the DefaultValue attribute on its property, so an
            // unset field and a freshly constructed one look the same.
            this.ID = default(Guid);
            this.CreatedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedByUserName = "";
            this.Category = "";
            this.Subcategory = "";
            this.Type = "Custom";
            this.Name = "";
            this.Rule = "";
            this.ResourceFilter = "";
            this.Actions = 0;
            this.Comment = "";
            this.Disabled = false;
            this.RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA;
            this.SeedId = default(Guid);
            this.Version = 0;
            // Tags starts as an empty list, not null, which GetFullCopy relies on when it calls
            // AddRange on the copy.
            this.Tags = new List<Tag>();
        }

        /// <summary>
        /// Runs the bool constructor with false, so no placeholder tag is added, and then fills
        /// this instance from the given object through Copy.
        /// </summary>
        public SystemRule(IRepositoryObject repositoryObject)
            : this(false)
        {
            this.Copy(repositoryObject, this);
        }

        public SystemRule(bool populateExtensively)
            : this()
        {
            // Init is empty in this class, so with false this constructor only adds the
            // placeholder below.
            this.Init(false);
            if (populateExtensively)
            {
                //INCLUDE Child Properties
                this.Tags.Add(new Tag());
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Copies the scalar copy of this object to the destination.
        /// The object must be mutable.
        /// </summary>
        public void CopyFrom(SystemRule source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Copies from source into this instance by passing this as the target; passing -1 for
            // both depths makes the tag branch in GetScalarCopy run, while 0 leaves Tags empty.
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        /// <summary>
        /// Gets the full copy of this object that isn't a reference to this instance. Use in the case where you need an instance cloned but intact when 
        /// the origional is removed from memory.
        /// </summary>
        /// <returns></returns>
        public SystemRule GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // true maps to -1 and false to 0 for both depths; only a depth of exactly 0 suppresses
            // tags.
            return GetScalarCopy(includeStandardProperties, (includeRefsAndChildren) ? -1 : 0, (includeRefsAndChildren) ? -1 : 0);
        }

        public SystemRule GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            // Starts a fresh ModelInstanceCache for each top-level copy so instances are matched
            // only within that one copy.
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
        }

        internal SystemRule GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, SystemRule target = null)
        {
            // With a target the fields are written into it, and any immutable target is swapped to
            // mutable by its setters; without one a new default instance is filled.
            var destination = target ?? new SystemRule();
            // ID, dates and user name are copied only on request, so a default copy keeps the new
            // instance's empty ID and minimum dates.
            if (includeStandardProperties)
            {
                destination.ID = this.ID;
                destination.CreatedDate = this.CreatedDate;
                destination.ModifiedDate = this.ModifiedDate;
                destination.ModifiedByUserName = this.ModifiedByUserName;
            }
            destination.Category = this.Category;
            destination.Subcategory = this.Subcategory;
            destination.Type = this.Type;
            destination.Name = this.Name;
            destination.Rule = this.Rule;
            destination.ResourceFilter = this.ResourceFilter;
            destination.Actions = this.Actions;
            destination.Comment = this.Comment;
            destination.Disabled = this.Disabled;
            destination.RuleContext = this.RuleContext;
            destination.SeedId = this.SeedId;
            destination.Version = this.Version;
            // A refDepth of 0 yields null; otherwise each tag is copied through the shared
            // instanceCache with refDepth reduced by one. From -1 the next level gets -2, which is
            // never 0, so it does not stop tags at the next level. If this.Tags is null, the
            // null-conditional skips Select and ToList and the result is also null.
            destination.Tags = (refDepth == 0) ? null : this.Tags
                 ?.Select<Tag, Tag>(src => instanceCache.GetOrAdd(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)))
                .ToList();
            // Turns both null cases above into an empty list, so a scalar copy never has null
            // Tags.
            destination.Tags = destination.Tags ?? new List<Tag>();
            return destination;
        }
        public SystemRule GetFullCopy()
        {
            // Unlike GetScalarCopy, this always includes ID and the standard date and user fields.
            var copy = new SystemRule()
            {
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
                Category = this.Category,
                Subcategory = this.Subcategory,
                Type = this.Type,
                Name = this.Name,
                Rule = this.Rule,
                ResourceFilter = this.ResourceFilter,
                Actions = this.Actions,
                Comment = this.Comment,
                Disabled = this.Disabled,
                RuleContext = this.RuleContext,
                SeedId = this.SeedId,
                Version = this.Version
            };
            // Adds the same Tag objects rather than copies, so edits to a tag show through both
            // instances; AddRange needs this.Tags to be non-null.
            copy.Tags.AddRange(this.Tags);

            // Privileges is the only base-class field carried over besides the standard
            // properties.
            copy.Privileges = this.Privileges;
            return copy;
        }

        public SystemRule ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // Already frozen instances are returned as they are, so calling this twice is
            // harmless.
            if (this.innerObj.Immutable) return this;
            // A frozen instance must be bound to a cache, taken from the argument or else from the
            // current inner object; with neither, the exception is thrown.
            if (cache == null && _cache == null) throw InMemoryMissingCacheObjectException("SystemRule");
            var immutableObj = new SystemRule();
            // Replaces the inner object the constructor made, so no default values or tag list
            // come along.
            immutableObj.innerObj = new InnerSystemRule();
            immutableObj.innerObj._cache = (cache != null ? cache : _cache);
            // Written through the setters; this works only because the Immutable flag is still
            // false here, as a setter on a frozen object would swap it back to mutable.
            immutableObj.ID = this.ID;
            immutableObj.CreatedDate = this.CreatedDate;
            immutableObj.ModifiedDate = this.ModifiedDate;
            immutableObj.ModifiedByUserName = this.ModifiedByUserName;
            // The remaining fields go straight into the inner object, skipping the setter checks.
            immutableObj.innerObj.Category = this.Category;
            immutableObj.innerObj.Subcategory = this.Subcategory;
            immutableObj.innerObj.Type = this.Type;
            immutableObj.innerObj.Name = this.Name;
            immutableObj.innerObj.Rule = this.Rule;
            immutableObj.innerObj.ResourceFilter = this.ResourceFilter;
            immutableObj.innerObj.Actions = this.Actions;
            immutableObj.innerObj.Comment = this.Comment;
            immutableObj.innerObj.Disabled = this.Disabled;
            immutableObj.innerObj.RuleContext = this.RuleContext;
            immutableObj.innerObj.SeedId = this.SeedId;
            immutableObj.innerObj.Version = this.Version;
            // The frozen form stores tag ids instead of Tag objects.
            immutableObj.innerObj.TagsIds = new List<Guid>();
            if (!this.innerObj.Immutable)
            {
                // Takes each tag's ID from the mutable list; a null Tags list leaves the id list
                // empty.
                if (this.Tags != null) { immutableObj.innerObj.TagsIds.AddRange(this.Tags.Select(x => x.ID)); }
            }
            else
            {
                immutableObj.innerObj.TagsIds.AddRange(this.innerObj.TagsIds);
            }
            // Set last so every earlier write lands on this inner object without a swap; from here
            // on any setter call detaches the instance.
            immutableObj.innerObj.Immutable = true;
            return immutableObj;
        }

        public SystemRule ToMutable()
        {
            // A mutable instance is returned itself, not copied, so changes made by the caller
            // affect it.
            if (!this.innerObj.Immutable) return this;
            // The constructor's defaults are discarded by replacing innerObj with the mutable
            // result of the frozen one.
            return new SystemRule()
                {
                    innerObj = this.innerObj.ToMutable()
                };
        }

        public SystemRule GetCopyFromCache()
        {
            // Both wrappers share one inner object: while it is mutable, writes through either are
            // seen by both; once frozen, the first write through a wrapper swaps only that
            // wrapper's inner object.
            return new SystemRule()
                {
                    innerObj = this.innerObj
                };
        }

        /// <summary>
        /// Copies the navigational properties of another instance of this class into this instance.
        /// </summary>
        /// <param name="source">The source.</param>
        public void CopyNavigationalProperties(object source)
        {
            if (source == null) return;
            // The cast throws InvalidCastException for any non-null object that is not a
            // SystemRule; nothing is copied after it.
            SystemRule systemrule = (SystemRule)source;
        }

        /// <summary>
        /// Syncronizes properties on each related object that are managed by this object. This should be called on creation, modification, or deletion of an
        /// object with navigational properties.
        /// </summary>
        /// <param name="syncActionType"></param>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {           
            // Runs only on frozen, cached instances, since it reads the inner tag id list and the
            // cache reference that ToImmutable sets.
            if (!this.innerObj.Immutable) throw new Exception("Invalid operation. SyncRelatedCache for SystemRule is only for cached objects.");
            if (_cache == null) throw new Exception("Object not in cache.");
            #region Tags
            // For each tag id, the cached Tag is looked up; ids with no cached Tag are skipped,
            // and only Add and Delete change anything.
            foreach (Guid tagsId in innerObj.TagsIds)
            {
                Tag tags = _cache.Get<Tag>(tagsId);
                if (tags != null)
                {
                    switch (syncActionType)
                    {
                        case SyncActionType.Add:
                            // Keeps the reverse link: the cached tag records this rule's ID on Add
                            // and drops it on Delete.
                            tags.SystemRulesIdsAddId(this.ID);
                            break;
                        case SyncActionType.Delete:
                            tags.SystemRulesIdsDeleteId(this.ID);
                            break;
                    }
                }
            }
            #endregion
        }

        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }
        /// <summary>
        /// Gets the related object ID for a specific reference property.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            // With only a default case, every property name returns Guid.Empty.
            switch (propertyName)
            {
                default:
                    return Guid.Empty;
            }
        }

        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // A new empty list on each call, so no related entities take part in security checks
            // for this type.
            return new List<Tuple<Type, Guid>>();
        }
        /// <summary>
        /// Gets the values of all scalar properties on this object.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            // Builds a flat text view of the scalars; RuleContext and Tags are not included.
            var results = new Dictionary<string, string>();
            results.Add("ID", this.ID.ToString());
            // Dates use the pattern year, month, day, a literal T, hours, minutes, seconds, then
            // six fractional digits, so the string has a fixed length and sorts by time.
            results.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            results.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            // Null strings become empty strings, so no value in the dictionary is null.
            results.Add("ModifiedByUserName", this.ModifiedByUserName ?? String.Empty);
            results.Add("Category", this.Category ?? String.Empty);
            results.Add("Subcategory", this.Subcategory ?? String.Empty);
            results.Add("Type", this.Type ?? String.Empty);
            results.Add("Name", this.Name ?? String.Empty);
            results.Add("Rule", this.Rule ?? String.Empty);
            results.Add("ResourceFilter", this.ResourceFilter ?? String.Empty);
            results.Add("Actions", this.Actions.ToString());
            results.Add("Comment", this.Comment ?? String.Empty);
            // bool.ToString gives "True" or "False".
            results.Add("Disabled", this.Disabled.ToString());
            results.Add("SeedId", this.SeedId.ToString());
            results.Add("Version", this.Version.ToString());
            return results;
        }
        /// <summary>
        /// Gets the related object ID for a given single reference.
        /// </summary>
        /// <param name="referenceName">The name of the single reference.</param>
        public override Guid GetSingleReferenceID(string referenceName)
        {
            // Every reference name returns Guid.Empty, matching GetRelatedObjectID.
            switch (referenceName)
            {
                default:
                    return Guid.Empty;
            }
        }

        public override void Init(bool initOptional)
        {
        }
        public override bool Equals(object obj)
        {
            // Objects that are not SystemRule, including null, give false.
            var target = obj as SystemRule;
            if (target != null)
            {
                // The base check runs first; then each scalar is compared in turn, strings with
                // ordinal, case-sensitive Equals, and two nulls count as equal.
                if (base.Equals(target))
                {
                    if (this.Category == null ? target.Category == null : this.Category.Equals(target.Category))
                    {
                        if (this.Subcategory == null ? target.Subcategory == null : this.Subcategory.Equals(target.Subcategory))
                        {
                            if (this.Type == null ? target.Type == null : this.Type.Equals(target.Type))
                            {
                                if (this.Name == null ? target.Name == null : this.Name.Equals(target.Name))
                                {
                                    if (this.Rule == null ? target.Rule == null : this.Rule.Equals(target.Rule))
                                    {
                                        if (this.ResourceFilter == null ? target.ResourceFilter == null : this.ResourceFilter.Equals(target.ResourceFilter))
                                        {
                                            if (this.Actions.Equals(target.Actions))
                                            {
                                                if (this.Comment == null ? target.Comment == null : this.Comment.Equals(target.Comment))
                                                {
                                                    if (this.Disabled.Equals(target.Disabled))
                                                    {
                                                        if (this.RuleContext.Equals(target.RuleContext))
                                                        {
                                                            if (this.SeedId.Equals(target.SeedId))
                                                            {
                                                                // Tags are not compared, so two rules that differ
                                                                // only in their tags are equal.
                                                                if (this.Version.Equals(target.Version))
                                                                {
                                                                    return true;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so each field's hash is multiplied by 397 on
            // its own before being XORed in; for example Actions = 2 hashes to 2 and contributes
            // 794. The hashed fields are exactly those Equals compares, with null strings counting
            // as 0.
            return base.GetHashCode()
                 ^ ((this.Category != null) ? this.Category.GetHashCode() : 0) * 397
                 ^ ((this.Subcategory != null) ? this.Subcategory.GetHashCode() : 0) * 397
                 ^ ((this.Type != null) ? this.Type.GetHashCode() : 0) * 397
                 ^ ((this.Name != null) ? this.Name.GetHashCode() : 0) * 397
                 ^ ((this.Rule != null) ? this.Rule.GetHashCode() : 0) * 397
                 ^ ((this.ResourceFilter != null) ? this.ResourceFilter.GetHashCode() : 0) * 397
                 ^ this.Actions.GetHashCode() * 397
                 ^ ((this.Comment != null) ? this.Comment.GetHashCode() : 0) * 397
                 ^ this.Disabled.GetHashCode() * 397
                 ^ this.RuleContext.GetHashCode() * 397
                 ^ this.SeedId.GetHashCode() * 397
                 ^ this.Version.GetHashCode() * 397
             ;
        }
        #endregion
	
		#region Validation
		/// <summary>
		/// Validates this instance.
		/// </summary>
		public bool Validate(IValidator<SystemRule> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{          
			// A null validator throws at once; otherwise the result and broken rules come from the
			// validator itself.
			if (validator == null)
			{
				throw new ArgumentNullException("validator");
			}
			return validator.IsValid(this, operation, out brokenRules);
		}
		#endregion
        #region MethodOverrides
        public override void Identify()
        {
            base.Identify();
        }

        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
        }

        public override void ModifyUserName(String modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
        }

        /// <summary>
        /// Left empty because the type declares no single child or reference properties.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef){}        
        #endregion
    }   
}
