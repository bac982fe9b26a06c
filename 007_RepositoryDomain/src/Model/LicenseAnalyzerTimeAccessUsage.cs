/*
 * Wraps one record of analyzer time-access usage: a host name, start, stop and latest-activity
 * times, a server node configuration id, an optional User and access type, and a list of child
 * sessions. All state lives in a private inner object, so the same wrapper can be a mutable
 * working copy or an immutable cache entry. In the immutable form, references and children are
 * held as IDs on the inner object, and ToImmutable, ToMutable and GetCopyFromCache move between
 * the two forms. SyncRelatedCache and CacheChildRelation keep the cached access type and sessions
 * in step when this record is added, updated or deleted, and the copy methods clone it to a chosen
 * depth.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Attributes;
using Repository.Domain.Validation;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using System.Linq;

namespace Repository.Domain.Model
{

	[BaseObjectType(typeof(ILicenseAccessUsage))]
	[Resource(Name = "AnalyzerTimeAccessUsage", FullName = "License.AnalyzerTimeAccessUsage", Operations = Operations.All)]
	[AllowedSecurityActions(15L)]
	[DataContract]
	public class LicenseAnalyzerTimeAccessUsage: AbstractRepositoryRootObject, ICopyable<LicenseAnalyzerTimeAccessUsage>, IValidatable<LicenseAnalyzerTimeAccessUsage>, ILicenseAccessUsage, IRebuildableEntity
	{
		/// <summary>
		/// Holds every field value plus the Immutable flag, the cache link and the reference IDs.
		/// The public properties only forward to it, so swapping this one field swaps the whole
		/// state of the wrapper.
		/// </summary>
		private InnerLicenseAnalyzerTimeAccessUsage innerObj;

		/// <summary>
		/// Forwards to the inner object, so the cache link moves with innerObj when the wrapper
		/// gets a new or mutable inner object.
		/// </summary>
		private ICachedEntity _cache
		{
			get { return innerObj._cache; }
			set { innerObj._cache = value; }
		}

		/// <summary>
		/// Throws when the wrapper currently holds an immutable inner object; callers can run it
		/// before editing to fail early instead of relying on the setters' copy step.
		/// </summary>
		public void CheckIsMutable()
		{
			if (innerObj.Immutable)
			{
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
			}
		}

		/// <summary>
		/// ID
		/// </summary>
		/// <value>Get implemented as base object ID. Set as property ID.</value>
		[Key]
		[InCondensed]
		[StandardProperty]
		[DataMember(Name="id")]
		public override Guid ID
		{
			get { return innerObj.ID; }
			// Copy-on-write pattern shared by every setter: create an inner object if there is
			// none, and swap an immutable one for its ToMutable result before writing. A cached
			// inner object shared by several wrappers is then never changed through a property
			// setter.
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerLicenseAnalyzerTimeAccessUsage();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.ID = value;
			}
		}

		/// <summary>
		/// CreatedDate
		/// </summary>
		/// <value>Get implemented as base object CreatedDate. Set as property CreatedDate.</value>
		[Required]
		[StandardProperty]
		[DataMember(Name="createdDate")]
		[System.ComponentModel.DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime CreatedDate
		{
			get { return innerObj.CreatedDate; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerLicenseAnalyzerTimeAccessUsage();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.CreatedDate = value;
			}
		}

		/// <summary>
		/// ModifiedDate
		/// </summary>
		/// <value>Get implemented as base object ModifiedDate. Set as property ModifiedDate.</value>
		[Required]
		[StandardProperty]
		[DataMember(Name="modifiedDate")]
		[System.ComponentModel.DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime ModifiedDate
		{
			get { return innerObj.ModifiedDate; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerLicenseAnalyzerTimeAccessUsage();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.ModifiedDate = value;
			}
		}

		/// <summary>
		/// ModifiedByUserName
		/// </summary>
		/// <value>Get implemented as base object ModifiedByUserName. Set as property ModifiedByUserName.</value>
		[Required]
		[StandardProperty]
		[MaxLength]
		[DataMember(Name="modifiedByUserName")]
		[System.ComponentModel.DefaultValue("")]
		public override String ModifiedByUserName
		{
			get { return innerObj.ModifiedByUserName; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerLicenseAnalyzerTimeAccessUsage();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.ModifiedByUserName = value;
			}
		}

		/// <summary>
		/// Like the other *SetId, *AddId and *DeleteId methods, this writes straight to the inner
		/// object without the copy-on-write step, so on a cached instance it changes the shared
		/// inner object; SyncRelatedCache relies on this to update related cache entries.
		/// </summary>
		public void UserIdSetId(Guid id)
		{
			innerObj.UserIdSetId(id);
		}

		/// <summary>
		/// Single reference User
		/// </summary>
		[Reference]
		[IsOptional]
		[DataMember(Name="user")]
		public virtual User User
		{
			get { return innerObj.User; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerLicenseAnalyzerTimeAccessUsage();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.User = value;
			}
		}

		/// <summary>
		/// UseStopTime
		/// </summary>
		/// <value>Get/Set Property with default value.</value>
		[IsOptional]
		[DataMember(Name="useStopTime")]
		[System.ComponentModel.DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public virtual DateTime UseStopTime
		{
			get { return innerObj.UseStopTime; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerLicenseAnalyzerTimeAccessUsage();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.UseStopTime = value;
			}
		}

		public void SessionsIdsAddId(Guid id)
		{
			innerObj.SessionsIdsAddId(id);
		}

		public void SessionsIdsDeleteId(Guid id)
		{
			innerObj.SessionsIdsDeleteId(id);
		}

		/// <summary>
		/// Multiple child Sessions
		/// </summary>
		[Child]
		[DataMember(Name="sessions")]
		public virtual List<LicenseAnalyzerTimeAccessUsageSession> Sessions
		{
			get { return innerObj.Sessions; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerLicenseAnalyzerTimeAccessUsage();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.Sessions = value;
			}
		}

		public void AnalyzerTimeAccessTypeIdSetId(Guid id)
		{
			innerObj.AnalyzerTimeAccessTypeIdSetId(id);
		}

		/// <summary>
		/// Single reference AnalyzerTimeAccessType
		/// </summary>
		[Reference]
		[IsOptional]
		[DataMember(Name="analyzerTimeAccessType")]
		public virtual LicenseAnalyzerTimeAccessType AnalyzerTimeAccessType
		{
			get { return innerObj.AnalyzerTimeAccessType; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerLicenseAnalyzerTimeAccessUsage();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.AnalyzerTimeAccessType = value;
			}
		}

		/// <summary>
		/// UseStartTime
		/// </summary>
		/// <value>Get/Set Property with default value.</value>
		[IsOptional]
		[DataMember(Name="useStartTime")]
		[System.ComponentModel.DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public virtual DateTime UseStartTime
		{
			get { return innerObj.UseStartTime; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerLicenseAnalyzerTimeAccessUsage();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.UseStartTime = value;
			}
		}

		/// <summary>
		/// LatestActivity
		/// </summary>
		/// <value>Get/Set Property with default value.</value>
		[IsOptional]
		[DataMember(Name="latestActivity")]
		[System.ComponentModel.DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public virtual DateTime LatestActivity
		{
			get { return innerObj.LatestActivity; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerLicenseAnalyzerTimeAccessUsage();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.LatestActivity = value;
			}
		}

		/// <summary>
		/// HostName
		/// </summary>
		/// <value>Property.</value>
		[Required]
		[MaxLength(255)]
		[DataMember(Name="hostName")]
		[System.ComponentModel.DefaultValue("")]
		public virtual String HostName
		{
			get { return innerObj.HostName; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerLicenseAnalyzerTimeAccessUsage();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.HostName = value;
			}
		}

		/// <summary>
		/// ServerNodeConfigurationId
		/// </summary>
		/// <value>Property.</value>
		[IsOptional]
		[Index]
		[MaxLength(40)]
		[DataMember(Name="serverNodeConfigurationId")]
		[System.ComponentModel.DefaultValue("")]
		public virtual String ServerNodeConfigurationId
		{
			get { return innerObj.ServerNodeConfigurationId; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerLicenseAnalyzerTimeAccessUsage();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.ServerNodeConfigurationId = value;
			}
		}
		/// <summary>
		/// The inner object is created first so that the setters below never take their null
		/// branch. new Guid() is Guid.Empty, so a fresh record has no identity until one is
		/// assigned, for example through Identify.
		/// </summary>
		public LicenseAnalyzerTimeAccessUsage()
		{
			this.innerObj = new InnerLicenseAnalyzerTimeAccessUsage();
			this.ID = new Guid();
			this.CreatedDate = DateTimeUtilities.SQLMinValue;
			this.ModifiedDate = DateTimeUtilities.SQLMinValue;
			this.ModifiedByUserName = "";
			this.UseStopTime = DateTimeUtilities.SQLMinValue;
			this.Sessions = new List<LicenseAnalyzerTimeAccessUsageSession>();
			this.UseStartTime = DateTimeUtilities.SQLMinValue;
			this.LatestActivity = DateTimeUtilities.SQLMinValue;
			this.HostName = "";
			this.ServerNodeConfigurationId = "";
		}

		/// <summary>
		/// Starts from the plain defaults, with no placeholder references, and then lets the base
		/// class Copy fill this instance from the given repository object.
		/// </summary>
		public LicenseAnalyzerTimeAccessUsage( IRepositoryObject repositoryObject ):this(false)
		{
			this.Copy(repositoryObject, this);
		}

		/// <summary>
		/// Init(false) is empty here. With populateExtensively set, the record gets a new User, a
		/// new access type and exactly one session, which is itself built with the same flag.
		/// </summary>
		public LicenseAnalyzerTimeAccessUsage( bool populateExtensively ) : this()
		{
			Init(false);
		
			if (populateExtensively)
			{
				this.User = new User();
				this.Sessions.Add(new LicenseAnalyzerTimeAccessUsageSession(populateExtensively));
				this.AnalyzerTimeAccessType = new LicenseAnalyzerTimeAccessType();
			}
		}

		/// <summary>
		/// Copies from source into this instance and keeps this instance's identity. false gives
		/// depth 0, so references become null and Sessions empty; true gives -1, which counts down
		/// to -2, -3 and so on and never reaches 0, so the whole graph is copied. A new instance
		/// cache is used on each call.
		/// </summary>
		public void CopyFrom(LicenseAnalyzerTimeAccessUsage source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}

		public LicenseAnalyzerTimeAccessUsage GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		public LicenseAnalyzerTimeAccessUsage GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}

		/// <summary>
		/// References are copied with refDepth - 1 and the same childDepth; sessions are copied
		/// with the same refDepth and childDepth - 1. With refDepth 1, User is copied with refDepth
		/// 0, so the copy's own references come out null. The shared instanceCache is handed
		/// through every level and consulted for each reference. A null Sessions list becomes an
		/// empty list.
		/// </summary>
		internal LicenseAnalyzerTimeAccessUsage GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, LicenseAnalyzerTimeAccessUsage target = null)
		{
			LicenseAnalyzerTimeAccessUsage licenseAnalyzerTimeAccessUsageCopy = target ?? new LicenseAnalyzerTimeAccessUsage();

			if (includeStandardProperties)
			{
				licenseAnalyzerTimeAccessUsageCopy.ID = this.ID;
				licenseAnalyzerTimeAccessUsageCopy.CreatedDate = this.CreatedDate;
				licenseAnalyzerTimeAccessUsageCopy.ModifiedDate = this.ModifiedDate;
				licenseAnalyzerTimeAccessUsageCopy.ModifiedByUserName = this.ModifiedByUserName;
			}

			//property
			licenseAnalyzerTimeAccessUsageCopy.UseStopTime = this.UseStopTime;
			licenseAnalyzerTimeAccessUsageCopy.UseStartTime = this.UseStartTime;
			licenseAnalyzerTimeAccessUsageCopy.LatestActivity = this.LatestActivity;
			licenseAnalyzerTimeAccessUsageCopy.HostName = this.HostName;
			licenseAnalyzerTimeAccessUsageCopy.ServerNodeConfigurationId = this.ServerNodeConfigurationId;
			//navigation single
			licenseAnalyzerTimeAccessUsageCopy.User = refDepth == 0 ? null : instanceCache.GetOrAdd(this.User, dst => this.User?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));
			licenseAnalyzerTimeAccessUsageCopy.AnalyzerTimeAccessType = refDepth == 0 ? null : instanceCache.GetOrAdd(this.AnalyzerTimeAccessType, dst => this.AnalyzerTimeAccessType?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));
			//aggregation
			licenseAnalyzerTimeAccessUsageCopy.Sessions = childDepth == 0 ? new List<LicenseAnalyzerTimeAccessUsageSession>() : this.Sessions?.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1)).ToList() ?? new List<LicenseAnalyzerTimeAccessUsageSession>();

			return licenseAnalyzerTimeAccessUsageCopy;
		}

		/// <summary>
		/// Makes a shallow copy: ID, dates and Privileges are copied, but User, the access type and
		/// every session object are the same instances as in this record. Only the Sessions list
		/// itself is new, so adding to it or removing from it does not affect the source.
		/// </summary>
		public LicenseAnalyzerTimeAccessUsage GetFullCopy()
		{
			LicenseAnalyzerTimeAccessUsage licenseAnalyzerTimeAccessUsageCopy = new LicenseAnalyzerTimeAccessUsage
			{
				ID = this.ID,
				CreatedDate = this.CreatedDate,
				ModifiedDate = this.ModifiedDate,
				ModifiedByUserName = this.ModifiedByUserName,
			//single object
				User = this.User,
			//property
				UseStopTime = this.UseStopTime,
			};
			licenseAnalyzerTimeAccessUsageCopy.Sessions.AddRange(this.Sessions);
			licenseAnalyzerTimeAccessUsageCopy.AnalyzerTimeAccessType = this.AnalyzerTimeAccessType;
			licenseAnalyzerTimeAccessUsageCopy.UseStartTime = this.UseStartTime;
			licenseAnalyzerTimeAccessUsageCopy.LatestActivity = this.LatestActivity;
			licenseAnalyzerTimeAccessUsageCopy.HostName = this.HostName;
			licenseAnalyzerTimeAccessUsageCopy.ServerNodeConfigurationId = this.ServerNodeConfigurationId;
			licenseAnalyzerTimeAccessUsageCopy.Privileges = this.Privileges;

			return licenseAnalyzerTimeAccessUsageCopy;
		}

		/// <summary>
		/// Builds a new immutable record; the source is left unchanged, and an already immutable
		/// source is returned as is. A cache must come either from the argument or from this
		/// instance, and the argument wins when both are present.
		/// </summary>
		public LicenseAnalyzerTimeAccessUsage ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			if (innerObj.Immutable)
			{
				return this;
			}

			if (cache == null && this._cache == null)
			{
				throw InMemoryMissingCacheObjectException("LicenseAnalyzerTimeAccessUsage");
			}

			LicenseAnalyzerTimeAccessUsage licenseAnalyzerTimeAccessUsage = new LicenseAnalyzerTimeAccessUsage();
			// Replaces the inner object made by the constructor so that the chosen cache can be
			// attached before any value is written.
			licenseAnalyzerTimeAccessUsage.innerObj = new InnerLicenseAnalyzerTimeAccessUsage();
			licenseAnalyzerTimeAccessUsage.innerObj._cache = cache != null ? cache : this._cache;

			// The inner object is still mutable here, so these setters write straight into it and
			// take no copy step.
			licenseAnalyzerTimeAccessUsage.ID = ID;
			licenseAnalyzerTimeAccessUsage.CreatedDate = CreatedDate;
			licenseAnalyzerTimeAccessUsage.ModifiedDate = ModifiedDate;
			licenseAnalyzerTimeAccessUsage.ModifiedByUserName = ModifiedByUserName;

			// Only the referenced ID is stored, not the User object; when User is null, UserId
			// keeps its default.
			if (!innerObj.Immutable)
			{
				if (this.User != null)
				{
					licenseAnalyzerTimeAccessUsage.innerObj.UserId = this.User.ID;
				}
			}
			else
			{
				licenseAnalyzerTimeAccessUsage.innerObj.UserId = innerObj.UserId;
			}

			licenseAnalyzerTimeAccessUsage.innerObj.UseStopTime = UseStopTime;
			licenseAnalyzerTimeAccessUsage.innerObj.SessionsIds = new List<Guid>();
			if (!innerObj.Immutable)
			{
				// Sessions are reduced to their IDs in list order, and a null Sessions list gives
				// an empty ID list.
				licenseAnalyzerTimeAccessUsage.innerObj.SessionsIds.AddRange(Sessions?.Select(x => x.ID)??new List<Guid>());
			}
			else
			{
				licenseAnalyzerTimeAccessUsage.innerObj.SessionsIds.AddRange(innerObj.SessionsIds);
			}
			if (!innerObj.Immutable)
			{
				if (this.AnalyzerTimeAccessType != null)
				{
					licenseAnalyzerTimeAccessUsage.innerObj.AnalyzerTimeAccessTypeId = this.AnalyzerTimeAccessType.ID;
				}
			}
			else
			{
				licenseAnalyzerTimeAccessUsage.innerObj.AnalyzerTimeAccessTypeId = innerObj.AnalyzerTimeAccessTypeId;
			}

			licenseAnalyzerTimeAccessUsage.innerObj.UseStartTime = UseStartTime;
			licenseAnalyzerTimeAccessUsage.innerObj.LatestActivity = LatestActivity;
			licenseAnalyzerTimeAccessUsage.innerObj.HostName = HostName;
			licenseAnalyzerTimeAccessUsage.innerObj.ServerNodeConfigurationId = ServerNodeConfigurationId;
			// The flag is set last because the public setters used above would otherwise replace
			// this inner object with a mutable copy.
			licenseAnalyzerTimeAccessUsage.innerObj.Immutable = true;

			return licenseAnalyzerTimeAccessUsage;
		}

		/// <summary>
		/// Returns this when it is already mutable. Otherwise it returns a new wrapper around the
		/// inner object's mutable copy; the constructor's defaults are overwritten by the
		/// initializer, and the cached original is left unchanged.
		/// </summary>
		public LicenseAnalyzerTimeAccessUsage ToMutable()
		{
			if (!innerObj.Immutable)
			{
				return this;
			}

			return new LicenseAnalyzerTimeAccessUsage
			{
				innerObj = innerObj.ToMutable(),
			};
		}

		/// <summary>
		/// The new wrapper shares the same inner object, and with it the cache link and Immutable
		/// flag. Property setters on the copy still swap in a mutable inner object before writing,
		/// while the *SetId, *AddId and *DeleteId methods act on the shared one.
		/// </summary>
		public LicenseAnalyzerTimeAccessUsage GetCopyFromCache()
		{
			return new LicenseAnalyzerTimeAccessUsage
			{
				innerObj = innerObj,
			};
		}

		public void CopyNavigationalProperties(object source)
		{
			if (source == null)
			{
				return;
			}
			
			var s = (LicenseAnalyzerTimeAccessUsage) source;

		}

		/// <summary>
		/// Valid only on cached, immutable instances that have a cache. For each child session
		/// found in the cache, Add points the session's parent ID at this record and Delete clears
		/// it to Guid.Empty; Update leaves sessions alone. Session IDs not in the cache are
		/// skipped.
		/// </summary>
		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			if (!innerObj.Immutable)
			{
			   throw new Exception("Invalid operation. SyncRelatedCache for LicenseAnalyzerTimeAccessUsage is only for cached objects.");
			}

			if (_cache == null)
			{
			   throw new Exception("Object not in cache.");
			}
			
			foreach (var sessionId in innerObj.SessionsIds)
			{
				var session = _cache.Get<LicenseAnalyzerTimeAccessUsageSession>(sessionId);
				if (session != null)
				{
					switch(syncActionType)
					{
						case SyncActionType.Add:
							session.LicenseAnalyzerTimeAccessUsageIdSetId(ID);
							break;
						case SyncActionType.Delete:
							session.LicenseAnalyzerTimeAccessUsageIdSetId(Guid.Empty);
							break;
					}
				}
			}
			// The cached access type keeps a list of usage IDs: Add puts this ID into it, Delete
			// takes it out, and Update changes nothing. The User reference is not synced here.
			var analyzerTimeAccessType = _cache.Get<LicenseAnalyzerTimeAccessType>(innerObj.AnalyzerTimeAccessTypeId);
			if (analyzerTimeAccessType != null)
			{
				switch(syncActionType)
				{
					case SyncActionType.Add:
						analyzerTimeAccessType.LicenseAnalyzerTimeAccessUsagesIdsAddId(ID);
						break;
					case SyncActionType.Update:
						break;
					case SyncActionType.Delete:
						analyzerTimeAccessType.LicenseAnalyzerTimeAccessUsagesIdsDeleteId(ID);
						break;
				}
			}

		}

		/// <summary>
		/// entityObject must be a LicenseAnalyzerTimeAccessUsage, or the cast throws. Add caches
		/// only sessions that are not cached yet, and Delete removes only sessions that are cached.
		/// </summary>
		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType,
				object dbObject)
		{
			var parent = (LicenseAnalyzerTimeAccessUsage) entityObject;
			switch (syncActionType)
			{
				case SyncActionType.Add:
					foreach (var child in parent.Sessions)
					{
						if (cache.Get<LicenseAnalyzerTimeAccessUsageSession>(child.ID) == null)
						{
							cache.Add<LicenseAnalyzerTimeAccessUsageSession>(child);
						}
					}
					break;
				// Every current session is updated in the cache. Sessions that dbObject, the
				// stored version, still lists but the new version does not are then removed:
				// stored A and B with current B and C updates B and C and deletes A. Without
				// dbObject, orphaned sessions are not removed.
				case SyncActionType.Update:
					var existingIds = new List<Guid>();
					foreach (var child in parent.Sessions)
					{
						cache.Update(child);
						existingIds.Add(child.ID);
					}
					if (dbObject != null)
					{
						foreach (var orphaned in ((LicenseAnalyzerTimeAccessUsage) dbObject).Sessions.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList())
						{
							cache.Delete<LicenseAnalyzerTimeAccessUsageSession>(orphaned);
						}
					}
					break;
				case SyncActionType.Delete:
					foreach (var child in parent.Sessions)
						if (cache.Get<LicenseAnalyzerTimeAccessUsageSession>(child.ID) != null)
						{
							cache.Delete<LicenseAnalyzerTimeAccessUsageSession>(child.ID);
						}
					break;
			}
		}

		/// <summary>
		/// Names are matched case-sensitively. An unknown name or a null reference gives
		/// Guid.Empty.
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			switch (propertyName)
			{
				case "User":
					if (this.User != null)
						return this.User.ID;
					break;

				case "AnalyzerTimeAccessType":
					if (this.AnalyzerTimeAccessType != null)
						return this.AnalyzerTimeAccessType.ID;
					break;
			}

			return Guid.Empty;
		}

		/// <summary>
		/// This entity names no related entities for security checks and always returns an empty
		/// list.
		/// </summary>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			var ret = new List<Tuple<Type, Guid>>();

			return ret;
		}

		/// <summary>
		/// Dates use a fixed, sortable format in which T is a literal, so 1 January 1753 at
		/// midnight becomes 17530101T000000.000000. Null strings and missing references become
		/// empty strings, so every key is always present.
		/// </summary>
		public override IDictionary<string, string> GetPropertyValues()
		{
			var ret = new Dictionary<string, string>();
			ret.Add("ID", this.ID.ToString());
			ret.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			ret.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			ret.Add("ModifiedByUserName", this.ModifiedByUserName ?? String.Empty);
			ret.Add("UseStopTime", this.UseStopTime.ToString("yyyyMMddTHHmmss.ffffff"));
			ret.Add("UseStartTime", this.UseStartTime.ToString("yyyyMMddTHHmmss.ffffff"));
			ret.Add("LatestActivity", this.LatestActivity.ToString("yyyyMMddTHHmmss.ffffff"));
			ret.Add("HostName", this.HostName ?? String.Empty);
			ret.Add("ServerNodeConfigurationId", this.ServerNodeConfigurationId ?? String.Empty);
			ret.Add("User.ID", this.User != null ? this.User.ID.ToString() : String.Empty);
			ret.Add("AnalyzerTimeAccessType.ID", this.AnalyzerTimeAccessType != null ? this.AnalyzerTimeAccessType.ID.ToString() : String.Empty);
			return ret;
		}

		/// <summary>
		/// Exact, case-sensitive name match, the same as GetRelatedObjectID; anything else gives
		/// Guid.Empty.
		/// </summary>
		public override Guid GetSingleReferenceID(string referenceName)
		{
			if (referenceName.Equals("User"))
				return this.User != null ? this.User.ID : Guid.Empty;
			if (referenceName.Equals("AnalyzerTimeAccessType"))
				return this.AnalyzerTimeAccessType != null ? this.AnalyzerTimeAccessType.ID : Guid.Empty;
			return Guid.Empty;
		}

		public override void Init(bool initOptional)
		{
		}


		/// <summary>
		/// Determine if this object is equal to the provided object.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(Object obj)
		{
			// Requires the base comparison to succeed and then compares the five scalar fields,
			// with strings compared ordinally and null equal only to null. User, the access type
			// and Sessions do not take part.
			var other = obj as LicenseAnalyzerTimeAccessUsage;
			if ((other != null) && (base.Equals(other)))
			{

				if (UseStopTime.Equals(other.UseStopTime))
				{
				if (UseStartTime.Equals(other.UseStartTime))
				{
				if (LatestActivity.Equals(other.LatestActivity))
				{
				if ((HostName == null) ? other.HostName == null : HostName.Equals(other.HostName))
				{
				if ((ServerNodeConfigurationId == null) ? other.ServerNodeConfigurationId == null : ServerNodeConfigurationId.Equals(other.ServerNodeConfigurationId))
					return true;
				}
				}
				}
				}

			}
			return false;
		}

		/// <summary>
		/// Get the hash code for this instance
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// Multiplication binds tighter than XOR, so each field hash is multiplied by 397 and
			// then XORed in, and a null string adds 0. The same fields as in Equals are used, so
			// equal records hash alike.
			return base.GetHashCode() ^

UseStopTime.GetHashCode() * 397 ^
UseStartTime.GetHashCode() * 397 ^
LatestActivity.GetHashCode() * 397 ^
(HostName != null ? HostName.GetHashCode() : 0) * 397 ^
(ServerNodeConfigurationId != null ? ServerNodeConfigurationId.GetHashCode() : 0) * 397;
		}

		/// <summary>
		/// Validate the current instance with the provided validator for the specified validator persistence operation
		/// </summary>
		/// <param name="validator">The validator</param>
		/// <param name="operation">The persistence operation</param>
		/// <param name="brokenRules">Broken rules if validation failed</param>
		/// <returns>True if valid</returns>
		public bool Validate(IValidator<LicenseAnalyzerTimeAccessUsage> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			// A null validator is rejected before validation, and brokenRules is filled only by
			// the validator.
			if (validator == null)
				throw new ArgumentNullException("validator");
			return validator.IsValid(this, operation, out brokenRules);
		}

		/// <summary>
		/// Identify all descendant objects (and this) by resetting ID to a new Guid
		/// </summary>
		public override void Identify()
		{
			// Gives this record and each of its sessions new IDs; the referenced User and access
			// type are not touched.
			base.Identify();
			foreach (var Session in Sessions)
			{
				Session.Identify();
			}

		}

		/// <summary>
		/// Modify creation and modification date of all descendant objects (and this)
		/// </summary>
		/// <param name="modifyDate">Date to set of type DateTime</param>
		/// <param name="modifyDateFlag">Whether to set creation date, modify date or both</param>
		public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
		{
			// Applies the same date and flag to this record and then to each session, in list
			// order.
			base.ModifyDate(modifyDate, modifyDateFlag);
			foreach (var Session in Sessions)
			{
				Session.ModifyDate(modifyDate, modifyDateFlag);
			}

		}

		/// <summary>
		/// Modify modified by user name of all descendant objects (and this)
		/// </summary>
		/// <param name="modifiedByUserName">Name to set as modified by user of type String.</param>
		public override void ModifyUserName(String modifiedByUserName)
		{
			// Sets the same user name on this record and on every session.
			base.ModifyUserName(modifiedByUserName);
			foreach (var Session in Sessions)
			{
				Session.ModifyUserName(modifiedByUserName);
			}

		}

		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
			// Unlike GetSingleReferenceID, names here match case-insensitively because they are
			// lower-cased with the invariant culture. Unknown names are ignored, and a value of
			// the wrong type throws when cast.
			var p = propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture);

			switch (p)
			{
				case "user":
					User = (User) singleChildOrRef;
					return;

				case "analyzertimeaccesstype":
					AnalyzerTimeAccessType = (LicenseAnalyzerTimeAccessType) singleChildOrRef;
					return;
			}
		}
	}
}
