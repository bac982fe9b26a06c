/*
 * Ties the generic CRUD base to the OdagModelGroup model and exposes it as
 * IOdagModelGroup_CrudResource, with no members of its own.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for OdagModelGroup, served by the generic CRUD resource.
    /// </summary>
    internal class OdagModelGroup_CrudResource : CrudResource<global::Repository.Domain.Model.OdagModelGroup>, IOdagModelGroup_CrudResource
    {
        /// <summary>
        /// Forwards all three dependencies to the base constructor in order; nothing is validated
        /// or stored at this level.
        /// </summary>
        public OdagModelGroup_CrudResource(IModelRepository<global::Repository.Domain.Model.OdagModelGroup> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
