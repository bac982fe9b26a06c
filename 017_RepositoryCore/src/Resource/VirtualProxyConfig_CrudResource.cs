/*
 * Gives VirtualProxyConfig the generic CrudResource behaviour, with only a constructor declared.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for VirtualProxyConfig, served by the generic CRUD resource.
    /// </summary>
    internal class VirtualProxyConfig_CrudResource : CrudResource<global::Repository.Domain.Model.VirtualProxyConfig>, IVirtualProxyConfig_CrudResource
    {
        /// <summary>
        /// Needs just the VirtualProxyConfig repository, the expression builder and the sorter,
        /// passed to the base in that order; no selection or table repository is involved.
        /// </summary>
        public VirtualProxyConfig_CrudResource(IModelRepository<global::Repository.Domain.Model.VirtualProxyConfig> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
