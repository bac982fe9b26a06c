/*
 * Holds the operational counter for a composite event (TimesTriggered) and the list of related
 * composite events, with all of its own property values kept in innerObj so the object can be
 * switched between a mutable form and an immutable, cache-bound form. Property setters create
 * innerObj if it is missing. If innerObj is immutable, they write to the result of its ToMutable()
 * instead. ToImmutable builds a new wrapper bound to a cache, copies the scalars, keeps only the
 * IDs of the related events, and sets the Immutable flag last. Scalar copies start an empty event
 * list, while full copies share the same list.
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
	using Garvovex.Sense.ExtendedFramework.Extensions;
	using Garvovex.RulesEngine.Interfaces;
	using Garvovex.Sense.ExtendedFramework;

	/// <summary>
	/// Only the Read, Update and Create flags are combined into the allowed security actions, cast
	/// to long.
	/// </summary>
	[Resource(Name="CompositeEventOperational", FullName="CompositeEventOperational", Operations=Operations.All)]
	[AllowedSecurityActions((long)(SecurityActions.Read | SecurityActions.Update | SecurityActions.Create))]
	[DataContract]
	[BaseObjectType(typeof(IEventOperational))]
	public class CompositeEventOperational : AbstractRepositoryRootObject, global::Repository.Domain.Model.Interfaces.ICopyable<global::Repository.Domain.Model.CompositeEventOperational>, global::Repository.Domain.Validation.IValidatable<global::Repository.Domain.Model.CompositeEventOperational>, IEventOperational, global::Repository.Domain.Model.Interfaces.IRebuildableEntity
	{
		/// <summary>
		/// Holds the values the properties below expose, plus the Immutable flag and the cache.
		/// GetCopyFromCache can make several wrappers point at one instance, so while it stays
		/// mutable a change made through one wrapper is seen by all of them.
		/// </summary>
		private InnerCompositeEventOperational innerObj;

		/// <summary>
		/// The cache lives on innerObj, so it moves with the inner object rather than with this
		/// wrapper.
		/// </summary>
		private ICachedEntity _cache
		{
			get { return innerObj._cache; }
			set { innerObj._cache = value; }
		}

		/// <summary>
		/// Lets a caller refuse an update up front. The property setters do not throw on an
		/// immutable object; they switch to a mutable inner copy instead.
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
			// Every setter follows this pattern: create innerObj if it is null, replace an
			// immutable innerObj with the result of its ToMutable, then write. The getters have no
			// such guard and depend on the constructors having set innerObj.
			set 
			{ 
				if (innerObj == null) innerObj = new InnerCompositeEventOperational();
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
				if (innerObj == null) innerObj = new InnerCompositeEventOperational();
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
				if (innerObj == null) innerObj = new InnerCompositeEventOperational();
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
				if (innerObj == null) innerObj = new InnerCompositeEventOperational();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ModifiedByUserName = value;
			}
		}

		#endregion IRepositoryObject Properties

		#region IEventOperational Properties

		#endregion IEventOperational Properties

		#region CompositeEventOperational Properties

		/// <summary>
		/// public virtual
		/// </summary>
		[DataMember(Name = "timesTriggered")]
		[InCondensed]
		[IsOptional]
        [DefaultValue(0)]
		public virtual System.Int32 TimesTriggered
		{ 
			get { return innerObj.TimesTriggered; }
			set 
			{ 
				if (innerObj == null) innerObj = new InnerCompositeEventOperational();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.TimesTriggered = value;
			}
		}
		/// <summary>
		/// public virtual
		/// </summary>
		[Navigational]
		public virtual List<CompositeEvent> CompositeEvents
		{ 
			get { return innerObj.CompositeEvents; }
			set 
			{ 
				if (innerObj == null) innerObj = new InnerCompositeEventOperational();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.CompositeEvents = value;
			}
		}

		/// <summary>
		/// public
		/// </summary>
		public void CompositeEventsIdsAddId(System.Guid id)
		{
			// Forwards to innerObj without the null check or the mutable swap the setters perform,
			// so it acts on whichever inner object is current.
			innerObj.CompositeEventsIdsAddId(id);
		}

		/// <summary>
		/// public
		/// </summary>
		public void CompositeEventsIdsDeleteId(System.Guid id)
		{
			innerObj.CompositeEventsIdsDeleteId(id);
		}
		#endregion CompositeEventOperational Properties

		/// <summary>
		/// public
		/// </summary>
		public CompositeEventOperational() : base()
		{
			// innerObj must exist before the assignments below, because they go through the
			// property setters. TimesTriggered and ModifiedByUserName end up at the values named
			// in their DefaultValue attributes.
			innerObj = new InnerCompositeEventOperational();

            ID = default(Guid); 
			CreatedDate = DateTimeUtilities.SQLMinValue; 
			ModifiedDate = DateTimeUtilities.SQLMinValue; 
			ModifiedByUserName = ""; 
			TimesTriggered = 0;
			// The event list starts as an empty, non-null list on a newly built object.
			CompositeEvents = new List<CompositeEvent>();
		}

		/// <summary>
		/// Runs this(false), and through it this() and Init(false), before base.Copy fills this
		/// object from the given repository object.
		/// </summary>
		public CompositeEventOperational(IRepositoryObject repositoryObject) : this(false) 
		{
			base.Copy(repositoryObject, this);
		}
	
		public CompositeEventOperational(bool populateExtensively) : this() 
		{
			Init(false);
		}

		/// <summary>
		/// public
		/// </summary>
		public void CopyFrom(CompositeEventOperational source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			// Reverses the usual direction: source builds the copy and writes it into this object
			// as the target. Only TimesTriggered, plus the standard properties when asked, are
			// overwritten, and CompositeEvents becomes an empty list. includeRefsAndChildren maps
			// to depth -1 when true and 0 when false.
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}

		/// <summary>
		/// public
		/// </summary>
		public CompositeEventOperational GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		/// <summary>
		/// public
		/// </summary>
		public CompositeEventOperational GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			// Passes a fresh ModelInstanceCache and no target, so the internal overload creates a
			// new object.
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
		}

		/// <summary>
		/// internal
		/// </summary>
		internal CompositeEventOperational GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, CompositeEventOperational target = null)
		{
			// With a target, the copy is written into an existing object (this is how CopyFrom
			// works); without one, a new default object receives it.
			var scalarObject = (target == null ? new CompositeEventOperational() : target);
			
			#region IRepositoryObject Properties
			// Standard properties are copied only on request. Otherwise the result keeps its own
			// values, which for a new object are the constructor defaults.
			if(includeStandardProperties)
			{
				scalarObject.ID = ID;
				scalarObject.CreatedDate = CreatedDate;
				scalarObject.ModifiedDate = ModifiedDate;
				scalarObject.ModifiedByUserName = ModifiedByUserName;
			}
			#endregion IRepositoryObject Properties

			#region IEventOperational Properties

			#endregion IEventOperational Properties

			#region CompositeEventOperational Properties

			scalarObject.TimesTriggered = this.TimesTriggered;
			// A scalar copy always gets a new empty event list rather than this object's events.
			scalarObject.CompositeEvents = new List<CompositeEvent>();
			#endregion CompositeEventOperational Properties
			
			return scalarObject;
		}

		/// <summary>
		/// public
		/// </summary>
		public CompositeEventOperational GetFullCopy()
		{
			// Copies every property, including Privileges, but CompositeEvents is assigned by
			// reference. The copy and this object therefore share one list, and a change to its
			// contents shows in both.
			return new CompositeEventOperational() {
				#region IRepositoryObject Properties
				ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				#endregion IRepositoryObject Properties

				#region IEventOperational Properties

				#endregion IEventOperational Properties

				#region CompositeEventOperational Properties
				TimesTriggered = this.TimesTriggered,
				CompositeEvents = this.CompositeEvents,
				#endregion CompositeEventOperational Properties
				Privileges = this.Privileges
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
		public CompositeEventOperational ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			// An already immutable object is returned as it is, and the cache argument is not
			// applied to it.
			if (innerObj.Immutable) return this;

			// A cache is required, either the one passed in or the one already on this object.
			// When both exist, the passed one wins.
			if (cache == null && _cache == null) 
				throw InMemoryMissingCacheObjectException("CompositeEventOperational");

			var im = new CompositeEventOperational();
			// Replaces the inner object made by the default constructor, so none of its values or
			// its list carry over.
			im.innerObj = new InnerCompositeEventOperational();
			im.innerObj._cache = cache ?? _cache; //Transfer the cache before child and ref relations so the child and single ref code knows it needs to transfer to the cache also.

			#region IRepositoryObject Properties
			// These go through the setters, which write straight into the new inner object because
			// its Immutable flag is not set yet.
			im.ID = ID;
			im.CreatedDate = CreatedDate;
			im.ModifiedDate = ModifiedDate;
			im.ModifiedByUserName = ModifiedByUserName;
			#endregion IRepositoryObject Properties

			#region CompositeEventOperational Properties
			im.innerObj.TimesTriggered = TimesTriggered;
			#endregion CompositeEventOperational Properties

            #region Collection References (Many-to-Many) Navigation Properties

            // The immutable form keeps a list of event IDs, never the event objects. The list
            // always exists and stays empty when includeNavigational is false.
            im.innerObj.CompositeEventsIds = new List<Guid>();
            if(includeNavigational)
            {
                if (!innerObj.Immutable)
                {
                    // Each related event contributes its ID in list order, so three events give a
                    // three-element ID list. A null event list adds nothing.
                    if (this.CompositeEvents != null) im.innerObj.CompositeEventsIds.AddRange(from x in this.CompositeEvents select x.ID); //just the ids!!
                }
                else
                {
					im.innerObj.CompositeEventsIds.AddRange(innerObj.CompositeEventsIds);
                }
            }
			#endregion Collection References (Many-to-Many) Navigation Properties

			// Set last so that every assignment above passes through the setters without
			// triggering their swap to a mutable inner copy.
			im.innerObj.Immutable = true;

            return im;
		}

		/// <summary>
		/// public
		/// </summary>
		public CompositeEventOperational ToMutable()
		{
			// A mutable object is returned as itself. An immutable one yields a new wrapper around
			// innerObj.ToMutable(), and this wrapper keeps its immutable inner object.
			if (!innerObj.Immutable) return this;

			return new CompositeEventOperational() {
				innerObj = innerObj.ToMutable()
			};
		}

        /// <summary>
        /// public
        /// </summary>
        public CompositeEventOperational GetCopyFromCache()
        {
            // The new wrapper shares this inner object, including its Immutable flag and cache. A
            // setter call on either wrapper while the inner object is immutable swaps in a mutable
            // copy for that wrapper only.
            return new CompositeEventOperational()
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
				// Throws InvalidCastException when source is of another type. A null source leaves
				// the list untouched, and a non-null one hands over its list reference.
				var typedSource = (CompositeEventOperational)source;
				this.CompositeEvents = typedSource.CompositeEvents;
			}
		}

        /// <summary>
        /// public
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Checks only its two preconditions, an immutable object and a cache, and throws a
            // plain Exception when either fails.
            if (!innerObj.Immutable)
                throw new Exception("Invalid operation. SyncRelatedCache for CompositeEventOperational is only for cached objects.");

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
			// Returns a new empty list on each call.
			return new List<Tuple<Type, System.Guid>>();
		}

		/// <summary>
		/// public override
		/// </summary>
		public override IDictionary<string, string> GetPropertyValues()
		{
            // Only scalar properties are listed; CompositeEvents is left out. Dates use a custom
            // pattern of date digits, a literal T, time digits and six fractional-second digits. A
            // null user name becomes an empty string.
            return new Dictionary<string, string>()
            {
                #region IRepositoryObject Properties
                { "ID", ID.ToString() },
                { "CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff") },
                { "ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff") },
                { "ModifiedByUserName", ModifiedByUserName ?? string.Empty },
                #endregion IRepositoryObject Properties

                #region IEventOperational Properties
                #endregion IEventOperational Properties

                #region CompositeEventOperational Properties
                {"TimesTriggered", TimesTriggered.ToString()},
                #endregion CompositeEventOperational Properties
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
            var toCompareTo = obj as CompositeEventOperational;

            // Equality first needs the base comparison to pass, then an equal TimesTriggered. The
            // event list is not compared.
            if (toCompareTo == null || !base.Equals(toCompareTo)) return false;

            #region Property Comparison

            if (!TimesTriggered.Equals(toCompareTo.TimesTriggered)) return false;

            #endregion Property Comparison

            return true;
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so the result is the base hash XOR
            // (TimesTriggered * 397). With TimesTriggered 2, the base hash is XORed with 794.
            return base.GetHashCode()
                ^ TimesTriggered.GetHashCode() * 397;
        }
        #endregion Overrides Equals

        #region IValidatable Interface

        public bool Validate(IValidator<CompositeEventOperational> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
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
