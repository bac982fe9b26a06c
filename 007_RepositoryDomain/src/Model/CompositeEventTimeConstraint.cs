/*
 * Holds four integer fields (Days, Hours, Minutes, Seconds) and a required reference to one
 * composite event. All of its own values are kept in innerObj, so the object can be used in a
 * mutable form or an immutable, cache-bound form. Property setters create innerObj when it is
 * missing. If it is immutable, they write to the result of its ToMutable() instead of changing it.
 * ToImmutable copies the scalar fields into a new cache-bound wrapper, reduces the event reference
 * to its ID, and sets the Immutable flag last. ToMutable and GetCopyFromCache return either a
 * mutable wrapper or one sharing the same inner object. Scalar copies drop the event reference,
 * while full copies share it.
 */
namespace Repository.Domain.Model
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.Serialization;
	
	using System.Xml.Serialization;
	using System.ComponentModel;
	using System.ComponentModel.DataAnnotations;

	using global::Repository.Domain;
	using global::Repository.Domain.Attributes;
	using global::Repository.Domain.Validation;
	using global::Repository.Domain.Model.Interfaces;
	using Garvovex.Sense.ExtendedFramework.Attributes;
	using Garvovex.RulesEngine.Interfaces;
	using Garvovex.Sense.ExtendedFramework;

	/// <summary>
	/// Registered under the name TimeConstraint with a full name nested under CompositeEvent, and
	/// RootObjectType names CompositeEvent as its root type. Only the Read, Update and Create flags
	/// are combined into the allowed security actions.
	/// </summary>
	[Resource(Name="TimeConstraint", FullName="CompositeEvent.TimeConstraint", Operations=Operations.All)]
	[AllowedSecurityActions((long)(SecurityActions.Read | SecurityActions.Update | SecurityActions.Create))]
	[DataContract]
	[RootObjectType(typeof(global::Repository.Domain.Model.CompositeEvent))]
	public class CompositeEventTimeConstraint : AbstractRepositoryObject, global::Repository.Domain.Model.Interfaces.ICopyable<CompositeEventTimeConstraint>, global::Repository.Domain.Validation.IValidatable<CompositeEventTimeConstraint>, global::Repository.Domain.Model.Interfaces.IRebuildableEntity
	{
		/// <summary>
		/// Holds every value the properties expose, plus the Immutable flag, the cache and the
		/// event ID used by the immutable form. GetCopyFromCache can make several wrappers point at
		/// one instance.
		/// </summary>
		private InnerCompositeEventTimeConstraint innerObj;

		/// <summary>
		/// The cache is stored on innerObj, so wrappers sharing an inner object also share its
		/// cache.
		/// </summary>
		private ICachedEntity _cache
		{
			get { return innerObj._cache; }
			set { innerObj._cache = value; }
		}

		/// <summary>
		/// Lets a caller refuse an update up front. The setters do not throw on an immutable
		/// object; they switch to a mutable inner copy.
		/// </summary>
		public void CheckIsMutable()
		{
			if (innerObj.Immutable)
			{
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
			}
		}

		#region IRepositoryObject Properties

		/// <summary>
		/// public 
		/// </summary>
        [Key]
		[InCondensed]
		[DataMember(Name = "id")]
		[StandardProperty]
		public override System.Guid ID
		{ 
			get { return innerObj.ID; }
			// All setters in this class share this pattern: create innerObj when null, replace an
			// immutable innerObj with its ToMutable result, then write. Getters assume the
			// constructors have already set innerObj.
			set 
			{ 
				if (innerObj == null) innerObj = new InnerCompositeEventTimeConstraint();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ID = value;
			}
		}

		/// <summary>
		/// public 
		/// </summary>
        [Required]
		[DataMember(Name = "createdDate")]
		[StandardProperty]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override System.DateTime CreatedDate
		{ 
			get { return innerObj.CreatedDate; }
			set 
			{ 
				if (innerObj == null) innerObj = new InnerCompositeEventTimeConstraint();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.CreatedDate = value;
			}
		}

		/// <summary>
		/// public 
		/// </summary>
        [Required]
		[DataMember(Name = "modifiedDate")]
		[StandardProperty]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override System.DateTime ModifiedDate
		{ 
			get { return innerObj.ModifiedDate; }
			set 
			{ 
				if (innerObj == null) innerObj = new InnerCompositeEventTimeConstraint();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ModifiedDate = value;
			}
		}

		/// <summary>
		/// public 
		/// </summary>
        [Required]
        [MaxLength]
		[DataMember(Name = "modifiedByUserName")]
		[StandardProperty]
        [DefaultValue("")]
		public override string ModifiedByUserName
		{ 
			get { return innerObj.ModifiedByUserName; }
			set 
			{ 
				if (innerObj == null) innerObj = new InnerCompositeEventTimeConstraint();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ModifiedByUserName = value;
			}
		}

		#endregion IRepositoryObject Properties

		#region CompositeEventTimeConstraint Properties

		/// <summary>
		/// public virtual
		/// </summary>
		[DataMember(Name = "days")]
		[IsOptional]
        [DefaultValue(0)]
		public virtual System.Int32 Days
		{ 
			get { return innerObj.Days; }
			set 
			{ 
				if (innerObj == null) innerObj = new InnerCompositeEventTimeConstraint();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.Days = value;
			}
		}

		/// <summary>
		/// public virtual
		/// </summary>
		[DataMember(Name = "hours")]
		[IsOptional]
        [DefaultValue(6)]
		public virtual System.Int32 Hours
		{ 
			get { return innerObj.Hours; }
			set 
			{ 
				if (innerObj == null) innerObj = new InnerCompositeEventTimeConstraint();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.Hours = value;
			}
		}

		/// <summary>
		/// public virtual
		/// </summary>
		[DataMember(Name = "minutes")]
		[IsOptional]
        [DefaultValue(0)]
		public virtual System.Int32 Minutes
		{ 
			get { return innerObj.Minutes; }
			set 
			{ 
				if (innerObj == null) innerObj = new InnerCompositeEventTimeConstraint();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.Minutes = value;
			}
		}

		/// <summary>
		/// public virtual
		/// </summary>
		[DataMember(Name = "seconds")]
		[IsOptional]
        [DefaultValue(0)]
		public virtual System.Int32 Seconds
		{ 
			get { return innerObj.Seconds; }
			set 
			{ 
				if (innerObj == null) innerObj = new InnerCompositeEventTimeConstraint();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.Seconds = value;
			}
		}
		/// <summary>
		/// public virtual
		/// </summary>
		[Required]
		[Navigational]
		public virtual global::Repository.Domain.Model.CompositeEvent CompositeEvent
		{ 
			get { return innerObj.CompositeEvent; }
			// The event object is stored through the same swap pattern. The immutable form keeps
			// only the event's ID, which ToImmutable derives from this reference.
			set 
			{ 
				if (innerObj == null) innerObj = new InnerCompositeEventTimeConstraint();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.CompositeEvent = value;
			}
		}

		/// <summary>
		/// public
		/// </summary>
		public void CompositeEventIdSetId(System.Guid id)
		{
			// Forwards to innerObj without the null check or the mutable swap the setters use, so
			// it acts on whichever inner object is current.
			innerObj.CompositeEventIdSetId(id);
		}
		#endregion CompositeEventTimeConstraint Properties

		/// <summary>
		/// public
		/// </summary>
		public CompositeEventTimeConstraint() : base()
		{
			// innerObj must exist first, because the assignments below go through the property
			// setters.
			innerObj = new InnerCompositeEventTimeConstraint();

            ID = default(Guid); 
			CreatedDate = DateTimeUtilities.SQLMinValue; 
			ModifiedDate = DateTimeUtilities.SQLMinValue; 
			ModifiedByUserName = ""; 
			Days = 0;
			// Hours starts at 6 and Days, Minutes and Seconds at 0, matching their DefaultValue
			// attributes. CompositeEvent is left unset by this constructor.
			Hours = 6;
			Minutes = 0;
			Seconds = 0;
		}

		/// <summary>
		/// Runs this(false), and through it this() and Init(false), and only then lets base.Copy
		/// fill this object from the given repository object.
		/// </summary>
		public CompositeEventTimeConstraint(IRepositoryObject repositoryObject) : this(false) 
		{
			base.Copy(repositoryObject, this);
		}
	
		/// <summary>
		/// Runs the default constructor and then Init(false).
		/// </summary>
		public CompositeEventTimeConstraint(bool populateExtensively) : this() 
		{
			Init(false);
		}

		/// <summary>
		/// public
		/// </summary>
		public void CopyFrom(CompositeEventTimeConstraint source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			// The source builds the copy and writes it into this object as the target. The four
			// time fields, plus the standard properties when requested, are overwritten, and
			// CompositeEvent is cleared to null. includeRefsAndChildren maps to depth -1 when true
			// and 0 when false.
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}

		/// <summary>
		/// public
		/// </summary>
		public CompositeEventTimeConstraint GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		/// <summary>
		/// public
		/// </summary>
		public CompositeEventTimeConstraint GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			// Supplies a fresh ModelInstanceCache and no target, so the internal overload builds a
			// new object.
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
		}

		/// <summary>
		/// internal
		/// </summary>
		internal CompositeEventTimeConstraint GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, CompositeEventTimeConstraint target = null)
		{
			// A given target receives the copy in place, which is how CopyFrom works. Otherwise a
			// new default object is filled.
			var scalarObject = (target == null ? new CompositeEventTimeConstraint() : target);
			
			#region IRepositoryObject Properties
			// Standard properties are copied only on request. Otherwise a new result keeps its
			// constructor defaults for ID, dates and user name.
			if(includeStandardProperties)
			{
				scalarObject.ID = ID;
				scalarObject.CreatedDate = CreatedDate;
				scalarObject.ModifiedDate = ModifiedDate;
				scalarObject.ModifiedByUserName = ModifiedByUserName;
			}
			#endregion IRepositoryObject Properties

			#region CompositeEventTimeConstraint Properties

			scalarObject.Days = this.Days;
			scalarObject.Hours = this.Hours;
			scalarObject.Minutes = this.Minutes;
			scalarObject.Seconds = this.Seconds;
			// A scalar copy never carries the event reference; the result's CompositeEvent is null
			// until a caller sets it.
			scalarObject.CompositeEvent = null;
			#endregion CompositeEventTimeConstraint Properties
			
			return scalarObject;
		}

		/// <summary>
		/// public
		/// </summary>
		public CompositeEventTimeConstraint GetFullCopy()
		{
			// Copies the standard and time fields and assigns the same CompositeEvent reference,
			// so both objects point to one event object. Privileges are not set here.
			return new CompositeEventTimeConstraint() {
				#region IRepositoryObject Properties
				ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				#endregion IRepositoryObject Properties

				#region CompositeEventTimeConstraint Properties
				Days = this.Days,
				Hours = this.Hours,
				Minutes = this.Minutes,
				Seconds = this.Seconds,
				CompositeEvent = this.CompositeEvent
				#endregion CompositeEventTimeConstraint Properties
			}; 
		}

		/// <summary>
		/// public
		/// </summary>
		/// <param name="cache">
		/// The ICachedEntity to add the immutable to (null if do not want to add the object to a cache).
		/// </param>
		/// <param name="includeNavigational">
		/// Specify whether to include single references and collections in the copy.
		/// Setting this to true has no effect on a mutable object (which will include all navigation properities),
		/// but will allow an immutable object to include the navigation property collections. However references within
		/// the collections will remain null to prevent circular references. 
		/// </param>
		public CompositeEventTimeConstraint ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			// An already immutable object comes back unchanged, and the cache argument is not
			// applied to it.
			if (innerObj.Immutable) return this;

			// A cache must come from the argument or from this object. When both are present, the
			// argument takes precedence.
			if (cache == null && _cache == null) 
				throw InMemoryMissingCacheObjectException("CompositeEventTimeConstraint");

			var im = new CompositeEventTimeConstraint();
			// Replaces the inner object the default constructor made, so its defaults, such as
			// Hours 6, do not carry over; every field is written below.
			im.innerObj = new InnerCompositeEventTimeConstraint();
			im.innerObj._cache = cache ?? _cache; //Transfer the cache before child and ref relations so the child and single ref code knows it needs to transfer to the cache also.

			#region IRepositoryObject Properties
			// These pass through the setters, which write straight into the new inner object
			// because its Immutable flag is still false.
			im.ID = ID;
			im.CreatedDate = CreatedDate;
			im.ModifiedDate = ModifiedDate;
			im.ModifiedByUserName = ModifiedByUserName;
			#endregion IRepositoryObject Properties

			#region CompositeEventTimeConstraint Properties
			// The four time fields are written on the inner object directly. For example, Days 1,
			// Hours 6, Minutes 30 and Seconds 0 arrive unchanged.
			im.innerObj.Days = Days;
			im.innerObj.Hours = Hours;
			im.innerObj.Minutes = Minutes;
			im.innerObj.Seconds = Seconds;
			#endregion CompositeEventTimeConstraint Properties

			#region Single-Ref (To-One) Navigation Properties

            // The immutable form stores only the related event's ID in CompositeEventId, never the
            // event object. When includeNavigational is false or CompositeEvent is null, that ID
            // keeps the value the new inner object starts with.
            if (includeNavigational)
            {
                if (!innerObj.Immutable)
                {
                    if (this.CompositeEvent != null) im.innerObj.CompositeEventId = this.CompositeEvent.ID;
                }
                else
                {
					// If still immutable, we need to reuse the IDs from this object.
					// We cannot access the Nav props because that will attempt to retrieve from the cache.
					im.innerObj.CompositeEventId = innerObj.CompositeEventId;
                }
            }
			#endregion Single-Ref (To-One) Navigation Properties

			// Set last so every write above goes through the setters without their swap to a
			// mutable inner copy.
			im.innerObj.Immutable = true;

            return im;
		}

		/// <summary>
		/// public
		/// </summary>
		public CompositeEventTimeConstraint ToMutable()
		{
			// A mutable object is returned as itself. An immutable one produces a new wrapper
			// around innerObj.ToMutable(), leaving this wrapper's inner object as it was.
			if (!innerObj.Immutable) return this;

			return new CompositeEventTimeConstraint() {
				innerObj = innerObj.ToMutable()
			};
		}

        /// <summary>
        /// public
        /// </summary>
        public CompositeEventTimeConstraint GetCopyFromCache()
        {
            // The returned wrapper shares this inner object with its Immutable flag and cache. A
            // setter call on an immutable inner object swaps in a mutable copy only for the
            // wrapper it is called on.
            return new CompositeEventTimeConstraint()
            {
                innerObj = this.innerObj
            };
        }

		/// <summary>
		/// public
		/// </summary>
		public void CopyNavigationalProperties(object source)
		{
			if (source != null) 
			{
				// A source of another type throws InvalidCastException. A null source changes
				// nothing, and a non-null one hands over its event reference, not a copy.
				var typedSource = (CompositeEventTimeConstraint)source;
				this.CompositeEvent = typedSource.CompositeEvent;
			}
		}

        /// <summary>
        /// public
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Checks only that this object is immutable and has a cache, throwing a plain
            // Exception if either check fails.
            if (!innerObj.Immutable)
                throw new Exception("Invalid operation. SyncRelatedCache for CompositeEventTimeConstraint is only for cached objects.");

            if (_cache == null)
                throw new Exception("Object not in cache.");
        }

		/// <summary>
		/// public
		/// </summary>
		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
		{
		}
		#region IRepositoryObject Interface Methods

		/// <summary>
		/// public override
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			// Returns Guid.Empty for any property name.
			return System.Guid.Empty;
		}

		/// <summary>
		/// public override
		/// </summary>
		public override List<Tuple<Type, System.Guid>> GetSecurityRelatedEntities()
		{
			// Returns a new empty list on every call.
			return new List<Tuple<Type, System.Guid>>();
		}

		/// <summary>
		/// public override
		/// </summary>
		public override IDictionary<string, string> GetPropertyValues()
		{
            // Lists the standard properties and the four time fields; the CompositeEvent reference
            // is left out. Dates use a custom pattern of date digits, a literal T, time digits and
            // six fractional-second digits. A null user name becomes an empty string.
            return new Dictionary<string, string>()
            {
                #region IRepositoryObject Properties
                { "ID", ID.ToString() },
                { "CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff") },
                { "ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff") },
                { "ModifiedByUserName", ModifiedByUserName ?? string.Empty },
                #endregion IRepositoryObject Properties

                #region CompositeEventTimeConstraint Properties
                {"Days", Days.ToString()},
                {"Hours", Hours.ToString()},
                {"Minutes", Minutes.ToString()},
                {"Seconds", Seconds.ToString()},
                #endregion CompositeEventTimeConstraint Properties
            };
		}
		#endregion IRepositoryObject Interface Methods

		#region ISchemaPathObject Interface Methods

		/// <summary>
		/// public override
		/// </summary>
		public override Guid GetSingleReferenceID(string referenceName)
		{
			// Returns Guid.Empty for any reference name.
			return Guid.Empty;
		}
		#endregion ISchemaPathObject Interface Methods

		#region IModelObject Interface Methods

		/// <summary>
		/// public override
		/// </summary>
		public override void Init(bool initOptional)
		{

		}
        #endregion IModelObject Interface Methods

        #region Overrides Equals

        public override bool Equals(object obj)
        {
            var toCompareTo = obj as CompositeEventTimeConstraint;

            // After the base comparison, all four time fields must match. The CompositeEvent
            // reference is not compared.
            if (toCompareTo == null || !base.Equals(toCompareTo)) return false;

            #region Property Comparison

            if (!Days.Equals(toCompareTo.Days)) return false;
            if (!Hours.Equals(toCompareTo.Hours)) return false;
            if (!Minutes.Equals(toCompareTo.Minutes)) return false;
            if (!Seconds.Equals(toCompareTo.Seconds)) return false;

            #endregion Property Comparison

            return true;
        }

        public override int GetHashCode()
        {
            // Each field is multiplied by 397 before the XOR, because multiplication binds
            // tighter. With Days 1, Hours 6, Minutes 0 and Seconds 0, the fields give 397 XOR 2382
            // = 2243, which is then XORed with the base hash.
            return base.GetHashCode()
                ^ Days.GetHashCode() * 397
                ^ Hours.GetHashCode() * 397
                ^ Minutes.GetHashCode() * 397
                ^ Seconds.GetHashCode() * 397;
        }
        #endregion Overrides Equals

        #region IValidatable Interface

        public bool Validate(IValidator<CompositeEventTimeConstraint> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // A null validator throws ArgumentNullException. Otherwise the validator alone decides
            // the result and fills brokenRules.
            if (validator == null)
                throw new ArgumentNullException("validator");

            return validator.IsValid(this, operation, out brokenRules);
        }
        #endregion IValidatable Interface

		/// <summary>
		/// public override
		/// </summary>
		public override void Identify()
		{
			// Forwards to the base class, as ModifyDate and ModifyUserName below also do.
			base.Identify();
		}

		/// <summary>
		/// public override
		/// </summary>
		public override void ModifyDate(System.DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
		{
			base.ModifyDate(modifyDate, modifyDateFlag);
		}

		/// <summary>
		/// public override
		/// </summary>
		public override void ModifyUserName(string modifiedByUserName)
		{
			base.ModifyUserName(modifiedByUserName);
		}

		/// <summary>
		/// Has an empty body, so any property name and value passed in are ignored.
		/// </summary>
		void global::Repository.Domain.Model.Interfaces.IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
		}
	}
}
