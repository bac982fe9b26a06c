/*
 * Wraps one license login access type record around an inner state object that holds every field
 * value, an Immutable flag and a cache reference. Most setters work copy-on-write: they create the
 * inner object if it is null and swap a frozen one for its mutable form before writing.
 * ToImmutable builds a frozen, cache-bound copy that keeps usages as a list of IDs, and ToMutable
 * turns a frozen wrapper back into an editable one. The copy methods differ in whether standard
 * properties, counts, usages and privileges are carried. Equality and hashing combine the base
 * result with Name and four counts.
 */
namespace Repository.Domain.Model
{
	using Attributes;
	using Interfaces;
	using Garvovex.Sense.ExtendedFramework.Attributes;
	using Garvovex.Sense.ExtendedFramework.Extensions;
	using Garvovex.Sense.ExtendedFramework;
    using Garvovex.Sense.ExtendedFramework;
	using Garvovex.RulesEngine;
	using global::Repository.Domain.Validation;
	using System;
	using System.Collections;
	using System.Collections.Generic;
    using System.Linq;
	using System.Runtime.Serialization;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel;
	using System.ComponentModel.DataAnnotations.Schema;
	
	/// <summary>
	/// Under the data contract serializer only members marked DataMember are written, so the
	/// LicenseLoginAccessUsages list is left out of serialized output.
	/// </summary>
	[DataContract]
	[Resource(Name = "LoginAccessType", FullName = "License.LoginAccessType", Operations = Operations.All)]
	[AllowedSecurityActions(15L)]
	public class LicenseLoginAccessType : AbstractRepositoryRootObject, ICopyable<LicenseLoginAccessType>, IValidatable<LicenseLoginAccessType>, IRebuildableEntity
	{
		/// <summary>
		/// Every getter dereferences this without a null check, so each constructor path assigns it
		/// first; GetCopyFromCache lets two wrappers hold the same instance.
		/// </summary>
		private InnerLicenseLoginAccessType innerObj;
		/// <summary>
		/// Reads and writes the cache stored on the inner object; ToImmutable falls back to it when
		/// no cache argument is given.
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
		/// Throws when the inner state is frozen; the property setters do not call it and swap in a
		/// mutable inner object instead.
		/// </summary>
		public void CheckIsMutable()
		{
			if (innerObj.Immutable)
				throw new System.InvalidOperationException("Immutable object is not abled to be updated.");
		}

        [Key]                        
	    [InCondensed]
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
					// Reassigning innerObj to the result of ToMutable means this wrapper stops
					// pointing at the frozen instance, so another wrapper sharing that instance
					// keeps its values.
					if (innerObj == null)
					{
						innerObj = new InnerLicenseLoginAccessType();  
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

[DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
[DataMember(Name = "createdDate")]		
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
						innerObj = new InnerLicenseLoginAccessType();  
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

[DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
[DataMember(Name = "modifiedDate")]		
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
						innerObj = new InnerLicenseLoginAccessType();  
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
[MaxLength()]
[DefaultValue("")]
[DataMember(Name = "modifiedByUserName")]		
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
						innerObj = new InnerLicenseLoginAccessType();  
					}
			        if (innerObj.Immutable)
			        {
			            innerObj = innerObj.ToMutable();
			        }

			        innerObj.ModifiedByUserName = value;
			    }
		    }
        [Required]                
	    [InCondensed]
	    [SecurityAccessible]
[MaxLength(255)]
[DefaultValue("")]
[DataMember(Name = "name")]		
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
						innerObj = new InnerLicenseLoginAccessType();  
					}
			        if (innerObj.Immutable)
			        {
			            innerObj = innerObj.ToMutable();
			        }

			        innerObj.Name = value;
			    }
		    }


        /// <summary>
        /// NotMapped keeps this count out of the mapped database schema; the setter writes straight
        /// into innerObj with no null or immutability step, unlike the mapped properties.
        /// </summary>
        [NotMapped]
                [IsOptional]
