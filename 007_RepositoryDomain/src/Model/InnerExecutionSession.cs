/*
 * Holds one execution session: abort time, abort reason, retry count and user, plus links to six
 * related entities (executing node, execution result, app, and one task of each of three kinds).
 * It uses the two-mode scheme governed by Immutable. Mutable instances read and write object
 * fields directly. Immutable ones reject writes through guarded setters and resolve each reference
 * from _cache by its id field. The id fields and their SetId helpers are separate from the object
 * properties, so changing one never updates the other. ToMutable builds an editable copy that
 * holds mutable copies of the related entities.
 */
namespace Repository.Domain.Model
{
    using System;
    using System.Collections.Generic;
    using Garvovex.Sense.ExtendedFramework;
    using global::Repository.Domain.Model.Interfaces;

    public class InnerExecutionSession : AbstractRepositoryRootObject
    {
        public bool Immutable;
        public ICachedEntity _cache;
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        /// <summary>
        /// Key the ExecutingNode getter uses in immutable mode. As a public field it can be written
        /// even while the instance is immutable.
        /// </summary>
        public Guid ExecutingNodeId;
        public SchedulerService _executingNode;
        public Guid ExecutionResultId;
        public ExecutionResult _executionResult;
        public DateTime _abortAt;
        public int _retries;
        public AbortReasonEnum _abortReason;
        public Guid AppId;
        public App _app;
        public string _user;
        public Guid ReloadTaskId;
        public ReloadTask _reloadTask;
        public Guid UserSyncTaskId;
        public UserSyncTask _userSyncTask;
        public Guid ExternalProgramTaskId;
        public ExternalProgramTask _externalProgramTask;

        public override Guid ID
        {
            get { return _id; }
            set
            {
                // Guarded setter, the pattern every setter here follows. In immutable mode it
                // throws what InMemorySetException returns and leaves the field unchanged.
                if (Immutable)
                    throw base.InMemorySetException("ExecutionSession", "id");
                this._id = value;
            }
        }

        public override DateTime CreatedDate
        {
            get { return _createdDate; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionSession", "createdDate");
                this._createdDate = value;
            }
        }

        public override DateTime ModifiedDate
        {
            get { return _modifiedDate; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionSession", "modifiedDate");
                this._modifiedDate = value;
            }
        }

        public override string ModifiedByUserName
        {
            get { return _modifiedByUserName; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionSession", "modifiedByUserName");
                this._modifiedByUserName = value;
            }
        }

        /// <summary>
        /// Assigns only when the id differs, which has the same outcome as a plain assignment. It
        /// does not touch _executingNode, and no Immutable check applies.
        /// </summary>
        public void ExecutingNodeIdSetId(Guid id)
        {
            if (this.ExecutingNodeId != id)
                this.ExecutingNodeId = id;
        }

        /// <summary>
        /// Mutable: returns the stored object. Immutable: _executingNode is ignored and the node is
        /// looked up in _cache by ExecutingNodeId on each read.
        /// </summary>
        public virtual SchedulerService ExecutingNode
        {
            get
            {
                if (!this.Immutable)
                    return this._executingNode;

                return this._cache.Get<SchedulerService>(this.ExecutingNodeId);
            }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionSession", "executingNode");
                this._executingNode = value;
            }
        }

        /// <summary>
        /// Same compare-then-assign as ExecutingNodeIdSetId. It leaves _executionResult untouched.
        /// </summary>
        public void ExecutionResultIdSetId(Guid id)
        {
            if (this.ExecutionResultId != id)
                this.ExecutionResultId = id;
        }

