/*
 * Holds a persisted rule-state record (time stamp, current state and related composite event
 * rules) and keeps every value in a single inner object, so one instance can be either an editable
 * entity or an immutable, cache-bound snapshot. Public setters lazily create the inner object and,
 * when it is flagged immutable, replace it with the inner object's ToMutable result before
 * writing, so writes never land on a snapshot. ToImmutable builds a snapshot tied to a cache that
 * stores related rules only as IDs, while ToMutable and GetCopyFromCache wrap existing inner state
 * in a new instance. Scalar copies reset the related list, while the full copy shares it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Repository.Domain.Attributes;
using Repository.Domain.Validation;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model.Interfaces;


namespace Repository.Domain.Model
{
    //DataContract is required for serializing an object with the NetDataContractSerializer
    [DataContract]
    [Resource(Name = "CompositeEventRuleOperational", FullName = "CompositeEventRuleOperational", Operations = Operations.All)]
    [AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete))]	
	public class CompositeEventRuleOperational : AbstractRepositoryRootObject, ICopyable<CompositeEventRuleOperational>, IValidatable<CompositeEventRuleOperational>, IRebuildableEntity
	{
        /// <summary>
        /// All property values, the immutability flag and the cache live here; swapping this
        /// reference swaps the whole state of the entity at once.
        /// </summary>
        private InnerCompositeEventRuleOperational innerObj;

        /// <summary>
        /// Forwards to the inner object, so a setter that replaces innerObj also changes which
        /// cache this instance reports.
        /// </summary>
        private ICachedEntity _cache
        {
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }

        /// <summary>
        /// Setters do not call this; they switch to a mutable inner object instead. Call it where
        /// writing to a snapshot should fail loudly rather than copy.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable) throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }
        

        /// <summary>
        /// ID
        /// </summary>
        //NOTE: The following 'Key' attribute is required by the Entity Framework. Do not remove it unless you set the Key later using the Fluent API
        [Key]
        [InCondensedAttribute]
		[System.Runtime.Serialization.DataMemberAttribute(Name = "id")]
        [StandardProperty]
        public override System.Guid ID
        {
			get {return innerObj.ID;}
            // Copy-on-write: create the inner object if absent, and if it is immutable swap in a
            // mutable one first, so a shared cached inner object is never changed through this
            // wrapper.
            set { if (innerObj == null) { innerObj = new InnerCompositeEventRuleOperational(); }; if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }; innerObj.ID=value; }
        }

        /// <summary>
        /// CreatedDate
        /// </summary>
        //NOTE: The following 'Required' attribute is required by the Entity Framework. Do not remove it unless you set the NotNull constraint later using the Fluent API
		[Required]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		[System.Runtime.Serialization.DataMemberAttribute(Name = "createdDate")]
        [StandardProperty]
        public override System.DateTime CreatedDate
        {
			get {return innerObj.CreatedDate;}
            set { if (innerObj == null) { innerObj = new InnerCompositeEventRuleOperational(); }; if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }; innerObj.CreatedDate=value; }
        }

        /// <summary>
        /// ModifiedDate
        /// </summary>
        //NOTE: The following 'Required' attribute is required by the Entity Framework. Do not remove it unless you set the NotNull constraint later using the Fluent API
		[Required]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		[System.Runtime.Serialization.DataMemberAttribute(Name = "modifiedDate")]
        [StandardProperty]
        public override System.DateTime ModifiedDate
        {
			get {return innerObj.ModifiedDate;}
            set { if (innerObj == null) { innerObj = new InnerCompositeEventRuleOperational(); }; if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }; innerObj.ModifiedDate=value; }
        }

        /// <summary>
        /// ModifiedByUserName
        /// </summary>
        //NOTE: The following 'Required' attribute is required by the Entity Framework. Do not remove it unless you set the NotNull constraint later using the Fluent API
        //NOTE: The following 'MaxLength' attribute is required by the Entity Framework. Do not remove it unless you set the MaxLength constraint later using the Fluent API
		[Required]
        [MaxLength]
		[DefaultValue("")]
		[System.Runtime.Serialization.DataMemberAttribute(Name = "modifiedByUserName")]
        [StandardProperty]
        public override System.String ModifiedByUserName
        {
			get {return innerObj.ModifiedByUserName;}
            set { if (innerObj == null) { innerObj = new InnerCompositeEventRuleOperational(); }; if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }; innerObj.ModifiedByUserName=value; }
        }

		/// <summary>
		/// TimeStamp.
		/// </summary>
		[Required]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		[InCondensedAttribute]
		[System.Runtime.Serialization.DataMemberAttribute(Name = "timeStamp")]        
		public virtual System.DateTime TimeStamp
        {
			get {return innerObj.TimeStamp;}
            set { if (innerObj == null) { innerObj = new InnerCompositeEventRuleOperational(); }; if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }; innerObj.TimeStamp=value; }
        }	

		/// <summary>
		/// CurrentState.
		/// </summary>
		[InCondensedAttribute]
		[DefaultValue(RuleStateEnum.Undefined)]
		[System.Runtime.Serialization.DataMemberAttribute(Name = "currentState", IsRequired = false)]
		[IsOptional]
		public virtual RuleStateEnum CurrentState
        {
			get {return innerObj.CurrentState;}
            set { if (innerObj == null) { innerObj = new InnerCompositeEventRuleOperational(); }; if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }; innerObj.CurrentState=value; }
        }	
        /// <summary>
        /// CompositeEventRules.
        /// </summary>		
		[Navigational]
		public virtual System.Collections.Generic.List<CompositeEventRule> CompositeEventRules 
		{
		  	// Snapshots built by ToImmutable fill only CompositeEventRulesIds on the inner object,
		  	// so what this returns for them depends on the inner type.
		  	get {return innerObj.CompositeEventRules;}
            set { if (innerObj == null) { innerObj = new InnerCompositeEventRuleOperational(); }; if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }; innerObj.CompositeEventRules=value; }
		}
        public void CompositeEventRulesIdsAddId(Guid id) 
        { 
			// Forwards straight to the current inner object without the immutable check or swap
			// that the setters perform.
			innerObj.CompositeEventRulesIdsAddId(id); 
        }
        public void CompositeEventRulesIdsDeleteId(Guid id) 
        { 
			innerObj.CompositeEventRulesIdsDeleteId(id); 
        }

		public CompositeEventRuleOperational()
		{
			// The inner object is fresh and mutable, so each setter below writes directly;
			// defaults are an empty Guid, the SQL minimum date, an empty user name, Undefined
			// state and an empty rule list.
			innerObj = new InnerCompositeEventRuleOperational();
            ID = default(Guid);
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
			TimeStamp = DateTimeUtilities.SQLMinValue; 
			CurrentState = RuleStateEnum.Undefined; 
			CompositeEventRules = new System.Collections.Generic.List<CompositeEventRule>();
		}

        public CompositeEventRuleOperational(IRepositoryObject repositoryObject) : this(false)
        {
            // Runs after this(false), which applies the defaults, then overwrites them with the
            // values from repositoryObject.
            Copy(repositoryObject, this);
        }		

        public CompositeEventRuleOperational(bool populateExtensively) : this()
        {
            // populateExtensively is not read; Init has an empty body, so this only adds the
            // default values.
            Init(false);
        }
        
        public void CopyFrom(CompositeEventRuleOperational source, bool includeStandardProperties = false, bool includeRefsAndChildren = false) 
        { 
			// Fills this instance by passing it as the target of the source's copy. Passing -1 or
			// 0 chooses the depth, but the overload below does not read depths and always sets
			// CompositeEventRules to a new empty list.
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this); 
        }

        public CompositeEventRuleOperational GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Maps the flag to depths: true gives -1 for both reference and child depth, false
            // gives 0.
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

		public CompositeEventRuleOperational GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
		}

        /// <summary>
        /// Writes onto target when one is given, otherwise onto a new instance. ID, dates and user
        /// name are copied only when includeStandardProperties is true. TimeStamp and CurrentState
        /// are always copied. instanceCache, refDepth and childDepth are not read.
        /// </summary>
        internal CompositeEventRuleOperational GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, CompositeEventRuleOperational target = null)
        {            
            var copy = target ?? new CompositeEventRuleOperational();
			if (includeStandardProperties)
			{
				copy.ID = this.ID;			
				copy.CreatedDate = this.CreatedDate;			
				copy.ModifiedDate = this.ModifiedDate;			
				copy.ModifiedByUserName = this.ModifiedByUserName;
			}
			copy.TimeStamp = this.TimeStamp;
			copy.CurrentState = this.CurrentState;
            copy.CompositeEventRules = new System.Collections.Generic.List<CompositeEventRule>();
            return copy;
		}
					        
		public CompositeEventRuleOperational GetFullCopy()
		{
			// Copies every property including Privileges, but CompositeEventRules is the same list
			// reference, so adding a rule through the copy also changes this instance.
			return new CompositeEventRuleOperational
			{
				ID = this.ID,
				CreatedDate = this.CreatedDate,
				ModifiedDate = this.ModifiedDate,
				ModifiedByUserName = this.ModifiedByUserName,
				TimeStamp = this.TimeStamp,
				CurrentState = this.CurrentState,
				CompositeEventRules = this.CompositeEventRules,
				Privileges = this.Privileges
			};
		}

        /// <summary>
        /// Returns this unchanged when already immutable, ignoring cache. Otherwise the cache
        /// argument wins over the instance's own cache, and having neither throws.
        /// </summary>
        public CompositeEventRuleOperational ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            if (innerObj.Immutable) return this;
            if (cache == null && _cache == null)
            {
                throw InMemoryMissingCacheObjectException(nameof(CompositeEventRuleOperational));
            }
            var copy = new CompositeEventRuleOperational();
            // Built on a fresh mutable inner object, so the standard-property setters below write
            // directly instead of swapping.
            copy.innerObj = new InnerCompositeEventRuleOperational();
            copy.innerObj._cache = cache ?? _cache;
            copy.ID = ID;
            copy.CreatedDate = CreatedDate;
            copy.ModifiedDate = ModifiedDate;
            copy.ModifiedByUserName = ModifiedByUserName;
            copy.innerObj.TimeStamp = TimeStamp;
            copy.innerObj.CurrentState = CurrentState;
            // Related rules are reduced to their IDs, for example rules with IDs A and B give [A,
            // B]. With includeNavigational false the list stays empty.
            copy.innerObj.CompositeEventRulesIds = new List<Guid>();
            if (includeNavigational)
            {
                if (!this.innerObj.Immutable)
                {
                    // A null rule list yields an empty ID list instead of failing.
                    if (this.CompositeEventRules != null) 
                    {
                        copy.innerObj.CompositeEventRulesIds.AddRange(this.CompositeEventRules.Select(x => x.ID));
                    }
                }
                else
                {
                    copy.innerObj.CompositeEventRulesIds.AddRange(this.innerObj.CompositeEventRulesIds);
                }
            }
            // Must come last: earlier setter calls on an immutable inner object would have
            // replaced it with a mutable one.
            copy.innerObj.Immutable = true;
            return copy;
        }

        public CompositeEventRuleOperational ToMutable()
        {
            // A mutable instance is returned as is. Otherwise a new wrapper gets the inner
            // object's ToMutable result, and this snapshot keeps its own immutable state.
            if (!innerObj.Immutable) return this;
            var copy = new CompositeEventRuleOperational();
            copy.innerObj = innerObj.ToMutable();
            return copy;
        }

        public CompositeEventRuleOperational GetCopyFromCache()
        {
            var copy = new CompositeEventRuleOperational();
            // The inner object is shared, not copied. Writes through either wrapper reach both
            // while it is mutable. If it is immutable, the first setter call gives that wrapper
            // its own mutable inner object.
            copy.innerObj = innerObj;
            return copy;
        }

        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
            {
                // A null source is ignored, but a non-null source of another type makes this cast
                // throw InvalidCastException.
                var typed = (CompositeEventRuleOperational)source;
                // Shares the source's list reference rather than copying its items.
                this.CompositeEventRules = typed.CompositeEventRules;
            }
        }

        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Only checks state: the instance must be an immutable snapshot and must have a cache.
            // It does no further related-cache work.
            if (!innerObj.Immutable) throw new Exception("Invalid operation. SyncRelatedCache for CompositeEventRuleOperational is only for cached objects.");
            if (_cache == null) throw new Exception("Object not in cache.");            
        }

        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }		
			
        public override Guid GetRelatedObjectID(string propertyName)
        {
            // Returns Guid.Empty for every property name.
            return Guid.Empty;
        }

        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }

        public override IDictionary<string, string> GetPropertyValues()
        {
            // Dates use the format yyyyMMddTHHmmss.ffffff, so a time of 05:06:07.5 appears as
            // "T050607.500000". CurrentState and the related rules are not included, and a null
            // user name is stored as an empty string.
            var properties = new Dictionary<string, string>();
            properties.Add("ID", this.ID.ToString());
            properties.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            properties.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            properties.Add("ModifiedByUserName", this.ModifiedByUserName == null ? string.Empty : this.ModifiedByUserName.ToString());
            properties.Add("TimeStamp", this.TimeStamp.ToString("yyyyMMddTHHmmss.ffffff"));
            return properties;
        }

        public override Guid GetSingleReferenceID(string referenceName)
        {
            // Returns Guid.Empty for every reference name.
            return Guid.Empty;
        }

		/// <summary>
		/// Empty because the constructor already sets all defaults.
		/// </summary>
		public override void Init(bool initOptional)
		{
		}

		public override bool Equals(object obj)
		{
			// Null or any other type compares as unequal.
			CompositeEventRuleOperational CompositeEventRuleOperationalObj = obj as CompositeEventRuleOperational;
			if (CompositeEventRuleOperationalObj == null) return false;

			// Beyond base equality, only TimeStamp and CurrentState are compared.
			// CompositeEventRules does not affect equality.
			if (base.Equals(CompositeEventRuleOperationalObj))
			{
				if ((this.TimeStamp.Equals(CompositeEventRuleOperationalObj.TimeStamp))) 
				{ 
					if ((this.CurrentState.Equals(CompositeEventRuleOperationalObj.CurrentState))) 
					{ 
						return true; 
					} 
				} 
			}
			return false;
		}

        public override int GetHashCode()
        {
			// Combines the same two fields that Equals compares, each multiplied by 397 and XORed
			// with the base hash. The products wrap on overflow in the default unchecked context.
			return (base.GetHashCode()^(TimeStamp.GetHashCode() * 397)^(CurrentState.GetHashCode() * 397));
		}

		public bool Validate(IValidator<CompositeEventRuleOperational> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			// A null validator is rejected up front. Otherwise both the result and brokenRules
			// come from the validator.
			if (validator == null) throw new ArgumentNullException("validator");
			return validator.IsValid(this, operation, out brokenRules);
		}
    
        public override void Identify()
        {
            // Behaviour comes from the base class; this type adds nothing, as with ModifyDate and
            // ModifyUserName below.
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
        /// Ignores its arguments, so rebuilding sets nothing on this type.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
        }
    }
}
