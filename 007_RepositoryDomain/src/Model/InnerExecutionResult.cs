/*
 * Holds one execution result record that works in two modes, switched by the public Immutable
 * flag. While mutable, properties read and write plain backing fields. While immutable, the
 * guarded setters throw the exception built by the base class's InMemorySetException, and the four
 * entity-list getters plus Details ignore their backing lists; instead they resolve entities
 * through the shared _cache from the matching Ids lists. The AddId and DeleteId helpers maintain
 * those Ids lists under a lock on each list, the same lock the getters take. ToMutable turns an
 * immutable instance into an editable copy, so a cached result must pass through it before it can
 * be changed.
 */
namespace Repository.Domain.Model
{
    using System;
    using System.Collections.Generic;
    using Garvovex.Sense.ExtendedFramework;
    using global::Repository.Domain.Model.Interfaces;

    /// <summary>
    /// The fields are public and have no Immutable check, so writing a field directly changes even
    /// an immutable instance. Only the properties enforce the mode.
    /// </summary>
    public class InnerExecutionResult : AbstractRepositoryRootObject
    {
        /// <summary>
        /// False by default, so a freshly constructed instance accepts every setter. Nothing in
        /// this class sets it to true.
        /// </summary>
        public bool Immutable;
        /// <summary>
        /// Used only in immutable mode to turn Ids lists into entity lists. ToMutable hands the
        /// same reference to the copy.
        /// </summary>
        public ICachedEntity _cache;
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        public Guid _taskID;
        public Guid _executionID;
        public Guid _appID;
        public Guid _executingNodeID;
        public string _executingNodeName;
        public TaskExecutionStatus _status;
        public DateTime _startTime;
        public DateTime _stopTime;
        public int _duration;
        public Guid _fileReferenceID;
        public bool _scriptLogAvailable;
        /// <summary>
        /// Ids that the Details getter resolves through _cache in immutable mode. The list object
        /// is also the lock for that read and for DetailsIdsAddId and DetailsIdsDeleteId, so it
        /// must be assigned before any of them run. The constructor does not assign it.
        /// </summary>
        public IList<Guid> DetailsIds;
        /// <summary>
        /// Backing list used in mutable mode. The constructor sets it to an empty list, unlike the
        /// other four entity lists, which start null.
        /// </summary>
        public List<ExecutionResultDetail> _details;
        public string _scriptLogLocation;
        public long _scriptLogSize;
        public List<ExecutionSession> _ExecutionSessions;
        public IList<Guid> ExecutionSessionsIds;
        public List<ExternalProgramTaskOperational> _ExternalProgramTaskOperationals;
        public IList<Guid> ExternalProgramTaskOperationalsIds;
        public List<ReloadTaskOperational> _ReloadTaskOperationals;
        public IList<Guid> ReloadTaskOperationalsIds;
        public List<UserSyncTaskOperational> _UserSyncTaskOperationals;
        public IList<Guid> UserSyncTaskOperationalsIds;

        /// <summary>
        /// The constructor's new Guid() means this reads Guid.Empty until it is assigned.
        /// </summary>
        public override Guid ID
        {
            get { return _id; }
            set
            {
                // Pattern repeated by each guarded setter below. In immutable mode the write is
                // rejected by throwing what InMemorySetException returns, naming the entity and
                // the field, and the field stays unchanged.
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResult", "id");
                this._id = value;
            }
        }

        public override DateTime CreatedDate
        {
            get { return _createdDate; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResult", "createdDate");
                this._createdDate = value;
            }
        }

        public override DateTime ModifiedDate
        {
            get { return _modifiedDate; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResult", "modifiedDate");
                this._modifiedDate = value;
            }
        }

        public override string ModifiedByUserName
        {
            get { return _modifiedByUserName; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResult", "modifiedByUserName");
                this._modifiedByUserName = value;
            }
        }

        public virtual Guid TaskID
        {
            get { return _taskID; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResult", "taskID");
                this._taskID = value;
            }
        }

        public virtual Guid ExecutionID
        {
            get { return _executionID; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResult", "executionID");
                this._executionID = value;
            }
        }