        /// <summary>
        /// Same id-then-lookup pattern as ExecutingNode, keyed by ExecutionResultId.
        /// </summary>
        public virtual ExecutionResult ExecutionResult
        {
            get
            {
                if (!this.Immutable)
                    return this._executionResult;

                return this._cache.Get<ExecutionResult>(this.ExecutionResultId);
            }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionSession", "executionResult");
                this._executionResult = value;
            }
        }

        public virtual DateTime AbortAt
        {
            get { return _abortAt; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionSession", "abortAt");
                this._abortAt = value;
            }
        }

        public virtual int Retries
        {
            get { return _retries; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionSession", "retries");
                this._retries = value;
            }
        }

        public virtual AbortReasonEnum AbortReason
        {
            get { return _abortReason; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionSession", "abortReason");
                this._abortReason = value;
            }
        }

        /// <summary>
        /// Same compare-then-assign, for AppId.
        /// </summary>
        public void AppIdSetId(Guid id)
        {
            if (this.AppId != id)
                this.AppId = id;
        }

        /// <summary>
        /// Mutable: the stored App. Immutable: a cache lookup by AppId.
        /// </summary>
        public virtual App App
        {
            get
            {
                if (!this.Immutable)
                    return this._app;

                return this._cache.Get<App>(this.AppId);
            }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionSession", "app");
                this._app = value;
            }
        }

        public virtual string User
        {
            get { return _user; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionSession", "user");
                this._user = value;
            }
        }

        public void ReloadTaskIdSetId(Guid id)
        {
            if (this.ReloadTaskId != id)
                this.ReloadTaskId = id;
        }

        /// <summary>
        /// Mutable: the stored task. Immutable: a cache lookup by ReloadTaskId.
        /// </summary>
        public virtual ReloadTask ReloadTask
        {
            get
            {
                if (!this.Immutable)
                    return this._reloadTask;

                return this._cache.Get<ReloadTask>(this.ReloadTaskId);
            }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionSession", "reloadTask");
                this._reloadTask = value;
            }
        }

        public void UserSyncTaskIdSetId(Guid id)
        {
            if (this.UserSyncTaskId != id)
                this.UserSyncTaskId = id;
        }

        /// <summary>
        /// Mutable: the stored task. Immutable: a cache lookup by UserSyncTaskId.
        /// </summary>
        public virtual UserSyncTask UserSyncTask
        {
            get
            {
                if (!this.Immutable)
                    return this._userSyncTask;

                return this._cache.Get<UserSyncTask>(this.UserSyncTaskId);
            }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionSession", "userSyncTask");
                this._userSyncTask = value;
            }
        }

        public void ExternalProgramTaskIdSetId(Guid id)
        {
            if (this.ExternalProgramTaskId != id)
                this.ExternalProgramTaskId = id;
        }

        /// <summary>
        /// Mutable: the stored task. Immutable: a cache lookup by ExternalProgramTaskId.
        /// </summary>
        public virtual ExternalProgramTask ExternalProgramTask
        {
            get
            {
                if (!this.Immutable)
                    return this._externalProgramTask;

                return this._cache.Get<ExternalProgramTask>(this.ExternalProgramTaskId);
            }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionSession", "externalProgramTask");
                this._externalProgramTask = value;
            }
        }

        /// <summary>
        /// Defaults are a Guid.Empty id, SQLMinValue dates, zero retries, AbortReasonEnum.Undefined
        /// and empty strings. Every reference id keeps its Guid.Empty default, and every related
        /// object starts null.
        /// </summary>
        public InnerExecutionSession() : base() 
        {
            _id = new Guid();
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _abortAt = DateTimeUtilities.SQLMinValue;
            _retries = 0;
            _abortReason = AbortReasonEnum.Undefined;
            _user = "";
        }

        /// <summary>
        /// Returns this when the instance is already mutable. Otherwise each scalar is copied
        /// through the new instance's setters, which accept writes because it starts mutable.
        /// </summary>
        public InnerExecutionSession ToMutable()
        {
            if (!this.Immutable) return this;

            InnerExecutionSession retVal = new InnerExecutionSession();
            retVal._cache = this._cache;
            retVal.ID = this.ID;
            retVal.CreatedDate = this.CreatedDate;
            retVal.ModifiedDate = this.ModifiedDate;
            retVal.ModifiedByUserName = this.ModifiedByUserName;
            // A reference is fetched only when its id is not Guid.Empty. The read goes through
            // this instance's immutable getter, so it comes from _cache, and the ?. operator
            // leaves the copy's object null when the lookup yields null. For example, a session
            // with only AppId set gets a converted App and null for the other five references.
            if (this.ExecutingNodeId != System.Guid.Empty)
                retVal.ExecutingNode = this.ExecutingNode?.ToMutable();
            if (this.ExecutionResultId != System.Guid.Empty)
                retVal.ExecutionResult = this.ExecutionResult?.ToMutable();
            retVal.AbortAt = this.AbortAt;
            retVal.Retries = this.Retries;
            retVal.AbortReason = this.AbortReason;
            if (this.AppId != System.Guid.Empty)
                retVal.App = this.App?.ToMutable();
            retVal.User = this.User;
            if (this.ReloadTaskId != System.Guid.Empty)
                retVal.ReloadTask = this.ReloadTask?.ToMutable();
            if (this.UserSyncTaskId != System.Guid.Empty)
                retVal.UserSyncTask = this.UserSyncTask?.ToMutable();
            if (this.ExternalProgramTaskId != System.Guid.Empty)
                retVal.ExternalProgramTask = this.ExternalProgramTask?.ToMutable();
            // The copy holds the related objects, but its id fields are never set and stay
            // Guid.Empty. In mutable mode the getters read the object fields, not the ids.
            retVal.Privileges = this.Privileges;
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
