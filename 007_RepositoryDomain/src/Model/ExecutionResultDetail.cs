/*
 * Wraps an inner detail record that holds every value and a mutable or immutable flag, so the
 * outer object acts as a copy-on-write view over it. Each property setter creates the inner record
 * when it is absent. When the inner record is immutable, the setter swaps in a mutable copy before
 * writing, which leaves the original record untouched for any other wrapper that shares it.
 * ToImmutable builds a cache-bound immutable copy that stores the related ExecutionResults as a
 * list of IDs. ToMutable and GetCopyFromCache return new wrappers over a mutable copy or over the
 * same inner record. The copy, equality, property-value and validation methods all read through
 * that inner record.
 */
#region Included Namespaces

using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Attributes;
using Repository.Domain.Validation;

#endregion Included Namespaces

namespace Repository.Domain.Model
{
    [System.Runtime.Serialization.DataContract]
	
	
	[Resource(Name="Detail", FullName="ExecutionResult.Detail", Operations=Operations.All)] 
	[AllowedSecurityActions(15L)]
	public partial class ExecutionResultDetail : AbstractRepositoryRootObject, Model.Interfaces.ICopyable<ExecutionResultDetail>, IValidatable<ExecutionResultDetail>, Model.Interfaces.IRebuildableEntity
	{
		/// <summary>
		/// Holds all property values, the immutable flag and the cache reference; every public
		/// member reads or writes through it, and the setters may replace it with a mutable copy.
		/// </summary>
		private InnerExecutionResultDetail innerObj;

		/// <summary>
		/// Forwards to the inner record's cache, so wrappers that share one inner record also share
		/// its cache.
		/// </summary>
		private Model.Interfaces.ICachedEntity _cache
		{
		   get { return innerObj._cache; }
		   set { innerObj._cache = value; }
		}

/// <summary>
/// Throws when the inner record is immutable; the property setters do not call it, since they
/// detach to a mutable copy instead of failing.
/// </summary>
public void CheckIsMutable()
{
	if (innerObj.Immutable)
	    throw new InvalidOperationException("Immutable object is not abled to be updated.");
}

        
		
