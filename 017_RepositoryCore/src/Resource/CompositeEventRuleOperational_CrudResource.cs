/*
 * Closes the generic CRUD resource over CompositeEventRuleOperational and exposes it through
 * ICompositeEventRuleOperational_CrudResource. Its behaviour is exactly that of the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for CompositeEventRuleOperational, served by the generic CRUD resource.
    /// </summary>
    internal class CompositeEventRuleOperational_CrudResource : CrudResource<global::Repository.Domain.Model.CompositeEventRuleOperational>, ICompositeEventRuleOperational_CrudResource
    {
        /// <summary>
        /// Forwards the model repository, the expression builder and the sorter to the base in the
        /// order the base expects them.
        /// </summary>
        public CompositeEventRuleOperational_CrudResource(IModelRepository<global::Repository.Domain.Model.CompositeEventRuleOperational> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
