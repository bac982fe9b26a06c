using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for AppStatus, served by the generic CRUD resource.
    /// </summary>
    internal class AppStatus_CrudResource : CrudResource<global::Repository.Domain.Model.AppStatus>, IAppStatus_CrudResource
    {
        public AppStatus_CrudResource(IModelRepository<global::Repository.Domain.Model.AppStatus> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