		[System.ComponentModel.DataAnnotations.Key]
		[StandardProperty]
		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		[System.Runtime.Serialization.DataMember(Name = "id")]
        public override Guid ID
		{
		   get { return innerObj.ID; }
		   set
		   {
			   // Guards against an absent inner record so the setter never writes through null.
			   if (innerObj == null) innerObj = new InnerExecutionResultDetail();
			   
			   // Copy-on-write: an immutable inner record, possibly shared with other wrappers, is
			   // replaced by its mutable copy on this wrapper only, and the write goes to that
			   // copy.
			   if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
			    innerObj.ID = value; 
		   }
		}
		
		
		[System.ComponentModel.DataAnnotations.Required]
		[System.ComponentModel.DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		[StandardProperty]
		[System.Runtime.Serialization.DataMember(Name = "createdDate")]
        public override DateTime CreatedDate
		{
		   get { return innerObj.CreatedDate; }
		   set
		   {
			   if (innerObj == null) innerObj = new InnerExecutionResultDetail();
			   
			   if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
			    innerObj.CreatedDate = value; 
		   }
		}
		
		
		[System.ComponentModel.DataAnnotations.Required]
		[System.ComponentModel.DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		[StandardProperty]
		[System.Runtime.Serialization.DataMember(Name = "modifiedDate")]
        public override DateTime ModifiedDate
		{
		   get { return innerObj.ModifiedDate; }
		   set
		   {
			   if (innerObj == null) innerObj = new InnerExecutionResultDetail();
			   
			   if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
			    innerObj.ModifiedDate = value; 
		   }
		}
		
		
		[System.ComponentModel.DataAnnotations.Required]
		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.DataAnnotations.MaxLength]
		[StandardProperty]
		[System.Runtime.Serialization.DataMember(Name = "modifiedByUserName")]
        public override string ModifiedByUserName
		{
		   get { return innerObj.ModifiedByUserName; }
		   set
		   {
			   if (innerObj == null) innerObj = new InnerExecutionResultDetail();
			   
			   if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
			    innerObj.ModifiedByUserName = value; 
		   }
		}
		
		
		
		
		
		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		[IsOptional]
		[System.Runtime.Serialization.DataMember(Name = "detailsType")]
		public virtual DetailsTypeEnum DetailsType
		{
		   get { return innerObj.DetailsType; }
		   set
		   {
			   if (innerObj == null) innerObj = new InnerExecutionResultDetail();
               
			   if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
			    innerObj.DetailsType = value;
		   }
		}
		
		
		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		[System.ComponentModel.DataAnnotations.MaxLength]
		[System.ComponentModel.DefaultValue("")]
		[IsOptional]
		[System.Runtime.Serialization.DataMember(Name = "message")]
		public virtual string Message
		{
		   get { return innerObj.Message; }
		   set
		   {
			   if (innerObj == null) innerObj = new InnerExecutionResultDetail();
               
			   if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
			    innerObj.Message = value;
		   }
		}
		
		
		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		[System.ComponentModel.DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		[IsOptional]
		[System.Runtime.Serialization.DataMember(Name = "detailCreatedDate")]
		public virtual DateTime DetailCreatedDate
		{
		   get { return innerObj.DetailCreatedDate; }
		   set
		   {
			   if (innerObj == null) innerObj = new InnerExecutionResultDetail();
               
			   if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
			    innerObj.DetailCreatedDate = value;
		   }
		}
		
		[Navigational] 
		public virtual List<ExecutionResult> ExecutionResults
        {
            get
            {
                // Returns the inner list itself, so callers that add or remove items change this
                // object's relations directly.
                return innerObj.ExecutionResults;

            }
            set
            {
                if (innerObj == null) innerObj = new InnerExecutionResultDetail();
                
			    if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
				innerObj.ExecutionResults = value;
            }
        }
        
        /// <summary>
        /// Passes the ID straight to the inner record, without the null and immutability checks
        /// that the setters make.
        /// </summary>
        public void ExecutionResultsIdsAddId(Guid id)
        {
            innerObj.ExecutionResultsIdsAddId(id);
        }

        public void ExecutionResultsIdsDeleteId(Guid id)
        {
            innerObj.ExecutionResultsIdsDeleteId(id);
        }

		
	
		#region Constructors	
		
		/// <summary>
		/// Sets each value to a default before the OnInit hook runs: an empty Guid, SQLMinValue
		/// dates, empty strings and an empty relation list.
		/// </summary>
		public ExecutionResultDetail()
		{
            innerObj = new InnerExecutionResultDetail();
			ID = default(Guid) ;
			this.CreatedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
			this.ModifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
			this.ModifiedByUserName = "";
			this.Message = "";
			this.DetailCreatedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
			 this.ExecutionResults = new List<ExecutionResult>();

			OnInit(false);
		}	

		/// <summary>
		/// Chains through the bool constructor and then the parameterless one, so the defaults are
		/// set and OnInit has run before Copy fills this instance from repositoryObject.
		/// </summary>
		public ExecutionResultDetail(Model.Interfaces.IRepositoryObject repositoryObject) : this(false)
        {
            Copy(repositoryObject, this);
        }

		/// <summary>
		/// The parameterless constructor runs first and already calls OnInit(false); Init(false)
		/// then calls the hook a second time.
		/// </summary>
		public ExecutionResultDetail(bool populateExtensively):this()
		{
			
			
			Init(false);

			
		}
		#endregion Constructors
		
		#region Copy & Equality
		
		
		/// <summary>
		/// Copies source into this instance by passing this as the target; standard properties move
		/// only when requested, and this instance's relation list is reset to empty.
		/// </summary>
		public void CopyFrom(ExecutionResultDetail source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
		   source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}

		/// <summary>
		/// Maps the flag to depths: true gives -1 for both the reference depth and the child depth,
		/// false gives 0.
		/// </summary>
		public ExecutionResultDetail GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}
		
        public ExecutionResultDetail GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
		    return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}
		/// <summary>
		/// Writes into target when one is given, otherwise into a new instance.
		/// </summary>
		internal ExecutionResultDetail GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, ExecutionResultDetail target = null)
		{
		   var executionResultDetail = target ?? new ExecutionResultDetail();

           // ID, dates and user name are copied only on request; otherwise a new instance keeps
           // its constructor defaults of an empty Guid, SQLMinValue dates and an empty string.
           if (includeStandardProperties)
		   {
			executionResultDetail.ID = ID;
			executionResultDetail.CreatedDate = CreatedDate;
			executionResultDetail.ModifiedDate = ModifiedDate;
			executionResultDetail.ModifiedByUserName = ModifiedByUserName;
		   }
		   
           
		   
		   
		   executionResultDetail.DetailsType = DetailsType;
           executionResultDetail.Message = Message;
           executionResultDetail.DetailCreatedDate = DetailCreatedDate;

		   


		   
		   // The relation list is always replaced with a new empty one, whatever the depth values,
		   // so a copy made here never carries ExecutionResults.
		   executionResultDetail.ExecutionResults = new List<ExecutionResult>();
		   
           
           
           return executionResultDetail;
        }
		
