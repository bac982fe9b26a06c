using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for User, served by the generic CRUD resource.
    /// </summary>
    internal class User_CrudResource : CrudResource<global::Repository.Domain.Model.User>, IUser_CrudResource
    {
        public User_CrudResource(IModelRepository<global::Repository.Domain.Model.User> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
