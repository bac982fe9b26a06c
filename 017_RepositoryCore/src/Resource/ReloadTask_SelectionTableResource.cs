/*
 * Closes SelectionTableResource over the ReloadTask model to give it the generic selection and
 * table routes. The global:: qualifier stops Repository.Domain from being resolved against the
 * nested Repository.Core.Repository namespace.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for ReloadTask, served by the generic selection resource.
    /// </summary>
    internal class ReloadTask_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.ReloadTask>, IReloadTask_SelectionTableResource
    {
        /// <summary>
        /// Forwards all five dependencies to the base; their order must match the base
        /// constructor's parameters.
        /// </summary>
        public ReloadTask_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.ReloadTask> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.ReloadTask> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
