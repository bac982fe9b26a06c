/*
 * Binds the generic CRUD resource to ServiceCluster and to its interface; only the type argument
 * differs from the other CRUD resources here.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for ServiceCluster, served by the generic CRUD resource.
    /// </summary>
    internal class ServiceCluster_CrudResource : CrudResource<global::Repository.Domain.Model.ServiceCluster>, IServiceCluster_CrudResource
    {
        /// <summary>
        /// The constructor parameters must match the base signature, because they are forwarded
        /// directly; the class holds nothing besides what the base stores.
        /// </summary>
        public ServiceCluster_CrudResource(IModelRepository<global::Repository.Domain.Model.ServiceCluster> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
