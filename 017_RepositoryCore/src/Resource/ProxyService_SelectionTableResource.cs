/*
 * Gives ProxyService the generic selection-and-table routes by fixing the type argument and
 * implementing a type-specific interface; any change in behaviour belongs in the base.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for ProxyService, served by the generic selection resource.
    /// </summary>
    internal class ProxyService_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.ProxyService>, IProxyService_SelectionTableResource
    {
        /// <summary>
        /// Passes the ProxyService repository, the Selection repository, the ProxyService table
        /// repository, the expression builder and the sorter straight to the base, in that order.
        /// </summary>
        public ProxyService_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.ProxyService> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.ProxyService> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
