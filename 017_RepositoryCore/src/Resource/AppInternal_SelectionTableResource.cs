/*
 * Closes the generic selection-and-table resource over AppInternal and exposes it through
 * IAppInternal_SelectionTableResource. The class body holds only a constructor, so all selection
 * and table logic lives in the base.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for AppInternal, served by the generic selection resource.
    /// </summary>
    internal class AppInternal_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.AppInternal>, IAppInternal_SelectionTableResource
    {
        /// <summary>
        /// Forwards the five dependencies to the base unchanged. Only the selection repository is
        /// shared across model types, because it is typed on Selection.
        /// </summary>
        public AppInternal_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.AppInternal> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.AppInternal> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
