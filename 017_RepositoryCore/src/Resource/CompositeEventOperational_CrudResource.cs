/*
 * Specialises the generic CRUD resource for CompositeEventOperational and offers it as
 * ICompositeEventOperational_CrudResource. It overrides nothing, so each operation runs in the
 * base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for CompositeEventOperational, served by the generic CRUD resource.
    /// </summary>
    internal class CompositeEventOperational_CrudResource : CrudResource<global::Repository.Domain.Model.CompositeEventOperational>, ICompositeEventOperational_CrudResource
    {
        /// <summary>
        /// Hands the repository, the expression builder and the sorter straight to the base
        /// constructor.
        /// </summary>
        public CompositeEventOperational_CrudResource(IModelRepository<global::Repository.Domain.Model.CompositeEventOperational> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
