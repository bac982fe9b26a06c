using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for UserSyncTask, served by the generic CRUD resource.
    /// </summary>
    internal class UserSyncTask_CrudResource : CrudResource<global::Repository.Domain.Model.UserSyncTask>, IUserSyncTask_CrudResource
    {
        public UserSyncTask_CrudResource(IModelRepository<global::Repository.Domain.Model.UserSyncTask> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
