/*
 * Reuses the generic selection-and-table resource for ServiceStatus; the class only fixes the type
 * argument and implements its own interface.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for ServiceStatus, served by the generic selection resource.
    /// </summary>
    internal class ServiceStatus_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.ServiceStatus>, IServiceStatus_SelectionTableResource
    {
        /// <summary>
        /// The entity and table repositories are closed over ServiceStatus and the selection
        /// repository over Selection; the base constructor receives them with the builder and
        /// sorter, unchanged.
        /// </summary>
        public ServiceStatus_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.ServiceStatus> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.ServiceStatus> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
