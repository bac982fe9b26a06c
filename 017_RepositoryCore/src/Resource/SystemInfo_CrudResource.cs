using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for SystemInfo, served by the generic CRUD resource.
    /// </summary>
    internal class SystemInfo_CrudResource : CrudResource<global::Repository.Domain.Model.SystemInfo>, ISystemInfo_CrudResource
    {
        public SystemInfo_CrudResource(IModelRepository<global::Repository.Domain.Model.SystemInfo> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
