    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Garvovex.Sense.ExtendedFramework;
    using Newtonsoft.Json;
    using Repository.Domain.Model.Interfaces;
    
namespace Repository.Domain.Model
{
    /// <summary>
    /// Wrapper class that allows the generation of an immutable version of this class
    /// The ToMutable() method delivers a mutable version of itself.
    /// </summary>
    public class InnerExternalProgramTaskOperational : AbstractRepositoryRootObject
    {
	/// <summary>
        /// Flag if the object is Immutable or Mutable (false == mutable; true == immutable)
        /// </summary>
        public Boolean Immutable;
        /// <summary>
        /// Cache used to resolve related items while read-only.
        /// </summary>
        public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
	/// <summary>
        /// ID of the entity
        /// </summary>
        public System.Guid _id;
	/// <summary>
        /// Created Date of the entity
        /// </summary>
        public System.DateTime _createdDate;
	/// <summary>
        /// Date the entity was modified for the last time
        /// </summary>
        public System.DateTime _modifiedDate;
	/// <summary>
        /// User that modified the entity for the last time
        /// </summary>
        public string _modifiedByUserName;
	/// <summary>
        /// the ID of the related hibernating LastExecutionResult
        /// </summary>
        public System.Guid LastExecutionResultId;
        /// <summary>
        /// Holds the last result only for a mutable instance. A read-only instance resolves
        /// LastExecutionResultId through the cache.
        /// </summary>
        public ExecutionResult _lastExecutionResult;
        public System.DateTime _nextExecution;
	/// <summary>
        /// Relation between ExternalProgramTaskOperational and ExternalProgramTask
        /// </summary>
        public List<ExternalProgramTask> _ExternalProgramTasks;
        /// <summary>
        /// Ids resolved by the ExternalProgramTasks getter on a read-only instance. The list also
        /// serves as the lock object for that getter and for its add and delete methods.
        /// </summary>
        public IList<System.Guid> ExternalProgramTasksIds;
	
	
	/// <summary>
        /// ID of the entity
        /// </summary>
        public override System.Guid ID
        {
            get { return _id; }
            set
            {
                // Same guard as every setter here. Writes to a read-only instance throw.
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTaskOperational", "id"); }
                _id = value;
            }
        }
	/// <summary>
        /// Created Date of the entity
        /// </summary>
        public override System.DateTime CreatedDate
        {
            get { return _createdDate; }
            set
            {
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTaskOperational", "createdDate"); }
                _createdDate = value;
            }
        }
	/// <summary>
        /// Date the entity was modified for the last time
        /// </summary>
        public override System.DateTime ModifiedDate
        {
            get { return _modifiedDate; }
            set
            {
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTaskOperational", "modifiedDate"); }
                _modifiedDate = value;
            }
        }
	/// <summary>
        /// User that modified the entity for the last time
        /// </summary>
        public override string ModifiedByUserName
        {
            get { return _modifiedByUserName; }
            set
            {
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTaskOperational", "modifiedByUserName"); }
                _modifiedByUserName = value;
            }
        }
    
	
	/// <summary>
	/// Changes only the id. A mutable instance's LastExecutionResult object is left as is.
	/// </summary>
	public void LastExecutionResultIdSetId(System.Guid id)
        {
            if (this.LastExecutionResultId != id)
            {
                this.LastExecutionResultId = id;
            }
         }
	
	
	
	
	/// <summary>
        /// the hibernating LastExecutionResult
        /// </summary>
        public virtual ExecutionResult LastExecutionResult
        {
            get
            {
                // Read-only instances look the result up in the cache on every read.
                return this.Immutable ? _cache.Get<ExecutionResult>(this.LastExecutionResultId) : this._lastExecutionResult;
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTaskOperational", "lastExecutionResult"); }
                this._lastExecutionResult = value;
            }
        }
	
	
	
	
	/// <summary>
	/// NextExecution starts at SQLMinValue like the audit dates. The task list and its id list are
	/// left unassigned.
	/// </summary>
	public InnerExternalProgramTaskOperational () {
            this._id = new System.Guid();
            this._createdDate = DateTimeUtilities.SQLMinValue;
            this._modifiedDate = DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            this._nextExecution = DateTimeUtilities.SQLMinValue;
        }
	
	
	/// <summary>
        /// Property NextExecution to be modified
        /// </summary>
        public virtual System.DateTime NextExecution
        {
         
            get
            {
                return this._nextExecution;
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTaskOperational", "nextExecution"); }
                this._nextExecution = value;
            }
        }
	
	/// <summary>
        /// Relation between ExternalProgramTaskOperational and ExternalProgramTask
        /// </summary>
        public virtual List<ExternalProgramTask> ExternalProgramTasks
        {
            get
            {
                // While mutable, this returns the backing list itself, which is null until
                // assigned.
                if (!this.Immutable) { return this._ExternalProgramTasks; }
                lock (ExternalProgramTasksIds) {
                    // Resolved under the id list's lock so concurrent adds and deletes cannot
                    // change it during the lookup.
                    return _cache.Get<ExternalProgramTask>(this.ExternalProgramTasksIds);
                }
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("ExternalProgramTaskOperational", "ExternalProgramTasks"); }
                this._ExternalProgramTasks = value;
            }
        }
	
	/// <summary>
	/// Adds the id at most once. Deleting an absent id is a no-op.
	/// </summary>
	public void ExternalProgramTasksIdsAddId(System.Guid id)
        {lock (ExternalProgramTasksIds) {
            if (!this.ExternalProgramTasksIds.Contains(id))
            {
                this.ExternalProgramTasksIds.Add(id);
            }
         }}
        public void ExternalProgramTasksIdsDeleteId(System.Guid id)
        {lock (ExternalProgramTasksIds) {
            if (this.ExternalProgramTasksIds.Contains(id))
            {
                this.ExternalProgramTasksIds.Remove(id);
            }
         }}
	
	
	
	/// <summary>
        /// Returns the mutable version of the class.
        /// </summary>
        /// <returns>The mutable version of the class.</returns>
        public InnerExternalProgramTaskOperational ToMutable()
        {
            // Mutable instances are returned unchanged.
            if (!this.Immutable) { return this; }
           
            // Only LastExecutionResult becomes its own mutable copy, and only when its id is
            // non-empty. The task list is assigned as the cache returns it.
            var returnValue =  new InnerExternalProgramTaskOperational
            {
                _cache = this._cache,
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
                LastExecutionResult = this.LastExecutionResultId != System.Guid.Empty ? this.LastExecutionResult?.ToMutable() : null,
                NextExecution = this.NextExecution,
                ExternalProgramTasks = this.ExternalProgramTasks,

                Privileges = this.Privileges,
                Immutable = false
            };
	    
            return returnValue;
        }

        /// <summary>
        /// Every property name yields Guid.Empty.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            switch (propertyName)
            {
                default:
                    return Guid.Empty;
            }
        }

        /// <summary>
        /// A new empty list is returned on each call.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }
    }
}
