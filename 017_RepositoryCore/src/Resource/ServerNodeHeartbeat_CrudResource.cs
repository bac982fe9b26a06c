/*
 * Exposes ServerNodeHeartbeat through the generic CRUD resource by closing it over that model; the
 * class body is only a pass-through constructor.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for ServerNodeHeartbeat, served by the generic CRUD resource.
    /// </summary>
    internal class ServerNodeHeartbeat_CrudResource : CrudResource<global::Repository.Domain.Model.ServerNodeHeartbeat>, IServerNodeHeartbeat_CrudResource
    {
        /// <summary>
        /// Sends the typed repository, expression builder and sorter to the base in the order it
        /// declares them.
        /// </summary>
        public ServerNodeHeartbeat_CrudResource(IModelRepository<global::Repository.Domain.Model.ServerNodeHeartbeat> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
