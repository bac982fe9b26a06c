/*
 * Ties the generic selection-and-table resource to the AppContent model and exposes it as
 * IAppContent_SelectionTableResource. It adds and overrides nothing, so every route keeps the base
 * behaviour.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for AppContent, served by the generic selection resource.
    /// </summary>
    internal class AppContent_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.AppContent>, IAppContent_SelectionTableResource
    {
        /// <summary>
        /// Forwards all five dependencies to the base in the order they are declared. The selection
        /// repository is typed on the shared Selection model rather than on AppContent.
        /// </summary>
        public AppContent_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.AppContent> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.AppContent> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
