/*
 * Binds the generic CRUD resource to the AppContentQuota model and exposes it through
 * IAppContentQuota_CrudResource; the class adds no members, so all of its behaviour comes from
 * CrudResource.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for AppContentQuota, served by the generic CRUD resource.
    /// </summary>
    internal class AppContentQuota_CrudResource : CrudResource<global::Repository.Domain.Model.AppContentQuota>, IAppContentQuota_CrudResource
    {
        /// <summary>
        /// Passes the repository, expression builder and sorter to the base unchanged; the
        /// repository is typed to AppContentQuota, matching the base's type argument.
        /// </summary>
        public AppContentQuota_CrudResource(IModelRepository<global::Repository.Domain.Model.AppContentQuota> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
