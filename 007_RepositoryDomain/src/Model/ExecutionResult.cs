/*
 * Holds one execution result record behind a single inner state object that every property reads
 * from; most setters first create that inner object when it is missing and swap an immutable one
 * for the result of its ToMutable before writing. ToImmutable builds a cache-bound snapshot that
 * stores Details and the navigational collections only as ID lists, and ToMutable and
 * GetCopyFromCache wrap inner objects in new outer instances. The copy methods differ in depth and
 * sharing: GetScalarCopy copies scalars and Details down to a depth, while GetFullCopy shares the
 * related lists. SyncRelatedCache keeps the detail back-references in the cache in step, and
 * Equals and GetHashCode compare the base part plus the non-standard scalar fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

namespace Repository.Domain.Model
{
	/// <summary>
	/// Exposed as a resource named ExecutionResult with all operations, and only the read, create,
	/// update and delete security actions are allowed on it.
	/// </summary>
	[DataContract(Name = "ExecutionResult")]
	[Resource(Name = "ExecutionResult", FullName = "ExecutionResult", Operations = Operations.All)]
	[AllowedSecurityActions((long)(SecurityActions.Read | SecurityActions.Create | SecurityActions.Update | SecurityActions.Delete))]
	
    public class ExecutionResult : AbstractRepositoryRootObject, ICopyable<ExecutionResult>, IValidatable<ExecutionResult>, IRebuildableEntity
	{
		
		/// <summary>
		/// All field values, the cache reference and the immutable flag live here, so several outer
		/// wrappers can point at one inner object (see GetCopyFromCache), and a setter can replace
		/// it when it is immutable.
		/// </summary>
		private InnerExecutionResult innerObj;

		/// <summary>
		/// Forwards to the inner object, so the cache travels with innerObj and not with this
		/// wrapper.
		/// </summary>
		private ICachedEntity _cache
		{
			get { return innerObj._cache; }
			set { innerObj._cache = value; }
		}

        /// <summary>
        /// Throws when the inner object is flagged immutable; the property setters do not call it
        /// and copy the inner object instead.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable) throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }

		[Key]
		[InCondensed]
		[StandardProperty]
		[DataMember(Name = "id")]
		public override System.Guid ID
		{
			get { return innerObj.ID; }
			// The same three steps recur in most setters: create the inner object if it is null,
			// replace an immutable one with its ToMutable result, then write; a write through this
			// wrapper therefore never goes to an inner object still flagged immutable.
			set { if (innerObj == null) innerObj = new InnerExecutionResult();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ID = value; }
		}

		[StandardProperty]
		[Required]
		[DataMember(Name = "createdDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime  CreatedDate
		{
			get { return innerObj.CreatedDate; }
			set { if (innerObj == null) innerObj = new InnerExecutionResult();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.CreatedDate = value; }
		}

		[StandardProperty]
		[Required]
		[DataMember(Name = "modifiedDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime  ModifiedDate
		{
			get { return innerObj.ModifiedDate; }
			set { if (innerObj == null) innerObj = new InnerExecutionResult();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ModifiedDate = value; }
		}

		[StandardProperty]
		[Required]
		[MaxLength]
		[DataMember(Name = "modifiedByUserName")]
		[DefaultValue("")]
		public override string  ModifiedByUserName
		{
			get { return innerObj.ModifiedByUserName; }
			set { if (innerObj == null) innerObj = new InnerExecutionResult();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ModifiedByUserName = value; }
		}

		/// <summary>
		/// Not set by the constructor, so it stays Guid.Empty until assigned; it is indexed, as is
		/// Status.
		/// </summary>
		[IsOptional]
		[Index]
		[DataMember(Name = "taskID")]
		public virtual System.Guid TaskID
		{
			get { return innerObj.TaskID; }
			set { if (innerObj == null) innerObj = new InnerExecutionResult();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.TaskID = value; }
		}

		[IsOptional]
		[DataMember(Name = "executionID")]
		public virtual System.Guid ExecutionID
		{
			get { return innerObj.ExecutionID; }
			set { if (innerObj == null) innerObj = new InnerExecutionResult();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ExecutionID = value; }
		}

		[IsOptional]
		[DataMember(Name = "appID")]
		public virtual System.Guid AppID
		{
			get { return innerObj.AppID; }
			set { if (innerObj == null) innerObj = new InnerExecutionResult();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.AppID = value; }
		}

		[IsOptional]
		[DataMember(Name = "executingNodeID")]
		public virtual System.Guid ExecutingNodeID
		{
			get { return innerObj.ExecutingNodeID; }
			set { if (innerObj == null) innerObj = new InnerExecutionResult();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ExecutingNodeID = value; }
		}

		[IsOptional]
		[InCondensed]
		[MaxLength]
		[DataMember(Name = "executingNodeName")]
		[DefaultValue("")]
		public virtual string  ExecutingNodeName
		{
			get { return innerObj.ExecutingNodeName; }
			set { if (innerObj == null) innerObj = new InnerExecutionResult();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ExecutingNodeName = value; }
		}

		[IsOptional]
		[Index]
		[InCondensed]
		[DataMember(Name = "status")]
		public virtual TaskExecutionStatus  Status
		{
			get { return innerObj.Status; }
			set { if (innerObj == null) innerObj = new InnerExecutionResult();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.Status = value; }
		}

		[IsOptional]
		[InCondensed]
		[DataMember(Name = "startTime")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public virtual DateTime  StartTime
		{
			get { return innerObj.StartTime; }
			set { if (innerObj == null) innerObj = new InnerExecutionResult();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.StartTime = value; }
		}

		[IsOptional]
		[InCondensed]
		[DataMember(Name = "stopTime")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public virtual DateTime  StopTime
		{
			get { return innerObj.StopTime; }
			set { if (innerObj == null) innerObj = new InnerExecutionResult();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.StopTime = value; }
		}

		[IsOptional]
		[InCondensed]
		[DataMember(Name = "duration")]
		public virtual int  Duration
		{
			get { return innerObj.Duration; }
			set { if (innerObj == null) innerObj = new InnerExecutionResult();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.Duration = value; }
		}

		[IsOptional]
		[InCondensed]
		[DataMember(Name = "fileReferenceID")]
		public virtual System.Guid FileReferenceID
		{
			get { return innerObj.FileReferenceID; }
			set { if (innerObj == null) innerObj = new InnerExecutionResult();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.FileReferenceID = value; }
		}

		/// <summary>
		/// Not mapped to storage, and its setter writes straight to innerObj with no null or
		/// immutable check; ToImmutable and GetPropertyValues leave it out, while Equals and
		/// GetHashCode include it.
		/// </summary>
		[IsOptional]
		[NotMapped]
		[InCondensed]
		[DataMember(Name = "scriptLogAvailable")]
		[DefaultValue(false)]
		public virtual bool  ScriptLogAvailable
		{
			get { return innerObj.ScriptLogAvailable; }
			set { innerObj.ScriptLogAvailable = value; }
		}

		/// <summary>
		/// Edits the inner ID list that the immutable form uses in place of the Details objects.
		/// </summary>
		public void DetailsIdsAddId(System.Guid id){
			innerObj.DetailsIdsAddId(id);
		}
		public void DetailsIdsDeleteId(System.Guid id){
			innerObj.DetailsIdsDeleteId(id);
		}

		/// <summary>
		/// Marked as a reference; GetScalarCopy follows it down to refDepth, and ToImmutable keeps
		/// only the IDs of its items.
		/// </summary>
		[Reference]
		[InCondensed]
		[IsOptional]
		[DataMember(Name = "details")]
		public virtual List<ExecutionResultDetail> Details
		{
			get { return innerObj.Details; }
			set { if (innerObj == null) innerObj = new InnerExecutionResult();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.Details = value; }
		}

		[IsOptional]
		[InCondensed]
		[MaxLength]
		[DataMember(Name = "scriptLogLocation")]
		[DefaultValue("")]
		public virtual string  ScriptLogLocation
		{
			get { return innerObj.ScriptLogLocation; }
			set { if (innerObj == null) innerObj = new InnerExecutionResult();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ScriptLogLocation = value; }
		}

		[IsOptional]
		[InCondensed]
		[DataMember(Name = "scriptLogSize")]
		[DefaultValue(-1)]
		public virtual long  ScriptLogSize
		{
			get { return innerObj.ScriptLogSize; }
			set { if (innerObj == null) innerObj = new InnerExecutionResult();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ScriptLogSize = value; }
		}
		
		/// <summary>
		/// Navigational collections like this one are never copied by GetScalarCopy, are shared by
		/// reference in GetFullCopy and CopyNavigationalProperties, and become ID lists in
		/// ToImmutable only when includeNavigational is true.
		/// </summary>
		[Navigational]
		public virtual List<ExecutionSession> ExecutionSessions
		{
			get { return innerObj.ExecutionSessions; }
			set { if (innerObj == null) innerObj = new InnerExecutionResult();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ExecutionSessions = value; }
		}

		/// <summary>
		/// Edits the inner ID list kept for ExecutionSessions in the immutable form; the three
		/// methods pairs below do the same for their own collections.
		/// </summary>
		public void ExecutionSessionsIdsAddId(System.Guid id){
			innerObj.ExecutionSessionsIdsAddId(id);
		}
		public void ExecutionSessionsIdsDeleteId(System.Guid id){
			innerObj.ExecutionSessionsIdsDeleteId(id);
		}
		
		[Navigational]
		public virtual List<ExternalProgramTaskOperational> ExternalProgramTaskOperationals
		{
			get { return innerObj.ExternalProgramTaskOperationals; }
			set { if (innerObj == null) innerObj = new InnerExecutionResult();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ExternalProgramTaskOperationals = value; }
		}

		public void ExternalProgramTaskOperationalsIdsAddId(System.Guid id){
			innerObj.ExternalProgramTaskOperationalsIdsAddId(id);
		}
		public void ExternalProgramTaskOperationalsIdsDeleteId(System.Guid id){
			innerObj.ExternalProgramTaskOperationalsIdsDeleteId(id);
		}
		
		[Navigational]
		public virtual List<ReloadTaskOperational> ReloadTaskOperationals
		{
			get { return innerObj.ReloadTaskOperationals; }
			set { if (innerObj == null) innerObj = new InnerExecutionResult();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ReloadTaskOperationals = value; }
		}

		public void ReloadTaskOperationalsIdsAddId(System.Guid id){
			innerObj.ReloadTaskOperationalsIdsAddId(id);
		}
		public void ReloadTaskOperationalsIdsDeleteId(System.Guid id){
			innerObj.ReloadTaskOperationalsIdsDeleteId(id);
		}
		
		[Navigational]
		public virtual List<UserSyncTaskOperational> UserSyncTaskOperationals
		{
			get { return innerObj.UserSyncTaskOperationals; }
			set { if (innerObj == null) innerObj = new InnerExecutionResult();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.UserSyncTaskOperationals = value; }
		}

		public void UserSyncTaskOperationalsIdsAddId(System.Guid id){
			innerObj.UserSyncTaskOperationalsIdsAddId(id);
		}
		public void UserSyncTaskOperationalsIdsDeleteId(System.Guid id){
			innerObj.UserSyncTaskOperationalsIdsDeleteId(id);
		}

		/// <summary>
		/// Values go through the property setters after innerObj exists, so none of them hits the
		/// null branch; the Guid, Status and Duration fields keep their type defaults.
		/// </summary>
		public ExecutionResult()
		{
			innerObj = new InnerExecutionResult();
			
			ID = default(System.Guid);
			CreatedDate = DateTimeUtilities.SQLMinValue;
			
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			
			ModifiedByUserName = "";
			
			ExecutingNodeName = "";
			
			StartTime = DateTimeUtilities.SQLMinValue;
			
			StopTime = DateTimeUtilities.SQLMinValue;
			
			ScriptLogAvailable = false;
			Details = new List<ExecutionResultDetail>();
			
			ScriptLogLocation = "";
			
			ScriptLogSize = -1;
			ExecutionSessions = new List<ExecutionSession>();
			ExternalProgramTaskOperationals = new List<ExternalProgramTaskOperational>();
			ReloadTaskOperationals = new List<ReloadTaskOperational>();
			UserSyncTaskOperationals = new List<UserSyncTaskOperational>();
		}

		/// <summary>
		/// Runs the bool constructor with no extra detail, then lets Copy fill this instance from
		/// the given repository object.
		/// </summary>
		public ExecutionResult(IRepositoryObject repositoryObject)
			: this(false)
		{
			Copy(repositoryObject, this);
		}
		
		/// <summary>
		/// Runs the parameterless constructor first, then Init, which does nothing in this class;
		/// with populateExtensively one blank ExecutionResultDetail is added, so Details has
		/// exactly one item.
		/// </summary>
		public ExecutionResult(bool populateExtensively) : this()
		{
			Init(false);
			
			if (populateExtensively)
			{
				Details.Add(new ExecutionResultDetail());
			}
		}
		
		/// <summary>
		/// Writes into this instance by passing it as the target; true for includeRefsAndChildren
		/// gives depth -1, which never counts down to zero, so Details are copied at every level.
		/// </summary>
		public void CopyFrom(ExecutionResult source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties,
			 	includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}

		/// <summary>
		/// Turns the flag into depths: false gives 0 and 0, so Details come back empty; true gives
		/// -1 and -1, with no limit.
		/// </summary>
		public ExecutionResult GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		public ExecutionResult GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}

		/// <summary>
		/// Shared worker for every scalar copy; the ModelInstanceCache is handed down to each
		/// nested detail copy so all levels use the same one.
		/// </summary>
		internal ExecutionResult GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, ExecutionResult target = null)
		{
			// With a target, the fields of that existing object are overwritten, which is how
			// CopyFrom fills this instance.
			var output = target ?? new ExecutionResult();

			// ID, dates and user name are copied only on request, so by default the copy keeps the
			// values from the constructor or from the target.
			if (includeStandardProperties)
			{
				
				output.ID = ID;
				
				output.CreatedDate = CreatedDate;
				
				output.ModifiedDate = ModifiedDate;
				
				output.ModifiedByUserName = ModifiedByUserName;
			}
			
			output.TaskID = TaskID;
			
			output.ExecutionID = ExecutionID;
			
			output.AppID = AppID;
			
			output.ExecutingNodeID = ExecutingNodeID;
			
			output.ExecutingNodeName = ExecutingNodeName;
			
			output.Status = Status;
			
			output.StartTime = StartTime;
			
			output.StopTime = StopTime;
			
			output.Duration = Duration;
			
			output.FileReferenceID = FileReferenceID;
			
			output.ScriptLogAvailable = ScriptLogAvailable;
			
			output.ScriptLogLocation = ScriptLogLocation;
			
			output.ScriptLogSize = ScriptLogSize;
			
			// refDepth 0 or null Details both give a new empty list; otherwise each detail is
			// copied through instanceCache with refDepth lowered by one, so refDepth 2 copies
			// details and lets each detail's copy follow its own references with depth 1, while
			// childDepth passes down unchanged.
			output.Details = (refDepth == 0 ? null : Details?.Select(src => 
					instanceCache.GetOrAdd(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)))
				.ToList()) ?? new List<ExecutionResultDetail>();
			
			// The navigational lists are always reset to new empty lists, so a scalar copy never
			// carries sessions or task operationals.
			output.ExecutionSessions = new List<ExecutionSession>();
			output.ExternalProgramTaskOperationals = new List<ExternalProgramTaskOperational>();
			output.ReloadTaskOperationals = new List<ReloadTaskOperational>();
			output.UserSyncTaskOperationals = new List<UserSyncTaskOperational>();

			return output;
		}
		
		/// <summary>
		/// Copies every field and Privileges, but the related items are not cloned: the detail
		/// objects and the navigational list instances are the same ones this object holds.
		/// </summary>
		public ExecutionResult GetFullCopy()
		{
			var output = new ExecutionResult
            {
                ID = ID,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ModifiedByUserName = ModifiedByUserName,
                TaskID = TaskID,
                ExecutionID = ExecutionID,
                AppID = AppID,
                ExecutingNodeID = ExecutingNodeID,
                ExecutingNodeName = ExecutingNodeName,
                Status = Status,
                StartTime = StartTime,
                StopTime = StopTime,
                Duration = Duration,
                FileReferenceID = FileReferenceID,
                ScriptLogAvailable = ScriptLogAvailable
            };
			// Details goes into the new list made by the constructor, so the list is new but its
			// items are the same detail objects.
			output.Details.AddRange(Details);
			output.ScriptLogLocation = ScriptLogLocation;
			output.ScriptLogSize = ScriptLogSize;
			// These four assignments share the very same list objects, so adding to one copy's
			// list shows in the other.
			output.ExecutionSessions = ExecutionSessions;
			output.ExternalProgramTaskOperationals = ExternalProgramTaskOperationals;
			output.ReloadTaskOperationals = ReloadTaskOperationals;
			output.UserSyncTaskOperationals = UserSyncTaskOperationals;
			output.Privileges = Privileges;

			return output;
		}

		
		/// <summary>
		/// Returns this unchanged when already immutable, and throws when neither the argument nor
		/// the existing inner object holds a cache; a given cache wins over the existing one.
		/// </summary>
		public ExecutionResult ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			if (innerObj.Immutable) return this;
			if (cache == null && _cache == null) throw InMemoryMissingCacheObjectException("ExecutionResult");
			// The constructor's inner object is replaced at once, so the snapshot starts from a
			// blank inner object that holds only the chosen cache.
			var output = new ExecutionResult();
			output.innerObj = new InnerExecutionResult();
			output.innerObj._cache = cache ?? _cache;
			// The standard fields go through the setters, which write straight through because
			// output's inner object is not flagged immutable yet; the remaining fields are written
			// to innerObj directly.
			output.ID = ID;
			output.CreatedDate = CreatedDate;
			output.ModifiedDate = ModifiedDate;
			output.ModifiedByUserName = ModifiedByUserName;
			output.innerObj.TaskID = TaskID;
			output.innerObj.ExecutionID = ExecutionID;
			output.innerObj.AppID = AppID;
			output.innerObj.ExecutingNodeID = ExecutingNodeID;
			output.innerObj.ExecutingNodeName = ExecutingNodeName;
			output.innerObj.Status = Status;
			output.innerObj.StartTime = StartTime;
			output.innerObj.StopTime = StopTime;
			output.innerObj.Duration = Duration;
			output.innerObj.FileReferenceID = FileReferenceID;
			// Details is kept only as IDs; a null Details list leaves this ID list empty.
			output.innerObj.DetailsIds = new List<System.Guid>();
			if (!innerObj.Immutable)
			{
				if (Details != null)
				{
					output.innerObj.DetailsIds.AddRange(Details.Select(x => x.ID));
				}
			} else {
				output.innerObj.DetailsIds.AddRange(innerObj.DetailsIds);
			}
			output.innerObj.ScriptLogLocation = ScriptLogLocation;
			output.innerObj.ScriptLogSize = ScriptLogSize;     
			output.innerObj.ExecutionSessionsIds = new List<System.Guid>();
			output.innerObj.ExternalProgramTaskOperationalsIds = new List<System.Guid>();
			output.innerObj.ReloadTaskOperationalsIds = new List<System.Guid>();
			output.innerObj.UserSyncTaskOperationalsIds = new List<System.Guid>();
			// With includeNavigational false, the four navigational ID lists stay empty in the
			// snapshot.
			if (includeNavigational)
			{
				if (!innerObj.Immutable)
				{
					if (ExecutionSessions != null)
					{
						output.innerObj.ExecutionSessionsIds.AddRange(ExecutionSessions.Select(x=>x.ID));
					}
				} else {
					output.innerObj.ExecutionSessionsIds.AddRange(innerObj.ExecutionSessionsIds);
				}
				if (!innerObj.Immutable)
				{
					if (ExternalProgramTaskOperationals != null)
					{
						output.innerObj.ExternalProgramTaskOperationalsIds.AddRange(ExternalProgramTaskOperationals.Select(x=>x.ID));
					}
				} else {
					output.innerObj.ExternalProgramTaskOperationalsIds.AddRange(innerObj.ExternalProgramTaskOperationalsIds);
				}
				if (!innerObj.Immutable)
				{
					if (ReloadTaskOperationals != null)
					{
						output.innerObj.ReloadTaskOperationalsIds.AddRange(ReloadTaskOperationals.Select(x=>x.ID));
					}
				} else {
					output.innerObj.ReloadTaskOperationalsIds.AddRange(innerObj.ReloadTaskOperationalsIds);
				}
				if (!innerObj.Immutable)
				{
					if (UserSyncTaskOperationals != null)
					{
						output.innerObj.UserSyncTaskOperationalsIds.AddRange(UserSyncTaskOperationals.Select(x=>x.ID));
					}
				} else {
					output.innerObj.UserSyncTaskOperationalsIds.AddRange(innerObj.UserSyncTaskOperationalsIds);
				}
			}
			// Set last, because the setters used above would have replaced an inner object already
			// flagged immutable.
			output.innerObj.Immutable = true;   

			return output;
		}
		
		/// <summary>
		/// A mutable object comes back as itself; otherwise a new wrapper holds the inner object's
		/// ToMutable result, and the original snapshot is left as it was.
		/// </summary>
		public ExecutionResult ToMutable()
		{
			if (!innerObj.Immutable) return this;
			return new ExecutionResult() {innerObj = innerObj.ToMutable()};
		}

		/// <summary>
		/// The new wrapper shares this inner object; if it is immutable, its first setter call
		/// gives that wrapper its own mutable copy, but if it is mutable, writes show through both
		/// wrappers.
		/// </summary>
		public ExecutionResult GetCopyFromCache()
		{
			return new ExecutionResult{innerObj = innerObj};
		}
		
		/// <summary>
		/// Null does nothing; any other type than ExecutionResult fails the cast with an
		/// InvalidCastException, and the four lists are shared by reference, not copied.
		/// </summary>
		public void CopyNavigationalProperties(object source)
		{
			if (source != null)
			{
				var sourceObj = (ExecutionResult)source;
				ExecutionSessions = sourceObj.ExecutionSessions;
				ExternalProgramTaskOperationals = sourceObj.ExternalProgramTaskOperationals;
				ReloadTaskOperationals = sourceObj.ReloadTaskOperationals;
				UserSyncTaskOperationals = sourceObj.UserSyncTaskOperationals;
			}
		}

		/// <summary>
		/// Needs an immutable object with a cache; for each detail ID that the cache resolves, Add
		/// adds this ID to the detail's ExecutionResults ID list and Delete removes it, while IDs
		/// not in the cache and other action types are skipped.
		/// </summary>
		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			if (!innerObj.Immutable)
			{
				throw new Exception("Invalid operation. SyncRelatedCache for ExecutionResult is only for cached objects.");
			}

			if (_cache == null)
			{
				throw new Exception("Object not in cache.");
			}

			{
				foreach (var detailsIdsCacheObj in innerObj.DetailsIds.Select(id => _cache.Get<ExecutionResultDetail>(id)).Where(detailsIdsCacheObj => detailsIdsCacheObj != null))
				{
					if (syncActionType == SyncActionType.Add)
					{
						detailsIdsCacheObj.ExecutionResultsIdsAddId(ID);
					}
					else if (syncActionType == SyncActionType.Delete)
					{
						detailsIdsCacheObj.ExecutionResultsIdsDeleteId(ID);
					}
				}
			}

		}

		/// <summary>
		/// Does nothing for this entity.
		/// </summary>
		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
		{
		}

		/// <summary>
		/// Returns Guid.Empty for any property name, as GetSingleReferenceID does.
		/// </summary>
		public override System.Guid GetRelatedObjectID(string propertyName)
		{
			return new System.Guid();
		}

		
		/// <summary>
		/// No related entities are listed for security checks, so the list is always empty.
		/// </summary>
		public override List<Tuple<Type, System.Guid>> GetSecurityRelatedEntities()
		{
			var output = new List<Tuple<Type, System.Guid>>();

			return output;
		}
		
		/// <summary>
		/// Builds a name-to-string map: dates use a four-digit year, month, day, a literal T,
		/// hours, minutes, seconds and six fractional digits, and null strings become empty;
		/// Status, ScriptLogAvailable and all related lists are left out.
		/// </summary>
		public override IDictionary<string, string> GetPropertyValues()
		{
			var output = new Dictionary<string, string>();
			
			output.Add("ID", ID.ToString());
			
			output.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			
			output.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			
			output.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
			
			output.Add("TaskID", TaskID.ToString() );
			
			output.Add("ExecutionID", ExecutionID.ToString() );
			
			output.Add("AppID", AppID.ToString() );
			
			output.Add("ExecutingNodeID", ExecutingNodeID.ToString() );
			
			output.Add("ExecutingNodeName", ExecutingNodeName ?? string.Empty);
			
			output.Add("StartTime", StartTime.ToString("yyyyMMddTHHmmss.ffffff"));
			
			output.Add("StopTime", StopTime.ToString("yyyyMMddTHHmmss.ffffff"));
			
			output.Add("Duration", Duration.ToString());
			
			output.Add("FileReferenceID", FileReferenceID.ToString() );
			
			output.Add("ScriptLogLocation", ScriptLogLocation ?? string.Empty);
			
			output.Add("ScriptLogSize", ScriptLogSize.ToString());
			

			return output;
		}

		public override System.Guid GetSingleReferenceID(string referenceName)
		{
			return new System.Guid();
		}

		/// <summary>
		/// Intentionally empty; the bool constructor calls it with false.
		/// </summary>
		public override void Init(bool initOptional) 
		{ 
		}
		
		/// <summary>
		/// Null or a non-ExecutionResult gives false; otherwise base.Equals must hold, then each
		/// scalar field from TaskID to ScriptLogSize is compared in turn, with two null strings
		/// counting as equal, and the related lists are not compared.
		/// </summary>
		public override bool Equals(object obj)
		{
			var output = obj as ExecutionResult;
			if (output != null)
			{
				var baseEquals = base.Equals(output);
				if (baseEquals)
				{
					var taskIDEquals = TaskID.Equals(output.TaskID);;
					if (taskIDEquals)
					{
						var executionIDEquals = ExecutionID.Equals(output.ExecutionID);;
						if (executionIDEquals)
						{
							var appIDEquals = AppID.Equals(output.AppID);;
							if (appIDEquals)
							{
								var executingNodeIDEquals = ExecutingNodeID.Equals(output.ExecutingNodeID);;
								if (executingNodeIDEquals)
								{
									var executingNodeNameEquals = (ExecutingNodeName == null && output.ExecutingNodeName == null)
											 || (ExecutingNodeName != null && ExecutingNodeName.Equals(output.ExecutingNodeName));;
									if (executingNodeNameEquals)
									{
										var statusEquals = Status.Equals(output.Status);;
										if (statusEquals)
										{
											var startTimeEquals = StartTime.Equals(output.StartTime);;
											if (startTimeEquals)
											{
												var stopTimeEquals = StopTime.Equals(output.StopTime);;
												if (stopTimeEquals)
												{
													var durationEquals = Duration.Equals(output.Duration);;
													if (durationEquals)
													{
														var fileReferenceIDEquals = FileReferenceID.Equals(output.FileReferenceID);;
														if (fileReferenceIDEquals)
														{
															var scriptLogAvailableEquals = ScriptLogAvailable.Equals(output.ScriptLogAvailable);;
															if (scriptLogAvailableEquals)
															{
																var scriptLogLocationEquals = (ScriptLogLocation == null && output.ScriptLogLocation == null)
																		 || (ScriptLogLocation != null && ScriptLogLocation.Equals(output.ScriptLogLocation));;
																if (scriptLogLocationEquals)
																{
																	var scriptLogSizeEquals = ScriptLogSize.Equals(output.ScriptLogSize);;
																	if (scriptLogSizeEquals)
																	{
																		return true;
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Multiplication binds tighter than XOR, so each field hash is multiplied by 397 on its
		/// own and all are XORed together with the base hash; since every term uses the same
		/// factor, swapping the values of TaskID and ExecutionID leaves the result unchanged, and
		/// equal objects by Equals get equal hashes.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode()
					 ^ TaskID.GetHashCode() * 397
					 ^ ExecutionID.GetHashCode() * 397
					 ^ AppID.GetHashCode() * 397
					 ^ ExecutingNodeID.GetHashCode() * 397
					 ^ (ExecutingNodeName != null ? ExecutingNodeName.GetHashCode() : 0) * 397
					 ^ Status.GetHashCode() * 397
					 ^ StartTime.GetHashCode() * 397
					 ^ StopTime.GetHashCode() * 397
					 ^ Duration.GetHashCode() * 397
					 ^ FileReferenceID.GetHashCode() * 397
					 ^ ScriptLogAvailable.GetHashCode() * 397
					 ^ (ScriptLogLocation != null ? ScriptLogLocation.GetHashCode() : 0) * 397
					 ^ ScriptLogSize.GetHashCode() * 397;
		}
		
		/// <summary>
		/// A null validator throws ArgumentNullException; otherwise the result and the broken rules
		/// come from validator.IsValid for the given operation.
		/// </summary>
		public bool Validate(IValidator<ExecutionResult> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			if (validator == null) throw new ArgumentNullException("validator");
			return validator.IsValid(this, operation, out brokenRules);
		}

		/// <summary>
		/// Identify, ModifyDate and ModifyUserName here only call the base implementation.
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
		/// Intentionally empty, so rebuilding never sets a single child or reference on this
		/// entity.
		/// </summary>
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
		}	
	}
}
