/*
 * Ties the generic selection-and-table resource to CompositeEventRuleOperational and exposes it as
 * ICompositeEventRuleOperational_SelectionTableResource. The class adds and overrides nothing, so
 * every selection and table request for this model follows the logic of the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for CompositeEventRuleOperational, served by the generic selection resource.
    /// </summary>
    internal class CompositeEventRuleOperational_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.CompositeEventRuleOperational>, ICompositeEventRuleOperational_SelectionTableResource
    {
        /// <summary>
        /// Hands all five dependencies to the base unchanged. The selection repository is typed on
        /// the shared Selection model, while the model and table repositories are typed on
        /// CompositeEventRuleOperational.
        /// </summary>
        public CompositeEventRuleOperational_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.CompositeEventRuleOperational> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.CompositeEventRuleOperational> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