		/// <summary>
		/// Copies every value, including the standard properties and Privileges, but
		/// ExecutionResults is the same list object, so changes to that list show in both objects.
		/// </summary>
		public ExecutionResultDetail GetFullCopy()
		{
			return new ExecutionResultDetail
			{
           ID = this.ID,
           CreatedDate = this.CreatedDate,
           ModifiedDate = this.ModifiedDate,
           ModifiedByUserName = this.ModifiedByUserName,
           DetailsType = this.DetailsType,
           Message = this.Message,
           DetailCreatedDate = this.DetailCreatedDate,
           ExecutionResults = this.ExecutionResults,
           Privileges = this.Privileges
			};
		
		}


		#endregion Copy & Equality

		#region Immutable

		// Returns this first if it's Immutable. Optionally includes NavigationalProperties
		public ExecutionResultDetail ToImmutable(Model.Interfaces.ICachedEntity cache, bool includeNavigational = true)
		{
		    // An already immutable object is returned as it is, with its existing cache, even when
		    // a different cache is passed.
		    if (innerObj.Immutable)
		      return this;

            // A cache must come either from the argument or from this object's inner record; the
            // argument wins when both exist.
            if(cache == null && _cache == null)
		      throw InMemoryMissingCacheObjectException("ExecutionResultDetail");

            var executionResultDetail = new ExecutionResultDetail();
		    executionResultDetail.innerObj = new InnerExecutionResultDetail();
		    executionResultDetail.innerObj._cache = cache != null ? cache : this._cache;
			// Standard properties go through the setters, which works because the new inner record
			// is still mutable at this point; the remaining values are written on the inner record
			// directly.
			executionResultDetail.ID = ID;
			executionResultDetail.CreatedDate = CreatedDate;
			executionResultDetail.ModifiedDate = ModifiedDate;
			executionResultDetail.ModifiedByUserName = ModifiedByUserName;
            executionResultDetail.innerObj.DetailsType = DetailsType;
			executionResultDetail.innerObj.Message = Message;
			executionResultDetail.innerObj.DetailCreatedDate = DetailCreatedDate;
			
			// Relations are stored as IDs, not objects. For example, when ExecutionResults holds
			// items with IDs A and B, the copy gets ExecutionResultsIds [A, B]; with
			// includeNavigational false it gets an empty list.
			executionResultDetail.innerObj.ExecutionResultsIds = new List<Guid>();
			if (includeNavigational)
			{
			    if (!innerObj.Immutable)
			    {
			        if (ExecutionResults != null)
			            executionResultDetail.innerObj.ExecutionResultsIds.AddRange(ExecutionResults.Select(x => x.ID));
			    }
			    else
                    executionResultDetail.innerObj.ExecutionResultsIds.AddRange(innerObj.ExecutionResultsIds);
            }

            // Setting the flag last lets the steps above write freely; from here on, any setter on
            // the copy detaches it to a mutable inner record.
            executionResultDetail.innerObj.Immutable = true;
			return executionResultDetail;
		}

        public ExecutionResultDetail ToMutable()
		{
		    if (!innerObj.Immutable)
                return this;

            // The new wrapper gets a mutable copy of the inner record, and the immutable record
            // stays as it is.
            return new ExecutionResultDetail { innerObj = innerObj.ToMutable() };
		}

        /// <summary>
        /// Shares the same inner record rather than copying it; if that record is immutable, a
        /// later setter on either wrapper swaps in a copy on that wrapper alone.
        /// </summary>
        public ExecutionResultDetail GetCopyFromCache()
        {
            return new ExecutionResultDetail {innerObj = innerObj};
        }

        public void CopyNavigationalProperties(object source)
        {
            if (source == null) return;
            // The cast throws InvalidCastException when the source is of another type, and the
            // list is shared by reference rather than copied.
            var context = (ExecutionResultDetail)source;
            
            this.ExecutionResults = context.ExecutionResults;
        }

        /// <summary>
        /// Only checks preconditions: it throws unless the object is immutable and holds a cache,
        /// and nothing else is synchronised here.
        /// </summary>
        public void SyncRelatedCache(Model.Interfaces.SyncActionType syncActionType)
        {
            if (!innerObj.Immutable)
                throw new Exception("Invalid operation. SyncRelatedCache for ExecutionResultDetail is only for cached objects.");

            if (_cache == null)
                throw new Exception("Object not in cache.");
        }