        public virtual Guid AppID
        {
            get { return _appID; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResult", "appID");
                this._appID = value;
            }
        }

        public virtual Guid ExecutingNodeID
        {
            get { return _executingNodeID; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResult", "executingNodeID");
                this._executingNodeID = value;
            }
        }

        public virtual string ExecutingNodeName
        {
            get { return _executingNodeName; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResult", "executingNodeName");
                this._executingNodeName = value;
            }
        }

        public virtual TaskExecutionStatus Status
        {
            get { return _status; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResult", "status");
                this._status = value;
            }
        }

        public virtual DateTime StartTime
        {
            get { return _startTime; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResult", "startTime");
                this._startTime = value;
            }
        }

        public virtual DateTime StopTime
        {
            get { return _stopTime; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResult", "stopTime");
                this._stopTime = value;
            }
        }

        public virtual int Duration
        {
            get { return _duration; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResult", "duration");
                this._duration = value;
            }
        }

        public virtual Guid FileReferenceID
        {
            get { return _fileReferenceID; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResult", "fileReferenceID");
                this._fileReferenceID = value;
            }
        }

        /// <summary>
        /// Unlike the other scalar properties, this setter has no Immutable check, so it writes the
        /// field in either mode.
        /// </summary>
        public virtual bool ScriptLogAvailable
        {
            get { return _scriptLogAvailable; }
            set { _scriptLogAvailable = value; }
        }

        /// <summary>
        /// Adds the id only if it is absent, keeping DetailsIds free of duplicates: adding the same
        /// Guid twice leaves one entry. The lock on the list serializes this with
        /// DetailsIdsDeleteId and with the Details getter's cache read.
        /// </summary>
        public void DetailsIdsAddId(Guid id)
        {
            lock (DetailsIds)
            {
                if (!DetailsIds.Contains(id))
                    DetailsIds.Add(id);
            }
        }

        /// <summary>
        /// Removes the id if it is present. Because the add helper never stores duplicates, one
        /// Remove clears it. An absent id changes nothing.
        /// </summary>
        public void DetailsIdsDeleteId(Guid id)
        {
            lock (DetailsIds)
            {
                if (DetailsIds.Contains(id))
                    DetailsIds.Remove(id);
            }
        }

        /// <summary>
        /// In mutable mode this returns the backing list itself, so callers that add to it change
        /// this instance. In immutable mode _details is ignored and a list is built from _cache for
        /// the ids in DetailsIds. The cache is asked again on every read, under the same lock the
        /// add and delete helpers use.
        /// </summary>
        public virtual List<ExecutionResultDetail> Details
        {
            get
            {
                if (!this.Immutable)
                    return this._details;

                List<ExecutionResultDetail> retVal;
                lock (DetailsIds)
                {
                    retVal = this._cache.Get<ExecutionResultDetail>(DetailsIds);
                }
                return retVal;
            }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResult", "details");
                this._details = value;
            }
        }

        public virtual string ScriptLogLocation
        {
            get { return _scriptLogLocation; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResult", "scriptLogLocation");
                this._scriptLogLocation = value;
            }
        }

        public virtual long ScriptLogSize
        {
            get { return _scriptLogSize; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResult", "scriptLogSize");
                this._scriptLogSize = value;
            }
        }

