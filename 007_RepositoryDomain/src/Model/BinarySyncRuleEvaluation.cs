/*
 * Stores a Guid EntityID and an IsSyncAllowed flag as a root repository entity, with every field
 * kept in a private inner object that may be frozen into a cache-bound form. Setters create a
 * missing inner and thaw an immutable one through innerObj.ToMutable() before writing. ToImmutable
 * builds a frozen copy bound to a cache, while ToMutable and GetCopyFromCache wrap a thawed or
 * shared inner in a new instance. Copying, GetPropertyValues, Equals and GetHashCode work from
 * EntityID and IsSyncAllowed plus the base class's standard fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

namespace Repository.Domain.Model
{
	[System.Runtime.Serialization.DataContract]
	[Resource(Name = "BinarySyncRuleEvaluation", FullName = "BinarySyncRuleEvaluation", Operations = Operations.All)]
	[AllowedSecurityActions((long)SecurityActions.All)]
	public class BinarySyncRuleEvaluation : AbstractRepositoryRootObject, ICopyable<BinarySyncRuleEvaluation>, IValidatable<BinarySyncRuleEvaluation>, Interfaces.IRebuildableEntity
	{
		//Inner object
		private InnerBinarySyncRuleEvaluation innerObj = null;

		#region Access to inner object

		/// <summary>
		/// Reads and writes the cache on the inner object, so GetCopyFromCache wrappers share it
		/// and ToImmutable can fall back to it.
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
		/// Fails fast on a frozen instance; the setters thaw the inner object instead of calling
		/// this.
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
			// Same create, thaw, write order as every setter here; once thawed, this instance no
			// longer shares the frozen inner with other wrappers.
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerBinarySyncRuleEvaluation();                 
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
					innerObj = new InnerBinarySyncRuleEvaluation();                 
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
					innerObj = new InnerBinarySyncRuleEvaluation();                 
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
					innerObj = new InnerBinarySyncRuleEvaluation();                 
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.ModifiedByUserName = value;
			}
		}
	    	[System.ComponentModel.DataAnnotations.Required]
		[System.Runtime.Serialization.DataMember(Name = "entityID")]
		public virtual System.Guid EntityID
		{
			get
			{
				return innerObj.EntityID;
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerBinarySyncRuleEvaluation();                 
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.EntityID = value;
			}
		}
	    	/// <summary>
	    	/// Marked optional; the constructor sets it to false, matching its DefaultValue.
	    	/// </summary>
	    	[IsOptional]
		[System.Runtime.Serialization.DataMember(Name = "isSyncAllowed")]
		[System.ComponentModel.DefaultValue(false)]
		public virtual bool IsSyncAllowed
		{
			get
			{
				return innerObj.IsSyncAllowed;
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerBinarySyncRuleEvaluation();                 
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.IsSyncAllowed = value;
			}
		}
		#endregion
		#region Storeable reference properties
		#endregion

		#region Lifecycle
		/// <summary>
		/// ID becomes Guid.Empty, both dates become SQLMinValue, the user name becomes empty and
		/// IsSyncAllowed becomes false; EntityID is not set here.
		/// </summary>
		public BinarySyncRuleEvaluation()
		{
			innerObj = new InnerBinarySyncRuleEvaluation();
			ID = default(Guid);
			CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = "";
			IsSyncAllowed = false;
		}

		/// <summary>
		/// Chains through this(false), so Init(false) runs on the defaults before the base Copy
		/// fills the instance from repositoryObject.
		/// </summary>
		public BinarySyncRuleEvaluation(IRepositoryObject repositoryObject)
			: this(false)
		{
			Copy(repositoryObject, this);
		}
		
		public BinarySyncRuleEvaluation(bool populateExtensively)
			: this()
		{
		    Init(false);
		}
		#endregion

		#region ICopyable Members

		/// <summary>
		/// Copies from source into this instance by making this the target of source's
		/// GetScalarCopy; includeRefsAndChildren true gives depth -1 and false gives 0.
		/// </summary>
		public void CopyFrom(BinarySyncRuleEvaluation source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}

		public BinarySyncRuleEvaluation GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		public BinarySyncRuleEvaluation GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}

        /// <summary>
        /// Writes into target or into a new default instance; ID, dates and user name move only
        /// with includeStandardProperties, while EntityID and IsSyncAllowed are always copied. This
        /// type has no references to clear.
        /// </summary>
        internal BinarySyncRuleEvaluation GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, BinarySyncRuleEvaluation target = null)
		{
			var obj = target ?? new BinarySyncRuleEvaluation();
			if (includeStandardProperties)
			{
				obj.ID = ID;
				obj.CreatedDate = CreatedDate;
				obj.ModifiedDate = ModifiedDate;
				obj.ModifiedByUserName = ModifiedByUserName;
			}
			obj.EntityID = EntityID;
			obj.IsSyncAllowed = IsSyncAllowed;
			return obj;
		}

		#endregion
		#region ICopyable members

		/// <summary>
		/// Copies the standard fields and Privileges as well as the scalars, through the setters,
		/// so the result is a mutable instance.
		/// </summary>
		public BinarySyncRuleEvaluation GetFullCopy()
		{
			return new BinarySyncRuleEvaluation
			{
				ID = this.ID,
				CreatedDate = this.CreatedDate,
				ModifiedDate = this.ModifiedDate,
				ModifiedByUserName = this.ModifiedByUserName,
				EntityID = this.EntityID,
				IsSyncAllowed = this.IsSyncAllowed,
				Privileges = this.Privileges,
			};
		}

		/// <summary>
		/// Returns this when already frozen. Otherwise it requires a cache from the argument, which
		/// takes precedence, or from this instance, else it throws the exception built by
		/// InMemoryMissingCacheObjectException. EntityID and IsSyncAllowed are written to the inner
		/// directly, and Immutable is set last because a setter called after it would thaw the
		/// copy.
		/// </summary>
		public BinarySyncRuleEvaluation ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			if (innerObj.Immutable)
			{
				return this;
			}
			else
			{
				if (cache == null && this._cache == null)
				{
					throw InMemoryMissingCacheObjectException("BinarySyncRuleEvaluation");
				}
				else
				{
					var copyObject = new BinarySyncRuleEvaluation();
					copyObject.innerObj = new InnerBinarySyncRuleEvaluation();
					copyObject.innerObj._cache = cache != null ? cache : this._cache;
					copyObject.ID = this.ID;
					copyObject.CreatedDate = this.CreatedDate;
					copyObject.ModifiedDate = this.ModifiedDate;
					copyObject.ModifiedByUserName = this.ModifiedByUserName;
					copyObject.innerObj.EntityID = this.EntityID;
					copyObject.innerObj.IsSyncAllowed = this.IsSyncAllowed;
					copyObject.innerObj.Immutable = true;
					return copyObject;
				}
			}
		}

		/// <summary>
		/// Returns itself when mutable; a frozen instance gets a new wrapper around
		/// innerObj.ToMutable() and is itself left frozen.
		/// </summary>
		public BinarySyncRuleEvaluation ToMutable()
		{
			if (!innerObj.Immutable)
			{
				return this;
			}
			else
			{
				return new BinarySyncRuleEvaluation
				{
					innerObj = innerObj.ToMutable()
				};
			}
		}

		/// <summary>
		/// Shares the inner object, and with it the cache, instead of copying; writes to a shared
		/// mutable inner are visible through both wrappers.
		/// </summary>
		public BinarySyncRuleEvaluation GetCopyFromCache()
		{
			return new BinarySyncRuleEvaluation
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
			// A null source is skipped; a non-null one of another type makes the cast throw
			// InvalidCastException, and nothing is copied because this type has no navigational
			// properties.
			if (source != null)
			{
				BinarySyncRuleEvaluation src = (BinarySyncRuleEvaluation)source;
			}
		}

		/// <summary>
		/// Only validates state: throws Exception unless the instance is frozen and bound to a
		/// cache.
		/// </summary>
		public void SyncRelatedCache(global::Repository.Domain.Model.Interfaces.SyncActionType syncActionType)
		{
			if(!innerObj.Immutable)
				throw new Exception("Invalid operation. SyncRelatedCache for BinarySyncRuleEvaluation is only for cached objects.");
			if (_cache == null)
				throw new Exception("Object not in cache.");
		}

		public void CacheChildRelation(object entityObject, global::Repository.Domain.Model.Interfaces.ICachedEntity cache, global::Repository.Domain.Model.Interfaces.SyncActionType syncActionType, object dbObject)
		{
		}
		#endregion

        #region AbstractRepositoryObject methods 
        /// <summary>
        /// Every property name maps to Guid.Empty, and GetSecurityRelatedEntities returns a fresh
        /// empty list on each call.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }
        /// <summary>
        /// Dates follow yyyyMMddTHHmmss.ffffff with a literal T; the flag is written by
        /// bool.ToString as True or False, and a null user name becomes empty.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
		{
			var dictionary = new Dictionary<string, string>();
			dictionary.Add("ID", this.ID.ToString());
			dictionary.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			dictionary.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			dictionary.Add("ModifiedByUserName", this.ModifiedByUserName == null ? String.Empty : this.ModifiedByUserName);
			dictionary.Add("EntityID", this.EntityID.ToString());
			dictionary.Add("IsSyncAllowed", this.IsSyncAllowed.ToString());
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
		/// <summary>
		/// Needs a BinarySyncRuleEvaluation that passes base.Equals, then equal EntityID and
		/// IsSyncAllowed.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as BinarySyncRuleEvaluation;
			if (other != null && base.Equals(other))
			{
				return EntityID.Equals(other.EntityID) && IsSyncAllowed.Equals(other.IsSyncAllowed);
			}
			return false;
		}

		/// <summary>
		/// Parsed as base ^ (EntityID hash * 397) ^ (flag hash * 397); a bool hashes to 1 for true
		/// and 0 for false, so true XORs in 397 and false leaves the other terms unchanged.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode() ^ EntityID.GetHashCode() * 397 ^ IsSyncAllowed.GetHashCode() * 397;
		}
		#endregion
		#region IValidatable Members

		/// <summary>
		/// Throws ArgumentNullException for a null validator; otherwise returns the validator's
		/// verdict along with its broken rules.
		/// </summary>
		public bool Validate(IValidator<BinarySyncRuleEvaluation> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			if (validator == null)
			{
				throw new ArgumentNullException("validator");
			}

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

		#region IRebuildableEntity Members

		void global::Repository.Domain.Model.Interfaces.IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
		}

		#endregion
	}
}
