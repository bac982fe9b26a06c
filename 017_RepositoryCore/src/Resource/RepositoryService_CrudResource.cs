/*
 * Exposes RepositoryService through the generic CRUD resource; the class only fixes the type
 * argument and implements its own interface.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for RepositoryService, served by the generic CRUD resource.
    /// </summary>
    internal class RepositoryService_CrudResource : CrudResource<global::Repository.Domain.Model.RepositoryService>, IRepositoryService_CrudResource
    {
        /// <summary>
        /// The repository must be closed over RepositoryService to match the base's type argument;
        /// all three arguments pass through untouched.
        /// </summary>
        public RepositoryService_CrudResource(IModelRepository<global::Repository.Domain.Model.RepositoryService> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
