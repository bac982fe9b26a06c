using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for Lock, served by the generic CRUD resource.
    /// </summary>
    internal class Lock_CrudResource : CrudResource<global::Repository.Domain.Model.Lock>, ILock_CrudResource
    {
        public Lock_CrudResource(IModelRepository<global::Repository.Domain.Model.Lock> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
