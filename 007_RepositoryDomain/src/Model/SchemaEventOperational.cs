/*
 * Holds the scheduling state of a schema event (a target time, the last event date, the next
 * execution and a trigger count) together with a list of related SchemaEvent objects, all stored
 * in one inner object that the public properties read and write. Every setter first creates the
 * inner object if it is missing and, when it is immutable, replaces it with the result of its
 * ToMutable before writing. ToImmutable builds a cache-bound snapshot that keeps related events
 * only as their IDs, while ToMutable and GetCopyFromCache wrap or convert an existing inner
 * object. The copy helpers differ in whether standard properties and the event list travel along.
 * Equality and hashing use the base state plus the four scheduling values, never the events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Exceptions;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.RulesEngine.Interfaces;

namespace Repository.Domain.Model
{
    [DataContract]
    [BaseObjectType(typeof(IEventOperational))]
    [Resource(Name="SchemaEventOperational", FullName = "SchemaEventOperational", Operations = Operations.All)]

    [AllowedSecurityActions(15L)]
    public class SchemaEventOperational : AbstractRepositoryRootObject, ICopyable<SchemaEventOperational>, IValidatable<SchemaEventOperational>, IEventOperational, IRebuildableEntity
    {
        #region InnerObject
        /// <summary>
        /// Single store for every property value; a setter replaces it rather than editing it while
        /// it is immutable, so the wrapper can end up holding a different inner object than before.
        /// </summary>
        private InnerSchemaEventOperational innerObj;
        /// <summary>
        /// Forwards to the inner object, so the cache reference moves with it when innerObj is
        /// swapped or shared through GetCopyFromCache.
        /// </summary>
        private ICachedEntity _cache
        {
            get { return innerObj._cache; }
            set { innerObj._cache = value; }    
        }

        public void CheckIsMutable()
        {
            // Unlike the setters, which switch to a mutable inner copy without complaint, this
            // throws, so callers can refuse to edit a cached snapshot instead of silently
            // diverging from it.
            if (innerObj.Immutable) throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }
        #endregion

        #region Properties

            #region Id

        [Key]
        [InCondensed]
        [Attributes.StandardProperty]
        [DataMember(Name="id")]
        public override Guid ID
        {
            // Getters read innerObj with no null check; every constructor assigns it before
            // anything else runs.
            get { return innerObj.ID; }
            set
            {
                // Same pattern in every setter below: create the inner object if absent, swap an
                // immutable one for a mutable copy, then write.
                if (innerObj == null)
                    innerObj = new InnerSchemaEventOperational();
                // After this swap, another wrapper that shared the old inner object (see
                // GetCopyFromCache) no longer sees writes made through this one.
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ID = value;
                }
        }
            #endregion
        

            #region CreatedDate

        [Required]
        [Attributes.StandardProperty]
        [DataMember(Name="createdDate")]
        [DefaultValue(typeof (DateTime), "01/01/1753 00:00:00")]
        public override DateTime CreatedDate
        {
            get { return innerObj.CreatedDate; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerSchemaEventOperational();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.CreatedDate = value;
                }
        }
            #endregion
        

            #region ModifiedDate

        [Required]
        [Attributes.StandardProperty]
        [DataMember(Name="modifiedDate")]
        [DefaultValue(typeof (DateTime), "01/01/1753 00:00:00")]
        public override DateTime ModifiedDate
        {
            get { return innerObj.ModifiedDate; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerSchemaEventOperational();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ModifiedDate = value;
                }
        }
            #endregion
        

            #region ModifiedByUser

        [Required]
        [Attributes.StandardProperty]
        [MaxLength]
        [DataMember(Name="modifiedByUserName")]
        [DefaultValue("")]
        public override string ModifiedByUserName
        {
            get { return innerObj.ModifiedByUserName; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerSchemaEventOperational();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ModifiedByUserName = value;
                }
        }
            #endregion
        

            #region Target

        [Required]
        [Internal]
        [DataMember(Name="target")]
        [DefaultValue(typeof (DateTime), "01/01/1753 00:00:00")]
        public virtual DateTime Target
        {
            get { return innerObj.Target; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerSchemaEventOperational();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.Target = value;
                }
        }
            #endregion
        

            #region LastEventDate

        [Required]
        [DataMember(Name="lastEventDate")]
        [DefaultValue(typeof (DateTime), "01/01/1753 00:00:00")]
        public virtual DateTime LastEventDate
        {
            get { return innerObj.LastEventDate; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerSchemaEventOperational();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.LastEventDate = value;
                }
        }
            #endregion
        

            #region NextExecution

        [IsOptional]
        [InCondensed]
        [DataMember(Name="nextExecution")]
        [DefaultValue(typeof (DateTime), "01/01/1753 00:00:00")]
        public virtual DateTime NextExecution
        {
            get { return innerObj.NextExecution; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerSchemaEventOperational();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.NextExecution = value;
                }
        }
            #endregion
        

            #region TimesTriggered

        [IsOptional]
        [InCondensed]
        [DataMember(Name="timesTriggered")]
        [DefaultValue(0)]
        public virtual int TimesTriggered
        {
            get { return innerObj.TimesTriggered; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerSchemaEventOperational();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.TimesTriggered = value;
                }
        }
            #endregion
        
            #region Navigational Properties

        /// <summary>
        /// While mutable the related events are held as objects; ToImmutable reduces them to a list
        /// of their IDs in the snapshot.
        /// </summary>
        [Navigational]
        public virtual List<SchemaEvent> SchemaEvents
        {
            get { return innerObj.SchemaEvents; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerSchemaEventOperational();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.SchemaEvents = value;
            }
        }      
        #endregion

        #region Extended Properties



        #endregion

        /// <summary>
        /// Delegates to the inner object's ID list without the null or immutability handling the
        /// setters apply.
        /// </summary>
        public void SchemaEventsIdsAddId(Guid id){
          innerObj.SchemaEventsIdsAddId(id);
        }
        public void SchemaEventsIdsDeleteId(Guid id){
           	innerObj.SchemaEventsIdsDeleteId(id);
        }
	    #endregion
        #region Constructor
        /// <summary>
        /// The inner object is created first because the following assignments go through setters
        /// that write into it; the result starts with ID equal to Guid.Empty (new Guid()), all four
        /// dates at SQLMinValue, an empty user name, zero triggers and an empty event list.
        /// </summary>
        public SchemaEventOperational()
        {
            innerObj = new InnerSchemaEventOperational();
            ID= new Guid();
            CreatedDate= DateTimeUtilities.SQLMinValue;
            ModifiedDate= DateTimeUtilities.SQLMinValue;
            ModifiedByUserName="";
            Target= DateTimeUtilities.SQLMinValue;
            LastEventDate= DateTimeUtilities.SQLMinValue;
            NextExecution= DateTimeUtilities.SQLMinValue;
            TimesTriggered=0;
            SchemaEvents= new List<SchemaEvent>();
        }

        /// <summary>
        /// Chains this(false), then this(), so defaults are set and Init(false) has run before Copy
        /// fills this instance from the given object.
        /// </summary>
        public SchemaEventOperational(IRepositoryObject repositoryObject)
            : this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// Runs the default constructor and then Init(false), which has an empty body in this
        /// class.
        /// </summary>
        public SchemaEventOperational(bool populateExtensively)
            : this()
        {
            Init(false);
        }


        /// <summary>
        /// Uses this instance as the copy target, passing -1 as both depths when references and
        /// children are requested and 0 otherwise.
        /// </summary>
        public void CopyFrom(SchemaEventOperational source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            source.GetScalarCopy(new ModelInstanceCache(),includeStandardProperties,includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        public SchemaEventOperational GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public SchemaEventOperational GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        /// <summary>
        /// With a null target a fresh instance is filled; otherwise the given target is overwritten
        /// in place, and ID, dates and user name are copied only when includeStandardProperties is
        /// true.
        /// </summary>
        internal SchemaEventOperational GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, SchemaEventOperational target = null)
        {
            var instance = (target == null ? new SchemaEventOperational() : target);
            if (includeStandardProperties) {
            instance.ID = this.ID; 
            instance.CreatedDate = this.CreatedDate; 
            instance.ModifiedDate = this.ModifiedDate; 
            instance.ModifiedByUserName = this.ModifiedByUserName; 
             }
                instance.Target = this.Target; 
                instance.LastEventDate = this.LastEventDate; 
                instance.NextExecution = this.NextExecution; 
                instance.TimesTriggered = this.TimesTriggered; 
                // The event list is always replaced by a new empty one, so CopyFrom also clears
                // this object's events whatever depths were passed.
                instance.SchemaEvents = new List<SchemaEvent>();
            return instance;
        }

        /// <summary>
        /// Unlike GetScalarCopy this copies everything, including Privileges, but SchemaEvents is
        /// the same List instance, so adding or removing events through either object affects both.
        /// </summary>
        public SchemaEventOperational GetFullCopy()
        {
            return new SchemaEventOperational
                {
                    ID = this.ID,
                    CreatedDate = this.CreatedDate,
                    ModifiedDate = this.ModifiedDate,
                    ModifiedByUserName = this.ModifiedByUserName,
                    Target = this.Target,
                    LastEventDate = this.LastEventDate,
                    NextExecution = this.NextExecution,
                    TimesTriggered = this.TimesTriggered,
                    SchemaEvents = this.SchemaEvents,
                    Privileges = this.Privileges
                };
        }

        /// <summary>
        /// An already immutable instance is returned as is and the cache argument is ignored;
        /// otherwise a cache must come from the argument or from this object, or an exception is
        /// thrown.
        /// </summary>
        public SchemaEventOperational ToImmutable(ICachedEntity cache, bool includeNavigational=true)
        {
            if (innerObj.Immutable) return this;
            if (cache == null && _cache == null) throw InMemoryMissingCacheObjectException("SchemaEventOperational");
            var instance = new SchemaEventOperational();
            instance.innerObj = new InnerSchemaEventOperational();
            instance.innerObj._cache = cache == null ? this._cache : cache;
                // Standard properties go through setters while the new inner object is still
                // mutable; Immutable is set to true only at the end, so none of these writes
                // trigger a ToMutable swap.
                instance.ID = this.ID;
                instance.CreatedDate = this.CreatedDate;
                instance.ModifiedDate = this.ModifiedDate;
                instance.ModifiedByUserName = this.ModifiedByUserName;
            instance.innerObj.Target = this.Target;
            instance.innerObj.LastEventDate = this.LastEventDate;
            instance.innerObj.NextExecution = this.NextExecution;
            instance.innerObj.TimesTriggered = this.TimesTriggered;
            instance.innerObj.SchemaEventsIds = new List<Guid>();
            if (includeNavigational)
            {
                if (!innerObj.Immutable)
                {
                    // Each related event is reduced to its ID; a null list leaves the snapshot
                    // with an empty ID list rather than null.
                    if (SchemaEvents != null) instance.innerObj.SchemaEventsIds.AddRange(SchemaEvents.Select(x => x.ID));
                    
                }
                else
                {
                    instance.innerObj.SchemaEventsIds.AddRange(innerObj.SchemaEventsIds);
                }
            }
            // Marking immutable last means any later setter call on the snapshot swaps in a
            // mutable inner copy instead of writing into the snapshot.
            instance.innerObj.Immutable = true;
            return instance;       
        }
        
        /// <summary>
        /// The immutable original keeps its inner object; the returned wrapper holds the inner
        /// object's mutable form, replacing the one its constructor allocated.
        /// </summary>
        public SchemaEventOperational ToMutable()
        {
        if (!innerObj.Immutable) return this;
        return new SchemaEventOperational
            {
                innerObj=innerObj.ToMutable()
            };
        }
        
        /// <summary>
        /// Both wrappers share one inner object, so while it is mutable a write through either is
        /// visible through the other.
        /// </summary>
        public SchemaEventOperational GetCopyFromCache()
        {
            return new SchemaEventOperational {
                innerObj=this.innerObj
            };
        }
        /// <summary>
        /// A null source is ignored, while a source of another type makes the cast throw; the event
        /// list reference is shared, not copied.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            if (source == null) return;
            var typed = (SchemaEventOperational) source;
                SchemaEvents=typed.SchemaEvents;
            }
        /// <summary>
        /// Only checks the preconditions (immutable and attached to a cache); it updates no related
        /// entries.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (!innerObj.Immutable) throw new Exception("Invalid operation. SyncRelatedCache for SchemaEventOperational is only for cached objects.");
            if (_cache==null) throw new Exception("Object not in cache.");
        }

        /// <summary>
        /// Intentionally empty body: this entity caches no child relations.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {}
            #endregion



        #region Methods

        /// <summary>
        /// No property of this entity refers to another object by ID, so every name yields
        /// Guid.Empty.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return System.Guid.Empty;
        }

        /// <summary>
        /// Always an empty list: no other entity takes part in security checks for this one.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }

        /// <summary>
        /// Dates use a 24-hour clock with a literal T and six fractional digits, so 15:04:05.5 ends
        /// in "T150405.500000"; SchemaEvents is not listed.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            var propertyList = new Dictionary<string, string>();
            propertyList.Add("ID", ID.ToString());
            propertyList.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            propertyList.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            // A null user name is recorded as an empty string so every key maps to a non-null
            // value.
            propertyList.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
            propertyList.Add("Target", Target.ToString("yyyyMMddTHHmmss.ffffff"));
            propertyList.Add("LastEventDate", LastEventDate.ToString("yyyyMMddTHHmmss.ffffff"));
            propertyList.Add("NextExecution", NextExecution.ToString("yyyyMMddTHHmmss.ffffff"));
            propertyList.Add("TimesTriggered", TimesTriggered.ToString());
            return propertyList;
        }

        public override Guid GetSingleReferenceID(string referenceName)
        {
            return System.Guid.Empty;
        }

        public override void Init(bool initOptional)
        {
        }

        /// <summary>
        /// Matches on base equality plus the four scheduling values; differing SchemaEvents lists
        /// do not make two objects unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var target = obj as SchemaEventOperational;
            if (target == null) return false;
            if (!base.Equals(target)) return false;
            if (!Target.Equals(target.Target)) return false;
            if (!LastEventDate.Equals(target.LastEventDate)) return false;
            if (!NextExecution.Equals(target.NextExecution)) return false;
            if (!TimesTriggered.Equals(target.TimesTriggered)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            // Unchecked lets the multiplications and XORs wrap on overflow instead of throwing.
            unchecked
            {
                var result = base.GetHashCode();
                // Every field uses the same multiplier 397, so swapping two date values, such as
                // LastEventDate and NextExecution, yields the same hash; this is allowed because
                // equal objects still hash alike.
                result = result ^ (Target.GetHashCode() * 397);
                result = result ^ (LastEventDate.GetHashCode() * 397);
                result = result ^ (NextExecution.GetHashCode() * 397);
                result = result ^ (TimesTriggered.GetHashCode() * 397);
                return result;
            }
        }

        /// <summary>
        /// Throws ArgumentNullException for a null validator; otherwise the validator decides the
        /// result and supplies brokenRules.
        /// </summary>
        public bool Validate(IValidator<SchemaEventOperational> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            if (validator == null) throw new ArgumentNullException("validator");
            return validator.IsValid(this, operation, out brokenRules);
        }

        /// <summary>
        /// Adds nothing to the base behaviour; ModifyDate and ModifyUserName below also pass
        /// straight through.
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
        /// Ignores its arguments: this entity has no single child or reference property to set,
        /// matching GetSingleReferenceID.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
        }
        #endregion
    }
}
