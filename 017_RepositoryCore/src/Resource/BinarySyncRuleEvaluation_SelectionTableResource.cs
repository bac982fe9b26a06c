/*
 * Fixes the generic selection-and-table resource to BinarySyncRuleEvaluation behind
 * IBinarySyncRuleEvaluation_SelectionTableResource. The class holds only a constructor, so how
 * selections and tables are produced is decided entirely by the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for BinarySyncRuleEvaluation, served by the generic selection resource.
    /// </summary>
    internal class BinarySyncRuleEvaluation_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.BinarySyncRuleEvaluation>, IBinarySyncRuleEvaluation_SelectionTableResource
    {
        /// <summary>
        /// Forwards every dependency to the base in declaration order. Only the selection
        /// repository works on the shared Selection model rather than on BinarySyncRuleEvaluation.
        /// </summary>
        public BinarySyncRuleEvaluation_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.BinarySyncRuleEvaluation> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.BinarySyncRuleEvaluation> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