[DataMember(Name = "usedAccessTypes")]
		    public virtual int UsedAccessTypes
		    {
			    get
			    {
			        return innerObj.UsedAccessTypes;
			    }
			    set
			    {
			        innerObj.UsedAccessTypes = value;
			    }
		    }
        [NotMapped]
                [IsOptional]
[DataMember(Name = "remainingAccessTypes")]
		    public virtual int RemainingAccessTypes
		    {
			    get
			    {
			        return innerObj.RemainingAccessTypes;
			    }
			    set
			    {
			        innerObj.RemainingAccessTypes = value;
			    }
		    }
        [NotMapped]
                [IsOptional]
[DataMember(Name = "assignedAccessTypes")]
		    public virtual int AssignedAccessTypes
		    {
			    get
			    {
			        return innerObj.AssignedAccessTypes;
			    }
			    set
			    {
			        innerObj.AssignedAccessTypes = value;
			    }
		    }
        /// <summary>
        /// Unlike the three NotMapped counts above, this value is carried by ToImmutable and listed
        /// by GetPropertyValues.
        /// </summary>
        [Required]


[DataMember(Name = "assignedTokens")]		
		    public virtual int AssignedTokens
		    {
			    get
			    {
			        return innerObj.AssignedTokens;
			    }
			    set
			    {
					if (innerObj == null)
					{
						innerObj = new InnerLicenseLoginAccessType();  
					}
			        if (innerObj.Immutable)
			        {
			            innerObj = innerObj.ToMutable();
			        }

			        innerObj.AssignedTokens = value;
			    }
		    }

                        [Navigational]
        public virtual List<LicenseLoginAccessUsage> LicenseLoginAccessUsages
        {
            get
            {
                return innerObj.LicenseLoginAccessUsages;
            }
            set
			{
				if (innerObj == null)
				{
					innerObj = new InnerLicenseLoginAccessType();  
				}
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.LicenseLoginAccessUsages = value;
			}
        }


        /// <summary>
        /// Delegates to the inner object's usage ID list without the copy-on-write step, so the
        /// change lands in whichever inner object this wrapper holds.
        /// </summary>
        public void LicenseLoginAccessUsagesIdsAddId(Guid id)
        {
            innerObj.LicenseLoginAccessUsagesIdsAddId(id);
        }
        public void LicenseLoginAccessUsagesIdsDeleteId(Guid id)
        {
            innerObj.LicenseLoginAccessUsagesIdsDeleteId(id);
        }

        /// <summary>
        /// Defaults are assigned through the property setters, so each runs the same copy-on-write
        /// path as later edits.
        /// </summary>
        public LicenseLoginAccessType()
        {
            innerObj = new InnerLicenseLoginAccessType();
                        
            ID = new Guid();
	            CreatedDate = DateTimeUtilities.SQLMinValue;
	            ModifiedDate = DateTimeUtilities.SQLMinValue;
	            ModifiedByUserName = "";


			
	            Name = "";


			
			
			
			
			
			
	            LicenseLoginAccessUsages = new List<LicenseLoginAccessUsage>();

        }

        /// <summary>
        /// Chains through the bool constructor, which runs the default constructor and then
        /// Init(false), before Copy fills this instance from repositoryObject.
        /// </summary>
        public LicenseLoginAccessType(IRepositoryObject repositoryObject)
            :this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// Init is called with false whatever value is passed.
        /// </summary>
        public LicenseLoginAccessType(bool populateExtensively) : this()
		{
		    Init(false);
		}

		/// <summary>
		/// Reuses GetScalarCopy with this instance as the target, so fields are overwritten in
		/// place; true for includeRefsAndChildren becomes depth -1 and false becomes 0.
		/// </summary>
		public void CopyFrom(LicenseLoginAccessType source, bool includeStandardProperties=false, bool includeRefsAndChildren=false)
		{
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}

		public LicenseLoginAccessType GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		public LicenseLoginAccessType GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}

	    /// <summary>
	    /// With a target, ID and dates stay as they were unless includeStandardProperties is true,
	    /// while Name, the four counts and the usage list are always replaced; for example
	    /// CopyFrom(source) keeps this ID but clears its usages.
	    /// </summary>
	    internal LicenseLoginAccessType GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, LicenseLoginAccessType target = null)
		{
			LicenseLoginAccessType licenselogin = target ?? new LicenseLoginAccessType();
			if (includeStandardProperties)
			{
				licenselogin.ID = ID;
				licenselogin.CreatedDate = CreatedDate;
				licenselogin.ModifiedDate = ModifiedDate;
				licenselogin.ModifiedByUserName = ModifiedByUserName;
			}
			licenselogin.Name = Name;
			licenselogin.UsedAccessTypes = UsedAccessTypes;
			licenselogin.RemainingAccessTypes = RemainingAccessTypes;
			licenselogin.AssignedAccessTypes = AssignedAccessTypes;
			licenselogin.AssignedTokens = AssignedTokens;

	        // The usage list is reset to an empty list whatever depth values are passed.
	        licenselogin.LicenseLoginAccessUsages = new List<LicenseLoginAccessUsage>();

			return licenselogin;
		}

		/// <summary>
		/// The object initializer runs the default constructor first and then each setter; unlike
		/// GetScalarCopy it carries the usage list and Privileges.
		/// </summary>
		public LicenseLoginAccessType GetFullCopy()
		{
		    return new LicenseLoginAccessType
		    {
			    ID = ID,
	            CreatedDate = CreatedDate,
	            ModifiedDate = ModifiedDate,
	            ModifiedByUserName = ModifiedByUserName,
		        Name = Name,
				UsedAccessTypes = UsedAccessTypes,
				RemainingAccessTypes = RemainingAccessTypes,
				AssignedAccessTypes = AssignedAccessTypes,
		        AssignedTokens = AssignedTokens,
		        LicenseLoginAccessUsages = LicenseLoginAccessUsages,
		        Privileges = Privileges
		    };
		}

        /// <summary>
        /// Returns this unchanged when already frozen; otherwise a cache is required, and the cache
        /// argument takes precedence over the one this object holds.
        /// </summary>
        public LicenseLoginAccessType ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            if (innerObj.Immutable)
                return this;
            
            if (cache == null && _cache == null)
                      throw InMemoryMissingCacheObjectException("LicenseLoginAccessType");
            
            var result = new LicenseLoginAccessType();
            // Replaces the inner object the constructor made, so the result is bound to the chosen
            // cache before any field is set.
            result.innerObj = new InnerLicenseLoginAccessType { _cache = (cache != null ? cache : _cache) };
            result.ID = ID;
            result.CreatedDate = CreatedDate;
            result.ModifiedDate = ModifiedDate;
            result.ModifiedByUserName = ModifiedByUserName;
            // Name and AssignedTokens go to the inner object directly; the three NotMapped counts
            // are not carried into the frozen copy.
            result.innerObj.Name = Name;
            result.innerObj.AssignedTokens = AssignedTokens;
            result.innerObj.LicenseLoginAccessUsagesIds = new List<Guid>();
            if (includeNavigational)
            {
                                                if (!innerObj.Immutable)
                {
                    // A null usage list leaves the ID list empty rather than failing.
                    if (LicenseLoginAccessUsages != null)
                        result.innerObj.LicenseLoginAccessUsagesIds.AddRange(LicenseLoginAccessUsages.Select(x => x.ID));
                }
                else
                    result.innerObj.LicenseLoginAccessUsagesIds.AddRange(innerObj.LicenseLoginAccessUsagesIds);
                                            }
                        // Freezing comes last because the ID and date setters above would
                        // otherwise swap the inner object back to a mutable one.
                        result.innerObj.Immutable = true;
            return result;
        
        }

        /// <summary>
        /// A frozen wrapper is left as it is; the editable result is a new wrapper around the inner
        /// object's mutable form.
        /// </summary>
        public LicenseLoginAccessType ToMutable()
		{
			if (!innerObj.Immutable)
				return this;

				        return new LicenseLoginAccessType {innerObj = innerObj.ToMutable()};
		}

	    /// <summary>
	    /// The new wrapper shares this inner object, so setters that swap on immutability leave it
	    /// intact, but the count setters and the ID add and delete calls reach the shared state.
	    /// </summary>
	    public LicenseLoginAccessType GetCopyFromCache()
	    {
	        return new LicenseLoginAccessType {innerObj = innerObj};
	    }

	    /// <summary>
	    /// A null source does nothing; a source of another type throws InvalidCastException at the
	    /// cast.
	    /// </summary>
	    public void CopyNavigationalProperties(object source)
	    {
	        if (source == null)
	            return;

	        var sourceLicenseLoginAccessType = ((LicenseLoginAccessType) source);

            LicenseLoginAccessUsages = sourceLicenseLoginAccessType.LicenseLoginAccessUsages;
        }

        /// <summary>
        /// Only checks preconditions in order: the object must be frozen and then must hold a
        /// cache; there are no related caches to update.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (!innerObj.Immutable)
                                  throw new Exception("Invalid operation. SyncRelatedCache for LicenseLoginAccessType is only for cached objects.");

			if (_cache == null)
				throw new Exception("Object not in cache.");
        }

        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
                    }

        /// <summary>
        /// Returns Guid.Empty for any property name, as this type holds no single references.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
                        return Guid.Empty;
        }

		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
		    var relatedEntities = new List<Tuple<Type, Guid>>();
            return relatedEntities;
		}

        /// <summary>
        /// Dates use a fixed format of year, month and day, a T, then hours, minutes, seconds and
        /// six fractional digits; null strings become empty, and the NotMapped counts are not
        /// listed.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            var valueDict = new Dictionary<string, string>();            valueDict.Add("ID", ID.ToString());
                        valueDict.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
                        valueDict.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
                        valueDict.Add("ModifiedByUserName", ModifiedByUserName ?? String.Empty);
          valueDict.Add("Name", Name ?? String.Empty);
                              valueDict.Add("AssignedTokens", AssignedTokens.ToString());
                return valueDict;
        }

        public override Guid GetSingleReferenceID(string referenceName)
        {
            return Guid.Empty;
        }

        public override void Init(bool initOptional)
        {
            
                    }

	    /// <summary>
	    /// Checks base equality first, then compares Name case-sensitively with both null treated
	    /// as equal, then the four counts; usages are not compared.
	    /// </summary>
	    public override bool Equals(object obj)
	    {
	        var val = obj as LicenseLoginAccessType;
	        if (val != null && base.Equals(val))
	        {
	    
                if (Name == null ? val.Name == null : Name.Equals(val.Name))
                {
if (UsedAccessTypes.Equals(val.UsedAccessTypes))
{
if (RemainingAccessTypes.Equals(val.RemainingAccessTypes))
{
if (AssignedAccessTypes.Equals(val.AssignedAccessTypes))
{
            if (AssignedTokens.Equals(val.AssignedTokens))
            {
                return true;
            }
}
}
}
                }
	        }

	        return false;
	    }

	    /// <summary>
	    /// Multiplication binds tighter than XOR, so each field hash is multiplied by 397 before
	    /// being XORed in; unchecked lets the products wrap on overflow. For example
	    /// UsedAccessTypes of 2 contributes 794, and a null Name contributes 0.
	    /// </summary>
	    public override int GetHashCode()
	    {
	        unchecked
	        {
	                int result = base.GetHashCode();
	                result = result ^ (Name != null ? Name.GetHashCode() : 0) * 397;
result = result ^ UsedAccessTypes.GetHashCode() * 397;
result = result ^ RemainingAccessTypes.GetHashCode() * 397;
result = result ^ AssignedAccessTypes.GetHashCode() * 397;
result = result ^ AssignedTokens.GetHashCode() * 397;
	            return result;
	        }
	    }

		/// <summary>
		/// A null validator throws ArgumentNullException; otherwise the validator's result and
		/// broken rules are returned unchanged.
		/// </summary>
		public bool Validate(IValidator<LicenseLoginAccessType> validator, ValidatorPersistenceOperation operation,
            out IEnumerable<IBrokenRule> brokenRules)
		{
			if (validator == null)
				throw new ArgumentNullException("validator");
			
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
        /// <summary>
        /// Ignores both arguments, as this type has no single child or reference properties to
        /// rebuild.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
			    {
		    }	}
}
