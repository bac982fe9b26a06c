/*
 * Defines a repository entity that keeps all of its state in a private inner object and exposes it
 * through properties whose setters copy on write: when the inner object is marked immutable, the
 * setter first swaps in a mutable copy and only then assigns. ToImmutable builds a cache-bound
 * snapshot that keeps related objects as ID lists, ToMutable turns such a snapshot back into an
 * editable wrapper, and SyncRelatedCache uses a snapshot's ID list to update the related file
 * extensions in the same cache. The GetScalarCopy overloads and CopyFrom funnel into one internal
 * copier that uses depth counters to bound how far the referenced FileExtensions are copied, while
 * GetFullCopy copies every list's contents or shares the list instances.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
 
namespace Repository.Domain.Model
{
	[DataContract]
	[Resource(Name = "FileExtensionWhiteList", FullName = "FileExtensionWhiteList", Operations = (global::Repository.Domain.Attributes.Operations)65530)]
	[AllowedSecurityActions(15L)]
	public class FileExtensionWhiteList : AbstractRepositoryRootObject, ICopyable<FileExtensionWhiteList>, IValidatable<FileExtensionWhiteList>, IRebuildableEntity
	{
		/// <summary>
		/// Holds every property value, the Immutable flag, the ID lists and the cache; several
		/// wrappers can point at the same instance (see GetCopyFromCache and ToMutable).
		/// </summary>
		private InnerFileExtensionWhiteList innerObj;

		/// <summary>
		/// Forwards to the inner object, so replacing innerObj also replaces the cache that
		/// ToImmutable and SyncRelatedCache read.
		/// </summary>
		private ICachedEntity _cache { get { return innerObj._cache; } set { innerObj._cache = value; } }

		/// <summary>
		/// Throws InvalidOperationException when the current inner object is immutable; the
		/// property setters never call this and copy on write instead.
		/// </summary>
		public void CheckIsMutable()
		{
			if (innerObj.Immutable)
			{
				throw new System.InvalidOperationException("Immutable object is not abled to be updated.");
			}
		}

		#region Properties

		/// **/
		/// Concrete field of FileExtensionWhiteList
		/// **/
		[Key]
		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		[StandardProperty]
		[DataMember(Name="id")]
		public override System.Guid ID
		{
			get { return innerObj.ID; }
			set
			{
				// The constructors always create the inner object, so this branch only matters if
				// innerObj is null at the time of the call.
				if (innerObj == null)
				{
					innerObj = new InnerFileExtensionWhiteList();
				}
				// Copy on write: a cached snapshot is never changed, because the setter moves this
				// wrapper onto a mutable copy before assigning.
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ID = value;
			}
		}


		/// **/
		/// Concrete field of FileExtensionWhiteList
		/// **/
		[Required]
		[StandardProperty]
		[DataMember(Name="createdDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override System.DateTime CreatedDate
		{
			get { return innerObj.CreatedDate; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerFileExtensionWhiteList();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.CreatedDate = value;
			}
		}


		/// **/
		/// Concrete field of FileExtensionWhiteList
		/// **/
		[Required]
		[StandardProperty]
		[DataMember(Name="modifiedDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override System.DateTime ModifiedDate
		{
			get { return innerObj.ModifiedDate; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerFileExtensionWhiteList();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ModifiedDate = value;
			}
		}


		/// **/
		/// Concrete field of FileExtensionWhiteList
		/// **/
		[Required]
		[StandardProperty]
		[MaxLength]
		[DataMember(Name="modifiedByUserName")]
		[DefaultValue("")]
		public override System.String ModifiedByUserName
		{
			get { return innerObj.ModifiedByUserName; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerFileExtensionWhiteList();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ModifiedByUserName = value;
			}
		}


		/// **/
		/// Concrete field of FileExtensionWhiteList
		/// **/
		[Required]
		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		[Garvovex.RulesEngine.SecurityAccessible]
		[DataMember(Name="libraryType")]
		public virtual ContentLibraryType LibraryType
		{
			get { return innerObj.LibraryType; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerFileExtensionWhiteList();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.LibraryType = value;
			}
		}


		/// **/
		/// Concrete field of FileExtensionWhiteList
		/// **/
		[Required]
		[DataMember(Name="isDefault")]
		public virtual System.Boolean IsDefault
		{
			get { return innerObj.IsDefault; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerFileExtensionWhiteList();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.IsDefault = value;
			}
		}


		/// **/
		/// Concrete field of FileExtensionWhiteList
		/// **/
		[Required]
		[DataMember(Name="modifiedByCustomer")]
		public virtual System.Boolean ModifiedByCustomer
		{
			get { return innerObj.ModifiedByCustomer; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerFileExtensionWhiteList();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ModifiedByCustomer = value;
			}
		}

		/// **/
		/// Add to Reference FileExtensionsIds
		/// **/
		public void FileExtensionsIdsAddId(Guid id)
		{
			// Like the other Ids methods below, this goes straight to the inner object without the
			// Immutable check or the copy that the setters perform.
			innerObj.FileExtensionsIdsAddId(id);
		}
		
		/// **/
		/// Remove from Reference FileExtensionsIds
		/// **/
		public void FileExtensionsIdsDeleteId(Guid id)
		{
			innerObj.FileExtensionsIdsDeleteId(id);
		}
		/// **/
		/// Reference Property FileExtensions
		/// **/
		[Reference]
		[Required]
		[DataMember(Name="fileExtensions")]
		public virtual System.Collections.Generic.List<global::Repository.Domain.Model.FileExtension> FileExtensions
		{
			// Returns the list instance held by the inner object, so adding to it changes this
			// entity without going through the setter.
			get { return innerObj.FileExtensions; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerFileExtensionWhiteList();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.FileExtensions = value;
			}
		}
        /**/
        /// Table: FileExtensionWhiteList, Property: AppContents
        /**/
        [Navigational]
        public virtual System.Collections.Generic.List<global::Repository.Domain.Model.AppContent> AppContents
        {
            // Navigational list; GetScalarCopy always replaces it with an empty list, and
            // ToImmutable stores only the IDs of its items.
            get { return innerObj.AppContents; }
            set
            {
                if (innerObj == null) {
                    innerObj = new InnerFileExtensionWhiteList();
                }
                if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                innerObj.AppContents = value;
            }
        }
        /**/
        /// Intestine method to Add to the Navigational List
        /**/
        public void AppContentsIdsAddId(Guid id)
        {
            innerObj.AppContentsIdsAddId(id);
        }
        /**/
        /// Intestine method to Remove from the Navigational List
        /**/
        public void AppContentsIdsDeleteId(Guid id)
        {
            innerObj.AppContentsIdsDeleteId(id);
        }
        /**/
        /// Table: FileExtensionWhiteList, Property: ContentLibrarys
        /**/
        [Navigational]
        public virtual System.Collections.Generic.List<global::Repository.Domain.Model.ContentLibrary> ContentLibrarys
        {
            get { return innerObj.ContentLibrarys; }
            set
            {
                if (innerObj == null) {
                    innerObj = new InnerFileExtensionWhiteList();
                }
                if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                innerObj.ContentLibrarys = value;
            }
        }
        /**/
        /// Intestine method to Add to the Navigational List
        /**/
        public void ContentLibrarysIdsAddId(Guid id)
        {
            innerObj.ContentLibrarysIdsAddId(id);
        }
        /**/
        /// Intestine method to Remove from the Navigational List
        /**/
        public void ContentLibrarysIdsDeleteId(Guid id)
        {
            innerObj.ContentLibrarysIdsDeleteId(id);
        }
        /**/
        /// Table: FileExtensionWhiteList, Property: Extensions
        /**/
        [Navigational]
        public virtual System.Collections.Generic.List<global::Repository.Domain.Model.Extension> Extensions
        {
            get { return innerObj.Extensions; }
            set
            {
                if (innerObj == null) {
                    innerObj = new InnerFileExtensionWhiteList();
                }
                if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                innerObj.Extensions = value;
            }
        }
        /**/
        /// Intestine method to Add to the Navigational List
        /**/
        public void ExtensionsIdsAddId(Guid id)
        {
            innerObj.ExtensionsIdsAddId(id);
        }
        /**/
        /// Intestine method to Remove from the Navigational List
        /**/
        public void ExtensionsIdsDeleteId(Guid id)
        {
            innerObj.ExtensionsIdsDeleteId(id);
        }
        /**/
        /// Table: FileExtensionWhiteList, Property: SharedContents
        /**/
        [Navigational]
        public virtual System.Collections.Generic.List<global::Repository.Domain.Model.SharedContent> SharedContents
        {
            get { return innerObj.SharedContents; }
            set
            {
                if (innerObj == null) {
                    innerObj = new InnerFileExtensionWhiteList();
                }
                if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
                innerObj.SharedContents = value;
            }
        }
        /**/
        /// Intestine method to Add to the Navigational List
        /**/
        public void SharedContentsIdsAddId(Guid id)
        {
            innerObj.SharedContentsIdsAddId(id);
        }
        /**/
        /// Intestine method to Remove from the Navigational List
        /**/
        public void SharedContentsIdsDeleteId(Guid id)
        {
            innerObj.SharedContentsIdsDeleteId(id);
        }
		#endregion

		/// <summary>
		/// Each list starts empty rather than null, so the copy and snapshot methods can read them
		/// without a null check on a newly created object.
		/// </summary>
		public FileExtensionWhiteList()
		{
			innerObj = new InnerFileExtensionWhiteList();

			ID = default(Guid);
			// Both dates start at the framework's SQL minimum value instead of DateTime.MinValue.
			CreatedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
			ModifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = "";
			FileExtensions = new List<FileExtension>();
			AppContents = new List<AppContent>();
			ContentLibrarys = new List<ContentLibrary>();
			Extensions = new List<Extension>();
			SharedContents = new List<SharedContent>();
		}

		/// <summary>
		/// Runs the parameterless constructor and then Init(false) through this(false), before the
		/// base Copy fills the entity from the given object.
		/// </summary>
		public FileExtensionWhiteList(IRepositoryObject repositoryObject)
			: this(false)
		{
			Copy(repositoryObject, this);
		}

		public FileExtensionWhiteList(bool populateExtensively)
			: this()
		{
			// Init is empty in this class, so this call currently changes nothing.
			Init(false);
			if (populateExtensively)
			{
				// Adds one FileExtension created with its parameterless constructor, so the
				// required reference list holds an item.
				FileExtensions.Add(new FileExtension());
			}
		}


		/// <summary>
		/// Copies from source into this instance by passing this as the target. For example,
		/// includeRefsAndChildren set to false gives depth 0, which leaves FileExtensions as a new
		/// empty list.
		/// </summary>
		public void CopyFrom(
			FileExtensionWhiteList source,
			bool includeStandardProperties = false,
			bool includeRefsAndChildren = false)
		{
			source.GetScalarCopy(
				new ModelInstanceCache(),
				includeStandardProperties,
				includeRefsAndChildren ? -1 : 0,
				includeRefsAndChildren ? -1 : 0,
				this);
		}

		public FileExtensionWhiteList GetScalarCopy(
			bool includeStandardProperties = false,
			bool includeRefsAndChildren = false)
		{
			// A depth of -1 never reaches 0 when it is decremented, so true means there is no
			// limit on the depth of the reference copy.
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		public FileExtensionWhiteList GetScalarCopy(
			bool includeStandardProperties,
			int refDepth,
			int childDepth)
		{
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}

		internal FileExtensionWhiteList GetScalarCopy(
			ModelInstanceCache instanceCache,
			bool includeStandardProperties,
			int refDepth,
			int childDepth,
			FileExtensionWhiteList target = null)
		{
			// With no target a new entity is created. A given target is overwritten in place, but
			// it keeps its standard properties when includeStandardProperties is false.
			var copy = target ?? new FileExtensionWhiteList();
			if (includeStandardProperties)
			{
				copy.ID = ID;
				copy.CreatedDate = CreatedDate;
				copy.ModifiedDate = ModifiedDate;
				copy.ModifiedByUserName = ModifiedByUserName;
			}
			// Business scalars are copied every time, whatever the flags are.
			copy.LibraryType = LibraryType;
			copy.IsDefault = IsDefault;
			copy.ModifiedByCustomer = ModifiedByCustomer;
			// With refDepth 2, each FileExtension is copied with refDepth 1, and its own
			// references with 0, where the copying stops. The same instanceCache is passed to
			// every nested copy, and childDepth is passed down unchanged.
			copy.FileExtensions = FileExtensions == null || refDepth == 0 ? null : FileExtensions
				.Select(src => instanceCache.GetOrAdd(src,
					dst => src.GetScalarCopy(
						instanceCache,
						includeStandardProperties,
						refDepth - 1,
						childDepth,
						dst))).ToList();
			// When refDepth is 0 or the source list is null, the expression above gives null, so
			// the copy ends up with an empty list instead.
			if (copy.FileExtensions == null) { copy.FileExtensions = new List<FileExtension>(); }

			// Navigational lists are never copied here; the copy always gets four new empty lists.
			copy.AppContents = new List<AppContent>();
			copy.ContentLibrarys = new List<ContentLibrary>();
			copy.Extensions = new List<Extension>();
			copy.SharedContents = new List<SharedContent>();
			return copy;
		}

		/// <summary>
		/// Get copy of the immediate object with ALL the scalar members including references and the navigational lists.
		/// </summary>
		public FileExtensionWhiteList GetFullCopy()
		{
			// The object initializer runs after the constructor, so the copy starts with new empty
			// lists before the values are assigned.
			var copy = new FileExtensionWhiteList
			{
				ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				LibraryType = LibraryType,
				IsDefault = IsDefault,
				ModifiedByCustomer = ModifiedByCustomer,
			};
			// FileExtensions goes into the copy's own new list, so adding or removing items later
			// affects only one of the two objects.
			copy.FileExtensions.AddRange(FileExtensions);
			// These navigational lists and Privileges are assigned by reference, so the copy and
			// the original share the same list instances.
			copy.AppContents = AppContents;
			copy.ContentLibrarys = ContentLibrarys;
			copy.Extensions = Extensions;
			copy.SharedContents = SharedContents;
			copy.Privileges = Privileges;
			return copy;
		}

		public FileExtensionWhiteList ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			// A snapshot is returned as is, without a new cache check or a rebuild.
			if (innerObj.Immutable) { return this; }
			// A snapshot needs a cache, either passed in or already on this object; the argument
			// takes precedence when both exist.
			if (cache == null && _cache == null) { throw InMemoryMissingCacheObjectException("FileExtensionWhiteList"); }
			// The object initializer replaces the default inner object that the constructor
			// created with a new one bound to the chosen cache.
			var instance = new FileExtensionWhiteList { innerObj = new InnerFileExtensionWhiteList { _cache = cache ?? _cache } };
			// The standard properties go through the wrapper setters, which assign directly
			// because the new inner object is not yet immutable.
			instance.ID = ID;
			instance.CreatedDate = CreatedDate;
			instance.ModifiedDate = ModifiedDate;
			instance.ModifiedByUserName = ModifiedByUserName;
			instance.innerObj.LibraryType = LibraryType;
			instance.innerObj.IsDefault = IsDefault;
			instance.innerObj.ModifiedByCustomer = ModifiedByCustomer;
			// The snapshot keeps reference IDs, not objects: a FileExtensions list with three
			// items becomes three Guids here, and a null list becomes an empty ID list.
			instance.innerObj.FileExtensionsIds = new List<Guid>();
			if (!innerObj.Immutable)
			{
				if (FileExtensions != null)
				{
					instance.innerObj.FileExtensionsIds.AddRange(FileExtensions.Select(x => x.ID));
				}
			}
			else
			{
				instance.innerObj.FileExtensionsIds.AddRange(innerObj.FileExtensionsIds);
			}
			// All four navigational ID lists are created even when includeNavigational is false,
			// so in that case they stay empty rather than null.
			instance.innerObj.AppContentsIds = new List<Guid>();
			instance.innerObj.ContentLibrarysIds = new List<Guid>();
			instance.innerObj.ExtensionsIds = new List<Guid>();
			instance.innerObj.SharedContentsIds = new List<Guid>();
			if (includeNavigational)
			{
                if (!innerObj.Immutable)
                {
                    if (AppContents != null)
                    {
                        instance.innerObj.AppContentsIds.AddRange(AppContents.Select(x => x.ID));
                    }
                }
                else
                {
                    instance.innerObj.AppContentsIds.AddRange(innerObj.AppContentsIds);
                }

                if (!innerObj.Immutable)
                {
                    if (ContentLibrarys != null)
                    {
                        instance.innerObj.ContentLibrarysIds.AddRange(ContentLibrarys.Select(x => x.ID));
                    }
                }
                else
                {
                    instance.innerObj.ContentLibrarysIds.AddRange(innerObj.ContentLibrarysIds);
                }

                if (!innerObj.Immutable)
                {
                    if (Extensions != null)
                    {
                        instance.innerObj.ExtensionsIds.AddRange(Extensions.Select(x => x.ID));
                    }
                }
                else
                {
                    instance.innerObj.ExtensionsIds.AddRange(innerObj.ExtensionsIds);
                }

                if (!innerObj.Immutable)
                {
                    if (SharedContents != null)
                    {
                        instance.innerObj.SharedContentsIds.AddRange(SharedContents.Select(x => x.ID));
                    }
                }
                else
                {
                    instance.innerObj.SharedContentsIds.AddRange(innerObj.SharedContentsIds);
                }
			}
			// The flag is set last, because every setter call made while it is true would move the
			// instance onto a mutable copy instead of filling the snapshot.
			instance.innerObj.Immutable = true;
			return instance;
		}

		public FileExtensionWhiteList ToMutable()
		{
			// An object that is already mutable is returned as is, so the caller may get the same
			// reference back.
			if (!innerObj.Immutable) { return this; }
			// Only the inner object's ToMutable result is used, so the snapshot it came from is
			// left unchanged.
			return new FileExtensionWhiteList { innerObj = innerObj.ToMutable() };
		}


		public FileExtensionWhiteList GetCopyFromCache()
		{
			// The new wrapper shares the same inner object. If that inner object is immutable, the
			// first setter call on the copy moves it onto a private mutable copy; if it is
			// mutable, changes made through either wrapper are visible in both.
			return new FileExtensionWhiteList { innerObj = innerObj } ;
		}

		public void CopyNavigationalProperties(object source)
		{
			if (source != null)
			{
				// A non-null source of another type fails this cast with InvalidCastException; a
				// null source leaves all four lists unchanged.
				var src = (FileExtensionWhiteList)source;
				// The list instances are shared with the source, not copied.
				AppContents = src.AppContents;
				ContentLibrarys = src.ContentLibrarys;
				Extensions = src.Extensions;
				SharedContents = src.SharedContents;
			}
		}

		/// This should be called on the cached object for reverse syncrhonization (if any).
		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			// This only works on an immutable snapshot that has a cache, because it walks
			// FileExtensionsIds, which ToImmutable fills.
			if (!innerObj.Immutable) { throw new Exception("Invalid operation. SyncRelatedCache for FileExtensionWhiteList is only for cached objects."); }
			if (_cache == null) { throw new Exception("Object not in cache."); }
			foreach (var id in innerObj.FileExtensionsIds)
			{
				// IDs whose FileExtension is not in the cache are skipped without an error.
				var subject = _cache.Get<FileExtension>(id);
				if (subject != null)
				{
					// Add and Delete put this entity's ID into, or remove it from, each related
					// FileExtension's back-reference ID list; any other action value changes
					// nothing.
					switch (syncActionType)
					{
						case SyncActionType.Add:
							{
								subject.FileExtensionWhiteListsIdsAddId(ID);
								break;
							}
						case SyncActionType.Delete:
							{
								subject.FileExtensionWhiteListsIdsDeleteId(ID);
								break;
							}
					}
				}
			}
		}

		/// This should be called on the cached object.
		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
		{
		}

		/// <summary>
		/// This gets the ID of a "single object" as long as the object is in the reference table. For "many", or any other purpose, use the repository.
		///</summary>
		public override System.Guid GetRelatedObjectID(string propertyName)
		{
			// No single-object references are listed, so every property name gets Guid.Empty.
			switch (propertyName)
			{
				default:
					return Guid.Empty;
			}
		}
		
		/// <summary>
		/// Gets all related objects that are security entities.
		/// </summary>
		/// <returns>A list of object type and id tuples.</returns>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			// Returns a new empty list on each call, because this entity has no related security
			// entities.
			return new List<Tuple<Type, Guid>>();
		}

		public override IDictionary<string, string> GetPropertyValues()
		{
			Dictionary<string, string> properties = new Dictionary<string, string>();
			properties.Add("ID", ID.ToString());
			// The format gives a four-digit year, month, day, a literal T, 24-hour time and six
			// fractional digits, which keeps the text sortable.
			properties.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			properties.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			// A null user name becomes an empty string. LibraryType and the lists are not included
			// in the dictionary.
			properties.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
			properties.Add("IsDefault", IsDefault.ToString());
			properties.Add("ModifiedByCustomer", ModifiedByCustomer.ToString());

			return properties;
		}

		public override Guid GetSingleReferenceID(string referenceName)
		{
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
			// Equality is the base check plus the three business scalars; none of the related
			// lists are compared.
			var item = obj as FileExtensionWhiteList;
			if (item != null)
			{
				if (base.Equals(item))
				{
					if (LibraryType.Equals(item.LibraryType))
					{
						if (IsDefault.Equals(item.IsDefault))
						{
							if (ModifiedByCustomer.Equals(item.ModifiedByCustomer))
							{
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		public override int GetHashCode()
		{
			// The unchecked block lets the multiplication and XOR wrap around on overflow instead
			// of throwing.
			unchecked
			{
				var result = base.GetHashCode();
				// Each field's hash is multiplied by 397 and XORed in. A Boolean hashes to 1 or 0,
				// so a true IsDefault adds 397, and when IsDefault and ModifiedByCustomer are both
				// true their two 397 terms cancel each other out.
				result = result ^ (LibraryType.GetHashCode() * 397);
				result = result ^ (IsDefault.GetHashCode() * 397);
				result = result ^ (ModifiedByCustomer.GetHashCode() * 397);
				return result;
			}
		}

		public bool Validate(
            IValidator<FileExtensionWhiteList> validator,
            ValidatorPersistenceOperation operation,
            out IEnumerable<IBrokenRule> brokenRules)
		{
			// A null validator is rejected before it is used; all the rules themselves live in the
			// validator, and broken rules come back through the out parameter.
			if (validator == null)
			{
				throw new ArgumentNullException("validator");
			}
			return validator.IsValid(this, operation, out brokenRules);
		}

		public override void Identify()
		{
			// These overrides only call the base implementation and add no behavior of their own.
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
		/// Has an empty body, because this entity has no single child or reference property that a
		/// rebuild could set.
		/// </summary>
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
		}
	}
}
