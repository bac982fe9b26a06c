using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using Garvovex.RulesEngine;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;

namespace Repository.Domain.Model
{
    /// <summary>
    /// Domain object type: LicenseAnalyzerAccessType
    /// </summary>
    [Resource(Name = "AnalyzerAccessType", FullName = "License.AnalyzerAccessType",
        Operations = Operations.All)]
    [DataContract]
    [AllowedSecurityActions((long)(SecurityActions.Read | SecurityActions.Create | SecurityActions.Update | SecurityActions.Delete))]
    public class LicenseAnalyzerAccessType
        : AbstractRepositoryRootObject, ICopyable<LicenseAnalyzerAccessType>, IValidatable<LicenseAnalyzerAccessType>, IRebuildableEntity
    {
        private InnerLicenseAnalyzerAccessType innerObj;

        private ICachedEntity _cache  //only used by immutable types
        {
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }

        /// <summary>
        ///     <para>Call this before any operations that should not work on immutable objects. For example, attempting to modify an ImmutableClass instance.</para>
        ///     <para>Throws an Exception if the current instance is immutable.</para>
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable) throw new InvalidOperationException("Immutable object is not abled to be updated.");

        }

        /// <summary>
        /// Object identifier.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        [InCondensed]
        [StandardProperty]
        [DataMember(Name = "id")]
        public override Guid ID
        {
            get { return innerObj.ID; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseAnalyzerAccessType();
                // Setting a property on an immutable instance does not throw. It swaps in a
                // mutable copy of the inner object, so only this wrapper changes. Other wrappers
                // that share the cached inner object keep the old values. Every setter below
                // follows the same pattern except QuarantineEnd.
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ID = value;
            }
        }

        /// <summary>
        /// Object creation date.
        /// </summary>
        [Required]
        [StandardProperty]
        [DataMember(Name = "createdDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime CreatedDate
        {
            get { return innerObj.CreatedDate; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseAnalyzerAccessType();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.CreatedDate = value;
            }
        }

        /// <summary>
        /// Object modification date.
        /// </summary>
        [Required]
        [StandardProperty]
        [DataMember(Name = "modifiedDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime ModifiedDate
        {
            get { return innerObj.ModifiedDate; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseAnalyzerAccessType();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ModifiedDate = value;
            }
        }

        /// <summary>
        /// User name of the user that did the modification.
        /// </summary>
        [Required]
        [MaxLength]
        [StandardProperty]
        [DataMember(Name = "modifiedByUserName")]
        [DefaultValue("")]
        public override string ModifiedByUserName
        {
            get { return innerObj.ModifiedByUserName; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseAnalyzerAccessType();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ModifiedByUserName = value;
            }
        }

        /// <summary>
        /// Sets the "User" reference to the specified value identifier.
        /// </summary>
        /// <param name="id">Identifier of the related User.</param>
        public void UserIdSetId(Guid id)
        {
            innerObj.UserIdSetId(id);
        }
        /// <summary>
        /// Gets or sets User.
        /// </summary>
        [Reference]
        [IsOptional]
        [SecurityAccessible]
        [DataMember(Name = "user")]
        public virtual User User
        {
            get { return innerObj.User; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseAnalyzerAccessType();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.User = value;
            }
        }
        /// <summary>
        /// Last time when a license was used by an user
        /// </summary>
        [IsOptional]
        [DataMember(Name = "lastUsed")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public virtual DateTime LastUsed
        {
            get { return innerObj.LastUsed; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseAnalyzerAccessType();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.LastUsed = value;
            }
        }
        /// <summary>
        /// true if Excess; otherwise, false.
        /// </summary>
        [IsOptional]
        [Index]
        [DataMember(Name = "excess")]
        public virtual bool Excess
        {
            get { return innerObj.Excess; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseAnalyzerAccessType();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.Excess = value;
            }
        }
        /// <summary>
        /// true if Quarantined; otherwise, false.
        /// </summary>
        [IsOptional]
        [Index]
        [DataMember(Name = "quarantined")]
        public virtual bool Quarantined
        {
            get { return innerObj.Quarantined; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseAnalyzerAccessType();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.Quarantined = value;
            }
        }
        /// <summary>
        /// End of quarantine
        /// </summary>
        [IsOptional]
        [NotMapped]
        [DataMember(Name = "quarantineEnd")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public virtual DateTime QuarantineEnd
        {
            get { return innerObj.QuarantineEnd; }
            // Unlike the other setters, this one neither creates innerObj nor leaves immutable
            // state. It writes straight into the current inner object, even when that object is
            // shared and immutable.
            set { innerObj.QuarantineEnd = value; }
        }
        /// <summary>
        /// The deleted user Id, if user has been deleted
        /// </summary>
        [IsOptional]
        [MaxLength(255)]
        [DataMember(Name = "deletedUserId")]
        [DefaultValue("")]
        public virtual string DeletedUserId
        {
            get { return innerObj.DeletedUserId; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseAnalyzerAccessType();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.DeletedUserId = value;
            }
        }
        /// <summary>
        /// The deleted user directory, if user has been deleted
        /// </summary>
        [IsOptional]
        [MaxLength(255)]
        [DataMember(Name = "deletedUserDirectory")]
        [DefaultValue("")]
        public virtual string DeletedUserDirectory
        {
            get { return innerObj.DeletedUserDirectory; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseAnalyzerAccessType();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.DeletedUserDirectory = value;
            }
        }
        /// <summary>
        /// Indicates which service assigned the access type.
        /// </summary>
        [IsOptional]
        [Index]
        [Internal]
        [DataMember(Name = "assignedByService")]
        [DefaultValue(AccessTypeAssignmentService.Repository)]
        public virtual AccessTypeAssignmentService AssignedByService
        {
            get { return innerObj.AssignedByService; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseAnalyzerAccessType();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.AssignedByService = value;
            }
        }
        /// <summary>
        /// Gets or sets LicenseAnalyzerAccessUsages.
        /// </summary>
        [Navigational]
        public virtual List<LicenseAnalyzerAccessUsage> LicenseAnalyzerAccessUsages
        {
            get { return innerObj.LicenseAnalyzerAccessUsages; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerLicenseAnalyzerAccessType();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.LicenseAnalyzerAccessUsages = value;
            }
        }

        public void LicenseAnalyzerAccessUsagesIdsAddId(Guid id)
        {
            innerObj.LicenseAnalyzerAccessUsagesIdsAddId(id);
        }

        public void LicenseAnalyzerAccessUsagesIdsDeleteId(Guid id)
        {
            innerObj.LicenseAnalyzerAccessUsagesIdsDeleteId(id);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseAnalyzerAccessType"/> class.
        /// </summary>
        public LicenseAnalyzerAccessType()
        {
            innerObj = new InnerLicenseAnalyzerAccessType();

            // Each assignment goes through the property setters, which need innerObj to exist, so
            // it is created first. The SQL minimum date is used as the "unset" value, which keeps
            // these values inside the database's datetime range.
            ID = default(Guid);
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            LastUsed = DateTimeUtilities.SQLMinValue;
            QuarantineEnd = DateTimeUtilities.SQLMinValue;
            DeletedUserId = "";
            DeletedUserDirectory = "";
            AssignedByService = AccessTypeAssignmentService.Repository;
            LicenseAnalyzerAccessUsages = new List<LicenseAnalyzerAccessUsage>();
        }

        /// <summary>
        /// Initializes a new instance based on the specified <see cref="IRepositoryObject"/>. 
        /// </summary>
        /// <param name="repositoryObject"><see cref="IRepositoryObject"/> with data to initialize the instance with.</param>
        public LicenseAnalyzerAccessType(IRepositoryObject repositoryObject)
            : this(false)
        {
            // Starts from defaults without populating User, so the copy decides what the
            // references hold.
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// Initializes a new instance based on the specified parameter values.
        /// </summary>
        /// <param name="populateExtensively">Indicates whether to populate properties of the instance.</param>
        public LicenseAnalyzerAccessType(bool populateExtensively)
            : this()
        {
            // The chained constructor has already applied the defaults. With populateExtensively
            // set, User gets a new empty instance rather than null.
            Init(false);
            if (populateExtensively)
            {
                User = new User();
            }
        }

        /// <summary>
        /// Copies data from the specified instance of <see cref="LicenseAnalyzerAccessType"/>.
        /// </summary>
        /// <param name="source"><see cref="LicenseAnalyzerAccessType"/> instance to copy data from.</param>
        /// <param name="includeStandardProperties">Indicates whether standard properties like Id etc should be copied or not.</param>
        /// <param name="includeRefsAndChildren">Indicates whether navigational properties and cihldren should be copied or not.</param>
        public void CopyFrom(LicenseAnalyzerAccessType source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // -1 as a depth means unlimited and 0 means none. Passing this instance as the target
            // fills it in place rather than creating a new object.
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }
        
        /// <summary>
        /// Returns a deep copy of the specified instance of <see cref="LicenseAnalyzerAccessType"/>.
        /// </summary>
        /// <param name="includeStandardProperties">Also copy the standard properties (Id, CreatedDate etc)</param>
        /// <param name="includeRefsAndChildren">Also copy the complete tree of children and referenced objects.</param>
        /// <returns>Returns the copy of the instance.</returns>
        public LicenseAnalyzerAccessType GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        /// <summary>
        /// Initializes a new instance of <see cref="LicenseAnalyzerAccessType"/> with values of the current instance and the specified scalar depth.
        /// </summary>
        /// <param name="includeStandardProperties">Indicates whether standard properties like Id etc should be copied or not.</param>
        /// <param name="refDepth">Determines how many levels of references to be included.</param>
        /// <param name="childDepth">Determines how many levels of children to be included.</param>
        /// <returns>A copy of the instance.</returns>
        public LicenseAnalyzerAccessType GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        internal LicenseAnalyzerAccessType GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, LicenseAnalyzerAccessType target = null)
        {
            // Without includeStandardProperties, dest keeps its own ID and dates. A new object
            // gets the defaults, which are an empty Guid and the SQL minimum date.
            var dest = target ?? new LicenseAnalyzerAccessType();
            if (includeStandardProperties)
            {
                dest.ID = ID;
                dest.CreatedDate = CreatedDate;
                dest.ModifiedDate = ModifiedDate;
                dest.ModifiedByUserName = ModifiedByUserName;
            }
            dest.LastUsed = LastUsed;
            dest.Excess = Excess;
            dest.Quarantined = Quarantined;
            dest.QuarantineEnd = QuarantineEnd;
            dest.DeletedUserId = DeletedUserId;
            dest.DeletedUserDirectory = DeletedUserDirectory;
            dest.AssignedByService = AssignedByService;

            // A refDepth of 0 drops the reference. A depth of -1 never reaches 0 when decremented,
            // so the whole reference chain is followed. The instance cache makes repeated or
            // circular references map to one copy.
            dest.User = refDepth == 0 ? null : instanceCache.GetOrAdd<User>(User, dst =>
            {
                User?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst);
            });
            // Usages are never copied here whatever childDepth is. The copy always starts with an
            // empty list, and in CopyFrom this overwrites the target's existing usages.
            dest.LicenseAnalyzerAccessUsages = new List<LicenseAnalyzerAccessUsage>();

            return dest;
        }

        /// <summary>
        /// Returns a deep copy of the specified isntance of <see cref="LicenseAnalyzerAccessType"/>.'
        /// </summary>
        /// <returns>Returns the copy of the instance</returns>
        public LicenseAnalyzerAccessType GetFullCopy()
        {
            // This copy is shallow. The User object, the usage list and Privileges are the same
            // references as in the source, so a change to the list shows up in both instances.
            return new LicenseAnalyzerAccessType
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
                LicenseAnalyzerAccessUsages = LicenseAnalyzerAccessUsages,
                Privileges = Privileges
            };
        }

        /// <summary>
        /// Returns an immutable copy of the instance.
        /// </summary>
        /// <returns></returns>
        public LicenseAnalyzerAccessType ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            if (innerObj.Immutable)
                return this;

            // An immutable instance needs a cache to resolve the IDs it holds. The cache passed in
            // wins, then the one already attached, and with neither the call fails.
            if (cache == null && _cache == null)
                throw InMemoryMissingCacheObjectException("LicenseAnalyzerAccessType");

            // The object initializer runs after the default constructor. The constructor's
            // defaults go into an inner object that is then replaced by this new one, which has
            // only the cache set.
            var immutable = new LicenseAnalyzerAccessType
            {
                innerObj = new InnerLicenseAnalyzerAccessType
                {
                    _cache = cache ?? _cache
                }
            };
            immutable.ID = ID;
            immutable.CreatedDate = CreatedDate;
            immutable.ModifiedDate = ModifiedDate;
            immutable.ModifiedByUserName = ModifiedByUserName;
            // innerObj was checked as mutable at the top of this method, so this branch always
            // takes the User path. The immutable copy holds only the referenced user's ID, never
            // the User object. A null User gives an empty UserId.
            var immutableUser = innerObj.Immutable ? innerObj.UserId : (User != null ? (Guid?) User.ID : null);
            immutable.innerObj.UserId = immutableUser ?? Guid.Empty;
            // Past this point values are written straight to innerObj rather than through the
            // setters, so the setters' mutable-copy step does not run. QuarantineEnd is not copied
            // here, so the immutable view keeps the value the constructor set.
            immutable.innerObj.LastUsed = LastUsed;
            immutable.innerObj.Excess = Excess;
            immutable.innerObj.Quarantined = Quarantined;
            immutable.innerObj.DeletedUserId = DeletedUserId;
            immutable.innerObj.DeletedUserDirectory = DeletedUserDirectory;
            immutable.innerObj.AssignedByService = AssignedByService;
            immutable.innerObj.LicenseAnalyzerAccessUsagesIds = new List<Guid>(); 
            if (includeNavigational)
            {
                // A mutable source gives the IDs of its loaded usages. If the list is null,
                // nothing is added and the immutable copy keeps the empty ID list created above.
                var immutableLicenseAnalyzerAccessUsages = innerObj.Immutable ? innerObj.LicenseAnalyzerAccessUsagesIds : LicenseAnalyzerAccessUsages?.Select(x=> x.ID);
                if (immutableLicenseAnalyzerAccessUsages != null)
                    immutable.innerObj.LicenseAnalyzerAccessUsagesIds.AddRange(immutableLicenseAnalyzerAccessUsages);
            }
            // The flag is set last because the property setters used above turn an immutable inner
            // object into a mutable one. Setting the flag first would make ID and the other
            // standard-property assignments swap the inner object for a new one, losing the cache
            // reference.
            immutable.innerObj.Immutable = true;

            return immutable;
        }
        /// <summary>
        /// Returns a mutable copy of the instance.
        /// </summary>
        /// <returns></returns>
        public LicenseAnalyzerAccessType ToMutable()
        {
            if (!innerObj.Immutable)
                return this;

            // The new wrapper gets a mutable inner copy and the immutable original stays
            // unchanged. On a mutable instance, the instance itself is returned, not a copy.
            return new LicenseAnalyzerAccessType
            {
                innerObj = innerObj.ToMutable()
            };
        }
        /// <summary>
        /// Returns a copy of the instance.
        /// </summary>
        /// <returns></returns>
        public LicenseAnalyzerAccessType GetCopyFromCache()
        {
            // The new wrapper shares the same inner object rather than copying it. While it stays
            // immutable, any property set on either wrapper makes that wrapper switch to its own
            // mutable copy.
            return new LicenseAnalyzerAccessType
            {
                innerObj = innerObj
            };
        }

        /// <summary>
        /// Copies the navigation properties from the provided <see cref="LicenseAnalyzerAccessType"></see>.
        /// </summary>
        /// <param name="source"><see cref="LicenseAnalyzerAccessType"></see> instance to copy from.</param>
        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
            {
                // A source of any other type throws InvalidCastException. Only the usage list is
                // taken over, by reference, and User stays unchanged.
                var objSource = (LicenseAnalyzerAccessType)source;

                LicenseAnalyzerAccessUsages = objSource.LicenseAnalyzerAccessUsages;
            }
        }

        /// <summary>
        /// Synchronizes related cached <see cref="LicenseAnalyzerAccessType"/> instances with the specified sync action type.
        /// </summary>
        /// <param name="syncActionType">Indicates the update operation type for cache sync</param>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // This only checks preconditions. This type has no related cache entries to update.
            if (innerObj.Immutable is false)
                throw new System.Exception("Invalid operation. SyncRelatedCache for LicenseAnalyzerAccessType is only for cached objects.");
            if (_cache == null)
                throw new System.Exception("Object not in cache.");

        }

        /// <summary>
        /// Adds relevant information to the specified cache for the specified related entity operation.
        /// </summary>
        /// <param name="entityObject">The updated instance of <see cref="LicenseAnalyzerAccessType"/>.</param>
        /// <param name="cache">Reference toc ache instance.</param>
        /// <param name="syncActionType">The cache update operation type</param>
        /// <param name="dbObject">Reference to updated instance of the related entity.</param>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }

        /// <summary>
        /// Gets the ID of a related object indicated by the property name.
        /// </summary>
        /// <param name="propertyName">Name of relationship.</param>
        /// <returns>If relationship exists, related object ID; otherwise Guid.Empty.</returns>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            // Both lookups return Guid.Empty when the name does not match or when User is not
            // loaded. Matching is case sensitive, and a null referenceName throws in
            // GetSingleReferenceID.
            if (propertyName == "User" && User != null) return User.ID;

            return Guid.Empty;
        }
        /// <summary>
        /// Returns a list of relationships used in user object access authorization.
        /// </summary>
        /// <returns>List of relationships.</returns>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            var returnList = new List<Tuple<Type, Guid>>();
            // Security checks look only at the linked user. With no loaded User the list is empty.
            if (User != null) returnList.Add(new Tuple<Type, Guid>(typeof(User), User.ID));

            return returnList;
        }

        /// <summary>
        /// Returns values of object's properties.
        /// </summary>
        /// <remarks>
        /// Return structure: dictionary (name, value)
        /// Special cases: dates are represented in ISO 8601 format; null values are represented by empty strings.
        /// </remarks>
        /// <returns>Returns dictionary (name, value) with values of object's properties. Properties of primitive types are included as well as references to other entities. </returns>
        public override IDictionary<string, string> GetPropertyValues()
        {
            var values = new Dictionary<string, string>();

            values.Add("ID", ID.ToString());
            // Dates use a compact format with six fractional digits, for example 2020-03-04
            // 05:06:07.5 gives "20200304T050607.500000". QuarantineEnd and AssignedByService are
            // not included.
            values.Add("CreatedDate", CreatedDate.ToString(@"yyyyMMddTHHmmss.ffffff"));
            values.Add("ModifiedDate", ModifiedDate.ToString(@"yyyyMMddTHHmmss.ffffff"));
            values.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
            values.Add("LastUsed", LastUsed.ToString(@"yyyyMMddTHHmmss.ffffff"));
            values.Add("Excess", Excess.ToString());
            values.Add("Quarantined", Quarantined.ToString());
            values.Add("DeletedUserId", DeletedUserId ?? string.Empty);
            values.Add("DeletedUserDirectory", DeletedUserDirectory ?? string.Empty);
            // A missing user is stored as an empty string, not as Guid.Empty.
            values.Add("User.ID", (User?.ID == null) ? string.Empty : User?.ID.ToString());
            return values;
        }

        /// <summary>
        /// Gets ID of an object to which this object has a reference.
        /// </summary>
        /// <param name="referenceName">Name of the reference</param>
        /// <returns>>Returns Guid.Empty if the reference is empty; otherwise referenced objects ID</returns>
        public override Guid GetSingleReferenceID(string referenceName)
        {
            if (referenceName.Equals("User") && User != null) return User.ID;

            return Guid.Empty;
        }

        /// <summary>
        /// Initializes optional properties.
        /// </summary>
        /// <param name="initOptional">Indicates whether to populate optional properties of the instance.</param>
        public override void Init(bool initOptional)
        {
        }
        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            var asLicenseAnalyzerAccessType = obj as LicenseAnalyzerAccessType;
            // The base comparison comes first. The references and usages are never compared, so
            // two accesses to different users can still be equal.
            if (asLicenseAnalyzerAccessType == null || !base.Equals(asLicenseAnalyzerAccessType)) return false;
            if (!LastUsed.Equals(asLicenseAnalyzerAccessType.LastUsed)) return false;
            if (!Excess.Equals(asLicenseAnalyzerAccessType.Excess)) return false;
            if (!Quarantined.Equals(asLicenseAnalyzerAccessType.Quarantined)) return false;
            if (!QuarantineEnd.Equals(asLicenseAnalyzerAccessType.QuarantineEnd)) return false;
            if (!(DeletedUserId == null ? asLicenseAnalyzerAccessType.DeletedUserId == null : DeletedUserId.Equals(asLicenseAnalyzerAccessType.DeletedUserId))) return false;
            if (!(DeletedUserDirectory == null ? asLicenseAnalyzerAccessType.DeletedUserDirectory == null : DeletedUserDirectory.Equals(asLicenseAnalyzerAccessType.DeletedUserDirectory))) return false;
            if (!AssignedByService.Equals(asLicenseAnalyzerAccessType.AssignedByService)) return false;

            return true;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current <see cref="System.Object" />.</returns>
        public override int GetHashCode()
        {
			// Multiplying each term by 397 before the XOR keeps fields with equal hash codes from
			// cancelling each other out. Only the fields that Equals compares are hashed, so
			// objects that are equal always get the same hash. User and the usage list are in
			// neither method.
			return base.GetHashCode() ^ LastUsed.GetHashCode() * 397 ^ Excess.GetHashCode() * 397 ^ Quarantined.GetHashCode() * 397 ^ QuarantineEnd.GetHashCode() * 397 ^ (DeletedUserId != null ? DeletedUserId.GetHashCode() : 0) * 397 ^ (DeletedUserDirectory != null ? DeletedUserDirectory.GetHashCode() : 0) * 397 ^ AssignedByService.GetHashCode() * 397;
        }

        /// <summary>
        /// Validates the specified instance. Property Validate actually performs the operation.
        /// </summary>
        /// <param name="validator">The implementation of <see cref="IValidator"/> which will apply inherited validation rules - if any - on the instance.</param>
        /// <param name="operation">The persistence operation that is about to happen after validation.</param>
        /// <param name="brokenRules">List of applied rules, which are opposing to a business rule.</param>
        /// <returns>true if the validation succeeds, otherwise false.</returns>
        public bool Validate(IValidator<LicenseAnalyzerAccessType> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // A null validator is a caller error and throws rather than counting as a pass.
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

        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            // The property name is matched without regard to case, using invariant casing. Unknown
            // names are ignored, and a value that is not a User throws on the cast.
            switch (propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture))
            {
                case @"user":
					User = (User)singleChildOrRef;
                    break;
            }
        }

    }
}
