/*
 * SelectionItem is a child entity of Selection that records a Type string, an ObjectID and an
 * optional ObjectName, plus a navigational link back to its parent. Like its parent, it keeps its
 * values in an InnerSelectionItem and uses copy-on-write setters that replace an immutable state
 * with a mutable copy. In the immutable cached form, the parent object is reduced to a
 * SelectionId, which Selection.SyncRelatedCache sets or clears through SelectionIdSetId. It owns
 * no children, so its cache hooks only check its state and its cascading methods stop at the base.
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
	[RootObjectType(typeof(Selection))]
	[Resource(Name = "Item", FullName = "Selection.Item", Operations = Operations.All)]
	[AllowedSecurityActions(15L)]
	public partial class SelectionItem : AbstractRepositoryObject, ICopyable<SelectionItem>, IValidatable<SelectionItem>, IRebuildableEntity
	{
		/// <summary>
		/// State object that holds all values and the Immutable flag. Several wrappers can share
		/// it, so it is swapped rather than edited while immutable.
		/// </summary>
		private InnerSelectionItem innerObj;
		/// <summary>
		/// The cache reference is stored on the inner state and moves with it whenever a new
		/// wrapper is built around that state.
		/// </summary>
		private ICachedEntity _cache { get => innerObj._cache; set => innerObj._cache = value; }
		/// <summary>
		/// Throws InvalidOperationException while the state is immutable. The setters below do not
		/// call it and convert the state instead.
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
                // A missing state is created on first use, and an immutable one is first replaced
                // by a mutable copy, so the cached state is never written. Every setter in this
                // class does the same.
                if (innerObj == null)
                {
                    this.innerObj = new InnerSelectionItem();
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
                    this.innerObj = new InnerSelectionItem();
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
                    this.innerObj = new InnerSelectionItem();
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
                    this.innerObj = new InnerSelectionItem();
                }
                if (innerObj.Immutable)
                {
					innerObj = innerObj.ToMutable();
				}
				innerObj.ModifiedByUserName = value;
			}
		}

		/// <summary>
		/// Required, and it starts as an empty string. Equals compares it by ordinal string
		/// comparison together with ObjectID and ObjectName.
		/// </summary>
		[Required]
		[MaxLength]
		[DataMember(Name =  "type")]
		[DefaultValue("")]
		public virtual string Type
		{
			get
			{
				return innerObj.Type;
			}
			set
			{
                if (innerObj == null)
                {
                    this.innerObj = new InnerSelectionItem();
                }
                if (innerObj.Immutable)
                {
					innerObj = innerObj.ToMutable();
				}
				innerObj.Type = value;
			}
		}

		/// <summary>
		/// The constructor never sets it, so a new item holds Guid.Empty here until it is assigned.
		/// </summary>
		[Required]
		[DataMember(Name =  "objectID")]
		public virtual Guid ObjectID
		{
			get
			{
				return innerObj.ObjectID;
			}
			set
			{
                if (innerObj == null)
                {
                    this.innerObj = new InnerSelectionItem();
                }
                if (innerObj.Immutable)
                {
					innerObj = innerObj.ToMutable();
				}
				innerObj.ObjectID = value;
			}
		}

		/// <summary>
		/// Optional, unlike Type. A null value is written as empty by GetPropertyValues, but in
		/// Equals a null matches only another null.
		/// </summary>
		[IsOptional]
		[MaxLength]
		[DataMember(Name =  "objectName")]
		[DefaultValue("")]
		public virtual string ObjectName
		{
			get
			{
				return innerObj.ObjectName;
			}
			set
			{
                if (innerObj == null)
                {
                    this.innerObj = new InnerSelectionItem();
                }
                if (innerObj.Immutable)
                {
					innerObj = innerObj.ToMutable();
				}
				innerObj.ObjectName = value;
			}
		}

		/// <summary>
		/// Back-reference to the parent. Scalar copies clear it, full copies share it, and
		/// ToImmutable keeps only its ID.
		/// </summary>
		[Navigational]
		public virtual Selection Selection
		{
			get
			{
				return innerObj.Selection;
			}
			set
			{
                if (innerObj == null)
                {
                    this.innerObj = new InnerSelectionItem();
                }
                if (innerObj.Immutable)
                {
					innerObj = innerObj.ToMutable();
				}
				innerObj.Selection = value;
			}
		}

		/// <summary>
		/// Sets the parent ID held by the inner state. Selection.SyncRelatedCache calls it to link
		/// or unlink cached items.
		/// </summary>
		public void SelectionIdSetId(Guid id)
		{
			innerObj.SelectionIdSetId(id);
		}
        #region Constructors and Copy Methods

        /// <summary>
        /// Selection stays null and ObjectID stays Guid.Empty, while the string fields start empty
        /// rather than null.
        /// </summary>
        public SelectionItem()
        {
            innerObj = new InnerSelectionItem();
            ID = default(Guid);
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            Type = "";
            ObjectName = "";
		}

		/// <summary>
		/// Builds a default instance, which also runs Init(false), and then copies the given object
		/// into it through the Copy extension.
		/// </summary>
		public SelectionItem(IRepositoryObject repositoryObject) : this(false)
        {
            this.Copy(repositoryObject, this);
        }

		/// <summary>
		/// populateExtensively has no effect here because an item has no children to add, and
		/// Init(false) does nothing.
		/// </summary>
		public SelectionItem(bool populateExtensively) : this()
        {
            this.Init(false);
        }

        /// <summary>
        /// Copies source into this instance. The reference and child flags become depths, which
        /// this type ignores.
        /// </summary>
        public void CopyFrom(SelectionItem source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        public SelectionItem GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public SelectionItem GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}

        /// <summary>
        /// Standard properties are copied on request, and Type, ObjectID and ObjectName are always
        /// copied. The depths are unused. Selection is set to null, so the copy has no parent even
        /// when target had one.
        /// </summary>
        internal SelectionItem GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, SelectionItem target = null)
        {
			var values = target ?? new Model.SelectionItem();
            if (includeStandardProperties)
            {
                values.ID = ID;
                values.CreatedDate = CreatedDate;
                values.ModifiedDate = ModifiedDate;
                values.ModifiedByUserName = ModifiedByUserName;
            }
			values.Type = Type;
			values.ObjectID = ObjectID;
			values.ObjectName = ObjectName;
			values.Selection = null;

            return values;
		}

		/// <summary>
		/// Copies every property, and the new item points at the same Selection object rather than
		/// a copy.
		/// </summary>
		public SelectionItem GetFullCopy()
		{
	        return new SelectionItem
	        {
		        ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				Type = Type,
				ObjectID = ObjectID,
				ObjectName = ObjectName,
				Selection = Selection
	        };
		}

        #endregion

        #region ICopyable Implementation
		/// <summary>
		/// Returns this when already immutable and throws when neither the argument nor this object
		/// supplies a cache. Scalars are written straight into the new state. The parent is kept
		/// only as SelectionId, and only when includeNavigational is true and a parent is set;
		/// otherwise SelectionId is left unset.
		/// </summary>
		public SelectionItem ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
            if(innerObj.Immutable) // already same type.
            {
				return this;
			}
			if (cache == null && _cache == null)
			{
				throw InMemoryMissingCacheObjectException(nameof(SelectionItem));
			}
			SelectionItem value = new SelectionItem();
			value.innerObj = new InnerSelectionItem();
			value.innerObj._cache = cache ?? _cache;
			value.ID = ID;
			value.CreatedDate = CreatedDate;
			value.ModifiedDate = ModifiedDate;
			value.ModifiedByUserName = ModifiedByUserName;
			value.innerObj.Type = Type;
			value.innerObj.ObjectID = ObjectID;
			value.innerObj.ObjectName = ObjectName;
			if(includeNavigational)
			{
				if (!innerObj.Immutable)
				{
					if (Selection != null)
					{
						value.innerObj.SelectionId = Selection.ID;
					}
				}
				else
				{
					value.innerObj.SelectionId = innerObj.SelectionId;
				}
			}
			// Set last so that the ID and date setters above do not swap the state for a mutable
			// copy.
			value.innerObj.Immutable = true; // set to immutable
			return value;
		}

        /// <summary>
        /// A mutable item is returned as it is. An immutable one gets a new wrapper around a
        /// mutable copy of its state, so the cached state stays unchanged.
        /// </summary>
        public SelectionItem ToMutable()
        {
            if (!innerObj.Immutable)
            {
				return this;
			}
            return new SelectionItem(){
				innerObj = innerObj.ToMutable()
			};
        }

        /// <summary>
        /// The new wrapper shares this innerObj, so while that state is immutable, a setter on
        /// either wrapper replaces only its own state.
        /// </summary>
        public SelectionItem GetCopyFromCache()
        {
            return new SelectionItem
            {
                innerObj = innerObj
            };
        }

        /// <summary>
        /// Copies the parent link from source. A non-null source of another type throws
        /// InvalidCastException.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
			{
				var value = (SelectionItem) source;
				this.Selection = value.Selection;
            }
        }

        /// <summary>
        /// Checks that this is the immutable cached form with a cache attached. After that there
        /// are no related entities for an item to update.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (!innerObj.Immutable) // if the object is mutable throw error
            {
                throw new Exception("Invalid operation. SyncRelatedCache for SelectionItem is only for cached objects.");
            }
            if (_cache == null)
            {
                throw new Exception("Object not in cache.");
            }
            
        }

        /// <summary>
        /// Empty because an item has no children to mirror into the cache.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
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
        /// Turns every scalar value into a string, with dates in a fixed sortable pattern and null
        /// strings written as empty. The parent link is left out.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            var values = new Dictionary<string, string>();
            values.Add("ID", this.ID.ToString());
            values.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            values.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            values.Add("ModifiedByUserName", this.ModifiedByUserName == null ? string.Empty : this.ModifiedByUserName);
            values.Add("Type", this.Type == null ? string.Empty : this.Type);
            values.Add("ObjectID", this.ObjectID.ToString());
            values.Add("ObjectName", this.ObjectName == null ? string.Empty : this.ObjectName);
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
        /// Adds Type, ObjectID and ObjectName to base equality. Selection is not compared, so items
        /// under different parents can be equal.
        /// </summary>
        public override bool Equals(object obj)
        {
	        var value = obj as SelectionItem;
            return (value != null && base.Equals(value)
                && (Type == null ? value.Type == null : Type.Equals(value.Type))
                && ObjectID.Equals(value.ObjectID)
                && (ObjectName == null ? value.ObjectName == null : ObjectName.Equals(value.ObjectName)));
        }

        /// <summary>
        /// Uses the same fields as Equals, so equal items hash alike. A null string adds 0 to the
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode() ^ ((Type != null ? Type.GetHashCode() : 0) * 397) ^ (ObjectID.GetHashCode() * 397) ^ ((ObjectName != null ? ObjectName.GetHashCode() : 0) * 397);
        }

		public bool Validate(IValidator<SelectionItem> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			if (validator == null)
			{
				throw new ArgumentNullException(nameof(validator));
			}
	
			return validator.IsValid(this, operation, out brokenRules);
		}

        /// <summary>
        /// An item has no children, so Identify, ModifyDate and ModifyUserName stop at the base
        /// implementation.
        /// </summary>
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
		/// An item has no single child or reference to set through this hook, so nothing is done.
		/// </summary>
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
		}

	}
}
