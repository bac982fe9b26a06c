/*
 * Defines a repository entity that describes a custom property (its name, value type, choice
 * values, applicable object types and description) together with the list of values recorded
 * against it. Every property reads and writes an inner object; once ToImmutable has marked an
 * inner object immutable for cached use, each setter first swaps it for the result of
 * innerObj.ToMutable() before writing. GetScalarCopy, CopyFrom and GetFullCopy produce copies with
 * different reach, while ToImmutable reduces the value list to its IDs and attaches a cache. The
 * rules engine reads flattened string values through GetPropertyValues, and keying, equality and
 * validation work from Name and the other scalar fields.
 */
#pragma warning disable 109
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;





namespace Repository.Domain.Model
{
	
	//---------------------------------------------------------------------------------------//
	[DataContract]
	[Resource(Name = "CustomPropertyDefinition", FullName = "CustomPropertyDefinition", Operations = Operations.All)]
	[AllowedSecurityActions(15)]
	//---------------------------------------------------------------------------------------//
	public class CustomPropertyDefinition : AbstractRepositoryRootObject, ICopyable<CustomPropertyDefinition> , IValidatable<CustomPropertyDefinition> , IKeyedObject<CustomPropertyDefinition>, IRebuildableEntity, Garvovex.RulesEngine.Interfaces.IRulesEngineCustomPropertyDefinition, Garvovex.RulesEngine.Interfaces.IResourceObject
	{
		/// <summary>
		/// All entity state lives in this inner object and the outer class is a handle over it;
		/// GetCopyFromCache gives the same inner object to a second wrapper, so two wrappers can
		/// share one until a setter swaps one of them out.
		/// </summary>
		private InnerCustomPropertyDefinition innerObj;
		
		/// <summary>
		/// The cache reference is kept on the inner object, so it moves with it; ToImmutable sets
		/// it on the new inner object and SyncRelatedCache requires it to be present.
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
		/// Lets callers fail before a write; the setters do not call it, and they replace an
		/// immutable inner object instead of throwing.
		/// </summary>
		public void CheckIsMutable()
		{
			if (innerObj.Immutable) throw new System.InvalidOperationException("Immutable object is not abled to be updated.");
		}
		
		

		#region Implemented properties
		//---------------------------------------------------------------------------------------//
		[Key]
		[InCondensed]
		[StandardProperty]
		[DataMember(Name = "id")]
		
