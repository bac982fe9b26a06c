/*
 * Closes the generic CRUD resource over SchedulerService; the base supplies all behaviour and the
 * class adds only a constructor and its interface.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for SchedulerService, served by the generic CRUD resource.
    /// </summary>
    internal class SchedulerService_CrudResource : CrudResource<global::Repository.Domain.Model.SchedulerService>, ISchedulerService_CrudResource
    {
        /// <summary>
        /// Passes the SchedulerService repository, expression builder and sorter to the base
        /// without checking or wrapping them.
        /// </summary>
        public SchedulerService_CrudResource(IModelRepository<global::Repository.Domain.Model.SchedulerService> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
