/*
 * Holds one file extension record, with a name and an optional MimeType reference, behind a
 * wrapper whose properties all read from and write to a private InnerFileExtension state object.
 * Setters use copy-on-write: when the inner state is marked immutable, they replace it with a
 * mutable copy before writing. ToImmutable builds a cache-bound snapshot in which the MimeType and
 * whitelist relations become stored IDs, and ToMutable turns such a snapshot back into an editable
 * wrapper. GetScalarCopy copies values, following references only as deep as its depth arguments
 * allow. SyncRelatedCache keeps the cached MimeType's list of extension IDs in step with this
 * entity.
 */
namespace Repository.Domain.Model
{
    using global::System.Globalization;
    using global::System.Text;

    #region Using Directives

    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.ComponentModel.DataAnnotations;
    using global::System.ComponentModel.DataAnnotations.Schema;
    using global::System.Linq;
    using global::System.Linq.Expressions;
    using global::System.Runtime.Serialization;
    using global::System.Threading.Tasks;
    using global::Garvovex.RulesEngine;
    using global::Garvovex.Sense.Common;
    using global::Garvovex.Sense.ExtendedFramework;
    using global::Garvovex.Sense.ExtendedFramework.Attributes;
    using global::Garvovex.Sense.ExtendedFramework.Extensions;
    using global::Garvovex.Sense.Logging;
    using global::Repository.Domain.Attributes;
    using global::Repository.Domain.Model;
    using global::Repository.Domain.Model.Interfaces;
    using global::Repository.Domain.Validation;
    #endregion

