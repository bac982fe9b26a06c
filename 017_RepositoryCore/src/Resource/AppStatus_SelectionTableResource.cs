/*
 * Closes the generic selection-and-table resource over AppStatus and exposes it through
 * IAppStatus_SelectionTableResource. No members are added, so its behaviour matches the base for
 * this model.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for AppStatus, served by the generic selection resource.
    /// </summary>
    internal class AppStatus_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.AppStatus>, IAppStatus_SelectionTableResource
    {
        /// <summary>
        /// Forwards the model repository, the shared Selection repository, the table repository,
        /// the expression builder and the sorter to the base without change.
        /// </summary>
        public AppStatus_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.AppStatus> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.AppStatus> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
