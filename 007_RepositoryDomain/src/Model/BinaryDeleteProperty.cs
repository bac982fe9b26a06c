/*
 * Wraps the stored fields of a BinaryDelete property entity in pass-through properties over a
 * single inner object, which instances can share or swap. GetScalarCopy and GetFullCopy copy
 * through the public setters. ToImmutable, ToMutable and GetCopyFromCache instead assign the inner
 * object directly, so the path a copy takes decides whether it shares state with its source.
 * ToImmutable needs a cache, either passed in or already held, and SyncRelatedCache accepts only
 * immutable instances that have a cache. Equality, hashing and the property-value dictionary cover
 * Name and Value and combine them with the base members' results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Attributes;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Validation;

namespace Repository.Domain.Model
{
	/// <summary>
	/// Property entity attached to a BinaryDelete. Field values live in an inner object that can
	/// be switched between mutable and immutable, cached forms. Setters never mutate an immutable
	/// inner object; they replace it with a mutable copy first.
	/// </summary>
	[System.Runtime.Serialization.DataContract]
	[RootObjectType(typeof(BinaryDelete))]
	[Resource(Name = "Property", FullName = "BinaryDelete.Property", Operations = Operations.All)]
	[AllowedSecurityActions((long)SecurityActions.All)]
	public class BinaryDeleteProperty : AbstractRepositoryObject, ICopyable<BinaryDeleteProperty>, IValidatable<BinaryDeleteProperty>, Interfaces.IRebuildableEntity
	{
		//Inner object
		private InnerBinaryDeleteProperty innerObj = null;

		#region Access to inner object

		/// <summary>
		/// Reads and writes go through innerObj, so either one throws NullReferenceException if
		/// innerObj is null. ToImmutable reads it to find a fallback cache when none is passed.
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
		/// Throws only when the current inner object is flagged immutable. The property setters do
		/// not call it; they swap in a mutable copy instead.
		/// </summary>
		public void CheckIsMutable()
		{
			if (innerObj.Immutable)
			{
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
			}
		}
		#endregion
		#region Storeable scalar properties

		[System.ComponentModel.DataAnnotations.Key]
	    	[InCondensed]
	    	[StandardProperty]
		[System.Runtime.Serialization.DataMember(Name = "id")]
		public override System.Guid ID
		{
			get
			{
				return innerObj.ID;
			}
			// The null check covers a setter running before innerObj is assigned. The immutable
			// check replaces the reference with innerObj.ToMutable(), so another wrapper sharing
			// the old inner object, such as one from GetCopyFromCache, keeps the old values. Every
			// setter below follows this pattern.
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerBinaryDeleteProperty();                 
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.ID = value;
			}
		}
	    	[System.ComponentModel.DataAnnotations.Required]
	    	[StandardProperty]
		[System.Runtime.Serialization.DataMember(Name = "createdDate")]
		[System.ComponentModel.DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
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
					innerObj = new InnerBinaryDeleteProperty();                 
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.CreatedDate = value;
			}
		}
	    	[System.ComponentModel.DataAnnotations.Required]
	    	[StandardProperty]
		[System.Runtime.Serialization.DataMember(Name = "modifiedDate")]
		[System.ComponentModel.DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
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
					innerObj = new InnerBinaryDeleteProperty();                 
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.ModifiedDate = value;
			}
		}
	    	[System.ComponentModel.DataAnnotations.Required]
	    	[StandardProperty]
	    	[System.ComponentModel.DataAnnotations.MaxLength]
		[System.Runtime.Serialization.DataMember(Name = "modifiedByUserName")]
		[System.ComponentModel.DefaultValue("")]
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
					innerObj = new InnerBinaryDeleteProperty();                 
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.ModifiedByUserName = value;
			}
		}
	    	[System.ComponentModel.DataAnnotations.Required]
	    	[InCondensed]
	    	[System.ComponentModel.DataAnnotations.MaxLength]
		[System.Runtime.Serialization.DataMember(Name = "name")]
		[System.ComponentModel.DefaultValue("")]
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
					innerObj = new InnerBinaryDeleteProperty();                 
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.Name = value;
			}
		}
	    	[System.ComponentModel.DataAnnotations.Required]
	    	[System.ComponentModel.DataAnnotations.MaxLength]
		[System.Runtime.Serialization.DataMember(Name = "value")]
		[System.ComponentModel.DefaultValue("")]
		public virtual string Value
		{
			get
			{
				return innerObj.Value;
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerBinaryDeleteProperty();                 
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.Value = value;
			}
		}
		#endregion
		#region Storeable reference properties
	    	[Navigational]
		public virtual BinaryDelete BinaryDelete
		{
			get
			{
				return innerObj.BinaryDelete;
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerBinaryDeleteProperty();                 
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.BinaryDelete = value;
			}
		}
		/// <summary>
		/// Sets only the reference id on the inner object, without loading or assigning the
		/// BinaryDelete itself.
		/// </summary>
		public void BinaryDeleteIdSetId(System.Guid id)
		{
			// Calls the inner object directly, without the null or immutable handling that the
			// property setters apply.
			innerObj.BinaryDeleteIdSetId(id);
		}
		#endregion

		#region Lifecycle
		/// <summary>
		/// Each field is filled through its setter after a fresh inner object is created. Strings
		/// start empty rather than null.
		/// </summary>
		public BinaryDeleteProperty()
		{
			innerObj = new InnerBinaryDeleteProperty();
			ID = default(Guid);
			CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = "";
			Name = "";
			Value = "";
		}

		/// <summary>
		/// Chains through the bool constructor, which itself runs the parameterless one, and then
		/// fills this instance with Copy.
		/// </summary>
		public BinaryDeleteProperty(IRepositoryObject repositoryObject)
			: this(false)
		{
			Copy(repositoryObject, this);
		}
		
		public BinaryDeleteProperty(bool populateExtensively)
			: this()
		{
		    // The populateExtensively argument is not read. Init as overridden in this class has
		    // an empty body, so the instance ends in the same state as after the parameterless
		    // constructor.
		    Init(false);
		}
		#endregion

		#region ICopyable Members

		public void CopyFrom(BinaryDeleteProperty source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			// Copies into this instance through the source's GetScalarCopy with a fresh
			// ModelInstanceCache. A true includeRefsAndChildren maps both depths to -1 and false
			// maps them to 0.
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}

		public BinaryDeleteProperty GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		public BinaryDeleteProperty GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}

        /// <summary>
        /// A null target creates a new instance. Standard properties (ID, dates, user name) are
        /// copied only on request, so a default copy keeps the target's own identity.
        /// BinaryDelete is always set to null, whatever the depths say.
        /// </summary>
        internal BinaryDeleteProperty GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, BinaryDeleteProperty target = null)
		{
			// When a target is given, it is modified in place rather than copied. Its setters
			// replace its inner object first if that object is immutable.
			var obj = target ?? new BinaryDeleteProperty();
			if (includeStandardProperties)
			{
				obj.ID = ID;
				obj.CreatedDate = CreatedDate;
				obj.ModifiedDate = ModifiedDate;
				obj.ModifiedByUserName = ModifiedByUserName;
			}
			obj.Name = Name;
			obj.Value = Value;
			obj.BinaryDelete = null;
			return obj;
		}

		#endregion
		#region ICopyable members

		/// <summary>
		/// Copies every field, including the BinaryDelete reference itself, so both copies point
		/// at the same parent instance.
		/// </summary>
		public BinaryDeleteProperty GetFullCopy()
		{
			// Built through the setters, so the new instance gets its own mutable inner object and
			// shares nothing with this one except the BinaryDelete reference.
			return new BinaryDeleteProperty
			{
				ID = this.ID,
				CreatedDate = this.CreatedDate,
				ModifiedDate = this.ModifiedDate,
				ModifiedByUserName = this.ModifiedByUserName,
				Name = this.Name,
				Value = this.Value,
				BinaryDelete = this.BinaryDelete,
			};
		}

		/// <summary>
		/// Returns this if it is already immutable. Otherwise it builds a new immutable copy tied
		/// to a cache: the cache argument wins over the current one, and having neither throws. The
		/// reference is kept only as BinaryDeleteId, not as an object.
		/// </summary>
		public BinaryDeleteProperty ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			if (innerObj.Immutable)
			{
				return this;
			}
			else
			{
				if (cache == null && this._cache == null)
				{
					throw InMemoryMissingCacheObjectException("BinaryDeleteProperty");
				}
				else
				{
					// The inner object made by the constructor is discarded and replaced with one
					// bound to the chosen cache. The standard fields go through the setters, which
					// write into this new mutable inner object.
					var copyObject = new BinaryDeleteProperty();
					copyObject.innerObj = new InnerBinaryDeleteProperty();
					copyObject.innerObj._cache = cache != null ? cache : this._cache;
					copyObject.ID = this.ID;
					copyObject.CreatedDate = this.CreatedDate;
					copyObject.ModifiedDate = this.ModifiedDate;
					copyObject.ModifiedByUserName = this.ModifiedByUserName;
					copyObject.innerObj.Name = this.Name;
					copyObject.innerObj.Value = this.Value;
					if (includeNavigational)
					{
						// This sits inside the branch where innerObj is not immutable, so the id
						// comes from the loaded BinaryDelete. A null BinaryDelete leaves
						// BinaryDeleteId unset.
						if (!innerObj.Immutable)
						{
							if (this.BinaryDelete != null)
							{
								copyObject.innerObj.BinaryDeleteId = this.BinaryDelete.ID;
							}
						}
						else
						{
							copyObject.innerObj.BinaryDeleteId = innerObj.BinaryDeleteId;
						}
					}
					// The flag is set last, after every field is written, so the setters above
					// don't see an immutable inner object and replace it.
					copyObject.innerObj.Immutable = true;
					return copyObject;
				}
			}
		}

		/// <summary>
		/// An instance that is already mutable is returned itself, not copied. Otherwise the new
		/// wrapper holds innerObj.ToMutable(), and this instance keeps its immutable inner object.
		/// </summary>
		public BinaryDeleteProperty ToMutable()
		{
			if (!innerObj.Immutable)
			{
				return this;
			}
			else
			{
				return new BinaryDeleteProperty
				{
					innerObj = innerObj.ToMutable()
				};
			}
		}

		/// <summary>
		/// The new wrapper shares this inner object, so both see the same values until one of them
		/// runs a setter and swaps in a mutable copy.
		/// </summary>
		public BinaryDeleteProperty GetCopyFromCache()
		{
			return new BinaryDeleteProperty
			{
				innerObj = this.innerObj
			};
		}

		/// <summary>
		/// Copies all navigational properties from the source.
		/// </summary>
		/// <param name="source">The object to copy from.</param>
		public void CopyNavigationalProperties(object source)
		{
			// A null source does nothing. Any other type than BinaryDeleteProperty throws
			// InvalidCastException.
			if (source != null)
			{
				BinaryDeleteProperty src = (BinaryDeleteProperty)source;
				this.BinaryDelete = src.BinaryDelete;
			}
		}

		/// <summary>
		/// Performs only precondition checks. It throws unless the instance is immutable and has a
		/// cache, and with both present it returns without further work.
		/// </summary>
		public void SyncRelatedCache(global::Repository.Domain.Model.Interfaces.SyncActionType syncActionType)
		{
			if(!innerObj.Immutable)
				throw new Exception("Invalid operation. SyncRelatedCache for BinaryDeleteProperty is only for cached objects.");
			if (_cache == null)
				throw new Exception("Object not in cache.");
		}

		public void CacheChildRelation(object entityObject, global::Repository.Domain.Model.Interfaces.ICachedEntity cache, global::Repository.Domain.Model.Interfaces.SyncActionType syncActionType, object dbObject)
		{
		}
		#endregion

        #region AbstractRepositoryObject methods 
        /// <summary>
        /// Both ID lookups return Guid.Empty for any name, and the list of security-related
        /// entities is always empty.
        /// </summary>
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
			var dictionary = new Dictionary<string, string>();
			dictionary.Add("ID", this.ID.ToString());
			// Dates use a fixed pattern with six fractional-second digits. Null strings become
			// empty, so all six keys are present with non-null values.
			dictionary.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			dictionary.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			dictionary.Add("ModifiedByUserName", this.ModifiedByUserName == null ? String.Empty : this.ModifiedByUserName);
			dictionary.Add("Name", this.Name == null ? String.Empty : this.Name);
			dictionary.Add("Value", this.Value == null ? String.Empty : this.Value);
			return dictionary;
		}
        public override Guid GetSingleReferenceID(string referenceName)
        {
            return Guid.Empty;
        }
        public override void Init(bool initOptional)
		{	
		}
		#endregion

		#region Object Methods
		public override bool Equals(object obj)
		{
			var other = obj as BinaryDeleteProperty;
			if (other != null && base.Equals(other))
			{
				// Both base.Equals and the Name and Value comparisons must hold. String.Equals
				// compares ordinally and case-sensitively, and a null matches only null;
				// BinaryDelete is not compared.
				return (Name == null ? other.Name == null : Name.Equals(other.Name)) && (Value == null ? other.Value == null : Value.Equals(other.Value));
			}
			return false;
		}

		public override int GetHashCode()
		{
			// Null strings hash as 0. Because * binds tighter than ^, each string hash is
			// multiplied by 397 before the XOR, and since Name and Value share the multiplier,
			// swapping their values gives the same hash.
			return base.GetHashCode() ^ (Name == null ? 0 : Name.GetHashCode()) * 397 ^ (Value == null ? 0 : Value.GetHashCode()) * 397;
		}
		#endregion
		#region IValidatable Members

		public bool Validate(IValidator<BinaryDeleteProperty> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			// A null validator throws before anything runs. Otherwise brokenRules is whatever the
			// validator reports.
			if (validator == null)
			{
				throw new ArgumentNullException("validator");
			}

			return validator.IsValid(this, operation, out brokenRules);
		}

		#endregion

		/// <summary>
		/// This and the two overrides below only forward to the base class, so their behaviour is
		/// the base behaviour.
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

		#region IRebuildableEntity Members

		/// <summary>
		/// The explicit implementation has an empty body, so setting a single child or reference by
		/// name has no effect on this entity.
		/// </summary>
		void global::Repository.Domain.Model.Interfaces.IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
		}

		#endregion
	}
}
