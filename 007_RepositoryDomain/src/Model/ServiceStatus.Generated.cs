/*
 * Holds one service-status record whose values all live in a private inner object, with the outer
 * class acting as a wrapper around it. Every setter creates that inner object if it is missing
 * and, when it is flagged immutable, swaps it for its mutable form before writing. The copy
 * methods produce new wrappers in different ways: scalar copies follow the reference only to a set
 * depth, full copies share the reference, and immutable copies store only the reference's ID for
 * cache use. SyncRelatedCache, which needs the immutable cached form, uses that stored ID to add
 * or remove this record's ID in the related configuration's cached ID list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Runtime.Remoting.Messaging;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;


namespace Repository.Domain.Model
{
	[DataContract]
	[Resource(Name = "ServiceStatus", FullName = "ServiceStatus", Operations = Operations.Get | Operations.GetAll | Operations.Add | Operations.Update | Operations.Delete)]
	[AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Update | SecurityActions.Read | SecurityActions.Delete))]
	public class ServiceStatus : AbstractRepositoryRootObject, ICopyable<ServiceStatus>, Validation.IValidatable<ServiceStatus>, global::Repository.Domain.Model.Interfaces.IRebuildableEntity
	{
		#region Fields

		/// <summary>
		/// Holds every property value, the immutable flag and the cache handle; several wrappers
		/// can share one instance, as GetCopyFromCache does.
		/// </summary>
		private InnerServiceStatus innerObj;

		#endregion

		#region Properties

		/// <summary>
		/// Reads and writes straight through innerObj, so the cache handle belongs to whichever
		/// inner object the wrapper currently holds.
		/// </summary>
		private ICachedEntity _cache
		{
			get { return innerObj._cache; }
			set { innerObj._cache = value; }
		}

		#region Immutable stuff

		/// <summary>
		/// Only this method throws on an immutable inner object; the property setters below instead
		/// exchange it and go on.
		/// </summary>
		public void CheckIsMutable()
		{
			if (innerObj.Immutable)
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
		}

		#endregion
		#region Standard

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
				// Only setters create a missing inner object; getters read innerObj directly.
				if (innerObj == null)
				{
					innerObj = new InnerServiceStatus();
				}
				// An inner object flagged Immutable is replaced by the result of its ToMutable
				// before the write, so being immutable never blocks a set.
				if (innerObj.Immutable)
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
				{
					innerObj = new InnerServiceStatus();
				}
				if (innerObj.Immutable)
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
				{
					innerObj = new InnerServiceStatus();
				}
				if (innerObj.Immutable)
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
				{
					innerObj = new InnerServiceStatus();
				}
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
				innerObj.ModifiedByUserName = value;
			}
		}

		/// <summary>
		/// Forwards to the inner object with none of the null or immutable handling the setters do.
		/// </summary>
		public void ServerNodeConfigurationIdSetId(Guid id)
		{
			innerObj.ServerNodeConfigurationIdSetId(id);
		}

		#endregion Standard

		#region Collections

		

		#endregion

		#region References

		[Reference]
		[DataMember(Name = "serverNodeConfiguration")]
		public virtual ServerNodeConfiguration ServerNodeConfiguration
		{
			get
			{
				return innerObj.ServerNodeConfiguration;
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerServiceStatus();
				}
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
				innerObj.ServerNodeConfiguration = value;
			}
		}

		#endregion

		#region Properties

		[Required]
		[DataMember(Name = "serviceType")]
		public virtual ServiceTypeEnum ServiceType
		{
			get
			{
				return innerObj.ServiceType;
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerServiceStatus();
				}
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
				innerObj.ServiceType = value;
			}
		}

		[Required]
		[DataMember(Name = "serviceState")]
		public virtual ServiceStateEnum ServiceState
		{
			get
			{
				return innerObj.ServiceState;
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerServiceStatus();
				}
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
				innerObj.ServiceState = value;
			}
		}

		[IsOptional]
		[DataMember(Name = "timestamp")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public virtual DateTime Timestamp
		{
			get
			{
				return innerObj.Timestamp;
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerServiceStatus();
				}
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
				innerObj.Timestamp = value;
			}
		}

		#endregion

		#endregion Properties
		#region Constructors

		/// <summary>
		/// Dates start at DateTimeUtilities.SQLMinValue, matching the 1753 DefaultValue attributes,
		/// and the ID starts as an empty Guid.
		/// </summary>
		public ServiceStatus()
		{
			innerObj = new InnerServiceStatus();
			ID = default(Guid);
			CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = "";
			Timestamp = DateTimeUtilities.SQLMinValue;
		}

		/// <summary>
		/// This will create a new instance of ServiceStatus and do a "partial copy" by copying all of the standard
		/// properties that will support an Identify, and calling Copy with the repositoryObject to do a partial
		/// standard copy that will support update.
		/// </summary>
		/// <param name="repositoryObject"></param>
		public ServiceStatus(IRepositoryObject repositoryObject)
			: this(false)
		{
			// Runs after this(false) has applied the defaults, so the copy writes over default
			// values rather than an empty inner object.
			this.Copy(repositoryObject, this);
		}
		/// <summary>
		/// Calls this() for the defaults, then Init(false), which does nothing here; with true, it
		/// also creates an empty ServerNodeConfiguration.
		/// </summary>
		public ServiceStatus(bool populateExtensively)
			: this()
		{
			Init(false);
			if (populateExtensively)
			{
				this.ServerNodeConfiguration = new ServerNodeConfiguration();
			}
		}
		#endregion Constructors

		#region Copies

		/// <summary>
		/// Passes this as the target, so the source's values land in this instance. With
		/// includeRefsAndChildren false, refDepth is 0 and this.ServerNodeConfiguration ends up
		/// null even if it was set before.
		/// </summary>
		public void CopyFrom(ServiceStatus source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties,
				includeRefsAndChildren ? -1 : 0,
				includeRefsAndChildren ? -1 : 0,
				this);
		}

		/// <summary>
		/// Do a "scalar" copy of all properties on this object except collections
		/// </summary>
		/// <param name="includeStandardProperties"></param>
		/// <param name="includeRefsAndChildren"></param>
		/// <returns>The object with the copied values</returns>
		public ServiceStatus GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			return GetScalarCopy(includeStandardProperties,
				includeRefsAndChildren ? -1 : 0,
				includeRefsAndChildren ? -1 : 0);
		}

		///Fix for GetScalarCopy to make sure re-entrant links are copied correctly
		public ServiceStatus GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			// Every public entry point starts a fresh ModelInstanceCache, so instances seen during
			// one copy are not carried into the next.
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth,
				(ServiceStatus)null);
		}

		/// <summary>
		/// Do a "scalar" copy of all properties on this object except collections
		/// </summary>
		/// <param name="instanceCache">Used to control recursion (keep track of instances)</param>
		/// <param name="includeStandardProperties"></param>
		/// <param name="refDepth"></param>
		/// <param name="childDepth"></param>
		/// <param name="target">The object to copy the values into.</param>
		/// <returns>The object with the copied values</returns>
		internal ServiceStatus GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, ServiceStatus target = null)
		{
			// When a target is given, it is filled in place and returned; otherwise a
			// default-constructed instance is used.
			ServiceStatus returnCopy = target ?? new ServiceStatus();
			// Without standard properties, a new copy keeps the constructor defaults (empty ID,
			// SQLMinValue dates), and a given target keeps its own.
			if (includeStandardProperties)
			{
				returnCopy.ID = ID;
				returnCopy.CreatedDate = CreatedDate;
				returnCopy.ModifiedDate = ModifiedDate;
				returnCopy.ModifiedByUserName = ModifiedByUserName;
			}
			returnCopy.ServiceType = ServiceType;
			returnCopy.ServiceState = ServiceState;
			returnCopy.Timestamp = Timestamp;
			// refDepth 0 sets the reference to null. refDepth 1 copies the configuration with
			// depth 0, so its own references end up null. refDepth -1 steps to -2, -3 and so on
			// and never reaches 0, so it has no depth limit, and the instance cache is what stops
			// repeat copies of the same object.
			returnCopy.ServerNodeConfiguration = refDepth != 0
				? instanceCache.GetOrAdd(this.ServerNodeConfiguration,
					dst => { this.ServerNodeConfiguration?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst); })
				: null;
			return returnCopy;
		}

		/// <summary>
		/// Get a "full" copy of ServiceStatus.
		/// </summary>
		public ServiceStatus GetFullCopy()
		{
			// Shares the same ServerNodeConfiguration instance instead of copying it, and also
			// carries Privileges, which the scalar copy leaves out.
			return new ServiceStatus
			{
				ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				ServerNodeConfiguration =  this.ServerNodeConfiguration,
				ServiceType = ServiceType,
				ServiceState = ServiceState,
				Timestamp = Timestamp,
				Privileges = Privileges
			};
		}

		/// <summary>
		/// Converts a mutable ServiceStatus to ServiceStatus.  
		/// This will not stomp on the cache copy becuase the interior object will be re-created.
		/// </summary>
		/// <returns>A ServiceStatus instance that is immutable, making it suitable to store in
		/// the entity cache</returns>
		public ServiceStatus ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			// An object that is already immutable is returned as is, with no new cache handle
			// applied.
			if (innerObj.Immutable)
				return this;
			// A cache must come from the argument or from the current inner object; the argument
			// wins when both exist.
			if (cache == null && _cache == null)
				throw InMemoryMissingCacheObjectException("ServiceStatus");
			// The new inner object is not flagged yet, so the standard-property setters below
			// write into it directly without swapping it.
			ServiceStatus obj = new ServiceStatus();
			obj.innerObj = new InnerServiceStatus();
			obj.innerObj._cache = cache ?? _cache;
			// AbstractRepositoryModel/ICopyable Members 
			obj.ID = this.ID;
			obj.CreatedDate = this.CreatedDate;
			obj.ModifiedDate = this.ModifiedDate;
			obj.ModifiedByUserName = this.ModifiedByUserName;
			if (!innerObj.Immutable)
			{
				// The cached form keeps only the configuration's ID, not the object; a null
				// reference leaves that ID at its default.
				if (ServerNodeConfiguration != null)
					obj.innerObj.ServerNodeConfigurationId = this.ServerNodeConfiguration.ID;
			}
			else
			{
				obj.innerObj.ServerNodeConfigurationId = innerObj.ServerNodeConfigurationId;
			}
			obj.innerObj.ServiceType = ServiceType;
			obj.innerObj.ServiceState = ServiceState;
			obj.innerObj.Timestamp = Timestamp;
			// The flag is set last, because setting it earlier would make the setters above swap
			// the inner object.
			obj.innerObj.Immutable = true;
			return obj;
		}

		public ServiceStatus ToMutable()
		{
			// A mutable object is returned unchanged; an immutable one gets a new wrapper around
			// its inner object's mutable form.
			return innerObj.Immutable ? new ServiceStatus { innerObj = innerObj.ToMutable() } : this;
		}

		public ServiceStatus GetCopyFromCache()
		{
			// The new wrapper shares this inner object. If that inner object is immutable, the
			// first setter call swaps it out, so edits go to the swapped object.
			return new ServiceStatus { innerObj = innerObj };
		}
		
		public void CopyNavigationalProperties(object source)
		{
			// A null source is ignored; any other source must be a ServiceStatus, or the cast
			// throws InvalidCastException.
			if (source == null)
				return;

			var casted = (ServiceStatus)source;

		}

		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			// Works only on the immutable cached form, which holds the configuration ID that
			// ToImmutable stored.
			if (!innerObj.Immutable)
				throw new Exception("Invalid operation. SyncRelatedCache for ServiceStatus is only for cached objects.");

			if (_cache == null)
				throw new Exception("Object not in cache.");

			// Does nothing if the configuration is not in the cache. Only Add and Delete change
			// its ID list; every other action type leaves it as it is.
			var sResultServerNodeConfiguration = _cache.Get<ServerNodeConfiguration>(innerObj.ServerNodeConfigurationId);
			if ((sResultServerNodeConfiguration != null))
			{
				if ((syncActionType == SyncActionType.Add))
				{
					sResultServerNodeConfiguration.ServiceStatussIdsAddId(this.ID);
				}
				else if (syncActionType == SyncActionType.Delete)
				{
					sResultServerNodeConfiguration.ServiceStatussIdsDeleteId(this.ID);
				}
			}
		}

		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
		{
		}
		#endregion Copies

		#region Overrides

		public override Guid GetRelatedObjectID(string propertyName)
		{
			// Uses == on the string, so a null name returns Guid.Empty here, whereas
			// GetSingleReferenceID calls Equals on the name and throws on null.
			if (propertyName == "ServerNodeConfiguration" && this.ServerNodeConfiguration != null)
			{
				return this.ServerNodeConfiguration.ID;
			}
			return Guid.Empty;
		}


		/// <returns>This objects security containers</returns>
		public override List<Tuple<System.Type, Guid>> GetSecurityRelatedEntities()
		{
			// No security containers are reported, so the list is always empty.
			return new List<Tuple<System.Type, Guid>> { };
		}

		/// <summary>
		/// A dictionary of all the properties of this object.
		/// For example: "ID" => "a value"
		/// </summary>
		/// <returns>A list of all properties on this object for dynamic selector</returns>
		public override IDictionary<string, string> GetPropertyValues()
		{
			// Keys are fixed and unique, so Add cannot throw. ServiceType and ServiceState are not
			// included. A SQLMinValue date comes out as 17530101T000000.000000, and a missing
			// reference gives an empty string.
			var dictionary = new Dictionary<string, string>();

			dictionary.Add("ID", ID.ToString());
			dictionary.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			dictionary.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			dictionary.Add("ModifiedByUserName", ModifiedByUserName ?? String.Empty);
			dictionary.Add("Timestamp", Timestamp.ToString("yyyyMMddTHHmmss.ffffff"));
			dictionary.Add("ServerNodeConfiguration.ID", this.ServerNodeConfiguration != null ? this.ServerNodeConfiguration.ID.ToString() : String.Empty);

			return dictionary;
		}

		/// <summary>
		/// Used by GetById
		/// </summary>
		public override Guid GetSingleReferenceID(string referenceName)
		{
			if (referenceName.Equals("ServerNodeConfiguration") && this.ServerNodeConfiguration != null)
			{
				return this.ServerNodeConfiguration.ID;
			}
			return Guid.Empty;
		}
		
		/// <summary>
		/// Initialize a model object optional graph.
		/// </summary>
		/// <param name="initOptional">Don't inadvertently initialize anything we shouldn't</param>
		public override void Init(bool initOptional)
		{
		}

		/// <param name="obj">Object to compare for equality</param>
		/// <returns>True of other and this are both of type ServiceStatus and if all property values are equal</returns>
		public override bool Equals(Object obj)
		{
			ServiceStatus e = obj as ServiceStatus;
			// Compares the base fields plus ServiceType, ServiceState and Timestamp; this class
			// does not compare ServerNodeConfiguration.
			if (e != null && base.Equals(e) &&
				this.ServiceType.Equals(e.ServiceType) && this.ServiceState.Equals(e.ServiceState) && this.Timestamp.Equals(e.Timestamp))
			{
				return true;
			}
			return false;
		}

		/// <returns>Int value of combined hash codes of the base object and the property values</returns>
		public override int GetHashCode()
		{
			// Multiplication binds tighter than ^, so each field hash is multiplied by 397 and
			// then XORed in. It uses the same fields as Equals, so equal objects get equal hashes.
			return base.GetHashCode() ^
				ServiceType.GetHashCode() * 397 ^ ServiceState.GetHashCode() * 397 ^ Timestamp.GetHashCode() * 397;
		}
		#endregion Overrides

		#region Validation

		public bool Validate(IValidator<ServiceStatus> validator,
				ValidatorPersistenceOperation operation,
				out IEnumerable<IBrokenRule> brokenRules)
		{
			// A null validator throws here before IsValid runs, so brokenRules is not assigned on
			// that path.
			if (validator == null)
				throw new ArgumentNullException("validator");
			return validator.IsValid(this, operation, out brokenRules);
		}

		#endregion Validation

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
			// Lower-casing with the invariant culture makes the name match case-insensitive. Other
			// names are ignored, and a value of the wrong type throws at the cast, while null
			// passes through.
			propertyName = propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture);
			if (propertyName == "servernodeconfiguration")
			{
				this.ServerNodeConfiguration = (ServerNodeConfiguration) singleChildOrRef;
				return;
			}
		}
	}
}
