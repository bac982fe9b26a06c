/*
 * Applies SelectionTableBaseResource to the ITask interface, contributing only a constructor.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Read and table routes over every type that implements ITask.
    /// </summary>
    internal class Task_SelectionTableBaseResource : SelectionTableBaseResource<global::Repository.Domain.Model.ITask>, ITask_SelectionTableBaseResource
    {
        /// <summary>
        /// Same dependencies as the ITaskOperational resource: a dynamic model repository, the
        /// TableDefinition repository, the expression builder and the sorter, forwarded to the base
        /// in that order.
        /// </summary>
        public Task_SelectionTableBaseResource(IDynamicModelRepository dynamicModelRepository, IModelRepository<TableDefinition> tableDefinitionRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(dynamicModelRepository, tableDefinitionRepository, expressionBuilder, sorter)
        {
        }
    }
}
