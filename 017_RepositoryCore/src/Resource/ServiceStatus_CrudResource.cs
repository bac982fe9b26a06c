/*
 * Binds the generic CRUD resource to ServiceStatus and to its interface; everything it does comes
 * from the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for ServiceStatus, served by the generic CRUD resource.
    /// </summary>
    internal class ServiceStatus_CrudResource : CrudResource<global::Repository.Domain.Model.ServiceStatus>, IServiceStatus_CrudResource
    {
        /// <summary>
        /// Forwards the repository for ServiceStatus, the expression builder and the sorter to the
        /// base as they are; any extra dependency would need a new parameter here.
        /// </summary>
        public ServiceStatus_CrudResource(IModelRepository<global::Repository.Domain.Model.ServiceStatus> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
