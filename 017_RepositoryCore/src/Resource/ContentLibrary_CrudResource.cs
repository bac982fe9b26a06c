/*
 * Binds the generic CRUD base to the ContentLibrary model behind IContentLibrary_CrudResource,
 * with every route's behavior left to the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for ContentLibrary, served by the generic CRUD resource.
    /// </summary>
    internal class ContentLibrary_CrudResource : CrudResource<global::Repository.Domain.Model.ContentLibrary>, IContentLibrary_CrudResource
    {
        /// <summary>
        /// Forwards all three dependencies to the base unchanged; whatever happens on a null
        /// argument is decided by the base constructor.
        /// </summary>
        public ContentLibrary_CrudResource(IModelRepository<global::Repository.Domain.Model.ContentLibrary> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
