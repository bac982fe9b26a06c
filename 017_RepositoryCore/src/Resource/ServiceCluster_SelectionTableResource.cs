/*
 * Closes the generic selection-and-table resource over ServiceCluster; all behaviour is inherited,
 * and the global:: prefix keeps the model path from resolving under Repository.Core.Repository.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for ServiceCluster, served by the generic selection resource.
    /// </summary>
    internal class ServiceCluster_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.ServiceCluster>, IServiceCluster_SelectionTableResource
    {
        /// <summary>
        /// Passes all five dependencies straight to the base; the selection repository is typed
        /// over Selection, not ServiceCluster.
        /// </summary>
        public ServiceCluster_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.ServiceCluster> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.ServiceCluster> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
