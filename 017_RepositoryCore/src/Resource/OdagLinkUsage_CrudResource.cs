/*
 * Binds the generic CRUD base to the OdagLinkUsage model behind IOdagLinkUsage_CrudResource; all
 * route behavior lives in the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for OdagLinkUsage, served by the generic CRUD resource.
    /// </summary>
    internal class OdagLinkUsage_CrudResource : CrudResource<global::Repository.Domain.Model.OdagLinkUsage>, IOdagLinkUsage_CrudResource
    {
        /// <summary>
        /// Hands repository, expression builder and sorter to the base unchanged; this class
        /// performs no checks and keeps no state.
        /// </summary>
        public OdagLinkUsage_CrudResource(IModelRepository<global::Repository.Domain.Model.OdagLinkUsage> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
