using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for ProxyService, served by the generic CRUD resource.
    /// </summary>
    internal class ProxyService_CrudResource : CrudResource<global::Repository.Domain.Model.ProxyService>, IProxyService_CrudResource
    {
        public ProxyService_CrudResource(IModelRepository<global::Repository.Domain.Model.ProxyService> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
