/*
 * Closes the generic CRUD resource over BinarySyncRuleEvaluation and exposes it as
 * IBinarySyncRuleEvaluation_CrudResource. All create, read, update and delete logic stays in the
 * base.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for BinarySyncRuleEvaluation, served by the generic CRUD resource.
    /// </summary>
    internal class BinarySyncRuleEvaluation_CrudResource : CrudResource<global::Repository.Domain.Model.BinarySyncRuleEvaluation>, IBinarySyncRuleEvaluation_CrudResource
    {
        /// <summary>
        /// Passes the model repository, the expression builder and the sorter to the base
        /// constructor unchanged.
        /// </summary>
        public BinarySyncRuleEvaluation_CrudResource(IModelRepository<global::Repository.Domain.Model.BinarySyncRuleEvaluation> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
