/*
 * Ties the generic CRUD base to the CompositeEvent model and exposes it as
 * ICompositeEvent_CrudResource; the class adds no members of its own.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for CompositeEvent, served by the generic CRUD resource.
    /// </summary>
    internal class CompositeEvent_CrudResource : CrudResource<global::Repository.Domain.Model.CompositeEvent>, ICompositeEvent_CrudResource
    {
        /// <summary>
        /// Hands repository, expression builder and sorter to the base constructor unchanged and in
        /// order; nothing is checked or kept here.
        /// </summary>
        public CompositeEvent_CrudResource(IModelRepository<global::Repository.Domain.Model.CompositeEvent> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
