/*
 * Binds the generic CRUD resource to the ServerNodeRole model and to its own interface; the class
 * adds no members, so any change in behaviour belongs in the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for ServerNodeRole, served by the generic CRUD resource.
    /// </summary>
    internal class ServerNodeRole_CrudResource : CrudResource<global::Repository.Domain.Model.ServerNodeRole>, IServerNodeRole_CrudResource
    {
        /// <summary>
        /// Passes all three injected dependencies to the base unchanged and in the same order, and
        /// keeps no state of its own.
        /// </summary>
        public ServerNodeRole_CrudResource(IModelRepository<global::Repository.Domain.Model.ServerNodeRole> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
