/*
 * Wraps the fields of a license professional access record in an inner object and exposes them as
 * serializable, validatable properties. Every value lives in innerObj, and most setters create it
 * when absent and, when it is flagged immutable, replace it with the result of its ToMutable
 * before writing, so a cached snapshot becomes a private editable one on first write. ToImmutable
 * builds a cache-bound snapshot that keeps the user and the usages only as IDs, while ToMutable
 * and GetCopyFromCache turn such a snapshot back into a wrapper. The GetScalarCopy overloads
 * produce depth-limited copies, and the remaining members supply identity, security references,
 * change tracking, equality and validation to the surrounding repository framework.
 */
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using Garvovex.RulesEngine;

namespace Repository.Domain.Model
{
    /// <summary>
    /// The class is registered as the resource "License.ProfessionalAccessType" with all
    /// operations, and its permitted security actions are the four CRUD flags ORed into one mask
    /// and cast to long.
    /// </summary>
    [DataContract]
	[Resource(Name = "ProfessionalAccessType", FullName = "License.ProfessionalAccessType", Operations = Operations.All)]
	[AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete))]
	public class LicenseProfessionalAccessType : AbstractRepositoryRootObject, ICopyable<LicenseProfessionalAccessType>, IValidatable<LicenseProfessionalAccessType>,  IRebuildableEntity
	{
        /// <summary>
        /// Holds every property value, the immutable flag and the cache handle; wrappers returned
        /// by GetCopyFromCache point at the same instance, so one inner object can sit behind
        /// several outer objects.
        /// </summary>
        private InnerLicenseProfessionalAccessType innerObj;

        /// <summary>
        /// Proxies the cache handle stored on innerObj, so the handle travels with the inner object
        /// when it is shared or swapped rather than belonging to this wrapper.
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
        /// Throws InvalidOperationException when the current inner object is flagged immutable; the
        /// property setters do not call this and instead swap in a mutable inner object.
        /// </summary>
        public void CheckIsMutable()
        {
            if(innerObj.Immutable)
            {
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
            }
        }

        #region Properties
        /// <summary>
        /// Gets or sets the ID key.
        /// </summary>
        /// <value>The ID.</value>
        [System.ComponentModel.DataAnnotations.Key]
        [DataMember(Name="id")]
        [StandardProperty]
        [InCondensed]
		public override Guid ID
        {
            // Reads innerObj directly; only the setters create a missing inner object.
            get
            {
                return innerObj.ID;
            }
            set
            {
                // Creates the inner object on first write if none exists yet.
                if (innerObj == null)
				{
                innerObj = new InnerLicenseProfessionalAccessType();
                }
                // When the inner object is a flagged snapshot, it is replaced by what its
                // ToMutable returns and the write goes there; every setter below repeats this
                // null-then-immutable pattern except QuarantineEnd.
                if (innerObj.Immutable)
				{
                    innerObj = innerObj.ToMutable();
                }

                innerObj.ID = value;
            }
        }
		
		/// <summary>
        /// Gets or sets the CreatedDate  property.
        /// </summary>
        /// <value>The CreatedDate.</value>
        [DataMember(Name="createdDate")]
        [StandardProperty]
		[DefaultValue(typeof(DateTime),"01/01/1753 00:00:00")]
        [Required]
		public override DateTime CreatedDate
        {
            get
            {
                return innerObj.CreatedDate;
            }
            // DefaultValue is metadata only and sets nothing; the starting value comes from the
            // constructor's assignment of DateTimeUtilities.SQLMinValue.
            set
            {
                if (innerObj == null)
				{
                innerObj = new InnerLicenseProfessionalAccessType();
                }
                if (innerObj.Immutable)
				{
                    innerObj = innerObj.ToMutable();
                }

                innerObj.CreatedDate = value;
            }
        }
		
		/// <summary>
        /// Gets or sets the ModifiedDate  property.
        /// </summary>
        /// <value>The ModifiedDate.</value>
        [DataMember(Name="modifiedDate")]
        [StandardProperty]
		[DefaultValue(typeof(DateTime),"01/01/1753 00:00:00")]
        [Required]
		public override DateTime ModifiedDate
        {
            get
            {
                return innerObj.ModifiedDate;
            }
            set
            {
                if (innerObj == null)
				{
                innerObj = new InnerLicenseProfessionalAccessType();
                }
                if (innerObj.Immutable)
				{
                    innerObj = innerObj.ToMutable();
                }

                innerObj.ModifiedDate = value;
            }
        }
		
		/// <summary>
        /// Gets or sets the ModifiedByUserName  property.
        /// </summary>
        /// <value>The ModifiedByUserName.</value>
        [DataMember(Name="modifiedByUserName")]
        [StandardProperty]
		[DefaultValue("")]
		[MaxLength]
        [Required]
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
                innerObj = new InnerLicenseProfessionalAccessType();
                }
                if (innerObj.Immutable)
				{
                    innerObj = innerObj.ToMutable();
                }

                innerObj.ModifiedByUserName = value;
            }
        }
        #endregion

		/// <summary>
		/// Hands the user ID straight to the current inner object without a User object; unlike the
		/// setters it neither creates innerObj nor swaps out an immutable one.
		/// </summary>
		public void UserIdSetId(Guid id)
        {
            innerObj.UserIdSetId(id);
        }
		#region Relationships

    /// <summary>
    /// Gets or sets the User ref property.
    /// </summary>
    [DataMember(Name="user")]
    [Reference]
    [IsOptional]
    [SecurityAccessible]
    public virtual User User
    {
        get
        {
            return innerObj.User;
        }
        // Stores the User reference as given; ToImmutable later keeps only its ID, and
        // GetScalarCopy copies it only when refDepth is non-zero.
        set
        {
            if (innerObj == null)
						{
            innerObj = new InnerLicenseProfessionalAccessType();
            }
            if (innerObj.Immutable)
						{
                innerObj = innerObj.ToMutable();
            }

            innerObj.User = value;
        }
    }
	        /// <summary>
        /// Gets or sets the LastUsed  property.
        /// </summary>
        /// <value>The LastUsed.</value>
        [DataMember(Name="lastUsed")]
        [IsOptional]
		[DefaultValue(typeof(DateTime),"01/01/1753 00:00:00")]
		public virtual DateTime LastUsed
        {
            get
            {
                return innerObj.LastUsed;
            }
            set
            {
                if (innerObj == null)
				{
                innerObj = new InnerLicenseProfessionalAccessType();
                }
                if (innerObj.Immutable)
				{
                    innerObj = innerObj.ToMutable();
                }

                innerObj.LastUsed = value;
            }
        }
		
		/// <summary>
        /// Gets or sets the Excess  property.
        /// </summary>
        /// <value>The Excess.</value>
        [DataMember(Name="excess")]
        [IsOptional]
		[Index]
		public virtual bool Excess
        {
            get
            {
                return innerObj.Excess;
            }
            set
            {
                if (innerObj == null)
				{
                innerObj = new InnerLicenseProfessionalAccessType();
                }
                if (innerObj.Immutable)
				{
                    innerObj = innerObj.ToMutable();
                }

                innerObj.Excess = value;
            }
        }
		
		/// <summary>
        /// Gets or sets the Quarantined  property.
        /// </summary>
        /// <value>The Quarantined.</value>
        [DataMember(Name="quarantined")]
        [IsOptional]
		[Index]
		public virtual bool Quarantined
        {
            get
            {
                return innerObj.Quarantined;
            }
            set
            {
                if (innerObj == null)
				{
                innerObj = new InnerLicenseProfessionalAccessType();
                }
                if (innerObj.Immutable)
				{
                    innerObj = innerObj.ToMutable();
                }

                innerObj.Quarantined = value;
            }
        }
		
		/// <summary>
        /// Gets or sets the QuarantineEnd  property.
        /// </summary>
        /// <value>The QuarantineEnd.</value>
        [DataMember(Name="quarantineEnd")]
        [NotMapped]
        [IsOptional]
		[DefaultValue(typeof(DateTime),"01/01/1753 00:00:00")]
		public virtual DateTime QuarantineEnd
        {
            // NotMapped is the Entity Framework schema attribute that keeps this property out of
            // the database mapping, so it is not stored as a column.
            get
            {
                return innerObj.QuarantineEnd;
            }
            // Writes straight to the current innerObj, skipping the create-if-missing and
            // ToMutable steps the other setters take, so whichever inner object is current
            // receives the value.
            set
            {
                innerObj.QuarantineEnd = value;
            }
        }
		
		/// <summary>
        /// Gets or sets the DeletedUserId  property.
        /// </summary>
        /// <value>The DeletedUserId.</value>
        [DataMember(Name="deletedUserId")]
        [IsOptional]
		[DefaultValue("")]
		[MaxLength(255)]
        public virtual string DeletedUserId
        {
            get
            {
                return innerObj.DeletedUserId;
            }
            set
            {
                if (innerObj == null)
				{
                innerObj = new InnerLicenseProfessionalAccessType();
                }
                if (innerObj.Immutable)
				{
                    innerObj = innerObj.ToMutable();
                }

                innerObj.DeletedUserId = value;
            }
        }
		
		/// <summary>
        /// Gets or sets the DeletedUserDirectory  property.
        /// </summary>
        /// <value>The DeletedUserDirectory.</value>
        [DataMember(Name="deletedUserDirectory")]
        [IsOptional]
		[DefaultValue("")]
		[MaxLength(255)]
        public virtual string DeletedUserDirectory
        {
            get
            {
                return innerObj.DeletedUserDirectory;
            }
            set
            {
                if (innerObj == null)
				{
                innerObj = new InnerLicenseProfessionalAccessType();
                }
                if (innerObj.Immutable)
				{
                    innerObj = innerObj.ToMutable();
                }

                innerObj.DeletedUserDirectory = value;
            }
        }
		
		/// <summary>
        /// Gets or sets the AssignedByService  property.
        /// </summary>
        /// <value>The AssignedByService.</value>
        [DataMember(Name="assignedByService")]
        [IsOptional]
		[DefaultValue(AccessTypeAssignmentService.Repository)]
		[Index]
		[Internal]
		public virtual AccessTypeAssignmentService AssignedByService
        {
            get
            {
                return innerObj.AssignedByService;
            }
            set
            {
                if (innerObj == null)
				{
                innerObj = new InnerLicenseProfessionalAccessType();
                }
                if (innerObj.Immutable)
				{
                    innerObj = innerObj.ToMutable();
                }

                innerObj.AssignedByService = value;
            }
        }

    /// <summary>
    /// Gets or sets the LicenseProfessionalAccessUsages children.
    /// </summary>
    [Navigational]
    public virtual List<LicenseProfessionalAccessUsage> LicenseProfessionalAccessUsages
    {
        get
        {
            return innerObj.LicenseProfessionalAccessUsages;
        }
        // Stores the list reference as given, so the caller's list and this property are the same
        // instance; ToImmutable reduces it to an ID list.
        set
        {
            if (innerObj == null)
						{
            innerObj = new InnerLicenseProfessionalAccessType();
            }
            if (innerObj.Immutable)
						{
                innerObj = innerObj.ToMutable();
            }

            innerObj.LicenseProfessionalAccessUsages = value;
        }
    }

    /// <summary>
    /// Both ID methods act on the current inner object's ID list directly, without creating or
    /// swapping innerObj first.
    /// </summary>
    public void LicenseProfessionalAccessUsagesIdsAddId(Guid id)
    {
        innerObj.LicenseProfessionalAccessUsagesIdsAddId(id);
    }
            public void LicenseProfessionalAccessUsagesIdsDeleteId(Guid id)
    {
        innerObj.LicenseProfessionalAccessUsagesIdsDeleteId(id);
    }
        #endregion

        #region Initialization

        /// <summary>
        /// innerObj is created before any assignment because the QuarantineEnd setter has no null
        /// check; the rest route through setters, giving SQL minimum dates, empty strings,
        /// Repository as assigner and an empty usages list, while Excess, Quarantined and User keep
        /// whatever the new inner object holds.
        /// </summary>
        public LicenseProfessionalAccessType()
        {
            innerObj = new InnerLicenseProfessionalAccessType();
            ID = default(Guid);
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            LastUsed = DateTimeUtilities.SQLMinValue;
            QuarantineEnd = DateTimeUtilities.SQLMinValue;
            DeletedUserId = "";
            DeletedUserDirectory = "";
            AssignedByService = AccessTypeAssignmentService.Repository;
            LicenseProfessionalAccessUsages = new List<LicenseProfessionalAccessUsage>();
        }
        /// <summary>
        /// Builds an empty record through the false constructor and then fills this instance from
        /// repositoryObject through Copy.
        /// </summary>
        public LicenseProfessionalAccessType(IRepositoryObject repositoryObject) : this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// Chains to the default constructor and calls Init(false), which is empty in this class;
        /// with populateExtensively true it also attaches a new empty User so the reference is not
        /// null.
        /// </summary>
        public LicenseProfessionalAccessType(bool populateExtensively) : this()
		{
			Init(false);
            if (populateExtensively)
			{
			this.User = new User();
			}
		}

        #endregion

        #region Copying

        /// <summary>
        /// Overwrites this instance by passing it as the target of source's GetScalarCopy with a
        /// fresh instance cache; includeRefsAndChildren maps to depth -1, which passes the refDepth
        /// != 0 test and reaches User's copy as -2, and false maps to 0. ID and the other standard
        /// properties are copied only on request, and this instance's usages list is always
        /// replaced by a new empty one.
        /// </summary>
        public void CopyFrom(LicenseProfessionalAccessType source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        /// <summary>
        /// Get a scalar copy
        /// </summary>
        /// <param name="includeStandardProperties"></param>
        /// <param name="includeRefsAndChildren"></param>
        /// <returns></returns>
        public LicenseProfessionalAccessType GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Maps the flag to depths, true giving -1 for both refs and children and false giving
            // 0, so a plain call returns only this object's own scalar fields with User set to
            // null.
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        /// <summary>
        /// Get a scalar copy
        /// </summary>
        /// <param name="includeStandardProperties"></param>
        /// <param name="refDepth"></param>
        /// <param name="childDepth"></param>
        /// <returns></returns>
        public LicenseProfessionalAccessType GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            // Each top-level call gets its own new ModelInstanceCache, which is then threaded
            // through every nested copy of that call.
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        /// <summary>
        /// Writes into target when one is given, else into a new instance. Trace: refDepth 1 copies
        /// User by calling User's GetScalarCopy with refDepth 0 and the same childDepth inside the
        /// GetOrAdd callback, which fills the destination dst; refDepth 0 sets User to null.
        /// childDepth is only forwarded, since the result's usages list is always new and empty.
        /// </summary>
        internal LicenseProfessionalAccessType GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, LicenseProfessionalAccessType target = null)
        {
            LicenseProfessionalAccessType licenseProfessionalAccessType = target ?? new LicenseProfessionalAccessType();
            
            // Without this flag the copy keeps the target's own ID, dates and user name, which for
            // a new instance are the constructor's empty values.
            if (includeStandardProperties)
            {
                    licenseProfessionalAccessType.ID = ID;
                    licenseProfessionalAccessType.CreatedDate = CreatedDate;
                    licenseProfessionalAccessType.ModifiedDate = ModifiedDate;
                    licenseProfessionalAccessType.ModifiedByUserName = ModifiedByUserName;

            }
            licenseProfessionalAccessType.LastUsed = LastUsed;
            licenseProfessionalAccessType.Excess = Excess;
            licenseProfessionalAccessType.Quarantined = Quarantined;
            licenseProfessionalAccessType.QuarantineEnd = QuarantineEnd;
            licenseProfessionalAccessType.DeletedUserId = DeletedUserId;
            licenseProfessionalAccessType.DeletedUserDirectory = DeletedUserDirectory;
            licenseProfessionalAccessType.AssignedByService = AssignedByService;
            // Inside the callback the null-conditional call means a null User triggers no copy
            // into dst.
            licenseProfessionalAccessType.User = refDepth != 0 ? instanceCache.GetOrAdd(
User, 
dst => 
{User?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst); }) : null;
        licenseProfessionalAccessType.LicenseProfessionalAccessUsages = new List<LicenseProfessionalAccessUsage>();
            
            return licenseProfessionalAccessType;
        }

        /// <summary>
        /// Shallow copy: the object initializer first runs the default constructor, then assigns
        /// through setters, so the new wrapper has its own inner object but refers to the same User
        /// object and the same usages list instance, and Privileges is carried over as well.
        /// </summary>
        public LicenseProfessionalAccessType GetFullCopy()
        {
            return new LicenseProfessionalAccessType
            {
                ID = ID, 
                CreatedDate = CreatedDate, 
                ModifiedDate = ModifiedDate, 
                ModifiedByUserName = ModifiedByUserName, 
                User = User, 
                LastUsed = LastUsed, 
                Excess = Excess, 
                Quarantined = Quarantined, 
                QuarantineEnd = QuarantineEnd, 
                DeletedUserId = DeletedUserId, 
                DeletedUserDirectory = DeletedUserDirectory, 
                AssignedByService = AssignedByService, 
                LicenseProfessionalAccessUsages = LicenseProfessionalAccessUsages, 
                Privileges = Privileges
            };
        }



        /// <summary>
        /// Returns an immutable cacheable object with the same identity as the current mutable objet.
        /// </summary>
        /// <param name="cache">The cache.</param>
        /// <param name="includeNavigational">includes the one to many relationships such as LicenseProfessionalAccessUsages</param>
        /// <returns></returns>
        public LicenseProfessionalAccessType ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // Already-immutable instances are returned as they are, so the result may be this same
            // object.
            if (innerObj.Immutable)
            {
                return this;
            }
            
            // A cache handle is required; the argument wins over the handle already on innerObj,
            // and the exception is thrown only when both are null.
            if (cache == null && _cache == null)
            {
            throw InMemoryMissingCacheObjectException("LicenseProfessionalAccessType");
            }

            var immutableLicenseProfessionalAccessType = new LicenseProfessionalAccessType();


            // The inner object made by the default constructor is replaced by a fresh one that
            // will carry the snapshot and its cache handle.
            immutableLicenseProfessionalAccessType.innerObj          = new InnerLicenseProfessionalAccessType();

            immutableLicenseProfessionalAccessType.innerObj._cache =  cache ?? _cache;
			
            immutableLicenseProfessionalAccessType.ID = ID;
			
            immutableLicenseProfessionalAccessType.CreatedDate = CreatedDate;
			
            immutableLicenseProfessionalAccessType.ModifiedDate = ModifiedDate;
			
            immutableLicenseProfessionalAccessType.ModifiedByUserName = ModifiedByUserName;
			
            // An immutable instance has already returned at the top, so the live User reference is
            // read here and only its ID is kept; a null User leaves UserId at the fresh inner
            // object's value.
            if(!innerObj.Immutable)
            {
            if (User != null)
            {
				
            immutableLicenseProfessionalAccessType.innerObj.UserId = User.ID;
            }
            }
            else
            {
            immutableLicenseProfessionalAccessType.innerObj.UserId = innerObj.UserId;
            }
            // The remaining fields are written on the inner object directly rather than through
            // the wrapper setters.
            immutableLicenseProfessionalAccessType.innerObj.LastUsed = LastUsed;
            immutableLicenseProfessionalAccessType.innerObj.Excess = Excess;
            immutableLicenseProfessionalAccessType.innerObj.Quarantined = Quarantined;
            immutableLicenseProfessionalAccessType.innerObj.DeletedUserId = DeletedUserId;
            immutableLicenseProfessionalAccessType.innerObj.DeletedUserDirectory = DeletedUserDirectory;
            immutableLicenseProfessionalAccessType.innerObj.AssignedByService = AssignedByService;
            // The ID list is always created, so it is empty rather than null when
            // includeNavigational is false or the usages list is null.
            immutableLicenseProfessionalAccessType.innerObj.LicenseProfessionalAccessUsagesIds = new List<Guid>();
            
            if(includeNavigational)
            {
				if(!innerObj.Immutable)
                {
                if (LicenseProfessionalAccessUsages != null)
                {
                    // Keeps only each usage's ID in list order, e.g. a list of two usages becomes
                    // a list of their two GUIDs.
                    immutableLicenseProfessionalAccessType.innerObj.LicenseProfessionalAccessUsagesIds.AddRange(LicenseProfessionalAccessUsages.Select(x => x.ID));
                }
                }
                else
                {
                    immutableLicenseProfessionalAccessType.innerObj.LicenseProfessionalAccessUsagesIds.AddRange(innerObj.LicenseProfessionalAccessUsagesIds);
                }
            
            }
            
            
            // The flag is set last because the setters used above check it and, if it were already
            // true, would swap the inner object through ToMutable.
            immutableLicenseProfessionalAccessType.innerObj.Immutable = true;

            return immutableLicenseProfessionalAccessType;
        }

		/// <summary>
		/// Mutable instances come back as the same object; otherwise a new wrapper is built around
		/// whatever innerObj.ToMutable() returns.
		/// </summary>
		public LicenseProfessionalAccessType ToMutable()
        {
            if(!innerObj.Immutable)
            {
                return this;
            }

            return new LicenseProfessionalAccessType
            {
                innerObj = innerObj.ToMutable()                
            };
			
        }

        /// <summary>
        /// Builds a new wrapper that shares the same inner object reference rather than a copy; a
        /// setter on either wrapper that finds it immutable replaces only that wrapper's innerObj.
        /// </summary>
        public LicenseProfessionalAccessType GetCopyFromCache()
        {
            return new LicenseProfessionalAccessType
            {
                innerObj = innerObj                
            };
        }


        /// <summary>
        /// A null source does nothing; any other object is cast to this type, so a different type
        /// throws InvalidCastException, and the source's usages list reference is shared rather
        /// than copied.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
            {
                var source_ = (LicenseProfessionalAccessType)source;
                LicenseProfessionalAccessUsages = source_.LicenseProfessionalAccessUsages;
            }
        }


        /// <summary>
        /// Only checks state: it throws when this instance is mutable or carries no cache handle,
        /// and otherwise returns without further work.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (!innerObj.Immutable)
            {
                throw new Exception("Invalid operation. SyncRelatedCache for LicenseProfessionalAccessType is only for cached objects.");
            }

            if(_cache == null)
            {
                throw new Exception("Object not in cache.");
            }
        }


        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }
        #endregion

        /// <summary>
        /// Only the exact, case-sensitive name "User" with a User set yields an ID; any other name,
        /// null included, or a missing User gives Guid.Empty.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            if (propertyName == "User" && User != null) return User.ID;
            return Guid.Empty;
        }

        /// <summary>
        /// The list holds zero entries, or one entry pairing the User type with the User's ID when
        /// a User is set.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            var retList = new List<Tuple<Type, Guid>>();

            if (User != null)
                retList.Add(new Tuple<Type, Guid>(typeof(User), User.ID));

            return retList;
        }

        /// <summary>
        /// Dates use the pattern yyyyMMddTHHmmss.ffffff with T copied literally, e.g. midnight on 1
        /// January 1753 gives "17530101T000000.000000"; booleans render as "True" or "False", null
        /// strings become empty strings, and a missing User gives an empty "User.ID".
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            var retVal = new Dictionary<string, string>();
            
            retVal.Add("ID",  ID.ToString());
            retVal.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            retVal.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            retVal.Add("ModifiedByUserName", ModifiedByUserName != null ? ModifiedByUserName.ToString() : string.Empty);
            retVal.Add("LastUsed", LastUsed.ToString("yyyyMMddTHHmmss.ffffff"));
            retVal.Add("Excess", Excess.ToString());
            retVal.Add("Quarantined", Quarantined.ToString());
            retVal.Add("DeletedUserId", DeletedUserId != null ? DeletedUserId.ToString() : string.Empty);
            retVal.Add("DeletedUserDirectory", DeletedUserDirectory != null ? DeletedUserDirectory.ToString() : string.Empty);
            retVal.Add("User.ID", User != null ? User.ID.ToString() : string.Empty);
            return retVal;
        }

        /// <summary>
        /// Follows the same rule as GetRelatedObjectID: the exact name "User" with a User set gives
        /// its ID, else Guid.Empty.
        /// </summary>
        public override Guid GetSingleReferenceID(string referenceName)
        {
            if (referenceName.Equals("User") && User != null) return User.ID;
            return Guid.Empty;
        }

        /// <summary>
        /// Empty in this class, so the constructor's Init(false) call changes nothing.
        /// </summary>
        public override void Init(bool initOptional)
        {
        }

        public override bool Equals(object obj)
        {
            // Equal only when obj is this type, base.Equals holds and every listed scalar field
            // matches; strings compare ordinally with two nulls counting as equal, and User and
            // the usages list take no part.
            var other = obj as LicenseProfessionalAccessType;
            if(other!=null)
                if (base.Equals(other))
                    if (LastUsed.Equals(other.LastUsed))
                        if (Excess.Equals(other.Excess))
                            if (Quarantined.Equals(other.Quarantined))
                                if (QuarantineEnd.Equals(other.QuarantineEnd))
                                    if ((DeletedUserId == null && other.DeletedUserId == null) || (DeletedUserId != null && DeletedUserId.Equals(other.DeletedUserId)))
                                        if ((DeletedUserDirectory == null && other.DeletedUserDirectory == null) || (DeletedUserDirectory != null && DeletedUserDirectory.Equals(other.DeletedUserDirectory)))
                                            if (AssignedByService.Equals(other.AssignedByService))
                                                return true;
            return false;
        }

        public override int GetHashCode()
        {
            // Each field hash is multiplied by 397 before being XORed in, since * binds tighter
            // than ^; it uses the same fields as Equals, so equal objects hash alike as long as
            // the base pair agrees.
            return base.GetHashCode()
                
                ^ LastUsed.GetHashCode() * 397 
                ^ Excess.GetHashCode() * 397 
                ^ Quarantined.GetHashCode() * 397 
                ^ QuarantineEnd.GetHashCode() * 397 
                ^ (DeletedUserId != null ? DeletedUserId.GetHashCode() : 0) * 397
                ^ (DeletedUserDirectory != null ? DeletedUserDirectory.GetHashCode() : 0) * 397
                ^ AssignedByService.GetHashCode() * 397
            ;
        }
        #region Validation
        /// <summary>
        /// Performs validation of this object
        /// </summary>
        /// <param name="validator">The validator to be used</param>
        /// <param name="operation">The current validator operation</param>
        /// <param name="brokenRules"></param>
        public bool Validate(IValidator<LicenseProfessionalAccessType> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // A null validator throws ArgumentNullException before any rule runs.
            if (validator == null)
            {
                throw new ArgumentNullException(nameof(validator));
            }

            // The result and brokenRules come entirely from the validator for the given
            // persistence operation.
            return validator.IsValid(this, operation, out brokenRules);
            
        }
        #endregion

        /// <summary>
        /// This override and the two below only forward to the base class.
        /// </summary>
        public override void Identify()
        {
            base.Identify();    // Drill down the initialization
        }

        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag); // Drill down the ModifyDate
        }

        public override void ModifyUserName(String modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName); // Drill down the ModifyUserName
        }

        /// <summary>
        /// Reached only through an IRebuildableEntity reference because it is an explicit interface
        /// implementation; the name is lowercased with the invariant culture, so "User" and "USER"
        /// both set User, and any other name is ignored.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);
            if(propertyName == "user")
            {
                // A non-User object fails the cast with InvalidCastException, while null is stored
                // as null.
                User = (User) singleChildOrRef;
            }
        }
	}
}
