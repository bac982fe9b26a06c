/*
 * Exposes VirtualProxyConfig through SelectionTableResource; the class stores no state and
 * overrides nothing, so it only fixes the generic argument.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for VirtualProxyConfig, served by the generic selection resource.
    /// </summary>
    internal class VirtualProxyConfig_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.VirtualProxyConfig>, IVirtualProxyConfig_SelectionTableResource
    {
        /// <summary>
        /// Receives the typed model repository, the Selection repository and the typed table
        /// repository ahead of the expression builder and sorter, and forwards them unchanged in
        /// that order.
        /// </summary>
        public VirtualProxyConfig_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.VirtualProxyConfig> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.VirtualProxyConfig> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
