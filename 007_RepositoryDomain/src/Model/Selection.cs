/*
 * Selection is a root repository entity whose scalar fields and list of child SelectionItem
 * objects live in an InnerSelection state object, and each public property forwards to that state.
 * Setters use copy-on-write: when the state is marked immutable, they first swap in
 * innerObj.ToMutable(), so a shared cached state is never changed in place. ToImmutable builds a
 * snapshot bound to a cache that keeps children only as IDs, while ToMutable and GetCopyFromCache
 * wrap an existing state again. SyncRelatedCache and CacheChildRelation keep the cached
 * SelectionItem entries and their parent links in step with Add, Update and Delete actions, and
 * Identify, ModifyDate and ModifyUserName pass through to every item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Garvovex.Sense.Common;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

namespace Repository.Domain.Model
{
	[DataContract]
	[Resource(Name = nameof(Selection), FullName = "Selection", Operations = Operations.All)]
	[AllowedSecurityActions(15L)]
	public partial class Selection : AbstractRepositoryRootObject, ICopyable<Selection>, IValidatable<Selection>, IRebuildableEntity
	{
		/// <summary>
		/// Holds every property value and the Immutable flag. Several wrappers can share one
		/// instance, as GetCopyFromCache shows, so an immutable instance is replaced rather than
		/// edited.
		/// </summary>
		private InnerSelection innerObj;
		/// <summary>
		/// The cache reference is stored on the inner state, so it moves with that state when a new
		/// wrapper is built around it.
		/// </summary>
		private ICachedEntity _cache { get => innerObj._cache; set => innerObj._cache = value; }
		/// <summary>
		/// Throws InvalidOperationException while the current state is in its immutable cached
		/// form. The property setters do not call this and convert the state instead.
		/// </summary>
		public void CheckIsMutable()
		{
			if (innerObj.Immutable) {
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
			}
		}
	
		[Key]
		[InCondensed]
		[StandardProperty]
		[DataMember(Name =  "id")]
		public override Guid ID
		{
			get
			{
				return innerObj.ID;
			}
			set
			{
                // A null state is created on first use. An immutable state is replaced by its
                // mutable copy before the assignment, so the write lands only in this wrapper's
                // new state. The other setters follow the same steps.
                if (innerObj == null)
                {
                    this.innerObj = new InnerSelection();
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
		[DataMember(Name =  "createdDate")]
		[DefaultValue(typeof(DateTime),"01/01/1753 00:00:00")]
		public override DateTime CreatedDate
		{
			get
			{
				return innerObj.CreatedDate;
			}
			set
			{
                if (innerObj == null)
                {
                    this.innerObj = new InnerSelection();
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
		[DataMember(Name =  "modifiedDate")]
		[DefaultValue(typeof(DateTime),"01/01/1753 00:00:00")]
		public override DateTime ModifiedDate
		{
			get
			{
				return innerObj.ModifiedDate;
			}
			set
			{
                if (innerObj == null)
                {
                    this.innerObj = new InnerSelection();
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
		[DataMember(Name =  "modifiedByUserName")]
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
                {
                    this.innerObj = new InnerSelection();
                }
                if (innerObj.Immutable)
                {
					innerObj = innerObj.ToMutable();
				}
				innerObj.ModifiedByUserName = value;
			}
		}

		/// <summary>
		/// Forwards to the inner state. The immutable form tracks its children by ID in ItemsIds
		/// rather than through Items.
		/// </summary>
		public void ItemsIdsAddId(Guid id)
		{
			innerObj.ItemsIdsAddId(id);
		}
		public void ItemsIdsDeleteId(Guid id)
		{
			innerObj.ItemsIdsDeleteId(id);
		}
		/// <summary>
		/// Child items owned by this selection. The cascading methods below and CacheChildRelation
		/// loop over it without a null check, so it is expected to be non-null.
		/// </summary>
		[Child]
		[DataMember(Name =  "items")]
		public virtual List<SelectionItem> Items
		{
			get
			{
				return innerObj.Items;
			}
			set
			{
                if (innerObj == null)
                {
                    this.innerObj = new InnerSelection();
                }
                if (innerObj.Immutable)
                {
					innerObj = innerObj.ToMutable();
				}
				innerObj.Items = value;
			}
		}

        #region Constructors and Copy Methods

        public Selection()
        {
            // The state is created before the setters run so they take the plain mutable path.
            // Items starts empty so the cascading methods can loop over it.
            innerObj = new InnerSelection();
            ID = default(Guid);
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            Items = new List<SelectionItem>();
		}

		/// <summary>
		/// Builds a default instance, which also runs Init(false), and then copies the given object
		/// into it through the Copy extension.
		/// </summary>
		public Selection(IRepositoryObject repositoryObject) : this(false)
        {
            this.Copy(repositoryObject, this);
        }

		/// <summary>
		/// When populateExtensively is true, one SelectionItem built the same way is added, so the
		/// selection starts with a single child.
		/// </summary>
		public Selection(bool populateExtensively) : this()
        {
            this.Init(false);
            if (populateExtensively)
            {
				Items.Add(new SelectionItem(populateExtensively));
            }
        }

        /// <summary>
        /// Copies source into this instance. includeRefsAndChildren becomes depth -1 (no limit) or
        /// 0 (none), and each call uses a fresh ModelInstanceCache.
        /// </summary>
        public void CopyFrom(Selection source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        public Selection GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public Selection GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}

        /// <summary>
        /// Writes into target when one is given, otherwise into a new Selection. The standard
        /// properties are copied only on request. A childDepth of 0 leaves Items empty. A depth of
        /// 1 copies each item with depth 0, so nothing below the items is copied. A depth of -1
        /// keeps falling and never reaches 0, so it means no limit. A null Items also gives an
        /// empty list, and refDepth passes to the items unchanged.
        /// </summary>
        internal Selection GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, Selection target = null)
        {
			var values = target ?? new Model.Selection();
            if (includeStandardProperties)
            {
                values.ID = ID;
                values.CreatedDate = CreatedDate;
                values.ModifiedDate = ModifiedDate;
                values.ModifiedByUserName = ModifiedByUserName;
            }
			values.Items = (childDepth != 0 ? Items?.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1)).ToList() : null) ?? new List<SelectionItem>();

            return values;
		}

		/// <summary>
		/// Copies the standard properties and Privileges. The new Items list holds the same
		/// SelectionItem objects, not copies, so a change to an item shows in both selections.
		/// </summary>
		public Selection GetFullCopy()
		{
			var value = new Selection
			{
				ID = this.ID,
				CreatedDate = this.CreatedDate,
				ModifiedDate = this.ModifiedDate,
				ModifiedByUserName = this.ModifiedByUserName,
			};
            value.Items.AddRange(Items);
			value.Privileges = Privileges;
	        return value;
		}

        #endregion

        #region ICopyable Implementation
		/// <summary>
		/// Returns this when the object is already immutable. Otherwise it builds a new instance
		/// bound to the given cache, or to this object's cache when none is given, and throws when
		/// both are null. Children are kept only as their IDs, so the snapshot holds no
		/// SelectionItem objects.
		/// </summary>
		public Selection ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
            if(innerObj.Immutable) // already same type.
            {
				return this;
			}
			if (cache == null && _cache == null)
			{
				throw InMemoryMissingCacheObjectException(nameof(Selection));
			}
			Selection value = new Selection();
			value.innerObj = new InnerSelection();
			value.innerObj._cache = cache ?? _cache;
			value.ID = ID;
			value.CreatedDate = CreatedDate;
			value.ModifiedDate = ModifiedDate;
			value.ModifiedByUserName = ModifiedByUserName;
			value.innerObj.ItemsIds = new List<Guid>();
			if (!innerObj.Immutable)
			{
				if (Items != null)
				{
                    value.innerObj.ItemsIds.AddRange(Items.Select(x => x.ID));
                }
			}
			else
			{
                value.innerObj.ItemsIds.AddRange(innerObj.ItemsIds);
			}
			// The flag is set last because the setters above would otherwise swap the state for a
			// mutable copy.
			value.innerObj.Immutable = true; // set to immutable
			return value;
		}

        /// <summary>
        /// A mutable instance is returned as it is. An immutable one is wrapped around a mutable
        /// copy of its state, which leaves the cached state untouched.
        /// </summary>
        public Selection ToMutable()
        {
            if (!innerObj.Immutable)
            {
				return this;
			}
            return new Selection(){
				innerObj = innerObj.ToMutable()
			};
        }

        /// <summary>
        /// The new wrapper shares this innerObj. While that state is immutable, a setter on either
        /// wrapper replaces only that wrapper's state.
        /// </summary>
        public Selection GetCopyFromCache()
        {
            return new Selection
            {
                innerObj = innerObj
            };
        }

        /// <summary>
        /// Selection has no navigational property to copy. A non-null source of another type still
        /// fails the cast with InvalidCastException.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
			{
				var value = (Selection) source;
            }
        }

        /// <summary>
        /// Works only on the immutable cached form with a cache attached. For each child ID, the
        /// cached SelectionItem gets its parent ID set to this ID on Add and cleared to Guid.Empty
        /// on Delete. IDs missing from the cache are skipped, and any other action changes nothing.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (!innerObj.Immutable) // if the object is mutable throw error
            {
                throw new Exception("Invalid operation. SyncRelatedCache for Selection is only for cached objects.");
            }
            if (_cache == null)
            {
                throw new Exception("Object not in cache.");
            }
            
            foreach (Guid childId in innerObj.ItemsIds)
            {
				var value = _cache.Get<SelectionItem>(childId);
                if (value != null)
                {
					if(syncActionType == SyncActionType.Add)
					{
						value.SelectionIdSetId(ID);
					}
					else if(syncActionType == SyncActionType.Delete)
					{
						value.SelectionIdSetId(Guid.Empty);
					}
				}
            }
        }

        /// <summary>
        /// Mirrors the children of entityObject into cache. Add inserts only items that are not yet
        /// cached, so repeats are ignored, and Delete removes only items that are cached.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
			var value = (Selection) entityObject;
			switch (syncActionType)
			{
                case SyncActionType.Add:
                    foreach (var item in value.Items)
                    {
                        if (cache.Get<SelectionItem>(item.ID) == null) // check cached entity is null
                        {
							cache.Add<SelectionItem>(item);
						}
                    }
                    break;
                // Every current item is updated, then items present in dbObject but now gone are
                // deleted. For example, stored items A and B with current items B and C updates B
                // and C and deletes A. With a null dbObject nothing is deleted.
                case SyncActionType.Update:
					var existingIds = new List<Guid>();

                    foreach (var item in value.Items)
                    {
						cache.Update<SelectionItem>(item);
						existingIds.Add(item.ID);
                    }

                    if (dbObject != null)
                    {
                        foreach (var item in ((Selection)dbObject).Items.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList())
                        {
                            cache.Delete<SelectionItem>(item);
                        }

                    }
                    break;
                case SyncActionType.Delete:
                    foreach (var item in value.Items)
                    {
                        if (cache.Get<SelectionItem>(item.ID) != null)
                        {
							cache.Delete<SelectionItem>(item.ID);
						}
                    }
                    break;
                default:
                    return;
			}
        }
        #endregion

        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }

        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }

        /// <summary>
        /// Turns the four standard values into strings, with dates in a fixed sortable pattern and
        /// a null user name written as empty. Items are left out.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            var values = new Dictionary<string, string>();
            values.Add("ID", this.ID.ToString());
            values.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            values.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            values.Add("ModifiedByUserName", this.ModifiedByUserName == null ? string.Empty : this.ModifiedByUserName);
            return values;
        }

        public override Guid GetSingleReferenceID(string referenceName)
        {
	        return Guid.Empty;
        }

        public override void Init(bool initOptional)
        {
            return;
        }

        /// <summary>
        /// Only base equality is tested, so two selections with different Items can still be equal.
        /// GetHashCode matches this by also using only the base.
        /// </summary>
        public override bool Equals(object obj)
        {
	        var value = obj as Selection;
            return (value != null && base.Equals(value));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

		public bool Validate(IValidator<Selection> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			if (validator == null)
			{
				throw new ArgumentNullException(nameof(validator));
			}
	
			return validator.IsValid(this, operation, out brokenRules);
		}

        /// <summary>
        /// Identify, ModifyDate and ModifyUserName apply to this root and then to each item, so one
        /// call stamps the whole selection.
        /// </summary>
        public override void Identify()
        {
            base.Identify();
            foreach (var item in Items)
            {
                item.Identify();
            }
        }

        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
            foreach (var item in Items)
            {
                item.ModifyDate(modifyDate, modifyDateFlag);
            }
        }

        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
            foreach (var item in Items)
            {
                item.ModifyUserName(modifiedByUserName);
            }
        }

		/// <summary>
		/// Selection has no single child or reference, so nothing is set.
		/// </summary>
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
		}

	}
}
