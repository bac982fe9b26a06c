/*
 * Defines a license entity for analyzer time access: a name, a count of assigned units, three
 * minute counters that are not mapped to the database, and a list of usage records. Every property
 * reads from and writes to a private inner object; standard setters swap an immutable inner object
 * for a mutable copy before writing. ToImmutable builds a cached snapshot that keeps the usages
 * only as their IDs, ToMutable turns such a snapshot back into an editable wrapper, and
 * GetCopyFromCache wraps the same inner object again. The remaining members copy values, build the
 * persisted property map, compare and hash instances, and hand validation to a supplied validator.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration;
using System.Dynamic;
using System.Linq;
using System.Runtime.Serialization;

using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.RulesEngine;



namespace Repository.Domain.Model
{
	#region Model

	#region LicenseAnalyzerTimeAccessType

	/// <summary>
	/// LicenseAnalyzerTimeAccessType inheritable entity.
	/// </summary>
	#endregion
	[DataContract]
	[Resource(Name = "AnalyzerTimeAccessType", FullName = "License.AnalyzerTimeAccessType", Operations = Operations.All)]
	[AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Export | SecurityActions.Read))]
	public class LicenseAnalyzerTimeAccessType : AbstractRepositoryRootObject, ICopyable<LicenseAnalyzerTimeAccessType>, IValidatable<LicenseAnalyzerTimeAccessType>, IRebuildableEntity
	{
		/// <summary>
		/// Holds all state of the entity; the wrapper has no other data fields. Every constructor
		/// assigns it, so the getters assume it is never null.
		/// </summary>
		private InnerLicenseAnalyzerTimeAccessType innerObj;
		
		#region Properties

		/// <summary>
		/// Forwards to the cache reference kept on the inner object. ToImmutable and
		/// SyncRelatedCache read it to check whether the entity belongs to a cache.
		/// </summary>
		Interfaces.ICachedEntity _cache 
		{
			get { return innerObj._cache; }
			set { innerObj._cache = value; }
		}

		/// <summary>
		/// Lets callers fail early with InvalidOperationException when the inner object is a
		/// cached, immutable snapshot, before they try an update.
		/// </summary>
		public void CheckIsMutable()
		{
			if (innerObj.Immutable)
			{
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
			}
		}

		[Key]
		[InCondensedAttribute]
		[StandardProperty]
		[DataMember(Name = "id")]
		public override System.Guid ID
		{
			get
			{
				return innerObj.ID;
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerLicenseAnalyzerTimeAccessType();
				}
				// Copy-on-write: an immutable inner object may be shared with cached wrappers, so
				// it is replaced by a mutable copy and the shared instance is left unchanged. The
				// other standard setters follow the same pattern.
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
		public override System.DateTime CreatedDate
		{
			get
			{
				return innerObj.CreatedDate;
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerLicenseAnalyzerTimeAccessType();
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
		public override System.DateTime ModifiedDate
		{
			get
			{
				return innerObj.ModifiedDate;
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerLicenseAnalyzerTimeAccessType();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.ModifiedDate = value;
			}
		}

		[Required]
		[MaxLength]
		[StandardProperty]
		[DataMember(Name = "modifiedByUserName")]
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
					innerObj = new InnerLicenseAnalyzerTimeAccessType();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.ModifiedByUserName = value;
			}
		}

		[Required]
		[MaxLength(255)]
		[DataMember(Name = "name")]
		[DefaultValue("")]
		[InCondensed]
		[SecurityAccessible]
		public virtual string Name
		{
			get
			{
				return innerObj.Name;
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerLicenseAnalyzerTimeAccessType();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.Name = value;
			}
		}

		/// <summary>
		/// NotMapped keeps the three minute counters out of the database mapping. Their setters
		/// write straight to the inner object without the null or immutability handling used by the
		/// other setters.
		/// </summary>
		[IsOptional]
		[DataMember(Name = "usedMinutes")]
		[NotMapped]
		public virtual int UsedMinutes
		{
			get
			{
				return innerObj.UsedMinutes;
			}
			set
			{
				innerObj.UsedMinutes = value;
			}
		}

		[IsOptional]
		[DataMember(Name = "remainingMinutes")]
		[NotMapped]
		public virtual int RemainingMinutes
		{
			get
			{
				return innerObj.RemainingMinutes;
			}
			set
			{
				innerObj.RemainingMinutes = value;
			}
		}

		[IsOptional]
		[DataMember(Name = "assignedMinutes")]
		[NotMapped]
		public virtual int AssignedMinutes
		{
			get
			{
				return innerObj.AssignedMinutes;
			}
			set
			{
				innerObj.AssignedMinutes = value;
			}
		}

		[Required]
		[DataMember(Name = "assignedUnits")]
		public virtual int AssignedUnits
		{
			get
			{
				return innerObj.AssignedUnits;
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerLicenseAnalyzerTimeAccessType();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.AssignedUnits = value;
			}
		}

		/// <summary>
		/// Navigational collection of usage records. An immutable snapshot keeps only the IDs of
		/// these records; the two methods below change that ID list on the inner object.
		/// </summary>
		[Navigational]
		public virtual List<LicenseAnalyzerTimeAccessUsage> LicenseAnalyzerTimeAccessUsages
		{
			get
			{
				return innerObj.LicenseAnalyzerTimeAccessUsages;
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerLicenseAnalyzerTimeAccessType();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.LicenseAnalyzerTimeAccessUsages = value;
			}
		}

		
		/// <summary>
		/// Delegates to the inner object, which maintains the list of usage IDs used by cached
		/// snapshots.
		/// </summary>
		public void LicenseAnalyzerTimeAccessUsagesIdsAddId(Guid id)
		{
			innerObj.LicenseAnalyzerTimeAccessUsagesIdsAddId(id);
		}

		public void LicenseAnalyzerTimeAccessUsagesIdsDeleteId(Guid id)
		{
			innerObj.LicenseAnalyzerTimeAccessUsagesIdsDeleteId(id);
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="LicenseAnalyzerTimeAccessType"/> class.
		/// </summary>
		public LicenseAnalyzerTimeAccessType()
		{
			innerObj = new InnerLicenseAnalyzerTimeAccessType();
			
			// Goes through the setter, so ID starts as Guid.Empty until something assigns a real
			// identifier.
			ID = default(System.Guid);
			
			CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = "";
			Name = "";
			// Starting with an empty list means a new instance never returns null from the usages
			// getter.
			LicenseAnalyzerTimeAccessUsages = new List<LicenseAnalyzerTimeAccessUsage>();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LicenseAnalyzerTimeAccessType"/> class.
		/// </summary>
		/// <param name="repositoryObject">The repository object.</param>
		public LicenseAnalyzerTimeAccessType(IRepositoryObject repositoryObject) : this(false)
		{
			// Runs after the chained constructors have set the defaults, so values copied from the
			// repository object overwrite them.
			base.Copy(repositoryObject, this);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LicenseAnalyzerTimeAccessType"/> class.
		/// </summary>
		/// <param name="populateExtensively">If set to <c>true</c>, [populate extensively].</param>
		public LicenseAnalyzerTimeAccessType(bool populateExtensively) : this()
		{
			// Init is empty in this class, so this constructor behaves like the parameterless one.
			Init(false);
		}

		#region Scalar copy
		public void CopyFrom(LicenseAnalyzerTimeAccessType source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			// Copies into this instance by passing it as the target. A true includeRefsAndChildren
			// becomes -1 for both depth arguments, and false becomes 0.
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}

		public LicenseAnalyzerTimeAccessType GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		public LicenseAnalyzerTimeAccessType GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}

		internal LicenseAnalyzerTimeAccessType GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, LicenseAnalyzerTimeAccessType target = null)
		{
			// Writes into the given target when there is one; otherwise it copies into a new
			// default instance.
			LicenseAnalyzerTimeAccessType obj = target ?? new LicenseAnalyzerTimeAccessType();

			// When the flag is false, the target keeps its own ID, dates and user name, so a new
			// copy would still have Guid.Empty and the SQL minimum dates.
			if (includeStandardProperties)
			{
				obj.ID = ID;
				obj.CreatedDate = CreatedDate;
				obj.ModifiedDate = ModifiedDate;
				obj.ModifiedByUserName = ModifiedByUserName;
			}
			obj.Name = Name;
			obj.UsedMinutes = UsedMinutes;
			obj.RemainingMinutes = RemainingMinutes;
			obj.AssignedMinutes = AssignedMinutes;
			obj.AssignedUnits = AssignedUnits;
			// The copy always gets a new empty usage list, whatever the depth arguments are, so
			// usage records are never carried over by this method.
			obj.LicenseAnalyzerTimeAccessUsages = new List<LicenseAnalyzerTimeAccessUsage>();

			return obj;
		}

		#endregion

		#region Clone/Copy/GetCopy

		/// <summary>
		/// Gets a complete copy of this entity.
		/// </summary>
		/// <returns></returns>
        public LicenseAnalyzerTimeAccessType GetFullCopy()
        {
            // The object initializer runs through the public setters on a new mutable instance.
            // The usage list and Privileges are assigned by reference, so both objects share the
            // same list.
            return new LicenseAnalyzerTimeAccessType
            {
                ID = ID,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ModifiedByUserName = ModifiedByUserName,
                Name = Name,
                UsedMinutes = UsedMinutes,
                RemainingMinutes = RemainingMinutes,
                AssignedMinutes = AssignedMinutes,
                AssignedUnits = AssignedUnits,
                LicenseAnalyzerTimeAccessUsages = LicenseAnalyzerTimeAccessUsages,
                Privileges = Privileges
            };
        }

        public LicenseAnalyzerTimeAccessType ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // An instance that is already immutable is returned as it is, and no new snapshot is
            // built.
            if (innerObj.Immutable)
			{
                return this;                
            }
            else if (cache == null && _cache == null)
            {
                // A snapshot must be tied to a cache, so the method fails when neither the
                // argument nor the current inner object supplies one.
                // InMemoryMissingCacheObjectException is called and its result is thrown.
                throw InMemoryMissingCacheObjectException("LicenseAnalyzerTimeAccessType");
            }
            
            // The snapshot's inner object gets only the persisted scalars and an empty ID list;
            // the three unmapped minute counters keep their defaults. A cache passed as an
            // argument takes precedence over the current one.
            var ret = new LicenseAnalyzerTimeAccessType
            {
                innerObj = new InnerLicenseAnalyzerTimeAccessType {
                    _cache = cache != null ? cache : _cache,
                    ID = ID,
                    CreatedDate = CreatedDate,
                    ModifiedDate = ModifiedDate,
                    ModifiedByUserName = ModifiedByUserName,
                    Name = Name,
                    AssignedUnits = AssignedUnits,
                    LicenseAnalyzerTimeAccessUsagesIds = new List<Guid>()
                }
            };
            
            if (includeNavigational)
            {
                if (!innerObj.Immutable)
                {
                    // Only the IDs of the usage records are kept, so the snapshot does not hold on
                    // to the mutable record objects.
                    if (LicenseAnalyzerTimeAccessUsages != null) ret.innerObj.LicenseAnalyzerTimeAccessUsagesIds.AddRange(LicenseAnalyzerTimeAccessUsages.Select(x => x.ID));
                }
                else
                {
                    ret.innerObj.LicenseAnalyzerTimeAccessUsagesIds.AddRange(innerObj.LicenseAnalyzerTimeAccessUsagesIds);
                }
            }
            
            // The flag is set last, after the ID list has been filled, so the snapshot becomes
            // read-only only once it is complete.
            ret.innerObj.Immutable = true;
            
            return ret;
        }

		public LicenseAnalyzerTimeAccessType ToMutable()
		{
			// A mutable instance is returned unchanged, so callers may receive the same object
			// they passed in.
			if (!innerObj.Immutable )
			{
				return this;
			}

			// The new wrapper gets a mutable copy of the inner object, so later edits do not reach
			// the cached snapshot.
			return new LicenseAnalyzerTimeAccessType { innerObj = innerObj.ToMutable() };
		}

		public LicenseAnalyzerTimeAccessType GetCopyFromCache()
		{
			// The new wrapper shares the same inner object, including its cache reference and
			// immutable flag. Standard setters on the new wrapper replace its inner object with a
			// mutable copy instead of changing the shared one.
			return new LicenseAnalyzerTimeAccessType { innerObj = innerObj};
		}

		#endregion

		public void CopyNavigationalProperties(object source)
		{
			if (source != null)
			{
				// The cast throws InvalidCastException for any other type; a null source is
				// ignored. The usage list is then shared by reference.
				LicenseAnalyzerTimeAccessType sourceLicenseAnalyzerTimeAccessType = (LicenseAnalyzerTimeAccessType)source;
				LicenseAnalyzerTimeAccessUsages = sourceLicenseAnalyzerTimeAccessType.LicenseAnalyzerTimeAccessUsages;
			}
		}
		
        #region Sync - Not relevant for Analyzer time

        /// <summary>
        /// Syncs the related objects.
        /// </summary>
        /// <param name="syncActionType">Type of the sync action.</param>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
	        // Only checks preconditions: the instance must be an immutable snapshot held by a
	        // cache. When both checks pass, the method returns without doing anything.
	        if (!innerObj.Immutable)
	        {
		        throw new Exception("Invalid operation. SyncRelatedCache for LicenseAnalyzerTimeAccessType is only for cached objects.");
	        }
	        if (_cache == null)
	        {
		        throw new Exception("Object not in cache.");
	        }
		}

        /// <summary>
        /// Caches the child relation.
        /// </summary>
        /// <param name="entityObject">The entity object.</param>
        /// <param name="cache">The cache.</param>
        /// <param name="syncActionType">Type of the sync action.</param>
        /// <param name="dbObject">The db object.</param>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
		}


        #endregion

        #region Interfaces

        #region IRepositoryObject

		
		/// <summary>
		/// Gets related object ID.
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			// Returns Guid.Empty for every property name, because this entity has no single-valued
			// references.
			return Guid.Empty;
		}
		

		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			// Returns an empty list, so no other entity is consulted for this entity's security.
			return new List<Tuple<Type, Guid>> { };
		}
		

		/// <summary>
		/// Gets property values.
		/// </summary>
		/// <returns></returns>
		public override IDictionary<string, string> GetPropertyValues()
		{
			var returnDictionary = new Dictionary<string, string>();

			returnDictionary.Add("ID", ID.ToString());
			// The fixed pattern makes the date strings independent of culture; for example, the
			// default of 1753-01-01 00:00:00 becomes "17530101T000000.000000".
			returnDictionary.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			returnDictionary.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			// Null strings are stored as empty strings. The minute counters and the usage list are
			// not included in the map.
			returnDictionary.Add("ModifiedByUserName", ModifiedByUserName == null ? string.Empty : ModifiedByUserName.ToString());
			returnDictionary.Add("Name", Name == null ? string.Empty : Name.ToString());
			returnDictionary.Add("AssignedUnits", AssignedUnits.ToString());

			return returnDictionary;
		}
		
		/// <summary>
		/// Gets single reference ID that matches reference name.
		/// </summary>
		/// <param name="referenceName">Name of the reference.</param>
		/// <returns></returns>
		public override Guid GetSingleReferenceID(string referenceName)
		{
			// Returns Guid.Empty for every reference name, for the same reason as
			// GetRelatedObjectID.
			return Guid.Empty;
		}
		
		#endregion

		/// <inheritdoc />
		public override void Init(bool initOptional)
		{
			
		}

		#region Equals/Hashcode

		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			// Returns false for null and for objects that are not this type.
			var other = obj as LicenseAnalyzerTimeAccessType;
			if (other == null)
			{
				return false;
			}

			// Combines the base comparison with Name, the three minute counters and AssignedUnits.
			// The usage list does not take part, so two instances with different usage records can
			// still be equal.
			return base.Equals(other) && (Name == null ? other.Name == null : Name.Equals(other.Name)) 
				&&  UsedMinutes.Equals(other.UsedMinutes) 
				&&  RemainingMinutes.Equals(other.RemainingMinutes) 
				&&  AssignedMinutes.Equals(other.AssignedMinutes) 
				&&  AssignedUnits.Equals(other.AssignedUnits);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
		/// </returns>
		public override int GetHashCode()
		{
			// Starts from the base hash and folds in the same fields that Equals compares, so
			// instances that are equal also get equal hashes.
			var result = base.GetHashCode();
			
			unchecked {
				// Multiplication binds tighter than XOR, so each field hash is multiplied by 397
				// before it is mixed in; for example, AssignedUnits of 2 hashes to 2 and
				// contributes 794. The unchecked block lets these products wrap around instead of
				// throwing on overflow.
				result = result ^ (Name != null ? Name.GetHashCode() : 0) * 397;
				result = result ^ UsedMinutes.GetHashCode() * 397;
				result = result ^ RemainingMinutes.GetHashCode() * 397;
				result = result ^ AssignedMinutes.GetHashCode() * 397;
				result = result ^ AssignedUnits.GetHashCode() * 397;
			}

			return result;
		}
		#endregion

		/// <inheritdoc />
		public bool Validate(IValidator<LicenseAnalyzerTimeAccessType> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			if (validator == null)
			{
				// A null validator fails at once rather than producing an empty set of broken
				// rules.
				throw new ArgumentNullException(nameof(validator));
			}

			// The broken rules and the result come entirely from the validator; the entity adds no
			// rules of its own.
			return validator.IsValid(this, operation, out brokenRules);
		}

		#region Identification

		/// <inheritdoc />
		public override void Identify()
		{
			// Adds nothing to the base logic, so the ID is assigned exactly as the base class does
			// it.
			base.Identify();
		}

		#endregion

		#region Modifier

		/// <inheritdoc />
		public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
		{
			// Delegates unchanged; the flag chooses which date the base class updates, and
			// ModifiedDate is the default.
			base.ModifyDate(modifyDate, modifyDateFlag);
		}

		/// <inheritdoc />
		public override void ModifyUserName(string modifiedByUserName)
		{
			// Delegates unchanged to the base class, which records the user name.
			base.ModifyUserName(modifiedByUserName);
		}

        #endregion

		#region IRebuildableEntity

		/// <summary>
		/// Ignores its arguments, because the entity has no single child or reference that a
		/// rebuild could set.
		/// </summary>
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
		}

		#endregion

        #endregion
    }

	#endregion
}