        /// <summary>
        /// Same two-mode scheme as Details, keyed by ExecutionSessionsIds. The mutable backing list
        /// starts null.
        /// </summary>
        public virtual List<ExecutionSession> ExecutionSessions
        {
            get
            {
                if (!this.Immutable)
                    return this._ExecutionSessions;

                List<ExecutionSession> retVal;
                lock (ExecutionSessionsIds)
                {
                    retVal = this._cache.Get<ExecutionSession>(ExecutionSessionsIds);
                }
                return retVal;
            }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResult", "ExecutionSessions");
                this._ExecutionSessions = value;
            }
        }

        /// <summary>
        /// Same add-if-absent rule and lock as DetailsIdsAddId, applied to ExecutionSessionsIds.
        /// </summary>
        public void ExecutionSessionsIdsAddId(Guid id)
        {
            lock (ExecutionSessionsIds)
            {
                if (!ExecutionSessionsIds.Contains(id))
                    ExecutionSessionsIds.Add(id);
            }
        }

        /// <summary>
        /// Removes the id only if it is present, under the lock the getter shares.
        /// </summary>
        public void ExecutionSessionsIdsDeleteId(Guid id)
        {
            lock (ExecutionSessionsIds)
            {
                if (ExecutionSessionsIds.Contains(id))
                    ExecutionSessionsIds.Remove(id);
            }
        }

        /// <summary>
        /// Same two-mode scheme, keyed by ExternalProgramTaskOperationalsIds. The mutable backing
        /// list starts null.
        /// </summary>
        public virtual List<ExternalProgramTaskOperational> ExternalProgramTaskOperationals
        {
            get
            {
                if (!this.Immutable)
                    return this._ExternalProgramTaskOperationals;

                List<ExternalProgramTaskOperational> retVal;
                lock (ExternalProgramTaskOperationalsIds)
                {
                    retVal = this._cache.Get<ExternalProgramTaskOperational>(ExternalProgramTaskOperationalsIds);
                }
                return retVal;
            }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResult", "ExternalProgramTaskOperationals");
                this._ExternalProgramTaskOperationals = value;
            }
        }

        /// <summary>
        /// Add-if-absent under the list's own lock, so the list holds no duplicates.
        /// </summary>
        public void ExternalProgramTaskOperationalsIdsAddId(Guid id)
        {
            lock (ExternalProgramTaskOperationalsIds)
            {
                if (!ExternalProgramTaskOperationalsIds.Contains(id))
                    ExternalProgramTaskOperationalsIds.Add(id);
            }
        }

        public void ExternalProgramTaskOperationalsIdsDeleteId(Guid id)
        {
            lock (ExternalProgramTaskOperationalsIds)
            {
                if (ExternalProgramTaskOperationalsIds.Contains(id))
                    ExternalProgramTaskOperationalsIds.Remove(id);
            }
        }

        /// <summary>
        /// Same two-mode scheme, keyed by ReloadTaskOperationalsIds. The mutable backing list
        /// starts null.
        /// </summary>
        public virtual List<ReloadTaskOperational> ReloadTaskOperationals
        {
            get
            {
                if (!this.Immutable)
                    return this._ReloadTaskOperationals;

                List<ReloadTaskOperational> retVal;
                lock (ReloadTaskOperationalsIds)
                {
                    retVal = this._cache.Get<ReloadTaskOperational>(ReloadTaskOperationalsIds);
                }
                return retVal;
            }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResult", "ReloadTaskOperationals");
                this._ReloadTaskOperationals = value;
            }
        }

        /// <summary>
        /// Add-if-absent under the list's own lock, so the list holds no duplicates.
        /// </summary>
        public void ReloadTaskOperationalsIdsAddId(Guid id)
        {
            lock (ReloadTaskOperationalsIds)
            {
                if (!ReloadTaskOperationalsIds.Contains(id))
                    ReloadTaskOperationalsIds.Add(id);
            }
        }

        public void ReloadTaskOperationalsIdsDeleteId(Guid id)
        {
            lock (ReloadTaskOperationalsIds)
            {
                if (ReloadTaskOperationalsIds.Contains(id))
                    ReloadTaskOperationalsIds.Remove(id);
            }
        }

        /// <summary>
        /// Same two-mode scheme, keyed by UserSyncTaskOperationalsIds. The mutable backing list
        /// starts null.
        /// </summary>
        public virtual List<UserSyncTaskOperational> UserSyncTaskOperationals
        {
            get
            {
                if (!this.Immutable)
                    return this._UserSyncTaskOperationals;

                List<UserSyncTaskOperational> retVal;
                lock (UserSyncTaskOperationalsIds)
                {
                    retVal = this._cache.Get<UserSyncTaskOperational>(UserSyncTaskOperationalsIds);
                }
                return retVal;
            }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResult", "UserSyncTaskOperationals");
                this._UserSyncTaskOperationals = value;
            }
        }

        /// <summary>
        /// Add-if-absent under the list's own lock. The matching delete helper below ignores absent
        /// ids.
        /// </summary>
        public void UserSyncTaskOperationalsIdsAddId(Guid id)
        {
            lock (UserSyncTaskOperationalsIds)
            {
                if (!UserSyncTaskOperationalsIds.Contains(id))
                    UserSyncTaskOperationalsIds.Add(id);
            }
        }

        public void UserSyncTaskOperationalsIdsDeleteId(Guid id)
        {
            lock (UserSyncTaskOperationalsIds)
            {
                if (UserSyncTaskOperationalsIds.Contains(id))
                    UserSyncTaskOperationalsIds.Remove(id);
            }
        }

        /// <summary>
        /// Sets defaults for a new mutable instance: a Guid.Empty id, DateTimeUtilities.SQLMinValue
        /// for every date, empty strings, no script log, an empty details list and a script log
        /// size of -1. The Ids lists, _cache and the other four entity lists are left unassigned.
        /// </summary>
        public InnerExecutionResult() : base() 
        {
            _id = new Guid();
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _executingNodeName = "";
            _startTime = DateTimeUtilities.SQLMinValue;
            _stopTime = DateTimeUtilities.SQLMinValue;
            _scriptLogAvailable = false;
            _details = new List<ExecutionResultDetail>();
            _scriptLogLocation = "";
            _scriptLogSize = -1;
        }

        /// <summary>
        /// Returns this unchanged when the instance is already mutable. Otherwise it builds a new
        /// instance, which starts mutable, so every setter call below succeeds. Reads from this
        /// instance go through its immutable getters, so entity lists come from _cache via the Ids
        /// lists.
        /// </summary>
        public InnerExecutionResult ToMutable()
        {
            if (!this.Immutable) return this;

            InnerExecutionResult retVal = new InnerExecutionResult();
            // Shares the cache by reference rather than copying it.
            retVal._cache = this._cache;
            retVal.ID = this.ID;
            retVal.CreatedDate = this.CreatedDate;
            retVal.ModifiedDate = this.ModifiedDate;
            retVal.ModifiedByUserName = this.ModifiedByUserName;
            retVal.TaskID = this.TaskID;
            retVal.ExecutionID = this.ExecutionID;
            retVal.AppID = this.AppID;
            retVal.ExecutingNodeID = this.ExecutingNodeID;
            retVal.ExecutingNodeName = this.ExecutingNodeName;
            retVal.Status = this.Status;
            retVal.StartTime = this.StartTime;
            retVal.StopTime = this.StopTime;
            retVal.Duration = this.Duration;
            retVal.FileReferenceID = this.FileReferenceID;
            retVal.ScriptLogAvailable = this.ScriptLogAvailable;

            // Details is the only collection copied item by item. Each cached detail is converted
            // with its own ToMutable and added to the copy's list, which the constructor created
            // empty. For example, if the cache returns two details for DetailsIds, the copy gets
            // two converted entries.
            foreach (ExecutionResultDetail item in this.Details)
                retVal.Details.Add(item.ToMutable());

            retVal.ScriptLogLocation = this.ScriptLogLocation;
            retVal.ScriptLogSize = this.ScriptLogSize;
            // These four lists are assigned exactly as the cache lookup returns them, with their
            // items unconverted. The copy's Ids lists are not filled.
            retVal.ExecutionSessions = this.ExecutionSessions;
            retVal.ExternalProgramTaskOperationals = this.ExternalProgramTaskOperationals;
            retVal.ReloadTaskOperationals = this.ReloadTaskOperationals;
            retVal.UserSyncTaskOperationals = this.UserSyncTaskOperationals;
            retVal.Privileges = this.Privileges;
            // The copy is already mutable from construction. This line states the result
            // explicitly.
            retVal.Immutable = false;
            return retVal;
        }

        /// <summary>
        /// Returns Guid.Empty for every property name.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return System.Guid.Empty;
        }

        /// <summary>
        /// Reports no security-related entities, returning a new empty list on each call.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }
    }
}
