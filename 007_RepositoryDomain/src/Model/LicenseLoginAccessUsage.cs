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

using System.Linq;
using System.Runtime.Serialization;

namespace Repository.Domain.Model
{
	[DataContract]
	[BaseObjectType((typeof(ILicenseAccessUsage)))]
	[Resource(Name = "LoginAccessUsage", FullName = "License.LoginAccessUsage", Operations = global::Repository.Domain.Attributes.Operations.Delete)]
	[AllowedSecurityActions(15L)]
	public class LicenseLoginAccessUsage : AbstractRepositoryRootObject, ICopyable<LicenseLoginAccessUsage>, IValidatable<LicenseLoginAccessUsage>, ILicenseAccessUsage, IRebuildableEntity
	{
		private InnerLicenseLoginAccessUsage innerObj;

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
		public void CheckIsMutable()
		{
			// Immutable instances are the cached, read-only versions. Changes must go through
			// ToMutable or a setter instead.
			if (innerObj.Immutable)
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
		} 

		[Key]
		[InCondensed]
		[StandardProperty]
		[DataMember(Name = "id")]
		public override Guid ID
		{
			get
			{				
				return innerObj.ID;
			}
			set
			{
				// Every setter follows the same rule. It creates the inner object if it is
				// missing, and swaps an immutable inner object for a mutable copy before writing.
				// A cached immutable inner object is therefore never changed in place.
				if (innerObj == null)
 					innerObj = new InnerLicenseLoginAccessUsage();
				
				if(innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.ID = value;
			}
		}

		[Required]
		[StandardProperty]
		[DataMember(Name = "createdDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime CreatedDate
		{
			get
			{				
				return innerObj.CreatedDate;
			}
			set
			{
				if (innerObj == null)
 					innerObj = new InnerLicenseLoginAccessUsage();
				
				if(innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.CreatedDate = value;
			}
		}

		[Required]
		[StandardProperty]
		[DataMember(Name = "modifiedDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime ModifiedDate
		{
			get
			{				
				return innerObj.ModifiedDate;
			}
			set
			{
				if (innerObj == null)
 					innerObj = new InnerLicenseLoginAccessUsage();
				
				if(innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.ModifiedDate = value;
			}
		}

		[Required]
		[StandardProperty]
		[MaxLength]
		[DataMember(Name = "modifiedByUserName")]
		[DefaultValue("")]
		public override String ModifiedByUserName
		{
			get
			{				
				return innerObj.ModifiedByUserName;
			}
			set
			{
				if (innerObj == null)
 					innerObj = new InnerLicenseLoginAccessUsage();
				
				if(innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.ModifiedByUserName = value;
			}
		}

		public void UserIdSetId(Guid id) {
			// The ID-level setters forward straight to the inner object, with no immutability
			// check.
			innerObj.UserIdSetId(id);
		}

		// [Reference] friendly reference to related VO: User
		[Reference]
		[IsOptional]
		[DataMember(Name = "user")]
		public virtual User User
		{
			get
			{				
				return innerObj.User;
			}
			set
			{
				if (innerObj == null)
 					innerObj = new InnerLicenseLoginAccessUsage();
				
				if(innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.User = value;
			}
		}

		[IsOptional]
		[DataMember(Name = "useStopTime")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public virtual DateTime UseStopTime
		{
			get
			{				
				return innerObj.UseStopTime;
			}
			set
			{
				if (innerObj == null)
 					innerObj = new InnerLicenseLoginAccessUsage();
				
				if(innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.UseStopTime = value;
			}
		}

		public void SessionsIdsAddId(Guid id) {
			innerObj.SessionsIdsAddId(id);
		}

		public void SessionsIdsDeleteId(Guid id) {
			innerObj.SessionsIdsDeleteId(id);
		}

		// [Child] 
		[Child]
		[DataMember(Name = "sessions")]
		public virtual List<LicenseLoginAccessUsageSession> Sessions
		{
			get
			{				
				return innerObj.Sessions;
			}
			set
			{
				if (innerObj == null)
 					innerObj = new InnerLicenseLoginAccessUsage();
				
				if(innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.Sessions = value;
			}
		}

		public void LoginAccessTypeIdSetId(Guid id) {
			innerObj.LoginAccessTypeIdSetId(id);
		}

		// [Reference] friendly reference to related VO: LoginAccessType
		[Reference]
		[IsOptional]
		[DataMember(Name = "loginAccessType")]
		public virtual LicenseLoginAccessType LoginAccessType
		{
			get
			{				
				return innerObj.LoginAccessType;
			}
			set
			{
				if (innerObj == null)
 					innerObj = new InnerLicenseLoginAccessUsage();
				
				if(innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.LoginAccessType = value;
			}
		}

		[IsOptional]
		[DataMember(Name = "useStartTime")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public virtual DateTime UseStartTime
		{
			get
			{				
				return innerObj.UseStartTime;
			}
			set
			{
				if (innerObj == null)
 					innerObj = new InnerLicenseLoginAccessUsage();
				
				if(innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.UseStartTime = value;
			}
		}

		[IsOptional]
		[DataMember(Name = "latestActivity")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public virtual DateTime LatestActivity
		{
			get
			{				
				return innerObj.LatestActivity;
			}
			set
			{
				if (innerObj == null)
 					innerObj = new InnerLicenseLoginAccessUsage();
				
				if(innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.LatestActivity = value;
			}
		}

		// [Property] 
		[Required]
		[MaxLength(255)]
		[DataMember(Name = "hostName")]
		[DefaultValue("")]
		public virtual String HostName
		{
			get
			{				
				return innerObj.HostName;
			}
			set
			{
				if (innerObj == null)
 					innerObj = new InnerLicenseLoginAccessUsage();
				
				if(innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.HostName = value;
			}
		}

		[IsOptional]
		[Index]
		[MaxLength(40)]
		[DataMember(Name = "serverNodeConfigurationId")]
		[DefaultValue("")]
		public virtual String ServerNodeConfigurationId
		{
			get
			{				
				return innerObj.ServerNodeConfigurationId;
			}
			set
			{
				if (innerObj == null)
 					innerObj = new InnerLicenseLoginAccessUsage();
				
				if(innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.ServerNodeConfigurationId = value;
			}
		}

		/// <summary>
		/// Constructor.
		/// Creates a new instance of the VO <c>LicenseLoginAccessUsage</c>.
		/// </summary>
		public LicenseLoginAccessUsage()
		{
			innerObj = new InnerLicenseLoginAccessUsage();
			// new Guid() is Guid.Empty. A real ID is expected to be given later, for example by
			// Identify.
			ID = new Guid();
			// The SQL minimum date is the default for every date. It matches the DefaultValue
			// attributes and stays within the range SQL Server date columns accept.
			CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = "";
			UseStopTime = DateTimeUtilities.SQLMinValue;
			Sessions = new List<LicenseLoginAccessUsageSession>();
			UseStartTime = DateTimeUtilities.SQLMinValue;
			LatestActivity = DateTimeUtilities.SQLMinValue;
			HostName = "";
			ServerNodeConfigurationId = "";
		}

		/// <summary>
		/// Constructor.
		/// Creates a new instance of the VO <c>LicenseLoginAccessUsage</c>.
		/// </summary>
		/// <param name="repositoryObject">The object to derive/copy values from.</param>
		public LicenseLoginAccessUsage(IRepositoryObject repositoryObject)
			: this(false)
		{
			base.Copy(repositoryObject, this);
		}

		/// <summary> 
		/// Constructor.
		/// Initializes a new instance of the <c>LicenseLoginAccessUsage</c> class.
		/// <para>
		/// If <c>true</c> is passed to <paramref name="populateExtensively"/> parameter the related
		/// properties are filled as follows:
		///		User				= new User()
		///		Sessions			= gets a single new LicenseLoginAccessUsageSession(true) object added
		///		LoginAccessType		= new LicenseLoginAccessType()
		/// </para>
		/// </summary>
		/// <param name="populateExtensively">Determines whether the properties should be filled with objects or not.</param> 
		public LicenseLoginAccessUsage(bool populateExtensively)
			: this()
		{					
			// Init is called with false, and its body here is empty, so optional members are not
			// set up.
			Init(false);					

			
			if (populateExtensively)
			{
				this.User = new User();
				// Each extensively populated session is itself built with populateExtensively
				// true.
				Sessions.Add(new LicenseLoginAccessUsageSession(populateExtensively));
				LoginAccessType = new LicenseLoginAccessType();
			}
		}

		/// <summary>
		/// Creates a scalar copy of this VO; all non-scalar values are preserved.
		/// </summary>
		/// <param name="source">The instance to copy values from.</param>
		/// <param name="includeStandardProperties">
		/// When true, the standard ID (GUID), CreatedDate, ModifiedDate, and ModifiedByUserName are copied.
		/// </param>
		/// <param name="includeRefsAndChildren">
		/// When true, all children and referenced values are copied in-depth; otherwise, only the
		/// Id (guid) of the reference or child is preserved.
		/// </param> 
		public void CopyFrom(LicenseLoginAccessUsage source, bool includeStandardProperties = false,
			bool includeRefsAndChildren = false)
		{
			var instanceCache = new ModelInstanceCache();
			// Depth -1 means unlimited copying of references and children, and 0 means none. A new
			// cache for each call keeps instances from being shared between separate copy
			// operations.
			source.GetScalarCopy(instanceCache, includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}

		/// <summary>
		/// Gets a new instance of this VO with all property values copied except for non-scalar values (so any
		/// references or children are left null, not copied).
		/// </summary>
		/// <param name="includeStandardProperties">
		/// When true, the standard ID (GUID), CreatedDate, ModifiedDate, and ModifiedByUserName are copied.
		/// </param>
		/// <param name="includeRefsAndChildren">
		/// When true, all children and referenced values are copied in-depth; otherwise, only the
		/// Id (guid) of the reference or child is preserved when the child or reference doesn't yet have thier guid populated.
		/// This is exposed primarily for legacy behaviour.
		/// </param> 
		/// <returns></returns>
		public LicenseLoginAccessUsage GetScalarCopy(bool includeStandardProperties = false,
			bool includeRefsAndChildren = false)
		{
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}


		/// <summary>
		/// Gets a new instance of this VO with all property values copied except for non-scalar values (so any
		/// references or children are left null, not copied).
		/// References and Children are copied to the specified depth.
		/// </summary>
		/// <param name="includeStandardProperties">
		/// When true, the standard ID (GUID), CreatedDate, ModifiedDate, and ModifiedByUserName are copied.
		/// </param>
		/// <param name="refDepth">
		/// levels deep to copy references
		///			-1		= infinitely deep (genuinely equivalent to GetFullCopy())
		///			0		= just the ids guid
		///			1		= copy this object and recursively down to references (nested values)
		///			2		= copy this and one further level where references are copied as per 1
		///		</param>
		/// <param name="childDepth">
		/// levels deep to copy children
		///			-1		= infinitely deep (genuinely equivalent to GetFullCopy())
		///			0		= just the ids guid
		///			1		= copy this object and recursively down to children and nested children
		///			N		= copy this and relative N-1 children levels copied as per 1
		///		</param>  
		/// <returns></returns>
		public LicenseLoginAccessUsage GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth)	;
		}		

		/// <summary>
		/// Gets a new instance of this VO with all property values copied except for non-scalar values (so any
		/// references or children are left null, not copied).
		/// </summary>
		/// <param name="includeStandardProperties">
		/// When true, the standard ID (GUID), CreatedDate, ModifiedDate, and ModifiedByUserName are copied.
		/// </param>
		/// <param name="refDepth">
		/// levels deep to copy references
		///			-1		= infinitely deep (genuinely equivalent to GetFullCopy())
		///			0		= just the ids guid
		///			1		= copy this object and recursively down to references (nested values)
		///			2		= copy this and one further level where references are copied as per 1
		///		</param>
		/// <param name="childDepth">
		/// levels deep to copy children
		///			-1		= infinitely deep (genuinely equivalent to GetFullCopy())
		///			0		= just the ids guid
		///			1		= copy this object and recursively down to children and nested children
		///			N		= copy this and relative N-1 children levels copied as per 1
		///		</param>  
		/// <returns></returns>
		internal LicenseLoginAccessUsage GetScalarCopy (ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, LicenseLoginAccessUsage target = null)
		{
			// When a target is given, the values are written into it. CopyFrom uses this to fill
			// an existing instance instead of creating a new one.
			var copy = target ?? new LicenseLoginAccessUsage(); 
			
			if(includeStandardProperties)
			{
				copy.ID = ID;
				copy.CreatedDate = CreatedDate;
				copy.ModifiedDate = ModifiedDate;
				copy.ModifiedByUserName = ModifiedByUserName;
			}

			copy.UseStopTime = UseStopTime;
			copy.UseStartTime = UseStartTime;
			copy.LatestActivity = LatestActivity;
			copy.HostName = HostName;
			copy.ServerNodeConfigurationId = ServerNodeConfigurationId;

			// References are only copied when refDepth is not 0, and -1 never reaches 0 by
			// decrementing, so -1 copies to any depth. The shared instance cache makes every
			// occurrence of one source object map to one copy, so cycles between related objects
			// end.
			copy.User = refDepth != 0 ? instanceCache.GetOrAdd<User>(User,
				(dst) => User?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null;


			copy.LoginAccessType = refDepth != 0 ? instanceCache.GetOrAdd<LicenseLoginAccessType>(LoginAccessType,
				(dst) => LoginAccessType?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null;

			// Children are copied one level shallower each time (childDepth - 1), while refDepth
			// is passed through unchanged. A null Sessions list, or childDepth 0, gives an empty
			// list rather than null.
			copy.Sessions = childDepth != 0 ? Sessions?.Select(x =>
				x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1, null))
				.ToList() ?? new List<LicenseLoginAccessUsageSession>() : new List<LicenseLoginAccessUsageSession>();

			
			return copy;
		}

		/// <summary>
		/// Does a complete copy of all values including navigational properties. This is useful when all property
		/// information is lazy loaded.
		/// </summary>
		/// <remarks>
		/// This returns object references, not value copies
		/// </remarks>
		/// <returns></returns> 
		public LicenseLoginAccessUsage GetFullCopy()
		{						
				// Related objects are shared by reference, not cloned. The Sessions list is new,
				// but its elements are the same instances.
				var fullCopy = new LicenseLoginAccessUsage
				{
					ID = this.ID,
					CreatedDate = this.CreatedDate,
					ModifiedDate = this.ModifiedDate,
					ModifiedByUserName = this.ModifiedByUserName,
					User = this.User,
					UseStopTime = this.UseStopTime, 
				};

				fullCopy.Sessions.AddRange(this.Sessions);
				fullCopy.LoginAccessType = this.LoginAccessType;
				fullCopy.UseStartTime = this.UseStartTime;
				fullCopy.LatestActivity = this.LatestActivity;
				fullCopy.HostName = this.HostName;
				fullCopy.ServerNodeConfigurationId = this.ServerNodeConfigurationId;
				// Privileges are copied too, which GetScalarCopy does not do.
				fullCopy.Privileges = this.Privileges;

			return fullCopy;
		}

		/// <summary>
		/// Returns an immutable version of this LicenseLoginAccessUsage. 
		/// If this instance is already immutable, it's returned as is (reference),
		/// otherwise an immutable wrapper (LicenseLoginAccessUsage) is created and the pertinent ids are resolved from the cache.
		/// </summary>
		/// <param name="cache"></param>
		/// <param name="includeNavigational">Specify whether the navitational, context specific associations be traversed to also ensure
		/// immutable (innerObj) representation of the associations exist.</param>
		/// <returns></returns>
		public LicenseLoginAccessUsage ToImmutable (ICachedEntity cache, bool includeNavigational = true )
		{
			// An object that is already immutable is returned as the same reference, with no copy
			// made.
			if (innerObj.Immutable)
				return this;

			// An immutable instance resolves its related objects by id through a cache, so it
			// cannot be built without one.
			if (cache == null && _cache == null)
				throw this.InMemoryMissingCacheObjectException("LicenseLoginAccessUsage");

			// The parameterless constructor runs all the setters on a mutable inner object. Only
			// after every value is assigned is Immutable set, because the setters would otherwise
			// swap in a mutable inner object.
			var instance = new LicenseLoginAccessUsage();
			instance.innerObj = new InnerLicenseLoginAccessUsage();
			
			// The cache may be null here, but it's checked above; 
			instance.innerObj._cache = cache ?? _cache;
					
			instance.ID = this.ID;
			instance.CreatedDate = this.CreatedDate;
			instance.ModifiedDate = this.ModifiedDate;
			instance.ModifiedByUserName = this.ModifiedByUserName;
			
			if (!this.innerObj.Immutable)
			{
				if (this.User != null)
				{ instance.innerObj.UserId = this.User.ID; }
			}
			else
			{
				instance.innerObj.UserId = this.innerObj.UserId;
			}
			instance.innerObj.UseStopTime = this.UseStopTime;


			instance.innerObj.SessionsIds = new List<Guid>();
			if (!this.innerObj.Immutable)
			{
				if (this.Sessions != null)
				{
					// Sessions are kept as IDs only, and the list is always created, so an empty
					// or null Sessions gives an empty ID list.
					instance.innerObj.SessionsIds.AddRange(this.Sessions.Select(x => x.ID));
				}
			}
			else
			{
				instance.innerObj.SessionsIds.AddRange(this.innerObj.SessionsIds);
			}


			if (!this.innerObj.Immutable)
			{
				if (this.LoginAccessType != null)
				{ instance.innerObj.LoginAccessTypeId = this.LoginAccessType.ID; }
			}
			else
			{
				instance.innerObj.LoginAccessTypeId = this.innerObj.LoginAccessTypeId;
			}
			instance.innerObj.UseStartTime = this.UseStartTime;
			instance.innerObj.LatestActivity = this.LatestActivity;
			instance.innerObj.HostName = this.HostName;
			instance.innerObj.ServerNodeConfigurationId = this.ServerNodeConfigurationId;
			// This is set last. From here on, any property setter on the wrapper replaces the
			// inner object with a mutable copy instead of changing it.
			instance.innerObj.Immutable = true;
			return instance;
		}

		/// <summary>
		/// Returns an mutable instance of this immutable object.
		/// </summary>
		/// <returns></returns>
		public LicenseLoginAccessUsage ToMutable()
		{
			if (!this.innerObj.Immutable)
				return this;

			
				// The result wraps a mutable copy of the inner object, so changing it leaves the
				// cached immutable object untouched.
				return new LicenseLoginAccessUsage()
				{
					innerObj =  this.innerObj.ToMutable()
				};
		}

		/// <summary>
		/// Expert use method for performance optimizations.
		/// </summary>
		/// <returns></returns>
		public LicenseLoginAccessUsage GetCopyFromCache ()
			{
				// The new wrapper shares the same inner object, not a copy, so state is shared
				// with this instance until a setter replaces it.
				return new LicenseLoginAccessUsage()
				{
					innerObj = this.innerObj,
				};
			}


		/// <summary>
		/// Copys from source object all the navigational or setter (VO only) properties ignoring/overriding any local property values.
		/// </summary>
		/// <param name="source"></param>
		public void CopyNavigationalProperties(object source)
		{
			if (source == null)
				return;
			var srcObj = (LicenseLoginAccessUsage)source;
			
		}	

		/// <summary>
		/// Synchronizes all child objects
		/// </summary>
		/// <param name="syncActionType">The type of update synchronization event that is sent to the child objects.
		/// Whether they are provided a ID of this object, or whether it is deleted. </param>
		 public void SyncRelatedCache(SyncActionType syncActionType)
		{
		  // This works only on cached, immutable instances, because it reads the stored ID lists
		  // and the cache held by the inner object.
		  if (!this.innerObj.Immutable)
		    throw new Exception("Invalid operation. SyncRelatedCache for LicenseLoginAccessUsage is only for cached objects.");
		        
		  if (this._cache == null)
		    throw new Exception("Object not in cache."); 
		    
		   
		    // Each session found in the cache gets its back reference set to this ID on Add, and
		    // cleared to Guid.Empty on Delete. Sessions missing from the cache are skipped.
		    foreach(var id in innerObj.SessionsIds)
		    {
			    var cachedEntity_LicenseLoginAccessUsageSession = _cache.Get<LicenseLoginAccessUsageSession>(id); 
			    if (cachedEntity_LicenseLoginAccessUsageSession != null)
			    {
			        switch (syncActionType)
			        {
			            case SyncActionType.Add:
			                cachedEntity_LicenseLoginAccessUsageSession.LicenseLoginAccessUsageIdSetId(ID); 
			                break;
			            case SyncActionType.Delete:
			            	cachedEntity_LicenseLoginAccessUsageSession.LicenseLoginAccessUsageIdSetId(Guid.Empty);
			                break;
			        }
			    }
			 }
			    
			// The login access type keeps a list of usage IDs. This ID is added to or removed from
			// it to match the action. Other action types change nothing here.
			var cachedEntity_LicenseLoginAccessType = _cache.Get<LicenseLoginAccessType>(innerObj.LoginAccessTypeId);
			if (cachedEntity_LicenseLoginAccessType != null)
			{
			    switch (syncActionType)
			    {
				case SyncActionType.Add:
				    cachedEntity_LicenseLoginAccessType.LicenseLoginAccessUsagesIdsAddId(ID);
				    break;
				case SyncActionType.Delete:
				    cachedEntity_LicenseLoginAccessType.LicenseLoginAccessUsagesIdsDeleteId(ID);
				    break;
			    }
			}
		}

		/// <summary>
		/// On a set operation of child object against cache, this method
		/// provides the ability to synchronize the add, update and delete operations to related objects reference in the cache.
		/// </summary>
		public void CacheChildRelation(object entityObject, ICachedEntity cache,
			SyncActionType syncActionType, object dbObject)
		{
			var entity = (LicenseLoginAccessUsage)entityObject;
			switch (syncActionType)
			{
				case SyncActionType.Add:

					// On Add, a child is only cached when no entry with its ID exists yet, so
					// existing cached children are not overwritten.
					foreach (var child in entity.Sessions)
					{
						if (cache.Get<LicenseLoginAccessUsageSession>(child.ID) == null)
						{
							// cache if its not already cached.
							cache.Add(child);
						}
					}
					break;

				case SyncActionType.Update:

					// On Update, every current child is written to the cache. Sessions present in
					// the stored database object but no longer in this entity are then removed
					// from the cache. With no dbObject, nothing is removed.
					var existingIds = new List<Guid>();
					foreach (var child in entity.Sessions)
					{
						cache.Update(child);
						existingIds.Add(child.ID);
					}

					if (dbObject != null)
					{
						var dbChildIdsToRemove = ((LicenseLoginAccessUsage)dbObject).Sessions.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList();//Get deleted ids of Sessions.
						foreach (var id in dbChildIdsToRemove)
						{
							cache.Delete<LicenseLoginAccessUsageSession>(id);
						}
					}

					break;

				case SyncActionType.Delete:

					// On Delete, only children that are currently cached are removed.
					foreach (var child in entity.Sessions)
					{
						if (cache.Get<LicenseLoginAccessUsageSession>(child.ID) != null)
							cache.Delete<LicenseLoginAccessUsageSession>(child.ID);
					}
					break;
			}
		}

		///<summary>Gets the related object ID.
		/// Used only for UserDirectory objects since UD paths can be null, to determine the navigation,
		/// as we are not supporting property name inference
		///</summary>
		///<returns>The related object ID.</returns>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			// Any property name other than these two, or a null reference, gives Guid.Empty.
			switch (propertyName)
			{
				case "User":
					if (User != null)
						return User.ID;
					break;
				case "LoginAccessType":
					if (LoginAccessType != null)
						return LoginAccessType.ID;
					break;
				default:
					break;
			}
			return Guid.Empty;
		}
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			return new List<Tuple<Type, Guid>>();
		}
		
		/// <summary>
		/// Gets all the property values of this object as a dictionary, indexed by the property's full path
		/// (e.g. "User.ID")
		/// </summary>
		/// <returns>Dictionary</returns>
		public override IDictionary<string, string> GetPropertyValues()
		{
			var values = new Dictionary<string, string>();
			values.Add("ID", this.ID.ToString());
			// The fixed format gives sortable text that is the same in every culture. For example,
			// the SQL minimum date becomes 17530101T000000.000000.
			values.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			values.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			values.Add("ModifiedByUserName", this.ModifiedByUserName ?? string.Empty);
			values.Add("UseStopTime", this.UseStopTime.ToString("yyyyMMddTHHmmss.ffffff"));
			values.Add("UseStartTime", this.UseStartTime.ToString("yyyyMMddTHHmmss.ffffff"));
			values.Add("LatestActivity", this.LatestActivity.ToString("yyyyMMddTHHmmss.ffffff"));
			values.Add("HostName", this.HostName ?? string.Empty);
 			values.Add("ServerNodeConfigurationId", this.ServerNodeConfigurationId ?? string.Empty);

 			// A missing reference is recorded as an empty string rather than Guid.Empty.
 			values.Add("User.ID", this.User != null ? this.User.ID.ToString() : string.Empty);
			values.Add("LoginAccessType.ID", this.LoginAccessType != null ? this.LoginAccessType.ID.ToString() : string.Empty);
			return values;
		}

		/// <summary>
		/// Returns the ID of a single-value related object reference, given the
		/// name of the reference, e.g. "User".
		/// It assumes that if you are asked to find the value, that it IS set.
		/// The method is up to the caller to determine if those values are set
		/// prior to attempting to retreave the value.
		/// </summary>
		/// <param name="referenceName"></param>
		/// <returns></returns>
		public override Guid GetSingleReferenceID(string referenceName)
		{
			// The name comparison is exact and case-sensitive. Unknown names or unset references
			// return Guid.Empty.
			if (referenceName.Equals("User") && this.User != null)
			{
				return this.User.ID;
			}
			if (referenceName.Equals("LoginAccessType") && this.LoginAccessType != null)
			{
				return this.LoginAccessType.ID;
			}
			return Guid.Empty;
		}

		/// <summary>
		/// ApplicationInitialization
		/// </summary>
		public override void Init(bool initOptional)
		{
		}

		public override bool Equals(object obj)
		{
			var that = obj as LicenseLoginAccessUsage;
			// Equality covers the base object's comparison plus the scalar fields only. User,
			// LoginAccessType and Sessions are not compared.
			if (that != null && base.Equals(that)) 
			{			
				if (UseStopTime.Equals(that.UseStopTime))
				{
					if (UseStartTime.Equals(that.UseStartTime))
					{
						if (LatestActivity.Equals(that.LatestActivity))
						{
							if (HostName == null ? that.HostName == null : HostName.Equals(that.HostName))
							{
								if (ServerNodeConfigurationId == null ? that.ServerNodeConfigurationId == null : ServerNodeConfigurationId.Equals(that.ServerNodeConfigurationId))
								{
								return true;
								}
							}
						}
					}
				}
			}	
			
			return false;
		}

		public override int GetHashCode()
		{		
			// Multiplication binds tighter than XOR, so each field's hash is multiplied by 397
			// before being combined. For example, a HostName hash of 2 adds 2 * 397 = 794 to the
			// XOR.
			return base.GetHashCode() 
				^ UseStopTime.GetHashCode() * 397 
				^ UseStartTime.GetHashCode() * 397 
				^ LatestActivity.GetHashCode() * 397 
				^ (HostName != null ? HostName.GetHashCode() : 0) * 397 
				^ (ServerNodeConfigurationId != null ? ServerNodeConfigurationId.GetHashCode() : 0) * 397 
			;
		}

		/// <summary>
		/// Validates the specified validator using the assigned broken rules (out).
		/// </summary>
		/// <param name="validator">The validator.</param>
		/// <param name="operation">Operation for which persistent operation the validator is validating</param>
		/// <param name="brokenRules">The broken rules (out).</param>
		/// <returns></returns>
		public bool Validate(IValidator<LicenseLoginAccessUsage> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			// A null validator throws before any validation runs. Any other outcome is decided by
			// the validator itself.
			if(validator == null)
				throw new ArgumentNullException("validator");
			return validator.IsValid(this, operation, out brokenRules);
		}
		

		public override void Identify()
		{ 
			base.Identify();

			// Sessions must not be null here, because the same ID, date and user name steps are
			// applied to each child after the base object.
			foreach (var entity in Sessions)
			{
				entity.Identify();
			}
		}

		public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
		{
			base.ModifyDate(modifyDate, modifyDateFlag);

			foreach (var entity in Sessions)
			{
				entity.ModifyDate(modifyDate, modifyDateFlag);
			}
		}

		public override void ModifyUserName(String modifiedByUserName)
		{
			base.ModifyUserName(modifiedByUserName);

			foreach (var entity in Sessions)
			{
				entity.ModifyUserName(modifiedByUserName);
			}
		}

		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
			// The name is lower-cased in the invariant culture, so matching ignores case. Unknown
			// names are ignored, and a value of the wrong type throws InvalidCastException.
			propertyName = propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture);
			switch (propertyName)
			{
				
				case "user":
					this.User = (User)singleChildOrRef;
					break;
				case "loginaccesstype":
					this.LoginAccessType = (LicenseLoginAccessType)singleChildOrRef;
					break;
			}
		}
	}	
}
