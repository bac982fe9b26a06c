/*
 * Binds SchedulerService to the generic selection-and-table resource; the class adds only a
 * constructor and its type-specific interface, so behaviour changes belong in the base.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for SchedulerService, served by the generic selection resource.
    /// </summary>
    internal class SchedulerService_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.SchedulerService>, ISchedulerService_SelectionTableResource
    {
        /// <summary>
        /// Of the three repositories, the middle one is closed over Selection rather than
        /// SchedulerService, so its type is the same for every selection resource here. All
        /// arguments are forwarded unchanged.
        /// </summary>
        public SchedulerService_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.SchedulerService> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.SchedulerService> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
