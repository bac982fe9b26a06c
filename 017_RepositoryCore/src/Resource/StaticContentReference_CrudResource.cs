/*
 * Closes the generic CRUD resource over StaticContentReference; route behaviour is inherited
 * whole, and the class adds only a constructor and its type-specific interface.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for StaticContentReference, served by the generic CRUD resource.
    /// </summary>
    internal class StaticContentReference_CrudResource : CrudResource<global::Repository.Domain.Model.StaticContentReference>, IStaticContentReference_CrudResource
    {
        /// <summary>
        /// The repository must be closed over StaticContentReference to match the base; it, the
        /// builder and the sorter are passed through unchanged.
        /// </summary>
        public StaticContentReference_CrudResource(IModelRepository<global::Repository.Domain.Model.StaticContentReference> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
