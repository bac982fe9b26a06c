/*
 * Specialises the generic selection-and-table resource for AppObject behind
 * IAppObject_SelectionTableResource. Nothing is overridden, so requests run entirely through the
 * base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for AppObject, served by the generic selection resource.
    /// </summary>
    internal class AppObject_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.AppObject>, IAppObject_SelectionTableResource
    {
        /// <summary>
        /// Supplies the base with the AppObject model and table repositories, the shared Selection
        /// repository, the expression builder and the sorter, in the base constructor's own order.
        /// </summary>
        public AppObject_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.AppObject> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.AppObject> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
