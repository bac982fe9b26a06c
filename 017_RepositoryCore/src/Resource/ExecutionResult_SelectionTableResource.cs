/*
 * Binds SelectionTableResource to ExecutionResult; the class has no body of its own beyond passing
 * its dependencies on.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for ExecutionResult, served by the generic selection resource.
    /// </summary>
    internal class ExecutionResult_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.ExecutionResult>, IExecutionResult_SelectionTableResource
    {
        /// <summary>
        /// The Selection repository has the same type in every selection resource of this kind,
        /// while the entity and table repositories here are typed to ExecutionResult.
        /// </summary>
        public ExecutionResult_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.ExecutionResult> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.ExecutionResult> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
