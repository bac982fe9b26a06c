/*
 * Binds SelectionTableResource to ExecutionResultDetail with no added members, so selection and
 * table requests run entirely in the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for ExecutionResultDetail, served by the generic selection resource.
    /// </summary>
    internal class ExecutionResultDetail_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.ExecutionResultDetail>, IExecutionResultDetail_SelectionTableResource
    {
        /// <summary>
        /// Three repositories reach the base: one for the entity, one for Selection records and a
        /// table repository for the same entity; all five arguments go through unchanged and in
        /// order.
        /// </summary>
        public ExecutionResultDetail_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.ExecutionResultDetail> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.ExecutionResultDetail> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