    [DataContract]
    [Resource(Name = "FileExtension", FullName = "FileExtension", Operations = Operations.All)]
    [AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete))]
    public class FileExtension : AbstractRepositoryRootObject, ICopyable<FileExtension>, IValidatable<FileExtension>, IRebuildableEntity
	{
		#region Fields

        /// <summary>
        /// All entity state lives here. Wrappers made by GetCopyFromCache share one instance until
        /// a setter swaps it out.
        /// </summary>
        private InnerFileExtension innerObj;
        /// <summary> Cache for access to other objects if running in memory. </summary>
        private ICachedEntity _cache
        {
            // The cache is stored on the inner state, so replacing innerObj also changes which
            // cache this wrapper sees.
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }

        /// <summary> Checks if the object is Immutable, and throws an exception of attempted to update. </summary>
        public void CheckIsMutable()
        {
            // Only reports the flag by throwing. Unlike the setters, it does not switch to a
            // mutable copy.
            if (innerObj.Immutable)
            {
                throw (new InvalidOperationException("Immutable object is not abled to be updated."));
            }
        }
		#endregion
		#region Properties

        /// <summary>
		/// Gets or sets the identitfier of the object.
		/// </summary>
		[Key]
		[InCondensed]
		[StandardProperty]
		[DataMember(Name = "id")]
        public override Guid ID
        {
            // The getter reads innerObj without a null check; every constructor assigns innerObj
            // before any property is read.
            get { return innerObj.ID; }
            set
            {
                // Copy-on-write: an immutable inner state is never edited in place. For example,
                // on a ToImmutable result, setting ID first replaces innerObj with
                // innerObj.ToMutable(), so the immutable state other holders may share keeps its
                // old values.
                if (innerObj == null)
                {
                    innerObj = new InnerFileExtension();
                }
                else if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ID = value;
            }
        }

        /// <summary>
		/// Gets or sets the entity creation timestamp.
		/// </summary>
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
                    innerObj = new InnerFileExtension();
                }
                else if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.CreatedDate = value;
            }
        }

        /// <summary>
		/// Gets or sets last updated timestamp of the enitty.
		/// </summary>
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
                    innerObj = new InnerFileExtension();
                }
                else if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ModifiedDate = value;
            }
        }

        /// <summary>
		/// Gets or sets the identity/name of user that updated the entity.
		/// </summary>
		[Required]
		[StandardProperty]
		[MaxLength()]
		[DataMember(Name = "modifiedByUserName")]
		
		[DefaultValue("")]
        public override string ModifiedByUserName
        {
            get { return innerObj.ModifiedByUserName; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerFileExtension();
                }
                else if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ModifiedByUserName = value;
            }
        }

        /// <summary>
		/// Gets or sets the name.
		/// </summary>
		[Required]
		[InCondensed]
		[SecurityAccessible]
		[MaxLength()]
		[DataMember(Name = "name")]
		
		[DefaultValue("")]
        public virtual string Name
        {
            get { return innerObj.Name; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerFileExtension();
                }
                else if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Name = value;
            }
        }

        /// <summary>
        /// Fills the MimeTypeId
        /// </summary>
		public void MimeTypeIdSetId(Guid id)
		{
			// Writes the stored ID straight to the current inner state, without the mutable switch
			// the property setters perform.
			innerObj.MimeTypeIdSetId(id);
		}
		
        /// <summary>
		/// Reference to MimeType.
		/// </summary>
		[Reference]
		[DataMember(Name = "mimeType")]
        public virtual MimeType MimeType
        {
            get { return innerObj.MimeType; }
            set
            {
				if (innerObj == null)
                {
                    innerObj = new InnerFileExtension();
                }
				else if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.MimeType = value;
            }
        }


        /// <summary>
		/// Navigationnal relation FileExtensionWhiteLists.
		/// </summary>
		[Navigational]
        public virtual List<FileExtensionWhiteList> FileExtensionWhiteLists
        {
            get { return innerObj.FileExtensionWhiteLists; }
            set
            {
				if (innerObj == null)
                {
                    innerObj = new InnerFileExtension();
                }
				else if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.FileExtensionWhiteLists = value;
            }
        }
		
		

        /// <summary>
        /// Adds the ID to the Ids of the FileExtensionWhiteLists.
        /// </summary>
        public void FileExtensionWhiteListsIdsAddId(Guid id)
        {
            // Forwards to the inner state's ID list, again without switching an immutable inner
            // state to a mutable copy.
            innerObj.FileExtensionWhiteListsIdsAddId(id);
        }

        /// <summary>
        /// Deletes the ID from the Ids of the FileExtensionWhiteLists.
        /// </summary>
        public void FileExtensionWhiteListsIdsDeleteId(Guid id)
        {
            innerObj.FileExtensionWhiteListsIdsDeleteId(id);
        }
		#endregion

		#region Constructors

        /// <summary>
        /// Comstructs a new instance of the <see cref="FileExtension"/> class.
        /// </summary>
        public FileExtension()
        {
            // ID = new Guid() yields Guid.Empty, so a new entity has no identity until one is
            // assigned.
            innerObj = new InnerFileExtension();
			ID = new Guid();
			CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = "";
			Name = "";
			FileExtensionWhiteLists = new List<FileExtensionWhiteList>();
        }
		
		/// <summary>
        /// Comstructs a new instance of the <see cref="FileExtension"/> class.
        /// </summary>
        public FileExtension(IRepositoryObject repositoryObject)
            : this(false)
        {
            // Chains through the bool constructor with false, so MimeType is left unset before
            // Copy fills the fields from repositoryObject.
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// Comstructs a new instance of the <see cref="FileExtension"/> class.
        /// </summary>
        public FileExtension(bool populateExtensively)
            : this()
        {
			// Init is overridden here with an empty body, so on this class the call does nothing.
			Init(false);
			
			if (populateExtensively)
			{
				// Gives callers a non-null, blank MimeType to fill in, rather than a null
				// reference.
				MimeType = new MimeType();
			}
        }
		#endregion

		#region Methods

		/// <summary>
 		/// Copies all mutable properties from the source.
 		/// </summary>
 		public void CopyFrom(FileExtension source,
			bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			// Makes this instance the copy target, so the source's values overwrite its fields. A
			// depth of -1 never counts down to 0, so references are followed without limit, while
			// 0 leaves MimeType null.
			source.GetScalarCopy(new ModelInstanceCache(),
				includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}
        
		/// <summary>
        /// Creates a scalar copy of FileExtension.
        /// </summary>
        /// <returns>Copy if the FileExtension object. Standard properties will be ignored. References will not be set. Children will not be created.</returns>
        public FileExtension GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			// Maps the flag to depths: true becomes -1 (unlimited) and false becomes 0 (no
			// references).
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		/// <summary>
        /// Creates a scalar copy of FileExtension.
        /// </summary>
        /// <returns>Copy if the FileExtension object.</returns>
        public FileExtension GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}

		/// <summary>
		/// When target is null a fresh instance is created; otherwise the given object is filled in
		/// place and returned.
		/// </summary>
		internal FileExtension GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, FileExtension target = null)
		{
			var copy = target ?? new FileExtension();

			if (includeStandardProperties)
			{
				copy.ID = this.ID;
				copy.CreatedDate = this.CreatedDate;
				copy.ModifiedDate = this.ModifiedDate;
				copy.ModifiedByUserName = this.ModifiedByUserName;
			}

			copy.Name = this.Name;
 
			// Depth example: with refDepth 1, MimeType is copied with refDepth 0, so the MimeType
			// copy's own references are dropped. The instance cache is keyed by the source
			// MimeType, and the factory receives dst as the object to fill.
			copy.MimeType = refDepth == 0 ? null : instanceCache.GetOrAdd(
				this.MimeType,
				dst => this.MimeType?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));

			// The whitelist collection is always reset to a new empty list, whatever childDepth
			// is; childDepth is only passed on to the MimeType copy.
			copy.FileExtensionWhiteLists = new List<FileExtensionWhiteList>();

			return copy;
		}

		/// <summary>
        /// Returns a copy of this instance, without reference to object in Cache and with the same related objects.
        /// </summary>
        public FileExtension GetFullCopy()
        {
			// Builds a new inner state through the setters, but MimeType, the
			// FileExtensionWhiteLists list and Privileges are the same instances as the source's.
			// Adding to the copy's list therefore also changes this object's list. No cache is
			// carried over.
			return new FileExtension
			{
				ID = this.ID,
				CreatedDate = this.CreatedDate,
				ModifiedDate = this.ModifiedDate,
				ModifiedByUserName = this.ModifiedByUserName,
				Name = this.Name,
 
				MimeType = this.MimeType,
				FileExtensionWhiteLists = this.FileExtensionWhiteLists,
				Privileges = this.Privileges
			};
        }

		/// <summary>
		/// Returns an immutable shallow copy with ID relations.
		/// </summary> 
		public FileExtension ToImmutable(ICachedEntity cache,
			bool includeNavigational = true)
		{
			// An already immutable instance is returned as is, not copied.
			if (innerObj.Immutable)
				return this;

			// A cache must come from the argument or from this object, since the snapshot resolves
			// relations through it.
			if (cache == null && _cache == null)
				throw InMemoryMissingCacheObjectException("FileExtension");

			// The inner state made by the constructor is replaced at once by a new, still-mutable
			// one that carries the chosen cache.
			var copy = new FileExtension();
			var newInnerObj = new InnerFileExtension();
			copy.innerObj = newInnerObj;
			newInnerObj._cache = cache ?? _cache;

			// These setters write directly, because newInnerObj is not marked immutable until the
			// end of the method.
			copy.ID = this.ID;
			copy.CreatedDate = this.CreatedDate;
			copy.ModifiedDate = this.ModifiedDate;
			copy.ModifiedByUserName = this.ModifiedByUserName;
			newInnerObj.Name = this.Name;
			// The MimeType reference is reduced to its ID. When MimeType is null, MimeTypeId keeps
			// the new inner state's default.
			if (!innerObj.Immutable)
			{
				if (this.MimeType != null)
				    newInnerObj.MimeTypeId = this.MimeType.ID;
			}
			else
			{
				newInnerObj.MimeTypeId = innerObj.MimeTypeId;
			}
			// Starts with an empty ID list, so when includeNavigational is false the snapshot
			// holds no whitelist IDs.
			newInnerObj.FileExtensionWhiteListsIds = new List<Guid>();

			if (includeNavigational)
			{
				if (!innerObj.Immutable)
				{
					if (this.FileExtensionWhiteLists != null)
					   newInnerObj.FileExtensionWhiteListsIds.AddRange(this.FileExtensionWhiteLists.Select(x => x.ID));
				}
				else
				{
					newInnerObj.FileExtensionWhiteListsIds.AddRange(innerObj.FileExtensionWhiteListsIds);
				}
			}

			// Set last, so the steps above could write without triggering copy-on-write. From here
			// on, any setter call on the copy first detaches to a mutable inner state.
			newInnerObj.Immutable = true;
			return copy;
		}

		/// <summary>
		/// Returns an mutable shallow copy with ID relations.
		/// </summary> 
		public FileExtension ToMutable()
		{
			if (!innerObj.Immutable)
				return this;

			// The new wrapper gets its own inner state from InnerFileExtension.ToMutable, so this
			// snapshot is left as it was.
			return new FileExtension { innerObj = innerObj.ToMutable() };
		}

		/// <summary>
		/// Returns an MemoryCache initialized copy with ID relations.
		/// </summary> 
		public FileExtension GetCopyFromCache()
		{
		    // Both wrappers share one inner state. While it is mutable, a write through either is
		    // visible in both; once it is immutable, the first write detaches the writer.
		    return new FileExtension { innerObj = innerObj };
		}

		/// <summary>
		/// Copy navigational properties
		/// </summary>
		public void CopyNavigationalProperties(object source)
		{
			// A null source is ignored. A source that is not a FileExtension makes the cast throw
			// InvalidCastException.
			if (source == null)
				return;

			var copy = (FileExtension) source;
			// Assigns the same list instance, not a copy of its items.
			FileExtensionWhiteLists = copy.FileExtensionWhiteLists;
 
		}

		/// <summary>
		/// Only for immutable, cache-bound instances. It looks up the MimeType by its stored ID and
		/// adds this ID to that MimeType's FileExtensions IDs on Add, or removes it on Delete.
		/// Other action types, and a MimeType missing from the cache, change nothing.
		/// </summary>
		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			if (!innerObj.Immutable)
				throw new Exception("Invalid operation. SyncRelatedCache for FileExtension is only for cached objects.");

			if (_cache == null) throw new Exception("Object not in cache.");

			var mimeType = _cache.Get<MimeType>(innerObj.MimeTypeId);
			if (mimeType != null)
            {
                if (syncActionType == SyncActionType.Add)
                {
                    mimeType.FileExtensionsIdsAddId(ID);
                }
                else if (syncActionType == SyncActionType.Delete)
                {
                    mimeType.FileExtensionsIdsDeleteId(ID);
                }
            }
        }

		/// <summary>
		/// Left empty: no child relation of this entity is recorded in the cache here.
		/// </summary>
		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
		{
		}

		public override Guid GetRelatedObjectID(string propertyName)
        {
           // The name match is exact and case-sensitive. Any other name, or an unset MimeType,
           // yields Guid.Empty.
           if (propertyName == "MimeType" && MimeType != null) return MimeType.ID;
            return Guid.Empty;
        }
		
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // Returns an empty list: no related entity takes part in this entity's security
            // checks.
            return new List<Tuple<Type, Guid>>
                       {
                       };
        }

        public override IDictionary<string, string> GetPropertyValues()
        {
            var propertyValues = new Dictionary<string, string>();
            // Dates use a fixed pattern with microsecond precision, so values can be compared as
            // strings. "MimeType.ID" is an empty string when no MimeType is set.
            propertyValues.Add("ID", ID.ToString() ?? string.Empty);
			propertyValues.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff") ?? string.Empty);
            propertyValues.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff") ?? string.Empty);
            propertyValues.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
            propertyValues.Add("Name", Name ?? string.Empty);
            propertyValues.Add("MimeType.ID", MimeType != null ? MimeType.ID.ToString() : string.Empty);
            return propertyValues;
        }

		public override Guid GetSingleReferenceID(string referenceName)
        {
           // Same rule as GetRelatedObjectID, but calling Equals on referenceName throws
           // NullReferenceException when the name is null.
           if (referenceName.Equals("MimeType") && MimeType != null) return MimeType.ID;
            return Guid.Empty;
        }

		/// <summary>
		/// Inits collections and optional objects.
		/// </summary>
		public override void Init(bool initOptional)
		{
		}

		public override bool Equals(object obj)
		{
			var compareTo = obj as FileExtension;
			// Needs the base comparison to pass and Name to match; string equality here is ordinal
			// and case-sensitive. MimeType and the whitelists are not compared.
			return compareTo != null && base.Equals(compareTo) && Equals(Name, compareTo.Name);
		}

		public override int GetHashCode()
		{
			// Multiplication binds tighter than XOR, so only Name's hash is multiplied by 397. A
			// null Name contributes 0, which keeps the hash consistent with Equals.
			return base.GetHashCode() ^ ((Name != null) ? Name.GetHashCode() : 0)*397;
		}

		public bool Validate(IValidator<FileExtension> validator,
			ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			// A null validator throws before validation; the result and brokenRules come entirely
			// from validator.IsValid.
			if (validator == null) throw new ArgumentNullException("validator");
			return validator.IsValid(this, operation, out brokenRules);
		}

		public override void Identify()
		{
			base.Identify();
		}

		public override void ModifyDate(DateTime modifyDate,
			ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
		{
			// Passes through to the base class; modifyDateFlag defaults to updating only
			// ModifiedDate.
			base.ModifyDate(modifyDate, modifyDateFlag);
		}

		public override void ModifyUserName(string modifiedByUserName)
		{
			base.ModifyUserName(modifiedByUserName);
		}



		#endregion

		#region IRebuildableEntity

		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
			// Lowercasing with the invariant culture lets "MimeType", "mimeType" and "MIMETYPE"
			// all match. Any other name is silently ignored, and a null value clears MimeType.
			propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);
			if (propertyName == "mimetype")
                { this.MimeType = (MimeType)singleChildOrRef; return; }
		}

        #endregion
    }
}
