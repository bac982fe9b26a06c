namespace Repository.Domain.Model
{
    using Attributes;
    using Garvovex.Sense.ExtendedFramework;
    using Garvovex.Sense.ExtendedFramework.Attributes;
    using Extensions;
    using Interfaces;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Runtime;
    using System.Runtime.Serialization;
    using Validation;
    using Garvovex.Sense.ExtendedFramework.Extensions;

    [DataContract]
	[RootObjectType(typeof(SharedContent))]
	[Resource(Name = "MetaData", FullName = "SharedContent.MetaData", Operations = Operations.All)]
	[AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete))]
	public class SharedContentMetaData: AbstractRepositoryObject, ICopyable<SharedContentMetaData>, IValidatable<SharedContentMetaData>, IRebuildableEntity
	{
		private InnerSharedContentMetaData innerObj;

		private ICachedEntity _cache
		{
			get { return innerObj._cache; }
			set { innerObj._cache = value; }
		}
		/// <summary>
		/// Checks if the instance is mutable, and if not, throws an <see cref="InvalidOperationException"/>.
		/// </summary>
		public void CheckIsMutable()
        {
			if (innerObj.Immutable)
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }
        [Key]
		[InCondensed]
		[StandardProperty]
		[DataMember(Name="id")]
		public override System.Guid ID
		{
			get { return innerObj.ID; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerSharedContentMetaData();
				}
				// Copy-on-write: writing into a frozen inner object would change every wrapper
				// that shares it, so the setter first swaps in a mutable copy. The other setters
				// follow the same pattern.
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.ID = value;
			}
		}
        [Required]
		[StandardProperty]
		[DataMember(Name="createdDate")]
		[DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
		public override System.DateTime CreatedDate
		{
			get { return innerObj.CreatedDate; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerSharedContentMetaData();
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
		[DataMember(Name="modifiedDate")]
		[DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
		public override System.DateTime ModifiedDate
		{
			get { return innerObj.ModifiedDate; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerSharedContentMetaData();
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
		[DataMember(Name="modifiedByUserName")]
		[DefaultValue("")]
		[MaxLength]
		public override string ModifiedByUserName
		{
			get { return innerObj.ModifiedByUserName; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerSharedContentMetaData();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.ModifiedByUserName = value;
			}
		}
        /// <summary>
        /// The 100-character limit and Required apply to validation and the database column. The
        /// setter itself doesn't enforce them.
        /// </summary>
        [Required]
		[InCondensed]
		[DataMember(Name="key")]
		[DefaultValue("")]
		[MaxLength(100)]
		public virtual string Key
		{
			get { return innerObj.Key; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerSharedContentMetaData();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.Key = value;
			}
		}
        /// <summary>
        /// Value is optional and limited to 2048 characters. The constructor still starts it as an
        /// empty string, not null.
        /// </summary>
        [IsOptional]
		[InCondensed]
		[DataMember(Name="value")]
		[DefaultValue("")]
		[MaxLength(2048)]
		public virtual string Value
		{
			get { return innerObj.Value; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerSharedContentMetaData();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.Value = value;
			}
		}
        [Navigational]
		public virtual SharedContent SharedContent
		{
			get { return innerObj.SharedContent; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerSharedContentMetaData();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.SharedContent = value;
			}
		}
        /// <summary>
		/// Sets the Id for many-to-one child SharedContent to specified value (parameter id), 
		/// NOTE - in most cases, you should set the navigational SharedContent property directly on this object, service will internally set the child Id.
		/// </summary>
		/// <param name="id"></param>
		public void SharedContentIdSetId(System.Guid id)
		{
			innerObj.SharedContentIdSetId(id);
		}
/// <summary>
		/// Constructor
		/// </summary>
		public SharedContentMetaData()
		{
			innerObj = new InnerSharedContentMetaData();
            // The setters run after innerObj is created, so each default goes through the normal
            // copy-on-write path. The dates start at the SQL minimum (1753-01-01), so they fit the
            // stored date range and match the DefaultValue attributes.
            ID = default(System.Guid);
			CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = "";
			Key = "";
			Value = "";
		}

		/// <summary>
		/// Initializes a new instance of the <see cref = "SharedContentMetaData" /> class by making a copy of the existing
		/// passed in <paramref name="repositoryObject" />instance.
		/// </summary>
		/// <param name="repositoryObject"></param>		
		public SharedContentMetaData(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}
        
		/// <summary>
		/// Constructor
		/// </summary>
		public SharedContentMetaData(bool populateExtensively): this()
		{
			Init(false);
		}

		/// <summary>
		/// Copy from a source instance of the same type
		/// </summary>
		/// <param name = "source">Source instance to copy from</param>		
		/// <param name="includeStandardProperties">Indicates whether to include standard properties such as identifier, update time, update name</param>
		/// <param name="includeRefsAndChildren">Indicates whether to include references and children</param>
		public void CopyFrom(SharedContentMetaData source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{	
			// Passing true gives -1 for both depths, and false gives 0. The scalar copy shown here
			// clears SharedContent either way.
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}

		/// <summary>
		/// Retrieves the scalar copy from the actual entity 
		/// </summary>
		/// <param name="includeStandardProperties">Indicates whether to include standard properties such as identifier, update time, update name</param>
		/// <param name="includeRefsAndChildren">Indicates whether to include reference and childrenn</param>
		/// <returns></returns>
		public SharedContentMetaData GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}
		
		/// <summary>
		/// Retrieves the scalar copy from the actual entity 
		/// </summary>
		/// <param name="includeStandardProperties">Indicates whether to include standard properties such as identifier, update time, update name</param>
		/// <param name="refDepth">The depth of navigation into parent properties</param>
		/// <param name="childDepth">The depth of navigation into children properties</param>
		/// <returns></returns>
		public SharedContentMetaData GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{			
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
		}

		/// <summary>
		/// Retrieves the scalar copy from the actual entity 
		/// </summary>
		/// <param name="instanceCache"></param>
		/// <param name="includeStandardProperties">Indicates whether to include standard properties such as identifier, update time, update name</param>
		/// <param name="refDepth">The depth of navigation into parent properties</param>
		/// <param name="childDepth">The depth of navigation into children properties</param>
		/// <returns></returns>
		internal SharedContentMetaData GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, SharedContentMetaData target = null)
		{
			var retVal = target ?? new SharedContentMetaData();
			if (includeStandardProperties)
			{
				retVal.ID = ID;
				retVal.CreatedDate = CreatedDate;
				retVal.ModifiedDate = ModifiedDate;
				retVal.ModifiedByUserName = ModifiedByUserName;
			}
			
            retVal.Key = Key;			
            retVal.Value = Value;			

            // A scalar copy always drops the parent reference, even when a depth is given. A
            // target passed in also loses any SharedContent it had.
            retVal.SharedContent = null;
			return retVal;
		}

		/// <summary>
		/// Returns a copy of the entity, including all standard properties, child, and parent properties
		/// </summary>		
		public SharedContentMetaData GetFullCopy()
		{
			// Unlike the scalar copy, this copy keeps the same SharedContent reference and does
			// not clone it. The result is always mutable.
			return new SharedContentMetaData { ID = ID, CreatedDate = CreatedDate, ModifiedDate = ModifiedDate, ModifiedByUserName = ModifiedByUserName, Key = Key, Value = Value, SharedContent = this.SharedContent };
		}
		
		/// <summary>
		/// Returns an immutable copy of this SharedContentMetaData optionally using cache (can produce cyclic copy from children and parents, but is faster)
		/// </summary>
		/// <returns></returns>
        public SharedContentMetaData ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
            // A frozen instance is returned as it is, since it can't change and is safe to reuse.
            if (innerObj.Immutable)
				return this;

			// A frozen copy needs a cache. The one passed in is used first, and this instance's
			// own cache is used if none is passed.
			if (cache == null && _cache == null)
				throw InMemoryMissingCacheObjectException(nameof(SharedContentMetaData));

			var model = new SharedContentMetaData();            
			model.innerObj = new InnerSharedContentMetaData();			
			model.innerObj._cache = cache != null ? cache : _cache;

			model.ID = ID;			
			model.CreatedDate = CreatedDate;			
			model.ModifiedDate = ModifiedDate;			
			model.ModifiedByUserName = ModifiedByUserName;			
			// Key and Value are written straight to the new inner object, while the standard
			// properties above go through the setters. This works because the new inner object is
			// still mutable until the flag is set below.
			model.innerObj.Key = Key;			
			model.innerObj.Value = Value;			
			if (includeNavigational)
			{
				// This check is always true here, because frozen instances already returned at the
				// top. A mutable instance records only the parent's ID from the SharedContent
				// navigation property. A missing parent leaves SharedContentId unset.
				if (!innerObj.Immutable)
				{
				if (this.SharedContent != null)
				{
					model.innerObj.SharedContentId = this.SharedContent.ID;				}
				}
				else
				{
					model.innerObj.SharedContentId = innerObj.SharedContentId;
				}
			}
			// The freeze flag is set last, because the assignments above would otherwise copy the
			// inner object instead of filling it.
			model.innerObj.Immutable = true;
			return model;
		}

		/// <summary>
		/// Gets a version of this model in mutable form
		/// </summary>
		/// <returns>A version of this model, in mutable form</returns>
        public SharedContentMetaData ToMutable()
		{
            if (!innerObj.Immutable)
				return this;

            // The new wrapper takes a mutable copy of the inner object, so the frozen original and
            // anything sharing it stay unchanged.
            return new SharedContentMetaData() { innerObj = innerObj.ToMutable() };
		}
		
		/// <summary>
		/// Creates a copy of this object to ensure the returned object is a different instance
		/// </summary>
		/// <returns>A similar copy of the model, but as a different instance</returns>
        public SharedContentMetaData GetCopyFromCache()
        {
            // The new wrapper shares the same inner object, so it is a different instance but not
            // a separate copy. Because of the copy-on-write in the setters, changing a frozen
            // result leaves the shared inner object as it was.
            return new SharedContentMetaData() { innerObj = innerObj};
        }

		/// <summary>
		/// Copies only navigational properties set in the source.
		/// </summary>
		/// <param name="source"></param>
		public void CopyNavigationalProperties(object source)
		{
			if (source != null)
			{
				var typedSource = (SharedContentMetaData)source;

				this.SharedContent = typedSource.SharedContent;
			}
		}

		/// <summary>
		/// Updates the cache for immutable objects when related objects change.
		/// </summary>
		/// <param name="syncActionType"></param>
		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			// Only frozen, cached instances may call this. A mutable instance or one with no cache
			// throws.
			if(!innerObj.Immutable)
			{
				throw new Exception($"Invalid operation. {nameof(SyncRelatedCache)} for {nameof(SharedContentMetaData)} is only for cached objects.");
			}

			if (_cache == null)
			{
				throw new Exception("Object not in cache.");
			}

		}

		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
		{
			
		}

		/// <summary>
		///  Gets the id of the related object on the specified property name
		/// </summary>
		/// <param name="propertyName"></param>
		/// <returns></returns>
		public override System.Guid GetRelatedObjectID(string propertyName)
		{
			return System.Guid.Empty;
		}

		/// <summary>
		/// Gets the entities related to the current entity in order to perform security checks on them
		/// </summary>
		/// <returns></returns>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			var retVal = new List<Tuple<Type, Guid>>();
			
            return retVal;	
		}

		/// <summary>
		/// Return all property names and values as a dictionary, with all values stored as string.  Used for rule validation mainly.
		/// </summary>
		/// <returns></returns>
		public override IDictionary<string, string> GetPropertyValues()
		{
			var retVal = new Dictionary<string, string>();
			// Add throws on a duplicate key. Each property name appears once here.
			retVal.Add(nameof(ID), ID.ToString());
			// The fixed format keeps date values comparable as text. For example, 2020-03-05
			// 14:07:09.5 becomes "20200305T140709.500000".
			retVal.Add(nameof(CreatedDate), CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			retVal.Add(nameof(ModifiedDate), ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			// Null strings become empty strings, so rule checks never see a null value.
			retVal.Add(nameof(ModifiedByUserName), ModifiedByUserName == null ? string.Empty : ModifiedByUserName ?? string.Empty); 
			retVal.Add(nameof(Key), Key == null ? string.Empty : Key ?? string.Empty); 
			retVal.Add(nameof(Value), Value == null ? string.Empty : Value ?? string.Empty); 
			return retVal;
		}

		/// <summary>
		/// Gets the Id of the single reference on the specified reference name
		/// </summary>
		/// <param name="referenceName"></param>		
		public override System.Guid GetSingleReferenceID(string referenceName)
		{
			return System.Guid.Empty;
		}

		public override void Init(bool initOptional)
		{		
		}
		
		public override bool Equals(object obj)
		{
			var typeObj = obj as SharedContentMetaData;

			// Base equality is checked first, then Key and Value. Both use ordinal, case-sensitive
			// comparison, and two nulls count as equal.
			return
				typeObj != null
				&& base.Equals(typeObj)
				&& (Key == null ? typeObj.Key == null : Key.Equals(typeObj.Key))				
				&& (Value == null ? typeObj.Value == null : Value.Equals(typeObj.Value))				
				;
		}
		public override int GetHashCode()
		{
			// Hash codes can overflow, so unchecked lets them wrap instead of throwing. Key and
			// Value are folded in with the same factor of 397, so swapping the two strings gives
			// the same hash. This is allowed for hashing, but it causes more collisions.
			unchecked
			{
				var result = base.GetHashCode();
				result = result ^ (Key != null ? Key.GetHashCode() : 0) * 397;
				result = result ^ (Value != null ? Value.GetHashCode() : 0) * 397;				
				return result;
			}
		}
		#region IValidatable members
		
		/// <summary>
		/// Validate SharedContentMetaData using SharedContentMetaDataValidator
		/// </summary>
		/// <param name="validator">SharedContentMetaDataValidator to use for validation</param>
		/// <param name="operation">The specified persistence operation</param>
		/// <param name="brokenRules">List of broken rules to be populated</param>
		/// <returns>true if valid, false otherwise</returns>
		public bool Validate(IValidator<SharedContentMetaData> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			// A missing validator fails fast instead of reporting the object as valid.
			if (validator == null)
				throw new ArgumentNullException(nameof(validator));
			return validator.IsValid(this, operation, out brokenRules);
		}
		#endregion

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


		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{			
		}

	}
}