	    /// <summary>
	    /// Has an empty body, so no child relations are cached for this type.
	    /// </summary>
	    public void CacheChildRelation(object entityObject, Model.Interfaces.ICachedEntity cache,
	        Model.Interfaces.SyncActionType syncActionType, object dbObject)
	    {

	    }

		/// <summary>
		/// Always returns Guid.Empty, whatever property name is given.
		/// </summary>
		public override Guid GetRelatedObjectID (string propertyName)
		{
		    return Guid.Empty;
		}

		/// <summary>
		/// Returns a new empty list on each call, so no related entities are reported.
		/// </summary>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities ()
		{
		       	
			var relatedobjects = new List<Tuple<Type, Guid>>();


			

			
			return relatedobjects;
		}

		#endregion Immutable

		#region Authorization

		/// <summary>
		/// Builds string values for authorization; null strings become empty. Dates use a fixed
		/// pattern: a four-digit year, month, day, a literal T, hours, minutes, seconds, then a dot
		/// and six fractional-second digits. DetailsType and ExecutionResults are left out.
		/// </summary>
		public override IDictionary<string, string> GetPropertyValues()
		{
			var propertyValues = new Dictionary<string, string>
		    {
			   
			
			{"ID", this.ID.ToString()},
			
			
			{"CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff")},
			
			
			{"ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff")},
			
			
			{"ModifiedByUserName", this.ModifiedByUserName == null ? string.Empty : this.ModifiedByUserName.ToString()},
			
			
			       
			        
			        
			        
			        
			        
			        
			        
			        
			
			
			
			{"Message", this.Message == null ? string.Empty : this.Message.ToString()},
			
			
			{"DetailCreatedDate", this.DetailCreatedDate.ToString("yyyyMMddTHHmmss.ffffff")}
			
			
		    };

		    return propertyValues;			
		}
		
		/// <summary>
		/// Always returns Guid.Empty, for any reference name.
		/// </summary>
		public override Guid GetSingleReferenceID(string referenceName)
		{
		    return Guid.Empty;
		}


		#endregion Authorization
		
		/// <summary>
		/// Runs the partial OnInit hook; when no implementation of that partial method is declared,
		/// the call does nothing.
		/// </summary>
		public override void Init(bool initOptional)
		{
			OnInit(initOptional);
		}

        partial void OnInit(bool initOptional);


		
		#region Methods

        /// <summary>
        /// Objects are equal when base.Equals holds and DetailsType, Message and DetailCreatedDate
        /// all match, with two null Messages counting as equal; ExecutionResults is not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            var o = obj as ExecutionResultDetail;

            if (o == null)
                return false;

            return base.Equals(o)
                   && this.DetailsType.Equals(o.DetailsType)
                && (this.Message == null ? o.Message == null : this.Message.Equals(o.Message))
                && this.DetailCreatedDate.Equals(o.DetailCreatedDate)
		;
        }

        /// <summary>
        /// Mixes the base hash with the same three fields that Equals compares, so equal objects
        /// give equal hashes; a null Message contributes 0.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode()
                    ^ (DetailsType.GetHashCode()*397)
                   ^ ((Message != null ? Message.GetHashCode() : 0)*397)
                   ^ (DetailCreatedDate.GetHashCode()*397)
		;
        }


		#endregion Methods


		#region Validations
		/// <summary>
		/// A null validator throws ArgumentNullException; otherwise the validator decides the
		/// result and fills brokenRules.
		/// </summary>
		public bool Validate(IValidator<ExecutionResultDetail> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			if (validator == null) throw new ArgumentNullException("validator");
			return validator.IsValid(this, operation, out brokenRules);
		}


		#endregion Validations

		#region Property Modifying Stuff

		/// <summary>
		/// Delegates to the base class and adds nothing for this type.
		/// </summary>
		public override void Identify()
		{
			base.Identify();
		}

		/// <summary>
		/// Passes straight through to the base; unless a flag is given, only the modified date is
		/// targeted.
		/// </summary>
		public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
		{
			base.ModifyDate(modifyDate, modifyDateFlag);
		}

		public override void ModifyUserName(string modifiedByUserName)
		{
			base.ModifyUserName(modifiedByUserName);
		}

        #endregion Property Modifying Stuff

        #region Rebuild implementations
        void Model.Interfaces.IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
	    {
	        // Do Nothing - the interface is implemented for completeness only.
	    }

	    #endregion Rebuild implementations
	}
}
