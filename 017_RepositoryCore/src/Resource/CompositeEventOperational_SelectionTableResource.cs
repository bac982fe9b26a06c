/*
 * Binds the generic selection-and-table resource to CompositeEventOperational under
 * ICompositeEventOperational_SelectionTableResource. No members are declared besides the
 * constructor, so any change to routing or table output belongs in the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for CompositeEventOperational, served by the generic selection resource.
    /// </summary>
    internal class CompositeEventOperational_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.CompositeEventOperational>, ICompositeEventOperational_SelectionTableResource
    {
        /// <summary>
        /// Passes the model and table repositories, the Selection repository, the expression
        /// builder and the sorter through unchanged. Only the selection repository is not typed on
        /// CompositeEventOperational.
        /// </summary>
        public CompositeEventOperational_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.CompositeEventOperational> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.CompositeEventOperational> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
