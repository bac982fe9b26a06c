/*
 * Binds the generic CRUD base to the ExecutionResult model behind IExecutionResult_CrudResource;
 * everything the routes do comes from the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for ExecutionResult, served by the generic CRUD resource.
    /// </summary>
    internal class ExecutionResult_CrudResource : CrudResource<global::Repository.Domain.Model.ExecutionResult>, IExecutionResult_CrudResource
    {
        /// <summary>
        /// Hands repository, expression builder and sorter to the base unchanged, so any change in
        /// how they are used belongs in the base.
        /// </summary>
        public ExecutionResult_CrudResource(IModelRepository<global::Repository.Domain.Model.ExecutionResult> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
