using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Repository.Domain.Model;

using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Repository.Domain.Attributes;
using Garvovex.RulesEngine;
using Garvovex.Sense.Common;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Repository.Domain.Model
{
    /// <summary>
    /// Class <c>UserAttribute</c>
    /// Model object representing the UserAttribute model object in the database.
    /// </summary>
    [DataContract]
    [RootObjectType(typeof(User))]
    [AllowedSecurityActions(15L)]
    [Resource(Name = "Attribute", FullName = "User.Attribute", Operations = Operations.All)]
    public class UserAttribute : AbstractRepositoryObject, ICopyable<UserAttribute>, IValidatable<UserAttribute>, IRebuildableEntity
    {
		/// <summary>
		/// All state lives in this inner object so an immutable cached instance and its mutable
		/// copies can share or swap it; setters replace it with a mutable copy rather than altering
		/// a shared immutable one.
		/// </summary>
		private InnerUserAttribute innerObj;

		/// <summary>
		/// Routes to the inner object, so two wrappers sharing one inner object also share one
		/// cache link.
		/// </summary>
		private ICachedEntity _cache
        {
			get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }

		/// <summary>
		/// Property setters never call this; they copy the inner object on write instead. Call it
		/// where an in-place change of an immutable object must be refused.
		/// </summary>
		public void CheckIsMutable()
		{
			if (this.innerObj.Immutable)
			throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }



        #region Properties


		/// <summary>
		/// Gets or sets <c>UserAttribute.ID</c> property (uniqueidentifier, NOT NULL).
		/// </summary>
		/// <value>The <see cref="UserAttribute.ID"/> property value.</value>
        [DataMember(Name="id")]
        [StandardProperty]
        [Key]
        [InCondensed]
		public override Guid ID
        {
            get { return innerObj.ID; } 
            set
			{
				if(innerObj == null)
				innerObj = new InnerUserAttribute();
				// Copy-on-write: an immutable inner object may be shared with cached wrappers, so
				// the setter swaps in a mutable copy and only this wrapper sees the new value.
				if (innerObj.Immutable)
				innerObj = innerObj.ToMutable();
				this.innerObj.ID = value; 
            }
        }

		/// <summary>
		/// Gets or sets <c>UserAttribute.CreatedDate</c> property (datetime2, NOT NULL).
		/// </summary>
		/// <value>The <see cref="UserAttribute.CreatedDate"/> property value.</value>
        [DataMember(Name="createdDate")]
        [StandardProperty]
        [Required]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime CreatedDate
        {
            get { return innerObj.CreatedDate; } 
            set
			{
				if(innerObj == null)
				innerObj = new InnerUserAttribute();
				if (innerObj.Immutable)
				innerObj = innerObj.ToMutable();
				this.innerObj.CreatedDate = value; 
            }
        }

		/// <summary>
		/// Gets or sets <c>UserAttribute.ModifiedDate</c> property (datetime2, NOT NULL).
		/// </summary>
		/// <value>The <see cref="UserAttribute.ModifiedDate"/> property value.</value>
        [DataMember(Name="modifiedDate")]
        [StandardProperty]
        [Required]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime ModifiedDate
        {
            get { return innerObj.ModifiedDate; } 
            set
			{
				if(innerObj == null)
				innerObj = new InnerUserAttribute();
				if (innerObj.Immutable)
				innerObj = innerObj.ToMutable();
				this.innerObj.ModifiedDate = value; 
            }
        }

		/// <summary>
		/// Gets or sets <c>UserAttribute.ModifiedByUserName</c> property (nvarchar(255), NOT NULL).
		/// </summary>
		/// <value>The <see cref="UserAttribute.ModifiedByUserName"/> property value.</value>
        [DataMember(Name="modifiedByUserName")]
        [StandardProperty]
        [Required]
		[DefaultValue("")]
		[MaxLength()]
		public override string ModifiedByUserName
        {
            get { return innerObj.ModifiedByUserName; } 
            set
			{
				if(innerObj == null)
				innerObj = new InnerUserAttribute();
				if (innerObj.Immutable)
				innerObj = innerObj.ToMutable();
				this.innerObj.ModifiedByUserName = value; 
            }
        }

		/// <summary>
		/// Gets or sets <c>UserAttribute.AttributeType</c> property (nvarchar(255), NOT NULL).
		/// </summary>
		/// <value>The <see cref="UserAttribute.AttributeType"/> property value.</value>
        [DataMember(Name="attributeType")]
        [SecurityAccessible]
        [Required]
		[DefaultValue("Group")]
		[MaxLength(255)]
		public virtual string AttributeType
        {
            get { return innerObj.AttributeType; } 
            set
			{
				if(innerObj == null)
				innerObj = new InnerUserAttribute();
				if (innerObj.Immutable)
				innerObj = innerObj.ToMutable();
				this.innerObj.AttributeType = value; 
            }
        }

		/// <summary>
		/// Gets or sets <c>UserAttribute.AttributeValue</c> property (nvarchar(255), NULL).
		/// </summary>
		/// <value>The <see cref="UserAttribute.AttributeValue"/> property value.</value>
        [DataMember(Name="attributeValue")]
        [SecurityAccessible]
        [IsOptional]
		[DefaultValue("")]
		[MaxLength(255)]
		public virtual string AttributeValue
        {
            get { return innerObj.AttributeValue; } 
            set
			{
				if(innerObj == null)
				innerObj = new InnerUserAttribute();
				if (innerObj.Immutable)
				innerObj = innerObj.ToMutable();
				this.innerObj.AttributeValue = value; 
            }
        }

		/// <summary>
		/// Gets or sets <c>UserAttribute.ExternalId</c> property (nvarchar(511), NULL).
		/// </summary>
		/// <value>The <see cref="UserAttribute.ExternalId"/> property value.</value>
        [DataMember(Name="externalId")]
        [SecurityAccessible]
        [IsOptional]
		[DefaultValue("")]
		[MaxLength(511)]
		public virtual string ExternalId
        {
            get { return innerObj.ExternalId; } 
            set
			{
				if(innerObj == null)
				innerObj = new InnerUserAttribute();
				if (innerObj.Immutable)
				innerObj = innerObj.ToMutable();
				this.innerObj.ExternalId = value; 
            }
        }

        /// <summary>
        /// Referenced reference data.
        /// </summary>
		[Navigational]
        public virtual global::Repository.Domain.Model.User User
        {
			get
			{
				return innerObj.User;
			}
		    set
            {
                // Same copy-on-write rule as the scalar setters, so assigning a user to a cached
                // instance detaches it from the shared inner object.
                if (innerObj == null)
                    innerObj = new InnerUserAttribute();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.User = value; 
            }
        }

        /// <summary>
        /// Sets the reference object id without having to access the underlying object.
        /// </summary>
        /// <param name="id" type="Guid">Id of the referenced object</param>
        public void UserIdSetId(Guid id)
        {
            // Unlike the property setters, this writes to the current inner object without the
            // copy-on-write check, so on an immutable instance it changes state that other
            // wrappers may share.
            innerObj.UserIdSetId(id);
        }



        #endregion


        #region Contructors



        /// <summary>
        /// Initializes a new instance of the <see cref="UserAttribute" /> class.
        /// </summary>
        public UserAttribute() : base()
        {
			// The inner object must exist before the defaults below run, because every setter
			// writes through it.
			innerObj = new InnerUserAttribute();

			// assign default values

            ID = default(Guid);
            // The SQL minimum date is used because the columns are datetime2 while related SQL
            // date ranges start at 1753; DateTime.MinValue would fall outside that range.
            CreatedDate = DateTimeUtilities.SQLMinValue; 
            ModifiedDate = DateTimeUtilities.SQLMinValue; 
            ModifiedByUserName = ""; 
            // Matches the DefaultValue attribute on AttributeType; a new attribute is a group
            // membership unless set otherwise.
            AttributeType = "Group"; 
            AttributeValue = ""; 
            ExternalId = ""; 

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserAttribute" /> class.
        /// </summary>
        /// <param name="repositoryObject"></param>
        public UserAttribute(IRepositoryObject repositoryObject) : this(false)
        {
            // This chains through the bool constructor and so through the parameterless one, so
            // the defaults above are set first and then overwritten by the copy.
            Copy(repositoryObject, this);
        }

        #region statically typed Initializers

        /// <summary>
        /// <param name="populateExtensively">populates extensively by populating children as well</param>
        /// </summary>
        public UserAttribute(bool populateExtensively) : this ()
        {
			// Init is empty for this type, so the flag has no effect here.
			Init (false);
        }


        #endregion

        #endregion
        
        #region Copy From



        /// <summary>
        /// Copies the state of the object from another <c>UserAttribute</c> object.
        /// </summary>
        /// <param name="source">Object instance that is the source of the copy operation.</param>
        /// <param name="includeStandardProperties">Include any ID or Standard properties</param>  
        /// <param name="includeRefsAndChildren">Include referenced and children objects down 1 level</param> 
        public void CopyFrom(UserAttribute source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
			// Depth 0 means no references or children are followed and -1 means a full copy; this
			// copies into the current instance, so the User reference is always cleared here.
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }


        #endregion
        
        #region Scalar Copy




        /// <summary>
        /// Gets a deep copy of the <c>UserAttribute</c> object. References and Children are Scalar or set to null
        /// </summary>
        /// <param name="includeStandardProperties">Include any ID or Standard properties</param>  
        /// <param name="includeRefsAndChildren">Include referenced and children objects down 1 level</param> 
        /// <returns>A deep copy of the current object.</returns>
		public UserAttribute GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
		return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}
		/// <summary>
        /// Gets a deep copy of the <c>UserAttribute</c> object. References and Children are Scalar or set to null
        /// </summary>
        /// <param name="includeStandardProperties">Include any ID or Standard properties</param>  
        /// <param name="refDepth">The depth of the copy for references, 0 for scalar copy. 0=none copy, -1=full copy, positive values for a cut off.</param> 
        /// <param name="childDepth">The depth of the copy for children, 0 for scalar copy. 0=none copy, -1=full copy, positive values for a cut off.</param> 
        /// <returns>A deep copy of the current object.</returns>
		public UserAttribute GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
		    return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
		}

		/// <summary>
		/// When a target is given it is filled in place; its ID and audit fields are kept unless
		/// includeStandardProperties is true. The depth arguments and cache are accepted but not
		/// used, and User is always set to null.
		/// </summary>
		internal UserAttribute GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, UserAttribute target = null)
		{
			UserAttribute result = target ?? new UserAttribute();
			if (includeStandardProperties)
			{
				result.ID = this.ID;
                result.CreatedDate = this.CreatedDate;
                result.ModifiedDate = this.ModifiedDate;
                result.ModifiedByUserName = this.ModifiedByUserName;
			}
			result.AttributeType = this.AttributeType;
            result.AttributeValue = this.AttributeValue;
            result.ExternalId = this.ExternalId;
			result.User = null;
			return result;
        }


        #endregion


        #region Deep Copy



        /// <summary>
        /// Gets a deep copy of the <c>UserAttribute</c> object. References and Children are full copies.
        /// </summary>
        /// <returns>A deep copy of the current object.</returns>
        public UserAttribute GetFullCopy()
        {
			// User is copied by reference, not cloned, so the copy and the original point to the
			// same User instance.
			var result = new UserAttribute();
			result.ID = this.ID;
            result.CreatedDate = this.CreatedDate;
            result.ModifiedDate = this.ModifiedDate;
            result.ModifiedByUserName = this.ModifiedByUserName;
            result.AttributeType = this.AttributeType;
            result.AttributeValue = this.AttributeValue;
            result.ExternalId = this.ExternalId;
            result.User = this.User;
			return result;
        }



        #endregion


        #region Immutable / Mutable



        /// <summary>
        /// Gets an immutable copy of the <c>UserAttribute</c> object. Children and References are populated with their respective IDs
        /// </summary>
        /// <returns>An immutable copy of the current object.</returns>
        public UserAttribute ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
			// An already immutable instance is returned as is, with no new cache attached even if
			// one is passed.
			if (innerObj.Immutable)
			return this;

			// A cached copy needs a cache link: the passed cache is preferred, otherwise the
			// current one is reused.
			if (cache == null && this._cache == null)
				throw InMemoryMissingCacheObjectException("UserAttribute");
			UserAttribute result = new UserAttribute();
			result.innerObj = new InnerUserAttribute();
			result.innerObj._cache = cache ?? this._cache;
			result.ID = this.ID;
            result.CreatedDate = this.CreatedDate;
            result.ModifiedDate = this.ModifiedDate;
            result.ModifiedByUserName = this.ModifiedByUserName;
            // These fields are written straight to the inner object, skipping the setters, so the
            // new inner object is not replaced by a copy before Immutable is set.
            result.innerObj.AttributeType = this.AttributeType;
            result.innerObj.AttributeValue = this.AttributeValue;
            result.innerObj.ExternalId = this.ExternalId;
            if(includeNavigational)
			{
                // Always true here, since immutable instances returned earlier; only the UserId is
                // kept, not the User object, so a null User leaves UserId unset.
                if (!innerObj.Immutable)
                {
                    if (this.User != null)
                    result.innerObj.UserId = this.User.ID;
                }
                else
                    result.innerObj.UserId = innerObj.UserId;
            }
			// Set last so the assignments above still go to this inner object rather than
			// triggering copy-on-write.
			result.innerObj.Immutable = true;
			return result;
        }

        /// <summary>
        /// Gets a mutable copy of the <c>UserAttribute</c> object. 
        /// </summary>
        /// <returns>A mutable copy of the current object.</returns>
        public UserAttribute ToMutable()
        {
			if (!innerObj.Immutable)
			return this;
			// The new wrapper gets a mutable copy of the inner object; the cached instance is left
			// as is.
			return new UserAttribute(){innerObj = innerObj.ToMutable()};
        }

        /// <summary>
        /// Gets a copy of the <c>UserAttribute</c> object from the cache rather than the db. Used for protecting against deletes from a in progress cached object graph creation.
        /// </summary>
        /// <returns>a copy from the cache.</returns>
        public UserAttribute GetCopyFromCache()
        {
			// Shares the same inner object, not a copy, so the result stays immutable when the
			// source is and sees the same cache link.
			return new UserAttribute(){innerObj = innerObj};
        }


        #endregion


        #region Navigational Properties



        /// <summary>
        /// Takes the navigational properties of <c>source</c> and copies their values to their corresponding references in this object.
        /// </summary>
        /// <param name="source">Source object on which the copy operation is based.</param>
        public void CopyNavigationalProperties(object source)
        {
			if (source != null)
			{
				// Throws InvalidCastException when source is not a UserAttribute; a null source
				// leaves User unchanged.
				UserAttribute castSource = (UserAttribute)source;
				this.User = castSource.User;
			}
         }


        #endregion


        #region Cache Functions



        /// <summary>
        /// Synchronize cache link for this object with its associated objects.
        /// </summary>
        /// <param name="syncActionType">Type of sync action to perform. "Add" means add to other end of link, "Remove" means remove it from other end of link.</param>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
			// Only immutable cached instances may be synced; a mutable one throws.
			if(!innerObj.Immutable)
			{
				throw new Exception("Invalid operation. SyncRelatedCache for UserAttribute is only for cached objects.");
			}

			// After both checks pass nothing further is done, because this type has no related
			// cache links to update.
			if (this._cache == null)
			throw new Exception("Object not in cache.");
        }
        

		/// <summary>
        /// Cache the child Many-to-One and One-to-One relationships
        /// </summary>
		/// <param name="entityObject"> child object to relate</param>
		/// <param name="cache"> cache the object</param>
		/// <param name="syncActionType"> Type of sync action to perform. "Add" means add to other end of link, "Remove" means remove it from other end of link.</param>
		/// <param name="dbObject"> associated entity object</param>
		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
		{

		}

        #endregion


        #region Centralized GetRelatedObjectID


		/// <summary>
		/// Returns the Id of the foreign key to the specified property.
		/// </summary>
		/// <param name="propertyName">Name of the property e.g. Category</param>
		/// <returns>Foreign Key Guid given the 'PropertyName'. Returns Guid.Empty if no related object found.</returns>
		public override Guid GetRelatedObjectID(string propertyName)
		{
		    return Guid.Empty;
		}

        #endregion

        #region Centralized GetSecuirtyRelatedEntities

        /// <summary>
        /// Returns a list of the ResourceIds related to the Security Enabled parent relationships.
        /// </summary>
        /// <returns>List of <c>Tuple&lt;Type,Guid&gt;</c>.</returns>
        public override List<Tuple<Type,Guid>> GetSecurityRelatedEntities()
        {
            var result = new List<Tuple<Type,Guid>>();

            return result;
        }

        #endregion


        #region Centralized GetPropertyValues


		/// <summary>
		/// Gets the values of each of the properties for this entities attributes.
		/// </summary>
		/// <returns>Dictionary of <c>string</c>-<c>string</c> pairs.</returns>
        public override IDictionary<string, string> GetPropertyValues()
        {
            // Values are strings for access rules; a null text field becomes an empty string so
            // the rules never get a null value.
            var result = new Dictionary<string, string>();

			result.Add("ID", this.ID.ToString());
            // Fixed, culture-independent layout, e.g. 2 March 2021 14:05:09.5 becomes
            // "20210302T140509.500000".
            result.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            result.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            result.Add("ModifiedByUserName", this.ModifiedByUserName != null ? this.ModifiedByUserName.ToString() : string.Empty);
            result.Add("AttributeType", this.AttributeType != null ? this.AttributeType.ToString() : string.Empty);
            result.Add("AttributeValue", this.AttributeValue != null ? this.AttributeValue.ToString() : string.Empty);
            result.Add("ExternalId", this.ExternalId != null ? this.ExternalId.ToString() : string.Empty);

			return result;
        }


        #endregion


        #region Centralized GetSingleReferenceID

        /// <summary>
        /// Returns the ID for the single reference such as a self referential relation, or a one to one
        /// </summary>
        /// <param name="referenceName">name of the reference</param>
        /// <returns>the identifier of the reference, if exists.</returns>
        public override Guid GetSingleReferenceID(string referenceName)
        {
            return default(Guid);
        }

        #endregion


        #region Init



        /// <summary>
        /// Initializes the Object
        /// </summary>
        /// <param name="initOptional">Initialize Optional database columns, objects</param>
        public override void Init(bool initOptional)
        {
		}


        #endregion


        #region Equals and Hash Code



        /// <summary>
        /// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            UserAttribute toCompare = obj as UserAttribute;
            if (toCompare == null)
            {
                return false;
            }

            // The base comparison runs first; the three attribute fields below are compared only
            // if it succeeds, using ordinal, case-sensitive string equality.
            if (!base.Equals(obj))
                return false;

            // User is not part of equality, so two attributes that differ only in owning user can
            // compare equal.
            return (
                    (this.AttributeType == null ? toCompare.AttributeType == null : this.AttributeType.Equals(toCompare.AttributeType))
                &&          (this.AttributeValue == null ? toCompare.AttributeValue == null : this.AttributeValue.Equals(toCompare.AttributeValue))
                &&          (this.ExternalId == null ? toCompare.ExternalId == null : this.ExternalId.Equals(toCompare.ExternalId))
                    );
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        [SuppressMessage("ReSharper", "NonReadonlyMemberInGetHashCode")]
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = base.GetHashCode();
                // Each field is multiplied by 397 before XOR (multiplication binds tighter), so
                // the fields are not combined in order: swapping equal values between fields gives
                // the same hash. Hashes change when the fields change, so do not mutate instances
                // stored in hash sets.
                hashCode = hashCode ^ (this.AttributeType != null ? this.AttributeType.GetHashCode() : 0) * 397;
                hashCode = hashCode ^ (this.AttributeValue != null ? this.AttributeValue.GetHashCode() : 0) * 397;
                hashCode = hashCode ^ (this.ExternalId != null ? this.ExternalId.GetHashCode() : 0) * 397;
                return hashCode;
            }
        }



        #endregion


        #region Validate



	    /// <summary>
	    /// Validates the <c>UserAttribute</c> object's state.
	    /// </summary>
	    /// <param name="validator"><c>IValidator</c> instance used to validate the current object.</param>
	    /// <param name="operation">The operation.</param>
	    /// <param name="brokenRules">Collection of broken business rule descriptions.</param>
	    /// <returns><c>true</c> if the object is valid.</returns>
	    /// <exception cref="ArgumentNullException"><paramref name="validator" /> is a <see langword="null" /> reference.</exception>
	    public bool Validate(IValidator<UserAttribute> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // Fails fast so a missing validator never counts as a successful validation.
            if (validator == null)
            {
                throw new ArgumentNullException("validator");
            }

			return validator.IsValid(this, operation, out brokenRules); 
        }
        

        #endregion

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


		#region IRebuildableEntity Interface Implementation

        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
        }

		#endregion
	}
}
