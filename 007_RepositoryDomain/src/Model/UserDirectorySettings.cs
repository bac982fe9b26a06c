/*
 * Models one user-directory setting as a repository entity whose values all live in a wrapped
 * inner object that can be mutable or immutable. Each property setter first makes sure an inner
 * object exists and, if it is immutable, swaps in the result of its ToMutable before writing, so a
 * frozen cached instance is never written through. ToImmutable builds a cache-bound snapshot that
 * keeps the parent directory only as an ID, while ToMutable and GetCopyFromCache hand back
 * wrappers over a thawed or shared inner object. GetScalarCopy, CopyFrom and GetFullCopy copy
 * values between instances, and GetPropertyValues, Equals and GetHashCode work from the scalar
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;

namespace Repository.Domain.Model
{   
	[DataContract]
	[RootObjectType(typeof(UserDirectory))]
	[Resource(Name = "Settings", FullName = "UserDirectory.Settings", Operations    = Operations.All)]
	[AllowedSecurityActions((long)(SecurityActions.Read | SecurityActions.Create | SecurityActions.Update | SecurityActions.Delete))]
	public class UserDirectorySettings : AbstractRepositoryObject, ICopyable<UserDirectorySettings>,  IValidatable<UserDirectorySettings>, IRebuildableEntity
    {
		/// <summary>
		/// Holds every property value plus the Immutable flag and the cache link; setters replace
		/// this reference rather than writing into an immutable instance.
		/// </summary>
		private InnerUserDirectorySettings innerObj;

		/// <summary>
		/// Forwards to the inner object, so reading it assumes innerObj has already been assigned.
		/// </summary>
		private ICachedEntity _cache
		{
			get { return innerObj._cache; }
			set { innerObj._cache = value; }
		}

		/// <summary>
		/// Throws for an immutable instance; the property setters do not call this and instead
		/// switch to a mutable inner object.
		/// </summary>
		public void CheckIsMutable()
		{
			if (innerObj.Immutable)
			{
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
			}
		}
		
		[Key]
		[InCondensedAttribute]
		[StandardProperty]
		[DataMember(Name = "id")]
		public override Guid ID
		{
			get { return innerObj.ID; }
			// Same pattern in every setter below: create the inner object if missing, thaw it if
			// immutable, then write; getters have no null check and rely on the constructor having
			// created it.
			set { if (innerObj == null) {innerObj = new InnerUserDirectorySettings();}
		if (innerObj.Immutable) {
				innerObj = innerObj.ToMutable();
                }
				innerObj.ID = value; }
		}

		[StandardProperty]
		[DataMember(Name = "createdDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		[Required]
		public override DateTime CreatedDate
		{
			get { return innerObj.CreatedDate; }
			set { if (innerObj == null) {innerObj = new InnerUserDirectorySettings();}
		if (innerObj.Immutable) {
				innerObj = innerObj.ToMutable();
                }
				innerObj.CreatedDate = value; }
		}

		[StandardProperty]
		[DataMember(Name = "modifiedDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		[Required]
		public override DateTime ModifiedDate
		{
			get { return innerObj.ModifiedDate; }
			set { if (innerObj == null) {innerObj = new InnerUserDirectorySettings();}
		if (innerObj.Immutable) {
				innerObj = innerObj.ToMutable();
                }
				innerObj.ModifiedDate = value; }
		}

		[StandardProperty]
		[DataMember(Name = "modifiedByUserName")]
		[DefaultValue("")]
		[Required]
		[MaxLength]
		public override string ModifiedByUserName
		{
			get { return innerObj.ModifiedByUserName; }
			set { if (innerObj == null) {innerObj = new InnerUserDirectorySettings();}
		if (innerObj.Immutable) {
				innerObj = innerObj.ToMutable();
                }
				innerObj.ModifiedByUserName = value; }
		}

		[DataMember(Name = "name")]
		[DefaultValue("")]
		[Required]
		[MaxLength(255)]
		public virtual string Name
		{
			get { return innerObj.Name; }
			set { if (innerObj == null) {innerObj = new InnerUserDirectorySettings();}
		if (innerObj.Immutable) {
				innerObj = innerObj.ToMutable();
                }
				innerObj.Name = value; }
		}

		[DataMember(Name = "category")]
		[DefaultValue("")]
		[IsOptional]
		[MaxLength(255)]
		public virtual string Category
		{
			get { return innerObj.Category; }
			set { if (innerObj == null) {innerObj = new InnerUserDirectorySettings();}
		if (innerObj.Immutable) {
				innerObj = innerObj.ToMutable();
                }
				innerObj.Category = value; }
		}

		[DataMember(Name = "userDirectorySettingType")]
		[DefaultValue(UserDirectorySettingTypeEnum.String)]
		[Required]
		public virtual UserDirectorySettingTypeEnum UserDirectorySettingType
		{
			get { return innerObj.UserDirectorySettingType; }
			set { if (innerObj == null) {innerObj = new InnerUserDirectorySettings();}
		if (innerObj.Immutable) {
				innerObj = innerObj.ToMutable();
                }
				innerObj.UserDirectorySettingType = value; }
		}

		[DataMember(Name = "secret")]
		[DefaultValue(false)]
		[Required]
		public virtual bool Secret
		{
			get { return innerObj.Secret; }
			set { if (innerObj == null) {innerObj = new InnerUserDirectorySettings();}
		if (innerObj.Immutable) {
				innerObj = innerObj.ToMutable();
                }
				innerObj.Secret = value; }
		}

		[DataMember(Name = "value")]
		[DefaultValue("")]
		[IsOptional]
		[MaxLength(65000)]
		public virtual string Value
		{
			get { return innerObj.Value; }
			set { if (innerObj == null) {innerObj = new InnerUserDirectorySettings();}
		if (innerObj.Immutable) {
				innerObj = innerObj.ToMutable();
                }
				innerObj.Value = value; }
		}

		/// <summary>
		/// Has no DataMember, so DataContract serialization leaves it out; it is the value
		/// GetScalarCopy copies, while GetFullCopy, ToImmutable and Equals use SecretValue instead.
		/// </summary>
		[DefaultValue("")]
		[MaxLength]
		[CipherText]
		public string SecretValueString
		{
			get { return innerObj.SecretValueString; }
			set { if (innerObj == null) {innerObj = new InnerUserDirectorySettings();}
		if (innerObj.Immutable) {
				innerObj = innerObj.ToMutable();
                }
				innerObj.SecretValueString = value; }
		}

		[DataMember(Name = "secretValue")]
		[IsOptional]
		[NotMapped]
		[MaxLength(255)]
		[PlainText]
		public virtual string SecretValue
		{
			get { return innerObj.SecretValue; }
			set { if (innerObj == null) {innerObj = new InnerUserDirectorySettings();}
		if (innerObj.Immutable) {
				innerObj = innerObj.ToMutable();
                }
				innerObj.SecretValue = value; }
		}

		/// <summary>
		/// Serializers that honour the ShouldSerialize naming pattern, such as Json.NET, omit
		/// SecretValue on output because this always returns false.
		/// </summary>
		public bool ShouldSerializeSecretValue()
		{
			return false;
		}


		[Navigational]
		public virtual UserDirectory UserDirectory
		{
			get { return innerObj.UserDirectory; }
			set { if (innerObj == null) {innerObj = new InnerUserDirectorySettings();}
		if (innerObj.Immutable) {
				innerObj = innerObj.ToMutable();
                }
				innerObj.UserDirectory = value; }
		}
		
				/// <summary>
				/// Writes straight to the inner object without the thaw step the setters use.
				/// </summary>
				public void UserDirectoryIdSetId(Guid id)
				{
                    innerObj.UserDirectoryIdSetId(id);
				}
		
		///<summary>
		///Initializes a new instance of the <see cref="UserDirectorySettings"/> class.
		///</summary>
		public UserDirectorySettings() {
		// The inner object must exist before the assignments below; new Guid() yields Guid.Empty,
		// and SecretValueString, SecretValue and UserDirectory keep the inner object's own
		// defaults.
		innerObj = new InnerUserDirectorySettings();
		ID = new Guid();
		CreatedDate = DateTimeUtilities.SQLMinValue;
		ModifiedDate = DateTimeUtilities.SQLMinValue;
		ModifiedByUserName = "";
		Name = "";
		Category = "";
		UserDirectorySettingType = UserDirectorySettingTypeEnum.String;
		Secret = false;
		Value = "";

		}

        /// <summary>
        /// Chains through the bool constructor, so the default constructor and Init(false) run
        /// before Copy fills in values from the given object.
        /// </summary>
        public UserDirectorySettings(IRepositoryObject repositoryObject) : this(false)
        {
            Copy(repositoryObject, this);         
        }

		public UserDirectorySettings(bool populateExtensively) : this() { Init(false); }

        public void CopyFrom(UserDirectorySettings source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
			// Runs the copy from source with this instance as target; the depth flag maps to -1
			// when references and children are wanted and 0 otherwise.
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

		public UserDirectorySettings GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

        public UserDirectorySettings GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}

		internal UserDirectorySettings GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, UserDirectorySettings target = null)
		{
            // With a target, values are written into that existing instance; otherwise a fresh one
            // keeps Guid.Empty and SQLMinValue dates unless includeStandardProperties is true.
            UserDirectorySettings copy = target ?? new UserDirectorySettings();
 
 			
			//Property: ID
			if (includeStandardProperties)
			{
				copy.ID = ID;
			}
 			
			//Property: CreatedDate
			if (includeStandardProperties)
			{
				copy.CreatedDate = CreatedDate;
			}
 			
			//Property: ModifiedDate
			if (includeStandardProperties)
			{
				copy.ModifiedDate = ModifiedDate;
			}
 			
			//Property: ModifiedByUserName
			if (includeStandardProperties)
			{
				copy.ModifiedByUserName = ModifiedByUserName;
			}
 			

			
			//Property: Name
			copy.Name = Name;
 			
			//Property: Category
			copy.Category = Category;
 			
			//Property: UserDirectorySettingType
			copy.UserDirectorySettingType = UserDirectorySettingType;
 			
			//Property: Secret
			copy.Secret = Secret;
 			
			//Property: Value
			copy.Value = Value;
 			
			//Property: SecretValueString
			copy.SecretValueString = SecretValueString;


			// Cleared whatever the depth arguments are, so CopyFrom also drops the target's
			// existing directory link.
			copy.UserDirectory = null;
 			


			return copy;
		}

        public UserDirectorySettings GetFullCopy()
        {
			// The UserDirectory reference is shared with the new instance rather than copied.
			return new UserDirectorySettings
			{
				ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				Name = Name,
				Category = Category,
				UserDirectorySettingType = UserDirectorySettingType,
				Secret = Secret,
				Value = Value,
				SecretValue = SecretValue,
				UserDirectory = this.UserDirectory
			};
        }

        /// <summary>
        /// Create an immutable version of this object. 
        /// </summary>
        /// <param name="cache"></param>
        /// <returns></returns>
        public UserDirectorySettings ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // An instance that is already immutable is returned unchanged and the cache argument
            // is ignored.
            if(innerObj.Immutable)
            {
                return this;
            }

            // A snapshot needs a cache, taken from the argument first and this instance's own
            // cache second.
            if (cache == null && _cache == null)
            {
                // InMemoryMissingCacheObjectException is called and the exception it returns is
                // thrown.
                throw InMemoryMissingCacheObjectException("UserDirectorySettings");
            }

            UserDirectorySettings immutable = new UserDirectorySettings();
            // Replaces the inner object the constructor just filled with defaults, so only the
            // values copied below end up in the snapshot.
            immutable.innerObj = new InnerUserDirectorySettings();
            immutable.innerObj._cache = (cache != null) ? cache : _cache;
            //Property: ID
            immutable.ID = ID;
 			
            //Property: CreatedDate
            immutable.CreatedDate = CreatedDate;
 			
            //Property: ModifiedDate
            immutable.ModifiedDate = ModifiedDate;
 			
            //Property: ModifiedByUserName
            immutable.ModifiedByUserName = ModifiedByUserName;
 			

			
            //Property: Name
            immutable.innerObj.Name = Name;
 			
            //Property: Category
            immutable.innerObj.Category = Category;
 			
            //Property: UserDirectorySettingType
            immutable.innerObj.UserDirectorySettingType = UserDirectorySettingType;
 			
            //Property: Secret
            immutable.innerObj.Secret = Secret;
 			
            //Property: Value
            immutable.innerObj.Value = Value;
 			
            //Property: SecretValue
            immutable.innerObj.SecretValue = SecretValue;

			// When navigational data is included, only the parent directory's ID is stored, never
			// the UserDirectory object itself.
			if(includeNavigational)
			{

				 if(innerObj.Immutable == false)
				{
					//Property: UserDirectory
					if (null != UserDirectory)
					{
						// A null UserDirectory leaves UserDirectoryId at the inner object's
						// default.
						immutable.innerObj.UserDirectoryId = UserDirectory.ID;
					}
 				}
				else
                {
					immutable.innerObj.UserDirectoryId = innerObj.UserDirectoryId;
				}
			}


			// Set last, because the standard-property setters used above would otherwise thaw the
			// new inner object again.
			immutable.innerObj.Immutable = true;
            return immutable;
        }

        /// <summary>
        /// Returns a mutable reference to the current object if the current instance is immutable. 
        /// If the current instance is mutable itself, it gets returned.
        /// </summary>
        /// <returns>The current <see cref="UserDirectorySettings"/>object. If the current instance is immutable, a new mutable object is created.</returns>
        public UserDirectorySettings ToMutable()
        {
            if (!innerObj.Immutable)
            {
                return this;
            }

            UserDirectorySettings mutable = new UserDirectorySettings();
            // The new wrapper gets a thawed inner object, and this immutable instance keeps its
            // own.
            mutable.innerObj = this.innerObj.ToMutable();
            return mutable;
        }

        public UserDirectorySettings GetCopyFromCache()
        {
            // Both wrappers share one inner object: while it is mutable, writes through either are
            // seen by both, and once it is immutable a setter gives only the writing wrapper a new
            // inner object.
            return new UserDirectorySettings() { innerObj = innerObj };
        }

        public void CopyNavigationalProperties(object source)
        {
            if(source != null)
            {
 				// A source of any other type throws InvalidCastException at this cast.
 				var immutable = (UserDirectorySettings)source;
				//Reference Copy for UserDirectory 
				this.UserDirectory = immutable.UserDirectory;
            }
        }
 
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Only checks preconditions: the instance must be an immutable snapshot attached to a
            // cache, and no related caches are updated.
            if (!innerObj.Immutable)
            {
                throw new Exception("Invalid operation. SyncRelatedCache for UserDirectorySettings is only for cached objects.");
            }

            if (_cache == null)
            {
                throw new Exception("Object not in cache.");
            }
        }

        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {

        }

        /// <summary>
        /// No property name is mapped, so this returns Guid.Empty for every input, as
        /// GetSingleReferenceID does below.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            var relatedObjectId = Guid.Empty;
			
			return relatedObjectId;
        }

		#region Security
		/// <summary>
		/// Contributes no related entities to security evaluation.
		/// </summary>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{

			return new List<Tuple<Type, Guid>>();
		}

		#endregion



		public override IDictionary<string, string> GetPropertyValues()
		{
			var properties = new Dictionary<string, string>();
						
			properties.Add("ID", ID.ToString());
						
			// The custom format gives a fixed-width timestamp with a literal T and six
			// fractional-second digits, independent of culture settings.
			properties.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
						
			properties.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
						
			// Nulls become empty strings here, so null and "" give the same entry;
			// UserDirectorySettingType and SecretValueString are not included.
			properties.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
						
			properties.Add("Name", Name ?? string.Empty);
						
			properties.Add("Category", Category ?? string.Empty);
						
			// bool.ToString yields "True" or "False".
			properties.Add("Secret", Secret.ToString());
						
			properties.Add("Value", Value ?? string.Empty);
						
			properties.Add("SecretValue", SecretValue ?? string.Empty);
						
			return properties;
		}
		
		public override Guid GetSingleReferenceID(string referenceName)
		{
			var singleReferenceID = Guid.Empty;

			return singleReferenceID;
		}

		public override void Init(bool initOptional)
		{
		}

	    public override bool Equals(object obj)
		{
			var equals_UserDirectorySettings = obj as UserDirectorySettings;
			
			if (null == equals_UserDirectorySettings)
			{
				return false;
			}

			// The base comparison runs first; after it, only Name, Category, setting type, Secret,
			// Value and SecretValue are compared, with ordinal string equality and null equal only
			// to null.
			if (!base.Equals(equals_UserDirectorySettings))
			{
				return false;
			}
			
			if (!(Name ==null ? equals_UserDirectorySettings.Name == null : Name.Equals(equals_UserDirectorySettings.Name)))
			{
				return false;
			}
			
			if (!(Category ==null ? equals_UserDirectorySettings.Category == null : Category.Equals(equals_UserDirectorySettings.Category)))
			{
				return false;
			}
			
			if (!UserDirectorySettingType.Equals(equals_UserDirectorySettings.UserDirectorySettingType))
			{
				return false;
			}
			
			if (!Secret.Equals(equals_UserDirectorySettings.Secret))
			{
				return false;
			}
			
			if (!(Value ==null ? equals_UserDirectorySettings.Value == null : Value.Equals(equals_UserDirectorySettings.Value)))
			{
				return false;
			}
			
			if (!(SecretValue ==null ? equals_UserDirectorySettings.SecretValue == null : SecretValue.Equals(equals_UserDirectorySettings.SecretValue)))
			{
				return false;
			}
			
			return true;
		}

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so each field hash is multiplied by 397 and
            // then XORed in, with a null string giving 0; since every term uses the same
            // multiplier, swapping the values of Name and Category gives the same hash.
            return base.GetHashCode() ^
                (Name != null ? Name.GetHashCode() : 0) * 397 ^ (Category != null ? Category.GetHashCode() : 0) * 397 ^ UserDirectorySettingType.GetHashCode() * 397 ^ Secret.GetHashCode() * 397 ^ (Value != null ? Value.GetHashCode() : 0) * 397 ^ (SecretValue != null ? SecretValue.GetHashCode() : 0) * 397;
        }

		#region Validation
		
		public bool Validate(IValidator<UserDirectorySettings> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // A null validator throws; otherwise the result and broken rules come straight from
            // the validator.
            if (validator == null)
            {
                throw new ArgumentNullException("validator");
            }
            return validator.IsValid(this, operation, out brokenRules);
        }
		#endregion

        /// <summary>
        /// This override and the two below only delegate to the base class.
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
        /// Does nothing, so any property name and value passed during a rebuild are ignored.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
		}
	}
}
