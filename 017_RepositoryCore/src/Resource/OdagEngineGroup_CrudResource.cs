/*
 * Gives the generic CRUD base the OdagEngineGroup model as its type argument and exposes it as
 * IOdagEngineGroup_CrudResource, adding nothing.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for OdagEngineGroup, served by the generic CRUD resource.
    /// </summary>
    internal class OdagEngineGroup_CrudResource : CrudResource<global::Repository.Domain.Model.OdagEngineGroup>, IOdagEngineGroup_CrudResource
    {
        /// <summary>
        /// Only forwards its three dependencies to the base constructor; null handling and any
        /// stored state belong to the base.
        /// </summary>
        public OdagEngineGroup_CrudResource(IModelRepository<global::Repository.Domain.Model.OdagEngineGroup> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
