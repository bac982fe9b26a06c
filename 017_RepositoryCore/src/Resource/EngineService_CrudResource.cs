/*
 * Gives the generic CRUD base the EngineService model as its type argument and exposes it as
 * IEngineService_CrudResource, adding nothing else.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for EngineService, served by the generic CRUD resource.
    /// </summary>
    internal class EngineService_CrudResource : CrudResource<global::Repository.Domain.Model.EngineService>, IEngineService_CrudResource
    {
        /// <summary>
        /// Only forwards its three dependencies to the base constructor in the same order; it does
        /// no checks and sets no state.
        /// </summary>
        public EngineService_CrudResource(IModelRepository<global::Repository.Domain.Model.EngineService> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
