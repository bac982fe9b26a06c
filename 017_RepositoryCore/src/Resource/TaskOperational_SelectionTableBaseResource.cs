/*
 * Serves reads and tables across ITaskOperational implementers by reusing
 * SelectionTableBaseResource, adding nothing beyond the constructor.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Read and table routes over every type that implements ITaskOperational.
    /// </summary>
    internal class TaskOperational_SelectionTableBaseResource : SelectionTableBaseResource<global::Repository.Domain.Model.ITaskOperational>, ITaskOperational_SelectionTableBaseResource
    {
        /// <summary>
        /// Takes a dynamic model repository and the TableDefinition repository rather than a typed
        /// model, selection and table repository, and its generic argument is an interface rather
        /// than a concrete model.
        /// </summary>
        public TaskOperational_SelectionTableBaseResource(IDynamicModelRepository dynamicModelRepository, IModelRepository<TableDefinition> tableDefinitionRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(dynamicModelRepository, tableDefinitionRepository, expressionBuilder, sorter)
        {
        }
    }
}
