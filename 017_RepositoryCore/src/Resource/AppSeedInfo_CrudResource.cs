using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for AppSeedInfo, served by the generic CRUD resource.
    /// </summary>
    internal class AppSeedInfo_CrudResource : CrudResource<global::Repository.Domain.Model.AppSeedInfo>, IAppSeedInfo_CrudResource
    {
        public AppSeedInfo_CrudResource(IModelRepository<global::Repository.Domain.Model.AppSeedInfo> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
