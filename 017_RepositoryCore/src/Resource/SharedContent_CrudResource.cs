/*
 * Binds the generic CRUD resource to SharedContent and to its interface, with no overrides or
 * members of its own.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for SharedContent, served by the generic CRUD resource.
    /// </summary>
    internal class SharedContent_CrudResource : CrudResource<global::Repository.Domain.Model.SharedContent>, ISharedContent_CrudResource
    {
        /// <summary>
        /// The repository argument has to be typed for SharedContent to satisfy the base's generic
        /// parameter; the other two dependencies are forwarded as given.
        /// </summary>
        public SharedContent_CrudResource(IModelRepository<global::Repository.Domain.Model.SharedContent> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
