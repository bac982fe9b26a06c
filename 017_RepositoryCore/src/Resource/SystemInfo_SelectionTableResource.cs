/*
 * Plugs SystemInfo into SelectionTableResource, which supplies every route; this class stores
 * nothing itself.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for SystemInfo, served by the generic selection resource.
    /// </summary>
    internal class SystemInfo_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.SystemInfo>, ISystemInfo_SelectionTableResource
    {
        /// <summary>
        /// Receives the SystemInfo repository, the Selection repository (the same type every
        /// selection resource here takes) and the SystemInfo table repository, then the expression
        /// builder and sorter, and passes them to the base in exactly that order.
        /// </summary>
        public SystemInfo_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.SystemInfo> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.SystemInfo> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
