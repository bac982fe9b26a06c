/*
 * Binds the generic CrudResource to ExecutionResultDetail; all CRUD logic lives in the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for ExecutionResultDetail, served by the generic CRUD resource.
    /// </summary>
    internal class ExecutionResultDetail_CrudResource : CrudResource<global::Repository.Domain.Model.ExecutionResultDetail>, IExecutionResultDetail_CrudResource
    {
        /// <summary>
        /// global:: is needed because inside Repository.Core a leading Repository would bind to the
        /// Repository.Core.Repository namespace instead of the root one.
        /// </summary>
        public ExecutionResultDetail_CrudResource(IModelRepository<global::Repository.Domain.Model.ExecutionResultDetail> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
