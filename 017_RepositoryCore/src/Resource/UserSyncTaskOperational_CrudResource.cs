/*
 * Applies CrudResource to UserSyncTaskOperational, so its create, read, update and delete handling
 * is exactly what the base defines.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for UserSyncTaskOperational, served by the generic CRUD resource.
    /// </summary>
    internal class UserSyncTaskOperational_CrudResource : CrudResource<global::Repository.Domain.Model.UserSyncTaskOperational>, IUserSyncTaskOperational_CrudResource
    {
        /// <summary>
        /// Arguments are forwarded unchecked in the order repository, expression builder, sorter,
        /// matching the base constructor.
        /// </summary>
        public UserSyncTaskOperational_CrudResource(IModelRepository<global::Repository.Domain.Model.UserSyncTaskOperational> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
