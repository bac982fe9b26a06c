/*
 * Fixes the generic selection-and-table resource to CompositeEvent and offers it as
 * ICompositeEvent_SelectionTableResource. Nothing is overridden, so routes for this model are
 * handled entirely by the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for CompositeEvent, served by the generic selection resource.
    /// </summary>
    internal class CompositeEvent_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.CompositeEvent>, ICompositeEvent_SelectionTableResource
    {
        /// <summary>
        /// Passes the CompositeEvent model and table repositories, the shared Selection repository,
        /// the expression builder and the sorter to the base in declaration order.
        /// </summary>
        public CompositeEvent_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.CompositeEvent> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.CompositeEvent> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
