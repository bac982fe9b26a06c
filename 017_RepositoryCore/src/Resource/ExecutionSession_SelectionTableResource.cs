/*
 * Binds SelectionTableResource to ExecutionSession; everything the interface promises is
 * implemented by the base class, since this class declares nothing else.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for ExecutionSession, served by the generic selection resource.
    /// </summary>
    internal class ExecutionSession_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.ExecutionSession>, IExecutionSession_SelectionTableResource
    {
        /// <summary>
        /// Global-qualified model names keep Repository from binding to the
        /// Repository.Core.Repository namespace; the five arguments pass through in their declared
        /// order.
        /// </summary>
        public ExecutionSession_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.ExecutionSession> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.ExecutionSession> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
