/*
 * Holds one login-session record that belongs to a login access usage entry. The wrapper keeps
 * every property in a private inner object, which can be mutable or frozen and tied to a cache.
 * Setters never fail on a frozen inner object: they first replace it with its ToMutable() result.
 * ToImmutable builds a separate frozen, cache-bound instance that keeps the parent usage only as
 * its ID. ToMutable and GetCopyFromCache wrap an existing inner object in a new wrapper. The copy
 * methods, the property map, Equals and GetHashCode all work from the three session fields plus
 * the standard ID, date and user-name properties.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Security.Claims;
using ComponentModel = System.ComponentModel;
using DataAnnotations = System.ComponentModel.DataAnnotations;
using Schema = System.ComponentModel.DataAnnotations.Schema;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.UserDirectoryConnector;
using Repository.Domain.Attributes;
using Repository.Domain.Exceptions;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Garvovex.RulesEngine;

#line 2 "Repository.Domain/Generated/LicenseLoginAccessUsageSession.cs"

namespace Repository.Domain.Model
{
	[DataContract]
	[RootObjectType(typeof(LicenseLoginAccessUsage))]
	[Resource(Name = "Session", FullName = "License.LoginAccessUsage.Session", Operations = Operations.All)]
	[AllowedSecurityActions(15)]
	public class LicenseLoginAccessUsageSession : AbstractRepositoryObject, ICopyable<LicenseLoginAccessUsageSession>, IValidatable<LicenseLoginAccessUsageSession>, IRebuildableEntity
	{
		/// <summary>
		/// Backing state for every property. The constructors always assign it, so the getters read
		/// it without a null check.
		/// </summary>
		private InnerLicenseLoginAccessUsageSession innerObj;

		/// <summary>
		/// Kept on the inner object rather than on the wrapper, so wrappers that share one inner
		/// object also share its cache link.
		/// </summary>
		private ICachedEntity _cache
		{
			get { return this.innerObj._cache; }
			set { this.innerObj._cache = value; }
		}

		/// <summary>
		/// Lets a caller refuse a write up front. The property setters do not call it; they convert
		/// a frozen inner object instead.
		/// </summary>
		public void CheckIsMutable()
		{
			if (this.innerObj.Immutable)
			{
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
			}
		}

		/// <summary>
		/// Gets or sets the ID of the repository object. Do not set this property value explicitly.
		/// Instead, call the <see cref="M:RepositoryObjectBase.Identify()"/> method to set the value of this 
		/// property.
		/// </summary>
		[Key]
		[InCondensed]
		[StandardProperty]
		[DataMember(Name = "id")]
		public override Guid ID
		{
			get { return this.innerObj.ID; }
			set
			{
				// Creates the inner object if it is missing, then swaps a frozen one for its
				// ToMutable() result so the assignment lands on a mutable object. Every setter in
				// this class repeats these two steps.
				if (innerObj == null) { innerObj = new InnerLicenseLoginAccessUsageSession(); }
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ID = value;
			}
		}

		/// <summary>
		/// Gets or sets the created by date of the record. This is the date when the record was created.
		/// </summary>
		[Required]
		[StandardProperty]
		[DataMember(Name = "createdDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime CreatedDate
		{
			get { return this.innerObj.CreatedDate; }
			set
			{
				if (innerObj == null) { innerObj = new InnerLicenseLoginAccessUsageSession(); }
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.CreatedDate = value;
			}
		}

		/// <summary>
		/// Gets or sets the modified date of the record. This is the date when the record was last modified.
		/// </summary>
		[Required]
		[StandardProperty]
		[DataMember(Name = "modifiedDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime ModifiedDate
		{
			get { return this.innerObj.ModifiedDate; }
			set
			{
				if (innerObj == null) { innerObj = new InnerLicenseLoginAccessUsageSession(); }
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ModifiedDate = value;
			}
		}

		/// <summary>
		/// Gets or sets the user name of the user who last modified this record.
		/// </summary>
		[Required]
		[StandardProperty]
		[MaxLength]
		[DataMember(Name = "modifiedByUserName")]
		[DefaultValue("")]
		public override string ModifiedByUserName
		{
			get { return this.innerObj.ModifiedByUserName; }
			set
			{
				if (innerObj == null) { innerObj = new InnerLicenseLoginAccessUsageSession(); }
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ModifiedByUserName = value;
			}
		}

		/// <summary>
		/// Gets or sets the login session ID. This is a unique identifier for the user's login session.
		/// </summary>
		[Required]
		[MaxLength]
		[DataMember(Name = "sessionID")]
		[DefaultValue("")]
		public virtual string SessionID
		{
			get { return this.innerObj.SessionID; }
			set
			{
				if (innerObj == null) { innerObj = new InnerLicenseLoginAccessUsageSession(); }
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.SessionID = value;
			}
		}

		/// <summary>
		/// Gets or sets the latest activity timestamp. This indicates the last recorded activity during this session.
		/// </summary>
		[IsOptional]
		[DataMember(Name = "latestActivity")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public virtual DateTime LatestActivity
		{
			get { return this.innerObj.LatestActivity; }
			set
			{
				if (innerObj == null) { innerObj = new InnerLicenseLoginAccessUsageSession(); }
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.LatestActivity = value;
			}
		}

		/// <summary>
		/// Gets or sets the server node configuration ID. This is the ID of the server node under which the session is running.
		/// </summary>
		[IsOptional]
		[Schema.Index]
		[MaxLength(40)]
		[DataMember(Name = "serverNodeConfigurationId")]
		[DefaultValue("")]
		public virtual string ServerNodeConfigurationId
		{
			get { return this.innerObj.ServerNodeConfigurationId; }
			set
			{
				if (innerObj == null) { innerObj = new InnerLicenseLoginAccessUsageSession(); }
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ServerNodeConfigurationId = value;
			}
		}

		/// <summary>
		/// Gets or sets the LicenseLoginAccessUsage entity that this LicenseLoginAccessUsageSession entity is associated with.
		/// </summary>
		[Navigational]
		public virtual LicenseLoginAccessUsage LicenseLoginAccessUsage
		{
			get { return this.innerObj.LicenseLoginAccessUsage; }
			set
			{
				if (innerObj == null) { innerObj = new InnerLicenseLoginAccessUsageSession(); }
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.LicenseLoginAccessUsage = value;
			}
		}

		/// <summary>
		/// Writes the parent ID straight to innerObj, skipping the mutable conversion that the
		/// property setters perform.
		/// </summary>
		public void LicenseLoginAccessUsageIdSetId(Guid id) => this.innerObj.LicenseLoginAccessUsageIdSetId(id);

		/// <summary>
		/// Gives each field a known start: the default Guid, SQLMinValue for the three dates and
		/// empty strings, so a new instance holds no null strings until a caller assigns one.
		/// </summary>
		public LicenseLoginAccessUsageSession() : base()
		{
			this.innerObj = new InnerLicenseLoginAccessUsageSession();
			this.ID = new Guid();
			this.CreatedDate = DateTimeUtilities.SQLMinValue;
			this.ModifiedDate = DateTimeUtilities.SQLMinValue;
			this.ModifiedByUserName = "";
			this.SessionID = "";
			this.LatestActivity = DateTimeUtilities.SQLMinValue;
			this.ServerNodeConfigurationId = "";
		}

		/// <summary>
		/// The defaults and Init run first, so the base Copy call fills an instance whose fields
		/// are already initialized.
		/// </summary>
		public LicenseLoginAccessUsageSession(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public LicenseLoginAccessUsageSession(bool populateExtensively) : this()
		{
			Init(initOptional: false);
		}

		/// <summary>
		/// Copies source into this instance by passing this as the target of the internal
		/// GetScalarCopy. That copy always sets LicenseLoginAccessUsage to null, so CopyFrom also
		/// clears this instance's own parent link.
		/// </summary>
		public void CopyFrom(LicenseLoginAccessUsageSession source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}

		public LicenseLoginAccessUsageSession GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		public LicenseLoginAccessUsageSession GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
		}

		/// <summary>
		/// Writes into target when one is given, otherwise into a new instance. ID, dates and user
		/// name move only when includeStandardProperties is true, so by default the target keeps
		/// its own ID. The three session fields are always copied, and the parent link is cleared
		/// whatever depths are passed.
		/// </summary>
		internal LicenseLoginAccessUsageSession GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, LicenseLoginAccessUsageSession target = null)
		{
			LicenseLoginAccessUsageSession licenseLoginAccessUsageSession = target ?? new LicenseLoginAccessUsageSession();
			if (includeStandardProperties)
			{
				licenseLoginAccessUsageSession.ID = ID;
				licenseLoginAccessUsageSession.CreatedDate = CreatedDate;
				licenseLoginAccessUsageSession.ModifiedDate = ModifiedDate;
				licenseLoginAccessUsageSession.ModifiedByUserName = ModifiedByUserName;
			}
			licenseLoginAccessUsageSession.SessionID = SessionID;
			licenseLoginAccessUsageSession.LatestActivity = LatestActivity;
			licenseLoginAccessUsageSession.ServerNodeConfigurationId = ServerNodeConfigurationId;
			licenseLoginAccessUsageSession.LicenseLoginAccessUsage = null;
			return licenseLoginAccessUsageSession;
		}

		/// <summary>
		/// Unlike GetScalarCopy, this also copies the standard properties and keeps the parent
		/// link, assigning the same LicenseLoginAccessUsage object rather than a copy of it.
		/// </summary>
		public LicenseLoginAccessUsageSession GetFullCopy()
		{
			return new LicenseLoginAccessUsageSession
			{
				ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				SessionID = SessionID,
				LatestActivity = LatestActivity,
				ServerNodeConfigurationId = ServerNodeConfigurationId,
				LicenseLoginAccessUsage = LicenseLoginAccessUsage,
			};
		}

		/// <summary>
		/// Returns this when it is already frozen. Otherwise it needs a cache, taking the argument
		/// first and then this instance's own cache, and throws when both are null.
		/// </summary>
		public LicenseLoginAccessUsageSession ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			if (this.innerObj.Immutable)
			{
				return this;
			}

			if (cache == null && _cache == null)
			{
				throw InMemoryMissingCacheObjectException("LicenseLoginAccessUsageSession");
			}

			LicenseLoginAccessUsageSession retVal = new LicenseLoginAccessUsageSession();
			// Discards the default constructor's inner object for a fresh one, so the result
			// shares no state with this instance.
			retVal.innerObj = new InnerLicenseLoginAccessUsageSession();
			retVal.innerObj._cache = cache ?? this._cache;
			
			//scalar properties
			retVal.ID = this.ID;
			retVal.CreatedDate = this.CreatedDate;
			retVal.ModifiedDate = this.ModifiedDate;
			retVal.ModifiedByUserName = this.ModifiedByUserName;
			// The session fields go straight into innerObj. The standard properties above pass
			// through setters, which is harmless only while this inner object is not yet frozen.
			retVal.innerObj.SessionID = this.SessionID;
			retVal.innerObj.LatestActivity = this.LatestActivity;
			retVal.innerObj.ServerNodeConfigurationId = this.ServerNodeConfigurationId;
			if (includeNavigational)
			{
				//single navigation properties
				if (!this.innerObj.Immutable)
				{
					// For a mutable source, the parent object is reduced to its ID. A null parent
					// leaves the ID at its default.
					if (LicenseLoginAccessUsage != null)
					{
						retVal.innerObj.LicenseLoginAccessUsageId = this.LicenseLoginAccessUsage.ID;
					}
				}
				else
				{
					retVal.innerObj.LicenseLoginAccessUsageId = this.innerObj.LicenseLoginAccessUsageId;
				}
			}
			// Freezing must come last. Any public setter called after this flag is set would swap
			// retVal's inner object for a mutable one.
			retVal.innerObj.Immutable = true;
			return retVal;
		}

		public LicenseLoginAccessUsageSession ToMutable()
		{
			if (!this.innerObj.Immutable)
			{
				return this;
			}

			// A frozen instance yields a new wrapper around innerObj.ToMutable(), leaving this
			// wrapper unchanged. A mutable instance returns itself, so edits to the result also
			// change this.
			return new LicenseLoginAccessUsageSession { innerObj = this.innerObj.ToMutable() };
		}

		public LicenseLoginAccessUsageSession GetCopyFromCache()
		{
			// Shares innerObj instead of copying it. While the inner object is mutable, writes
			// show in both wrappers. On a frozen one, a setter replaces only the calling wrapper's
			// reference.
			return new LicenseLoginAccessUsageSession{ innerObj = this.innerObj};
		}

		#region Copy Navigational Properties
		/// <summary>
		/// Copies the navigational properties of this instance to another.
		/// </summary>
		/// <param name="source">Source with the navigational properties used to update.</param>
		public void CopyNavigationalProperties(object source)
		{
			// The cast comes before the null check. A null source casts through and leaves the
			// link alone, but a source of any other type throws InvalidCastException.
			var t = (LicenseLoginAccessUsageSession)source;
			if (source != null)
			{
				this.LicenseLoginAccessUsage = t.LicenseLoginAccessUsage;
			}
		}
		#endregion

		/// <summary>
		/// Acts only as a guard: it throws unless the instance is frozen and has a cache, and does
		/// nothing further.
		/// </summary>
		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			if (!this.innerObj.Immutable)
			{
				throw new Exception("Invalid operation. SyncRelatedCache for LicenseLoginAccessUsageSession is only for cached objects.");
			}

			if (this._cache == null)
			{
				throw new Exception("Object not in cache.");
			}
		}

		#region Cache Method for Composite Key Concrete Type child objects
		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
		{
		}
		#endregion



		#region IReferencing
		public override Guid GetRelatedObjectID(string propertyName)
		{
			return Guid.Empty;
		}
		#endregion

		#region Genericized methods - ICopyable, IValidatable, ISecureable, IRepositoryObject etc.
		/// <summary>
		/// Builds a new empty list on each call, so a caller that adds to it does not affect later
		/// results.
		/// </summary>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			List<Tuple<Type, Guid>> results = new List<Tuple<Type, Guid>>();
			return results;
		}

		/// <summary>
		/// Fills a fresh map with seven fixed keys and turns null strings into empty ones. Dates
		/// use the custom pattern yyyyMMddTHHmmss.ffffff: four-digit year, month and day, a literal
		/// T, 24-hour time and six fractional-second digits.
		/// </summary>
		public override IDictionary<string, string> GetPropertyValues()
		{
			Dictionary<string, string> propertyValues = new Dictionary<string, string>();
			propertyValues.Add("ID", this.ID.ToString());
			propertyValues.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			propertyValues.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			propertyValues.Add("ModifiedByUserName", this.ModifiedByUserName ?? string.Empty);
			propertyValues.Add("SessionID", this.SessionID ?? string.Empty);
			propertyValues.Add("LatestActivity", this.LatestActivity.ToString("yyyyMMddTHHmmss.ffffff"));
			propertyValues.Add("ServerNodeConfigurationId", this.ServerNodeConfigurationId ?? string.Empty);
			return propertyValues;
		}

		public override Guid GetSingleReferenceID(string referenceName)
		{
			return Guid.Empty;
		}

		public override void Init(bool initOptional)
		{
		}

		/// <summary>
		/// Returns false for null or any other type and requires base.Equals to hold. SessionID and
		/// ServerNodeConfigurationId are compared ordinally, with two nulls counted as equal.
		/// LatestActivity uses DateTime.Equals, which compares ticks and ignores Kind. The parent
		/// link is not compared.
		/// </summary>
		public override bool Equals(object obj)
		{
			LicenseLoginAccessUsageSession d = obj as LicenseLoginAccessUsageSession;

			return d != null && base.Equals(d)
				&& (this.SessionID == null ? d.SessionID == null : this.SessionID.Equals(d.SessionID))
				&& this.LatestActivity.Equals(d.LatestActivity)
				&& (this.ServerNodeConfigurationId == null ? d.ServerNodeConfigurationId == null : this.ServerNodeConfigurationId.Equals(d.ServerNodeConfigurationId));
		}

		/// <summary>
		/// Multiplication binds tighter than XOR, so each field hash is multiplied by 397 before
		/// being XORed into the base hash. Null strings add 0. These are the same fields that
		/// Equals uses.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode()
				^ (this.SessionID == null ? 0 : this.SessionID.GetHashCode()) * 397
				^ this.LatestActivity.GetHashCode() * 397
				^ (this.ServerNodeConfigurationId == null ? 0 : this.ServerNodeConfigurationId.GetHashCode()) * 397;
		}

		/// <summary>
		/// Throws ArgumentNullException for a null validator. Otherwise both the result and
		/// brokenRules come from the validator's IsValid for the given operation.
		/// </summary>
		public bool Validate(IValidator<LicenseLoginAccessUsageSession> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			if (validator == null)
			{
				throw new ArgumentNullException("validator");
			}

			return validator.IsValid(this, operation, out brokenRules);
		}

		/// <summary>
		/// Identify, ModifyDate and ModifyUserName only forward to the base implementation.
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

		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
		}
		#endregion

	}
}
