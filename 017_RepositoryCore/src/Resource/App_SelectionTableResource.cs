/*
 * Fixes the generic selection-and-table resource to the App model and offers it as
 * IApp_SelectionTableResource. The base class does all the work, since nothing here is overridden.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for App, served by the generic selection resource.
    /// </summary>
    internal class App_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.App>, IApp_SelectionTableResource
    {
        /// <summary>
        /// Passes all five dependencies through unchanged. The Selection repository is the only one
        /// not typed on App.
        /// </summary>
        public App_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.App> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.App> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
