using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for ReloadTask, served by the generic CRUD resource.
    /// </summary>
    internal class ReloadTask_CrudResource : CrudResource<global::Repository.Domain.Model.ReloadTask>, IReloadTask_CrudResource
    {
        public ReloadTask_CrudResource(IModelRepository<global::Repository.Domain.Model.ReloadTask> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
