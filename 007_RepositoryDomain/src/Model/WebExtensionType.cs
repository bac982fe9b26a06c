/*
 * WebExtensionType is a repository entity with a name, a description, audit fields and a list of
 * widgets, and it keeps all of that state in a wrapped InnerWebExtensionType. Each property setter
 * creates the inner object if it is missing and, if it is immutable, replaces it with a mutable
 * copy before writing, so a read-only snapshot is never changed in place. ToImmutable builds a
 * cached, read-only form that stores widgets as a list of IDs tied to a cache, and ToMutable and
 * GetCopyFromCache turn such a form back into a usable wrapper. Lookups treat the Name, compared
 * without regard to case, as the key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repository.Domain.Model
{
	using System;
	using System.Collections.Generic;
	using System.Data.Entity;
	using System.Linq;
	using System.Runtime.Serialization;
	using global::Repository.Domain.Model.Interfaces;
	using global::Repository.Domain.Validation;
	using global::Repository.Domain.Attributes;
	using Garvovex.Sense.ExtendedFramework;
	using Garvovex.Sense.ExtendedFramework.Extensions;
	using Garvovex.Sense.ExtendedFramework.Attributes;

	[DataContract]
	[Resource(Name = "WebExtensionType", FullName = "WebExtensionType", Operations = Operations.All)]
	[AllowedSecurityActions((long)(SecurityActions.Publish | SecurityActions.Update))]
	public class WebExtensionType : AbstractRepositoryRootObject, ICopyable<WebExtensionType>, IValidatable<WebExtensionType>, IKeyedObject<WebExtensionType>, IRebuildableEntity
	{
		/// <summary>
		/// All entity state lives here, and replacing this reference with a mutable copy is how
		/// writes avoid touching a read-only snapshot.
		/// </summary>
		private InnerWebExtensionType innerObj;

		/// <summary>
		/// The cache reference is kept on the inner object, so it moves with innerObj when the
		/// wrapper swaps or shares it.
		/// </summary>
		private ICachedEntity _cache
		{
			get
			{
				return innerObj._cache;
			}
			set
			{
				innerObj._cache = value;
			}
		}

		/// <summary>
		/// Checks whether the inner object is immutable (read-only). If it is a <see cref="System.InvalidOperationException"/> will be raised.
		/// </summary>
		public void CheckIsMutable()
		{
			// The property setters do not throw in this case; they swap in a mutable copy instead.
			if (innerObj.Immutable)
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
		}

		[Key]
		[InCondensed]
		[StandardProperty]
		[DataMember(Name = "id")]
		public override Guid ID {
			get
			{
				return innerObj.ID;
			}
			set
			{
				// Copy-on-write: the old immutable inner object, which may be shared through
				// GetCopyFromCache or a cache, stays unchanged, and only this wrapper moves to the
				// new copy.
				if (null == innerObj)
					innerObj = new InnerWebExtensionType();

				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.ID = value;
			}
 		}

		[Required]
		[StandardProperty]
		[DataMember(Name = "createdDate")]
		[System.ComponentModel.DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime CreatedDate {
			get
			{
				return innerObj.CreatedDate;
			}
			set
			{
				if (null == innerObj)
					innerObj = new InnerWebExtensionType();

				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.CreatedDate = value;
			}
 		}

		[Required]
		[StandardProperty]
		[DataMember(Name = "modifiedDate")]
		[System.ComponentModel.DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime ModifiedDate {
			get
			{
				return innerObj.ModifiedDate;
			}
			set
			{
				if (null == innerObj)
					innerObj = new InnerWebExtensionType();

				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.ModifiedDate = value;
			}
 		}

		[Required]
		[StandardProperty]
		[MaxLength]
		[DataMember(Name = "modifiedByUserName")]
		[System.ComponentModel.DefaultValue("")]
		public override string ModifiedByUserName {
			get
			{
				return innerObj.ModifiedByUserName;
			}
			set
			{
				if (null == innerObj)
					innerObj = new InnerWebExtensionType();

				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.ModifiedByUserName = value;
			}
 		}

		[Required]
		[InCondensed]
		[MaxLength]
		[DataMember(Name = "description")]
		[System.ComponentModel.DefaultValue("")]
		public virtual string Description {
			get
			{
				return innerObj.Description;
			}
			set
			{
				if (null == innerObj)
					innerObj = new InnerWebExtensionType();

				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.Description = value;
			}
 		}

		[Required]
		[Index]
		[InCondensed]
		[MaxLength]
		[DataMember(Name = "name")]
		[System.ComponentModel.DefaultValue("")]
		public virtual string Name {
			get
			{
				return innerObj.Name;
			}
			set
			{
				if (null == innerObj)
					innerObj = new InnerWebExtensionType();

				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.Name = value;
			}
 		}

		[Navigational]
		public virtual List<Widget> Widgets {
			get
			{
				return innerObj.Widgets;
			}
			set
			{
				if (null == innerObj)
					innerObj = new InnerWebExtensionType();

				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.Widgets = value;
			}
 		}
		/// <summary>
		/// Unlike the property setters, these forward straight to the current inner object without
		/// any immutability check.
		/// </summary>
		public void WidgetsIdsAddId(Guid id)
		{
			innerObj.WidgetsIdsAddId(id);
		}
		public void WidgetsIdsDeleteId(Guid id)
		{
			innerObj.WidgetsIdsDeleteId(id);
		}

		public WebExtensionType()
		{
			// The inner object is created first so that the setters below see a mutable, non-null
			// innerObj; ID starts as Guid.Empty.
			innerObj = new InnerWebExtensionType();
			ID = default(Guid);
			CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = "";
			Description = "";
			Name = "";
			Widgets = new List<Widget>();
		}
		
		/// <summary>
		/// Chains to this(false), which runs the default constructor and then Init(false), before
		/// copying the fields from repositoryObject.
		/// </summary>
		public WebExtensionType(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public WebExtensionType(bool populateExtensively): this()
		{
			Init(false);
		}
		
		public void CopyFrom(WebExtensionType source, bool includeStandardProperties = false, bool includeRefsAndChildren = false) 
		{
			// The flags become depths of -1 when references and children are included and 0
			// otherwise. The source writes into this instance instead of creating a new one.
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, (includeRefsAndChildren ? -1 : 0), (includeRefsAndChildren ? -1: 0), this);
		}

		public WebExtensionType GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			return GetScalarCopy(includeStandardProperties, (includeRefsAndChildren ? -1 : 0), (includeRefsAndChildren ? -1 : 0));
		}

		public WebExtensionType GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth) 
		{
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
		}

		internal WebExtensionType GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, WebExtensionType target = null) 
		{
			// When a target is given, it is filled in place and returned.
			var retObj = target ?? new WebExtensionType();
			
			if(includeStandardProperties)
			{
				retObj.ID = ID;
				retObj.CreatedDate = CreatedDate;
				retObj.ModifiedDate = ModifiedDate;
				retObj.ModifiedByUserName = ModifiedByUserName;
			}
			retObj.Description = Description;
			retObj.Name = Name;
			// Widgets is always reset to a new empty list, so even a copy that includes references
			// and children holds no widgets.
			retObj.Widgets = new List<Widget>();
			return retObj;
		}
		
		public WebExtensionType GetFullCopy()
		{
			// The copy shares the same Widgets list and Privileges value as this object, because
			// the references are assigned and not cloned.
			var retObj = new WebExtensionType();
			retObj.ID = ID;
			retObj.CreatedDate = CreatedDate;
			retObj.ModifiedDate = ModifiedDate;
			retObj.ModifiedByUserName = ModifiedByUserName;
			retObj.Description = Description;
			retObj.Name = Name;
			retObj.Widgets = Widgets;
			retObj.Privileges = Privileges;
			return retObj;
		}

		public WebExtensionType ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			// An object that is already immutable is returned as it is, with no new cache bound.
			if (innerObj.Immutable)
			{
				return this;
			}

			// A cache must come from the argument or from the current object, and the argument
			// wins when both are set.
			if (null == cache && null == _cache)
			{
				throw InMemoryMissingCacheObjectException(nameof(WebExtensionType));
			}

			var newObj = new WebExtensionType();

			newObj.innerObj = new InnerWebExtensionType();
			newObj.innerObj._cache  = cache != null ? cache : _cache;

			newObj.ID = ID;
			newObj.CreatedDate = CreatedDate;
			newObj.ModifiedDate = ModifiedDate;
			newObj.ModifiedByUserName = ModifiedByUserName;
			// Description and Name are written directly on the new inner object. It is still
			// mutable at this point, so the setters would give the same result.
			newObj.innerObj.Description = Description;
			newObj.innerObj.Name = Name;

			newObj.innerObj.WidgetsIds = new List<Guid>();

			if (includeNavigational)
			{
				if (!innerObj.Immutable)
				{
					// Widget objects are reduced to their IDs; for example, two widgets become two
					// Guids. When includeNavigational is false, WidgetsIds stays an empty list.
					if (Widgets != null)
					{
						var tmpObj = Widgets;
						newObj.innerObj.WidgetsIds.AddRange(tmpObj.Select(x => x.ID));
					}
				}
				else
				{
					newObj.innerObj.WidgetsIds.AddRange(innerObj.WidgetsIds);
				}
			}


			// The flag is set last, because setting it earlier would make the setter calls above
			// replace the inner object with a mutable copy.
			newObj.innerObj.Immutable = true;
			return newObj;
		}

		public WebExtensionType ToMutable()
		{
			if (!innerObj.Immutable)
			{
				return this;
			}

			// Wraps a mutable copy of the inner object and leaves the immutable original
			// unchanged.
			return new WebExtensionType() { innerObj = innerObj.ToMutable() };
		}


		public WebExtensionType GetCopyFromCache()
		{
			// Both wrappers share one inner object. A setter on either one replaces only its own
			// innerObj, because the shared object is immutable.
			return new WebExtensionType() { innerObj = this.innerObj};
		}

		public void CopyNavigationalProperties(object source)
		{
			if (source != null)
			{
				// The direct cast throws an InvalidCastException for any other type, while a null
				// source is simply ignored.
				var castedSource = (WebExtensionType)source;

				this.Widgets = castedSource.Widgets;
			}
		}

		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			// Requires an immutable object that is bound to a cache; apart from these two checks
			// the method does nothing.
			if (!innerObj.Immutable)
			{
				throw new Exception("Invalid operation. SyncRelatedCache for WebExtensionType is only for cached objects.");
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

		public override IDictionary<string, string> GetPropertyValues()
		{
			// Dates use a compact sortable format down to microseconds, and null strings are
			// recorded as empty strings.
			var retObj = new Dictionary<string, string>();
			retObj.Add("ID", this.ID.ToString());
			retObj.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			retObj.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			retObj.Add("ModifiedByUserName", this.ModifiedByUserName ?? string.Empty);
			retObj.Add("Description", this.Description ?? string.Empty);
			retObj.Add("Name", this.Name ?? string.Empty);
			return retObj;
		}

        public override Guid GetSingleReferenceID(string referenceName)
        {
            return Guid.Empty;
        }

        public override void Init(bool initOptional)
		{
			
		}


		public override bool Equals(object obj) 
		{
			var casted = obj as WebExtensionType;
			if (casted == null || !base.Equals(casted)) return false;
			// Besides the base comparison, Description and Name must match exactly and
			// case-sensitively, which is stricter than the case-insensitive key in
			// GetKeyExpression.
			return (Description == null ? casted.Description == null : Description.Equals(casted.Description)) && (Name == null ? casted.Name == null : Name.Equals(casted.Name));
		}

		public override int GetHashCode() 
		{
			// Multiplication binds tighter than XOR, so the result is base ^ (descHash*397) ^
			// (nameHash*397). Equal strings hash equally, so equal objects get equal hashes.
			return base.GetHashCode() ^ (Description != null ? Description.GetHashCode() : 0) * 397 ^ (Name != null ? Name.GetHashCode() : 0) * 397;
		}


		public bool Validate(IValidator<WebExtensionType> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules) 
		{
			if(validator == null)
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

		public System.Linq.Expressions.Expression<Func<WebExtensionType, bool>> GetKeyExpression()
		{
			// The expression captures this object's Name and compares both sides in lower case, so
			// entries such as "Chart" and "chart" count as the same key.
			return x => x.Name.ToLower().Equals(Name.ToLower());

		}

		public string GetKeyAsUniqueString()
		{
			// The key is the Name followed by a newline, a tab and a newline. A null Name throws a
			// NullReferenceException here.
			return (Name.ToString() + "\n\t\n");
		}

		/// <summary>
		/// Explicit interface member with an empty body: no single child or reference is set by
		/// this entity.
		/// </summary>
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
			

		}


	}
}
