/*
 * Represents a license analyzer access group as a thin wrapper whose every property reads and
 * writes a private inner state object, which can be flagged immutable for cached use. Setters
 * follow copy-on-write: when the inner object is immutable they first swap in its mutable form, so
 * shared cached state is not written through property setters. ToImmutable builds a cache-bound
 * frozen copy and ToMutable turns it back into an editable wrapper, while the GetScalarCopy
 * overloads, CopyFrom and GetFullCopy produce separate copies. The other members supply
 * serialization values, equality, validation and base-class hooks, with no references or children
 * to resolve.
 */
using Repository.Domain.Attributes;
using Repository.Domain.Exceptions;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

using System;
using System.Data.Entity;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Principal;

using Newtonsoft.Json;
using Garvovex.RulesEngine;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;

namespace Repository.Domain.Model
{
     		[DataContract]
		[Resource(Name = "AnalyzerAccessGroup", FullName = "License.AnalyzerAccessGroup", Operations = Operations.All)]
        [AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete))]
	public class LicenseAnalyzerAccessGroup : AbstractRepositoryRootObject, ICopyable<LicenseAnalyzerAccessGroup>, IValidatable<LicenseAnalyzerAccessGroup>, IRebuildableEntity
	{
        /// <summary>
        /// Holds all state; every getter dereferences it without a null check, so each constructor
        /// path must assign it before a property is read.
        /// </summary>
        private InnerLicenseAnalyzerAccessGroup innerObj;

        /// <summary>
        /// Hides the base member and forwards to the inner object, so a wrapper made by
        /// GetCopyFromCache sees the cache reference stored in the inner state it shares.
        /// </summary>
        private new ICachedEntity _cache 
        {
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }
        /// <summary>
        /// Guard for callers about to edit in place; property setters do not call it, since they
        /// swap in a mutable inner object instead of throwing.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }
      			[Key]
                [InCondensed]
        [StandardProperty]
		[DataMember(Name = "id")]
		public override System.Guid ID 
		{ 
			get { return innerObj.ID; } 
			set {
			// Setter pattern shared by all properties: create inner state if absent, replace an
			// immutable one with its mutable form, then write; the swap changes only this
			// wrapper's reference.
			if (innerObj == null)
				innerObj = new InnerLicenseAnalyzerAccessGroup();
			if (innerObj.Immutable)
				innerObj = innerObj.ToMutable();
			innerObj.ID = value; } 
		}
					[Required]
        [StandardProperty]
				[DataMember(Name = "createdDate")]
			
		[DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]

		public override System.DateTime CreatedDate 
		{ 
			get { return innerObj.CreatedDate; } 
			set {
			if (innerObj == null)
				innerObj = new InnerLicenseAnalyzerAccessGroup();
			if (innerObj.Immutable)
				innerObj = innerObj.ToMutable();
			innerObj.CreatedDate = value; } 
		}
					[Required]
        [StandardProperty]
				[DataMember(Name = "modifiedDate")]
			
		[DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]

		public override System.DateTime ModifiedDate 
		{ 
			get { return innerObj.ModifiedDate; } 
			set {
			if (innerObj == null)
				innerObj = new InnerLicenseAnalyzerAccessGroup();
			if (innerObj.Immutable)
				innerObj = innerObj.ToMutable();
			innerObj.ModifiedDate = value; } 
		}
					[Required]
        [StandardProperty]
				[MaxLength]
				[DataMember(Name = "modifiedByUserName")]
			
		[DefaultValue("")]

		public override string ModifiedByUserName 
		{ 
			get { return innerObj.ModifiedByUserName; } 
			set {
			if (innerObj == null)
				innerObj = new InnerLicenseAnalyzerAccessGroup();
			if (innerObj.Immutable)
				innerObj = innerObj.ToMutable();
			innerObj.ModifiedByUserName = value; } 
		}
			
					[InCondensed]
				[IsOptional]
				[MaxLength(255)]
				[DataMember(Name = "name")]
		[SecurityAccessible]
		[DefaultValue("")]

		public virtual string Name 
		{ 
			get { return innerObj.Name; } 
			set {
			if (innerObj == null)
				innerObj = new InnerLicenseAnalyzerAccessGroup();
			if (innerObj.Immutable)
				innerObj = innerObj.ToMutable();
			innerObj.Name = value; } 
		}
          #region constructor
          /// <summary>
			/// Default constructor of the class <see cref="LicenseAnalyzerAccessGroup"/>
		/// </summary>
		public LicenseAnalyzerAccessGroup()
		{
			// Inner state is created before the property assignments so the getters work; the
			// setters then write SQL minimum dates and empty strings as defaults.
			innerObj = new InnerLicenseAnalyzerAccessGroup();
			ID = Guid.Empty;
			CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = "";
			Name = "";
		}
		
        		/// <summary>
		/// Copy constructor of an object that uses not populating references and does not populate navigational properties
		/// </summary>
		/// <param name="repositoryObject">Source object of the copy</param>
		public LicenseAnalyzerAccessGroup(IRepositoryObject repositoryObject): this(false) {
		  // Runs after the chained constructors have set defaults, so any property Copy does not
		  // write keeps its default.
		  Copy(repositoryObject, (LicenseAnalyzerAccessGroup)this);
		}
		 
		 
		 
		/// <summary>
			/// Alternative constructor of the class <see cref="LicenseAnalyzerAccessGroup"/>. This constructor calls the alternative initialization
		/// </summary>
		public LicenseAnalyzerAccessGroup(bool populateExtensively) : this() 
		{
			// Init has an empty body here, so this constructor ends in the same state as the
			// default one.
			Init(false);
		}
		#endregion
			#region methods
		public void CopyFrom(LicenseAnalyzerAccessGroup source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
		    // Writes into this instance as the target; true maps to depth -1 and false to 0 for
		    // both references and children, and only Name plus, when requested, the four standard
		    // properties are copied.
		    source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}
		public LicenseAnalyzerAccessGroup GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
		    return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}
		public LicenseAnalyzerAccessGroup GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth) 
        { 
		    return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null); 
        }
		internal LicenseAnalyzerAccessGroup GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, LicenseAnalyzerAccessGroup target = null) 
		{ 
			// With a target, values go through its setters, so an immutable target gets a mutable
			// inner object swapped in rather than altered.
			LicenseAnalyzerAccessGroup obj = target ?? new LicenseAnalyzerAccessGroup();
			if(includeStandardProperties) 
			{
				obj.ID = ID;
				obj.CreatedDate = CreatedDate;
				obj.ModifiedDate = ModifiedDate;
				obj.ModifiedByUserName = ModifiedByUserName;
			}
			obj.Name = Name;
			return obj;
		}

				public LicenseAnalyzerAccessGroup GetFullCopy()
		{
			// Copies the standard properties, Name and the Privileges value into a newly
			// constructed instance.
			return new LicenseAnalyzerAccessGroup
			{
				
				ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				Name = Name,
				Privileges = Privileges
			};
		}



		public LicenseAnalyzerAccessGroup ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
        // An already frozen object is returned as is, keeping its existing cache even when a
        // different one is passed.
        if (innerObj.Immutable)
            return this;
        
        // A cache must come from the argument or from this object; the argument wins when both
        // exist.
        if (cache == null && _cache == null)
            throw InMemoryMissingCacheObjectException("LicenseAnalyzerAccessGroup");

            // The initializer replaces the inner object the default constructor just built, giving
            // the copy state of its own.
            LicenseAnalyzerAccessGroup dest = new LicenseAnalyzerAccessGroup { innerObj = new InnerLicenseAnalyzerAccessGroup() };
            dest.innerObj._cache = cache != null ? cache : this._cache;
		
			dest.ID = ID;
			dest.CreatedDate = CreatedDate;
			dest.ModifiedDate = ModifiedDate;
			dest.ModifiedByUserName = ModifiedByUserName;
                		dest.innerObj.Name = Name;
            		// Frozen only after all values are written; setting it first would make each
            		// setter above swap in a mutable inner object, and the copy would end up
            		// editable.
            		dest.innerObj.Immutable = true;
        		return dest;
        	}

		public LicenseAnalyzerAccessGroup ToMutable()
        	{
        		if (!innerObj.Immutable)
            			return this;

        		// Returns a new wrapper around the inner object's mutable form; this wrapper keeps
        		// its own inner reference.
        		return new LicenseAnalyzerAccessGroup { innerObj = innerObj.ToMutable() };
        	}

		public LicenseAnalyzerAccessGroup GetCopyFromCache()
		{
			// The new wrapper shares the same inner object, so while that state is immutable a
			// setter on either wrapper detaches it, but while it is mutable edits through one are
			// seen by the other.
			return new LicenseAnalyzerAccessGroup() { innerObj = innerObj };
		}

		public void CopyNavigationalProperties(object source)
		{
		    // Null is ignored; a source of any other type fails the cast with
		    // InvalidCastException, and no navigational properties are copied here.
		    if (source == null)
		        return;
			LicenseAnalyzerAccessGroup sourceObject = (LicenseAnalyzerAccessGroup)source;
		}
			
				public void SyncRelatedCache(SyncActionType syncActionType)
		{
		    // Only frozen, cache-bound instances pass these checks; nothing further is
		    // synchronized.
		    if (!innerObj.Immutable)
		        throw new Exception("Invalid operation. SyncRelatedCache for LicenseAnalyzerAccessGroup is only for cached objects.");
		    if (_cache == null)
		        throw new Exception("Object not in cache.");
			
		}

		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
		{
		}

        public override Guid GetRelatedObjectID(string propertyName)
        {
            // Every property name yields an empty GUID, as no related object is held.
            return Guid.Empty;
        }
        
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			// A fresh empty list on each call, so callers may add to it without affecting later
			// results.
			List<Tuple<Type, Guid>> loadEntities = new List<Tuple<Type, Guid>>();
			return loadEntities;
		}

		public override IDictionary<string, string> GetPropertyValues() 
		{
			var obj = new Dictionary<string, string>();
			obj.Add("ID", ID.ToString());
			// The custom format gives an eight-digit date, a literal T, then a six-digit time and
			// six fractional-second digits, keeping microsecond precision and sorting
			// chronologically as text.
			obj.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			obj.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			// Null strings are stored as empty, so no dictionary value is null.
			obj.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
			obj.Add("Name", Name ?? string.Empty);
			return obj;
		}

		public override Guid GetSingleReferenceID(string referenceName)
		{
			// Every reference name yields an empty GUID.
			return Guid.Empty;
		}

		/// <summary>
		/// Alternative object initialization method.
		/// Use this method only to perform expensive initialization actions. Use the constructor preferebly 
		/// for non-expensive initalization - best would be if such initialization is performed inlined.
		/// <param name="initOptional">A flag to perform recursive alternative initialization of richer-than-required image</param>
		/// </summary>
		public override void Init(bool initOptional)
		{
		}
		#endregion

        #region Overrides
				public override bool Equals(object obj)
		{
			var other = obj as LicenseAnalyzerAccessGroup;
			// Name uses string.Equals, which is ordinal and case-sensitive; two null Names count
			// as equal, and the base class decides the standard part.
			return other != null &&
			       base.Equals(other) && 
				   (Name != null ? Name.Equals(other.Name) : other.Name == null);
		}

		public override int GetHashCode()
		{
			// Unchecked lets the multiply by 397 wrap on overflow instead of throwing; a null Name
			// contributes 0, leaving the base hash unchanged.
			unchecked
			{
				int hash = base.GetHashCode();
				hash = hash ^ ((Name != null ? Name.GetHashCode() : 0) * 397);
				return hash;
			}
		}

        #endregion

        #region IValidatable
        public bool Validate(IValidator<LicenseAnalyzerAccessGroup> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // A null validator is rejected up front; otherwise the result and broken rules come
            // wholly from the validator for the given operation.
            if (validator == null)
                throw new System.ArgumentNullException("validator");
            return validator.IsValid(this, operation, out brokenRules);
        }
        #endregion

                /// <summary>
                /// This and the next two overrides only pass through to the base class.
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
        /// Explicit interface member that does nothing, as there is no child or reference property
        /// to set.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
        }
    }
}
