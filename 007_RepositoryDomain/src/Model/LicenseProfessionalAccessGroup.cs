/*
 * Holds a named professional access group as a root repository object. Every property is stored in
 * a private inner object that can be mutable or frozen and tied to a cache. Setters quietly
 * convert a frozen inner object with ToMutable() before writing. ToImmutable produces a separate
 * frozen copy bound to a cache, while ToMutable and GetCopyFromCache place an inner object in a
 * new wrapper. Beyond the standard ID, date and user-name properties, Name is the only own field
 * used by the scalar copy, the property map, equality and the hash code.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Security.Claims;
using ComponentModel = System.ComponentModel;
using DataAnnotations = System.ComponentModel.DataAnnotations;
using Schema = System.ComponentModel.DataAnnotations.Schema;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.UserDirectoryConnector;
using Repository.Domain.Attributes;
using Repository.Domain.Exceptions;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Garvovex.RulesEngine;

#line 2 "Repository.Domain/Generated/LicenseProfessionalAccessGroup.cs"

namespace Repository.Domain.Model
{
	[DataContract]
	[Resource(Name = "ProfessionalAccessGroup", FullName = "License.ProfessionalAccessGroup", Operations = Operations.All)]
	[AllowedSecurityActions(15)]
	public partial class LicenseProfessionalAccessGroup : AbstractRepositoryRootObject, ICopyable<LicenseProfessionalAccessGroup>, IValidatable<LicenseProfessionalAccessGroup>, IRebuildableEntity
	{
		/// <summary>
		/// Every property reads from this object, and each constructor assigns it before any getter
		/// can run.
		/// </summary>
		private InnerLicenseProfessionalAccessGroup innerObj;

		private ICachedEntity _cache
		{
			get { return this.innerObj._cache; }
			set { this.innerObj._cache = value; }
		}

		/// <summary>
		/// Throws for a frozen instance. Setters do not call this, so use it where a write must be
		/// refused rather than silently converted.
		/// </summary>
		public void CheckIsMutable()
		{
			if (this.innerObj.Immutable)
			{
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
			}
		}

		/// <summary>
		/// Gets or sets the ID of the repository object. Do not set this property value explicitly.
		/// Instead, call the <see cref="M:RepositoryObjectBase.Identify()"/> method to set the value of this 
		/// property.
		/// </summary>
		[Key]
		[InCondensed]
		[StandardProperty]
		[DataMember(Name = "id")]
		public override Guid ID
		{
			get { return this.innerObj.ID; }
			set
			{
				// Creates innerObj if it is missing, and replaces a frozen one with its
				// ToMutable() result, so the write never lands on a frozen object. Every setter
				// below repeats this.
				if (innerObj == null) { innerObj = new InnerLicenseProfessionalAccessGroup(); }
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ID = value;
			}
		}

		/// <summary>
		/// Gets or sets the created by date of the record. This is the date when the record was created.
		/// </summary>
		[Required]
		[StandardProperty]
		[DataMember(Name = "createdDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime CreatedDate
		{
			get { return this.innerObj.CreatedDate; }
			set
			{
				if (innerObj == null) { innerObj = new InnerLicenseProfessionalAccessGroup(); }
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.CreatedDate = value;
			}
		}

		/// <summary>
		/// Gets or sets the modified date of the record. This is the date when the record was last modified.
		/// </summary>
		[Required]
		[StandardProperty]
		[DataMember(Name = "modifiedDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime ModifiedDate
		{
			get { return this.innerObj.ModifiedDate; }
			set
			{
				if (innerObj == null) { innerObj = new InnerLicenseProfessionalAccessGroup(); }
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ModifiedDate = value;
			}
		}

		/// <summary>
		/// Gets or sets the user name of the user who last modified this record.
		/// </summary>
		[Required]
		[StandardProperty]
		[MaxLength]
		[DataMember(Name = "modifiedByUserName")]
		[DefaultValue("")]
		public override string ModifiedByUserName
		{
			get { return this.innerObj.ModifiedByUserName; }
			set
			{
				if (innerObj == null) { innerObj = new InnerLicenseProfessionalAccessGroup(); }
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ModifiedByUserName = value;
			}
		}

		/// <summary>
		/// Gets or sets the Name of the entity for which this LicenseProfessionalAccessGroup entity is associated
		/// with
		/// </summary>
		[IsOptional]
		[InCondensed]
		[SecurityAccessible]
		[MaxLength(255)]
		[DataMember(Name = "name")]
		[DefaultValue("")]
		public virtual string Name
		{
			get { return this.innerObj.Name; }
			set
			{
				if (innerObj == null) { innerObj = new InnerLicenseProfessionalAccessGroup(); }
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.Name = value;
			}
		}


		/// <summary>
		/// Starts each field from a known value: the default Guid, SQLMinValue dates and empty
		/// strings, so Name and ModifiedByUserName are not null on a new instance.
		/// </summary>
		public LicenseProfessionalAccessGroup() : base()
		{
			this.innerObj = new InnerLicenseProfessionalAccessGroup();
			this.ID = new Guid();
			this.CreatedDate = DateTimeUtilities.SQLMinValue;
			this.ModifiedDate = DateTimeUtilities.SQLMinValue;
			this.ModifiedByUserName = "";
			this.Name = "";
		}

		/// <summary>
		/// The defaults and the empty Init run before the base Copy call fills this instance.
		/// </summary>
		public LicenseProfessionalAccessGroup(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public LicenseProfessionalAccessGroup(bool populateExtensively) : this()
		{
			Init(initOptional: false);
		}

		/// <summary>
		/// Copies source into this instance by naming this as the target of the internal
		/// GetScalarCopy. The flag includeRefsAndChildren only selects a depth of -1 when true or 0
		/// when false.
		/// </summary>
		public void CopyFrom(LicenseProfessionalAccessGroup source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}

		public LicenseProfessionalAccessGroup GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		public LicenseProfessionalAccessGroup GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
		}

		/// <summary>
		/// Writes into target when one is supplied, otherwise into a new instance. The standard
		/// properties move only when includeStandardProperties is true, while Name is always
		/// copied.
		/// </summary>
		internal LicenseProfessionalAccessGroup GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, LicenseProfessionalAccessGroup target = null)
		{
			LicenseProfessionalAccessGroup licenseProfessionalAccessGroup = target ?? new LicenseProfessionalAccessGroup();
			if (includeStandardProperties)
			{
				licenseProfessionalAccessGroup.ID = ID;
				licenseProfessionalAccessGroup.CreatedDate = CreatedDate;
				licenseProfessionalAccessGroup.ModifiedDate = ModifiedDate;
				licenseProfessionalAccessGroup.ModifiedByUserName = ModifiedByUserName;
			}
			licenseProfessionalAccessGroup.Name = Name;
			return licenseProfessionalAccessGroup;
		}

		/// <summary>
		/// Copies everything GetScalarCopy can, plus Privileges assigned straight from this
		/// instance.
		/// </summary>
		public LicenseProfessionalAccessGroup GetFullCopy()
		{
			return new LicenseProfessionalAccessGroup
			{
				ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				Name = Name,
				Privileges = Privileges,
			};
		}

		/// <summary>
		/// Returns this if it is already frozen. Otherwise it prefers the cache argument over this
		/// instance's own cache, and throws when neither supplies one.
		/// </summary>
		public LicenseProfessionalAccessGroup ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			if (this.innerObj.Immutable)
			{
				return this;
			}

			if (cache == null && _cache == null)
			{
				throw InMemoryMissingCacheObjectException("LicenseProfessionalAccessGroup");
			}

			LicenseProfessionalAccessGroup retVal = new LicenseProfessionalAccessGroup();
			// The result gets its own new inner object, so freezing it leaves this instance
			// mutable and unshared.
			retVal.innerObj = new InnerLicenseProfessionalAccessGroup();
			retVal.innerObj._cache = cache ?? this._cache;
			
			//scalar properties
			retVal.ID = this.ID;
			retVal.CreatedDate = this.CreatedDate;
			retVal.ModifiedDate = this.ModifiedDate;
			retVal.ModifiedByUserName = this.ModifiedByUserName;
			retVal.innerObj.Name = this.Name;
			// Set after every assignment, because a setter running on a frozen inner object would
			// swap it for a mutable one.
			retVal.innerObj.Immutable = true;
			return retVal;
		}

		public LicenseProfessionalAccessGroup ToMutable()
		{
			if (!this.innerObj.Immutable)
			{
				return this;
			}

			// A frozen instance is left intact and a new wrapper around the ToMutable() result is
			// returned. A mutable instance returns itself.
			return new LicenseProfessionalAccessGroup { innerObj = this.innerObj.ToMutable() };
		}

		public LicenseProfessionalAccessGroup GetCopyFromCache()
		{
			// Both wrappers hold one inner object, so a write made while it is mutable appears in
			// each.
			return new LicenseProfessionalAccessGroup{ innerObj = this.innerObj};
		}

		#region Copy Navigational Properties
		/// <summary>
		/// Copies the navigational properties of this instance to another.
		/// </summary>
		/// <param name="source">Source with the navigational properties used to update.</param>
		public void CopyNavigationalProperties(object source)
		{
			// The cast still throws InvalidCastException for a non-null source of another type. A
			// null source passes through.
			var t = (LicenseProfessionalAccessGroup)source;
			if (source != null)
			{
			}
		}
		#endregion

		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			// Only guards its preconditions: it throws unless the instance is frozen and has a
			// cache.
			if (!this.innerObj.Immutable)
			{
				throw new Exception("Invalid operation. SyncRelatedCache for LicenseProfessionalAccessGroup is only for cached objects.");
			}

			if (this._cache == null)
			{
				throw new Exception("Object not in cache.");
			}
		}

		#region Cache Method for Composite Key Concrete Type child objects
		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
		{
		}
		#endregion



		#region IReferencing
		/// <summary>
		/// Returns Guid.Empty whatever name is given; GetSingleReferenceID below does the same.
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			return Guid.Empty;
		}
		#endregion

		#region Genericized methods - ICopyable, IValidatable, ISecureable, IRepositoryObject etc.
		/// <summary>
		/// A new empty list on each call, safe for the caller to add to.
		/// </summary>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			List<Tuple<Type, Guid>> results = new List<Tuple<Type, Guid>>();
			return results;
		}

		/// <summary>
		/// Produces five fixed keys, mapping null strings to empty ones. Dates use the pattern
		/// yyyyMMddTHHmmss.ffffff: year first, a literal T, 24-hour time and six fractional-second
		/// digits.
		/// </summary>
		public override IDictionary<string, string> GetPropertyValues()
		{
			Dictionary<string, string> propertyValues = new Dictionary<string, string>();
			propertyValues.Add("ID", this.ID.ToString());
			propertyValues.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			propertyValues.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			propertyValues.Add("ModifiedByUserName", this.ModifiedByUserName ?? string.Empty);
			propertyValues.Add("Name", this.Name ?? string.Empty);
			return propertyValues;
		}

		public override Guid GetSingleReferenceID(string referenceName)
		{
			return Guid.Empty;
		}

		/// <summary>
		/// Has an empty body, so the Init call in the bool constructor changes nothing here.
		/// </summary>
		public override void Init(bool initOptional)
		{
		}

		/// <summary>
		/// False for null or another type. Otherwise it needs base.Equals and an ordinal Name
		/// match, where two null names count as equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			LicenseProfessionalAccessGroup d = obj as LicenseProfessionalAccessGroup;

			return d != null && base.Equals(d)
				&& (this.Name == null ? d.Name == null : this.Name.Equals(d.Name));
		}

		/// <summary>
		/// The Name hash, or 0 when Name is null, is multiplied by 397 before the XOR, because *
		/// binds tighter than ^.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode()
				^ (this.Name == null ? 0 : this.Name.GetHashCode()) * 397;
		}

		/// <summary>
		/// A null validator throws ArgumentNullException. Otherwise the result and the broken rules
		/// come from the validator's IsValid.
		/// </summary>
		public bool Validate(IValidator<LicenseProfessionalAccessGroup> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			if (validator == null)
			{
				throw new ArgumentNullException("validator");
			}

			return validator.IsValid(this, operation, out brokenRules);
		}

		/// <summary>
		/// Forwards to the base implementation, as do ModifyDate and ModifyUserName.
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
		/// Ignores the property name and object it is given.
		/// </summary>
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
		}
		#endregion

	}
}
