/*
 * Gives ReloadTaskOperational the generic CRUD routes by closing CrudResource over it; the
 * constructor and the interface it implements are its only additions.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for ReloadTaskOperational, served by the generic CRUD resource.
    /// </summary>
    internal class ReloadTaskOperational_CrudResource : CrudResource<global::Repository.Domain.Model.ReloadTaskOperational>, IReloadTaskOperational_CrudResource
    {
        /// <summary>
        /// Forwards its three dependencies to the base exactly as they arrive.
        /// </summary>
        public ReloadTaskOperational_CrudResource(IModelRepository<global::Repository.Domain.Model.ReloadTaskOperational> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
