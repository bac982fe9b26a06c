/*
 * Contract for a task's run-time record: the last execution result and the next execution time,
 * separate from the ITask definition contract.
 */
using System;
using Garvovex.RulesEngine.Interfaces;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
    [BaseInterface]
    public interface ITaskOperational : IBaseObject, IRepositoryObject, ISchemaPathObject, IModelObject, IPersistableObject, IResourceObject
    {
        ExecutionResult LastExecutionResult { get; set; }
        DateTime NextExecution { get; set; }
    }
}