		public override System.Guid ID
		{
			
			// Getters read innerObj with no null check; every constructor assigns it before any
			// property is read.
			get { return innerObj.ID; }
			// Copy-on-write step shared by every setter below: create the inner object if missing,
			// replace an immutable one with its ToMutable result, then write. Only this wrapper's
			// reference changes, so another wrapper holding the old inner object keeps it.
			set { if (innerObj == null) { innerObj = new InnerCustomPropertyDefinition(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.ID = value; }
		}
		//---------------------------------------------------------------------------------------//
		[Required]
		[StandardProperty]
		[DataMember(Name = "createdDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		
		public override System.DateTime CreatedDate
		{
			
			get { return innerObj.CreatedDate; }
			set { if (innerObj == null) { innerObj = new InnerCustomPropertyDefinition(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.CreatedDate = value; }
		}
		//---------------------------------------------------------------------------------------//
		[Required]
		[StandardProperty]
		[DataMember(Name = "modifiedDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		
		public override System.DateTime ModifiedDate
		{
			
			get { return innerObj.ModifiedDate; }
			set { if (innerObj == null) { innerObj = new InnerCustomPropertyDefinition(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.ModifiedDate = value; }
		}
		//---------------------------------------------------------------------------------------//
		[Required]
		[MaxLength]
		[StandardProperty]
		[DataMember(Name = "modifiedByUserName")]
		[DefaultValue("")]
		
		public override System.String ModifiedByUserName
		{
			
			get { return innerObj.ModifiedByUserName; }
			set { if (innerObj == null) { innerObj = new InnerCustomPropertyDefinition(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.ModifiedByUserName = value; }
		}
		//---------------------------------------------------------------------------------------//
		[Required]
		[MaxLength(100)]
		[Index]
		[SecurityAccessible]
		[InCondensed]
		[DataMember(Name = "name")]
		[DefaultValue("")]
		
		public virtual System.String Name
		{
			
			get { return innerObj.Name; }
			set { if (innerObj == null) { innerObj = new InnerCustomPropertyDefinition(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.Name = value; }
		}
		//---------------------------------------------------------------------------------------//
		[Required]
		[MaxLength]
		[InCondensed]
		[DataMember(Name = "valueType")]
		[DefaultValue("Text")]
		
		public virtual System.String ValueType
		{
			
			get { return innerObj.ValueType; }
			set { if (innerObj == null) { innerObj = new InnerCustomPropertyDefinition(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.ValueType = value; }
		}
		//---------------------------------------------------------------------------------------//
		[MaxLength]
		[DefaultValue("")]
		
		public System.String ChoiceValuesString
		{
			
			// This string form has no DataMember while the class is a DataContract, so data
			// contract serialization leaves it out; GetPropertyValues reports this string under
			// both the ChoiceValues and ChoiceValuesString keys.
			get { return innerObj.ChoiceValuesString; }
			set { if (innerObj == null) { innerObj = new InnerCustomPropertyDefinition(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.ChoiceValuesString = value; }
		}
		//---------------------------------------------------------------------------------------//
		[IsOptional]
		[NotMapped]
		[MaxLength]
		[InCondensed]
		[DataMember(Name = "choiceValues")]
		[DefaultValue(new string[] {})]
		
		public virtual System.String[] ChoiceValues
		{
			
			// The array form is the one exchanged under "choiceValues"; it is NotMapped, so it is
			// not a mapped column itself.
			get { return innerObj.ChoiceValues; }
			set { if (innerObj == null) { innerObj = new InnerCustomPropertyDefinition(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.ChoiceValues = value; }
		}
		//---------------------------------------------------------------------------------------//
		[MaxLength]
		[DefaultValue("")]
		
		public System.String ObjectTypesString
		{
			
			get { return innerObj.ObjectTypesString; }
			set { if (innerObj == null) { innerObj = new InnerCustomPropertyDefinition(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.ObjectTypesString = value; }
		}
		//---------------------------------------------------------------------------------------//
		[IsOptional]
		[NotMapped]
		[MaxLength]
		[DataMember(Name = "objectTypes")]
		[DefaultValue(new string[] {})]
		
		public virtual System.String[] ObjectTypes
		{
			
			get { return innerObj.ObjectTypes; }
			set { if (innerObj == null) { innerObj = new InnerCustomPropertyDefinition(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.ObjectTypes = value; }
		}
		//---------------------------------------------------------------------------------------//
		[IsOptional]
		[MaxLength(512)]
		[DataMember(Name = "description")]
		[DefaultValue("")]
		
		public virtual System.String Description
		{
			
			get { return innerObj.Description; }
			set { if (innerObj == null) { innerObj = new InnerCustomPropertyDefinition(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.Description = value; }
		}
		//---------------------------------------------------------------------------------------//
		[Navigational]
		
		public virtual List<CustomPropertyValue> CustomPropertyValues
		{
			
			// Has no DataMember, so data contract serialization skips it; ToImmutable keeps only
			// the IDs of these values.
			get { return innerObj.CustomPropertyValues; }
			set { if (innerObj == null) { innerObj = new InnerCustomPropertyDefinition(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.CustomPropertyValues = value; }
		}
		
		/// <summary>
		/// Forwards directly to the inner object's ID list; no immutable check or swap happens here
		/// as in the setters.
		/// </summary>
		public void CustomPropertyValuesIdsAddId(Guid id)
		{
			innerObj.CustomPropertyValuesIdsAddId(id);
		}
		public void CustomPropertyValuesIdsDeleteId(Guid id)
		{
			innerObj.CustomPropertyValuesIdsDeleteId(id);
		}

		//---------------------------------------------------------------------------------------//
		#endregion Implemented properties
		
		
		
		
		
		//---------------------------------------------------------------------------------------//
		public CustomPropertyDefinition()
		{
			// The inner object is created first so that the assignments below write to a fresh
			// mutable instance; the string and array defaults match the DefaultValue attributes,
			// and both dates take DateTimeUtilities.SQLMinValue.
			innerObj = new InnerCustomPropertyDefinition();
			
			ID = new System.Guid();
			
			CreatedDate = DateTimeUtilities.SQLMinValue;
			
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			
			ModifiedByUserName = "";
			
			Name = "";
			
			ValueType = "Text";
			
			ChoiceValues = new string[]{};
			
			ObjectTypes = new string[]{};
			
			Description = "";
			
			// Starts as an empty list rather than null, so code that iterates the values of a new
			// definition sees no items.
			CustomPropertyValues = new List<CustomPropertyValue>();
		}

        //---------------------------------------------------------------------------------------//
        public CustomPropertyDefinition(IRepositoryObject repositoryObject)
			: this(false)
		{
			// Runs after this(false), which first runs the default constructor and then
			// Init(false), so Copy writes over the defaults.
			Copy(repositoryObject, this);
		}
		//---------------------------------------------------------------------------------------//
        public CustomPropertyDefinition(Boolean populateExtensively)
            : this()
        {
			// Chains to the default constructor, so all fields hold their defaults before
			// Init(false) runs.
			Init(false);
		}

		//---------------------------------------------------------------------------------------//
		
		public void CopyFrom(CustomPropertyDefinition source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			// Passes this instance as the target, so the source's fields are written into it
			// rather than into a new object; this instance's value list is also reset to an empty
			// list.
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}

		//---------------------------------------------------------------------------------------//
		public CustomPropertyDefinition GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			// True maps to depth -1 for both references and children, false to depth 0.
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}
		
		//---------------------------------------------------------------------------------------//
		public CustomPropertyDefinition GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			// Each call starts a fresh ModelInstanceCache.
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}
		//---------------------------------------------------------------------------------------//
		internal CustomPropertyDefinition GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, CustomPropertyDefinition target = null)
		{
			// With no target a new default-constructed object receives the copy.
			CustomPropertyDefinition _CustomPropertyDefinition = target ?? new CustomPropertyDefinition();
			
			// Standard properties are copied only on request; otherwise the result keeps its own
			// ID, dates and user name (the defaults for a new object, or the target's current
			// values).
			if (includeStandardProperties)
			{
                _CustomPropertyDefinition.ID = ID;
                
                _CustomPropertyDefinition.CreatedDate = CreatedDate;
                
                _CustomPropertyDefinition.ModifiedDate = ModifiedDate;
                
                _CustomPropertyDefinition.ModifiedByUserName = ModifiedByUserName;
                
			}
			
							
            // Name, ValueType, ChoiceValues, ObjectTypes and Description are always copied, each
            // through the target's setter.
            _CustomPropertyDefinition.Name = Name;
                             
            _CustomPropertyDefinition.ValueType = ValueType;
                             
            _CustomPropertyDefinition.ChoiceValues = ChoiceValues;
                             
            _CustomPropertyDefinition.ObjectTypes = ObjectTypes;
                             
            _CustomPropertyDefinition.Description = Description;
                             
			
			// The copy always ends with an empty value list, so this method never carries the
			// source's values across.
			_CustomPropertyDefinition.CustomPropertyValues = new List<CustomPropertyValue>();
            
			return _CustomPropertyDefinition;
		}
		//---------------------------------------------------------------------------------------//
		public CustomPropertyDefinition GetFullCopy()
		{
			// Unlike GetScalarCopy, this carries every field, including the value list and
			// Privileges, assigned through the setters of a newly constructed object that
			// overwrite its constructor defaults.
			return new CustomPropertyDefinition	{
			    ID = ID,
			    CreatedDate = CreatedDate,
			    ModifiedDate = ModifiedDate,
			    ModifiedByUserName = ModifiedByUserName,
			    Name = Name,
			    ValueType = ValueType,
			    ChoiceValues = ChoiceValues,
			    ObjectTypes = ObjectTypes,
			    Description = Description,
			    CustomPropertyValues = CustomPropertyValues,
			    Privileges = Privileges,
			};	
		}

		//---------------------------------------------------------------------------------------//
		public CustomPropertyDefinition ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			// An object that is already immutable is returned as it is, and the cache argument is
			// ignored.
			if (innerObj.Immutable) return this;

			// The result must carry a cache, taken from the argument or from this object.
			if (cache == null && _cache == null) throw InMemoryMissingCacheObjectException("CustomPropertyDefinition");
			
			// The default constructor runs and its inner object is then replaced with a fresh one,
			// so only the assignments below determine the result's state.
			CustomPropertyDefinition newObject = new CustomPropertyDefinition{
		        innerObj = new InnerCustomPropertyDefinition(),
			};
			// A cache passed as the argument takes precedence over this object's own.
			newObject.innerObj._cache = cache != null ? cache : _cache;
			
            // Standard properties go through the outer setters, which works because the new inner
            // object is still mutable; the remaining fields are written on innerObj directly.
            newObject.ID = ID;
            
            newObject.CreatedDate = CreatedDate;
            
            newObject.ModifiedDate = ModifiedDate;
            
            newObject.ModifiedByUserName = ModifiedByUserName;
            
            newObject.innerObj.Name = Name;
                         
            newObject.innerObj.ValueType = ValueType;
                         
            newObject.innerObj.ChoiceValues = ChoiceValues;
                         
            newObject.innerObj.ObjectTypes = ObjectTypes;
                         
            newObject.innerObj.Description = Description;
                         
			// The immutable form keeps value IDs instead of value objects; the list is created
			// even when includeNavigational is false and then stays empty.
			newObject.innerObj.CustomPropertyValuesIds = new List<Guid>();		
			if(includeNavigational)
			{
				// The early return above leaves only mutable sources at this point, so the IDs
				// come from the loaded CustomPropertyValues objects, and a null list adds none.
				if (!innerObj.Immutable)
				{
					if(CustomPropertyValues!=null)
                                            newObject.innerObj.CustomPropertyValuesIds.AddRange(CustomPropertyValues.Select(x=>x.ID));
				}
				else
                                    newObject.innerObj.CustomPropertyValuesIds.AddRange(innerObj.CustomPropertyValuesIds);
			}
			
			// The flag is set last: if it were set before the assignments above, each outer setter
			// would swap the inner object for its ToMutable result, and the returned object would
			// not hold the immutable inner object.
			newObject.innerObj.Immutable = true;
			
			return newObject;
		}
		
		//---------------------------------------------------------------------------------------//
		public CustomPropertyDefinition ToMutable()
		{
			// A mutable instance is returned as it is, not copied, so changes made through the
			// result also change this object.
			if (!innerObj.Immutable) return this;

			// Wraps a mutable version of the inner object in a new handle, leaving this cached
			// object unchanged.
			return new CustomPropertyDefinition { innerObj = innerObj.ToMutable() };
		}

		public CustomPropertyDefinition GetCopyFromCache()
		{
			// Shares the same inner object without copying it; while that object is immutable, a
			// setter on either wrapper swaps only that wrapper's reference.
			return new CustomPropertyDefinition { innerObj = innerObj };
		}

		public void CopyNavigationalProperties(object source)
		{
			// A null source is ignored; any source that is not a CustomPropertyDefinition makes
			// the cast throw InvalidCastException.
			if (source != null)
			{
				var root = (CustomPropertyDefinition)source;
				
					// Assigns the source's list through the setter, so an immutable inner object
					// here is swapped before the write.
					CustomPropertyValues = root.CustomPropertyValues;
				
			}
		}
		
		
		
		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			// Only precondition checks run: the object must be immutable and must carry a cache,
			// and nothing further is synced for this type.
			if (!innerObj.Immutable) throw new Exception("Invalid operation. SyncRelatedCache for CustomPropertyDefinition is only for cached objects.");
			if (_cache == null) throw new Exception("Object not in cache.");
		}
		
		/// <summary>
		/// The body is empty, so no child relations are cached for this type.
		/// </summary>
		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
		{
		}

		
		public override Guid GetRelatedObjectID(string propertyName)
		{
			// No property names are mapped, so every name returns Guid.Empty.
			switch (propertyName)
			{default:
				return Guid.Empty;
			}
		}
		/// <summary>
		/// This method is used by Dependency to get a complete list of
		/// directly related security entities along with their id's for specific CRUDQ applyTos
		/// </summary>
		/// <returns>A list of repository object type and id pairs (Item1 = Type, Item2 = Id)</returns>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
            // Returns an empty list, so no security entities are reported as related to a
            // definition.
            return new List<Tuple<Type, Guid>> {};
		}

        /// <summary>
        /// This method is used by the rules engine to get a complete list of
        /// full path property names and their values for validation.
        /// </summary>
        /// <returns>A dictionary of full path property names and their values</returns>
        public override IDictionary<string, string> GetPropertyValues()
        {
            var propertyValues = new Dictionary<string, string>();
            // Dates use a fixed layout: year, month, day, a literal T, hour, minute, second, a dot
            // and six fractional digits, so values compare consistently as text.
            propertyValues.Add("ID", ID.ToString());
            propertyValues.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            propertyValues.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            // Null strings become empty strings, so the dictionary never holds a null value; all
            // keys are distinct, so Add cannot throw on a duplicate.
            propertyValues.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
            propertyValues.Add("Name", Name ?? string.Empty);
            propertyValues.Add("ValueType", ValueType ?? string.Empty);
            // The array-named key receives the joined string form rather than the array, so
            // "ChoiceValues" and "ChoiceValuesString" always carry the same text; ObjectTypes
            // works the same way below.
            propertyValues.Add("ChoiceValues", ChoiceValuesString ?? string.Empty);
            propertyValues.Add("ChoiceValuesString", ChoiceValuesString ?? string.Empty);
            propertyValues.Add("ObjectTypes", ObjectTypesString ?? string.Empty);
            propertyValues.Add("ObjectTypesString", ObjectTypesString ?? string.Empty);
            propertyValues.Add("Description", Description ?? string.Empty);
 			return propertyValues;
        }
        public override Guid GetSingleReferenceID(string referenceName)
		{
			// No single-reference names are mapped, so every name returns Guid.Empty.
			switch (referenceName)
			{
				default:
					return Guid.Empty;
			}
		}
		//---------------------------------------------------------------------------------------//
		public override void Init(bool initOptional)
		{
        }

		//---------------------------------------------------------------------------------------//
		#region IEquatable implementation Code
		
		public override bool Equals(object obj)
		{
			// The as cast yields null for null or any other type, which leads to false.
			var other = obj as CustomPropertyDefinition;

			// After base.Equals, only Name, ValueType and Description are compared, with
			// string.Equals (ordinal, case-sensitive); ChoiceValues, ObjectTypes and the value
			// list do not affect equality.
			if (other != null && base.Equals(other))
			{
				if(Name == null ? other.Name == null : Name.Equals(other.Name))
				{
					if(ValueType == null ? other.ValueType == null : ValueType.Equals(other.ValueType))
					{
						return Description == null ? other.Description == null : Description.Equals(other.Description);
					}
				}
			}
			return false;
		}
		
		public override int GetHashCode()
		{
			// Because * binds tighter than ^, each field's hash is multiplied by 397 and the
			// products are XORed with the base hash; the fields are the same ones Equals compares.
			return base.GetHashCode()
				^ (Name != null ? Name.GetHashCode() : 0) * 397
				^ (ValueType != null ? ValueType.GetHashCode() : 0) * 397
				^ (Description != null ? Description.GetHashCode() : 0) * 397;
		}
		
		#endregion IEquatable implementation Code
		
		#region IValidatable implementation Code

		public bool Validate(IValidator<CustomPropertyDefinition> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			// A null validator throws before anything is checked; the broken rules come entirely
			// from the validator.
			if (validator == null) throw new ArgumentNullException("validator");
		   
			return validator.IsValid(this, operation, out brokenRules);
		}

		#endregion IValidatable implementation Code
		
		//---------------------------------------------------------------------------------------//
		//Base core object action methods
		//---------------------------------------------------------------------------------------//
		public override void Identify()
		{
			// Passes straight through to the base implementation, as do the two overrides below.
			base.Identify();
		}
		
		//---------------------------------------------------------------------------------------//
		public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
		{
			base.ModifyDate(modifyDate, modifyDateFlag);
		}
		
		//---------------------------------------------------------------------------------------//
		public override void ModifyUserName(string modifiedByUserName)
		{
			base.ModifyUserName(modifiedByUserName);
		}
		
		//---------------------------------------------------------------------------------------//
		#region IKeyedObject<CustomPropertyDefinition> Members

		public Expression<Func<CustomPropertyDefinition,bool>> GetKeyExpression()
		{
			// Matches on Name without regard to case by lowering both sides; the lambda captures
			// this instance, so its Name is read when the expression is evaluated, not when it is
			// built.
			return x=> x.Name.ToLower().Equals(Name.ToLower());
		}
		
		public string GetKeyAsUniqueString()
		{
			// Example: Name "Color" gives "Color" followed by newline, tab and newline. Unlike
			// GetKeyExpression, case is kept, so "Color" and "color" give different strings.
			return Name + "\n" + "\t" + "\n";
		}

		#endregion IKeyedObject<CustomPropertyDefinition> Members
		//---------------------------------------------------------------------------------------//
		#region IRebuildableEntity implementation Code

		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
		}

		#endregion IRebuildableEntity implementation Code

		//---------------------------------------------------------------------------------------//
	}
}
#pragma warning restore 109
